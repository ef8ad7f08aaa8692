/*
 * Declares a disposable XML writer whose Create targets either a file path or a StringBuilder. Its
 * Write calls cover the document start and end, element start and end, and attributes.
 */
using System;
using System.Text;

namespace SeeCommon.Handlers
{
    public interface IXmlWriter : IDisposable
    {
        void Create(string filePath);

        void Create(StringBuilder xmlString);

        void WriteAttributeString(string attrName, string attrValue);

        void WriteEndDocument();

        void WriteEndElement();

        void WriteStartDocument();

        void WriteStartElement(string elemName);
    }
}
