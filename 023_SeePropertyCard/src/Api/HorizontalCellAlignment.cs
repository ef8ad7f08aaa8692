using System;
using System.Xml;

namespace SeePropertyCard.Api
{
    /// <summary>
    /// Horizontal alignment of a value cell. Default defers to the document-wide alignment.
    /// </summary>
    public enum HorizontalCellAlignment
    {
        Default = 0,
        Left = 1,
        Center = 2,
        Right = 3,
    }

    internal static class HorizontalCellAlignmentExtensions
    {
        /// <summary>
        /// A missing or unrecognised attribute gives defaultValue.
        /// </summary>
        public static HorizontalCellAlignment XGetAttributeOptional(this XmlElement element, string name, HorizontalCellAlignment defaultValue)
        {
            XmlAttribute attribute = element.Attributes[name];
            HorizontalCellAlignment value;
            if (attribute != null && Enum.TryParse(attribute.Value, out value))
                return value;
            return defaultValue;
        }

        /// <summary>
        /// Default is not written.
        /// </summary>
        public static void XSetAttributeOptional(this XmlElement element, string name, HorizontalCellAlignment value)
        {
            if (value != HorizontalCellAlignment.Default)
                element.SetAttribute(name, value.ToString());
        }
    }
}
