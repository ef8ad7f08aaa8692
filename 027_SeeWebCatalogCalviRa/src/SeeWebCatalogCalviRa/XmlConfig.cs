/*
 * Loads the XML configuration files and turns them into lookups. LoadAndValidate picks an embedded
 * XSD by ConfigType and throws on any schema issue; ReadClassDscr, ReadMap and ReadContacts then
 * convert the loaded documents. Each reader returns false with an empty result, instead of
 * throwing, when an element is malformed or a key repeats. ReadContacts also stores the Norm
 * attribute that Channel writes at the start of every symbol entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Reflection;

namespace SeeWebCatalogCalviRa
{
    static class XmlConfig
    {
        /// <summary>
        /// Shared by every later GetValues call, and null until ReadContacts has read a Norm
        /// attribute.
        /// </summary>
        static string _Norm;

        public static string Norm => _Norm;

        #region Methods
        /// <summary>
        /// Maps class_name to class_description. A duplicate class_name or a missing element throws
        /// inside the try and yields false with an empty dictionary; a file with no rows also
        /// yields false.
        /// </summary>
        public static bool ReadClassDscr(XDocument xDoc, out Dictionary<string, string> classesDescriptions)
        {
            try
            {
                classesDescriptions = (from row in xDoc.Root.Elements("row")
                                  select new 
                                  {
                                      Title = row.Element("class_description").Value,
                                      Id = row.Element("class_name").Value,
                                   })
                                   .ToDictionary(val=>val.Id, val => val.Title);
                return classesDescriptions.Count > 0;
            }
            catch
            {
                classesDescriptions = new Dictionary<string, string>();
                return false;
            }
        }

        public static XDocument LoadAndValidate(string configXmlPath, ConfigType configType)
        {
            string manifestPath;
            switch (configType)
            {
                case ConfigType.ClassesDescription:
                    manifestPath = "SeeWebCatalogCalviRa.Resources.ClassDescriptions.xsd";
                    break;
                case ConfigType.Mapping:
                    manifestPath = "SeeWebCatalogCalviRa.Resources.MapFields.xsd";
                    break; 
                case ConfigType.Contacts:
                    manifestPath = "SeeWebCatalogCalviRa.Resources.MapContacts.xsd";
                    break;

                default:
                    throw new ArgumentOutOfRangeException(nameof(configType));
            }

            

            XmlSchemaSet schema = new XmlSchemaSet();
            Stream stream = null;
            try
            {
                // Setting stream to null right after XmlReader.Create means the finally block
                // disposes it only if XmlReader.Create threw.
                stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(manifestPath);
                using (XmlReader reader = XmlReader.Create(stream))
                {
                    stream = null;
                    schema.Add("", reader);
                }
            }
            finally
            {
                if(stream != null) stream.Dispose();
            }
            
            XDocument xDocument = XDocument.Load(configXmlPath);
            // Warnings and errors both throw, with the config type name as the message, so the
            // first issue aborts the load.
            xDocument.Validate(schema, (p1, p2) => throw new XmlSchemaException(configType.ToString()));

            return xDocument;
        }

        /// <summary>
        /// Reads the "field" elements of the map.
        /// The fields are sorted by ascending the "Order" attribute value in the set of fields.
        /// </summary>
        /// <param name="xDoc"></param>
        /// <param name="ret"></param>
        /// <returns></returns>
        public static bool ReadMap(XDocument xDoc, out List<XElement> ret) 
        {
            try
            {
                // A missing or non-integer Order attribute throws and makes the method return
                // false; OrderBy is stable, so fields with equal Order keep their document order.
                var selection = xDoc.Root.Elements("field")
                                            .Select(fld => new { fldOrder = int.Parse(fld.Attribute("Order").Value), fld })
                                            .OrderBy(e => e.fldOrder)
                                            .Select(e => e.fld)
                                            .ToList();
                ret = selection;
                return ret.Count > 0;
            }
            catch
            {
                ret = new List<XElement>();
                return false;
            }
        }

        /// <summary>
        /// Reads the "Norm" attribute of the root element and selects elements of type rows directly from the root element.
        /// In each element we select the first element "contact_type", "symbol_name", "symbol_mirror" and "symbol_ID". 
        /// We use the Value property to get the value.
        /// </summary>
        /// <param name="xDoc"></param>
        public static bool ReadContacts(XDocument xDoc, out Dictionary<string, Contact> contactMap)
        {
            try
            {
                // Set before the rows are parsed, so if parsing then fails the new Norm is still
                // kept.
                _Norm = xDoc.Root.Attribute("Norm").Value;
                // Keyed by contact_type, so two rows with the same type throw, as does a symbol_ID
                // that Convert.ToInt32 cannot parse; both cases end in false with an empty map.
                contactMap = (from row in xDoc.Root.Elements("row")
                              select new
                              {
                                  Mirror = row.Element("symbol_mirror").Value,
                                  Title = row.Element("symbol_name").Value,
                                  Id = Convert.ToInt32(row.Element("symbol_ID").Value),
                                  Type = row.Element("contact_type").Value
                              })
                              .ToDictionary(val => val.Type, val => new Contact(val.Type, val.Id, val.Title, val.Mirror));
                return contactMap.Count > 0;
            }
            catch
            {
                contactMap = new Dictionary<string, Contact>();
                return false;
            }
        }
        #endregion
    }
}
