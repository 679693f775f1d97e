/*
 * Holds database connection settings and builds a connection string from them. The five instance
 * properties start empty and are read only by GetConnectionString. The static ConnectionString is
 * shared by every instance and is neither set nor read in this file.
 */
using System;
using System.Data.Common;
using System.Text;

namespace ApptBrokerService
{
    [Serializable]
    public class DBConnectorModel
    {
        #region Static

        /// <summary>
        /// One value for the whole process, separate from any instance. GetConnectionString does
        /// not write to it, so storing a built string here is left to callers.
        /// </summary>
        public static string ConnectionString { get; set; }

        #endregion

        #region Properties

        public string DBServer { get; set; } = "";

        public string DBName { get; set; } = "";

        public string DBUsername { get; set; } = "";

        public string DBPassword { get; set; } = "";

        /// <summary>
        /// Passed through as text under the trusted_connection key, not as a bool.
        /// </summary>
        public string TrustedConnection { get; set; } = "";

        #endregion

        /// <summary>
        /// Values are joined with semicolons, and quoted where they hold a semicolon or quote, e.g.
        /// DBServer "srv", DBName "Appts", UID "svc" gives "Data
        /// Source=srv;trusted_connection=...;database=Appts;UID=svc;PWD=...".
        /// </summary>
        public string GetConnectionString()
        {
            var builder = new StringBuilder();
            DbConnectionStringBuilder.AppendKeyValuePair(builder, "Data Source", DBServer);
            DbConnectionStringBuilder.AppendKeyValuePair(builder, "trusted_connection", TrustedConnection);
            DbConnectionStringBuilder.AppendKeyValuePair(builder, "database", DBName);
            DbConnectionStringBuilder.AppendKeyValuePair(builder, "UID", DBUsername);
            DbConnectionStringBuilder.AppendKeyValuePair(builder, "PWD", DBPassword);
            return builder.ToString();
        }
    }
}
