using System.ServiceProcess;

namespace ApptBrokerService
{
    /// <summary>
    /// The Windows service: starts the broker that BrokerProcessingService runs.
    /// </summary>
    public class BrokerService : ServiceBase
    {
        public BrokerService()
        {
            ServiceName = "ApptBrokerService";
        }

        protected override void OnStart(string[] args)
        {
            var service = new BrokerProcessingService();
            if (service.InitializeServer())
            {
                service.BeginMonitoringService();
            }
        }
    }
}
