using System;
using System.Xml;

namespace CDBC_net
{
    ////////////////////////////////////////////////
    //
    // TCDBC5 - Specialized CDB v5.0 : add A_nWinCryptErrorCode to methods families.
    //
    ////////////////////////////////////////////////
    class TCDBC5 : TCDBbase
    {
        /// <summary>
        /// Single connection string, encrypted with m_ccsKey5 both ways.
        /// </summary>
        private string m_strConnectionString = "";
        internal String ConnectionString
        {
            get { return (m_strConnectionString); }
            set { m_strConnectionString = value; }
        }

        ////////////////////////////////////////////////////////////////////////
        // LoadFromXml
        ////////////////////////////////////////////////////////////////////////
        // Charge le CDB à partir d'un XMLDocument
        // Entrée :
        //           - A_document           document chargé
        //           - A_strXsd             chaine de caractères représentant le schéma du document
        //           - A_nWinCryptErrorCode le cas échéant le code d'erreur CryptoAPI
        // Sortie : 
        //           - bool vrai en cas de réussite
        ////////////////////////////////////////////////////////////////////////
        protected override bool LoadFromXml(
            System.Xml.XmlDocument A_document, string A_strXsd, ref int A_nWinCryptErrorCode)
        {
            // True only after the schema check, the CONNECTION_1 attribute being present and
            // decryption succeeding.
            bool _bRet = false;
            TXmlValidator _v = new TXmlValidator();

            //  Validation du document avec le schéma XSD
            if (_v.ValidateXML(A_document, A_strXsd))
            {
                XmlNode _parameters = A_document.SelectSingleNode("ELVOTOR_CCS/PARAMETERS");
                if (_parameters != null)
                {
                    XmlNode _cnct1 = _parameters.Attributes.GetNamedItem("CONNECTION_1");
                    if (_cnct1 != null)
                    {
                        // The key must be the one SaveToXml uses for this format; the result is
                        // the decryption result alone.
                        _bRet = CryptCapi.GoDecrypt(_cnct1.Value, ref m_strConnectionString, 
                            CryptCapi.m_ccsKey5, ref A_nWinCryptErrorCode);
                    }
                }
            }
            return _bRet;
        }
        ////////////////////////////////////////////////////////////////////////
        // SaveToXml
        ////////////////////////////////////////////////////////////////////////
        // Sauve le CDB sous forme de XMLDocument
        // Entrée :
        //           - A_document           document XML à créer en sortie
        //           - A_strXsd             chaine de caractères représentant le schéma du document
        //           - A_nWinCryptErrorCode le cas échéant le code d'erreur CryptoAPI
        // Sortie : 
        //           - bool vrai en cas de réussite
        ////////////////////////////////////////////////////////////////////////
        protected override bool SaveToXml(
            out System.Xml.XmlDocument A_document, string A_strXsd, ref int A_nWinCryptErrorCode)
        {
            // The out parameter is null on every path that returns false.
            A_document = null;
            string _strEncryptedCnctString = "";
            // No XML is built when encryption fails; A_nWinCryptErrorCode then holds whatever
            // GoEncrypt set.
            if (CryptCapi.GoEncrypt(m_strConnectionString, ref _strEncryptedCnctString,
                    CryptCapi.m_ccsKey5, ref A_nWinCryptErrorCode))
            {
                System.Xml.XmlDocument _doc = new System.Xml.XmlDocument();
                bool _bRet = false;
                //  Création du document XML
                //  <?xml version="1.0" encoding="UTF-8"?>
                XmlDeclaration _xmldecl = _doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                _doc.AppendChild(_xmldecl);
        
                //  <ELVOTOR_CCS XSDVersion="5.01">
                XmlElement _xmlProjetElement = _doc.CreateElement("ELVOTOR_CCS");
                // LoadFromXml never reads XSDVersion back; only the schema passed in can check it.
                _xmlProjetElement.SetAttribute("XSDVersion", "5.01");
                _doc.AppendChild(_xmlProjetElement);
        
                //  <PARAMETERS CONNECTION_1="encrypted_blob_base64">
                XmlElement _xmlDefinitionElement = _doc.CreateElement("PARAMETERS");
                _xmlDefinitionElement.SetAttribute("CONNECTION_1", _strEncryptedCnctString);
                _xmlProjetElement.AppendChild(_xmlDefinitionElement);
                //  Validation du document avec le schéma XSD
                
                TXmlValidator _v = new TXmlValidator();
                // A document that fails A_strXsd is dropped, and the method returns false.
                if (_v.ValidateXML(_doc, A_strXsd))
                {
                    A_document = _doc;
                    _bRet = true;
                }
                if (_bRet)
                    return true;
            }
            A_document = null;
            return false;
        }
        
    }
    
}
