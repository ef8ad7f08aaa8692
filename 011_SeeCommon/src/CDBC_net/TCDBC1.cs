using System;
using System.Xml;

namespace CDBC_net
{
    ////////////////////////////////////////////////
    //
    // TCDBC1 - Specialized CDB v1.0
    //
    ////////////////////////////////////////////////
    class TCDBC1 : TCDBbase
    {
        /// <summary>
        /// Both strings start empty, so SaveToXml has a value to encrypt even if nothing was
        /// loaded.
        /// </summary>
        private string m_strConnectionStringAdmin = "";
        private string m_strConnectionStringUser = "";
        private bool m_bAutoLock;

        public String ConnectionStringAdmin { get { return (m_strConnectionStringAdmin); } set { m_strConnectionStringAdmin = value; } }
        public String ConnectionStringUser  { get { return (m_strConnectionStringUser); }  set { m_strConnectionStringUser = value; } }
        public bool AutoLock { get {return m_bAutoLock;} set {m_bAutoLock = value;}}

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
            // Stays false unless the schema check passes, all three attributes exist and both
            // decryptions succeed.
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
                    XmlNode _autolock = _parameters.Attributes.GetNamedItem("AUTO_LOCK");
                    if (_cnct1 != null && _cnct2 != null && _autolock != null)
                    {
                        // && short-circuits: if the admin string fails to decrypt, the user string
                        // is not tried and A_nWinCryptErrorCode keeps the code from the admin
                        // attempt.
                        _bRet = CryptCapi.CCSDecrypt(_cnct1.Value, ref m_strConnectionStringAdmin, ref A_nWinCryptErrorCode) &&
                            CryptCapi.CCSDecrypt(_cnct2.Value, ref m_strConnectionStringUser, ref A_nWinCryptErrorCode);

                        // Set whether or not decryption succeeded. Only the exact text "YES" gives
                        // true; "yes", "NO" or anything else gives false.
                        m_bAutoLock = _autolock.Value == "YES" ? true : false;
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
            string _strEncryptedCnctStringAdmin = "";
            string _strEncryptedCnctStringUser = "";
            if (CryptCapi.CCSEncrypt(m_strConnectionStringAdmin, ref _strEncryptedCnctStringAdmin, ref A_nWinCryptErrorCode) &&
                CryptCapi.CCSEncrypt(m_strConnectionStringUser,  ref _strEncryptedCnctStringUser,  ref A_nWinCryptErrorCode))
            {
                System.Xml.XmlDocument _doc = new System.Xml.XmlDocument();
                bool _bRet = false;
                //  Création du document XML
                //  <?xml version="1.0" encoding="UTF-8"?>
                XmlDeclaration _xmldecl = _doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                _doc.AppendChild(_xmldecl);
        
                //  <ELVOTOR_CCS XSDVersion="1.01">
                XmlElement _xmlProjetElement = _doc.CreateElement("ELVOTOR_CCS");
                // LoadFromXml never reads XSDVersion back; only the schema passed in can check it.
                _xmlProjetElement.SetAttribute("XSDVersion", "1.01");
                _doc.AppendChild(_xmlProjetElement);
        
                //  <PARAMETERS CONNECTION_1="encrypted_blob_base64" CONNECTION_2="encrypted_blob_base64">
                XmlElement _xmlDefinitionElement = _doc.CreateElement("PARAMETERS");
                // CONNECTION_1 carries the admin string and CONNECTION_2 the user string, the same
                // mapping LoadFromXml uses.
                _xmlDefinitionElement.SetAttribute("CONNECTION_1", _strEncryptedCnctStringAdmin);
                _xmlDefinitionElement.SetAttribute("CONNECTION_2", _strEncryptedCnctStringUser);
                _xmlDefinitionElement.SetAttribute("AUTO_LOCK", m_bAutoLock ? "YES" : "NO");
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
