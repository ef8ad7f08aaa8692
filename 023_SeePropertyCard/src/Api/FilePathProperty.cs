/*
 * Stores a file path string and the settings of its file dialog: action, initial directory, filter
 * and filter index. The value is kept as the raw string in both conversion directions. The four
 * settings are read from and written back to XML attributes whose names come from the nested name
 * class.
 */
using System;
using System.Xml;
using SeePropertyCard.Api.Extensions;

namespace SeePropertyCard.Api
{
    public class FilePathProperty : Property<string>
    {
        private FilePathAction _Action;
        private string _InitialDirectory = String.Empty;
        private string _Filter = String.Empty;
        /// <summary>
        /// -1 is the initial filter index and also the fallback when a stored index cannot be
        /// parsed.
        /// </summary>
        private Int32 _FilterIndex = -1;

        internal FilePathProperty(ApiDocument document) : base (document)
        {
        }

        public FilePathAction Action { get { return _Action; } set { _Action = value; } }

        public String InitialDirectory { get { return _InitialDirectory; } set { _InitialDirectory = value; } }
        public String Filter { get { return _Filter; } set { _Filter = value; } }
        public Int32 FilterIndex { get { return _FilterIndex; } set { _FilterIndex = value; } }

        public override PropertyType PropertyType { get { return PropertyType.FilePathProperty; } }

        #region Xml
        internal override bool CanSerializeDefinitionSettings { get { return true; } }
        internal override void OnDeserializeDefinitionSettings(ref XmlElement element)
        {
            base.OnDeserializeDefinitionSettings(ref element);
            // A missing or unrecognized Action falls back to Open.
            if (Enum.TryParse(element.XGetAttribute(FilePathPropertyDefinitionXML.Attribute_Action), out _Action) == false)
            {
                _Action = FilePathAction.Open;
            }
            _InitialDirectory = element.XGetAttribute(FilePathPropertyDefinitionXML.Attribute_InitDirectory);
            _Filter = element.XGetAttribute(FilePathPropertyDefinitionXML.Attribute_Filter);
            // A non-numeric FilterIndex, such as an empty string, resets the index to -1 instead
            // of the 0 that a failed TryParse leaves behind.
            if (Int32.TryParse(element.XGetAttribute(FilePathPropertyDefinitionXML.Attribute_FilterIndex), out _FilterIndex) == false)
            {
                _FilterIndex = -1;
            }
        }
        internal override void OnSerializeDefinitionSettings(ref XmlElement element)
        {
            base.OnSerializeDefinitionSettings(ref element);
            // All four settings are written on every save, including empty strings and a -1 index.
            element.XSetAttribute(FilePathPropertyDefinitionXML.Attribute_Action, _Action.ToString());
            element.XSetAttribute(FilePathPropertyDefinitionXML.Attribute_InitDirectory, _InitialDirectory);
            element.XSetAttribute(FilePathPropertyDefinitionXML.Attribute_Filter, _Filter);
            element.XSetAttribute(FilePathPropertyDefinitionXML.Attribute_FilterIndex, _FilterIndex.ToString());
        }
        #endregion
        #region XML
        internal static class FilePathPropertyDefinitionXML
        {
            public static readonly string Attribute_Action = "Action";
            public static readonly string Attribute_InitDirectory = "InitDirectory";
            public static readonly string Attribute_Filter = "Filter";
            public static readonly string Attribute_FilterIndex = "FilterIndex";
        }
        #endregion

        /// <summary>
        /// Path values pass through exactly as given, with no trimming or validation.
        /// </summary>
        protected override String ConvertValueFromString(String value)
        {
            return value;
        }
        protected override String ConvertValueToString(String value)
        {
            return value;
        }
    }
}
