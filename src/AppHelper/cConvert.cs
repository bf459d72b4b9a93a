namespace AppHelper
{
    using System;

    /// <summary>
    /// Conversions of text that may be empty or malformed, such as what Validation.exe prints: such
    /// text gives the type's default instead of throwing.
    /// </summary>
    public class cConvert
    {
        public static long ToInt64(string pValue)
        {
            long result;
            long.TryParse(pValue, out result);
            return result;
        }

        public static bool ToBool(string pValue)
        {
            bool result;
            bool.TryParse(pValue, out result);
            return result;
        }

        public static DateTime ToDateTime(string pValue)
        {
            DateTime result;
            DateTime.TryParse(pValue, out result);
            return result;
        }

        public static string ToString(object pValue)
        {
            return pValue == null ? "" : pValue.ToString();
        }
    }
}
