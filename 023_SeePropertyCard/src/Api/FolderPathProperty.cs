/*
 * Stores a folder path string plus one definition setting that allows folder creation, kept in an
 * XML attribute read and written under a shared name.
 */
using System;
using System.Xml;
using SeePropertyCard.Api.Extensions;

namespace SeePropertyCard.Api
{
    public class FolderPathProperty : Property<string>
    {
        /// <summary>
        /// Folder creation is allowed by default; deserialization passes true as the default
        /// argument too, matching this initial value.
        /// </summary>
        private bool _EnableFolderCreation = true;

        internal FolderPathProperty(ApiDocument document) : base (document)
        {
        }
        public bool EnableFolderCreation { get { return _EnableFolderCreation; } set { _EnableFolderCreation = value; } }

        public override PropertyType PropertyType { get { return PropertyType.FolderPathProperty; } }

        #region Xml
        internal override bool CanSerializeDefinitionSettings { get { return true; } }
        internal override void OnDeserializeDefinitionSettings(ref XmlElement element)
        {
            base.OnDeserializeDefinitionSettings(ref element);
            _EnableFolderCreation = element.XGetAttribute(FolderPathPropertyDefinitionXML.Attribute_EnableFolderCreation, true);
        }
        internal override void OnSerializeDefinitionSettings(ref XmlElement element)
        {
            base.OnSerializeDefinitionSettings(ref element);
            // The flag is always written, so a saved definition carries it explicitly.
            element.XSetAttribute(FolderPathPropertyDefinitionXML.Attribute_EnableFolderCreation, _EnableFolderCreation);
        }
        #endregion
        #region XML
        internal static class FolderPathPropertyDefinitionXML
        {
            public static readonly string Attribute_EnableFolderCreation = "EnableFolderCreation";
        }
        #endregion

        /// <summary>
        /// The path is stored exactly as given in both directions.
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
