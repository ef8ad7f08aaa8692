/*
 * Turns a format definition given as XML text into a list of block objects. ReadBlocksFromFile
 * validates the text against a schema held in the resources, then walks the children of the root
 * element. Each child element becomes a block through CreateBlock, which builds the block's
 * properties through CreateProperty and reads combo choices through ReadPossibleValues. Any
 * exception during validation, parsing or building is caught and yields an empty list, so callers
 * see failure only as an empty result. If any block carries a numeric Order, the finished list is
 * sorted using the blocks' default comparison.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.IO;
using SeeCommon.Properties;

namespace SeeCommon.FormatDefinition
{
    /// <summary> Classe de lecture des fichiers de format </summary>
    class TXMLBlockReader
    {
        /// <summary>
        /// Création d'une liste d'objet blocks à partir d'une chaine de type XML
        /// </summary>
        /// <param name="xml"></param>
        /// <param name="blockDef"></param>
        /// <returns>Liste d'objet blocks</returns>
        public static List<BaseBlock> ReadBlocksFromFile(string xml, bool blockDef)
        {
            List<BaseBlock> blocks = new List<BaseBlock>();
            // Set through ref by CreateBlock as soon as one block has a parseable Order attribute.
            bool sort = false;
            XmlDocument doc = new XmlDocument();
            // Block names seen so far; checked only when blockDef is true.
            HashSet<string> nameBlocks = new HashSet<string>();
            try
            {
                // The schema is added before LoadXml so that Validate(null) checks the loaded
                // document against it; with a null handler, a validation error is thrown and ends
                // in the catch below.
                doc.Schemas.Add(XmlSchema.Read(new StringReader(Resources.ELVOTOR_Wire_Format_Definition_4_00), null));
                doc.LoadXml(xml);
                doc.Validate(null);

                // Only the first element carrying the root tag name is read; if there is none, the
                // indexer gives null and the loop throws, which the catch turns into an empty
                // list.
                XmlElement mainNode = (XmlElement)doc.GetElementsByTagName(XMLNames.XMLMainNode)[0];
                foreach (XmlNode subNode in mainNode.ChildNodes)
                {
                    // Comments, whitespace and text between blocks are skipped.
                    if (subNode.NodeType == XmlNodeType.Element)
                    {
                        BaseBlock block = CreateBlock((XmlElement)subNode, ref sort);
                        if (block != null)
                        {
                            // When reading block definitions, a repeated Name empties the list and
                            // stops reading, so the result is empty rather than partial; two
                            // blocks both named X give zero blocks.
                            if (blockDef)
                            {
                                if (nameBlocks.Contains(block.Name))
                                {
                                    blocks.Clear();
                                    break;
                                }
                                nameBlocks.Add(block.Name);
                            }
                            blocks.Add(block);
                        }

                    }
                }
                // Sorting happens only when an Order was found, so files without Order keep their
                // document order.
                if (sort)
                    blocks.Sort();
            }
            catch (Exception)
            {
                // Blocks read before the failure are discarded too, so the result is all or
                // nothing.
                blocks.Clear();
            }
            return blocks;
        }



        /// <summary> Construit un block à partir d'un noeud xml </summary>
        /// <param name="xmlBlock"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        private static BaseBlock CreateBlock(XmlElement xmlBlock, ref bool sort)
        {
            // The element's tag name selects the block class; name and code are read as strings
            // and come back empty when absent.
            BaseBlock block = null;

            string name = xmlBlock.GetAttribute(XMLNames.Name);
            string code = xmlBlock.GetAttribute(XMLNames.Code);

            if (xmlBlock.Name == XMLNames.Blocks.Param)
                block = new ParamBlock(name, code);
            else if (xmlBlock.Name == XMLNames.Blocks.Digit)
                block = new DigitBlock(name, code);
            else if (xmlBlock.Name == XMLNames.Blocks.Text)
                block = new FreeTextBlock(name, code);
            else if (xmlBlock.Name == XMLNames.Blocks.Combo)
                block = new ComboBlock(name, code);
            else if (xmlBlock.Name == XMLNames.Blocks.FG)
                block = new FGBlock(name, code);
            else if (xmlBlock.Name == XMLNames.Blocks.CableOrder)
                block = new CableOrderBlock(name, code);

            int value;
            // A parseable Order sets the block's order and asks the caller to sort; a missing or
            // non-numeric Order changes neither.
            if (Int32.TryParse(xmlBlock.GetAttribute(XMLNames.Order), out value))
            {
                block.Order = value;
                sort = true;
            }
            if (Int32.TryParse(xmlBlock.GetAttribute(XMLNames.MinUse), out value))
            {
                block.MinUse = value;
            }
            // The Infinite marker is stored as -1; a numeric MaxUse is stored as is, and any other
            // text leaves the block's own default.
            if (xmlBlock.GetAttribute(XMLNames.MaxUse) == XMLNames.Infinite)
            {
                block.MaxUse = -1;
            }
            else if (Int32.TryParse(xmlBlock.GetAttribute(XMLNames.MaxUse), out value))
            {
                block.MaxUse = value;
            }

            // Non-element children are skipped, as are elements whose tag CreateProperty does not
            // recognize, since it returns null for them.
            foreach (XmlNode subNode in xmlBlock.ChildNodes)
            {
                BaseProperty prop = null;
                if (subNode.NodeType == XmlNodeType.Element)
                {
                    prop = CreateProperty((XmlElement)subNode);
                }
                if (prop != null)
                    block.AddProperty(prop);
            }
            return block;
        }



        /// <summary>Construit une propriété à partir d'un noeud</summary>
        /// <param name="xmlProperty"></param>
        /// <returns></returns>
        private static BaseProperty CreateProperty(XmlElement xmlProperty)
        {
            // Returns null for an unrecognized tag, which the caller skips.
            BaseProperty prop = null;

            if (xmlProperty.Name == XMLNames.DigitProperty)
            {
                // Convert.ToInt64 throws when Value is missing or not a number, and the caller's
                // catch then aborts the whole read.
                Int64 value = Convert.ToInt64(xmlProperty.GetAttribute(XMLNames.Value));
                string temp = xmlProperty.GetAttribute(XMLNames.Editable);
                // Editable is true unless the attribute is exactly False, so a missing attribute
                // or any other text means editable; every property type below uses the same rule.
                prop = new DigitProperty((temp == XMLNames.False) ? false : true, value);

                // Each limit is optional: an absent attribute keeps the DigitProperty default,
                // while a present one must be a valid Int64 or the read fails.
                temp = xmlProperty.GetAttribute(XMLNames.MaxValue);
                if (temp != "")
                {
                    value = Convert.ToInt64(temp);
                    ((DigitProperty)prop).MaxValue = value;
                }
                temp = xmlProperty.GetAttribute(XMLNames.MinValue);
                if (temp != "")
                {
                    value = Convert.ToInt64(temp);
                    ((DigitProperty)prop).MinValue = value;
                }
                temp = xmlProperty.GetAttribute(XMLNames.SpinValue);
                if (temp != "")
                {
                    value = Convert.ToInt64(temp);
                    ((DigitProperty)prop).SpinValue = value;
                }
            }
            else if (xmlProperty.Name == XMLNames.ZeroFillingProperty)
            {
                // Value follows the same rule as Editable: true unless exactly False.
                bool value = (xmlProperty.GetAttribute(XMLNames.Value) == XMLNames.False) ? false : true;
                prop = new ZeroFillingProperty(((xmlProperty.GetAttribute(XMLNames.Editable) == XMLNames.False) ? false : true), value);
            }
            else if (xmlProperty.Name == XMLNames.TranslateCounterProperty)
            {
                bool value = (xmlProperty.GetAttribute(XMLNames.Value) == XMLNames.False) ? false : true;
                prop = new TranslateCounterProperty(((xmlProperty.GetAttribute(XMLNames.Editable) == XMLNames.False) ? false : true), value);
            }
            else if (xmlProperty.Name == XMLNames.CounterParamProperty)
            {
                // Counter flags use the opposite default: only the exact text Yes gives true, so a
                // missing attribute means false.
                bool CounterParam_WireType = (xmlProperty.GetAttribute(XMLNames.CounterParam_WireType) == XMLNames.Yes) ? true : false;
                bool CounterParam_Gauge = (xmlProperty.GetAttribute(XMLNames.CounterParam_Gauge) == XMLNames.Yes) ? true : false;
                bool CounterParam_PartNumber = (xmlProperty.GetAttribute(XMLNames.CounterParam_PartNumber) == XMLNames.Yes) ? true : false;
                bool CounterParam_ColorRequirement = (xmlProperty.GetAttribute(XMLNames.CounterParam_ColorRequirement) == XMLNames.Yes) ? true : false;
                bool CounterParam_Segregation = (xmlProperty.GetAttribute(XMLNames.CounterParam_Segregation) == XMLNames.Yes) ? true : false;
                bool CounterParam_Net = (xmlProperty.GetAttribute(XMLNames.CounterParam_Net) == XMLNames.Yes) ? true : false;
                bool CounterParam_Harness = (xmlProperty.GetAttribute(XMLNames.CounterParam_Harness) == XMLNames.Yes) ? true : false;
                bool CounterParam_FunctionalGroup = (xmlProperty.GetAttribute(XMLNames.CounterParam_FunctionalGroup) == XMLNames.Yes) ? true : false;
                bool CounterParam_UserAttribute = (xmlProperty.GetAttribute(XMLNames.CounterParam_UserAttribute) == XMLNames.Yes) ? true : false;
                string CounterParam_UserAttributeName = xmlProperty.GetAttribute(XMLNames.CounterParam_UserAttributeName);

                prop = new CounterParamProperty(((xmlProperty.GetAttribute(XMLNames.Editable) == XMLNames.False) ? false : true), CounterParam_WireType,
                                                CounterParam_Gauge, CounterParam_PartNumber, CounterParam_ColorRequirement,
                                                CounterParam_Segregation, CounterParam_Net, CounterParam_Harness,
                                                CounterParam_FunctionalGroup, CounterParam_UserAttribute, CounterParam_UserAttributeName);
            }
            else if (xmlProperty.Name == XMLNames.FiltrationProperty)
            {
                bool value = (xmlProperty.GetAttribute(XMLNames.Value) == XMLNames.False) ? false : true;
                prop = new FiltrationProperty(((xmlProperty.GetAttribute(XMLNames.Editable) == XMLNames.False) ? false : true), value);
            }
            else if (xmlProperty.Name == XMLNames.FreeTextProperty)
            {
                string value = xmlProperty.GetAttribute(XMLNames.Value);
                // The property's Name is read from the property element itself.
                prop = new FreeTextProperty(((xmlProperty.GetAttribute(XMLNames.Editable) == XMLNames.False) ? false : true), xmlProperty.GetAttribute(XMLNames.Name), value);
            }
            else if (xmlProperty.Name == XMLNames.ScriptTextProperty)
            {
                string value = xmlProperty.GetAttribute(XMLNames.Value);
                prop = new ScriptTextProperty(((xmlProperty.GetAttribute(XMLNames.Editable) == XMLNames.False) ? false : true), xmlProperty.GetAttribute(XMLNames.Name), value);
            }
            else if (xmlProperty.Name == XMLNames.ComboProperty)
            {
                string value = xmlProperty.GetAttribute(XMLNames.Value);
                prop = new ComboProperty(((xmlProperty.GetAttribute(XMLNames.Editable) == XMLNames.False) ? false : true), xmlProperty.GetAttribute(XMLNames.Name), value);
                // Listed choices are added first and the current value last, so the value is
                // always offered; whether a value already listed appears twice depends on
                // AddPossibleValue.
                ReadPossibleValues(xmlProperty, (ComboProperty)prop);
                ((ComboProperty)prop).AddPossibleValue(value);
            }
            else if (xmlProperty.Name == XMLNames.FGProperty)
            {
                string temp = xmlProperty.GetAttribute(XMLNames.Editable);
                bool editable = (temp == XMLNames.False) ? false : true;

                temp = xmlProperty.GetAttribute(XMLNames.MaxLevel);
                // A missing or non-numeric MaxLevel falls back to 2.
                int maxLevel = 0;
                if (!Int32.TryParse(temp, out maxLevel))
                    maxLevel = 2;

                temp = xmlProperty.GetAttribute(XMLNames.Level);
                int level = 0;
                // Level accepts the All marker as 0, or a number, and otherwise falls back to
                // maxLevel; with neither Level nor MaxLevel present the result is level 2 and
                // maxLevel 2.
                if (temp == XMLNames.AllLevels)
                    level = 0;
                else if (!Int32.TryParse(temp, out level))
                    level = maxLevel;
                // UseSeparator is true only for the exact text Yes.
                bool useSep = (xmlProperty.GetAttribute(XMLNames.UseSeparator) == XMLNames.Yes) ? true : false;
                temp = xmlProperty.GetAttribute(XMLNames.Name);
                prop = new FGProperty(editable, temp, level, maxLevel, useSep);
            }
            return prop;
        }



        /// <summary>Récupère les valeurs de la propriété combo</summary>
        /// <param name="xmlProperty"></param>
        /// <param name="comboProperty"></param>
        private static void ReadPossibleValues(XmlElement xmlProperty, ComboProperty comboProperty)
        {
            // With a null argument no values are added.
            if (comboProperty == null || xmlProperty == null)
                return;

            foreach (XmlNode subNode in xmlProperty.ChildNodes)
            {
                // Only PossibleValue elements count; one without a Value attribute adds an empty
                // string.
                if (subNode.NodeType == XmlNodeType.Element && subNode.Name == XMLNames.PossibleValue)
                {
                    string value = ((XmlElement)subNode).GetAttribute(XMLNames.Value);
                    comboProperty.AddPossibleValue(value);
                }

            }
        }
    }
}
