/*
 * Writes downloaded equipment rows into a spreadsheet XML workbook with one worksheet, whose
 * columns follow the list of mapping elements. Create writes the fixed header, styles and column
 * definitions, then two heading rows built from each mapping element's ID and Description
 * attributes, then one row per equipment. A mapping element with a Channel child expands into as
 * many adjacent columns as the channel count computed once in Create. That count is passed to
 * every row writer so headings and data stay aligned. Every other element yields one cell, whose
 * value WriteSingleCell picks from the kind of child element the mapping entry has.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Globalization;
using Utilities;

namespace SeeWebCatalogCalviRa
{
    // class used to encapsulate methods that manage the spreadsheetxml format of fields exchange
    static class SpreadsheetXML
    {
        /// <summary>
        /// Returns true only when the whole document was written and flushed. Any exception from
        /// the writer or from the helpers it calls, such as a missing mapping attribute or a
        /// Channel ID that does not parse, is swallowed and reported as false.
        /// </summary>
        public static bool Create(string xmlPath, List<XElement> map, Dictionary<string, string> classDscr, Dictionary<string, Contact> contacts, List<WebEquipment> downloadedEqps)
        {
            bool resultOk = false;
            try
            {
                // Creates a XmlTextWriter with the fileName name and encoding
                using (XmlTextWriter xtwWriter = new XmlTextWriter(xmlPath, Encoding.UTF8))
                {
                    // Formatting
                    xtwWriter.Formatting = Formatting.Indented;
                    xtwWriter.Indentation = 4;
            
                    //Start writting data
                    xtwWriter.WriteStartDocument();
                    // The mso-application processing instruction marks the file as a spreadsheet
                    // workbook rather than generic XML.
                    xtwWriter.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
                    xtwWriter.WriteStartElement("Workbook");
                    // The default namespace and the ss prefix both map to the spreadsheet
                    // namespace; every attribute written later with the ss prefix relies on these
                    // declarations on the root.
                    xtwWriter.WriteAttributeString("xmlns", "urn:schemas-microsoft-com:office:spreadsheet");
                    xtwWriter.WriteAttributeString("xmlns", "o", null, "urn:schemas-microsoft-com:office:office");
                    xtwWriter.WriteAttributeString("xmlns", "x", null, "urn:schemas-microsoft-com:office:excel");
                    xtwWriter.WriteAttributeString("xmlns", "ss", null, "urn:schemas-microsoft-com:office:spreadsheet");
                    xtwWriter.WriteAttributeString("xmlns", "html", null, "http://www.w3.org/TR/REC-html40");
                    // Fixed document metadata whose default namespace is the office namespace; it
                    // does not depend on the downloaded data.
                    xtwWriter.WriteStartElement("DocumentProperties");
                    xtwWriter.WriteAttributeString("xmlns", "urn:schemas-microsoft-com:office:office");
                    xtwWriter.WriteElementString("Author", "Example Company");
                    xtwWriter.WriteElementString("Title", "TypeDatabase");
                    xtwWriter.WriteElementString("Subject", "Export of type database");
                    xtwWriter.WriteElementString("Company", "Example Company");
                    xtwWriter.WriteElementString("HiperlinkBase", "http://www.vendor.example/products/catalog.php");
                    xtwWriter.WriteEndElement();
                    // Three named styles are defined: Right, Bold (applied to heading cells) and
                    // text_format, whose "@" number format makes a column hold its contents as
                    // text.
                    xtwWriter.WriteStartElement("Styles");
                    xtwWriter.WriteStartElement("Style");
                    xtwWriter.WriteAttributeString("ss", "ID", null, "Right");
                    xtwWriter.WriteStartElement("Alignment");
                    xtwWriter.WriteAttributeString("ss", "Horizontal", null, "Right");
                    xtwWriter.WriteEndElement();
                    xtwWriter.WriteEndElement();
                    xtwWriter.WriteStartElement("Style");
                    xtwWriter.WriteAttributeString("ss", "ID", null, "Bold");
                    xtwWriter.WriteStartElement("Font");
                    xtwWriter.WriteAttributeString("ss", "Bold", null, "1");
                    xtwWriter.WriteEndElement();
                    xtwWriter.WriteEndElement();
                    xtwWriter.WriteStartElement("Style");
                    xtwWriter.WriteAttributeString("ss", "ID", null, "text_format");
                    xtwWriter.WriteStartElement("NumberFormat");
                    xtwWriter.WriteAttributeString("ss", "Format", null, "@");
                    xtwWriter.WriteEndElement();
                    xtwWriter.WriteEndElement();
                    xtwWriter.WriteEndElement();
                    // Worksheet and Table stay open while columns and rows are written, and are
                    // closed after the last data row.
                    xtwWriter.WriteStartElement("Worksheet");
                    xtwWriter.WriteAttributeString("ss", "Name", null, "Sheet1");
                    xtwWriter.WriteStartElement("Table");

                    // Calculate and write the correct number of columns
                    int numOfChannel = Channel.GetMaxChannels(map, downloadedEqps);
                    // Each mapping element gives one column, except that a Channel element is
                    // replaced by numOfChannel columns. With 10 elements, one of them Channel, and
                    // 4 channels this gives 10 + 4 - 1 = 13. The formula matches the cells written
                    // per row when the map holds exactly one Channel element.
                    int columnsNumber = map.Count + numOfChannel - 1;
                    // Column definitions are written before any Row, so every column carries the
                    // text_format style.
                    WriteColumns(xtwWriter, columnsNumber);

                    // Write name and values on heading rows
                    WriteHeadingRows(xtwWriter, map, numOfChannel);

                    // Write field values on a single database row from web service on a single xml file row
                    WriteRows(xtwWriter, map, classDscr, contacts, downloadedEqps, numOfChannel);

                    // Closing the xml document
                    xtwWriter.WriteEndElement();
            
                    // Closes the Worksheet and then the Workbook; the Table was closed just above.
                    xtwWriter.WriteEndElement();
                    xtwWriter.WriteEndElement();
                    xtwWriter.WriteEndDocument();

                    // Write XML data to disk
                    xtwWriter.Flush();
                    // Set only after the flush, so a failure at any earlier step leaves the result
                    // false.
                    resultOk = true;
                }
            }
            catch
            {
                resultOk = false;
            }

            return resultOk;
        }

        /// <summary>
        /// Writes one bare Column element per column, each with the text_format style and no width
        /// or index.
        /// </summary>
        private static void WriteColumns(XmlTextWriter xtwWriter, int columnsNumber)
        {
            // Initialize all cells as text field
            for (int iCount = 0; iCount < columnsNumber; iCount++)
            {
                xtwWriter.WriteStartElement("Column");
                xtwWriter.WriteAttributeString("ss", "StyleID", null, "text_format");
                xtwWriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Writes the data of the single row on xml secondary file
        /// </summary>
        /// <param name="xtwWriter"></param>
        /// <param name="map"></param>
        /// <param name="classDscr"></param>
        /// <param name="contacts"></param>
        /// <param name="downloadedEqps"></param>
        /// <param name="fieldsChannels"></param>
        private static void WriteRows(XmlTextWriter xtwWriter, List<XElement> map, Dictionary<string, string> classDscr, Dictionary<string, Contact> contacts, List<WebEquipment> downloadedEqps, int fieldsChannels)
        {
            // Rows follow the order of downloadedEqps; an empty list leaves only the two heading
            // rows.
            for (int equipCounter = 0; equipCounter < downloadedEqps.Count; equipCounter++)
            {
                xtwWriter.WriteStartElement("Row");
                WriteCells(xtwWriter, map, classDscr, contacts, downloadedEqps[equipCounter], fieldsChannels);
                xtwWriter.WriteEndElement();
            }
        }
        
        private static void WriteHeadingRows(XmlTextWriter xtwWriter, List<XElement> map, int fieldsChannels)
        {
            // Row 1 holds the mapping IDs and row 2 the descriptions; the heading overload of
            // WriteCells accepts only these two numbers.
            for (int iCount = 1; iCount <= 2; iCount++)
            {
                xtwWriter.WriteStartElement("Row");
                WriteCells(xtwWriter, map, iCount, fieldsChannels);
                xtwWriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Data-row overload: it walks the map in the same order as the heading overload, so each
        /// cell lands under its own heading.
        /// </summary>
        private static void WriteCells(XmlTextWriter xtwWriter, List<XElement> map, Dictionary<string, string> classDscr, Dictionary<string, Contact> contacts, WebEquipment downloadedRowFields, int fieldsChannels)
        {
            string cellContent;
            string[] cellContents;

            int i;

            // open the cell of the file of single worksheet row, write the data and close the cell
            // read values from element in text mapping file
            // read the values from the downloaded rows and insert into the corresponding cells of the file to send
            foreach (XElement singleRow in map)
            {
                if (singleRow.Element("Channel") != null)
                {
                    cellContent = string.Empty;
                    // Channel values are fetched per equipment, then extended by Add3DView before
                    // being laid out.
                    Channel.GetValues(downloadedRowFields, contacts, out cellContents);
                    Channel.Add3DView(downloadedRowFields, ref cellContents);
                    for (i = 0; i < fieldsChannels; i++)
                    {
                        // Pads with empty cells when fewer than fieldsChannels values come back,
                        // or none at all when cellContents is null. It drops any values beyond
                        // that count, so every row keeps the width of the headings.
                        cellContent = (cellContents != null && cellContents.Length > i) ? cellContents[i] : string.Empty;
                        xtwWriter.WriteStartElement("Cell");
                        xtwWriter.WriteStartElement("Data");
                        // Force In All This Case To Have Column Of Type String
                        xtwWriter.WriteAttributeString("ss", "Type", null, "String");
                        xtwWriter.WriteString(cellContent);
                        xtwWriter.WriteEndElement();
                        xtwWriter.WriteEndElement();
                    }

                }
                else
                {
                    // Each non-channel mapping element yields exactly one cell even when
                    // WriteSingleCell finds no value, so later columns never shift.
                    xtwWriter.WriteStartElement("Cell");
                    xtwWriter.WriteStartElement("Data");
                    // Force In All This Case To Have Column Of Type String
                    xtwWriter.WriteAttributeString("ss", "Type", null, "String");
                    WriteSingleCell(xtwWriter, classDscr, downloadedRowFields, singleRow);
                    xtwWriter.WriteEndElement();
                    xtwWriter.WriteEndElement();
                }
            }
        }

        /// <summary>
        /// The branches are tried in order, so an element with WebField children ignores any other
        /// child it has. Among WebField children, the first one that names a key present in
        /// EquipmentFields decides the value and the rest are skipped. If none match, the cell is
        /// empty.
        /// </summary>
        private static void WriteSingleCell(XmlTextWriter xtwWriter, Dictionary<string, string> classDscr, WebEquipment downloadedRowFields, XElement xElement)
        {
            string writtenString = string.Empty;

            if (xElement.Elements("WebField").Count() > 0)
            {
                foreach (var map in xElement.Elements("WebField"))
                {
                    if (downloadedRowFields.EquipmentFields.ContainsKey(map.Value))
                    {
                        // Better to check that value is a datetime first, so we can get the date and time present on file, and returns into thestring according the system set 
                        if (downloadedRowFields.EquipmentFields[map.Value].GetType() == typeof(DateTime))
                        {
                            // Dates use the current culture's short date pattern, so the text
                            // depends on the machine's regional settings.
                            writtenString = Convert.ToDateTime(downloadedRowFields.EquipmentFields[map.Value]).ToString(DateTimeFormatInfo.CurrentInfo.ShortDatePattern);
                            break;
                        }
                        if (downloadedRowFields.EquipmentFields[map.Value].GetType() == typeof(float))
                        {
                            // Floats use the current culture's number format, so 2.5 may be
                            // written as "2,5".
                            writtenString = Convert.ToSingle(downloadedRowFields.EquipmentFields[map.Value]).ToString(CultureInfo.CurrentCulture.NumberFormat);
                            break;
                        }
                        // Binary values are never written; the cell stays empty.
                        if (downloadedRowFields.EquipmentFields[map.Value].GetType() == typeof(byte[]))
                        {
                            writtenString = string.Empty;
                            break;
                        }

                        // Any other type is written through its own ToString.
                        writtenString = downloadedRowFields.EquipmentFields[map.Value].ToString();
                        break;
                    }
                }
            }
            else if (xElement.Element("Class") != null)
            {
                // Shows the description mapped to the equipment's class; an unknown class leaves
                // the cell empty.
                if (classDscr.ContainsKey(downloadedRowFields.Class))
                    writtenString = classDscr[downloadedRowFields.Class];
            }
            else if (xElement.Element("SumOfNumberFields") != null)
            {
                // The calculated columns delegate to SpecificCalculation, chosen by which child
                // element the mapping entry has; an empty result gives an empty cell.
                writtenString = SpecificCalculation.SumOfNumberFields(downloadedRowFields, xElement);
            }
            else if (xElement.Element("NumbersList") != null)
            {
                writtenString = SpecificCalculation.NumbersList(downloadedRowFields, xElement);
            }
            else if (xElement.Element("NotationsList") != null)
            {
                writtenString = SpecificCalculation.NotationsList(downloadedRowFields, xElement);
            }
            else if (xElement.Element("SectionsList") != null)
            {
                writtenString = SpecificCalculation.SectionsList(downloadedRowFields, xElement);
            }
            else if (xElement.Element("DefineChannels") != null)
            {
                writtenString = Channel.GetDefinitions(downloadedRowFields);
            }
            else
            {
                writtenString = string.Empty;
            }

            // WriteString escapes markup characters, so field text is stored as cell text and does
            // not add XML structure.
            xtwWriter.WriteString(writtenString);
        }

        /// <summary>
        /// Heading-row overload: same walk over the map as the data overload, writing IDs in row 1
        /// and descriptions in row 2.
        /// </summary>
        private static void WriteCells(XmlTextWriter xtwWriter, List<XElement> map, int headingRowNumber, int fieldsChannels)
        {
            // The guard keeps the later ternaries exhaustive, because any value other than 1 would
            // otherwise fall into the description branch.
            if (headingRowNumber < 1 || headingRowNumber > 2)
                throw new ArgumentOutOfRangeException("WriteCells method requires headingRowNumber parameters in range between 1 and 2");

            bool boldField;
            string cellContent;
            string normalText = string.Empty;
            int channelStartingID = 0;
            int i;

            // open the cell of the file of single worksheet row, write the data and close the cell
            // read values from element in mapping file
            foreach (XElement singleRow in map)
            {
                if (singleRow.Element("Channel") != null)
                {
                    // Row 1 reads the channel's starting number from its ID attribute, which must
                    // parse as an integer or int.Parse throws. Row 2 reads the Description
                    // attribute instead.
                    if (headingRowNumber == 1)
                        channelStartingID = int.Parse(singleRow.Attribute("ID").Value);
                    else
                        normalText = singleRow.Attribute("Description").Value;

                    for (i = 0; i < fieldsChannels; i++)
                    {
                        xtwWriter.WriteStartElement("Cell");

                        // Row 2 is always bold. In row 1, a cell is bold only when the Bold
                        // attribute equals exactly "true", so "True" or "1" stay plain.
                        if (headingRowNumber == 2)
                            boldField = true;
                        else if (singleRow.Attribute("Bold") != null && singleRow.Attribute("Bold").Value == "true")
                            boldField = true;
                        else
                            boldField = false;

                        if (boldField == true)
                            xtwWriter.WriteAttributeString("ss", "StyleID", null, "Bold");

                        xtwWriter.WriteStartElement("Data");
                        // Force In All This Case To Have Column Of Type String
                        xtwWriter.WriteAttributeString("ss", "Type", null, "String");

                        // Example: ID "20" with 3 channels gives 20, 21, 22 in row 1. Description
                        // "Pin" gives "Pin 0", "Pin 1", "Pin 2" in row 2, so descriptions count
                        // from zero while IDs count from the attribute.
                        if (headingRowNumber == 1)
                            cellContent = (channelStartingID + i).ToString();
                        else
                            cellContent = string.Format("{0} {1}", normalText, i);

                        xtwWriter.WriteString(cellContent);
                        xtwWriter.WriteEndElement();
                        xtwWriter.WriteEndElement();
                    }

                }
                else
                {
                    xtwWriter.WriteStartElement("Cell");

                    if (headingRowNumber == 2)
                        boldField = true;
                    else if (singleRow.Attribute("Bold") != null && singleRow.Attribute("Bold").Value == "true")
                        boldField = true;
                    else
                        boldField = false;

                    if (boldField == true)
                        xtwWriter.WriteAttributeString("ss", "StyleID", null, "Bold");

                    xtwWriter.WriteStartElement("Data");
                    // Force In All This Case To Have Column Of Type String
                    xtwWriter.WriteAttributeString("ss", "Type", null, "String");

                    // Every non-channel element needs both ID and Description attributes; a
                    // missing one throws NullReferenceException, which Create turns into false.
                    cellContent = headingRowNumber == 1 ? singleRow.Attribute("ID").Value : singleRow.Attribute("Description").Value;

                    xtwWriter.WriteString(cellContent);
                    xtwWriter.WriteEndElement();
                    xtwWriter.WriteEndElement();
                }
            }
        }
    }
}
