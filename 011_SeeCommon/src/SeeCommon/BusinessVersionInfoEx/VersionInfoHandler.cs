/*
 * Reads a version info XML file, checks it against an embedded schema chosen by its XSDVersion,
 * and exposes the INFO element's attributes. Load must come first. ComputeCheckSum then builds a
 * CRC checksum for version 3.00 or an MD5 hex digest for 2.00 from the loaded values. SignFile
 * writes that checksum into the Signature attribute and saves to the same path. Read-only mode
 * changes only how the file is opened for loading.
 */
using SeeCommon.Infrastructure.Concrete;
using SeeCommon.Properties;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;

namespace SeeCommon.BusinessVersionInfoEx
{
   internal class VersionInfoHandler
   {
      private XDocument _xml;
      private string _path;
      /// <summary>
      /// When true, Load opens the file with read access only.
      /// </summary>
      private bool _readOnlyMode;

      public string XsdVersion { get; private set; }

      public string Name { get; private set; }

      public string Version { get; private set; }

      public string Build { get; private set; }

      public string Patch { get; private set; }

      public string Signature { get; private set; }

      public VersionInfoHandler(bool readOnlyMode = false)
      {
         XsdVersion = string.Empty;
         Name = string.Empty;
         Version = string.Empty;
         Build = string.Empty;
         Patch = string.Empty;
         Signature = string.Empty;
         _readOnlyMode = readOnlyMode;
         _path = string.Empty;
      }

      public void Load(string path)
      {
         _path = path;

         if (_readOnlyMode)
         {
            using (FileStream fileStream = new FileStream(_path, FileMode.Open, FileAccess.Read))
            {
               _xml = XDocument.Load(fileStream);
            }
         }
         else
         {
            _xml = XDocument.Load(_path);
         }

         // A missing root attribute yields null and an empty one yields empty; both are rejected
         // just below, before any schema work.
         XsdVersion = _xml.Root.Attribute("XSDVersion")?.Value;

         if (string.IsNullOrEmpty(XsdVersion))
         {
            throw new Exception("Invalid xml file");
         }

         XElement infoElement = _xml.Root.Element("INFO");

         // Validation runs on the whole document before the INFO attributes are read, so a file
         // that fails the schema throws without changing Name, Version, Build, Signature or Patch.
         ValidateViaXSD(_xml.ToString());

         Name = infoElement.Attribute("Name").Value;
         Version = infoElement.Attribute("Version").Value;
         Build = infoElement.Attribute("Build").Value;
         Signature = infoElement.Attribute("Signature").Value;

         // Patch is read only for 2.00 files; for 3.00 it keeps its previous value, which is
         // initially empty.
         if (XsdVersion == "2.00")
         {
            Patch = infoElement.Attribute("Patch").Value;
         }
      }

      public string ComputeCheckSum()
      {
         string result = string.Empty;

         // Any failure is logged and becomes an empty result instead of an exception. This
         // includes an unsupported XSDVersion or one that was never loaded.
         try
         {
            if (XsdVersion == "3.00")
            {
               result = computeCrcCheckSum();
            }
            else if (XsdVersion == "2.00")
            {
               result = computeMd5CheckSum();
            }
            else
            {
               throw new Exception("Not supported XSDVersion");
            }
         }
         catch (Exception ex)
         {
            SeeLogWrapper.Log(ex);
         }

         return result;
      }

      public void SignFile()
      {
         string sign = ComputeCheckSum();

         // Saves only when a checksum was produced, it differs from the stored Signature, and a
         // document is loaded, so a file that already matches is not rewritten.
         if (!string.IsNullOrEmpty(sign) && sign != Signature && _xml != null)
         {
            _xml.Root.Element("INFO").Attribute("Signature").Value = sign;
            _xml.Save(_path);
         }
      }

      private void ValidateViaXSD(string xmlContent)
      {
         XDocument xml = XDocument.Parse(xmlContent);
         XmlSchemaSet schemaSet = new XmlSchemaSet();

         if (XsdVersion == "3.00")
         {
            schemaSet.Add(string.Empty, XmlReader.Create(new StringReader(Resources.ELVOTOR_Version_Info_3_00)));
         }

         if (XsdVersion == "2.00")
         {
            schemaSet.Add(string.Empty, XmlReader.Create(new StringReader(Resources.ELVOTOR_Version_Info_2_00)));
         }

         // Every validation event, warning or error, throws with its message, so the first problem
         // stops validation.
         xml.Validate(schemaSet, (o, e) => { throw new Exception(e.Message); });
      }

      private string computeCrcCheckSum()
      {
         // Only the first 64 characters are hashed, and the signed int result is written in
         // decimal, so it can be negative. A shorter text makes the indexer throw, which
         // ComputeCheckSum logs and turns into an empty string.
         string con = Name + Version + Build + @"00000000-0000-0000-0000-000000000000";

         return Crc32Hash.ComputeCrc32(new StringBuilder(con), 64).ToString();
      }

      private string computeMd5CheckSum()
      {
         StringBuilder sb = new StringBuilder();

         // Patch sits between Version and Build in the hashed text; the 16-byte digest becomes 32
         // lowercase hex characters through x2.
         byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(Name + Version + Patch + Build));

         for (int i = 0; i < hash.Length; i++)
         {
            sb.Append(hash[i].ToString("x2"));
         }

         return sb.ToString();
      }
   }
}
