/*
 * Wraps one framework XmlWriter behind IXmlWriter: Create opens it on a file or a StringBuilder,
 * the Write methods forward to it, and Dispose closes it.
 */
using System;
using System.Text;
using System.Xml;

namespace SeeCommon.Handlers
{
    public class XmlWriter : IXmlWriter, IDisposable
    {
        private System.Xml.XmlWriter xmlWriter;
        /// <summary>
        /// Lets Create close a previous writer and makes a repeated Dispose a no-op.
        /// </summary>
        private bool created;

        public XmlWriter() { }

        public virtual void Create(string filePath)
        {
            if (created)
            {
                xmlWriter.Close();
            }

            xmlWriter = System.Xml.XmlWriter.Create(filePath);

            created = true;
        }

        public virtual void Create(StringBuilder xmlString)
        {
            if (created)
            {
                xmlWriter.Close();
            }

            xmlWriter = System.Xml.XmlWriter.Create(xmlString);

            created = true;
        }

        /// <summary>
        /// Create must run first; until then the wrapped writer is null.
        /// </summary>
        public virtual void WriteStartDocument()
        {
            xmlWriter.WriteStartDocument();
        }

        public virtual void WriteEndDocument()
        {
            xmlWriter.WriteEndDocument();
        }

        public virtual void WriteStartElement(string elemName)
        {
            xmlWriter.WriteStartElement(elemName);
        }

        public virtual void WriteEndElement()
        {
            xmlWriter.WriteEndElement();
        }

        public virtual void WriteAttributeString(string attrName, string attrValue)
        {
            xmlWriter.WriteAttributeString(attrName, attrValue);
        }

        /// <summary>
        /// Disposing flushes and closes the writer, so text written to a StringBuilder target is
        /// only complete after Dispose or the next Create.
        /// </summary>
        public virtual void Dispose()
        {
            if (created)
            {
                xmlWriter.Dispose();
                created = false;
            }
        }
    }
}
