using GalsaRel.LobbyCentral.AppServer.Remoting;
using GalsaRel.LobbyCentral.AppServer.Remoting.DataStruct;
using GalsaRel.Utils.Mail;
using log4net;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Mail;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;

namespace ApptBrokerService
{
    /// <summary>
    /// This class contains all of the elements necessary to send a mail message asynchronously
    /// using the SMTP settings stored in the system data of the supplied connection.
    /// </summary>
    public class AsyncMailManagerService
    {
        private static readonly ILog log = LogManager.GetLogger("PrimaryLog");

        /// <summary>
        /// The DBConnector that was supplied by the connecting consumer
        /// </summary>
        public DBConnectorModel DBConnector { get; set; }

        /// <summary>
        /// The actual thread that the servies will create for any given request this way they have
        /// a limited time to wait for completion and that thread can be targeted for later abort.
        /// </summary>
        public Thread ProcessingThread { get; set; }

        public ArrayList Recipients { get; set; }
        public String Subject { get; set; }
        public String Body { get; set; }
        public String FriendlyName { get; set; }
        public bool SendAsHTML { get; set; }
        public List<Attachment> Attachments { get; set; }
        public List<string> FileAttachments { get; set; }
        public bool DeleteAttachmentsAfterSend { get; set; }

        public AsyncMailManagerService()
        {
            Recipients = new ArrayList();
            Attachments = new List<Attachment>();
            FileAttachments = new List<string>();
            FriendlyName = "";
        }

        public void SendMail()
        {
            try
            {
                // SMTP settings are read from the database again on every send.
                RSystemData r = new RSystemData();
                r.PrimaryConnect = DBConnector.GetConnectionString();

                SystemDataDS system = r.GetSystemData();

                MailManager mm = new MailManager(system.SmtpUser, system.SmtpPass, system.SmtpServer, system.SMTPSender, system.SmtpAuth, system.SMTPPort, system.EnableTLS);

                mm.FriendlySenderName = FriendlyName;
                mm.Attachments = Attachments;
                mm.FileAttachments = FileAttachments;

                ArrayList validRecipients = new ArrayList();

                // Every item must be a string. Any other item throws here before anything is sent,
                // and the error is only logged.
                foreach (string email in Recipients)
                {
                    if (EmailIsValid(email))
                    {
                        validRecipients.Add(email);
                    }
                }

                // All recipients may have been filtered out, in which case an empty list is passed
                // on.
                mm.SendMessage(validRecipients, Subject, Body, SendAsHTML);

                // Files are deleted only after SendMessage returns without an exception. If the
                // send fails, they stay on disk.
                if (DeleteAttachmentsAfterSend && FileAttachments != null)
                {
                    foreach (string filepath in FileAttachments)
                    {
                        // A missing file is skipped without error. A file that cannot be deleted
                        // throws and stops the deletion of the files after it.
                        File.Delete(filepath);
                    }
                }

                //We are done disolve the thread
                ProcessingThread.Abort();
            }
            catch (ThreadAbortException)
            { }
            catch (Exception ex)
            {
                log.Error(ex);
            }
        }

        private bool EmailIsValid(string email)
        {
            try
            {
                // The whole address, spaces around it aside, must match the pattern. A null address
                // makes IsMatch throw, and that ends the whole send.
                return Regex.IsMatch(email, @"^\s*\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*\s*$");
            }
            catch (Exception ex)
            {
                // The original exception type is lost. Only its message is kept, prefixed with the
                // class and method name.
                throw new Exception(string.Format("{0}.{1}: {2}", MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name, ex.Message));
            }
        }
    }
}
