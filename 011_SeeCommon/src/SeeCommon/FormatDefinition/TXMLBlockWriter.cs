/*
 * Builds an XmlDocument from a list of blocks, in the shape the reader reads back.
 * WriteFileFromBlocks creates the root element with the schema version, asks CreateBlock for each
 * block's element, and stamps it with a 1-based Order taken from its position in the list.
 * CreateBlock maps the block type to a tag name and asks CreateProperty for one element per
 * property. Properties are matched by exact runtime type, so a subclass of a known property type
 * produces no element. A block whose building throws is left out, but its position still uses up
 * an Order number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace SeeCommon.FormatDefinition
{
    /// <summary>Classe d'écriture des formats</summary>
    class TXMLBlockWriter
    {
        /// <summary> Ecrire un fichier à partir d'une liste de type block </summary>
        /// <param name="blocks"></param>
        /// <returns></returns>
        public static XmlDocument WriteFileFromBlocks(List<BaseBlock> blocks)
        {
            // An empty list gives null rather than a document holding only the root.
            if (blocks.Count == 0)
                return null;

            XmlDocument xmlDoc = new XmlDocument();
            XmlElement mainNode = xmlDoc.CreateElement(XMLNames.XMLMainNode);
            // The version attribute is written as a fixed string from XMLNames.
            mainNode.SetAttribute(XMLNames.XSDversion, XMLNames.XSDversionValue);
            xmlDoc.AppendChild(mainNode);

            // order counts list positions from 1 and advances even when a block is skipped, so
            // blocks [A, broken, C] are written with orders 1 and 3; the reader parses Order back
            // and sorts on it.
            int order = 1;
            foreach (BaseBlock block in blocks)
            {
                XmlElement xmlBlock = CreateBlock(block, xmlDoc);
                if (xmlBlock != null)
                {
                    mainNode.AppendChild(xmlBlock);
                    // Order is set here rather than in CreateBlock because only this loop knows
                    // the position.
                    xmlBlock.SetAttribute(XMLNames.Order, order.ToString());
                }
                order++;
            }
            return xmlDoc;
        }



        /// <summary> Recuperer un block à partir d'un noeud xml </summary>
        /// <param name="block"></param>
        /// <param name="xmlDoc"></param>
        /// <returns></returns>
        private static XmlElement CreateBlock(BaseBlock block, XmlDocument xmlDoc)
        {
            if (block == null || xmlDoc == null)
                return null;
            XmlElement xmlBlock = null;
            try
            {
                string blockType = "";
                // A block type with no case leaves blockType empty; CreateElement then throws on
                // the empty name, and the catch drops the block.
                switch (block.Type)
                {
                    case EFormatElementType.Combo:
                        blockType = XMLNames.Blocks.Combo;
                        break;
                    case EFormatElementType.Text:
                        blockType = XMLNames.Blocks.Text;
                        break;
                    case EFormatElementType.Param:
                        blockType = XMLNames.Blocks.Param;
                        break;
                    case EFormatElementType.Digit:
                        blockType = XMLNames.Blocks.Digit;
                        break;
                    case EFormatElementType.FG:
                        blockType = XMLNames.Blocks.FG;
                        break;
                    case EFormatElementType.CableOrder:
                        blockType = XMLNames.Blocks.CableOrder;
                        break;
                }
                xmlBlock = xmlDoc.CreateElement(blockType);
                string blockName = block.Name;
                string blockCode = block.Code;
                xmlBlock.SetAttribute(XMLNames.Name, blockName);
                xmlBlock.SetAttribute(XMLNames.Code, blockCode);
                // The tag name is repeated in a Type attribute; the reader selects the class from
                // the tag name.
                xmlBlock.SetAttribute(XMLNames.Type, blockType);

                foreach (BaseProperty prop in block.Properties)
                {
                    XmlElement xmlProp = CreateProperty(prop, xmlDoc);
                    if (xmlProp != null)
                        xmlBlock.AppendChild(xmlProp);
                }
            }
            catch (Exception)
            {
                // Any exception discards the whole block, properties already appended included.
                return null;
            }
            return xmlBlock;
        }



        /// <summary>Construire une propriété à partir d'un noeud</summary>
        /// <param name="property"></param>
        /// <param name="xmlDoc"></param>
        /// <returns></returns>
        private static XmlElement CreateProperty(BaseProperty property, XmlDocument xmlDoc)
        {
            if (property == null || xmlDoc == null)
                return null;

            XmlElement xmlProperty = null;
            // Exact type comparison, not is, so each branch matches only that one class.
            if (property.GetType() == typeof(DigitProperty))
            {
                DigitProperty digitProperty = (DigitProperty)property;
                xmlProperty = xmlDoc.CreateElement(XMLNames.DigitProperty);
                // All four numbers are written, including the limits the reader treats as
                // optional.
                xmlProperty.SetAttribute(XMLNames.Value, digitProperty.Value.ToString());
                xmlProperty.SetAttribute(XMLNames.MinValue, digitProperty.MinValue.ToString());
                xmlProperty.SetAttribute(XMLNames.MaxValue, digitProperty.MaxValue.ToString());
                xmlProperty.SetAttribute(XMLNames.SpinValue, digitProperty.SpinValue.ToString());
            }
            else if (property.GetType() == typeof(ZeroFillingProperty))
            {
                ZeroFillingProperty zeroFillingProperty = (ZeroFillingProperty)property;
                xmlProperty = xmlDoc.CreateElement(XMLNames.ZeroFillingProperty);
                // Booleans are written as True or False; the reader turns anything other than
                // False back into true.
                xmlProperty.SetAttribute(XMLNames.Value, (zeroFillingProperty.Value) ? XMLNames.True : XMLNames.False);
            }
            else if (property.GetType() == typeof(TranslateCounterProperty))
            {
                TranslateCounterProperty translateCounterProperty = (TranslateCounterProperty)property;
                xmlProperty = xmlDoc.CreateElement(XMLNames.TranslateCounterProperty);
                xmlProperty.SetAttribute(XMLNames.Value, (translateCounterProperty.Value) ? XMLNames.True : XMLNames.False);
            }
            else if (property.GetType() == typeof(FiltrationProperty))
            {
                FiltrationProperty filtrationProperty = (FiltrationProperty)property;
                xmlProperty = xmlDoc.CreateElement(XMLNames.FiltrationProperty);
                xmlProperty.SetAttribute(XMLNames.Value, (filtrationProperty.Value) ? XMLNames.True : XMLNames.False);
            }
            else if (property.GetType() == typeof(FreeTextProperty))
            {
                FreeTextProperty freeTextProperty = (FreeTextProperty)property;
                xmlProperty = xmlDoc.CreateElement(XMLNames.FreeTextProperty);
                xmlProperty.SetAttribute(XMLNames.Value, freeTextProperty.Value);
            }
            else if (property.GetType() == typeof(ScriptTextProperty))
            {
                ScriptTextProperty scriptTextProperty = (ScriptTextProperty)property;
                xmlProperty = xmlDoc.CreateElement(XMLNames.ScriptTextProperty);
                xmlProperty.SetAttribute(XMLNames.Value, scriptTextProperty.Value);
            }
            else if (property.GetType() == typeof(ComboProperty))
            {
                ComboProperty comboProperty = (ComboProperty)property;
                xmlProperty = xmlDoc.CreateElement(XMLNames.ComboProperty);
                xmlProperty.SetAttribute(XMLNames.Value, comboProperty.Value);
                xmlProperty.SetAttribute(XMLNames.Name, comboProperty.Name);
            }
            else if (property.GetType() == typeof(FGProperty))
            {
                FGProperty fgProperty = (FGProperty)property;
                xmlProperty = xmlDoc.CreateElement(XMLNames.FGProperty);
                // Level 0 is written as the All marker, which the reader turns back into 0.
                if (fgProperty.Level == 0)
                    xmlProperty.SetAttribute(XMLNames.Level, XMLNames.AllLevels);
                else
                    xmlProperty.SetAttribute(XMLNames.Level, fgProperty.Level.ToString());
                xmlProperty.SetAttribute(XMLNames.MaxLevel, fgProperty.MaxLevel.ToString());
                // UseSeparator uses Yes/No, since the reader accepts only Yes as true for it.
                xmlProperty.SetAttribute(XMLNames.UseSeparator, (fgProperty.UseSeparator) ? XMLNames.Yes : XMLNames.No);
                xmlProperty.SetAttribute(XMLNames.Name, fgProperty.Name);
            }
            else if (property.GetType() == typeof(CounterParamProperty))
            {
                CounterParamProperty counterParamProperty = (CounterParamProperty)property;
                xmlProperty = xmlDoc.CreateElement(XMLNames.CounterParamProperty);
                // Counter flags also use Yes/No, matching the reader, which treats only Yes as
                // true.
                xmlProperty.SetAttribute(XMLNames.CounterParam_WireType, (counterParamProperty.CounterParam_WireType) ? XMLNames.Yes : XMLNames.No);
                xmlProperty.SetAttribute(XMLNames.CounterParam_Gauge, (counterParamProperty.CounterParam_Gauge) ? XMLNames.Yes : XMLNames.No);

                xmlProperty.SetAttribute(XMLNames.CounterParam_PartNumber, (counterParamProperty.CounterParam_PartNumber) ? XMLNames.Yes : XMLNames.No);
                xmlProperty.SetAttribute(XMLNames.CounterParam_ColorRequirement, (counterParamProperty.CounterParam_ColorRequirement) ? XMLNames.Yes : XMLNames.No);
                xmlProperty.SetAttribute(XMLNames.CounterParam_Segregation, (counterParamProperty.CounterParam_Segregation) ? XMLNames.Yes : XMLNames.No);
                xmlProperty.SetAttribute(XMLNames.CounterParam_Net, (counterParamProperty.CounterParam_Net) ? XMLNames.Yes : XMLNames.No);
                xmlProperty.SetAttribute(XMLNames.CounterParam_Harness, (counterParamProperty.CounterParam_Harness) ? XMLNames.Yes : XMLNames.No);
                xmlProperty.SetAttribute(XMLNames.CounterParam_FunctionalGroup, (counterParamProperty.CounterParam_FunctionalGroup) ? XMLNames.Yes : XMLNames.No);
                xmlProperty.SetAttribute(XMLNames.CounterParam_UserAttribute, (counterParamProperty.CounterParam_UserAttribute) ? XMLNames.Yes : XMLNames.No);
                // The name is written only when the user-attribute flag is set; otherwise an empty
                // string is stored, and reading it back yields an empty name.
                xmlProperty.SetAttribute(XMLNames.CounterParam_UserAttributeName, (counterParamProperty.CounterParam_UserAttribute) ? counterParamProperty.CounterParam_UserAttributeName : "");
            }

            // Si il existe un type alors créer la propriété avec editable, la valeur et ajouter 
            if (xmlProperty != null)
                xmlProperty.SetAttribute(XMLNames.Editable, (property.Editable) ? XMLNames.True : XMLNames.False);
            // Unknown property types give null, and CreateBlock does not append them.
            return xmlProperty;
        }
    }
}
