using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ElvoTor.CommonTools
{
    public static class PropertiesUtils
    {
        /// <summary>
        /// <para>  Sets properties from a source object to another if all property names and types matches</para>
        /// <para>  Usage: PropertiesUtils.SetPropertiesFromTo(objectFrom, objectTo);</para>
        /// </summary>
        public static void SetPropertiesFromTo<TValue>(TValue fromObj, TValue toObj)
        {
            // Both arguments must be non-null, because GetType is called on each.
            Type typeFrom = fromObj.GetType();
            Type typeTo = toObj.GetType();
            var fromProperties = GetProperties(fromObj);

            // Properties are taken from the runtime type of fromObj, so a derived instance also
            // copies its extra properties when the target has them.
            foreach (PropertyInfo prop in fromProperties)
            {
                if (prop.CanRead)
                {
                    // A match needs the same name and the same declared type, so an int property
                    // never goes into a long one.
                    PropertyInfo toProp = typeTo.GetProperty(prop.Name, prop.PropertyType);
                    if (toProp != null && toProp.CanWrite)
                    {
                        object resultFromProperty = prop.GetValue(fromObj, null);
                        toProp.SetValue(toObj, resultFromProperty, null);
                    }
                }
            }
        }

        /// <summary>
        /// Gets all properties ( hidden or public ) from a given actual type instance
        /// </summary>
        public static IEnumerable<PropertyInfo> GetProperties<TValue>(TValue obj)
        {
            // A null object gives an empty sequence, not an exception.
            if (obj != null)
            {
                // Type.GetProperties() returns public properties only.
                return new List<PropertyInfo>(obj.GetType().GetProperties());
            }
            return Enumerable.Empty<PropertyInfo>();
        }

    }
}
