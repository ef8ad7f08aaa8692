using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;
using Xml.Schema.Linq; // XTypedElement
using ElvoTor.CommonTools.Extensions;

namespace ElvoTor.CommonTools
{
    /// <summary>
    /// Provides common operations to manipuate attributes data with another classes.
    /// </summary>
    public static class AttributesOperations
    {
        /// <summary>
        /// Gets the base type of nullable type.
        /// </summary>
        /// <param name="type">source type.</param>
        /// <returns></returns>
        public static Type GetBaseType(this Type type)
        {
            // UnderlyingSystemType returns the runtime type, so the Nullable check below sees the
            // same Type instance that typeof gives.
            var result = type.UnderlyingSystemType;
            if (result.IsGenericType && (result.GetGenericTypeDefinition() == typeof(Nullable<>)))
            {
                result = Nullable.GetUnderlyingType(result);
            }
            return result;
        }

        /// <summary>
        /// Clean attribute data values with values in the specified properties dictionary.
        /// Attributes values that don't exists into properties dictionary are removed.
        /// Attribute values that have different type from corresponding property type are parsed to corresponding type, if it's necessary.
        /// </summary>
        /// <param name="attributes">The attributes which will be cleaned.</param>
        /// <param name="attributesNames">The attributes names dictionary (the key is a property name or attribute name - case insensitive).</param>
        /// <returns></returns>
        public static Boolean CleanAttributes(this AttributesData attributes, IDictionary<String, PropertyInfo> attributesNames)
        {
            var result = true;

            // A snapshot copy is iterated so entries can be removed or replaced without breaking
            // the enumeration.
            foreach (KeyValuePair<String, Object> current in new Dictionary<String, Object>(attributes.AttributesDictionary))
            {
                // Verifica se o atributo existe nos atributos conhecidos na camada de negócio
                if (!attributesNames.ContainsKey(current.Key))
                {
                    // The ICollection<KeyValuePair> Remove matches both key and value; the value
                    // comes from the snapshot, so it still matches here.
                    attributes.AttributesDictionary.Remove(current);
                }
                else if (current.Value != null)
                {
                    // Verifica se o atributo é do tipo adequado ao configurado na camada de negócio
                    Type typeBeforeUpdate = attributesNames[current.Key].PropertyType.UnderlyingSystemType;
                    Type typeAfterUpdate = current.Value.GetType();

                    // A Nullable<T> property is compared by its T, because a boxed value never
                    // reports a Nullable type.
                    if (typeBeforeUpdate.IsGenericType &&
                        (typeBeforeUpdate.GetGenericTypeDefinition() == typeof(Nullable<>)))
                    {
                        typeBeforeUpdate = Nullable.GetUnderlyingType(typeBeforeUpdate);
                    }

                    // Conversion is tried only when the runtime type differs; on success the entry
                    // in attributes is replaced in place.
                    if ((typeAfterUpdate != typeBeforeUpdate) && (!TryParseToSourceType(typeBeforeUpdate, current, attributes)))
                    {
                        Console.WriteLine(String.Format("Unable to parse attribute '{0}' with type '{1}' to source xml type '{2}'!", current.Key, typeAfterUpdate.ToString(), typeBeforeUpdate.ToString()));

                        // Values that fail conversion are kept unchanged; only the false return
                        // reports the failure.
                        result = false;
                    }
                }
            }

            return result;
        }

