/*
 * Error code and message pair; Error defaults to empty text.
 */
using System;

namespace ApptBrokerService.models
{
    [Serializable]
    public class AppointmentResponseModel
    {
        public int ErrorValue { get; set; }
        public string Error { get; set; } = "";
    }
}
