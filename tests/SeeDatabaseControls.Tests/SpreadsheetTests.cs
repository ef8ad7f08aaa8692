/*
 * Round-trips a small two-column DataSet through the spreadsheet formats the data layer reads and
 * writes: Excel 2003 XML through SeeDbQueries, CSV through CsvFileReader, and a hand-built .xlsx
 * read through ExcelDataReader. A TestDb is opened only to get a fresh temporary folder that is
 * deleted afterwards; the database in it is not used. The sample text holds XML metacharacters,
 * and in one test a line break, so the checks cover escaping and quoting as well as plain text.
 */
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Text;
using SeeTypeDbUtilities;
using Xunit;

namespace SeeDatabaseControls.Tests
{
    public class SpreadsheetTests
    {
        /// <summary>
        /// Builds the shared input: a table named "Types" whose column names are property ID
        /// strings and whose first row's second cell contains "&lt;", "&gt;" and "&amp;", which
        /// must be escaped in XML.
        /// </summary>
        static DataSet Sample()
        {
            var table = new DataTable("Types");
            table.Columns.Add("160040");
            table.Columns.Add("12000005");
            table.Rows.Add("R-100", "Relay <24V> & co");
            table.Rows.Add("C-3G15", "Cable");
            var set = new DataSet();
            set.Tables.Add(table);
            return set;
        }

        [Fact]
        public void Excel2003XmlExportAndImport()
        {
            using (var db = new TestDb())
            {
                string file = Path.Combine(db.Folder, "types.xml");
                // SeeDbQueries is built with an empty path; the spreadsheet calls here take their
                // file path as an argument.
                var queries = new SeeDbQueries("");
                queries.ExportXmlSpreadsheetFile(file, Sample(), false);
                // On import, the sheet name comes back as the table name and the header row as
                // column captions, so the header is not counted among the two data rows.
                DataSet back = queries.ImportXmlSpreadsheetFile(file);
                DataTable t = back.Tables[0];
                Assert.Equal("Types", t.TableName);
                Assert.Equal("160040", t.Columns[0].Caption);
                Assert.Equal("R-100", t.Rows[0][0]);
                // The value must read back exactly, with "<", ">" and "&" restored.
                Assert.Equal("Relay <24V> & co", t.Rows[0][1]);
                Assert.Equal(2, t.Rows.Count);
            }
        }

        [Fact]
        public void CsvExportAndImport()
        {
            using (var db = new TestDb())
            {
                string file = Path.Combine(db.Folder, "types.csv");
                CsvFileReader.ExportCsvSpreadsheetFile(file, Sample());
                DataTable t = CsvFileReader.ImportCsvSpreadsheetFile(file).Tables[0];
                // CSV keeps no sheet name, so only the column names, read from the header line in
                // their written order, and the cell values are compared.
                Assert.Equal(new[] { "160040", "12000005" }, new[] { t.Columns[0].ColumnName, t.Columns[1].ColumnName });
                Assert.Equal("Relay <24V> & co", t.Rows[0][1]);
                Assert.Equal("C-3G15", t.Rows[1][0]);
            }
        }

        [Fact]
        public void CsvValueWithLineBreakStaysInItsRow()
        {
            using (var db = new TestDb())
            {
                string file = Path.Combine(db.Folder, "types.csv");
                DataSet set = Sample();
                // A bare "\n" inside a cell must be quoted on export so the reader keeps it within
                // one field; the row count of two shows no extra row was split off.
                set.Tables[0].Rows[0][1] = "Relay\nsecond line";
                CsvFileReader.ExportCsvSpreadsheetFile(file, set);
                DataTable t = CsvFileReader.ImportCsvSpreadsheetFile(file).Tables[0];
                Assert.Equal(2, t.Rows.Count);
                // The line break is expected back as Environment.NewLine, not as the bare "\n"
                // that was written.
                Assert.Equal("Relay" + System.Environment.NewLine + "second line", t.Rows[0][1]);
                Assert.Equal("C-3G15", t.Rows[1][0]);
            }
        }

        [Fact]
        public void Excel2003XmlSheetNameWithAmpersandReadsBack()
        {
            using (var db = new TestDb())
            {
                string file = Path.Combine(db.Folder, "types.xml");
                DataSet set = Sample();
                // An "&" in a sheet name ends up in an XML attribute, so it must be escaped on
                // export and unescaped on import.
                set.Tables[0].TableName = "Relays & Co";
                var queries = new SeeDbQueries("");
                queries.ExportXmlSpreadsheetFile(file, set, false);
                Assert.Equal("Relays & Co", queries.ImportXmlSpreadsheetFile(file).Tables[0].TableName);
            }
        }

