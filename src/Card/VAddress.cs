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
    /// Functionality to add addresses to a vCard.
    /// </summary>
    public class VAddress
    {
        #region Properties

        /// <summary>
        /// Address name.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Stats, area, or other general invormation.
        /// </summary>
        public string Address { get; set; }
        /// <summary>
        /// City the contact is located in.
        /// </summary>
        public string City { get; set; }
        /// <summary>
        /// Country the contact is located in.
        /// </summary>
        public string Country { get; set; }
        /// <summary>
        /// Signifies if this is the preffered address to use.
        /// </summary>
        public bool IsPreferred { get; set; }
        /// <summary>
        /// Overrides all other address settings.
        /// </summary>
        public string Label { get; set; }
        /// <summary>
        /// If this address is for work or home.
        /// </summary>
        public VLocation Location { get; set; }
        /// <summary>
        /// State the contact is located in.
        /// </summary>
        public string State { get; set; }
        /// <summary>
        /// If the address is voice, fax, pager, etc.
        /// </summary>
        public VAddressType Type { get; set; }
        /// <summary>
        /// US Zip Code, Mail code, etc.
        /// </summary>
        public string Zip { get; set; }

        #endregion

        #region Construction

        public VAddress()
        { }

        #endregion

        #region Class Functionality

        /// <summary>
        /// Returns a string representing the vAddress.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            var sb = new StringBuilder();

            sb.Append("ADR;");
            if (IsPreferred)
            { sb.Append("PREF;"); }
            sb.AppendFormat("{0};", Location.GetStringValue());
            sb.AppendFormat("{0};", Type.GetStringValue());
            sb.AppendFormat("ENCODING=QUOTED-PRINTABLE:;{0};", Name);
            sb.AppendFormat("{0};", (Address ?? string.Empty).Replace(Environment.NewLine, "=0D=0A"));
            sb.AppendFormat("{0};", (City ?? string.Empty).Replace(Environment.NewLine, "=0D=0A"));
            sb.AppendFormat("{0};", (State ?? string.Empty).Replace(Environment.NewLine, "=0D=0A"));
            sb.AppendFormat("{0};", (Zip ?? string.Empty).Replace(Environment.NewLine, "=0D=0A"));
            sb.AppendFormat("{0};", (Country ?? string.Empty).Replace(Environment.NewLine, "=0D=0A"));
            sb.Append(Environment.NewLine);
            if (Label.IsNotNullOrEmpty())
            {
                sb.Append("LABEL;");
                sb.AppendFormat("{0};", Location.GetStringValue());
                sb.AppendFormat("{0};", Type.GetStringValue());
                sb.AppendFormat("ENCODING=QUOTED-PRINTABLE:{0}", Label.Replace(Environment.NewLine, "=0D=0A"));
            }

            return sb.ToString();
        }

        #endregion
    }
}
