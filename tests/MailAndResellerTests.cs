/*
 * Tests the mail job and the branding reader directly, without the broker. SendMail builds an
 * AsyncMailManagerService, starts its ProcessingThread and joins it, so each test checks the
 * outcome only after the send attempt has ended. The SystemData row written by an SmtpSink, live
 * or already disposed, decides where the mail goes.
 */
using ApptBrokerService.classes;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Threading;
using Xunit;

namespace ApptBrokerService.Tests
{
    public class MailAndResellerTests
    {
        /// <summary>
        /// A mail to one valid and two invalid addresses with a file attachment, sent on its
        /// ProcessingThread as its comment says.
        /// </summary>
        private static void SendMail(string attachment)
        {
            var mail = new AsyncMailManagerService
            {
                // Every key of the connection string set, the password with a semicolon: the stand-in
                // opens the DBServer file alone.
                DBConnector = new DBConnectorModel { DBServer = ConfigurationManager.AppSettings["DBServer"], DBName = "Appts", DBUsername = "svc", DBPassword = "se;cret", TrustedConnection = "no" },
                Subject = "Your appointment",
                Body = "See you at 10",
                FriendlyName = "Front Desk",
                DeleteAttachmentsAfterSend = true
            };
            mail.Recipients.Add("ann@example.com");
            mail.Recipients.Add("not an address");
            mail.Recipients.Add("bob@example.com Bob");
            mail.FileAttachments.Add(attachment);
            mail.ProcessingThread = new Thread(mail.SendMail);
            mail.ProcessingThread.Start();
            // Join makes the caller wait until the mail has been sent or the send has failed.
            mail.ProcessingThread.Join();
        }

        [Fact]
        public void SendMail_reaches_valid_recipients_with_the_attachment_and_deletes_it()
        {
            string attachment = Path.GetTempFileName();
            File.WriteAllText(attachment, "slot list");
            using (var server = new SmtpSink())
            {
                SendMail(attachment);

                string message = server.WaitForMessage();
                Assert.Contains("RCPT TO:<ann@example.com>", message);
                Assert.DoesNotContain("not an address", message);
                Assert.DoesNotContain("bob@example.com", message);
                Assert.Contains("Subject: Your appointment", message);
                // The sender comes from the sink's SystemData row, with FriendlyName as its
                // display name.
                Assert.Contains("\"Front Desk\" <broker@example.com>", message);
                Assert.Contains("filename=" + Path.GetFileName(attachment), message);
                // DeleteAttachmentsAfterSend removes the file once the send has succeeded.
                Assert.False(File.Exists(attachment));
            }
        }

        [Fact]
        public void SendMail_keeps_the_attachment_when_the_send_fails()
        {
            string attachment = Path.GetTempFileName();
            // Creating and disposing a sink leaves a SystemData row whose port no longer listens,
            // so the send cannot connect.
            new SmtpSink().Dispose();

            SendMail(attachment);

            // DeleteAttachmentsAfterSend is set, yet the file remains because the send did not
            // succeed.
            Assert.True(File.Exists(attachment));
            File.Delete(attachment);
        }

        [Fact]
        public void GetResellerModel_reads_the_branding_file_or_gives_null_without_one()
        {
            // A random folder name under the temp path that does not exist yet, so there is no
            // branding file and the reader gives null.
            var reseller = new Reseller { AppPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) };
            Assert.Null(reseller.GetResellerModel());

            Directory.CreateDirectory(Path.Combine(reseller.AppPath, "whitelabel"));
            File.WriteAllText(Path.Combine(reseller.AppPath, "whitelabel", "branding.json"), "{\"CompanyName\":\"Acme\",\"Logo\":{\"Width\":120}}");
            var model = reseller.GetResellerModel();
            // Deleted before the assertions, so a failing assertion does not leave the folder
            // behind.
            Directory.Delete(reseller.AppPath, true);

            Assert.Equal("Acme", model["CompanyName"]);
            // The nested Logo object comes back as a dictionary and the number 120 as an int.
            Assert.Equal(120, ((IDictionary<string, object>)model["Logo"])["Width"]);
        }
    }
}
