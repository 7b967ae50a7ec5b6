#region Imports

using System.Linq;
using System.Text;
using System.Xml.Serialization;
using WELVOVIO.Framework.Core.Extensions;

#endregion

namespace WELVOVIO.Framework.Core.Card
{
    public class VUrl
    {
        #region Properties

        /// <summary>
        /// Signifies if this is the preffered address to use.
        /// </summary>
        public bool IsPreferred { get; set; }
        /// <summary>
        /// If this URL is for work or home.
        /// </summary>
        public VLocation Location { get; set; }
        /// <summary>
        /// The URL to open.
        /// </summary>
        public string Url { get; set; }

        #endregion

        #region Construction

        public VUrl()
        {
            Location = VLocation.Home;
        }

        #endregion

        #region Class Functionality

        /// <summary>
        /// Returns a string representing the vUrl.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("URL;");
            if (IsPreferred)
            { sb.AppendFormat("PREF;"); }
            sb.AppendFormat("{0}:{1}", Location.GetStringValue(), Url);
            return sb.ToString();
        }

        #endregion
    }
}
