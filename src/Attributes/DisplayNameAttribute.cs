/*
 * Attaches one display string to a property; the constructor stores it, and only one may be
 * applied per property.
 */
#region Imports

using System;

#endregion

namespace WELVOVIO.Framework.Core.Attributes
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple=false)]
    public class DisplayNameAttribute : Attribute
    {
        public string DisplayName { get; protected set; }
        
        public DisplayNameAttribute(string value)
        {
            DisplayName = value;
        }
    }
}
