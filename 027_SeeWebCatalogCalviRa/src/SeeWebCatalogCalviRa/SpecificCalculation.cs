using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Utilities;

namespace SeeWebCatalogCalviRa
{
    // class used to encapsulate methods that manage the value of the single XML map element

    static class SpecificCalculation
    {
        /// <summary>
        /// Creates a numbers list according the number read from a field and the children elements of NumbersList element
        /// Used when the correct value in stored on different fields of web catalog database
        /// </summary>
        /// <param name="downloadedRowFields"></param>
        /// <param name="A_xElement"></param>
        /// <returns></returns>
        public static string NumbersList(WebEquipment downloadedRowFields, XElement A_xElement)
        {
            // An empty string is returned when no listed field holds an Int32 or the summed count
            // is not positive; it is never "0".
            string returnNumbers = string.Empty;
            int numberOfItems = 0;
            string fieldName;

            // foreach fields containing the correct number, sums the correct value in order to get the right numbers list
            foreach (XElement columnField in A_xElement.Elements("NumbersList"))
            {
                fieldName = columnField.Value;
                // Fields missing from the row or holding a non-Int32 value are skipped silently,
                // so a count stored as a string or long contributes nothing.
                if (!string.IsNullOrEmpty(fieldName) && downloadedRowFields.EquipmentFields.ContainsKey(fieldName) &&
                    downloadedRowFields.EquipmentFields[fieldName].GetType() == typeof(Int32))
                    numberOfItems += Convert.ToInt32(downloadedRowFields.EquipmentFields[fieldName]);
            }

            // Example: two listed fields holding 3 and 2 give 5 items, written as "1;2;3;4;5".
            if (numberOfItems > 0)
            {
                // Create a array of string containing numbers from 1 to the calculated numberOfItems value
                // and creates the final string
                int[] numbers = Enumerable.Range(1, numberOfItems).ToArray();
                returnNumbers = string.Join(";", numbers);
            }

            return returnNumbers;
        }

        /// <summary>
        /// Sums the numbers read from the fields named by the children elements of SumOfNumberFields element
        /// </summary>
        /// <param name="downloadedRowFields"></param>
        /// <param name="A_xElement"></param>
        /// <returns></returns>
        public static string SumOfNumberFields(WebEquipment downloadedRowFields, XElement A_xElement)
        {
            // As with NumbersList, a total of zero or less yields an empty cell rather than "0".
            string returnSum = string.Empty;
            int numberOfItems = 0;
            string fieldName;

            // foreach fields containing a number, sums the value
            foreach (XElement columnField in A_xElement.Elements("SumOfNumberFields"))
            {
                fieldName = columnField.Value;
                // Only boxed Int32 values are added; other numeric types are ignored.
                if (!string.IsNullOrEmpty(fieldName) && downloadedRowFields.EquipmentFields.ContainsKey(fieldName) &&
                    downloadedRowFields.EquipmentFields[fieldName].GetType() == typeof(Int32))
                    numberOfItems += Convert.ToInt32(downloadedRowFields.EquipmentFields[fieldName]);
            }

            if (numberOfItems > 0)
                returnSum = numberOfItems.ToString();

            return returnSum;
        }

