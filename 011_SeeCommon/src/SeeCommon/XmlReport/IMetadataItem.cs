using System;

namespace SeeCommon.XmlReport
{
    /// <summary>
    /// Represents an item storing the data related to the entry in the XML Report metadata.
    /// </summary>
    public interface IMetadataItem
    {
        /// <summary>
        /// Gets the name (key) of the XML Report metadata entry.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the value of the XML Report metadata entry.
        /// </summary>
        string Value { get; }

        /// <summary>
        /// Gets a type of the data associated with this XML Report metadata entry.
        /// </summary>
        MetadataItemType Type { get; }
    }

    /// <summary>
    /// Represents type of the data associated with this XML Report metadata entry.
    /// </summary>
    public enum MetadataItemType
    {
        /// <summary>
        /// The data is represented by the string stored in the XML.
        /// </summary>
        String = 0,

        /// <summary>
        /// The data is represented in the XML.
        /// </summary>
        Xml = 1,

        /// <summary>
        /// The data is represented in the JSON string stored in the XML.
        /// </summary>
        Json = 2,

        /// <summary>
        /// The data is represented by the Base-64 string describing the JPG image stored in the XML.
        /// </summary>
        Jpg = 3,

        /// <summary>
        /// The data is represented by the Base-64 string describing the PNG image stored in the XML.
        /// </summary>
        Png = 4
    }
}
