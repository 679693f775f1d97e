// Stand-in for the outside GalsaRel library's data structures: only what ApptBrokerService names.
using System;
using System.Collections.Generic;

namespace GalsaRel.LobbyCentral.AppServer.Remoting.DataStruct
{
    [Serializable]
    public class SystemDataDS
    {
        #region Properties

        public string SmtpUser { get; set; }

        public string SmtpPass { get; set; }

        public string SmtpServer { get; set; }

        public string SMTPSender { get; set; }

        public bool SmtpAuth { get; set; }

        public int SMTPPort { get; set; }

        public bool EnableTLS { get; set; }

        #endregion
    }

    /// <summary>
    /// Only named by ReservationModel; no member of it is used.
    /// </summary>
    [Serializable]
    public class BlackOutDateDS
    {
    }

    /// <summary>
    /// Keeps every key of whitelabel\branding.json as it is.
    /// </summary>
    [Serializable]
    public class ResellerModel : Dictionary<string, object>
    {
    }
}