        private static Boolean TryParseToSourceType(Type sourceType, KeyValuePair<String, Object> attribute, AttributesData attributes)
        {
            if (attribute.Value == null)
            {
                return false;
            }

            // Any value can become a string, so a String target always succeeds.
            if (sourceType == typeof(String))
            {
                attributes[attribute.Key] = attribute.Value.ToString();
                return true;
            }
            else if (sourceType == typeof(Double))
            {
                Double tmpD;

                // The text is produced and parsed with the invariant culture, so a decimal uses
                // "." on every machine.
                if (Double.TryParse(Convert.ToString(attribute.Value, CultureInfo.InvariantCulture), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out tmpD))
                {
                    attributes[attribute.Key] = tmpD;
                    return true;
                }
            }
            else if (sourceType == typeof(Single))
            {
                Single tmpS;

                if (Single.TryParse(Convert.ToString(attribute.Value, CultureInfo.InvariantCulture), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out tmpS))
                {
                    attributes[attribute.Key] = tmpS;
                    return true;
                }
            }
            else if (sourceType == typeof(Int32))
            {
                Int32 tmpI32;

                if (Int32.TryParse(attribute.Value.ToString(), out tmpI32))
                {
                    attributes[attribute.Key] = tmpI32;
                    return true;
                }
            }
            else if (sourceType == typeof(Decimal))
            {
                Decimal tmpDe;

                if (Decimal.TryParse(Convert.ToString(attribute.Value, CultureInfo.InvariantCulture), NumberStyles.Number, CultureInfo.InvariantCulture, out tmpDe))
                {
                    attributes[attribute.Key] = tmpDe;
                    return true;
                }
            }

            // Target types not listed here, such as bool, enum or DateTime, always fail
            // conversion.
            return false;
        }

        /// <summary>
        /// Copy the attributes from XML to attribute data.
        /// If the attributes don't correspond to known properties (keys) in properties dictionary, keep it.
        /// </summary>
        /// <param name="attributes">AttributesData object to which xml XML data are copied.</param>
        /// <param name="xml">XML.</param>
        /// <param name="properties">The properties dictionary.</param>
        public static void LoadAttributesFromXml(this AttributesData attributes, XTypedElement xml, IDictionary<string,PropertyInfo> properties)
        {
            LoadAttributesFromXml(attributes, xml, properties, true);
        }

        /// <summary>
        /// Copy only from XML to attribute data the attributes that correspond to known properties (keys) in properties dictionary.
        /// The remaining attributes are not added to attribute data.
        /// </summary>
        /// <param name="attributes">AttributesData object to which xml XML data are copied.</param>
        /// <param name="xml">XML.</param>
        /// <param name="properties">The properties dictionary.</param>
        public static void LoadAttributesFromXmlByXsdOnly(this AttributesData attributes, XTypedElement xml, IDictionary<string, PropertyInfo> properties)
        {
            LoadAttributesFromXml(attributes, xml, properties, false);
        }

        private static void LoadAttributesFromXml(AttributesData attributes, XTypedElement xml, IDictionary<string, PropertyInfo> properties, bool keepUnknownAttributes)
        {
            // Only attributes present in the XML are visited, so properties with no matching
            // attribute leave attributes unchanged.
            foreach (XAttribute attribute in xml.Untyped.Attributes())
            {
                // xmlns declarations are skipped so they never become attribute entries.
                if (!attribute.IsNamespaceDeclaration)
                {
                    String attributeName = attribute.Name.LocalName;

                    PropertyInfo property;
                    if (properties.TryGetValue(attributeName, out property))
                    {
                        // Known attributes are read through the typed property, so the stored
                        // value has the property's type rather than the raw text.
                        object attributeValue = property.GetValue(xml, null);
                        attributes[attributeName] = attributeValue;
                    }
                    else
                    {
                        if (keepUnknownAttributes)
                        {
                            // Unknown attributes keep their raw string value.
                            attributes[attributeName] = attribute.Value;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Generic attribute data object convert to Xml.
        /// </summary>
        /// <param name="attributes">the attribute data to be represented.</param>
        /// <param name="xml">the xml representation present attributes.</param>
        public static void ToXmlAttributes(AttributesData attributes, XTypedElement xml)
        {
            foreach (KeyValuePair<String, Object> item in attributes.AttributesDictionary)
            {
                // A null value removes the attribute from the element; other values are written in
                // LINQ to XML's XML text form.
                xml.Untyped.SetAttributeValue(item.Key, item.Value);
            }
        }
        /// <summary>
        /// Updates the xElement to it's source attributes.
        /// </summary>
        /// <param name="xEl">The x el.</param>
        /// <param name="sourceAttributes">The source attributes.</param>
        public static void UpdateXElementAttributes(XTypedElement xEl, AttributesData sourceAttributes)
        {
            if (xEl != null && sourceAttributes != null)
            {
                foreach (KeyValuePair<String, Object> item in sourceAttributes.AttributesDictionary)
                {
                    xEl.Untyped.SetAttributeValue(item.Key, item.Value);
                }
            }
        }
    }
}
