/*
 * Links a company ID to an OLSToken and a Conn string; it is not marked Serializable.
 */
namespace ApptBrokerService.models
{
    public class ResellerInstanceMap
    {
        public string CompanyID { get; set; }

        public string OLSToken { get; set; }

        public string Conn { get; set; }
    }
}
