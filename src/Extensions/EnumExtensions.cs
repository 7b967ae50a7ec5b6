using System;
using System.Linq;
using WELVOVIO.Framework.Core.Attributes;

namespace WELVOVIO.Framework.Core.Extensions
{
    public static class EnumExtensions
    {
        /// <summary>
        /// Gets the text of the StringValueAttribute on an enum value, or null when it has none.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetStringValue(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var attribute = field == null ? null : field.GetCustomAttributes(typeof(StringValueAttribute), false).FirstOrDefault() as StringValueAttribute;

            return attribute == null ? null : attribute.StringValue;
        }
    }
}
