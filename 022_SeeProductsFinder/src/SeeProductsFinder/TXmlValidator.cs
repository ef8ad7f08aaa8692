using System.IO;
using System.Xml;
using System.Xml.Schema;

namespace SeeProductsFinder
{
  /// <summary>
  /// Validates an XML document against an XSD given as a string
  /// </summary>
  class TXmlValidator : IXmlValidator
  {
    private bool m_bValidationFails;

    /// <summary>
    /// Returns false if reading the schema or validating the document raised any error or warning
    /// </summary>
    public bool ValidateXML(XmlDocument A_xmlDocument, string A_strXsd)
    {
      m_bValidationFails = false;

      XmlTextReader l_objReader = new XmlTextReader(new StringReader(A_strXsd));
      l_objReader.XmlResolver = null;
      XmlSchema l_objSchema = XmlSchema.Read(l_objReader, ValidationEventHandler);

      A_xmlDocument.Schemas.Add(l_objSchema);
      A_xmlDocument.Validate(ValidationEventHandler);

      return !m_bValidationFails;
    }

    private void ValidationEventHandler(object sender, ValidationEventArgs e)
    {
      m_bValidationFails = true;
    }
  }
}