        /// <summary>Excel skips empty cells with ss:Index, in the title row too.</summary>
        [Fact]
        public void Excel2003XmlTitleAfterSkippedCellStaysAboveItsValues()
        {
            using (var db = new TestDb())
            {
                string file = Path.Combine(db.Folder, "types.xml");
                // The file is written by hand as Excel writes it: in each row the second cell
                // carries ss:Index="3", which leaves column B empty and places the cell in column
                // C. The title row skips in the same way, so the reader must apply ss:Index there
                // too, or "12000005" would sit above the wrong column.
                File.WriteAllText(file, "<?xml version=\"1.0\"?><Workbook xmlns=\"urn:schemas-microsoft-com:office:spreadsheet\" xmlns:ss=\"urn:schemas-microsoft-com:office:spreadsheet\"><Worksheet ss:Name=\"Types\"><Table>"
                    + "<Row><Cell><Data ss:Type=\"String\">160040</Data></Cell><Cell ss:Index=\"3\"><Data ss:Type=\"String\">12000005</Data></Cell></Row>"
                    + "<Row><Cell><Data ss:Type=\"String\">R-100</Data></Cell><Cell ss:Index=\"3\"><Data ss:Type=\"String\">Relay</Data></Cell></Row>"
                    + "</Table></Worksheet></Workbook>");
                DataTable t = new SeeDbQueries("").ImportXmlSpreadsheetFile(file).Tables[0];
                // Values are read by column name, so the checks pass only if each title and its
                // value land at the same column index.
                Assert.Equal("R-100", t.Rows[0]["160040"]);
                Assert.Equal("Relay", t.Rows[0]["12000005"]);
            }
        }

        /// <summary>A one-sheet .xlsx written by hand (inline strings), read through ExcelDataReader.</summary>
        [Fact]
        public void XlsxImportThroughExcelDataReader()
        {
            using (var db = new TestDb())
            {
                string file = Path.Combine(db.Folder, "types.xlsx");
                // A minimal .xlsx package is assembled entry by entry: the content types, the
                // package relationship to the workbook, a workbook with one sheet named "Types",
                // its relationship to the sheet part, and the sheet itself.
                using (var zip = ZipFile.Open(file, ZipArchiveMode.Create))
                {
                    void Put(string name, string xml)
                    {
                        // Each entry is written as UTF-8 without a byte order mark. The writer is
                        // disposed at once so the entry's stream is closed before the next entry
                        // is created, because ZipArchive in Create mode allows only one entry open
                        // at a time.
                        using (var w = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false))) w.Write(xml);
                    }
                    Put("[Content_Types].xml", "<?xml version=\"1.0\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/><Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>");
                    Put("_rels/.rels", "<?xml version=\"1.0\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
                    Put("xl/workbook.xml", "<?xml version=\"1.0\"?><workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"><sheets><sheet name=\"Types\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>");
                    Put("xl/_rels/workbook.xml.rels", "<?xml version=\"1.0\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>");
                    // The text cells are inline strings, so no shared-strings part is needed; B2
                    // has no type attribute and holds the number 17.5.
                    Put("xl/worksheets/sheet1.xml", "<?xml version=\"1.0\"?><worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>"
                        + "<row r=\"1\"><c r=\"A1\" t=\"inlineStr\"><is><t>160040</t></is></c><c r=\"B1\" t=\"inlineStr\"><is><t>12000040</t></is></c></row>"
                        + "<row r=\"2\"><c r=\"A2\" t=\"inlineStr\"><is><t>T-1</t></is></c><c r=\"B2\"><v>17.5</v></c></row>"
                        + "</sheetData></worksheet>");
                }
                // The zip has been disposed by this point, so its central directory is written and
                // the file is complete when the reader opens it.
                DataTable t = new SeeDbQueries("").ImportXlsSpreadsheetFile(file).Tables[0];
                // The sheet name from workbook.xml becomes the table name, and the first row
                // supplies the column names.
                Assert.Equal("Types", t.TableName);
                Assert.Equal("12000040", t.Columns[1].ColumnName);
                Assert.Equal("T-1", t.Rows[0][0]);
                // The numeric cell may come back as a number rather than as text, so it is
                // converted before it is compared.
                Assert.Equal(17.5, System.Convert.ToDouble(t.Rows[0][1]));
            }
        }
    }
}
