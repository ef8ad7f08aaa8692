using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Linq;


namespace SeeCommon
{
    /// <summary>
    /// Validates an XDocument against one XSD. Problems in the schema or the document are reported
    /// to ValidationEventHandler instead of being thrown.
    /// </summary>
    class TXmlValidator
    {
        /// <summary>
        /// Set by any reported problem and never cleared, so results accumulate over the life of
        /// the instance.
        /// </summary>
        bool m_bValidationFails;

        /// <summary>
        /// use this method to validate a file again an XSD file and return the result
        /// </summary>
        /// <param name="A_document">the XDocument to validate</param>
        /// <param name="A_strFilePath">the XSD file used for validation</param>
        /// <returns>true if validation was successful</returns>
        internal bool ValidateXMLFileXSD(XDocument A_document, string A_strFilePath)
        {
            var schema = new XmlSchema();
            // A null resolver keeps external references in the schema from being fetched.
            schema = XmlSchema.Read(new XmlTextReader(A_strFilePath) { XmlResolver = null }, ValidationEventHandler);

            var schemaSet = new XmlSchemaSet();
            schemaSet.Add(schema);
            A_document.Validate(schemaSet, ValidationEventHandler);
            return !m_bValidationFails;
        }

        /// <summary>
        /// use this method to validate a file again an XSD file and return the result
        /// </summary>
        /// <param name="A_document">the XDocument to validate</param>
        /// <param name="A_strXSD">the XSD used for validation as string</param>
        /// <returns>true if validation was successful</returns>
        internal bool ValidateXMLStringXSD(XDocument A_document, string A_strXSD)
        {
            var schema = new XmlSchema();
            schema = XmlSchema.Read(new XmlTextReader(new StringReader(A_strXSD)) { XmlResolver = null }, ValidationEventHandler);

            var schemaSet = new XmlSchemaSet();
            schemaSet.Add(schema);
            A_document.Validate(schemaSet, ValidationEventHandler);
            return !m_bValidationFails;
        }

        void ValidationEventHandler(object sender, ValidationEventArgs e)
        {
            m_bValidationFails = true;
        }
    }
}
