// Stand-in for the outside GalsaRel library's MailManager: sends one message through
// System.Net.Mail.SmtpClient with the SMTP settings it is given.
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;

namespace GalsaRel.Utils.Mail
{
    public class MailManager
    {
        private readonly string user;
        private readonly string pass;
        private readonly string server;
        private readonly string sender;
        private readonly bool auth;
        private readonly int port;
        private readonly bool tls;

        #region Properties

        public string FriendlySenderName { get; set; } = "";

        public List<Attachment> Attachments { get; set; } = new List<Attachment>();

        public List<string> FileAttachments { get; set; } = new List<string>();

        #endregion

        public MailManager(string user, string pass, string server, string sender, bool auth, int port, bool tls)
        {
            this.user = user;
            this.pass = pass;
            this.server = server;
            this.sender = sender;
            this.auth = auth;
            this.port = port;
            this.tls = tls;
        }

        public void SendMessage(ArrayList recipients, string subject, string body, bool html)
        {
            using (var message = new MailMessage())
            using (var client = new SmtpClient(server, port) { EnableSsl = tls })
            {
                message.From = new MailAddress(sender, FriendlySenderName);
                foreach (string recipient in recipients)
                {
                    message.To.Add(recipient);
                }
                message.Subject = subject;
                message.Body = body;
                message.IsBodyHtml = html;
                Attachments?.ForEach(message.Attachments.Add);
                FileAttachments?.ForEach(path => message.Attachments.Add(new Attachment(path)));
                if (auth)
                {
                    client.Credentials = new NetworkCredential(user, pass);
                }
                client.Send(message);
            }
        }
    }
}
