/*
 * Saves and loads a connection configuration to and from an XML document. The configuration holds
 * an admin account and a user account, each with a connection string, a login and a password, plus
 * a data-provider code and an auto-lock flag. SaveToXml encrypts all six secrets with
 * CryptCapi.GoEncrypt, admin values under m_ccsKey7_1 and user values under m_ccsKey7_2. It then
 * builds a PARAMETERS element with CONNECTION_1 and CONNECTION_2 children and hands the document
 * out only if TXmlValidator accepts it against the given schema. LoadFromXml reverses this: it
 * validates first, reads the plain PARAMETERS attributes, then decrypts each child with the key it
 * was written with. Validation or crypto failure is reported through the bool result, and
 * A_nWinCryptErrorCode is passed by reference to every crypto call.
 */
using System;
using System.Xml;

namespace CDBC_net
{
    ////////////////////////////////////////////////
    //
    // TCDBC7 - Specialized CDB v7.01
    //
    ////////////////////////////////////////////////
    class TCDBC7 : TCDBbase
    {
        // vstup k login a heslo DB nově pro uživatele (konzumenty) programu
        private string  m_strConnectionStringAdmin = "";
        /// <summary>
        /// Admin secrets that LoadFromXml decrypts from CONNECTION_1 and SaveToXml encrypts back
        /// under m_ccsKey7_1; they start as empty strings rather than null.
        /// </summary>
        private string  m_strLoginAdmin            = "";
        private string  m_strPasswordAdmin         = "";
        /// <summary>
        /// User-account counterparts, stored in CONNECTION_2 and always encrypted and decrypted
        /// with m_ccsKey7_2.
        /// </summary>
        private string m_strConnectionStringUser = "";
        private string m_strLoginUser = "";
        private string m_strPasswordUser = "";

        // vstup pro zadání, že je požadován autolock při výběru řádků s WordHTML
        // pokud je to nastaveno na YES, pak si při výběru dat sám v kódu zamkne hodnoty přístupem na NewGUID
        // a následně nastaví, aby se po UPDATE samo odemklo
        private bool m_bAutoLock = false;
        /// <summary>
        /// Stored in the AUTO_LOCK attribute as YES or NO; on load any text other than exactly YES,
        /// including a lower-case yes, gives false.
        /// </summary>
        public bool AutoLock
        {
            get {return m_bAutoLock;}
            set {m_bAutoLock = value;}
        }

        // 25.5.2017 - nově pojede vždy .NET provider klient do Oracle (mimo OLE_DB) -> je třeba definovat pro zkoušky
        internal enum EDataProvider
        {
            /// <summary>
            /// The numbers matter: SaveToXml writes the integer into DATA_PROVIDER and LoadFromXml
            /// casts the parsed integer straight back, so renumbering a member changes how existing
            /// files load.
            /// </summary>
            eUndefined = 0,
            eSqlClient = 1,
            eOracleClient = 2,
            eOleDbClient = 3
        };
        /// <summary>
        /// Stays eUndefined (0) until a load or the setter changes it, so saving a fresh object
        /// writes DATA_PROVIDER="0".
        /// </summary>
        private EDataProvider m_eDataProvider = EDataProvider.eUndefined;

