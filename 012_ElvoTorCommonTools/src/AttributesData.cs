using System;
using System.Collections.Generic;
using ElvoTor.CommonTools.Extensions;

namespace ElvoTor.CommonTools
{
    /// <summary>
    /// Wrapper for simple attributes manipulation.
    /// </summary>
    public class AttributesData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AttributesData"/> class.
        /// </summary>
        public AttributesData()
        {
        }

        /// <summary>
        /// Gets the attributes dictionary.
        /// </summary>
        /// <value>The attributes dictionary.</value>
        public IDictionary<string, Object> AttributesDictionary
        {
            get
            {
                // The live backing dictionary is returned, so callers that add or remove entries
                // through it change this instance directly.
                return attributes;
            }
        }

        /// <summary>
        /// Gets the attribute value by its name.
        /// </summary>
        /// <param name="attributeName">the attribute name</param>
        /// <returns>attribute value</returns>
        public Object GetAttributeValue(string attributeName)
        {
            Object attributeValue;
            // A missing name leaves attributeValue null, so an absent attribute and one stored as
            // null read the same.
            attributes.TryGetValue(attributeName, out attributeValue);
            return attributeValue;
        }

        /// <summary>
        /// Stores an attribute with its specified name and value.
        /// </summary>
        /// <param name="attributeName">the attribute name.</param>
        /// <param name="attributeValue">the attribute value.</param>
        public void SetAttributeValue(string attributeName, Object attributeValue)
        {
            // The indexer assignment adds or overwrites, so a duplicate name replaces the earlier
            // value and never throws.
            attributes[attributeName] = attributeValue;
        }

        /// <summary>
        /// Stores an attribute with its specified name and value if the attribute value is not empty.
        /// </summary>
        /// <param name="attributeName">the attribute name.</param>
        /// <param name="attributeValue">the attribute value.</param>
        public void SetAttributeValueIfNotEmpty(string attributeName, Object attributeValue)
        {
            // Values whose ToString is empty are skipped, so an existing entry with that name
            // keeps its old value.
            if (attributeValue != null && attributeValue.ToString() != String.Empty)
            {
                SetAttributeValue(attributeName, attributeValue);
            }
        }

        /// <summary>
        /// Creates new instance with same properties and return it.
        /// </summary>
        /// <returns></returns>
        public AttributesData Copy()
        {
            var result = new AttributesData();
            // Only the dictionary is copied, so reference-type values are shared between the copy
            // and the source.
            foreach (var attribute in attributes)
            {
                result[attribute.Key] = attribute.Value;
            }
            return result;
        }

        /// <summary>
        /// Gets or sets the <see cref="System.Object"/> with the specified attribute name.
        /// </summary>
        /// <value></value>
        public Object this[string attributeName]
        {
            get { return GetAttributeValue(attributeName); }
            set { SetAttributeValue(attributeName, value); }
        }

        #region Private Fields
        private IDictionary<String, Object> attributes = new Dictionary<String, Object>();
        #endregion
    }
}
