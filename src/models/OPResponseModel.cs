/*
 * Serializable record of a request ID, its token and incoming data text.
 */
using System;

namespace ApptBrokerService.models
{
    [Serializable]
    public class OPResponseModel
    {
        public int RequestID { get; set; }

        public string Token { get; set; } = "";

        public string DataIn { get; set; } = "";
    }
}