        // ACCESSORS
        public String ConnectionStringAdmin { get { return (m_strConnectionStringAdmin); } set { m_strConnectionStringAdmin = value; } }
        public String LoginAdmin            { get { return (m_strLoginAdmin); }            set { m_strLoginAdmin = value; } }
        public String PasswordAdmin         { get { return (m_strPasswordAdmin); }         set { m_strPasswordAdmin = value; } }
        public String ConnectionStringUser { get { return (m_strConnectionStringUser); } set { m_strConnectionStringUser = value; } }
        public String LoginUser { get { return (m_strLoginUser); } set { m_strLoginUser = value; } }
        public String PasswordUser { get { return (m_strPasswordUser); } set { m_strPasswordUser = value; } }
        /// <summary>
        /// Exposed as the enum; only the XML form is an integer.
        /// </summary>
        public EDataProvider DataProvider { get { return (m_eDataProvider); } set { m_eDataProvider = value; } }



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
            // _bRet turns true only after the PARAMETERS attributes are read, and each decryption
            // block is ANDed onto it, so a false here stops both connection blocks from decrypting
            // anything.
            bool _bRet = false;
            TXmlValidator _v = new TXmlValidator();
            //  Validation du document avec le schéma XSD
            if (_v.ValidateXML(A_document, A_strXsd))
            {
                // Zpracování PARAMETERS
                // -> DATA_PROVIDER,AUTO_LOCK
                XmlNode _parameters = A_document.SelectSingleNode("ELVOTOR_CCS/PARAMETERS");
                // Even without PARAMETERS the method goes on to look up the connection children,
                // but with _bRet false their && chains end before any decryption.
                if (_parameters != null)
                {
                    XmlNode _autolock = _parameters.Attributes.GetNamedItem("AUTO_LOCK");
                    XmlNode _provider = _parameters.Attributes.GetNamedItem("DATA_PROVIDER");
                    // Both attributes must exist; if either is missing, neither field changes and
                    // _bRet stays false.
                    if (_provider != null && _autolock != null)
                    {
                        m_bAutoLock = _autolock.Value == "YES" ? true : false;
                        // Convert.ToInt32 parses the text, so "3" becomes eOleDbClient;
                        // non-numeric text throws FormatException out of this method instead of
                        // returning false.
                        m_eDataProvider = (EDataProvider)Convert.ToInt32(_provider.Value);
                        _bRet = true;
                    }
                }
                // Zpracování CONNECTION_1
                // -> ADMIN ACCOUNT: CONNECTION_STRING,LOGIN,PASSWORD
                XmlNode _pCnct = A_document.SelectSingleNode("ELVOTOR_CCS/PARAMETERS/CONNECTION_1");
                // CONNECTION_1 is read as a child element of PARAMETERS whose three attributes are
                // each a separately encrypted value.
                if (_pCnct != null)
                {
                    XmlNode _pCnctString = _pCnct.Attributes.GetNamedItem("CONNECTION_STRING");
                    XmlNode _pLogin      = _pCnct.Attributes.GetNamedItem("LOGIN");
                    XmlNode _pPassword   = _pCnct.Attributes.GetNamedItem("PASSWORD");

                    // All three attributes are required; if any is missing the admin block is
                    // skipped and _bRet keeps its value.
                    if (_pCnctString != null && _pLogin != null && _pPassword != null)
                    {
                        // Decryption runs in order: connection string, login, password. The first
                        // failure stops the rest, later fields keep their previous values, and no
                        // later call touches A_nWinCryptErrorCode.
                        _bRet = _bRet &&
                            CryptCapi.GoDecrypt(_pCnctString.Value, ref m_strConnectionStringAdmin,
                                CryptCapi.m_ccsKey7_1, ref A_nWinCryptErrorCode) &&
                            CryptCapi.GoDecrypt(_pLogin.Value, ref m_strLoginAdmin,
                                CryptCapi.m_ccsKey7_1, ref A_nWinCryptErrorCode) &&
                            CryptCapi.GoDecrypt(_pPassword.Value, ref m_strPasswordAdmin,
                                CryptCapi.m_ccsKey7_1, ref A_nWinCryptErrorCode);
                    }
                }
                // Zpracování CONNECTION_2
                // -> USER ACCOUNT: CONNECTION_STRING,LOGIN,PASSWORD
                _pCnct = A_document.SelectSingleNode("ELVOTOR_CCS/PARAMETERS/CONNECTION_2");
                // Same lookup for the user account, which must be decrypted with m_ccsKey7_2 to
                // match what SaveToXml wrote.
                if (_pCnct != null)
                {
                    XmlNode _pCnctString = _pCnct.Attributes.GetNamedItem("CONNECTION_STRING");
                    XmlNode _pLogin      = _pCnct.Attributes.GetNamedItem("LOGIN");
                    XmlNode _pPassword   = _pCnct.Attributes.GetNamedItem("PASSWORD");

                    if (_pCnctString != null && _pLogin != null && _pPassword != null)
                    {
                        // Because _bRet is ANDed again, a failure in the admin block skips this
                        // block entirely.
                        _bRet = _bRet &&
                            CryptCapi.GoDecrypt(_pCnctString.Value, ref m_strConnectionStringUser,
                                CryptCapi.m_ccsKey7_2, ref A_nWinCryptErrorCode) &&
                            CryptCapi.GoDecrypt(_pLogin.Value, ref m_strLoginUser,
                                CryptCapi.m_ccsKey7_2, ref A_nWinCryptErrorCode) &&
                            CryptCapi.GoDecrypt(_pPassword.Value, ref m_strPasswordUser,
                                CryptCapi.m_ccsKey7_2, ref A_nWinCryptErrorCode);
                    }
                }
            }
            // True needs a valid schema, both PARAMETERS attributes, and success of every
            // decryption that was attempted.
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
            // A_document is an out parameter, so it must be assigned before any return; it stays
            // null on every failure path.
            A_document = null;
            string _strEncryptedCnctStringAdmin = "";
            string _strEncryptedLoginAdmin = "";
            string _strEncryptedPasswordAdmin = "";
            string _strEncryptedCnctStringUser = "";
            string _strEncryptedLoginUser = "";
            string _strEncryptedPasswordUser = "";
            // All six values are encrypted before any XML is built. The && chain stops at the
            // first failure, so user values are not encrypted if an admin value fails, and the
            // method falls through to return false with no document.
            bool _bRet = CryptCapi.GoEncrypt(m_strConnectionStringAdmin, ref _strEncryptedCnctStringAdmin,
                        CryptCapi.m_ccsKey7_1, ref A_nWinCryptErrorCode) &&
                    CryptCapi.GoEncrypt(m_strLoginAdmin, ref _strEncryptedLoginAdmin,
                        CryptCapi.m_ccsKey7_1, ref A_nWinCryptErrorCode) &&
                    CryptCapi.GoEncrypt(m_strPasswordAdmin, ref _strEncryptedPasswordAdmin,
                        CryptCapi.m_ccsKey7_1, ref A_nWinCryptErrorCode)
                    &&
                    CryptCapi.GoEncrypt(m_strConnectionStringUser, ref _strEncryptedCnctStringUser,
                        CryptCapi.m_ccsKey7_2, ref A_nWinCryptErrorCode) &&
                    CryptCapi.GoEncrypt(m_strLoginUser, ref _strEncryptedLoginUser,
                        CryptCapi.m_ccsKey7_2, ref A_nWinCryptErrorCode) &&
                    CryptCapi.GoEncrypt(m_strPasswordUser, ref _strEncryptedPasswordUser,
                        CryptCapi.m_ccsKey7_2, ref A_nWinCryptErrorCode);            
            if (_bRet)
            {
                // A new document is built on each call; nothing from a previously loaded document
                // is reused.
                System.Xml.XmlDocument _doc = new System.Xml.XmlDocument();
                bool _bRet1 = false;
                //  Création du document XML
                //  <?xml version="1.0" encoding="UTF-8"?>
                XmlDeclaration _xmldecl = _doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                // The declaration is appended before the root so it comes first in the output.
                _doc.AppendChild(_xmldecl);

                //  <ELVOTOR_CCS XSDVersion="7.01">
                XmlElement _xmlProjetElement = _doc.CreateElement("ELVOTOR_CCS");
                // The version is written as a plain attribute; whether it is accepted depends on
                // the schema passed in A_strXsd.
                _xmlProjetElement.SetAttribute("XSDVersion", "7.01");
                _doc.AppendChild(_xmlProjetElement);

                //  <PARAMETERS DATA_PROVIDER="2" AUTO_LOCK="YES">
                XmlElement _xmlDefinitionElement = _doc.CreateElement("PARAMETERS");
                // The enum is written as its integer, for example eOleDbClient becomes "3", which
                // is the form LoadFromXml parses back.
                _xmlDefinitionElement.SetAttribute("DATA_PROVIDER", ((int) m_eDataProvider) . ToString());
                _xmlDefinitionElement.SetAttribute("AUTO_LOCK",     m_bAutoLock ? "YES" : "NO");
                // <CONNECTION_1 CONNECTION_STRING="encrypted_blob_base64" LOGIN="encrypted_blob_base64" PASSWORD="encrypted_blob_base64"/>
                XmlElement _xmlParameterElement;
                // One variable is reused for both children; each CreateElement call returns a new
                // node, so CONNECTION_1 keeps its attributes after the reassignment.
                _xmlParameterElement = _doc.CreateElement("CONNECTION_1");
                _xmlParameterElement.SetAttribute("CONNECTION_STRING", _strEncryptedCnctStringAdmin);
                _xmlParameterElement.SetAttribute("LOGIN",    _strEncryptedLoginAdmin);
                _xmlParameterElement.SetAttribute("PASSWORD", _strEncryptedPasswordAdmin);
                _xmlDefinitionElement.AppendChild(_xmlParameterElement);
                // <CONNECTION_2 CONNECTION_STRING="encrypted_blob_base64" LOGIN="encrypted_blob_base64" PASSWORD="encrypted_blob_base64"/>
                _xmlParameterElement = _doc.CreateElement("CONNECTION_2");
                _xmlParameterElement.SetAttribute("CONNECTION_STRING", _strEncryptedCnctStringUser);
                _xmlParameterElement.SetAttribute("LOGIN",    _strEncryptedLoginUser);
                _xmlParameterElement.SetAttribute("PASSWORD", _strEncryptedPasswordUser);
                _xmlDefinitionElement.AppendChild(_xmlParameterElement);

                // PARAMETERS gets its children before it is attached to the root; the resulting
                // tree is the same either way.
                _xmlProjetElement.AppendChild(_xmlDefinitionElement);
                //  Validation du document avec le schéma XSD
                TXmlValidator _v = new TXmlValidator();
                // Validation runs on the finished tree, so a schema mismatch discards the whole
                // document and the encrypted values with it.
                if (_v.ValidateXML(_doc, A_strXsd))
                {
                    A_document = _doc;
                    _bRet1 = true;
                }
                // _bRet1 holds only the schema outcome, separate from _bRet, which already holds
                // the encryption outcome.
                if (_bRet1)
                    return true;
            }
            // Reached after either an encryption failure or a validation failure.
            A_document = null;
            return false;
        }

    }
    
}
