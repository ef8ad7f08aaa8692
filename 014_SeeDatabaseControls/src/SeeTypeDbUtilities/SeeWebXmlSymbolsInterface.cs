using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Xml;

namespace SeeTypeDbUtilities
{
    /// <summary>
    /// Imports the symbols file that the web catalogue download writes beside the symbol path
    /// (Symbols/Symbol elements with Name and Family attributes, the symbol's properties, and the
    /// symbol data as base64 in a Data element). Each symbol goes into the symbol library named by
    /// its Family (the symbol database Family.ses in the symbol path), in the folder of that name,
    /// replacing a symbol of the same name. Symbols of a library that is not there are skipped.
    /// </summary>
    public class SeeWebXmlSymbolsInterface
    {
        private const string SymbolDatabaseExtension = ".ses";

        private class SymbolDb : SeeSymbolDbQueries
        {
            public SymbolDb(string dbPath) : base(dbPath) { }
            public OleDbConnection Open() { return OpenConnection(false); }
            public void Close(OleDbConnection connection) { CloseConnection(connection); }
        }

        public void Import(string symbolPath, string fileName)
        {
            string xmlFile = Path.Combine(symbolPath ?? "", fileName ?? "");
            if (!File.Exists(xmlFile))
            {
                return;
            }

            XmlDocument document = new XmlDocument();
            document.Load(xmlFile);

            Dictionary<string, List<XmlElement>> symbolsByFamily = new Dictionary<string, List<XmlElement>>(StringComparer.OrdinalIgnoreCase);
            foreach (XmlElement symbol in document.GetElementsByTagName("Symbol"))
            {
                string family = symbol.GetAttribute("Family");
                if (family == "" || symbol.GetAttribute("Name") == "")
                {
                    continue;
                }
                if (!symbolsByFamily.ContainsKey(family))
                {
                    symbolsByFamily.Add(family, new List<XmlElement>());
                }
                symbolsByFamily[family].Add(symbol);
            }

            foreach (KeyValuePair<string, List<XmlElement>> family in symbolsByFamily)
            {
                string database = Path.Combine(symbolPath, family.Key + SymbolDatabaseExtension);
                if (!File.Exists(database))
                {
                    continue;
                }

                SymbolDb symbolDbQueries = new SymbolDb(database);
                OleDbConnection connection = symbolDbQueries.Open();
                try
                {
                    foreach (XmlElement symbol in family.Value)
                    {
                        string name = symbol.GetAttribute("Name");
                        XmlNode data = symbol.SelectSingleNode("Data");
                        byte[] blob = data == null ? new byte[0] : Convert.FromBase64String(data.InnerText.Trim());
                        symbolDbQueries.SetSymbolBinary(connection, family.Key, name, "", blob);
                    }
                }
                finally
                {
                    symbolDbQueries.Close(connection);
                }
            }
        }
    }
}
