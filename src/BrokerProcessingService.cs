/*
 * Runs an HTTP broker. InitializeServer builds the database settings and starts an HttpListener on
 * BrokerUrl. Once it returns true, BeginMonitoringService serves requests on a background thread,
 * one at a time. ProcessRequest dispatches each JSON BrokerModel by its OpToken. MonitorRequests
 * then wraps the result, or the error, as a JSON string in the DataIn of an OPResponseModel.
 */
using ApptBrokerService.classes;
using ApptBrokerService.models;
using log4net;
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;

namespace ApptBrokerService
{
    /// <summary>
    /// Listens on the BrokerUrl setting and answers each BrokerModel request, one after the other,
    /// with an OPResponseModel whose DataIn holds the JSON of the operation's result.
    /// </summary>
    public class BrokerProcessingService
    {
        private static readonly ILog log = LogManager.GetLogger("PrimaryLog");

        #region Properties

        public DBConnectorModel DBConnector { get; set; }

        public HttpListener Listener { get; set; }

        #endregion

        public bool InitializeServer()
        {
            try
            {
                log4net.Config.XmlConfigurator.Configure();

                var settings = ConfigurationManager.AppSettings;
                DBConnector = new DBConnectorModel
                {
                    DBServer = settings["DBServer"],
                    DBName = settings["DBName"],
                    DBUsername = settings["DBUsername"],
                    DBPassword = settings["DBPassword"],
                    TrustedConnection = settings["TrustedConnection"]
                };
                // The connection string is static, so it is shared by all instances and replaced
                // on each call, even when the listener start below then fails.
                DBConnectorModel.ConnectionString = DBConnector.GetConnectionString();

                Listener = new HttpListener();
                Listener.Prefixes.Add(settings["BrokerUrl"]);
                // Start throws when another listener already holds the prefix, and the catch turns
                // that into false.
                Listener.Start();
                return true;
            }
            catch (Exception ex)
            {
                log.Error(ex);
                return false;
            }
        }

        public void BeginMonitoringService()
        {
            // Needs the Listener from a successful InitializeServer; as a background thread it
            // does not keep the process alive.
            new Thread(MonitorRequests) { IsBackground = true }.Start();
        }

        private void MonitorRequests()
        {
            var serializer = new JavaScriptSerializer();
            while (true)
            {
                try
                {
                    // GetContext blocks until a request arrives, so requests are served strictly
                    // one after another.
                    HttpListenerContext context = Listener.GetContext();
                    var response = new OPResponseModel();
                    // A failure here still gets an answer with ErrorValue 1 and the exception
                    // message, keeping whatever RequestID and Token were already set: RequestID 4
                    // with OpToken Cancel answers RequestID 4, Token Cancel and Error Unknown
                    // OpToken: Cancel.
                    try
                    {
                        using (var reader = new StreamReader(context.Request.InputStream))
                        {
                            var request = serializer.Deserialize<BrokerModel>(reader.ReadToEnd());
                            response.RequestID = request.RequestID;
                            response.Token = request.OpToken;
                            // The result is serialized here and again inside the whole response,
                            // so DataIn is JSON text within JSON.
                            response.DataIn = serializer.Serialize(ProcessRequest(request, serializer));
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex);
                        response.DataIn = serializer.Serialize(new ResponseModel { ErrorValue = 1, Error = ex.Message });
                    }

                    byte[] answer = Encoding.UTF8.GetBytes(serializer.Serialize(response));
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(answer, 0, answer.Length);
                    context.Response.Close();
                }
                catch (Exception ex)
                {
                    // Failures while writing the answer are only logged, so the loop keeps
                    // serving.
                    log.Error(ex);
                }
            }
        }

        private object ProcessRequest(BrokerModel request, JavaScriptSerializer serializer)
        {
            // An OpToken matching no case, null included, reaches default and throws, which
            // MonitorRequests turns into an error answer.
            switch (request.OpToken)
            {
                case "Ping":
                    return new PingModel { VersionNumber = Assembly.GetExecutingAssembly().GetName().Version.ToString() };

                case "SendMail":
                    // DataOut that is not valid JSON throws here and becomes an error answer.
                    var mail = serializer.Deserialize<AsyncMailManagerService>(request.DataOut);
                    mail.DBConnector = DBConnector;
                    mail.ProcessingThread = new Thread(mail.SendMail);
                    // The send runs on its own thread and the empty ResponseModel returns at once,
                    // so the answer tells only that the job was started, not whether the mail went
                    // out.
                    mail.ProcessingThread.Start();
                    return new ResponseModel();

                case "Reseller":
                    return new Reseller { AppPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) }.GetResellerModel();

                default:
                    throw new Exception($"Unknown OpToken: {request.OpToken}");
            }
        }
    }
}
