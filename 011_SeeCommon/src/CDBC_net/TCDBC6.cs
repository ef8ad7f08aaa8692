using System;
using System.Xml;

namespace CDBC_net
{
    ////////////////////////////////////////////////
    //
    // TCDBC6 - Specialized CDB v6
    //
    ////////////////////////////////////////////////
    class TCDBC6 : TCDBbase
    {
        /// <summary>
        /// Both strings start empty, so SaveToXml has a value to encrypt even if nothing was
        /// loaded.
        /// </summary>
        private string  m_strConnectionStringAdmin    = "";
        private string  m_strConnectionStringUser     = "";
        // 5.6.2015 : přidána zadávaná volba, jestli se použije filtr tříd podle kategorií, nebo ne
        private bool    m_bFilterClassByCategory      = false;

        // ACCESSORS
        public String ConnectionStringAdmin    { get { return (m_strConnectionStringAdmin); }    set { m_strConnectionStringAdmin = value; } }
        /// <summary>
        /// Admin and user strings are encrypted with different keys, m_ccsKey6_rw and m_ccsKey6_ro.
        /// </summary>
        public String ConnectionStringUser     { get { return (m_strConnectionStringUser); }     set { m_strConnectionStringUser = value; } }
        // 5.6.2015
        public bool FilterClassByCategory      { get { return (m_bFilterClassByCategory); }      set { m_bFilterClassByCategory = value; }}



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
            // True only after the schema check, all three attributes present and both decryptions
            // succeeding.
            bool _bRet = false;
            TXmlValidator _v = new TXmlValidator();
            //  Validation du document avec le schéma XSD
            if (_v.ValidateXML(A_document, A_strXsd))
            {
                XmlNode _parameters = A_document.SelectSingleNode("ELVOTOR_CCS/PARAMETERS");
                if (_parameters != null)
                {
                    XmlNode _cnctAdmin  = _parameters.Attributes.GetNamedItem("CONNECTION_1");
                    XmlNode _cnctUser   = _parameters.Attributes.GetNamedItem("CONNECTION_2");
                    // FILTER_CLASS_BY_CATEGORY is required as well; a file without it fails to
                    // load even when both connections are present.
                    XmlNode _filter_cat = _parameters.Attributes.GetNamedItem("FILTER_CLASS_BY_CATEGORY");

                    if (_cnctAdmin != null && _cnctUser != null && _filter_cat != null)
                    {
                        // CONNECTION_1 goes with the _rw key and CONNECTION_2 with the _ro key,
                        // the same pairing as SaveToXml. A failure on the first skips the second
                        // and keeps its error code.
                        _bRet = CryptCapi.GoDecrypt(_cnctAdmin.Value, ref m_strConnectionStringAdmin, 
                            CryptCapi.m_ccsKey6_rw, ref A_nWinCryptErrorCode) &&
                            CryptCapi.GoDecrypt(_cnctUser.Value, ref m_strConnectionStringUser, 
                            CryptCapi.m_ccsKey6_ro, ref A_nWinCryptErrorCode);
                        
                        // Set whether or not decryption succeeded. Only the exact text "YES" gives
                        // true.
                        m_bFilterClassByCategory = _filter_cat.Value == "YES" ? true : false;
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
            // Both encryptions must succeed before any XML is built; the user string is not
            // encrypted if the admin one fails.
            if (CryptCapi.GoEncrypt(m_strConnectionStringAdmin, ref _strEncryptedCnctStringAdmin,
                    CryptCapi.m_ccsKey6_rw, ref A_nWinCryptErrorCode) &&
                CryptCapi.GoEncrypt(m_strConnectionStringUser, ref _strEncryptedCnctStringUser,
                    CryptCapi.m_ccsKey6_ro, ref A_nWinCryptErrorCode))
            {
                System.Xml.XmlDocument _doc = new System.Xml.XmlDocument();
                bool _bRet = false;
                //  Création du document XML
                //  <?xml version="1.0" encoding="UTF-8"?>
                XmlDeclaration _xmldecl = _doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                _doc.AppendChild(_xmldecl);
        
                //  <ELVOTOR_CCS XSDVersion="6.01">
                XmlElement _xmlProjetElement = _doc.CreateElement("ELVOTOR_CCS");
                // LoadFromXml never reads XSDVersion back; only the schema passed in can check it.
                _xmlProjetElement.SetAttribute("XSDVersion", "6.01");
                _doc.AppendChild(_xmlProjetElement);
        
                //  <PARAMETERS CONNECTION_1="encrypted_blob_base64" CONNECTION_2="encrypted_blob_base64">
                XmlElement _xmlDefinitionElement = _doc.CreateElement("PARAMETERS");
                _xmlDefinitionElement.SetAttribute("CONNECTION_1", _strEncryptedCnctStringAdmin);
                _xmlDefinitionElement.SetAttribute("CONNECTION_2", _strEncryptedCnctStringUser);
                // Only "YES" or "NO" is written, so the value reads back unchanged.
                _xmlDefinitionElement.SetAttribute("FILTER_CLASS_BY_CATEGORY", m_bFilterClassByCategory ? "YES" : "NO");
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
