using System;
using System.Xml;

namespace CDBC_net
{
    ////////////////////////////////////////////////
    //
    // TCDBC4 - Specialized CDB v4.0 : add A_nWinCryptErrorCode to methods families.
    //
    ////////////////////////////////////////////////
    class TCDBC4 : TCDBbase
    {
        /// <summary>
        /// RW backs ConnectionStringNormalUser and RO backs ConnectionStringConsultation.
        /// </summary>
        private string m_strConnectionStringRW = "";
        private string m_strConnectionStringRO = "";
        public String ConnectionStringNormalUser
        { 
            get { return (m_strConnectionStringRW); }
            set { m_strConnectionStringRW = value; } 
        }
        public String ConnectionStringConsultation
        { 
            get { return (m_strConnectionStringRO); }
            set { m_strConnectionStringRO = value; } 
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
            // True only after the schema check, both attributes present and both decryptions
            // succeeding.
            bool _bRet = false;
            TXmlValidator _v = new TXmlValidator();
            //  Validation du document avec le schéma XSD
            if (_v.ValidateXML(A_document, A_strXsd))
            {
                XmlNode _parameters = A_document.SelectSingleNode("ELVOTOR_CCS/PARAMETERS");
                if (_parameters != null)
                {
                    XmlNode _cnct1 = _parameters.Attributes.GetNamedItem("CONNECTION_1");
                    XmlNode _cnct2 = _parameters.Attributes.GetNamedItem("CONNECTION_2");
                    if (_cnct1 != null && _cnct2 != null)
                    {
                        // CONNECTION_1 goes with m_ccsKey4_rw and CONNECTION_2 with m_ccsKey4_ro,
                        // the same pairing as SaveToXml. If the first decryption fails, the second
                        // is skipped and its error code is kept.
                        _bRet = CryptCapi.GoDecrypt(_cnct1.Value, ref m_strConnectionStringRW, 
                            CryptCapi.m_ccsKey4_rw, ref A_nWinCryptErrorCode) &&
                            CryptCapi.GoDecrypt(_cnct2.Value, ref m_strConnectionStringRO, 
                            CryptCapi.m_ccsKey4_ro, ref A_nWinCryptErrorCode);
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
            string _strEncryptedCnctStringRW = "";
            string _strEncryptedCnctStringRO = "";
            // Both encryptions must succeed before any XML is built; the RO string is not
            // encrypted if the RW one fails.
            if (CryptCapi.GoEncrypt(m_strConnectionStringRW, ref _strEncryptedCnctStringRW,
                    CryptCapi.m_ccsKey4_rw, ref A_nWinCryptErrorCode) &&
                CryptCapi.GoEncrypt(m_strConnectionStringRO, ref _strEncryptedCnctStringRO,
                    CryptCapi.m_ccsKey4_ro, ref A_nWinCryptErrorCode))
            {
                System.Xml.XmlDocument _doc = new System.Xml.XmlDocument();
                bool _bRet = false;
                //  Création du document XML
                //  <?xml version="1.0" encoding="UTF-8"?>
                XmlDeclaration _xmldecl = _doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                _doc.AppendChild(_xmldecl);
        
                //  <ELVOTOR_CCS XSDVersion="4.01">
                XmlElement _xmlProjetElement = _doc.CreateElement("ELVOTOR_CCS");
                // LoadFromXml never reads XSDVersion back; only the schema passed in can check it.
                _xmlProjetElement.SetAttribute("XSDVersion", "4.01");
                _doc.AppendChild(_xmlProjetElement);
        
                //  <PARAMETERS CONNECTION_1="encrypted_blob_base64" CONNECTION_2="encrypted_blob_base64">
                XmlElement _xmlDefinitionElement = _doc.CreateElement("PARAMETERS");
                _xmlDefinitionElement.SetAttribute("CONNECTION_1", _strEncryptedCnctStringRW);
                _xmlDefinitionElement.SetAttribute("CONNECTION_2", _strEncryptedCnctStringRO);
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
