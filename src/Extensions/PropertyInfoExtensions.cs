/*
 * Decides whether a reflected property's type is Entity Framework plumbing or an enum. It checks
 * the immediate base type's full name against a fixed set, and separately matches EntityKey by the
 * property type's own name.
 */
using System;
using System.Collections.Generic;
using System.Data.Objects.DataClasses;
using System.Linq;
using System.Reflection;

namespace WELVOVIO.Framework.Core.Extensions
{
    public static class PropertyInfoExtensions
    {
        //*********************************************************************
        // IsEntityObject
        //*********************************************************************
        /// <summary>
        /// Extension method that checks a PropertyInfo to see if the property type is
        /// inherited from or is an EntityObject.
        /// </summary>
        /// <param name="propertyInfo"></param>
        /// <returns></returns>
        public static bool IsEntityObject(this PropertyInfo propertyInfo)
        {
            // get the base type full name for comparison
            var baseType = propertyInfo.PropertyType.BaseType;
            // Interfaces and object have no base type. The null that results is not in the list,
            // so such properties return false unless they are EntityKey.
            var fullName = baseType == null ? null : baseType.FullName;

            // Only the direct base type is compared. EntityCollection<T>, whose base is
            // RelatedEnd, and enum properties, whose base is System.Enum, match. A class two
            // levels below EntityObject does not.
            var assemblyTypes = new List<string>{
                "System.Data.Objects.DataClasses.RelatedEnd",
                "System.Data.Objects.DataClasses.EntityObject",
                "System.Data.Objects.DataClasses.EntityReference",
                "System.Enum"
            };
            
            // if asseblyTypes countains fullName OR fullName = "System.Data.EntityKey"
            return assemblyTypes.Contains(fullName) || propertyInfo.PropertyType.FullName == "System.Data.EntityKey";
        }
    }
}
