/*
 * Reads and writes values on LINQ to XML elements without throwing on missing data. Each reader
 * first sets its out value to a default, and returns true only when the attribute or child element
 * exists and parses. Colors are kept as a child element carrying A, R, G and B attributes, and
 * coordinates as a child element carrying X, Y and Z attributes. Doubles go through
 * SeeStringUtility, so they accept a comma as the decimal point, while integers and bools use the
 * framework parsers.
 */
using System;
using System.Xml.Linq;

namespace PelvaVel
{
    public class SeeXmlReadWrite
    {
        /// <summary>
        /// SetAttributeValue adds or replaces the attribute, and removes it when _value is null; a
        /// null element is ignored.
        /// </summary>
        public static void WriteAttributeValue(XElement _element, string _attrName, object _value)
        {
            if ((_element != null))
                _element.SetAttributeValue(_attrName, _value);
        }

        /// <summary>
        /// Writes only into an existing child element named _attrName; when it is missing, nothing
        /// is created and nothing is written.
        /// </summary>
        public static void WriteColorAttribute(XElement _element, string _attrName, System.Drawing.Color _color)
        {
            if (_element == null)
                return;

            XElement colorElement = _element.Element(_attrName);
            if (colorElement == null)
                return;

            // Each channel is written as its decimal byte text, e.g. 255 becomes "255", which
            // ReadColorAttribute parses back.
            colorElement.SetAttributeValue("A", _color.A.ToString());
            colorElement.SetAttributeValue("R", _color.R.ToString());
            colorElement.SetAttributeValue("G", _color.G.ToString());
            colorElement.SetAttributeValue("B", _color.B.ToString());

        }

        public static bool ReadColorAttribute(XElement _element, string _attrName, out System.Drawing.Color _color)
        {
            // Black is the result whenever the method returns false.
            _color = System.Drawing.Color.Black;

            if (_element == null)
                return false;

            XElement colorElement = _element.Element(_attrName);
            if (colorElement == null)
                return false;

            bool result = false;
            string subValue = "";
            byte a = 0, r = 0, g = 0, b = 0;

            bool bAHasValue = false;
            bool bRHasValue = false;
            bool bGHasValue = false;
            bool bBHasValue = false;
            
                // Each channel must be present, non-empty and parse as a byte from 0 to 255; "256"
                // or "-1" leaves that channel unset.
                XAttribute subAttr = colorElement.Attribute("A");
                if (subAttr != null)
                {
                    subValue = subAttr.Value;
                    if(!string.IsNullOrEmpty(subValue))
                    {
                        if(byte.TryParse(subValue, out a))
                            bAHasValue = true;
                    }
                }

                subAttr = colorElement.Attribute("R");
                if (subAttr != null)
                {
                    subValue = subAttr.Value;
                    if (!string.IsNullOrEmpty(subValue))
                    {
                        if (byte.TryParse(subValue, out r))
                            bRHasValue = true;
                    }
                }


                subAttr = colorElement.Attribute("G");
                if (subAttr != null)
                {
                    subValue = subAttr.Value;
                    if (!string.IsNullOrEmpty(subValue))
                    {
                        if (byte.TryParse(subValue, out g))
                            bGHasValue = true;
                    }
                }


                subAttr = colorElement.Attribute("B");
                if (subAttr != null)
                {
                    subValue = subAttr.Value;
                    if (!string.IsNullOrEmpty(subValue))
                    {
                        if (byte.TryParse(subValue, out b))
                            bBHasValue = true;
                    }
                }


            // The color is built only when all four channels parsed, so one bad channel rejects
            // the whole color rather than defaulting that channel.
            if(bAHasValue && bRHasValue && bGHasValue && bBHasValue)
            {
                _color = System.Drawing.Color.FromArgb(a, r, g, b);
                result = true;
            }

            return result;
        }



        /// <summary>
        /// bool.TryParse accepts "true" or "false" in any letter case and with surrounding spaces;
        /// "1" or "yes" fails and gives false.
        /// </summary>
        public static bool ReadAttributeValue(XElement _element, string _attrName, out bool _value)
        {
            _value = false;
            bool result = false;

            if (_element != null)
            {
                string attrValue = "";
                XAttribute attr = _element.Attribute(_attrName);
                if (attr != null)
                {
                    attrValue = attr.Value;
                    if (!string.IsNullOrEmpty(attrValue))
                    {
                        if (bool.TryParse(attrValue, out _value))
                            result = true;
                    }
                }
            }
    
            return result;
        }

