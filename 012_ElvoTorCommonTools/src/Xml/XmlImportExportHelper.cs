/*
 * Reads and writes whole XML files as plain text, with a helper that appends a ".xml" extension to
 * a name lacking one.
 */
using System;
using System.IO;

namespace ElvoTor.CommonTools.Xml
{
    public static class XmlImportExportHelper
    {
        public static string ReadStringFromXml(string path)
        {
            NormalizeXmlFileName(path);
            
            using (var sr = new StreamReader(path))
            {
                return sr.ReadToEnd();
            }
        }

        public static void WriteStringToXml(string path, string content)
        {
            // Creates the file or replaces its whole content.
            using (var sw = new StreamWriter(path))
            {
                sw.Write(content);
            }
        }

        /// <summary>
        /// The check ignores case: "data.XML" is kept, and "data" becomes "data.xml".
        /// </summary>
        private static string NormalizeXmlFileName(string fileName)
        {
            return !fileName.EndsWith(".xml", StringComparison.CurrentCultureIgnoreCase) ? fileName + ".xml" : fileName;
        }
    }
}
