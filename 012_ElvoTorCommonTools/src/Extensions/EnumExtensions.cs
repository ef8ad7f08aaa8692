using System;
using System.Reflection;
using System.Xml.Serialization;

namespace ElvoTor.CommonTools.Extensions
{
    public static class EnumExtensions
    {
        /// <summary>
        /// Text of an enum value: the XmlEnum name of its member when it has one, otherwise the
        /// member name. This is the text AttributesDataExtension.AsEnum matches.
        /// </summary>
        public static string AsString(this Enum value)
        {
            if (value == null)
            {
                return null;
            }

            string name = value.ToString();
            FieldInfo field = value.GetType().GetField(name, BindingFlags.Public | BindingFlags.Static);
            if (field != null)
            {
                var enumAttr = field.GetCustomAttributes(typeof(XmlEnumAttribute), false) as XmlEnumAttribute[];
                if (enumAttr != null && enumAttr.Length > 0 && enumAttr[0].Name != null)
                {
                    return enumAttr[0].Name;
                }
            }
            return name;
        }
    }
}
