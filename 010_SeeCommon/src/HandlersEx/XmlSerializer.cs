/*
 * Converts objects to XML text and back using a framework XmlSerializer made for T on each call.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace SeeCommon.HandlersEx
{
    public class XmlSerializer : IXmlSerializer
    {
        public void Serialize<T>(T obj, out string stringXml) where T : class
        {
            var xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(T));

            var builder = new StringBuilder();
            using (TextWriter writer = new StringWriter(builder))
            {
                // Output goes through a StringWriter, whose UTF-16 encoding is what the XML
                // declaration names.
                xmlSerializer.Serialize(writer, obj);
                writer.Close();
            }

            stringXml = builder.ToString();
        }

        public T Deserialize<T>(string stringXml, string nodeName = "") where T : class, new()
        {
            T obj = default(T);
            var xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(T));

            var xmlReaderSettings = new XmlReaderSettings();
            xmlReaderSettings.IgnoreWhitespace = true;

            using (var stringReader = new StringReader(stringXml))
            {
                using (XmlReader reader = XmlReader.Create(stringReader, xmlReaderSettings))
                {
                    if (!string.IsNullOrEmpty(nodeName))
                    {
                        // A non-empty node name moves the reader to the first matching element, so
                        // an object nested in a larger document can be read; with no match, the
                        // reader reaches the end and Deserialize throws InvalidOperationException.
                        reader.ReadToFollowing(nodeName);
                    }

                    obj = xmlSerializer.Deserialize(reader) as T;
                }
            }
            return obj;
        }
    }
}