        /// <summary>
        /// Create the correct numbers of notation according the number read from first number field
        /// and the notations found reading from different notations fields
        /// If needed add shielding notation
        /// </summary>
        /// <param name="downloadedRowFields"></param>
        /// <param name="xElement"></param>
        /// <returns></returns>
        public static string NotationsList(WebEquipment downloadedRowFields, XElement xElement)
        {
            string returnNotationsList = string.Empty;

            // Read the field name from first number field nodes of xElement
            // Read the quantity of the elements of the equipment
            string numberFieldName = xElement.Element("NumberField").Value;
            // NumberField must exist in the map element, otherwise Element returns null and
            // reading Value throws.
            int numberOfItems = 0;
            // StringBuilder initialization
            StringBuilder sbRead = new StringBuilder();

            // A missing or non-Int32 count leaves numberOfItems at zero, and the method then
            // returns an empty string.
            if (downloadedRowFields.EquipmentFields.ContainsKey(numberFieldName) &&
                downloadedRowFields.EquipmentFields[numberFieldName].GetType() == typeof(Int32))
                numberOfItems = Convert.ToInt32(downloadedRowFields.EquipmentFields[numberFieldName]);

            if (numberOfItems > 0)
            {
                // Add the values from different notation fields
                foreach (XElement notationfield in xElement.Elements("NotationsList"))
                    if (downloadedRowFields.EquipmentFields.ContainsKey(notationfield.Value))
                            sbRead.Append(downloadedRowFields.EquipmentFields[notationfield.Value].ToString());

                // Convert the StringBuilder to a string
                returnNotationsList = sbRead.ToString();

                // Check of received notation and cable composition
                if (!string.IsNullOrEmpty(returnNotationsList))
                {
                    // ManageNotations returns an empty string when the decomposition into
                    // numberOfItems parts fails, which also skips the shield extension below.
                    returnNotationsList = ManageNotations(returnNotationsList, numberOfItems);
                    // The notation is OK
                    if (!string.IsNullOrEmpty(returnNotationsList))
                    {
                        // Determine the cable composition and give possibility to extend the notation 
                        // if the length of the notation is less than the number of conductors
                        string cableCompositionFieldName = xElement.Element("CableComposition").Value;
                        // The CableComposition child is read unconditionally, so it must be
                        // present in any map element that reaches this point.
                        if (!string.IsNullOrEmpty(cableCompositionFieldName) && downloadedRowFields.EquipmentFields.ContainsKey(cableCompositionFieldName))
                        {
                            string cableComposition = downloadedRowFields.EquipmentFields[cableCompositionFieldName].ToString();
                            if (!string.IsNullOrEmpty(cableComposition))
                            {
                                NotationAnalyzer notationAnalyzer = new NotationAnalyzer();
                                List<int> listWireTypes = null;
                                // listWireTypes is filled through the ref parameter;
                                // ExtendNotationForShields reads its Count, so it must not be left
                                // null here.
                                notationAnalyzer.CheckComposition(cableComposition, ref listWireTypes);

                                // false selects the "SH" marker for shield positions; SectionsList
                                // passes true to get "-".
                                returnNotationsList = ExtendNotationForShields(returnNotationsList, listWireTypes, false);
                            }
                        }
                    }
                }
                else
                {
                    returnNotationsList = string.Empty;
                }
            }
            return returnNotationsList;
        }

        /// <summary>
        /// Create the correct numbers of notation according the number read from first number field
        /// and the cross-sections found reading from different section fields
        /// If needed add shielding cross-sections
        /// </summary>
        /// <param name="downloadedRowFields"></param>
        /// <param name="xElement"></param>
        /// <returns></returns>
        public static string SectionsList(WebEquipment downloadedRowFields, XElement xElement)
        {
            string returnSectionsList = string.Empty;
            string rawSectionsList = string.Empty;

            // Read the field name from first number field nodes of xElement
            // Read the quantity of the elements of the equipment
            string numberFieldName = xElement.Element("NumberField").Value;
            int numberOfItems = 0;

            // Same count rule as NotationsList: only a positive Int32 produces output.
            if (downloadedRowFields.EquipmentFields.ContainsKey(numberFieldName) &&
                downloadedRowFields.EquipmentFields[numberFieldName].GetType() == typeof(int))
                numberOfItems = Convert.ToInt32(downloadedRowFields.EquipmentFields[numberFieldName]);

            if (numberOfItems > 0)
            {
                // Read the sections list field and decompose it according the number of items
                string sectionsFieldName = xElement.Element("SectionsList").Value;
                if (downloadedRowFields.EquipmentFields.ContainsKey(sectionsFieldName))
                {
                    rawSectionsList = downloadedRowFields.EquipmentFields[sectionsFieldName].ToString();
                    // The sections field is decomposed first; if it is missing, empty or does not
                    // split into numberOfItems parts, the single Section field below is used
                    // instead.
                    if (!string.IsNullOrEmpty(rawSectionsList))
                    {
                        // Make notation with SectionsList
                        returnSectionsList = ManageNotations(rawSectionsList, numberOfItems);
                        // Replace character ',' with '.'
                        returnSectionsList = returnSectionsList.Replace(',', '.');
                    }
                }

                
                // Otherwise repeat the value of the single section field for each item
                if (string.IsNullOrEmpty(returnSectionsList))
                {
                    // Section must be present in the map element whenever the SectionsList path
                    // gives no result.
                    sectionsFieldName = xElement.Element("Section").Value;
                    if (downloadedRowFields.EquipmentFields.ContainsKey(sectionsFieldName))
                    {
                        rawSectionsList = downloadedRowFields.EquipmentFields[sectionsFieldName].ToString();
                        
                        if (!string.IsNullOrEmpty(rawSectionsList))
                        {
                            // Example: Section "0,75" with 3 items gives "0.75;0.75;0.75".
                            string[] sections = Enumerable.Repeat(rawSectionsList, numberOfItems).ToArray();
                            returnSectionsList = string.Join(";", sections);
                            returnSectionsList = returnSectionsList.Replace(',', '.');
                        }
                    }
                }

                // if the section is not empty based on already checks, try to add to the end of the notation the correct shield notation
                if (!string.IsNullOrEmpty(returnSectionsList))
                {
                    // Determine the cable composition and give possibility to extend the cross-section
                    string cableCompositionFieldName = xElement.Element("CableComposition").Value;
                    if (!string.IsNullOrEmpty(cableCompositionFieldName) && downloadedRowFields.EquipmentFields.ContainsKey(cableCompositionFieldName))
                    {
                        string cableComposition = downloadedRowFields.EquipmentFields[cableCompositionFieldName].ToString();

                        if (!string.IsNullOrEmpty(cableComposition))
                        {
                            NotationAnalyzer notationAnalyzer = new NotationAnalyzer();
                            List<int> listWireTypes = null;
                            notationAnalyzer.CheckComposition(cableComposition, ref listWireTypes);

                            returnSectionsList = ExtendNotationForShields(returnSectionsList, listWireTypes, true);
                        }
                    }
                }
            }
            return returnSectionsList;
        }

