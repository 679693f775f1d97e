/*
 * Serializable record of a customer name, the IDs of a queue, location, request and user, and an
 * integer NotifyType. Only CustomerName has a non-null default.
 */
using System;

namespace ApptBrokerService.models
{
    [Serializable]
    public class AppointmentSenderModel
    {
        #region Properties

        public string CustomerName { get; set; } = "";

        public int QueueID { get; set; }
        public int LocationID { get; set; }
        public int RequestID { get; set; }
        public int NotifyType { get; set; }
        public int UserID { get; set; }
        #endregion
    }
}
