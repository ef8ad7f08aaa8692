using System;
using System.Xml;

namespace CDBC_net
{
    ////////////////////////////////////////////////
    //
    // TCDBbase - common base of the CDB versions
    //
    ////////////////////////////////////////////////
    // Each version reads and writes its own XML form (LoadFromXml / SaveToXml); the base loads the
    // document from a file and saves it back.
    abstract class TCDBbase
    {
        protected abstract bool LoadFromXml(XmlDocument A_document, string A_strXsd, ref int A_nWinCryptErrorCode);

        protected abstract bool SaveToXml(out XmlDocument A_document, string A_strXsd, ref int A_nWinCryptErrorCode);

        // Loads the CDB from a file; false when the file cannot be read or the version rejects it.
        public bool Load(string A_strFileName, string A_strXsd, ref int A_nWinCryptErrorCode)
        {
            XmlDocument _doc = new XmlDocument();
            try
            {
                _doc.Load(A_strFileName);
            }
            catch (Exception)
            {
                return false;
            }
            return LoadFromXml(_doc, A_strXsd, ref A_nWinCryptErrorCode);
        }

        // Saves the CDB to a file; false when the version cannot build the document.
        public bool Save(string A_strFileName, string A_strXsd, ref int A_nWinCryptErrorCode)
        {
            XmlDocument _doc;
            if (!SaveToXml(out _doc, A_strXsd, ref A_nWinCryptErrorCode) || _doc == null)
                return false;
            _doc.Save(A_strFileName);
            return true;
        }
    }
}

namespace CDBC_net
{
    // The CDB versions validate their documents with SeeCommon's schema validator, against the
    // schema given as a string.
    class TXmlValidator : SeeCommon.TXmlValidator
    {
        public bool ValidateXML(XmlDocument A_document, string A_strXsd)
        {
            return ValidateXMLStringXSD(System.Xml.Linq.XDocument.Parse(A_document.OuterXml), A_strXsd);
        }
    }
}
