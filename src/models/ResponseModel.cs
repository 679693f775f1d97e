/*
 * Error code and message record, the same shape as AppointmentResponseModel; Error defaults to
 * empty.
 */
using System;

namespace ApptBrokerService.models
{
    [Serializable]
    public class ResponseModel
    {
        #region Properties

        public int ErrorValue { get; set; }

        public string Error { get; set; } = "";

        #endregion
    }
}
