/*
 * Reads a version-info XML file, checks it against a schema kept in the SeeCommon resources, and
 * exposes the Name, Version, Patch, Build and Signature attributes of its INFO element.
 * ComputeCheckSum hashes the first four values with MD5. SignFile writes that hash into Signature
 * and saves the file when the hash differs from the stored value. Load must run first, because it
 * sets the path and document that SignFile uses.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.IO;
using System.Security.Cryptography;
using System.Xml.Schema;
using System.Xml;

namespace VersionInfoTools
{
    /// <summary>
    /// Shared names for the element and attributes that Load reads and SignFile writes.
    /// </summary>
    internal class Defines
    {
        // Xml Document tags names
        public const string XML_NODE_INFO               = "INFO";
        public const string XML_ATTRIBUTE_NAME          = "Name";
        public const string XML_ATTRIBUTE_VERSION       = "Version";
        public const string XML_ATTRIBUTE_PATCH         = "Patch";
        public const string XML_ATTRIBUTE_BUILD         = "Build";
        public const string XML_ATTRIBUTE_SIGNATURE     = "Signature";
    }

    internal class VersionInfoHandler
    {
        private XDocument _xml;
        private string _path;
        private bool _readOnlyMode;
        
        /// <summary>
        /// readOnlyMode only changes how Load opens the file; every property starts empty, so
        /// ComputeCheckSum works even before a Load.
        /// </summary>
        public VersionInfoHandler(bool readOnlyMode = false)
        {
            Name = String.Empty;
            Version = String.Empty;
            Patch = String.Empty;
            Build = String.Empty;
            Signature = String.Empty;
            _readOnlyMode = readOnlyMode;
            _path = String.Empty;
        }

        public string Name { get; private set; }
        public string Version { get; private set; }
        public string Patch { get; private set; }
        public string Build { get; private set; }
        public string Signature { get; private set; }

        // ----------------------------------------------------

        public void Load(string path)
        {
            _path = path;
            // DTD processing is prohibited and no resolver is set, so the reader fetches no
            // external entities; whitespace-only nodes are dropped.
            XmlReaderSettings _settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null, IgnoreWhitespace = true };
            if (_readOnlyMode)
            {
                // Read-only mode opens the file with read access only; otherwise XmlReader.Create
                // opens the path itself.
                using (System.IO.FileStream fs = new System.IO.FileStream(_path, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                using (XmlReader _reader = XmlReader.Create(fs, _settings))
                    _xml = XDocument.Load(_reader);
            }
            else
            {
                using (XmlReader _reader = XmlReader.Create(_path, _settings))
                    _xml = XDocument.Load(_reader);
            }
            
            // The loaded tree is serialized and validated before any attribute is read, so a
            // schema violation throws and leaves the properties unchanged.
            ValidateViaXSD(_xml.ToString());

            // INFO must be a direct child of the root; a missing element or attribute ends in a
            // NullReferenceException on .Value.
            XElement _info = _xml.Root.Element(Defines.XML_NODE_INFO);

            Name        = _info.Attribute(Defines.XML_ATTRIBUTE_NAME).Value;
            Version     = _info.Attribute(Defines.XML_ATTRIBUTE_VERSION).Value;
            Patch       = _info.Attribute(Defines.XML_ATTRIBUTE_PATCH).Value;
            Build       = _info.Attribute(Defines.XML_ATTRIBUTE_BUILD).Value;
            Signature   = _info.Attribute(Defines.XML_ATTRIBUTE_SIGNATURE).Value;
        }

        public string ComputeCheckSum()
        {
            StringBuilder _sb = new StringBuilder();

            // The four fields are joined with no separator and encoded as UTF-8; Signature is left
            // out, so signing never changes the hash input.
            byte[] _buffer = System.Security.Cryptography.MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(Name + Version + Patch + Build));

            // Each of the 16 MD5 bytes becomes two lowercase hex digits, for example 0x0A gives
            // "0a", for a 32-character string.
            for (int i = 0; i < _buffer.Length; i++)
                _sb.Append(_buffer[i].ToString("x2"));

            return (_sb.ToString());
        }

        public void SignFile()
        {
            // Create and save a new signature version
            string _computedSignature = ComputeCheckSum();
            // Nothing happens before Load, while _xml is null, or when the stored signature
            // already matches, so a file that is already current is not rewritten.
            if (_computedSignature != Signature && _xml != null)
            {
                _xml.Root.Element(Defines.XML_NODE_INFO).Attribute(Defines.XML_ATTRIBUTE_SIGNATURE).Value = _computedSignature;
                // Overwrites the file at the path given to Load.
                _xml.Save(_path);
            }
        }

        private void ValidateViaXSD(string xmlContent)
        {
            XmlSchemaSet _xmlSchemaSet = new XmlSchemaSet();
            // Schema text comes from an embedded resource string and is registered for the empty
            // target namespace.
            _xmlSchemaSet.Add("", XmlReader.Create(new StringReader(SeeCommon.Properties.Resources.ELVOTOR_Version_Info_2_00)));
            // The handler throws on every validation event, warnings included, so the first
            // problem aborts Load with the schema's message.
            System.Xml.Schema.Extensions.Validate(XDocument.Parse(xmlContent), _xmlSchemaSet, (o, e) =>
            {
                throw new Exception(e.Message);
            });
        }
    }
}
