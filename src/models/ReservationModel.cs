/*
 * Two serializable records. One holds a time zone ID and offset, blackout dates and reserved
 * slots. The other holds a service's ID, name and integer status.
 */
using System.Collections.Generic;
using GalsaRel.LobbyCentral.AppServer.Remoting.DataStruct;

namespace ApptBrokerService.models
{
    [System.Serializable]
    public class ReservationModel
    {
        #region Properties

        public string TimeZoneID { get; set; } = "";

        public int TimeZoneOffset { get; set; }

        public List<BlackOutDateDS> BlackOutDates { get; set; } = new List<BlackOutDateDS>();

        /// <summary>
        /// Unlike BlackOutDates, this list has no initializer and stays null until assigned.
        /// </summary>
        public List<ReservationSlotModel> ReservedSlots { get; set; }

        #endregion
    }

    [System.Serializable]
    public class LobbyCentralServiceModel
    {
        #region Properties

        public int ServiceID { get; set; }

        public string ServiceName { get; set; } = "";

        public int ServiceStatus { get; set; }

        #endregion
    }
}
