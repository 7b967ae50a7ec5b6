using System.Collections.Generic;
using System.Linq;

namespace WELVOVIO.Framework.Core.Extensions
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// Joins the pairs as key=value with &amp;, each value URL encoded.
        /// </summary>
        public static string ToPostString(this Dictionary<string, string> parameters)
        {
            return string.Join("&", parameters.Select(kv => string.Format("{0}={1}", kv.Key, kv.Value.UrlEncode())));
        }
    }
}