        /// <summary>
        /// Inserts a shield marker at each position where the composition lists a shield wire and
        /// fills the other positions, in order, with the existing items. Example: items "A;B" and
        /// types [wire, shield, wire] give "A;SH;B".
        /// </summary>
        private static string ExtendNotationForShields(string A_strNotation, List<int> A_listWireTypes, bool A_bSection)
        {
            string result = A_strNotation;
            if (A_listWireTypes.Count > 0)
            {
                string[] notationItems = A_strNotation.Split(new char[] { ';' });
                StringBuilder sbNotation = new StringBuilder();
                // Extension happens only when the composition has more entries than the notation,
                // meaning shield slots are missing; otherwise the input is returned unchanged.
                if (A_listWireTypes.Count > notationItems.Length)
                {
                    long iNotationItemIndex = 0;
                    bool allFieldsPresent = true;
                    for (int i = 0; i < A_listWireTypes.Count; i++)
                    {
                        if (A_listWireTypes[i] == NotationAnalyzer.BrinBlindage)
                        {
                            sbNotation.Append(A_bSection ? "-" : "SH");
                        }
                        else
                        {
                            if (iNotationItemIndex < notationItems.Length)
                            {
                                sbNotation.Append(notationItems[iNotationItemIndex]);
                                iNotationItemIndex += 1;
                            }
                            else
                            {
                                // If the non-shield positions outnumber the available items, the
                                // partly built string is discarded and the original notation is
                                // kept.
                                allFieldsPresent = false;
                                break;
                            }
                        }
                        sbNotation.Append(";");
                    }

                    if (allFieldsPresent)
                        result = sbNotation.ToString().TrimEnd(new char[] { ';' });
                }
            }
            return result;
        }

        private static string ManageNotations(string webNotationFormat, int numberOfItems)
        {
            string returnNotationsList = string.Empty;
            int numberOUsedWires = 0;
            NotationAnalyzer notationAnalyzer = new NotationAnalyzer();
            List<string> listofItems = null;
            // "-" is the separator passed to the decomposition, and numberOfItems is the number of
            // parts expected.
            if (notationAnalyzer.DecomposeNotation(webNotationFormat, "-", true, numberOfItems, ref numberOUsedWires, ref listofItems))
                returnNotationsList = string.Join(";", listofItems);

            return returnNotationsList;
        }
    }
}
