/*
 * Imports a BMEcat product catalog into a dictionary of equipment, with one property map per
 * product keyed by its manufacturer part number. ImportMappings first reads a separate XML file of
 * Property, GoodsGroup and Translation elements into the lookup tables. ImportXmlFile then walks
 * the BMECAT, T_NEW_CATALOG and PRODUCT elements, and the Parse methods all write into one
 * dictionary per product. Mappings must be loaded before the catalog, because a feature whose
 * FT_ID has no Property entry is dropped, and the language filter uses the languageId read there.
 * Results accumulate across catalog imports, and for each part number the first product seen is
 * kept.
 */
using System.Collections.Generic;
using System.Xml;

namespace SeeTypeDbUtilities {
    public class SeeEclassXmlInterface {
        /// <summary>
        /// Element names of the BMEcat catalog, matched against XmlNode.Name by exact,
        /// case-sensitive string comparison.
        /// </summary>
        private const string IDS_XML_NODE_BMECAT                     = "BMECAT";
        private const string IDS_XML_NODE_HEADER                     = "HEADER";
        private const string IDS_XML_NODE_T_NEW_CATALOG              = "T_NEW_CATALOG";
        private const string IDS_XML_NODE_PRODUCT                    = "PRODUCT";
        private const string IDS_XML_NODE_PRODUCT_DETAILS            = "PRODUCT_DETAILS";
        private const string IDS_XML_NODE_PRODUCT_FEATURES           = "PRODUCT_FEATURES";
        private const string IDS_XML_NODE_MIME_INFO                  = "MIME_INFO";
        private const string IDS_XML_NODE_MIME                       = "MIME";
        private const string IDS_XML_NODE_MIME_TYPE                  = "MIME_TYPE";
        private const string IDS_XML_NODE_MIME_SOURCE                = "MIME_SOURCE";
        private const string IDS_XML_NODE_REFERENCE_FEATURE_GROUP_ID = "REFERENCE_FEATURE_GROUP_ID";
        private const string IDS_XML_NODE_FEATURE                    = "FEATURE";
        private const string IDS_XML_NODE_FEATURE_GROUP              = "FEATURE_GROUP";
        private const string IDS_XML_NODE_FTEMPLATE                  = "FTEMPLATE";
        private const string IDS_XML_NODE_FVALUE                     = "FVALUE";
        private const string IDS_XML_NODE_VALUE_IDREF                = "VALUE_IDREF";
        private const string IDS_XML_NODE_FT_ID                      = "FT_ID";
        private const string IDS_XML_NODE_MANUFACTURER_PID           = "MANUFACTURER_PID";
        private const string IDS_XML_NODE_DESCRIPTION_LONG           = "DESCRIPTION_LONG";

        /// <summary>
        /// Element and attribute names of the mapping file read by ImportMappings.
        /// </summary>
        private const string IDS_XML_NODE_PROPERTIES                 = "Properties";
        private const string IDS_XML_NODE_PROPERTY                   = "Property";
        private const string IDS_XML_NODE_GOODSGROUP                 = "GoodsGroup";
        private const string IDS_XML_NODE_TRANSLATION                = "Translation";

        private const string IDS_XML_ATT_LANG                        = "lang";
        private const string IDS_XML_ATT_LANGUAGE                    = "language";
        private const string IDS_XML_ATT_NAME                        = "name";
        private const string IDS_XML_ATT_VALUE                       = "value";
        private const string IDS_XML_ATT_GROUP                       = "group";

