/*
 * Drives the broker end to end over HTTP. Send posts a serialized BrokerModel with WebClient and
 * parses the OPResponseModel that comes back, while the static started field brings up one broker
 * on BrokerUrl that the class's tests share. The tests cover Ping, a SendMail that reaches an
 * SmtpSink, the Reseller branding, error answers that leave the broker serving, a second broker
 * failing on the taken prefix, and BrokerService.OnStart run in a separate AppDomain whose config
 * points BrokerUrl elsewhere.
 */
using ApptBrokerService.models;
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Reflection;
using System.Web.Script.Serialization;
using Xunit;

namespace ApptBrokerService.Tests
{
    public class BrokerTests
    {
        /// <summary>
        /// With no static constructor these three initializers all run no later than the first read
        /// of any of these fields, so the shared broker starts even in tests that never read
        /// started.
        /// </summary>
        private static readonly JavaScriptSerializer serializer = new JavaScriptSerializer();

        private static readonly string url = ConfigurationManager.AppSettings["BrokerUrl"];

        /// <summary>
        /// One broker for these tests, started as TestHarness starts it.
        /// </summary>
        private static readonly bool started = StartAsTheHarnessDoes();

        /// <summary>
        /// Reports false instead of throwing when the broker cannot start, which two tests assert
        /// before relying on the shared broker.
        /// </summary>
        private static bool StartAsTheHarnessDoes()
        {
            var service = new BrokerProcessingService();
            if (!service.InitializeServer())
            {
                return false;
            }
            service.BeginMonitoringService();
            return true;
        }

        /// <summary>
        /// The broker reports failures inside DataIn of a normal answer, so this call returns a
        /// parsed response for them too.
        /// </summary>
        private static OPResponseModel Send(string brokerUrl, int requestID, string opToken, string dataOut = "")
        {
            var request = new BrokerModel { RequestID = requestID, OpToken = opToken, DataOut = dataOut };
            using (var client = new WebClient())
            {
                return serializer.Deserialize<OPResponseModel>(client.UploadString(brokerUrl, serializer.Serialize(request)));
            }
        }

        private static void AssertPingAnswered(string brokerUrl)
        {
            // The broker must echo request ID 7 and the OpToken, and report the version of the
            // assembly holding BrokerProcessingService, since Ping reads the executing assembly.
            var response = Send(brokerUrl, 7, "Ping");
            Assert.Equal(7, response.RequestID);
            Assert.Equal("Ping", response.Token);
            Assert.Equal(typeof(BrokerProcessingService).Assembly.GetName().Version.ToString(), serializer.Deserialize<PingModel>(response.DataIn).VersionNumber);
        }

        [Fact]
        public void Broker_started_as_the_harness_starts_it_answers_Ping()
        {
            Assert.True(started);
            AssertPingAnswered(url);
        }

        [Fact]
        public void SendMail_request_reaches_the_SMTP_server()
        {
            // The sink must exist before the request: its constructor writes the SystemData row
            // that sends the broker's mail to its port.
            using (var server = new SmtpSink())
            {
                // The answer comes back before the mail is sent, so the RCPT line is waited for
                // separately below.
                string mail = serializer.Serialize(new { Recipients = new[] { "bob@example.com" }, Subject = "Booked", Body = "<b>10:00</b>", SendAsHTML = true });

                Assert.Equal(0, serializer.Deserialize<ResponseModel>(Send(url, 2, "SendMail", mail).DataIn).ErrorValue);
                Assert.Contains("RCPT TO:<bob@example.com>", server.WaitForMessage());
            }
        }

        [Fact]
        public void Reseller_request_gives_the_branding_of_the_program_folder()
        {
            string folder = Path.Combine(Path.GetDirectoryName(typeof(BrokerProcessingService).Assembly.Location), "whitelabel");
            Directory.CreateDirectory(folder);
            // The broker looks for whitelabel next to its own assembly, so the file is written
            // there.
            File.WriteAllText(Path.Combine(folder, "branding.json"), "{\"CompanyName\":\"Acme\"}");
            try
            {
                // DataIn is compared with the file's exact text, so the branding must come back
                // with the same key and value and nothing added.
                Assert.Equal("{\"CompanyName\":\"Acme\"}", Send(url, 3, "Reseller").DataIn);
            }
            finally
            {
                // Removed even when the assertion fails, so later tests see no branding folder.
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void Unknown_OpToken_or_unreadable_DataOut_is_an_error_and_the_broker_goes_on()
        {
            // Cancel matches no case in ProcessRequest, so the error names it; not json fails when
            // parsed as the mail job. Both answers carry ErrorValue 1.
            var unknown = serializer.Deserialize<ResponseModel>(Send(url, 4, "Cancel").DataIn);
            Assert.Equal(1, unknown.ErrorValue);
            Assert.Contains("Cancel", unknown.Error);
            Assert.Equal(1, serializer.Deserialize<ResponseModel>(Send(url, 5, "SendMail", "not json").DataIn).ErrorValue);

            // A Ping after both failures shows that the monitoring loop kept going.
            AssertPingAnswered(url);
        }

        [Fact]
        public void Second_broker_on_the_same_BrokerUrl_fails_to_start()
        {
            Assert.True(started);
            // The shared broker already holds BrokerUrl, so Listener.Start throws and
            // InitializeServer gives false.
            Assert.False(new BrokerProcessingService().InitializeServer());
        }

        [Fact]
        public void Service_OnStart_leaves_a_broker_that_answers()
        {
            // As under its own service host: an AppDomain whose config names ServiceBrokerUrl as BrokerUrl.
            string serviceUrl = ConfigurationManager.AppSettings["ServiceBrokerUrl"];
            string config = Path.GetTempFileName();
            // Every occurrence of the BrokerUrl value in the copied config becomes
            // ServiceBrokerUrl, so the broker in the new AppDomain does not clash with the shared
            // one.
            File.WriteAllText(config, File.ReadAllText(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile).Replace(url, serviceUrl));
            // The new domain reads that file through ConfigurationManager while loading assemblies
            // from the same folder.
            var domain = AppDomain.CreateDomain("service", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config });

            // Start runs inside the new domain, and the broker it leaves keeps listening on its
            // background thread after the call returns.
            domain.DoCallBack(ServiceHost.Start);

            AssertPingAnswered(serviceUrl);
        }

        /// <summary>
        /// Apart from BrokerTests, whose static broker would otherwise start in the service's AppDomain too.
        /// </summary>
        private static class ServiceHost
        {
            public static void Start()
            {
                // OnStart is protected, so it is called through reflection, with an empty argument
                // array that OnStart does not read.
                typeof(BrokerService).GetMethod("OnStart", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new BrokerService(), new object[] { new string[0] });
            }
        }
    }
}
