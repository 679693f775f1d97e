// Stand-in for the outside GalsaRel library's RSystemData: the SQL Server it reads can't run here,
// so it opens the SQLite file named by the connection string's Data Source and ignores the other keys.
using GalsaRel.LobbyCentral.AppServer.Remoting.DataStruct;
using Mono.Data.Sqlite;
using System;
using System.Data.Common;

namespace GalsaRel.LobbyCentral.AppServer.Remoting
{
    public class RSystemData
    {
        #region Properties

        public string PrimaryConnect { get; set; }

        #endregion

        /// <summary>
        /// Reads the one row of the SystemData table; throws where there is none.
        /// </summary>
        public SystemDataDS GetSystemData()
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = PrimaryConnect };
            var sqlite = new DbConnectionStringBuilder { { "Data Source", builder["Data Source"] } };
            using (var connection = new SqliteConnection(sqlite.ConnectionString))
            using (var command = connection.CreateCommand())
            {
                connection.Open();
                command.CommandText = "SELECT SmtpUser, SmtpPass, SmtpServer, SMTPSender, SmtpAuth, SMTPPort, EnableTLS FROM SystemData";
                using (var reader = command.ExecuteReader())
                {
                    if (!reader.Read())
                    {
                        throw new Exception("SystemData has no row");
                    }
                    return new SystemDataDS
                    {
                        SmtpUser = Convert.ToString(reader["SmtpUser"]),
                        SmtpPass = Convert.ToString(reader["SmtpPass"]),
                        SmtpServer = Convert.ToString(reader["SmtpServer"]),
                        SMTPSender = Convert.ToString(reader["SMTPSender"]),
                        SmtpAuth = Convert.ToBoolean(reader["SmtpAuth"]),
                        SMTPPort = Convert.ToInt32(reader["SMTPPort"]),
                        EnableTLS = Convert.ToBoolean(reader["EnableTLS"])
                    };
                }
            }
        }
    }
}
