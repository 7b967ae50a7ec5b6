#region Imports

using System;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

#endregion

namespace WELVOVIO.Framework.Core.Card
{
    /// <summary>
    /// Functionality to add Emails to a vCard.
    /// </summary>
    public class VEmail
    {
        #region Properties

        /// <summary>
        /// Email Address.
        /// </summary>
        public string Email { get; set; }
        /// <summary>
        /// Signifies if this is the preffered email to use.
        /// </summary>
        public bool IsPreferred { get; set; }
        /// <summary>
        /// The type of email to denote, defaults to INTERNET.
        /// </summary>
        public String Type { get; set; }

        #endregion

        #region Construction

        public VEmail()
        {
            Type = "INTERNET";
        }

        #endregion

        /// <summary>
        /// Returns a string representing the vEmail.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            var sb = new StringBuilder();

            sb.Append("EMAIL;");
            if (IsPreferred)
            { sb.Append("PREF;"); }
            sb.AppendFormat("{0}:{1}", this.Type, this.Email);

            return sb.ToString();
        }
    }
}
