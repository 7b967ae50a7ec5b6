using System.Xml.Linq;

namespace WELVOVIO.Framework.Core.Extensions
{
    public static class XAttributeExtensions
    {
        /// <summary>
        /// The attribute's value, or an empty string when the attribute is missing.
        /// </summary>
        public static string ValueOrEmpty(this XAttribute attribute)
        {
            return attribute == null ? string.Empty : attribute.Value;
        }
    }
}