        /// <summary>
        /// Key under which ParseDetails stores MANUFACTURER_PID; ParseProduct keeps only products
        /// that have this key and uses its value as the MapOfEquipments key.
        /// </summary>
        public string PartnumberId                                           { get { return partnumberId; }                              set { partnumberId = value; } }
        public string DescriptionId                                          { get { return descriptionId; }                             set { descriptionId = value; } }
        public string GoodsGroupId                                           { get { return goodsGroupId; }                              set { goodsGroupId = value; } }
        /// <summary>
        /// Language that a lang attribute must match for a value to be kept; ImportMappings resets
        /// it to eng and then takes the language attribute of Properties, so a value set here
        /// before that call is lost.
        /// </summary>
        public string LanguageId                                             { get { return languageId; }                                set { languageId = value; } }
        public Dictionary<string, string> MapOfPropertyMappings              { get { return mapOfPropertyMappings; }                     set { mapOfPropertyMappings = value; } }
        public Dictionary<string, string> MapOfGoodsGroupMappings            { get { return mapOfGoodsGroupMappings; }                   set { mapOfGoodsGroupMappings = value; } }
        /// <summary>
        /// Result of ImportXmlFile: part number to the product's property map, whose keys are the
        /// mapped property names, the three ids above and Stepfile.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> MapOfEquipments{ get { return mapOfEquipments; }                             set { mapOfEquipments = value; } }

