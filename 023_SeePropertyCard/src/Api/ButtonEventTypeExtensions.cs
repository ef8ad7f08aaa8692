/*
 * Stores ButtonEventType values in XML attributes as the enum's text name and parses them back
 * with Enum.TryParse.
 */
using System;
using SeePropertyCard.Api;
using System.Xml;

namespace SeePropertyCard.Api
{
    public static class ButtonEventTypeExtensions
    {
        public static void XSetAttribute(this XmlElement element, string name, ButtonEventType value)
        {
            element.SetAttribute(name, value.ToString());
        }

        public static ButtonEventType XGetAttribute(this XmlElement element, string name, ButtonEventType defaultValue)
        {
            XmlAttribute attribute = element.Attributes[name];
            if (attribute != null)
            {
                ButtonEventType value = ButtonEventType.Internal;
                // If the attribute is missing or TryParse rejects its text (matching is
                // case-sensitive), the method returns defaultValue, not the Internal placeholder.
                if (Enum.TryParse<ButtonEventType>(attribute.Value, out value))
                {
                    return value;
                }
            }

            return defaultValue;
        }
    }
}
