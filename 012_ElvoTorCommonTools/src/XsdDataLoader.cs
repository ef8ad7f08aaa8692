/*
 * Reads a version number from XSD text: the maxInclusive facet of a named top-level simple type,
 * converted to decimal under the current culture.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Schema;

namespace ElvoTor.CommonTools
{
    public class XsdDataLoader
    {
        /// <summary>
        /// Получение из схемы xsd максимальной версии данных.
        /// Макстимальная версия задается атрибутом 'maxInclusive'
        /// и записывается в элементе 'xs:simpleType'.
        /// </summary>
        /// <param name="xmlSchema">Xml-схема.</param>
        /// <param name="tXSDVersionName">Имя тэга, содержащего максимальную версию</param>
        /// <returns>Максимальная версия для тэга</returns>
        public static decimal GetMaxInclusiveXsdVersion(string xmlSchema, string tXSDVersionName = "tXSDVersion")
        {
            // XmlSchema.Read with no handler throws on a schema error, and Compile below makes an
            // invalid schema fail before the lookup.
            var schemaReader = XmlSchema.Read(XmlReader.Create(new StringReader(xmlSchema)), null);
            var schemaSet = new XmlSchemaSet();
            schemaSet.Add(schemaReader);
            schemaSet.Compile();

            // Only top-level simple types with the given name and a restriction are searched, and
            // the first maxInclusive value wins. Its text is switched to the local decimal
            // separator and then parsed by Convert.ToDecimal under the current culture.
            return Convert.ToDecimal(GetCorrectStringFormatByLocalDecimalSeparator(schemaReader.Items.OfType<XmlSchemaSimpleType>()
                .Where(s => s.Content is XmlSchemaSimpleTypeRestriction && s.Name == tXSDVersionName)
                .SelectMany(c => ((XmlSchemaSimpleTypeRestriction)c.Content).Facets.OfType<XmlSchemaMaxInclusiveFacet>().Select(el => el.Value)).FirstOrDefault()));
        }

        /// <summary>
        /// Swaps the separator to match the current culture: under "." the text "2,05" becomes
        /// "2.05", and under "," the text "2.05" becomes "2,05", so both parse to 2.05. Under any
        /// other separator the text is returned unchanged.
        /// </summary>
        private static string GetCorrectStringFormatByLocalDecimalSeparator(string maxInclusiveXsdVersion)
        {
            var localDecimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
             
            if(localDecimalSeparator.Equals(".")) 
            {
                if (maxInclusiveXsdVersion.Contains(","))
                {
                    maxInclusiveXsdVersion = maxInclusiveXsdVersion.Replace(",", localDecimalSeparator);
                }                
            }
            else
            {
                if(localDecimalSeparator.Equals(",") && maxInclusiveXsdVersion.Contains("."))
                {
                    maxInclusiveXsdVersion = maxInclusiveXsdVersion.Replace(".", localDecimalSeparator);                    
                }
            }
            return maxInclusiveXsdVersion;
        }
    }
}
