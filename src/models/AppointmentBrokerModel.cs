/*
 * Carries one appointment request: the IDs of the location, queue, service and requested user,
 * plus customer contact text. Strings default to empty.
 */
using System;

namespace ApptBrokerService.models
{
    [Serializable]
    public class AppointmentBrokerModel
    {
        #region Properties

        public int LocationID { get; set; }

        public int QueueID { get; set; }

        public int ServiceID { get; set; }

        public int RequestedUserID { get; set; }

        public string OtherServiceDesc { get; set; } = "";

        public string FirstName { get; set; } = "";

        public string LastName { get; set; } = "";

        public string Email { get; set; } = "";

        public string Phone { get; set; } = "";

        public string Comments { get; set; } = "";

        /// <summary>
        /// Both dates default to 1 January 1900, not DateTime.MinValue, so an unset value reads as
        /// that date. Date and time are held as two separate DateTime values.
        /// </summary>
        public DateTime ScheduledDate { get; set; } = new DateTime(1900,1,1);

        public DateTime ScheduledTime { get; set; } = new DateTime(1900, 1, 1);

        public string CompanyID { get; set; } = "";

        #endregion
    }
}
