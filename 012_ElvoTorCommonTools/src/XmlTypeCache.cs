/*
 * Builds, once for each element type T, a map from name to PropertyInfo for T's public properties.
 * Properties of generic reference types, of classes other than string and of type IXTyped are left
 * out.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Xml.Schema.Linq;


namespace ElvoTor.CommonTools
{
    public static class XmlTypeCache<T> where T : XTypedElement
    {
        private static readonly Type XTypedType = typeof(IXTyped);
        public static readonly Type Type = typeof(T);
        /// <summary>
        /// Declared after XTypedType and Type because static field initializers run in textual
        /// order. Placing it first would pass a null Type and make the type initializer throw.
        /// </summary>
        public static readonly IDictionary<String, PropertyInfo> Properties = GetProperties(Type);

        public static IDictionary<String, PropertyInfo> GetProperties(Type type)
        {
            if (type == null) throw new ArgumentNullException("type");

            var results = new Dictionary<string, PropertyInfo>();
            var properties = type.GetProperties();
            foreach (var property in properties)
            {
                var propertyType = property.PropertyType;

                // Generic value types such as int? pass this check, while List<string> is dropped.
                if (propertyType.IsGenericType && !propertyType.IsValueType) continue;
                if (propertyType.IsClass && propertyType.UnderlyingSystemType != typeof(string)) continue;
                // IXTyped is an interface, so IsClass does not catch it and it needs its own
                // check.
                if (propertyType == XTypedType) continue;

                results.Add(property.Name, property);
            }
            return results;
        }
    }
}
