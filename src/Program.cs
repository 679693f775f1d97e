/*
 * Service entry point: hands one BrokerService instance to ServiceBase.Run, which blocks while the
 * service control manager runs it.
 */
using System.ServiceProcess;

namespace ApptBrokerService
{
    internal class Program
    {
        private static void Main(string[] args)
        {
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[]
            {
                new BrokerService()
            };
            ServiceBase.Run(ServicesToRun);
        }
    }
}
