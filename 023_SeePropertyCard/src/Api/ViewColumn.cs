using System.Xml;

namespace SeePropertyCard.Api
{
    /// <summary>
    /// Define view columns
    /// </summary>
    internal enum ViewColumn
    {
        /// <summary>
        /// First view column (Name)
        /// </summary>
        Name = 0, 

        /// <summary>
        /// Second view column (Value)
        /// </summary>
        Value = 1,
    }

    /// <summary>
    /// Extension for <see langword="Enum" /> "SeePropertyCard.Api.ViewColumn"
    /// </summary>
    internal static class ViewColumnExtensions
    {
        /// <summary>
        /// Convert a string to a ViewColumn; returns null if the string is not valid
        /// </summary>
        /// <param name="value">string values Name | Value </param>
        public static ViewColumn? FromString(string value)
        {
            // Case-sensitive match; any other text, including null, yields null.
            switch (value)
            {
                case "Name": return ViewColumn.Name;
                case "Value": return ViewColumn.Value;
            }

            return null;
        }

        /// <summary>
        /// Convert a ViewColumn to a string; returns null for unsupported values
        /// </summary>
        /// <param name="value">null | ViewColumn.Name | ViewColumn.Value </param>
        public static string ToString(ViewColumn? value)
        {
            if (value!=null)
            {
                switch (value)
                {
                    case ViewColumn.Name: return "Name";
                    case ViewColumn.Value: return "Value";
                }
            }

            return null;
        }

        /// <summary>
        /// An attribute that is present but unrecognized yields null, not defaultValue;
        /// defaultValue is used only when the attribute is absent.
        /// </summary>
        public static ViewColumn? XGetAttributeOptional(this System.Xml.XmlElement element, string name, ViewColumn? defaultValue)
        {
            System.Xml.XmlAttribute attribute = element.Attributes[name];
            return attribute != null ? ViewColumnExtensions.FromString(attribute.Value) : defaultValue;
        }

        /// <summary>
        /// Adds an attribute if value is not null
        /// </summary>
        /// <param name="name">Attribute Name</param>
        public static void XSetAttributeOptional(this System.Xml.XmlElement element, string name, ViewColumn? value)
        {
            // Null is written as no attribute, so loading with a null default restores it.
            if (value != null)
            {
                element.SetAttribute(name, ViewColumnExtensions.ToString(value));
            }
        }
    }
}
