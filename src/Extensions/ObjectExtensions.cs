using System;
using System.ComponentModel;

namespace WELVOVIO.Framework.Core.Extensions
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// Casts the object to T, or gives null when it is not a T.
        /// </summary>
        public static T As<T>(this object value) where T : class
        {
            return value as T;
        }

        /// <summary>
        /// Gives defaultValue when the object is null or DBNull, else the object.
        /// </summary>
        public static object IfNullOrDBNull(this object value, object defaultValue)
        {
            return value == null || value == DBNull.Value ? defaultValue : value;
        }

        public static bool IsNotNull(this object value)
        {
            return value != null;
        }

        /// <summary>
        /// Sets a public property by name, converting the value to the property's type.
        /// </summary>
        public static void SetPropertyValue(this object target, string propertyName, object value)
        {
            var property = target.GetType().GetProperty(propertyName);
            var converted = value == null || property.PropertyType.IsInstanceOfType(value)
                ? value
                : TypeDescriptor.GetConverter(property.PropertyType).ConvertFrom(value);

            property.SetValue(target, converted, null);
        }
    }
}
