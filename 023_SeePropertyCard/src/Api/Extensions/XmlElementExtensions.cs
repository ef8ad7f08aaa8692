/*
 * Reads and writes XML element attributes as text in the invariant culture, turning typed values
 * to and from strings through ToXmlString and FromXmlString. The typed XGetAttribute overloads
 * fall back to a default value when an attribute is missing, empty or fails to convert.
 * XSetAttributeOptional skips writing when the value is absent, so a later read returns its
 * default. CreateSerialized and AppendDeclaration build the document, and the declaration has to
 * come first. Small LINQ helpers test collections of booleans, compare the parents of PropertyBase
 * items, and check or clamp list indices.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace SeePropertyCard.Api.Extensions
{
    /// <summary>
    /// Attribute and child helpers the serializers use. Values are written in the invariant
    /// culture; booleans as BooleanTrue / BooleanFalse, enums by member name.
    /// </summary>
    public static class XmlElementExtensions
    {
        /// <summary>
        /// Written for every bool, and compared case-insensitively on read, so "TRUE" also reads as
        /// true.
        /// </summary>
        public static readonly string BooleanTrue = "true";
        public static readonly string BooleanFalse = "false";

        /// <summary>
        /// Creates a child element with the given name, appends it and returns it. Works on an
        /// XmlDocument (root element) as well as on an element.
        /// </summary>
        public static XmlElement CreateSerialized(this XmlNode parent, string name)
        {
            // An XmlDocument's own OwnerDocument is null, so the document itself has to be used as
            // the factory when it is the parent.
            XmlDocument owner = parent as XmlDocument ?? parent.OwnerDocument;
            XmlElement element = owner.CreateElement(name);
            parent.AppendChild(element);
            return element;
        }

        public static void AppendDeclaration(this XmlDocument document)
        {
            // An XML declaration must be the first node of the document, so call this on an empty
            // document before CreateSerialized adds the root.
            document.AppendChild(document.CreateXmlDeclaration("1.0", "utf-8", null));
        }

        #region Conversion
        internal static string ToXmlString(object value)
        {
            // Null becomes an empty attribute, which the typed readers treat as missing and
            // replace with their default.
            if (value == null)
                return string.Empty;
            if (value is bool)
                return (bool)value ? BooleanTrue : BooleanFalse;
            if (value is Enum)
                return value.ToString();
            // The null format gives the general format, so 1.5 is written as "1.5" even under a
            // culture that uses a decimal comma.
            IFormattable formattable = value as IFormattable;
            if (formattable != null)
                return formattable.ToString(null, CultureInfo.InvariantCulture);
            return value.ToString();
        }

        internal static object FromXmlString(string text, Type type)
        {
            // Unwrapping Nullable makes int? parse exactly like int.
            Type underlying = Nullable.GetUnderlyingType(type) ?? type;
            if (underlying == typeof(string))
                return text;
            // Never throws: any text other than "true" (in any case) or "1", such as "yes", gives
            // false rather than the caller's default.
            if (underlying == typeof(bool))
                return string.Equals(text.Trim(), BooleanTrue, StringComparison.InvariantCultureIgnoreCase) || text.Trim() == "1";
            if (underlying.IsEnum)
                return Enum.Parse(underlying, text, true);
            // Throws for text that does not fit the type or for a type that is not IConvertible;
            // the typed readers catch this, but direct callers do not.
            return Convert.ChangeType(text, underlying, CultureInfo.InvariantCulture);
        }
        #endregion

        #region XGetAttribute
        /// <summary>
        /// The attribute text, or null when the attribute is missing.
        /// </summary>
        public static string XGetAttribute(this XmlElement element, string name)
        {
            XmlAttribute attribute = element.Attributes[name];
            return attribute != null ? attribute.Value : null;
        }

        public static string XGetAttribute(this XmlElement element, string name, string defaultValue)
        {
            XmlAttribute attribute = element.Attributes[name];
            return attribute != null ? attribute.Value : defaultValue;
        }

        /// <summary>
        /// A missing attribute or text that does not convert gives defaultValue.
        /// </summary>
        public static T XGetAttribute<T>(this XmlElement element, string name, T defaultValue)
        {
            XmlAttribute attribute = element.Attributes[name];
            if (attribute == null || string.IsNullOrEmpty(attribute.Value))
                return defaultValue;
            try
            {
                // For T = int? the parsed value is a boxed int, and that cast to int? still
                // succeeds.
                return (T)FromXmlString(attribute.Value, typeof(T));
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        public static string XGetAttributeOptional(this XmlElement element, string name, string defaultValue)
        {
            return XGetAttribute(element, name, defaultValue);
        }

        public static T? XGetAttributeOptional<T>(this XmlElement element, string name, T? defaultValue) where T : struct
        {
            XmlAttribute attribute = element.Attributes[name];
            if (attribute == null || string.IsNullOrEmpty(attribute.Value))
                return defaultValue;
            try
            {
                return (T)FromXmlString(attribute.Value, typeof(T));
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        public static T? XGetAttributeOptional<T>(this XmlElement element, string name, T defaultValue) where T : struct
        {
            // Wraps a plain default so that the caller always gets a value back, never null.
            return XGetAttributeOptional<T>(element, name, new T?(defaultValue));
        }

        /// <summary>
        /// Reads the attribute text (or defaultValue when missing) and hands it to the converter.
        /// </summary>
        public static T XGetAttributeOptional<T>(this XmlElement element, string name, string defaultValue, Func<string, T> converter)
        {
            // When the attribute is missing and defaultValue is null, the converter receives null
            // and must handle it.
            return converter(XGetAttribute(element, name, defaultValue));
        }
        #endregion

        #region XSetAttribute
        public static void XSetAttribute(this XmlElement element, string name, string value)
        {
            // Null still writes the attribute, as an empty string, so the attribute is present but
            // reads back as its default.
            element.SetAttribute(name, value ?? string.Empty);
        }

        public static void XSetAttribute<T>(this XmlElement element, string name, T value)
        {
            element.SetAttribute(name, ToXmlString(value));
        }

        /// <summary>
        /// Writes the attribute only when value is not null.
        /// </summary>
        public static void XSetAttributeOptional(this XmlElement element, string name, string value)
        {
            if (value != null)
                element.SetAttribute(name, value);
        }

        public static void XSetAttributeOptional<T>(this XmlElement element, string name, T? value) where T : struct
        {
            if (value.HasValue)
                element.SetAttribute(name, ToXmlString(value.Value));
        }

        public static void XSetAttributeOptional<T>(this XmlElement element, string name, T value) where T : struct
        {
            // A non-nullable value cannot be absent, so this overload always writes.
            element.SetAttribute(name, ToXmlString(value));
        }

        public static void XSetAttributeOptional<T>(this XmlElement element, string name, T value, Func<T, string> converter) where T : class
        {
            if (value != null)
            {
                string text = converter(value);
                // A converter that returns null suppresses the attribute, just as a null value
                // does.
                if (text != null)
                    element.SetAttribute(name, text);
            }
        }
        #endregion
    }

    public static class EnumerableExtensions
    {
        public static bool AnyTrue(this IEnumerable<bool> values)
        {
            // An empty sequence gives false here but true in AllTrue.
            return values.Any(v => v);
        }

        public static bool AllTrue(this IEnumerable<bool> values)
        {
            return values.All(v => v);
        }

        public static IEnumerable<bool> IsVisible(this IEnumerable<PropertyBase> properties)
        {
            // Lazy projection, meant for AnyTrue or AllTrue; IsVisible is read only when those
            // enumerate it.
            return properties.Select(p => p.IsVisible);
        }
    }
}

namespace SeePropertyCard.Api.Extensions
{
    public static class PropertyRelationExtensions
    {
        /// <summary>
        /// True when all the properties have the same parent (an empty set counts as siblings).
        /// </summary>
        public static bool AreSiblings(this System.Collections.Generic.IEnumerable<PropertyBase> properties)
        {
            // A null entry maps to a null parent, so it counts as a sibling of top-level
            // properties. Parents {A, A} give one distinct value and the result is true; {A, B}
            // give two and it is false.
            return properties.Select(p => p == null ? null : p.Parent).Distinct().Count() <= 1;
        }

        public static bool AreChildrenOf(this System.Collections.Generic.IEnumerable<PropertyBase> properties, PropertyBase parent)
        {
            // Any null entry makes the result false, while an empty set gives true.
            return properties.All(p => p != null && p.Parent == parent);
        }

        public static bool IsValidIndex<T>(this System.Collections.Generic.IList<T> list, int index)
        {
            return index >= 0 && index < list.Count;
        }

        /// <summary>
        /// The index clamped to the list's range.
        /// </summary>
        public static int GetValidIndex<T>(this System.Collections.Generic.IList<T> list, int index)
        {
            if (index < 0)
                return 0;
            // For Count 3, index 5 gives 2 and index -1 gives 0 on the line above. On an empty
            // list any non-negative index gives -1, so check IsValidIndex before using the result.
            if (index >= list.Count)
                return list.Count - 1;
            return index;
        }
    }
}
