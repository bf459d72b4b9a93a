/*
 * Runs a SQL change script directly against the PostgreSQL data source through Npgsql, bypassing
 * the persistence manager, and reports the outcome as text.
 */
using System;
using System.Data;
using IdeaBlade.Persistence;
using IdeaBlade.Util;
using Npgsql;

namespace Models
{
    public class DB_Upgrade : Entity
    {
        public static readonly EntityColumn DB_UpgradeIdEntityColumn = new EntityColumn("DB_UpgradeId", typeof(long), true);

        protected DB_Upgrade(DataRowBuilder pBuilder) : base(pBuilder) { }

        /// <summary>Server method: runs the change script pArgs[0] on the data source. Returns
        /// "Success" or the database's message.</summary>
        public static object UpdateSchema(PersistenceManager pPersMgr, object[] pArgs)
        {
            // Uses the connection of the first RdbKey in the IdeaBlade configuration. If pArgs is
            // empty or its first element is not a string, the exception is thrown here, before
            // RunScript's try.
            return RunScript(IdeaBladeConfig.Instance.RdbKeys[0].Connection, (string)pArgs[0]);
        }

        static string RunScript(string pConnection, string pScript)
        {
            try
            {
                using (NpgsqlConnection connection = new NpgsqlConnection(pConnection))
                using (NpgsqlCommand command = new NpgsqlCommand(pScript, connection))
                {
                    connection.Open();
                    command.ExecuteNonQuery();
                }
                return "Success";
            }
            catch (Exception ex)
            {
                // Any failure to open the connection or run the script comes back as the message
                // alone. Callers tell it from success only by comparing against "Success", and the
                // stack trace is dropped.
                return ex.Message;
            }
        }
    }
}
