/*
 * Validates an XDocument against an XSD schema read either from a file path or from a string, with
 * external resolution switched off on the schema reader. Any warning or error raised while reading
 * the schema or validating the document goes to one handler that sets a shared failure flag, and
 * both methods return the inverse of that flag.
 */
using System.Xml.Linq;
using System.Xml.Schema;
using System.IO;
using System.Xml;

namespace SeeLog
{
    class TXmlValidator
    {
        bool m_bValidationFails;

        internal bool ValidateXMLFileXSD(XDocument A_document, string A_strFilePath)
        {
            XmlSchema objSchema = new XmlSchema();
            XmlTextReader objReader = new XmlTextReader(A_strFilePath);
            objReader.XmlResolver = null;
            objSchema = XmlSchema.Read(objReader, ValidationEventHandler);

            XmlSchemaSet objSchemaSet = new XmlSchemaSet();
            objSchemaSet.Add(objSchema);

            A_document.Validate(objSchemaSet, ValidationEventHandler);

            return !m_bValidationFails;
        }

        internal bool ValidateXMLStringXSD(XDocument A_document, string A_strXSD)
        {
            XmlSchema objSchema = new XmlSchema();
            XmlTextReader objReader = new XmlTextReader(new StringReader(A_strXSD));
            objReader.XmlResolver = null;
            objSchema = XmlSchema.Read(objReader, ValidationEventHandler);

            XmlSchemaSet objSchemaSet = new XmlSchemaSet();
            objSchemaSet.Add(objSchema);

            A_document.Validate(objSchemaSet, ValidationEventHandler);

            return !m_bValidationFails;
        }

        /// <summary>
        /// Receives both warnings and errors, so either kind makes the validation methods report
        /// failure.
        /// </summary>
        void ValidationEventHandler(object sender, ValidationEventArgs e)
        {
            m_bValidationFails = true;
        }
    }
}
