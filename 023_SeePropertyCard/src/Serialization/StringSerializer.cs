using System.Xml;

namespace SeePropertyCard.Serialization
{
    /// <summary>
    /// Writes a string value as an attribute; a null value writes nothing and a missing attribute
    /// reads as null.
    /// </summary>
    public class StringSerializer : IValueSerializer
    {
        private static readonly StringSerializer _Default = new StringSerializer();

        public static StringSerializer Default { get { return _Default; } }

        public void Set(XmlElement element, string name, object value)
        {
            if (value != null)
                element.SetAttribute(name, value.ToString());
        }

        public object Get(XmlElement element, string name)
        {
            XmlAttribute attribute = element.Attributes[name];
            return attribute != null ? attribute.Value : null;
        }
    }
}
