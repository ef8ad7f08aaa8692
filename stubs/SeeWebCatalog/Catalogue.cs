// Stand-in for the web catalogue server: a small XML catalogue file.
//   <WebCatalogue User="..." Password="...">
//     <Equipment Class="...">  <Field Name="..." Type="String|Int32|Single|DateTime|Binary">value</Field> ... </Equipment>
//     <Symbol Name="..." Family="..." Kind="Electrical|Equipment"> <AdditionalData>xml</AdditionalData> <Data>base64</Data> </Symbol>
//   </WebCatalogue>
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace SeeWebCatalog
{
    internal sealed class Catalogue
    {
        private readonly XElement _root;

        private Catalogue(XElement root) { _root = root; }

        public static Catalogue Open(string server)
        {
            if (string.IsNullOrEmpty(server))
                return null;
            string path = server;
            Uri uri;
            if (Uri.TryCreate(server, UriKind.Absolute, out uri) && uri.IsFile)
                path = uri.LocalPath;
            if (!File.Exists(path))
                return null;
            XElement root = XDocument.Load(path).Root;
            return root != null && root.Name.LocalName == "WebCatalogue" ? new Catalogue(root) : null;
        }

        public bool Accepts(string user, string password)
        {
            string u = (string)_root.Attribute("User");
            string p = (string)_root.Attribute("Password");
            return !string.IsNullOrEmpty(u) && user == u && password == p;
        }

        public List<DBEquipment> Equipments
        {
            get
            {
                return _root.Elements("Equipment")
                    .Select(e => new DBEquipment((string)e.Attribute("Class"),
                        e.Elements("Field").Select(f => new DBEquipmentField((string)f.Attribute("Name"), Value(f))).ToList()))
                    .ToList();
            }
        }

        public List<DBSymbol> SymbolsOfKind(string kind)
        {
            return _root.Elements("Symbol")
                .Where(s => ((string)s.Attribute("Kind") ?? "Electrical") == kind)
                .Select(s => new DBSymbol((string)s.Attribute("Name"), (string)s.Attribute("Family"),
                    Convert.FromBase64String(((string)s.Element("Data") ?? string.Empty).Trim()),
                    s.Element("AdditionalData") == null ? null : string.Concat(s.Element("AdditionalData").Nodes())))
                .ToList();
        }

        private static object Value(XElement field)
        {
            string text = field.Value;
            switch ((string)field.Attribute("Type") ?? "String")
            {
                case "Int32": return int.Parse(text, CultureInfo.InvariantCulture);
                case "Single": return float.Parse(text, CultureInfo.InvariantCulture);
                case "DateTime": return DateTime.Parse(text, CultureInfo.InvariantCulture);
                case "Binary": return Convert.FromBase64String(text.Trim());
                default: return text;
            }
        }
    }
}
