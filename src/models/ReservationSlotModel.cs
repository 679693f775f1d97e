/*
 * Reserved slot given as a time string and a service ID; it is not marked Serializable.
 */
namespace ApptBrokerService.models
{
    public class ReservationSlotModel
    {
        #region Properties

        public string ReservedTime { get; set; }

        public int ServiceID { get; set; }

        #endregion
    }
}
