#region Imports

using System;
using System.Text;

#endregion

namespace WELVOVIO.Framework.Core.Calendar
{
    /// <summary>
    /// One event of a calendar invite, written as iCalendar text.
    /// </summary>
    public class VCalendar
    {
        #region Properties

        /// <summary>
        /// What the event is about.
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// When the event ends.
        /// </summary>
        public DateTime End { get; set; }
        /// <summary>
        /// Where the event takes place.
        /// </summary>
        public string Location { get; set; }
        /// <summary>
        /// E-mail address of the one who calls the event.
        /// </summary>
        public string Organizer { get; set; }
        /// <summary>
        /// When the event starts.
        /// </summary>
        public DateTime Start { get; set; }
        /// <summary>
        /// The event's title.
        /// </summary>
        public string Summary { get; set; }
        /// <summary>
        /// Unique identifier of the event, kept across updates.
        /// </summary>
        public string UID { get; set; }

        #endregion

        #region Construction

        public VCalendar()
        {
            UID = Guid.NewGuid().ToString();
        }

        #endregion

        #region Class Functionality

        /// <summary>
        /// Returns a string representing the vCalendar.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            const string format = "yyyyMMdd'T'HHmmss'Z'";
            var sb = new StringBuilder();

            sb.Append("BEGIN:VCALENDAR\r\n");
            sb.Append("VERSION:2.0\r\n");
            sb.Append("PRODID:-//WELVOVIO//Framework Core//EN\r\n");
            sb.Append("METHOD:REQUEST\r\n");
            sb.Append("BEGIN:VEVENT\r\n");
            sb.AppendFormat("UID:{0}\r\n", UID);
            sb.AppendFormat("DTSTAMP:{0}\r\n", DateTime.UtcNow.ToString(format));
            sb.AppendFormat("DTSTART:{0}\r\n", Start.ToUniversalTime().ToString(format));
            sb.AppendFormat("DTEND:{0}\r\n", End.ToUniversalTime().ToString(format));
            sb.AppendFormat("SUMMARY:{0}\r\n", Escape(Summary));
            sb.AppendFormat("DESCRIPTION:{0}\r\n", Escape(Description));
            sb.AppendFormat("LOCATION:{0}\r\n", Escape(Location));
            if (!string.IsNullOrEmpty(Organizer))
            { sb.AppendFormat("ORGANIZER:mailto:{0}\r\n", Organizer); }
            sb.Append("END:VEVENT\r\n");
            sb.Append("END:VCALENDAR\r\n");

            return sb.ToString();
        }

        private static string Escape(string text)
        {
            return (text ?? string.Empty).Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace("\r\n", "\\n").Replace("\n", "\\n");
        }

        #endregion
    }
}
