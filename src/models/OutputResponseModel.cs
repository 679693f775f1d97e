/*
 * Wraps a response code and message with an untyped Data payload, which starts null.
 */
using System;

namespace ApptBrokerService.models
{
    [Serializable]
    public class OutputResponseModel
    {
        public AppointmentResponseModel Response { get; set; } = new AppointmentResponseModel();

        public Object Data { get; set; }
    }
}
