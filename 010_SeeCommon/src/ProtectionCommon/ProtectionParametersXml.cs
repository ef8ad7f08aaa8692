using System;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

namespace SeeCommon.ProtectionCommon
{
    /// <summary>
    /// The protection parameters XML of the legacy protection settings controls
    /// (ELVOTOR_PROTECTION_PARAMETERS with the GENERAL attributes their CreateXml writes): the YES/NO
    /// flags, the values, and which kinds of protection are offered (visible) and editable
    /// (enabled). Each control's XmlSettings adds its own target objects. The software targets'
    /// settings travel in SOFT_*_SETTINGS protected for the current user (Protect / Unprotect); a
    /// value protected elsewhere stays as it is.
    /// </summary>
    public abstract class ProtectionParametersXml
    {
        private static readonly byte[] SoftEntropy = Encoding.UTF8.GetBytes("SOFT_SETTINGS");

        public string XSDVersion = "1.00";

        public bool HASP_LOCAL_USE;
        public bool HASP_NETWORK_USE;
        public bool FLEX_LOCAL_USE;
        public bool FLEX_NETWORK_USE;
        public bool SOFT_LOCAL_USE;
        public bool SOFT_INTERNET_USE;
        public bool MERGE_LICENSE;

        public string FLEX_LOCAL_FILE = string.Empty;
        public string FLEX_NETWORK_SERVER = string.Empty;
        public string FLEX_NETWORK_GROUP_NAME = string.Empty;
        public string SOFT_LOCAL_SETTINGS = string.Empty;
        public string SOFT_INTERNET_SETTINGS = string.Empty;

        public bool IsHaspLocalVisible;
        public bool IsHaspServerVisible;
        public bool IsFlexLocalVisible;
        public bool IsFlexServerVisible;
        public bool IsSoftLocalVisible;
        public bool IsSoftServerVisible;
        public bool IsMergedVisible;

        public bool IsHaspServerEnabled;
        public bool IsFlexLocalEnabled;
        public bool IsFlexServerEnabled;
        public bool IsSoftLocalEnabled;
        public bool IsSoftServerEnabled;
        public bool IsMergedEnabled;

        public bool WrongXmlShown;

        /// <summary>
        /// A kind offered is editable until the control says otherwise.
        /// </summary>
        protected ProtectionParametersXml(bool haspLocal, bool haspServer, bool flexLocal, bool flexServer,
            bool softInternet, bool softLocal, bool merged)
        {
            IsHaspLocalVisible = haspLocal;
            IsHaspServerVisible = IsHaspServerEnabled = haspServer;
            IsFlexLocalVisible = IsFlexLocalEnabled = flexLocal;
            IsFlexServerVisible = IsFlexServerEnabled = flexServer;
            IsSoftServerVisible = IsSoftServerEnabled = softInternet;
            IsSoftLocalVisible = IsSoftLocalEnabled = softLocal;
            IsMergedVisible = IsMergedEnabled = merged;
        }

        /// <summary>
        /// "default" and null mean the defaults: nothing to read.
        /// </summary>
        protected static bool IsDefault(string xml)
        {
            return string.IsNullOrEmpty(xml) || xml == "default";
        }

        /// <summary>
        /// Reads the flags and values; false when the text is not a protection parameters XML.
        /// </summary>
        protected bool Read(string xml)
        {
            XElement general;
            try
            {
                XDocument document = XDocument.Parse(xml);
                if (document.Root == null || document.Root.Name != "ELVOTOR_PROTECTION_PARAMETERS")
                    return false;
                general = document.Root.Element("GENERAL");
                if (general == null)
                    return false;
                XSDVersion = (string)document.Root.Attribute("XSDVersion") ?? XSDVersion;
            }
            catch (System.Xml.XmlException)
            {
                return false;
            }

            HASP_LOCAL_USE = Flag(general, "HASP_LOCAL_USE");
            HASP_NETWORK_USE = Flag(general, "HASP_NETWORK_USE");
            FLEX_LOCAL_USE = Flag(general, "FLEX_LOCAL_USE");
            FLEX_NETWORK_USE = Flag(general, "FLEX_NETWORK_USE");
            SOFT_LOCAL_USE = Flag(general, "SOFT_LOCAL_USE");
            SOFT_INTERNET_USE = Flag(general, "SOFT_INTERNET_USE");
            MERGE_LICENSE = Flag(general, "MERGE_LICENSE");
            FLEX_LOCAL_FILE = (string)general.Attribute("FLEX_LOCAL_FILE") ?? string.Empty;
            FLEX_NETWORK_SERVER = (string)general.Attribute("FLEX_NETWORK_SERVER") ?? string.Empty;
            FLEX_NETWORK_GROUP_NAME = (string)general.Attribute("FLEX_NETWORK_GROUP_NAME") ?? string.Empty;
            SOFT_LOCAL_SETTINGS = (string)general.Attribute("SOFT_LOCAL_SETTINGS") ?? string.Empty;
            SOFT_INTERNET_SETTINGS = (string)general.Attribute("SOFT_INTERNET_SETTINGS") ?? string.Empty;
            return true;
        }

        private static bool Flag(XElement general, string name)
        {
            return string.Equals((string)general.Attribute(name), "YES", StringComparison.OrdinalIgnoreCase);
        }

        protected static string Protect(XElement settings)
        {
            byte[] data = ProtectedData.Protect(Encoding.UTF8.GetBytes(settings.ToString()), SoftEntropy, DataProtectionScope.CurrentUser);
            return Convert.ToBase64String(data);
        }

        protected static XElement Unprotect(string value)
        {
            if (string.IsNullOrEmpty(value))
                return null;
            try
            {
                byte[] data = ProtectedData.Unprotect(Convert.FromBase64String(value), SoftEntropy, DataProtectionScope.CurrentUser);
                return XElement.Parse(Encoding.UTF8.GetString(data));
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
