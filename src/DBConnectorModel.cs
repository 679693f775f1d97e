using System;

namespace ApptBrokerService
{
    /// <summary>
    /// Serializable like the other models here, so it can be stored or passed as a whole object.
    /// </summary>
    [Serializable]
    public class DBConnectorModel
    {
        #region Static

        /// <summary>
        /// Shared by every instance. It is never filled from GetConnectionString, so it must be
        /// assigned separately.
        /// </summary>
        public static string ConnectionString { get; set; }

        #endregion

        #region Properties

        public string DBServer { get; set; } = "";

        public string DBName { get; set; } = "";

        public string DBUsername { get; set; } = "";

        public string DBPassword { get; set; } = "";

        public string TrustedConnection { get; set; } = "";

        #endregion

        /// <summary>
        /// Values are inserted verbatim and joined with semicolons, e.g. DBServer "srv", DBName
        /// "Appts", UID "svc" gives "Data
        /// Source=srv;trusted_connection=...;database=Appts;UID=svc;PWD=...".
        /// </summary>
        public string GetConnectionString()
        {
            return $"Data Source={DBServer};" +
                   $"trusted_connection={TrustedConnection};" +
                   $"database={DBName};" +
                   $"UID={DBUsername};" +
                   $"PWD={DBPassword}";
        }
    }
}
