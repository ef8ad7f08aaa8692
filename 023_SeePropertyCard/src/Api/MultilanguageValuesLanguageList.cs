/*
 * Keeps the set of CultureID languages tied to a document and saves or restores that set as XML.
 * Because it is a HashSet, adding a language twice keeps one entry. OnSerialize writes one
 * Language child per culture, with its SerializableName in the ID attribute. OnDeserialize reads
 * the ID of each child element back into a CultureID and adds it. The Obsolete wrappers and
 * IsSupported only forward to the set's own Add, Remove and Contains.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using SeePropertyCard.Api.Extensions;

namespace SeePropertyCard.Api
{
    public class MultilanguageValuesLanguageList : HashSet<CultureID>
    {
        #region Declaration

        public static class XmlDefinition
        {
            public static readonly string ElementName = "MultilanguageValuesLanguageList";

            public static class Language
            {
                public static readonly string ElementName = "Language";
                public static readonly string Attribute_Id = "ID";
            }
        }

        private ApiDocument _Document;

        public ApiDocument Document
        {
            get { return _Document; }
            internal set { _Document = value; }
        }

        [Obsolete("Use Add(CultureID language) method")]
        public void AddLanguage(CultureID language)
        { Add(language); }

        [Obsolete("Use Remove(CultureID language) method")]
        public void RemoveLanguage(CultureID language)
        { Remove(language); }

        [Obsolete("Use Contains(CultureID language) method")]
        public bool ContainsLanguage(CultureID language)
        { return Contains(language); }

        public bool IsSupported(CultureID culture)
        { return Contains(culture); }

        /// <summary>
        /// Projects each entry to its CultureInfo in the set's enumeration order, which a HashSet
        /// does not define.
        /// </summary>
        public CultureInfo[] ToCultureInfoArray()
        { return this.Select(x => x.CultureInfo).ToArray(); }

        #endregion Declaration

        #region Constructors

        internal MultilanguageValuesLanguageList()
        { }

        #endregion Constructors

        #region Methods

        internal void OnSerialize(ref XmlElement element)
        {
            foreach (CultureID language in this)
            {
                XmlElement node = element.CreateSerialized(XmlDefinition.Language.ElementName);
                string name = language.SerializableName;
                node.XSetAttribute(XmlDefinition.Language.Attribute_Id, name);
            }
        }

        internal void OnDeserialize(ref XmlElement element)
        {
            foreach (object child in element)
            {
                XmlElement childElement = child as XmlElement;
                // Only non-element nodes are skipped; the child's name is not checked, so every
                // child element is read as a language.
                if (childElement == null)
                    continue;

                string id = childElement.XGetAttribute(XmlDefinition.Language.Attribute_Id);
                CultureID language = new CultureID(id);
                Add(language);
            }
        }

        #endregion Methods
    }
}
