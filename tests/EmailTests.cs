/*
 * Exercises EmailManager by sending real messages to an in-process SMTP stub on a loopback port,
 * then checking the RCPT commands and the raw DATA text the stub recorded. Each test builds a Smtp
 * and gets a pre-addressed manager from Mail(). After sending, it calls Received(), which waits
 * for the stub's background task, before reading Rcpt or Data. The last test instead aims at a
 * port whose listener has already stopped, so the connection is refused.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using RazorGenerator.Templating;
using WELVOVIO.Framework.Core.Calendar;
using WELVOVIO.Framework.Core.Email;
using Xunit;

namespace WELVOVIO.Framework.Core.Tests
{
    public class EmailTests
    {
        // Speaks just enough SMTP for one message and keeps the RCPT lines and the DATA text.
        class Smtp
        {
            /// <summary>
            /// Port 0 lets the system choose a free port; Mail() reads the chosen number back from
            /// LocalEndpoint once Start has run.
            /// </summary>
            readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            /// <summary>
            /// The background session; Received() waits on it so that Rcpt and Data are complete
            /// before any assertion reads them.
            /// </summary>
            readonly Task task;
            public readonly List<string> Rcpt = new List<string>();
            public string Data;

            public Smtp()
            {
                listener.Start();
                task = Task.Run(() =>
                {
                    // Only one client is accepted, so each Smtp serves a single send and the
                    // listener stops afterwards.
                    using (var client = listener.AcceptTcpClient())
                    {
                        var r = new StreamReader(client.GetStream());
                        var w = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" };
                        w.WriteLine("220 ready");
                        // Every command except QUIT gets a 250 reply from the loop's step,
                        // including the end of DATA after the terminating dot. A closed stream
                        // also ends the loop.
                        for (string line; (line = r.ReadLine()) != null && line != "QUIT"; w.WriteLine("250 ok"))
                        {
                            // The test that reads these takes the character at index 9, which is
                            // just after the nine characters of "RCPT TO:<".
                            if (line.StartsWith("RCPT")) Rcpt.Add(line);
                            if (line != "DATA") continue;
                            w.WriteLine("354 go");
                            var sb = new StringBuilder();
                            while ((line = r.ReadLine()) != ".") sb.Append(line).Append("\r\n");
                            Data = sb.ToString();
                        }
                        w.WriteLine("221 bye");
                    }
                    listener.Stop();
                });
            }

            public EmailManager Mail()
            {
                // Every manager starts with a sender, one recipient and subject S; tests overwrite
                // To or add fields as needed.
                return new EmailManager(new EmailSettings { Server = "127.0.0.1", Port = ((IPEndPoint)listener.LocalEndpoint).Port }) { From = "f@x.test", To = "t@x.test", Subject = "S" };
            }

            public string Received()
            {
                // Ten-second limit, so a client that never sends QUIT fails the test instead of
                // hanging it.
                Assert.True(task.Wait(10000));
                return Data;
            }
        }

        /// <summary>
        /// Hand-written Razor template whose rendered output is the literal text around the number
        /// 7, giving &lt;p&gt;Hi 7&lt;/p&gt;.
        /// </summary>
        class Greeting : RazorTemplateBase
        {
            public override void Execute()
            {
                WriteLiteral("<p>Hi ");
                Write(7);
                WriteLiteral("</p>");
            }
        }

        [Fact]
        public void SendsPlainBodyToSplitRecipients()
        {
            var s = new Smtp();
            var m = s.Mail();
            // The To text mixes a comma separator with a trailing semicolon; both addresses must
            // be split out and the empty tail dropped.
            m.To = "a@x.test, b@x.test;";
            m.Cc = "c@x.test";
            m.Bcc = "d@x.test";
            m.ReplyTo = "r@x.test";
            m.Body = "Hello plain";
            m.Attachments.Add(Attachment.CreateAttachmentFromString("x", "a.txt"));
            m.Send();
            var data = s.Received();
            // Envelope recipients arrive in the order To, Cc, Bcc. Bcc still gets an RCPT command
            // even though the DoesNotContain check below keeps it out of the message text.
            Assert.Equal(new[] { "a", "b", "c", "d" }, s.Rcpt.ConvertAll(r => r.Substring(9, 1)));
            // The To header is rebuilt with a comma and space and no trailing separator, and Cc
            // follows it directly.
            Assert.Contains("\r\nTo: a@x.test, b@x.test\r\nCc: c@x.test\r\n", data);
            Assert.Contains("Reply-To: r@x.test", data);
            Assert.DoesNotContain("d@x", data);
            // A blank line ends a header block, so the plain body must come right after one.
            Assert.Contains("\r\n\r\nHello plain\r\n", data);
            Assert.Contains("filename=a.txt", data);
        }

        [Fact]
        public void TemplateFileWithMappingsIsTheBody()
        {
            var path = Path.GetTempFileName();
            File.WriteAllText(path, "Dear {Name} of {Town}");
            var template = new EmailStructure(path);
            template.AddMapping("{Name}", "Ann");
            template.AddMapping("{Town}", "Rome");
            var s = new Smtp();
            var m = s.Mail();
            m.Body = "plain";
            // Body is set first, but the DoesNotContain check on "plain" shows that Template takes
            // its place once set.
            m.Template = template;
            m.Send();
            // Send has already read the template by now; Received only waits for the stub.
            File.Delete(path);
            Assert.Contains("\r\n\r\nDear Ann of Rome\r\n", s.Received());
            Assert.DoesNotContain("plain", s.Data);
            // The file is gone by now, so this expects mapping a missing template to give an empty
            // string instead of throwing.
            Assert.Equal("", new EmailStructure(path).Map());
        }

        [Fact]
        public void RazorTemplateIsTheBodyWhenSentAsync()
        {
            var s = new Smtp();
            var m = s.Mail();
            // The template names a file called "none"; the Razor template set next supplies the
            // body instead.
            m.Template = new EmailStructure("none");
            m.Razor = new Greeting();
            // The returned task is not awaited; Received blocks until the stub sees QUIT, which
            // ties the assertion to the send finishing.
            m.SendAsync();
            Assert.Contains("\r\n\r\n<p>Hi 7</p>\r\n", s.Received());
        }

        [Fact]
        public void CalendarInviteArrivesAsIcs()
        {
            var s = new Smtp();
            var m = s.Mail();
            // The comma in Summary checks escaping: iCalendar text escapes commas with a
            // backslash, which appears as "Plan\, go" below.
            m.AddCalendar(new VCalendar { Summary = "Plan, go", Organizer = "o@x.test", Start = new DateTime(2030, 1, 2, 3, 4, 5, DateTimeKind.Utc), End = new DateTime(2030, 1, 2, 4, 0, 0, DateTimeKind.Utc) });
            m.Send();
            var data = s.Received();
            Assert.Contains("text/calendar; method=REQUEST; name=CalendarEvent.ics", data);
            // Takes the text from the attachment's filename header, splits it at blank lines and
            // decodes the second piece, expecting the part body to be one base64 block. The 0 is
            // StringSplitOptions.None.
            var ics = Encoding.UTF8.GetString(Convert.FromBase64String(data.Substring(data.IndexOf("filename=CalendarEvent.ics")).Split(new[] { "\r\n\r\n" }, 0)[1]));
            Assert.StartsWith("BEGIN:VCALENDAR\r\nVERSION:2.0\r\n", ics);
            Assert.Contains("METHOD:REQUEST\r\nBEGIN:VEVENT\r\nUID:", ics);
            // Both times are UTC kinds, so they are expected in basic format with a Z suffix and
            // no shift for local time.
            Assert.Contains("\r\nDTSTART:20300102T030405Z\r\nDTEND:20300102T040000Z\r\nSUMMARY:Plan\\, go\r\n", ics);
            Assert.EndsWith("ORGANIZER:mailto:o@x.test\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n", ics);
        }

        [Fact]
        public void RefusedConnectionThrowsSmtpException()
        {
            // Start then Stop leaves a port number with nothing listening on it, so connecting
            // there is refused.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            l.Stop();
            var m = new EmailManager(new EmailSettings { Server = "127.0.0.1", Port = ((IPEndPoint)l.LocalEndpoint).Port }) { From = "f@x.test", To = "t@x.test" };
            // A refused connection must reach the caller as SmtpException.
            Assert.Throws<SmtpException>(() => m.Send());
        }
    }
}