        private string partnumberId                                                      = "Partnumber";
        private string descriptionId                                                     = "Description";
        private string goodsGroupId                                                      = "GoodsGroup";
        private string languageId                                                        = "eng";
        /// <summary>
        /// FT_ID to target property name; a feature is imported only when its FT_ID is a key here.
        /// </summary>
        private Dictionary<string, string> mapOfPropertyMappings                         = new Dictionary<string, string>();
        /// <summary>
        /// FT_ID to the FEATURE_GROUP id that a grouped feature must come from, filled only for
        /// Property elements with a group attribute.
        /// </summary>
        private Dictionary<string, string> mapOfPropertyGroupsMappings                   = new Dictionary<string, string>();
        private Dictionary<string, string> mapOfGoodsGroupMappings                       = new Dictionary<string, string>();
        /// <summary>
        /// VALUE_IDREF text to display value; ImportMappings does not clear it, so entries from
        /// earlier mapping files stay, and the first value read for a name wins.
        /// </summary>
        private Dictionary<string, string> mapOfTranslations                             = new Dictionary<string, string>();
        private Dictionary<string, Dictionary<string, string>> mapOfEquipments           = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// Reads the mapping file element by element with a forward-only reader; nesting is ignored
        /// and only the element name decides. In each table the first entry with a given name wins
        /// and later duplicates are skipped. A Property, GoodsGroup or Translation without a name
        /// attribute passes null as the key, and the dictionary lookup rejects that with an
        /// exception.
        /// </summary>
        public void ImportMappings(string filename) {
            mapOfPropertyMappings.Clear();
            mapOfPropertyGroupsMappings.Clear();
            mapOfGoodsGroupMappings.Clear();
            languageId = "eng";
            using(XmlReader reader = XmlReader.Create(filename)) {
                // MoveToContent puts the reader on the root element and the first Read moves past
                // it, so the root itself is never examined; Properties must sit below the root for
                // its language attribute to count.
                reader.MoveToContent();
                while(reader.Read()) {
                    if(reader.NodeType == XmlNodeType.Element) {
                        if(reader.Name == IDS_XML_NODE_PROPERTIES) {
                            string language = reader.GetAttribute(IDS_XML_ATT_LANGUAGE);
                            if(language != null) {
                                languageId = language;
                            }
                        } else if(reader.Name == IDS_XML_NODE_PROPERTY) {
                            string name = reader.GetAttribute(IDS_XML_ATT_NAME);
                            string value = reader.GetAttribute(IDS_XML_ATT_VALUE);
                            string group = reader.GetAttribute(IDS_XML_ATT_GROUP);
                            // Only Property elements with a group attribute take part in
                            // FEATURE_GROUP matching in ParseGroupedFeature.
                            if(group != null && !mapOfPropertyGroupsMappings.ContainsKey(name)) {
                                mapOfPropertyGroupsMappings.Add(name, group);
                            }
                            if(!mapOfPropertyMappings.ContainsKey(name)) {
                                mapOfPropertyMappings.Add(name, value);
                            }
                        } else if(reader.Name == IDS_XML_NODE_GOODSGROUP) {
                            string name = reader.GetAttribute(IDS_XML_ATT_NAME);
                            string value = reader.GetAttribute(IDS_XML_ATT_VALUE);
                            if(!mapOfGoodsGroupMappings.ContainsKey(name)) {
                                mapOfGoodsGroupMappings.Add(name, value);
                            }
                        } else if(reader.Name == IDS_XML_NODE_TRANSLATION) {
                            string name = reader.GetAttribute(IDS_XML_ATT_NAME);
                            string value = reader.GetAttribute(IDS_XML_ATT_VALUE);
                            if(!mapOfTranslations.ContainsKey(name)) {
                                mapOfTranslations.Add(name, value);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the whole catalog into a DOM. DTDs are parsed, but with XmlResolver set to null no
        /// external entity or DTD file is fetched. Only T_NEW_CATALOG elements that are direct
        /// children of a BMECAT element are parsed; other children are ignored.
        /// </summary>
        public void ImportXmlFile(string filename) {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.XmlResolver = null;
            settings.DtdProcessing = DtdProcessing.Parse;
            XmlReader reader = XmlReader.Create(filename, settings);
            XmlDocument xdoc = new XmlDocument();
            xdoc.Load(reader);
            foreach(XmlNode node in xdoc.GetElementsByTagName(IDS_XML_NODE_BMECAT)) {
                foreach(XmlNode child in node) {
                    if(child.Name == IDS_XML_NODE_T_NEW_CATALOG) {
                        ParseCatalog(child);
                    }
                }
            }
        }
        private void ParseCatalog(XmlNode node) {
            foreach(XmlNode child in node) {
                if(child.Name == IDS_XML_NODE_PRODUCT) {
                    ParseProduct(child);
                }
            }
        }

        /// <summary>
        /// Collects one product's details, features and MIME info into a fresh map, in document
        /// order. The map is stored only if it holds a part number. A product without
        /// MANUFACTURER_PID is dropped, and a later product with an already stored part number is
        /// ignored.
        /// </summary>
        private void ParseProduct(XmlNode node) {
            Dictionary<string, string> mapOfProperties = new Dictionary<string, string>();
            foreach(XmlNode child in node) {
                if(child.Name == IDS_XML_NODE_PRODUCT_DETAILS) {
                    ParseDetails(child, mapOfProperties);
                } else if(child.Name == IDS_XML_NODE_PRODUCT_FEATURES) {
                    ParseFeatures(child, mapOfProperties);
                } else if(child.Name == IDS_XML_NODE_MIME_INFO) {
                    ParseMineInfo(child, mapOfProperties);
                }
            }
            if(mapOfProperties.Count > 0 && mapOfProperties.ContainsKey(partnumberId)) {
                string id = mapOfProperties[partnumberId];
                if(!mapOfEquipments.ContainsKey(id)) {
                    mapOfEquipments.Add(id, mapOfProperties);
                }
            }
        }

        /// <summary>
        /// Stores the part number and the long description of the configured language. A
        /// DESCRIPTION_LONG without a lang attribute counts as matching, since GetAttribute then
        /// gives an empty string. Both use Add, so a second MANUFACTURER_PID or a second matching
        /// description throws and ends the import.
        /// </summary>
        private void ParseDetails(XmlNode node, Dictionary<string, string> mapOfProperties) {
            foreach(XmlNode child in node) {
                if(child.Name == IDS_XML_NODE_MANUFACTURER_PID) {
                    mapOfProperties.Add(partnumberId, child.InnerText);
                } else if(child.Name == IDS_XML_NODE_DESCRIPTION_LONG) {
                    string language = ((XmlElement)child).GetAttribute(IDS_XML_ATT_LANG).ToString();
                    if(language == null || language == "" || language == languageId) {
                        mapOfProperties.Add(descriptionId, child.InnerText);
                    }
                }
            }
        }

        /// <summary>
        /// Only the first REFERENCE_FEATURE_GROUP_ID directly under PRODUCT_FEATURES sets the goods
        /// group. Its text is replaced by the mapped name when ImportMappings listed it; for
        /// example, a GoodsGroup with name G1 and value Motors gives GoodsGroup=Motors. An unlisted
        /// id is stored unchanged.
        /// </summary>
        private void ParseFeatures(XmlNode node, Dictionary<string, string> mapOfProperties) {
            foreach(XmlNode child in node) {
                 if(child.Name == IDS_XML_NODE_REFERENCE_FEATURE_GROUP_ID) {
                    if(!mapOfProperties.ContainsKey(goodsGroupId)) {
                        string goodsgroup = child.InnerText;
                        if(mapOfGoodsGroupMappings.ContainsKey(goodsgroup)) {
                            goodsgroup = mapOfGoodsGroupMappings[goodsgroup];
                        }
                        mapOfProperties.Add(goodsGroupId, goodsgroup);
                    }
                } else if(child.Name == IDS_XML_NODE_FEATURE) {
                    ParseFeature(child, mapOfProperties);
                } else if(child.Name == IDS_XML_NODE_FEATURE_GROUP) {
                    ParseFeatureGroup(child, mapOfProperties);
                }
            }
        }

        private void ParseMineInfo(XmlNode node, Dictionary<string, string> mapOfProperties) {
            foreach(XmlNode child in node) {
                if(child.Name == IDS_XML_NODE_MIME) {
                    ParseMine(child, mapOfProperties);
                }
            }
        }

        /// <summary>
        /// Takes the MIME_TYPE and MIME_SOURCE of one entry, with the last of each winning, and
        /// stores only a type of exactly stp, under the fixed key Stepfile. A second stp entry in
        /// the same product makes Add throw.
        /// </summary>
        private void ParseMine(XmlNode node, Dictionary<string, string> mapOfProperties) {
            string name = "";
            string value = "";
            foreach(XmlNode child in node) {
                if(child.Name == IDS_XML_NODE_MIME_TYPE) {
                    name = child.InnerText;
                } else if(child.Name == IDS_XML_NODE_MIME_SOURCE) {
                    value = child.InnerText;
                }
            }
            if(name == "stp") {
                mapOfProperties.Add("Stepfile", value);
            }
        }

        /// <summary>
        /// Each FEATURE is matched against the group id seen so far, so a FEATURE placed before the
        /// group's REFERENCE_FEATURE_GROUP_ID gets an empty group and is skipped by
        /// ParseGroupedFeature.
        /// </summary>
        private void ParseFeatureGroup(XmlNode node, Dictionary<string, string> mapOfProperties) {
            string group = "";
            foreach(XmlNode child in node) {
                if(child.Name == IDS_XML_NODE_REFERENCE_FEATURE_GROUP_ID) {
                    group = child.InnerText;
                } else if(child.Name == IDS_XML_NODE_FEATURE) {
                    ParseGroupedFeature(child, mapOfProperties, group);
                }
            }
        }

        /// <summary>
        /// Imports one ungrouped feature under its mapped property name. The first feature mapped
        /// to a name wins, and later ones with the same target are ignored. A feature with no
        /// accepted value is still stored, as an empty string.
        /// </summary>
        private void ParseFeature(XmlNode node, Dictionary<string, string> mapOfProperties) {
            string featurename = "";
            string featurevalue = "";
            // If both FVALUE and VALUE_IDREF occur, the last one in document order wins. A value
            // in another language yields "" and leaves an earlier match in place.
            foreach(XmlNode child in node) {
                if(child.Name == IDS_XML_NODE_FTEMPLATE) {
                    featurename = ParseFeatureName(child);
                } else if(child.Name == IDS_XML_NODE_FVALUE) {
                    string value = ParseFeatureValue(child);
                    if(value != "") {
                        featurevalue = value;
                    }
                } else if(child.Name == IDS_XML_NODE_VALUE_IDREF) {
                    string value = ParseFeatureReferenceValue(child);
                    if(value != "") {
                        featurevalue = value;
                    }
                }
            }
            // Example: with a Property whose name is F1 and value is Voltage, a FEATURE with FT_ID
            // F1 and FVALUE 24 adds Voltage=24.
            if(featurename != "" && mapOfPropertyMappings.ContainsKey(featurename)) {
                string name = mapOfPropertyMappings[featurename];
                if(!mapOfProperties.ContainsKey(name)) {
                    mapOfProperties.Add(name, featurevalue);
                }
            }
        }

        /// <summary>
        /// Returns the element text when its lang attribute is absent, empty or equal to
        /// languageId, and "" otherwise; a node with any other name also gives "".
        /// </summary>
        private string ParseFeatureValue(XmlNode node) {
            string result = "";
            if(node.Name == IDS_XML_NODE_FVALUE) {
                string language = ((XmlElement)node).GetAttribute(IDS_XML_ATT_LANG).ToString();
                // Values tagged with another language give "", which the callers skip.
                if(language == null || language == "" || language == languageId) {
                    result = node.InnerText.ToString();
                }
            }
            return result;
        }

        /// <summary>
        /// Works like ParseFeatureValue, but the accepted text is then looked up in
        /// mapOfTranslations. For example, a Translation with name V1 and value red turns
        /// VALUE_IDREF V1 into red. An unlisted reference is returned unchanged.
        /// </summary>
        private string ParseFeatureReferenceValue(XmlNode node) {
            string result = "";
            if(node.Name == IDS_XML_NODE_VALUE_IDREF) {
                string language = ((XmlElement)node).GetAttribute(IDS_XML_ATT_LANG).ToString();
                if(language == null || language == "" || language == languageId) {
                    result = node.InnerText.ToString();
                    if(mapOfTranslations.ContainsKey(result)) {
                        result = mapOfTranslations[result];
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Imports a feature inside a FEATURE_GROUP, and only when the Property for its FT_ID named
        /// the same group. Unlike ParseFeature, repeated features with the same target name are
        /// appended with "|" instead of ignored. Example: a first feature with FVALUE red and blue
        /// stores red;blue, and a second with green makes it red;blue|green.
        /// </summary>
        private void ParseGroupedFeature(XmlNode node, Dictionary<string, string> mapOfProperties, string featureGroup) {
            if(featureGroup == "") {
                return;
            }
            string featurename = "";
            string featurevalue = "";
            foreach(XmlNode child in node) {
                if(child.Name == IDS_XML_NODE_FTEMPLATE) {
                    featurename = ParseFeatureName(child);
                } else if(child.Name == IDS_XML_NODE_FVALUE) {
                    // Several values in one feature are joined with ";". A value in another
                    // language gives "" and adds no part.
                    string value = ParseFeatureValue(child);
                    if(featurevalue != "" && value != "") {
                        featurevalue = featurevalue + ";" + value;
                    } else if(featurevalue == "") {
                        featurevalue = value;
                    }
                } else if(child.Name == IDS_XML_NODE_VALUE_IDREF) {
                    string value = ParseFeatureReferenceValue(child);
                    if(featurevalue != "" && value != "") {
                        featurevalue = featurevalue + ";" + value;
                    } else if(featurevalue == "") {
                        featurevalue = value;
                    }
                }
            }
            if(featurename != "" && mapOfPropertyGroupsMappings.ContainsKey(featurename)) {
                string group = mapOfPropertyGroupsMappings[featurename];
                if(featureGroup == group) {
                    // Every key of mapOfPropertyGroupsMappings is also a key here, because
                    // ImportMappings adds to both for the same Property element.
                    string name = mapOfPropertyMappings[featurename];
                    if(!mapOfProperties.ContainsKey(name)) {
                        mapOfProperties.Add(name, featurevalue);
                    } else {
                        mapOfProperties[name] = mapOfProperties[name] + "|" + featurevalue;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the text of the first FT_ID child, or "" when there is none, which makes both
        /// callers drop the feature.
        /// </summary>
        private string ParseFeatureName(XmlNode node) {
            foreach(XmlNode child in node) {
                if(child.Name == IDS_XML_NODE_FT_ID) {
                    return child.InnerText.ToString();
                }
            }
            return "";
        }
    }
}