        public static bool ReadAttributeValue(XElement _element, string _attrName, out double _value)
        {
            _value = 0.0;
            bool result = false;

            if (_element != null)
            {
                string attrValue = "";
                XAttribute attr = _element.Attribute(_attrName);
                if (attr != null)
                {
                    attrValue = attr.Value;
                    if (!string.IsNullOrEmpty(attrValue))
                    {
                        // Parsing through StringToDouble means "2,5" and "2.5" both read as 2.5,
                        // whatever the machine's culture.
                        if (SeeStringUtility.StringToDouble(attrValue, out _value))
                            result = true;
                    }
                }
            }

            return result;
        }

        public static bool ReadAttributeValue(XElement _element, string _attrName, out int _value)
        {
            _value = 0;
            bool result = false;

            if (_element != null)
            {
                string attrValue = "";
                XAttribute attr = _element.Attribute(_attrName);
                if (attr != null)
                {
                    attrValue = attr.Value;
                    if (!string.IsNullOrEmpty(attrValue))
                    {
                        // Int32.TryParse here uses the current culture; a value outside the int
                        // range fails and leaves 0.
                        if (Int32.TryParse(attrValue, out _value))
                            result = true;
                    }
                }
            }

            return result;
        }

        public static bool ReadAttributeValue(XElement _element, string _attrName, out Int16 _value)
        {
            _value = 0;
            bool result = false;

            if (_element != null)
            {
                string attrValue = "";
                XAttribute attr = _element.Attribute(_attrName);
                if (attr != null)
                {
                    attrValue = attr.Value;
                    if (!string.IsNullOrEmpty(attrValue))
                    {
                        // Values outside -32768 to 32767 fail and leave _value at 0.
                        if (Int16.TryParse(attrValue, out _value))
                            result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Unlike the typed readers, this returns true for any present attribute, even an empty
        /// one, so an empty value and a missing attribute differ only in the result.
        /// </summary>
        public static bool ReadAttributeValue(XElement _element, string _attrName, out string _value)
        {
            _value = "";
            bool result = false;

            if (_element != null)
            {
                XAttribute attr = _element.Attribute(_attrName);
                if (attr != null)
                {
                    if (attr.Value != null)
                        _value = attr.Value;
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the child's text, which for an element with children is their text joined; a
        /// missing parent or child gives "".
        /// </summary>
        public static string ReadElementValue(XElement _xmlParentElement, string _elementName)
        {
            if (_xmlParentElement == null)
                return "";

            string result = "";
            XElement element = _xmlParentElement.Element(_elementName);
            if (element != null && element.Value != null)
                result = element.Value;

            return result;
        }

        /// <summary>
        /// The element text must be a bool literal, allowing surrounding spaces; a missing parent
        /// or child gives false with a false value.
        /// </summary>
        public static bool ReadElementValue(XElement _xmlParentElement, string _elementName, out bool _value)
        {
            _value = false;
            if (_xmlParentElement == null)
                return false;

            bool result = false;
            XElement element = _xmlParentElement.Element(_elementName);
            if (element != null && element.Value != null)
            {
                if(bool.TryParse(element.Value, out _value))
                    result = true;
            }

            return result;
        }

        /// <summary>
        /// Reads the X, Y and Z attributes of the child element named _attrName, stopping at the
        /// first that is missing or unparsable. Coordinates read before that keep their values, so
        /// after a false result _x may hold a number while _y and _z are 0.
        /// </summary>
        public static bool ReadXMLCoordinate(XElement _xmlElement, string _attrName, out double _x, out double _y, out double _z)
        {
            _x = 0.0;
            _y = 0.0;
            _z = 0.0;

            XElement element = _xmlElement.Element(_attrName);
            if (element == null)
                return false;

            if (ReadAttributeValue(element, "X", out _x) == false)
                return false;

            if (ReadAttributeValue(element, "Y", out _y) == false)
                return false;

            if (ReadAttributeValue(element, "Z", out _z) == false)
                return false;

            return true;
        }

    }
}
