/*
 * Converts objects of any reference type to XML strings and back using the framework
 * XmlSerializer. When reading, it can optionally start at a named element instead of the document
 * root.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace SeeCommon.Handlers {
	public class XmlSerializer : IXmlSerializer {
		public XmlSerializer() {
		}

		public void Serialize<T>(T obj, out String stringXml) where T : class {
			System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
			StringBuilder result = new StringBuilder();
			using (TextWriter textWriter = new StringWriter(result)) {
				xmlSerializer.Serialize(textWriter, obj);
				textWriter.Close();
			}
			stringXml = result.ToString();
		}

		/// <summary>
		/// When nodeName is given, the reader moves forward to the first element with that name
		/// anywhere in the document and deserializes from that point. Whitespace nodes are skipped
		/// while reading.
		/// </summary>
		public T Deserialize<T>(String stringXml, String nodeName = "") where T : class, new() {
			T retObj = null;

			System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(T));

			//настройка преобразования
			System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
			settings.IgnoreWhitespace = true;

			using (TextReader textReader = new StringReader(stringXml)) {
				using (XmlReader xmlReader = XmlReader.Create(textReader, settings)) {

					//если имя узла не задано, начинаем раскопки с корневого
					if (!String.IsNullOrEmpty(nodeName))
						xmlReader.ReadToFollowing(nodeName);

					// The "as" cast yields null instead of throwing if the result is not a T.
					retObj = xmlSerializer.Deserialize(xmlReader) as T;
					return retObj;
				}
			}
		}
	}
}
