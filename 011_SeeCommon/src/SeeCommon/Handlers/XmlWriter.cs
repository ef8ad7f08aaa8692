/*
 * A thin wrapper over System.Xml.XmlWriter that writes elements and attributes to a file or to a
 * StringBuilder. Create must be called before any Write method. Calling Create again closes the
 * previous writer first, and Dispose releases the current writer and lets Create be used again.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace SeeCommon.Handlers {
	public class XmlWriter : IXmlWriter, IDisposable {
		private System.Xml.XmlWriter xmlWriter;
		private bool created;

		public XmlWriter() {
		}


		public virtual void Create(String filePath) {
			if (created)
				xmlWriter.Close();
			xmlWriter = System.Xml.XmlWriter.Create(filePath);
			created = true;
		}

		/// <summary>
		/// Text reaches the StringBuilder only as the writer flushes, and at the latest on Dispose.
		/// </summary>
		public virtual void Create(StringBuilder xmlString) {
			if (created)
				xmlWriter.Close();
			xmlWriter = System.Xml.XmlWriter.Create(xmlString);
			created = true;
		}

		public virtual void WriteStartDocument() {
			xmlWriter.WriteStartDocument();
		}

		public virtual void WriteEndDocument() {
			xmlWriter.WriteEndDocument();
		}

		public virtual void WriteStartElement(String elemName) {
			xmlWriter.WriteStartElement(elemName);
		}

		public virtual void WriteEndElement() {
			xmlWriter.WriteEndElement();
		}

		public virtual void WriteAttributeString(String attrName, String attrValue) {
			xmlWriter.WriteAttributeString(attrName, attrValue);
		}

		public virtual void Dispose() {
			if (created) {
				xmlWriter.Dispose();
				created = false;
			}
		}
	}
}
