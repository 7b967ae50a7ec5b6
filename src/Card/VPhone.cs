#region Imports

using System;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using WELVOVIO.Framework.Core.Extensions;

#endregion

namespace WELVOVIO.Framework.Core.Card
{
    /// <summary>
    /// Functionality to add phone numbers to a vCard.
    /// </summary>
    public class VPhone
    {
        #region Properties

        /// <summary>
        /// Signifies if this is the preffered phone number to use.
        /// </summary>
        public bool IsPreferred { get; set; }
        /// <summary>
        /// If this phone number is for work or home.
        /// </summary>
        public VLocation Location { get; set; }
        /// <summary>
        /// Phone number.
        /// </summary>
        public string Number { get; set; }
        /// <summary>
        /// If the numbers is voice, fax, pager, etc.
        /// </summary>
        public VPhoneType Type { get; set; }

        #endregion

        #region Construction

        public VPhone()
        {
            Location = VLocation.Home;
            Type = VPhoneType.Voice;
        }

        #endregion

        #region Class Functionality

        /// <summary>
        /// Returns a string representing the vPhone.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            var sb = new StringBuilder();

            sb.Append("TEL;");
            if (IsPreferred)
            { sb.Append("PREF;"); }
            sb.AppendFormat("{0};", Location.GetStringValue());
            sb.AppendFormat("{0}:{1}", Type.GetStringValue(), Number);
            return sb.ToString();
        }

        #endregion
    }
}
