/*
 * Keeps an element's attribute values as a name-to-object map, filled from a typed element by
 * LoadFrom or by SetAttributeValue and written back by SaveTo. Reads go through
 * GetAttributeValueOrDefault, which converts the stored object to the requested type and falls
 * back to a default on failure. A list of read-only names, fixed at construction, blocks
 * overwriting and single removal of those names once they are present. It does not block their
 * first assignment or a full clear.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reflection;
using ElvoTor.CommonTools.Extensions;
using IXTypedElement = Xml.Schema.Linq.XTypedElement;
using IXAttribute = System.Xml.Linq.XAttribute;


namespace ElvoTor.CommonTools.Xml
{
    /// <summary>
    /// Предоставляет обертку для значений XML-атрибутов элемента base
    /// </summary>
    public class XmlAttributes : IXmlAttributesData
    {

        #region Private Members

        /// <summary>
        /// IsReadOnly compares against these names by exact, case-sensitive match.
        /// </summary>
        private readonly IList<string> readOnlyTagNames;
        private Dictionary<string, object> _attributesData;


        #endregion Private Members

        #region Public Properties


        public IEnumerable<string> AttributeNames
        {
            get { return attributesData.Keys; }
        }

        #endregion Public Properties

        #region New Constructors

        /// <summary>
        /// Empty and null names are dropped and duplicates removed before the list is stored.
        /// </summary>
        public XmlAttributes(IEnumerable<string> readOnlyTagNames = null)
        {
            this.readOnlyTagNames = readOnlyTagNames.IfHasValue()
                .SelectMany(rns => rns.Where(n => !string.IsNullOrEmpty(n)).Distinct()).ToList();
        }

        #endregion New Constructors

        #region Public Methods

        /// <summary>
        /// For example, stored "42" read as int? uses the underlying type int, and
        /// Convert.ChangeType returns 42 with invariant-culture parsing. Stored "abc" read as int
        /// throws a FormatException, which is swallowed, and the fallback is returned. A null name,
        /// a missing key, a null or DBNull value, or a cast, format or overflow failure all reach
        /// the fallback: the result of or when given, otherwise default(T). Other exception types
        /// propagate.
        /// </summary>
        public T GetAttributeValueOrDefault<T>(string attributeName, Func<T> or = null)
        {
            if (attributeName != null && attributesData.ContainsKey(attributeName))
            {
                var value = attributesData[attributeName];

                try
                {
                    if (value is T) return (T)value;

                    var t = typeof(T);
                    t = Nullable.GetUnderlyingType(t) ?? t;

                    if (value != null && !DBNull.Value.Equals(value))
                    {
                        return (T)Convert.ChangeType(value, t, CultureInfo.InvariantCulture);
                    }
                }
                catch (InvalidCastException)
                {
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }

            return or != null ? or() : default(T);
        }

        /// <summary>
        /// A read-only name is still added when absent; once present, later calls for it are
        /// silently ignored. Other names are added or overwritten.
        /// </summary>
        public void SetAttributeValue<T>(string attributeName, T value)
        {
            if (attributeName == null)
            {
                throw new ArgumentNullException("attributeName");
            }

            var readOnly = IsReadOnly(attributeName);

            if (attributesData.ContainsKey(attributeName))
            {
                if (!readOnly)
                {
                    attributesData[attributeName] = value;
                }
            }
            else
            {
                attributesData.Add(attributeName, value);
            }
        }

        /// <summary>
        /// Read-only and missing names are left as they are, with no error.
        /// </summary>
        public void ClearAttributeValue(string attributeName)
        {
            if (attributeName == null)
            {
                throw new ArgumentNullException();
            }

            var readOnly = IsReadOnly(attributeName);

            if (attributesData.ContainsKey(attributeName) && !readOnly)
            {
                attributesData.Remove(attributeName);
            }
        }

        private bool IsReadOnly(string attributeName)
        {
            return readOnlyTagNames.Any(attrName => attrName == attributeName);
        }

        /// <summary>
        /// Each stored pair is written to the untyped XElement, and XElement.SetAttributeValue
        /// removes the attribute when the value is null. The same element is returned so calls can
        /// be chained.
        /// </summary>
        public T SaveTo<T>(T xmlElement)
            where T : global::Xml.Schema.Linq.XTypedElement
        {
            if (xmlElement == null)
            {
                throw new ArgumentNullException();
            }

            foreach (var pair in attributesData)
            {
                xmlElement.Untyped.SetAttributeValue(pair.Key, pair.Value);
            }

            return xmlElement;
        }


        #endregion Public Methods

        #region Protected members

        /// <summary>
        /// Created on first access and shared by every member, including those of derived classes.
        /// </summary>
        protected IDictionary<string, object> attributesData
        {
            get { return _attributesData = _attributesData ?? new Dictionary<string, object>(); }
        }

        #endregion Protected members

        #region Attributes indexer

        /// <summary>
        /// A missing or unconvertible value reads as an empty string rather than null.
        /// </summary>
        public string this[string attributeName]
        {
            get { return GetAttributeValueOrDefault(attributeName, () => string.Empty); }
        }
        #endregion

        /// <summary>
        /// Removes read-only entries too, unlike ClearAttributeValue.
        /// </summary>
        public void ClearAllAtributes()
        {
            attributesData.Clear();
        }

        /// <summary>
        /// Adds to the existing entries without clearing them, so read-only names that are already
        /// present keep their earlier values.
        /// </summary>
        public void LoadFrom(IXTypedElement xmlElement, bool anyAttribute = false)
        {
            if (xmlElement == null)
            {
                throw new ArgumentNullException("xmlElement");
            }

            var attrs =
                xmlElement.Untyped.IfHasValue().SelectMany(
                    untyped => untyped.Attributes().Where(attr => attr != null));
            if (!anyAttribute)
            {
                // Only attributes whose local name matches a public property of the element's
                // runtime type are kept. That property's type must also be a value type (Nullable
                // included), string, or a non-generic interface. The stored value is the
                // property's typed value, not the attribute text: a "version" attribute backed by
                // a decimal property is stored as a decimal.
                var result = attrs.Select(attr => new { name = attr.Name.LocalName, property = xmlElement.GetType().GetProperty(attr.Name.LocalName) })
                    .Where(attrInfo => attrInfo.property != null && (!attrInfo.property.PropertyType.IsGenericType || attrInfo.property.PropertyType.IsValueType) && (!attrInfo.property.PropertyType.IsClass || attrInfo.property.PropertyType.UnderlyingSystemType == typeof(string)))
                    .Select(attrInfo => new
                    {
                        name = attrInfo.name,
                        value = attrInfo.property.GetValue(xmlElement, null)
                    }).ToList();


                // ToList above runs the whole reflection query before any entry is set.
                result.ForEach(i =>
                {
                    SetAttributeValue(i.name, i.value);
                });
            }
            else
            {
                foreach (var attr in attrs)
                {
                    // Every attribute is kept. The value is the matching property's value when
                    // such a property exists, otherwise the raw attribute text.
                    var result = attr.GetType() != null && xmlElement.GetType().GetProperty(attr.Name.LocalName) != null ? xmlElement.GetType().GetProperty(attr.Name.LocalName).GetValue(xmlElement, null) : attr.Value;

                    SetAttributeValue(attr.Name.LocalName, result);
                }
            }


        }

        /// <summary>
        /// Returns a new dictionary, so adding or removing keys in it leaves this object unchanged.
        /// </summary>
        public IDictionary<string, object> ToDictionary()
        {
            return attributesData.ToDictionary(attr => attr.Key, attr => attr.Value);
        }

        #region DVS Compatibility

        [SuppressMessage("ReSharper", "LoopCanBePartlyConvertedToQuery")]
        public bool CopyValuesFrom(XmlAttributes source)
        {
            if (source == null)
            {
                return false;
            }

            // Clearing first lets the source replace read-only names as well, since each one is
            // then added fresh.
            ClearAllAtributes();

            foreach (var attr in source.attributesData)
            {
                SetAttributeValue(attr.Key, attr.Value);
            }

            return true;
        }

        #endregion DVS Compatibility
    }
}
