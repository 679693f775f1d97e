/*
 * Serializable record of customer, report-to and counter text, plus queue, location and request
 * IDs. IsReturn and IsGlobalQueue are held as ints, not bools, and the strings default to empty.
 */
using System;

namespace ApptBrokerService.models
{
    [Serializable]
    public class SenderModel
    {
        #region Properties

        public string CustomerName { get; set; } = "";

        public string ReportToName { get; set; } = "";

        public string Counter { get; set; } = "";

        public int QueueID { get; set; }
        public int LocationID { get; set; }
        public int RequestID { get; set; }
        public int IsReturn { get; set; }
        public int IsGlobalQueue { get; set; }

        #endregion
    }
}
