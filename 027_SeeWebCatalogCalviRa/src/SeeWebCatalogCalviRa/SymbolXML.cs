/*
 * Writes downloaded symbols to an XML file under a Symbols root, one Symbol element per item in
 * list order. Each element carries name and family attributes, optional raw property markup and
 * the symbol bytes as base64 text.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace SeeWebCatalogCalviRa
{
    // class used to encapsulate methods used to prepare the xml file
    static class SymbolXML
    {
        /// <summary>
        /// Returns false instead of throwing when anything fails, including a symbol whose byte
        /// data is null, because encoding it throws.
        /// </summary>
        public static bool Create(string xmlPath, List<WebSymbol> downloadedSmbs)
        {
            bool resultOk = false;
            try
            {
                // Creates a XmlTextWriter with the fileName name and encoding
                using (XmlTextWriter xtwWriter = new XmlTextWriter(xmlPath, Encoding.UTF8))
                {
                    //Start writting data
                    xtwWriter.WriteStartDocument();
                    xtwWriter.WriteStartElement("Symbols");

                    foreach (WebSymbol singleSmb in downloadedSmbs)
                    {
                        xtwWriter.WriteStartElement("Symbol");
                        xtwWriter.WriteAttributeString("Name", singleSmb.SymbolName);
                        xtwWriter.WriteAttributeString("Family", singleSmb.Family);
                        if (singleSmb.SymbolProperties != null)
                            xtwWriter.WriteRaw(singleSmb.SymbolProperties);
                        xtwWriter.WriteElementString("Data", singleSmb.SymbolData);
                        xtwWriter.WriteEndElement();
                    }

                    xtwWriter.WriteEndElement();
                    xtwWriter.WriteEndDocument();
                    xtwWriter.Flush();
                    resultOk = true;
                }
            }
            catch
            {
                resultOk = false;
            }

            return resultOk;
        }
    }
}
