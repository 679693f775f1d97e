/*
 * Console entry point that runs the broker processing directly instead of as a Windows service. It
 * calls InitializeServer first and starts monitoring only when that returns true. Console.ReadLine
 * calls keep the window open until Enter is pressed.
 */
using System;

namespace ApptBrokerService
{
    class TestHarness
    {
        static void Main()
        {
            try
            {
                Console.WriteLine("Starting appt broker service");
                BrokerProcessingService Service = new BrokerProcessingService();
                if (Service.InitializeServer())
                {
                    Service.BeginMonitoringService();
                    Console.WriteLine("Broker server started");
                    Console.ReadLine();
                    Console.WriteLine("Shutting down server");
                    Console.Write("Server stopped");
                }
                else
                {
                    Console.WriteLine("Server failed to start");
                }

                // Waits again so the stop or failure message stays on screen.
                Console.ReadLine();
            }
            catch (Exception ex)
            {
                // A startup exception is shown, and leaves the window open instead of closing at once.
                Console.WriteLine(ex);
                Console.ReadLine();
            }
        }
    }
}
