/*
 * Every logging path ends in log_True, which appends one timestamped line to the log file.
 * log_Connection only adds a settings check. The exception helpers build a prefix and then add
 * either the exception's message or its full text.
 */
namespace TimeCard.Helper_Classes
{
    using System;
    using System.IO;

    /// <summary>
    /// Writes dated lines to TimeCard.log beside the program. Connection traces are written only
    /// when the Connection debug setting is on; everything else is always written.
    /// </summary>
    public class cDebug
    {
        public enum LogSeverity
        {
            Low,
            Medium,
            High
        }

        public static string LogFile
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TimeCard.log"); }
        }

        public static void log_Connection(string pMessage)
        {
            if (Settings.DebugSettings.Default.Connection)
            {
                log_True(pMessage);
            }
        }

        public static void log_General(string pMessage)
        {
            log_True(pMessage);
        }

        public static void log_True(string pMessage)
        {
            // Each call opens the file, appends one line and closes it, creating the file if
            // needed. The stamp is local time, to the second, in 24-hour form.
            File.AppendAllText(LogFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + pMessage + Environment.NewLine);
        }

        public static void log_ExMessage(Exception ex, string pMessage)
        {
            log_True(pMessage + ": " + ex.Message);
        }

        public static void log_Exception(Exception ex, string pMessage)
        {
            log_True(pMessage + ": " + ex);
        }

        public static void DefaultExceptionLogging(Exception ex, LogSeverity pSeverity)
        {
            DefaultExceptionLogging(ex, "Exception", pSeverity);
        }

        public static void DefaultExceptionLogging(Exception ex, string pMessage, LogSeverity pSeverity)
        {
            // The severity's enum name leads the prefix. For example, High with "Save failed" logs
            // "High - Save failed: " followed by the exception's full ToString text.
            log_Exception(ex, pSeverity + " - " + pMessage);
        }
    }
}
