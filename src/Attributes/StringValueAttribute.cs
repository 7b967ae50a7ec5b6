#region Imports

using System;

#endregion

namespace WELVOVIO.Framework.Core.Attributes
{
    /// <summary>
    /// The text that stands for an enum value, read by GetStringValue().
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class StringValueAttribute : Attribute
    {
        public string StringValue { get; protected set; }

        public StringValueAttribute(string value)
        {
            StringValue = value;
        }
    }
}
