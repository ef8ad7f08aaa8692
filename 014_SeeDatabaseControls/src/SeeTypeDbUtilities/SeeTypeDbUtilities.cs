/*
 * Moves tabular data between CSV text and ADO.NET DataSets, and keeps a string-keyed property bag
 * for equipment records. CsvFileWriter quotes fields where needed. CsvFileReader parses them back,
 * joining physical lines while a quoted field is open, so its writer's files read back field for
 * field. Both work on a CsvRow, a list of field values that also carries the raw line text. Import
 * takes the first record as column names; export writes a caption header before each table's rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

namespace SeeTypeDbUtilities
{
    /// <summary>
    /// LineText holds the text last written or read for this record, including any joined
    /// continuation lines.
    /// </summary>
    public class CsvRow : List<string>
    {
        public string LineText { get; set; }
    }

    /// <summary>
    /// Writes one CSV record per row; commas, double quotes and line breaks trigger quoting, so a
    /// value with a line break stays inside one quoted field.
    /// </summary>
    public class CsvFileWriter : StreamWriter
    {
        public CsvFileWriter(Stream stream) : base(stream)
        {
        }

        public CsvFileWriter(string filename) : base(filename)
        {
        }

        /// <summary>
        /// For example, the fields a"b and c give the line "a""b",c. No value may be null, because
        /// IndexOfAny is called on each one.
        /// </summary>
        public void WriteRow(CsvRow row)
        {
            StringBuilder builder = new StringBuilder();
            bool firstColumn = true;
            foreach (string value in row)
            {
                // Add separator if this isn't the first value
                if (!firstColumn)
                    builder.Append(',');
                // Implement special handling for values that contain comma, quote or line break,
                // and for the empty value of a single-column row, which would give a blank line
                // Enclose in quotes and double up any double quotes
                if (value.IndexOfAny(new char[] { '"', ',', '\r', '\n' }) != -1 || (value.Length == 0 && row.Count == 1))
                    builder.AppendFormat("\"{0}\"", value.Replace("\"", "\"\""));
                else
                    builder.Append(value);
                firstColumn = false;
            }
            row.LineText = builder.ToString();
            WriteLine(row.LineText);
        }
    }

    // Class to implement a reasonably robust reader for CSV files
    // Handles quoted string fields with embedded commas and double quote characters
    // Will successfully read the files created by the preceding output file writer class
    public class CsvFileReader : StreamReader
    {
        public CsvFileReader(Stream stream) : base(stream)
        {
        }

        public CsvFileReader(string filename) : base(filename)
        {
        }

        /// <summary>
        /// Fills the given row in place: existing entries are overwritten, new ones appended and
        /// leftovers removed, so one CsvRow can serve a whole file. It returns false at end of file
        /// and also at an empty line, which is why the writer quotes an empty single field.
        /// </summary>
        public bool ReadRow(CsvRow row)
        {
            row.LineText = ReadLine();
            if (String.IsNullOrEmpty(row.LineText))
                return false;

            int pos = 0;
            int rows = 0;

            // Each pass reads one field from pos and leaves pos just past its comma, so a line
            // ending in a comma yields no trailing empty field.
            while (pos < row.LineText.Length)
            {
                string value;

                // Special handling for quoted field
                if (row.LineText[pos] == '"')
                {
                    // Skip initial quote
                    pos++;

                    // Parse quoted value
                    int start = pos;
                    // When the text runs out inside quotes, the next line is appended, so a quoted
                    // value can span lines. Trace for "a""b",c: the quote at index 2 is followed
                    // by another, so reading goes on; the quote at index 5 is followed by a comma,
                    // so the value is a""b, which is reduced to a"b.
                    while (pos < row.LineText.Length || AppendNextLine(row))
                    {
                        // Test for quote character
                        if (row.LineText[pos] == '"')
                        {
                            // Found one
                            pos++;

                            // If two quotes together, keep one
                            // Otherwise, indicates end of value
                            if (pos >= row.LineText.Length || row.LineText[pos] != '"')
                            {
                                // Steps back onto the closing quote so the Substring below leaves
                                // it out.
                                pos--;
                                break;
                            }
                        }
                        pos++;
                    }
                    // An unclosed quote runs the value to the end of the file instead of failing.
                    value = row.LineText.Substring(start, pos - start);
                    value = value.Replace("\"\"", "\"");
                }
                else
                {
                    // Parse unquoted value
                    int start = pos;
                    while (pos < row.LineText.Length && row.LineText[pos] != ',')
                        pos++;
                    value = row.LineText.Substring(start, pos - start);
                }

                // Add field to list
                if (rows < row.Count)
                    row[rows] = value;
                else
                    row.Add(value);
                rows++;

                // Eat up to and including next comma
                while (pos < row.LineText.Length && row.LineText[pos] != ',')
                    pos++;
                // Any text between a closing quote and the comma has been skipped and is lost;
                // stepping over the comma starts the next field.
                if (pos < row.LineText.Length)
                    pos++;
            }
            // Delete any unused items
            while (row.Count > rows)
                row.RemoveAt(rows);

            // Return true if any columns read
            return (row.Count > 0);
        }

        /// <summary>
        /// Joins with Environment.NewLine, so a quoted line break comes back as the platform
        /// newline whatever the file used.
        /// </summary>
        private bool AppendNextLine(CsvRow row)
        {
            string next = ReadLine();
            if (next == null)
                return false;
            row.LineText += Environment.NewLine + next;
            return true;
        }

        /// <summary>
        /// Reads the file into one table of string columns. The first record names the columns, so
        /// a repeated name makes Columns.Add throw. Later records fill the columns by position: a
        /// record with more fields than the header raises an exception, and one with fewer leaves
        /// the remaining columns null. Reading stops at the first empty line.
        /// </summary>
        public static DataSet ImportCsvSpreadsheetFile(string fileName)
        {
            var result = new DataSet();
            using (CsvFileReader reader = new CsvFileReader(fileName))
            {
                DataTable table = new DataTable();
                result.Tables.Add(table);
                CsvRow row = new CsvRow();
                int rowsCount = 0;
                while (reader.ReadRow(row))
                {
                    if(rowsCount == 0)
                    {
                        foreach (string s in row)
                        {
                            table.Columns.Add(s);
                        }                        
                    }
                    else
                    {
                        var dataRow = table.NewRow();
                        {
                            int index = 0;
                            foreach (string s in row)
                            {
                                dataRow[index++] = s;
                            }
                            table.Rows.Add(dataRow);
                        }
                    }
                    rowsCount++;
                }
            }
            return result;
        }

        /// <summary>
        /// Replaces any existing file, then writes each table's column captions followed by its
        /// rows, with each value converted by ToString, so DBNull becomes an empty field. Several
        /// tables go one after another into the same file, and importing such a file would read the
        /// later headers as data.
        /// </summary>
        public static void ExportCsvSpreadsheetFile(string fileName, DataSet dataSet)
        {
            File.Delete(fileName);
            using (CsvFileWriter cw = new CsvFileWriter(fileName))
            {
                foreach(DataTable table in dataSet.Tables)
                {
                    CsvRow row = new CsvRow();
                    foreach(DataColumn column in table.Columns)
                    {
                        row.Add(column.Caption);
                    }
                    cw.WriteRow(row);
                    for (int index = 0; index < table.Rows.Count; index++)
                    {
                        DataRow dataRow = table.Rows[index];
                        CsvRow valuesRow = new CsvRow();
                        foreach (DataColumn column in table.Columns)
                        {
                            valuesRow.Add(dataRow[column.ColumnName].ToString());
                        }
                        cw.WriteRow(valuesRow);
                    }
                }
            }
        }
    }

    #region Device properties

    /// <summary>
    /// Property bag keyed by string: reading a missing key gives "", writing adds or overwrites,
    /// and deleting a missing key does nothing.
    /// </summary>
    public class SeeDbEquipment
    {
        /// <summary>
        /// Returns the internal dictionary itself, so changes made through it are seen by the
        /// methods below.
        /// </summary>
        public Dictionary<string, string> MapOfProperties
        {
            get
            {
                return mapOfProperties;
            }
        }
        protected Dictionary<string, string> mapOfProperties = new Dictionary<string, string>();
        public SeeDbEquipment()
        {

        }

        /// <summary>
        /// An absent key and a key stored with an empty value both give ""; IsPropertyAdded tells
        /// the two apart.
        /// </summary>
        public string GetProperty(string key)
        {
            if(mapOfProperties.ContainsKey(key))
            {
                return mapOfProperties[key];
            }
            return "";
        }

        public void SetProperty(string key, string value)
        {
            if (mapOfProperties.ContainsKey(key))
            {
                mapOfProperties[key] = value;
                return;
            }
            mapOfProperties.Add(key, value);
        }

        public bool IsPropertyAdded(string key)
        {
            if (mapOfProperties.ContainsKey(key))
            {
                return true;
            }
            return false;
        }

        public void DeleteProperty(string key)
        {
            if (mapOfProperties.ContainsKey(key))
            {
                mapOfProperties.Remove(key);
            }
        }

        /// <summary>
        /// The property methods take string keys, so one of these values must be converted before
        /// use there; ToString, for example, gives the member name.
        /// </summary>
        public enum DevicePropertyIds
        {
            Partnumber = 1000,
            EANnumber = 1001,
            StockNumber = 1002,
            OrderNumber = 1003,
            Description = 1004,
            DescriptionEN = 1005,
            DescriptionDE = 1006,
            DescriptionFR = 1007,
            DescriptionES = 1008,
            DescriptionIT = 1009,
            DescriptionPL = 1010,
            DescriptionCN = 1011,
            DescriptionNL = 1012,
            DescriptionDK = 1013,
            DescriptionTR = 1014,
            Manufacturer = 1015,
            Series = 1016,
            Family = 1017,
            Class = 1018,
            Prefix = 1019,
            Category = 1020,
            Accessory = 1021,
            Obsolete = 1022,
            Price = 1023,
            UnitPrice = 1024,
            NumberPerPackage = 1025,
            Hyperlink = 1026,
            Picture = 1027,
            Date = 1028,
            CreatedDate = 1029,
            ModifiedDate = 1030,

            Poles = 1100,
            NumberOfPoles = 1101,
            NumberOfProtectedPoles = 1102,
            RatedCurrent = 1103,
            RatedVoltage = 1104,
            RatedPower = 1105,
            PowerDissipation = 1106,
            BreakingCapacity = 1107,
            TimeCurrentTripping = 1108,
            Actuator = 1109,
            ResidualCurrentProtection = 1110,
            ResidualCurrentProtectionClass = 1111,
            ResidualCurrentProtectionSensitivity = 1112,
            ResidualCurrentProtectionTimeLag = 1113,
            Frequency = 1114,
            ProtectionType = 1115,
            NumberOfConnections = 1116,
            PowerLossPerPole = 1117,
            NumberOfAuxiliaryContactsNO = 1118,
            NumberOfAuxiliaryContactsNC = 1119,
            Pinnumbers = 1120,
            SymbolId = 1121,
            Symbol = 1122,

            NumberOfCableCores = 1123,
            CableType = 1124,
            CableCores = 1125,
            CableCoresColors = 1126,
            CableCoresCrossSections = 1127,
            EarthingConductorIdentification = 1128,
            NumberOfShieldings = 1129,
            EarthNotation = 1130,
            BendRadius = 1131,
            OuterDiameter = 1132,
            InnerDiameter = 1133,

            PLCType = 1134,
            NumberOfPLCInputs = 1135,
            NumberOfPLCOutputs = 1136,

            Width = 1200,
            Height = 1201,
            Depth = 1202,
            Length = 1203,
            Weight = 1204,
            Material = 1205,
            Colour = 1206,
            MountingMethod = 1207,
            MechanicalModel = 1208,
        }
    }

    #endregion
}
