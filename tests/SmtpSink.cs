/*
 * Gives the mail tests a loopback SMTP server and points the code under test at it. The
 * constructor starts a TcpListener on a free port, runs Serve on a background thread and rewrites
 * the SQLite SystemData file named by DBServer with that port. Serve handles one connection at a
 * time, answers every command with a fixed reply and queues the text of each session up to the end
 * of each DATA block, which WaitForMessage returns. Dispose stops the listener, which ends Serve.
 */
using Mono.Data.Sqlite;
using System;
using System.Collections.Concurrent;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

// The tests share the SystemData file that the DBServer setting names.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ApptBrokerService.Tests
{
    /// <summary>
    /// A loopback SMTP server that keeps each message's envelope and data as text. netDumbster
    /// can't serve here: under Mono it drops the connection on any attachment, since Mono leaves
    /// Attachment.ContentId null.
    /// </summary>
    sealed class SmtpSink : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system choose a free port, which is read from LocalEndpoint only after
        /// Start.
        /// </summary>
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

        public ConcurrentQueue<string> Messages { get; } = new ConcurrentQueue<string>();

        /// <summary>
        /// Starts listening and writes the port into a new SystemData row of the DBServer file.
        /// </summary>
        public SmtpSink()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();

            string file = ConfigurationManager.AppSettings["DBServer"];
            // File.Delete does nothing when the file is missing; starting from a new file removes
            // rows written by an earlier sink.
            File.Delete(file);
            using (var connection = new SqliteConnection($"Data Source={file}"))
            using (var command = connection.CreateCommand())
            {
                connection.Open();
                command.CommandText = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SystemData.sql")) +
                    "INSERT INTO SystemData VALUES ('svc', 'pw', 'localhost', 'broker@example.com', 0, @port, 0);";
                command.Parameters.AddWithValue("@port", ((IPEndPoint)listener.LocalEndpoint).Port);
                command.ExecuteNonQuery();
            }
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    // AcceptTcpClient throws SocketException once Dispose stops the listener,
                    // which ends the thread through the catch below.
                    using (var client = listener.AcceptTcpClient())
                    using (var reader = new StreamReader(client.GetStream()))
                    using (var writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
                    {
                        var message = new StringBuilder();
                        // The client waits for this greeting before sending its first command.
                        writer.WriteLine("220 localhost");
                        // Every command line, such as EHLO, MAIL FROM and RCPT TO, is recorded and
                        // answered 250 OK, so the queued text holds the envelope as well as the
                        // data; QUIT or a closed connection ends the session.
                        for (string line = reader.ReadLine(); line != null && line != "QUIT"; line = reader.ReadLine())
                        {
                            message.AppendLine(line);
                            if (line == "DATA")
                            {
                                writer.WriteLine("354 End data with .");
                                // Data lines are kept until the line holding a single dot, and the
                                // 250 OK after this block then answers the end of the data.
                                for (line = reader.ReadLine(); line != null && line != "."; line = reader.ReadLine())
                                {
                                    message.AppendLine(line);
                                }
                                // Each DATA block queues everything recorded since the session
                                // start or the previous DATA, so a session carrying one mail
                                // queues one entry.
                                Messages.Enqueue(message.ToString());
                                message.Clear();
                            }
                            writer.WriteLine("250 OK");
                        }
                        writer.WriteLine("221 Bye");
                    }
                }
            }
            catch (SocketException)
            {
                // Disposed: the listener is stopped.
            }
        }

        public string WaitForMessage()
        {
            // Polls up to 100 times at 100 ms, about ten seconds, since the mail is sent from
            // another thread.
            for (int i = 0; i < 100 && Messages.IsEmpty; i++)
            {
                Thread.Sleep(100);
            }
            // Assert.Single fails the test when the queue holds no message or more than one, and
            // otherwise returns that message without removing it.
            return Assert.Single(Messages);
        }

        public void Dispose()
        {
            // Stopping the listener ends Serve; the SystemData file keeps the row with the
            // now-closed port.
            listener.Stop();
        }
    }
}
