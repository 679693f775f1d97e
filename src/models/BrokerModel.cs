/*
 * Two serializable records. One pairs a request ID and OpToken with outgoing and incoming text and
 * an integer status. The other holds an employee's user ID and full name.
 */
using System;

namespace ApptBrokerService.models
{
    [Serializable]
    public class BrokerModel
    {
        public int RequestID { get; set; }
        public string OpToken { get; set; } = "";
        public string DataOut { get; set; } = "";
        public string DataIn { get; set; } = "";
        public int Status { get; set; }
    }

    [Serializable]
    public class EmployeeModel
    {
        public int UserID { get; set; }
        public string FullName { get; set; } = "";
    }
}
