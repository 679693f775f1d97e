/*
 * Serializable queue record with an ID, a name, an integer status and its services. Services
 * starts as an empty list, so items can be added without a null check.
 */
using System;
using System.Collections.Generic;

namespace ApptBrokerService.models
{
    [Serializable]
    public class LobbyCentralQueueModel
    {
        #region Properties

        public int QueueID { get; set; }

        public string QueueName { get; set; } = "";

        public int QueueStatus { get; set; }

        public List<LobbyCentralServiceModel> Services { get; set; } = new List<LobbyCentralServiceModel>();

        #endregion
    }
}
