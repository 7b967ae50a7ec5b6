/*
 * Collects the parts of one email in settable properties and builds a MailMessage from them, which
 * it sends over SMTP. Send picks the body and fills the recipients through LoadAddresses. It then
 * adds attachments and an optional calendar invite, and connects using the host, port, SSL flag
 * and optional login from Settings. SendAsync runs the same Send on a thread-pool thread and hands
 * any failure to Try.CatchAndLog. Settings and From must be set before sending, and the
 * parameterless constructor leaves Settings null.
 */
using System;
using System.Collections.Generic;
using System.Net.Mail;
using System.Threading;
using RazorGenerator.Templating;
using WELVOVIO.Framework.Core.Calendar;
using WELVOVIO.Framework.Core.Common;

namespace WELVOVIO.Framework.Core.Email
{
    public class EmailManager
    {
        #region Properties

        public List<Attachment> Attachments { get; set; }
        public string Body { get; set; }
        public string Bcc { get; set; }
        public VCalendar Calendar { get; set; }
        public string Cc { get; set; }
        public string From { get; set; }
        public MailPriority Priority { get; set; }
        public RazorTemplateBase Razor { get; set; }
        public string ReplyTo { get; set; }
        public EmailSettings Settings { get; set; }
        public string Subject { get; set; }
        public EmailStructure Template { get; set; }
        public string To { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves Settings null, so assign it before calling Send, which reads Settings.Server.
        /// </summary>
        public EmailManager()
        {
            Attachments = new List<Attachment>();
            Priority = MailPriority.Normal;
        }

        public EmailManager(EmailSettings settings)
        {
            Settings = settings;
            Attachments = new List<Attachment>();
            Priority = MailPriority.Normal;
        }

        #endregion

        #region Methods

        public void AddCalendar(VCalendar calendar)
        {
            Calendar = calendar;
        }

        public void Send()
        {
            MailMessage message = new MailMessage();
            LoadAddresses(message);
            message.IsBodyHtml = true;
            message.Subject = Subject;

            // The body source is chosen in order: a Razor template first, then an EmailStructure
            // template, then the plain Body text. Whichever is used, it is sent as HTML.
            if (Razor != null)
            {
                message.Body = Razor.TransformText();
            }
            else if (Template != null)
            {
                message.Body = Template.Map();
            }
            else
            {
                message.Body = Body;
            }

            message.Priority = Priority;

            // MailAddress throws for a null or empty From, so sending fails before any connection
            // is made.
            message.From = new MailAddress(From);

            foreach (var item in Attachments)
            {
                message.Attachments.Add(item);
            }

            // The calendar text is sent twice: once as a Base64 .ics attachment, and once as a
            // text/calendar alternate view with method=REQUEST, the form mail clients read as an
            // invitation.
            if (Calendar != null)
            {
                var calendarString = Calendar.ToString();

                Attachment attachment = Attachment.CreateAttachmentFromString(calendarString, new System.Net.Mime.ContentType("text/calendar"));
                attachment.TransferEncoding = System.Net.Mime.TransferEncoding.Base64;
                attachment.Name = "CalendarEvent.ics";
                message.Attachments.Add(attachment);

                var calendarType = new System.Net.Mime.ContentType("text/calendar");
                calendarType.Parameters.Add("method", "REQUEST");
                calendarType.Parameters.Add("name", "CalendarEvent.ics");
                var calendarView = AlternateView.CreateAlternateViewFromString(calendarString, calendarType);
                message.AlternateViews.Add(calendarView);
            }

            try
            {
                using (SmtpClient smtpClient = new SmtpClient(Settings.Server, Settings.Port))
                {
                    smtpClient.EnableSsl = Settings.UseSSL;
                    // Credentials are set only when both the user name and the password are
                    // non-empty; otherwise the client keeps its default credential settings.
                    if (!string.IsNullOrEmpty(Settings.UserName) && !string.IsNullOrEmpty(Settings.Password))
                    {
                        smtpClient.UseDefaultCredentials = false;
                        smtpClient.Credentials = new System.Net.NetworkCredential(Settings.UserName, Settings.Password);
                    }
                    smtpClient.Send(message);
                }
            }
            catch (SmtpException)
            {
                throw;
            }
        }

        public void SendAsync()
        {
            ThreadPool.QueueUserWorkItem(param =>
            {
                // A failed send has no caller on this thread to reach, so it must not end the process.
                Try.CatchAndLog(Send, null);
            });
        }

        private void LoadAddresses(MailMessage message)
        {
            char[] splitValues = new char[] { ',', ';' };

            if (!string.IsNullOrEmpty(To))
            {
                foreach (var item in To.Split(splitValues))
                {
                    if (!string.IsNullOrEmpty(item.Trim()))
                    {
                        message.To.Add(item);
                    }
                }
            }

            if (!string.IsNullOrEmpty(Cc))
            {
                foreach (var item in Cc.Split(splitValues))
                {
                    if (!string.IsNullOrEmpty(item.Trim()))
                    {
                        message.CC.Add(item);
                    }
                }
            }

            if (!string.IsNullOrEmpty(Bcc))
            {
                foreach (var item in Bcc.Split(splitValues))
                {
                    if (!string.IsNullOrEmpty(item.Trim()))
                    {
                        message.Bcc.Add(item);
                    }
                }
            }

            if (!string.IsNullOrEmpty(ReplyTo))
            {
                foreach (var item in ReplyTo.Split(splitValues))
                {
                    if (!string.IsNullOrEmpty(item.Trim()))
                    {
                        message.ReplyToList.Add(item);
                    }
                }
            }
        }

        #endregion
    }
}
