/*
 * Wraps OLE DB access to a database file and converts Excel sheets to and from DataSets with one
 * table per sheet. The file path is fixed at construction. A caller opens a connection with
 * OpenDbConnection, passes it to the protected query and command helpers, and releases it with
 * CloseDbConnection. The three importers read SpreadsheetML XML, use the OLE DB Excel driver, or
 * use the Excel reader library. ExportXmlSpreadsheetFile writes SpreadsheetML using the header and
 * style helpers. Most failures show a MessageBox and return null or false instead of throwing; the
 * provider-based importer rethrows with the sheet and file names added.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;


namespace SeeTypeDbUtilities
{
	/// <summary>
	/// Holds one database path and the import and export helpers; the id fields below decide which
	/// imported XML columns keep their raw text.
	/// </summary>
	public class SeeDbQueries
	{
		/// <summary>
		/// Read-only view of the path given to the constructor; every connection opened by this
		/// instance points at it.
		/// </summary>
		public string DbPath { get { return dbPath; } }
		protected string dbPath = "";
        // Used to make a row fail in the XML export
        protected string markRowAsFailedId = "$FAILED$";

        // ZENSADEX ELRABEX and Ixneria and LANDANIA Specific Ids
        readonly int userIdStart = 13400000;
        /// <summary>
        /// Upper bound of the id range; the check in the XML import excludes userIdStart itself and
        /// includes this value.
        /// </summary>
        readonly int userIdEnd = 13499999;
        /// <summary>
        /// A header cell whose integer value equals this, priceId, or falls in the user id range
        /// marks its column as text, so ReplaceFloatingPoint is not applied to it.
        /// </summary>
        readonly int weightId = 12000070;
        readonly int priceId = 12000150;

        /// <summary>
        /// Stores the path only; nothing is opened or checked until a connection is requested.
        /// </summary>
        public SeeDbQueries(string _dbPath)
		{
			dbPath = _dbPath;
		}

		/// <summary>
		/// Builds the connection string from the process bitness and the read-only flag, then opens
		/// it; on failure it shows the message and still returns the unopened connection, or null
		/// if the constructor itself threw, so callers must check State before use.
		/// </summary>
		protected OleDbConnection OpenConnection(bool readOnly)
		{
			string dbConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0";

            // Is this a 64 bit application -> then we need the Jet.ACE code
            if (IntPtr.Size > 4)
            {
                // A pointer wider than 4 bytes means a 64-bit process, where the 32-bit Jet
                // provider cannot load, so the ACE provider is used instead.
                dbConnectionString = "Provider=Microsoft.ACE.OLEDB.12.0";
            }

            OleDbConnection connection = null;
			try
			{
                if (readOnly)
                {
                    // Mode=Read asks the provider for a read-only open, so a read-only connection
                    // cannot be used with ExecuteOleDbCommand to change data.
                    connection = new OleDbConnection(dbConnectionString + ";Mode=Read;Data Source=" + dbPath);
                }
                else
                {
                    connection = new OleDbConnection(dbConnectionString + ";Data Source=" + dbPath);
                }

				connection.Open();
			}
			catch (SystemException ex)
			{
				MessageBox.Show(ex.Message);
			}
			return connection;
		}

		/// <summary>
		/// Closes and disposes a connection the caller owns; a null argument throws, so only pass
		/// what OpenConnection returned after checking it.
		/// </summary>
		protected void CloseConnection(OleDbConnection connection)
		{
			connection.Close();
			connection.Dispose();
		}


		/// <summary>
		/// Runs a query and copies all result rows into a single new table in a fresh DataSet. If
		/// ExecuteReader throws, the result is null; if loading fails afterwards, an empty DataSet
		/// with no table is returned. In both cases a message box is shown.
		/// </summary>
		protected DataSet GetDataSetByQuery(string sqlQuery, OleDbConnection connection)
		{
			DataSet dataSet = null;
			try
			{
				OleDbCommand command = new OleDbCommand(sqlQuery, connection);
				OleDbDataReader reader = command.ExecuteReader();
				dataSet = new DataSet();
				DataTable dataSetTable = new DataTable();
				// Load reads the reader to its end, so the reader can be closed right after
				// without losing rows.
				dataSetTable.Load(reader);
				dataSet.Tables.Add(dataSetTable);
				reader.Close();
				reader.Dispose();
			}
			catch (SystemException ex)
			{
				MessageBox.Show(ex.Message);
			}
			return dataSet;
		}
        /// <summary>
        /// Runs one non-query statement in its own transaction and returns true only after the
        /// commit succeeds. Any exception rolls back, shows the message and returns false, so
        /// partial changes from that statement are not kept.
        /// </summary>
        protected bool ExecuteOleDbCommand(string sqlQuery, OleDbConnection connection)
        {
            bool bResult = false;
            OleDbTransaction transaction = null;
            try
            {
                OleDbCommand command = new OleDbCommand();
                // BeginTransaction needs an open connection; passing a closed one throws here,
                // which takes the rollback path with transaction still null.
                transaction = connection.BeginTransaction();

                command.Connection = connection;
                command.Transaction = transaction;
                command.CommandText = sqlQuery;
                command.ExecuteNonQuery();
                if (transaction != null)
                {
                    transaction.Commit();
                }
                bResult = true;
            }
            catch(Exception ex)
            {
                if (transaction != null)
                {
                    transaction.Rollback();
                }
                MessageBox.Show(ex.Message);
                bResult = false;
            }            
            return bResult;
        }


		/// <summary>
		/// Formats day and month without leading zeros; for example day 5 of month 3 gives "5-3-"
		/// followed by the four-digit year.
		/// </summary>
		static public string ConvertDateToString(DateTime date)
		{
			return date.ToString("d-M-yyyy");
		}
		/// <summary>
		/// Doubles single quotes so a value can sit inside a quoted SQL literal, e.g. it's becomes
		/// it''s; other characters pass unchanged.
		/// </summary>
		static public string SqlCharactorMapping(string value)
		{
			return value.Replace("'", "''");
		}

		/// <summary>
		/// Strips the nine characters \ / : * ? " &lt; &gt; | from the input, e.g. "A/B:C" becomes
		/// "ABC"; the export uses it for sheet names.
		/// </summary>
		static public string RemoveInvalidFileCharectors(string input)
		{
			System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"[\\/:*?""<>|]");
			return regex.Replace(input, "");
		}
        // Check to see the database is a type database.
		public bool IsEquipmentDatabase(OleDbConnection connection)
        {
            // The count is never read; the statement only has to run without error, which it does
            // only when a table named Types exists.
            string sqlPacksType = "SELECT COUNT(*) FROM Types";
            bool bTypesOk = false;
            try
            {
                OleDbCommand commandTypes = new OleDbCommand();
                commandTypes.Connection = connection;
                commandTypes.CommandText = sqlPacksType;
                // ExecuteNonQuery is used purely to execute the statement; any exception,
                // including a closed or null connection, is caught below and reported as false.
                commandTypes.ExecuteNonQuery();
                bTypesOk = true;
            }
            catch
            {
                bTypesOk = false;
            }

            return bTypesOk;
        }

        // Open and Close Database Connection 
        public OleDbConnection OpenDbConnection(bool readOnly)
        {
            // Public entry for the protected opener; the result carries the same null or unopened
            // cases as OpenConnection.
            return OpenConnection(readOnly);
        }

        public void CloseDbConnection(OleDbConnection connection)
        {
            CloseConnection(connection);
        }

        // Support for Excel XML Spreadsheet

        static protected string ExcelHeader()
        {
            // Opens the Workbook element and writes document and workbook properties; the Workbook
            // tag stays open, so ExportXmlSpreadsheetFile must append the closing tag after all
            // worksheets.
            StringBuilder header = new StringBuilder();

            header.Append("<?xml version=\"1.0\"?>\n");
            header.Append("<?mso-application progid=\"Excel.Sheet\"?>\n");
            header.Append("<Workbook xmlns=\"urn:schemas-microsoft-com:office:spreadsheet\" ");
            header.Append("xmlns:o=\"urn:schemas-microsoft-com:office:office\" ");
            header.Append("xmlns:x=\"urn:schemas-microsoft-com:office:excel\" ");
            header.Append("xmlns:ss=\"urn:schemas-microsoft-com:office:spreadsheet\" ");
            header.Append("xmlns:html=\"http://www.w3.org/TR/REC-html40\">\n");
            header.Append("<DocumentProperties xmlns=\"urn:schemas-microsoft-com:office:office\">");
            header.Append("<Author></Author>\n");
            header.Append("<Title>SEE Products</Title>\n");
            header.Append("<Subject>Untitled</Subject>\n");
            header.Append("<Company>ZENSADEX + ELRABEX</Company>\n");
            header.Append("<HyperlinkBase>http://www.zensadex-elrabex.com</HyperlinkBase>\n");
            header.Append("</DocumentProperties>");
            header.Append("<ExcelWorkbook xmlns=\"urn:schemas-microsoft-com:office:excel\">\n");
            header.Append("<ProtectStructure>False</ProtectStructure>\n");
            header.Append("<ProtectWindows>False</ProtectWindows>\n");
            header.Append("</ExcelWorkbook>\n");
            return header.ToString();
        }

        static protected string ExcelStyles()
        {
            // Defines the style ids used by the export: s24 bold for the column header row, s25
            // italic for the optional second header, s28 solid yellow fill for failed rows. s26
            // right alignment and s27 hyperlink are defined here but not referenced in this class.
            StringBuilder styles = new StringBuilder();
            styles.Append("<Styles>\n");
            styles.Append("<Style ss:ID=\"s24\">\n");
            styles.Append("<Font ss:Bold=\"1\"/>\n");
            styles.Append("</Style>\n");
            styles.Append("<Style ss:ID=\"s25\">\n");
            styles.Append("<Font ss:Italic=\"1\"/>\n");
            styles.Append("</Style>\n");
            styles.Append("<Style ss:ID=\"s26\">\n");
            styles.Append("<Alignment ss:Horizontal=\"Right\"/>\n");
            styles.Append("</Style>\n");
            styles.Append("<Style ss:ID=\"s27\" ss:Name=\"Hyperlink\">\n");
            styles.Append("<Font ss:Color=\"#0000FF\" ss:Underline=\"Single\"/>\n");
            styles.Append("</Style>\n");
            styles.Append("<Style ss:ID=\"s28\">\n");
            styles.Append("<Interior ss:Color=\"#FFFF00\" ss:Pattern=\"Solid\"/>\n");
            styles.Append("</Style>\n");

            styles.Append("</Styles>\n");
            return styles.ToString();
        }

        static protected string ExcelWorkSheetOptions()
        {
            StringBuilder workSheetOptions = new StringBuilder();
            // Appended after each Table and before the Worksheet closes; Selected marks the sheet
            // as selected when the workbook opens.
            workSheetOptions.Append("\n<WorksheetOptions xmlns=\"urn:schemas-microsoft-com:office:excel\">\n" +
                "<Selected/>\n </WorksheetOptions>\n");
            return workSheetOptions.ToString();
        }

        public DataSet ImportXmlSpreadsheetFile(string fileName)
        {
            // Setting XmlResolver to null stops the reader from fetching external DTDs or entities
            // while parsing the file.
            XmlTextReader reader = new XmlTextReader(fileName);
            reader.XmlResolver = null;
            return ImportXmlSpreadsheetFile(reader);
        }

        ///////////////////////////////////
        // Import of the XML Spreadsheet
        public DataSet ImportXmlSpreadsheetFile(XmlTextReader reader)
        {
            // Walks the XML with flags for being inside a Table, Row and Cell. The first Row of
            // each table supplies the column names, and each later Row becomes a DataRow. Cell
            // positions follow the ss:Index attribute when present and otherwise advance by one.
            // Columns whose header is one of the configured ids keep raw text, and all other
            // values pass through ReplaceFloatingPoint. Every column is typed as string.
            DataSet resultDataSet = new DataSet();

            reader.WhitespaceHandling = WhitespaceHandling.None;

            DataTable currentTable = null;
            DataRow currentRow = null;
            bool bExcelTable = false;
            bool bExcelRow = false;
            bool bExcelCell = false;
            int nColIdx = 0;
            int colStart = 0;
            // Starts at -1 so the first Row element raises it to 0, the header row; data rows are
            // 1 and up.
            int nRowIdx = -1;
            string indexValueStr = "";
            string dataStr = "";
            int parseValue = 0;

            // Holds 1-based column positions, the header's colStart and the data row's nColIdx
            // after increment, whose values must not be reformatted.
            HashSet<int> hashStringColumns = new HashSet<int>();
            reader.MoveToContent();
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name.Equals("Worksheet", StringComparison.OrdinalIgnoreCase))
                    {
                        // Each Worksheet becomes a new table named by its ss:Name attribute; all
                        // per-table state is reset so columns and string markers do not leak
                        // between sheets.
                        currentTable = new DataTable(reader.GetAttribute("ss:Name"));
                        resultDataSet.Tables.Add(currentTable);
                        bExcelTable = false;
                        bExcelRow = false;
                        bExcelCell = false;
                        nColIdx = 0;
                        colStart = 0;
                        nRowIdx = -1;
                        hashStringColumns.Clear();
                    }
                    else if (reader.Name.Equals("Table", StringComparison.OrdinalIgnoreCase))
                    {
                        bExcelTable = true;
                        bExcelRow = false;
                        bExcelCell = false;
                        nColIdx = 0;
                        colStart = 0;
                        nRowIdx = -1;
                        hashStringColumns.Clear();
                    }
                    else if (bExcelTable)
                    {
                        if (reader.Name.Equals("Row", StringComparison.OrdinalIgnoreCase))
                        {
                            // The DataRow is created before nRowIdx is incremented, so no row is
                            // added for the header: at the header Row nRowIdx is still -1. The
                            // second Row sees 0 and gets the first DataRow.
                            if (currentTable != null && nRowIdx >= 0)
                            {
                                currentRow = currentTable.NewRow();
                                currentTable.Rows.Add(currentRow);
                            }
                            bExcelRow = true;
                            bExcelCell = false;
                            nColIdx = 0;
                            colStart = 0;
                            nRowIdx++;
                            if (nRowIdx == 0)
                            {
                                // We need to reset the string column check
                                // as this is the first row.
                                hashStringColumns.Clear();
                            }
                        }
                        else if (bExcelRow)
                        {
                            if (reader.Name.Equals("Cell", StringComparison.OrdinalIgnoreCase))
                            {
                                bExcelCell = true;
                                if (nRowIdx == 0)
                                {
                                    indexValueStr = reader.GetAttribute("ss:Index");
                                    if (!string.IsNullOrEmpty(indexValueStr) && int.TryParse(indexValueStr, out parseValue))
                                    {
                                        // ss:Index is 1-based; storing Index-1 and then
                                        // incrementing gives colStart the 1-based position of this
                                        // header cell, whether it was given explicitly or followed
                                        // the previous cell.
                                        colStart = parseValue - 1;
                                    }
                                    colStart++;
                                    if (currentTable != null)
                                    {
                                        // Pads with placeholder string columns so the header name
                                        // added for this cell lands at 0-based index colStart-1;
                                        // e.g. ss:Index="4" as the first cell adds Column0 to
                                        // Column2 and the name becomes column 3.
                                        for (int colIndex = currentTable.Columns.Count; colIndex < colStart - 1; colIndex++)
                                        {
                                            currentTable.Columns.Add("Column" + colIndex.ToString(), typeof(string));
                                        }
                                    }
                                }
                                else if (nRowIdx > 0)
                                {
                                    indexValueStr = reader.GetAttribute("ss:Index");
                                    if (!string.IsNullOrEmpty(indexValueStr) && int.TryParse(indexValueStr, out parseValue))
                                    {
                                        // Same 1-based to 0-based conversion as in the header row,
                                        // but for the data cursor.
                                        nColIdx = parseValue - 1;
                                    }
                                    // A data cell past the header columns creates them on demand;
                                    // e.g. ss:Index="3" with one column adds Column1 and Column2,
                                    // so the value lands in column 2.
                                    if (currentTable != null && nColIdx >= currentTable.Columns.Count)
                                    {
                                        // We need to use add a column
                                        for (int colIndex = currentTable.Columns.Count; colIndex < nColIdx; colIndex++)
                                        {
                                            currentTable.Columns.Add("Column" + colIndex.ToString(), typeof(string));
                                        }
                                        currentTable.Columns.Add("Column" + nColIdx.ToString(), typeof(string));
                                    }
                                    // After this increment nColIdx is 1-based, matching the
                                    // positions stored in hashStringColumns; the Data branch
                                    // subtracts one to address the column.
                                    nColIdx++;
                                }
                            }
                            else if (bExcelCell && reader.Name.Equals("Data", StringComparison.OrdinalIgnoreCase))
                            {
                                if (nRowIdx == 0)
                                {
									if (currentTable != null)
									{
										// ReadElementContentAsString consumes the Data element and
										// returns its text, possibly empty.
										// DataColumnCollection.Add throws on a duplicate name, and
										// that exception is not caught in this method.
										dataStr = reader.ReadElementContentAsString();
										if (dataStr != null)
										{
											currentTable.Columns.Add(dataStr, typeof(string));
											// Now we need to see if the column has to be converted to a string
											try
											{
												// Only header texts that parse as an integer can
												// mark a text column; anything else throws here and
												// the column keeps the floating-point rewrite.
												int primaryId = Convert.ToInt32(dataStr);
												// Example: a header equal to weightId or priceId, or
												// any value from userIdStart+1 up to userIdEnd,
												// makes that column keep its raw text.
												if (weightId == primaryId || priceId == primaryId || (userIdStart < primaryId && primaryId <= userIdEnd))
												{
													// This column is a string column
													hashStringColumns.Add(colStart);
												}
											}
											catch(Exception)
											{
												// Not valid column title 
											}
										}
									}
                                }
                                else if (nRowIdx > 0)
                                {
                                    // Converts the 1-based cursor back to a 0-based column index;
                                    // values outside the table's columns are skipped without
                                    // reading.
                                    parseValue = nColIdx - 1;
                                    if (currentRow != null && parseValue >= 0 && parseValue < currentTable.Columns.Count)
                                    {
                                        dataStr = reader.ReadElementContentAsString();
                                        if (dataStr != null)
                                        {
                                            if (hashStringColumns.Contains(nColIdx))
                                            {
                                                // String  column read only
                                                currentRow[parseValue] = dataStr; 
                                            }
                                            else
                                            {
                                                // Non-text columns get a single decimal comma turned
                                                // into a point, e.g. "12,5" becomes "12.5".
                                                currentRow[parseValue] = ReplaceFloatingPoint(dataStr);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            reader.Close();
            return resultDataSet;
        }

        ///////////////////////////////////
        // Import of the XLS spreadsheet by file provider
        public DataSet ImportXlsSpreadsheetFileByProvider(string fileName)
        {
            // Opens and closes the file once to check it can be opened for reading; if that fails,
            // the error is shown and null is returned before any provider is used.
            FileStream file = null;
            try
            {
                file = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.Read, FileShare.Read);
            }
            catch (Exception err)
            {
                MessageBox.Show("Failed to create file with the following error: " + err.Message);
                return null;
            }
            // Close the file value.
            file.Close();

            // .xls and other extensions go through Jet with Excel 8.0; HDR=Yes takes the first row
            // as column names and IMEX=1 reads mixed-type columns as text.
            string connectStr = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + fileName + ";Extended Properties=\"Excel 8.0;HDR=Yes;IMEX=1\"";
            string extention = Path.GetExtension(fileName).ToLower();
            if (extention == ".xlsm" || extention == ".xlsx")
            {
                connectStr = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + fileName + ";Extended Properties=\"Excel 12.0 Xml;HDR=Yes;IMEX=1\"";
            }

            DataSet resultDataSet = new DataSet();
            using (OleDbConnection connection = new OleDbConnection(connectStr))
            {

                connection.Open();
                DataTable userTables = connection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables,
                    new object[] { null, null, null, "TABLE" });

                // GetOleDbSchemaTable with type TABLE lists the sheets and named ranges the driver
                // exposes; each one not ending in an underscore is loaded into its own table with
                // the same name.
                foreach (DataRow userTable in userTables.Rows)
                {
                    string tableName = userTable["TABLE_NAME"].ToString();
                    if (!(tableName.EndsWith("_")))
                    {
                        try
                        {
                            OleDbCommand cmd = new OleDbCommand("SELECT * FROM [" + tableName + "]", connection);
                            cmd.CommandType = CommandType.Text;
                            DataTable currentTable = new DataTable(tableName);
                            resultDataSet.Tables.Add(currentTable);
                            new OleDbDataAdapter(cmd).Fill(currentTable);
                        }
                        catch (Exception exc)
                        {
                            // Wraps any per-sheet failure with the sheet and file name and
                            // rethrows, which ends the whole import; tables already filled are
                            // lost with the DataSet.
                            throw new Exception(exc.Message + string.Format("Sheet:{0}.File:F{1}", tableName, fileName), exc);
                        }
                    }
                }
            }
            return resultDataSet;
        }

        ///////////////////////////////////
        // Import of the XLS spreadsheet
        public DataSet ImportXlsSpreadsheetFile(string fileName)
        {

            // Same readability check as the provider importer; failure shows a message and returns
            // null.
            FileStream file = null;
            try
            {
                file = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.Read, FileShare.Read);
            }
            catch (Exception err)
            {
                MessageBox.Show("Failed to create file with the following error: " + err.Message);
                return null;
            }
            // Close the file value.
            file.Close();

            string sExt = Path.GetExtension(fileName).ToLower();
            if (sExt == ".xlsm" || sExt == ".xlsx")
            {
                // .xlsx and .xlsm are read with the Open XML reader, everything else with the
                // binary .xls reader; in both branches the first row supplies column names.
                Excel.IExcelDataReader reader = Excel.ExcelReaderFactory.CreateOpenXmlReader(System.IO.File.Open(fileName, FileMode.Open, FileAccess.Read));
                reader.IsFirstRowAsColumnNames = true;
                // AsDataSet reads every sheet into its own table, so the empty Read loop that
                // follows only drains the reader before Close.
                DataSet result = reader.AsDataSet();

                while (reader.Read())
                {
                }
                reader.Close();
                return result;
            }
            else
            {
                Excel.IExcelDataReader reader = Excel.ExcelReaderFactory.CreateBinaryReader(System.IO.File.Open(fileName, FileMode.Open, FileAccess.Read));
                reader.IsFirstRowAsColumnNames = true;
                DataSet result = reader.AsDataSet();

                while (reader.Read())
                {
                }
                reader.Close();
                return result;
            }
        }

        /// <summary>
        /// Escapes the five XML special characters. The ampersand must go first, or the entities
        /// produced by later replacements would be escaped again; e.g. "a&lt;b" becomes
        /// "a&amp;lt;b".
        /// </summary>
        private string ReplaceInvalidXmlCharactors(string value)
        {
            value = value.Replace("&", "&amp;");
            value = value.Replace("<", "&lt;");
            value = value.Replace(">", "&gt;");
            value = value.Replace("\"", "&quot;");
            value = value.Replace("'", "&apos;");
            return value;
        }

        /// Exporting of the XML spreadsheet
        public void ExportXmlSpreadsheetFile(string fileName, DataSet dataSet, bool doubleHeader = true)
        {          
            // Make sure we don't save partial old date.
            File.Delete(fileName);
            // The target is deleted first, and File.Delete does not throw when the file is
            // missing, so opening in append mode still starts from an empty file; the output is
            // UTF-16.
            StreamWriter sw = new StreamWriter(fileName, true, Encoding.Unicode);
            StringBuilder result = new StringBuilder();
            result.Append(ExcelHeader());
            result.Append(ExcelStyles());
            // Counts every table, named or not, so an unnamed third table becomes Sheet3 even when
            // the earlier tables had names.
            int counter = 1;
            foreach (DataTable dataTable in dataSet.Tables)
            {
                string sheetname = "Sheet" + counter.ToString();
                counter++;

                if (dataTable.TableName != "" && dataTable.TableName != "DataTable")
                {
                    sheetname = dataTable.TableName;
                }
                // Invalid file-name characters are stripped from the sheet name before XML
                // escaping; only the quote, less-than and greater-than signs would need escaping,
                // and they are already removed.
                sheetname = RemoveInvalidFileCharectors(sheetname);

                result.Append("<Worksheet ss:Name=\"" + ReplaceInvalidXmlCharactors(sheetname) + "\">");

                result.Append("<Table>");

                // Make table header
                result.Append("<Row>");

                foreach (DataColumn dataColumn in dataTable.Columns)
                {
                    // The header row comes from each column's Caption, which defaults to the
                    // column name, and is always styled bold.
                    result.Append("<Cell ss:StyleID=\"s24\"><Data ss:Type=\"String\">" + ReplaceInvalidXmlCharactors(dataColumn.Caption.ToString()) + "</Data></Cell>");
                }

                result.Append("</Row>");


                // The buffer is written and cleared after each row, so memory stays bounded by one
                // row; the header and sheet opening go out with the first row, or with the table's
                // closing tags if there are no rows.
                for (int row = 0; row < dataTable.Rows.Count; row++)
                {
                    DataRow dataRow = dataTable.Rows[row];

                    bool bFailed = false;
                    // A row is failed when the "160040" column's text contains the marker. The
                    // marker is removed from the caller's DataRow itself, so the DataSet is
                    // changed by the export.
                    if (dataTable.Columns.Contains("160040") && dataRow["160040"].ToString().Contains(markRowAsFailedId))
                    {
                        // Failed row.
                        // remove the failed notice
                        dataRow["160040"] = dataRow["160040"].ToString().Replace(markRowAsFailedId, "");
                        bFailed = true;
                    }
                    result.Append("<Row>");
                    // With doubleHeader, the first data row is written in italics as a second
                    // header, and its failed flag is not applied to the styling.
                    if ((row == 0) && doubleHeader)
                    {
                        // Double header row
                        foreach(DataColumn dataColumn in dataTable.Columns)
                        {
                            result.Append("<Cell ss:StyleID=\"s25\"><Data ss:Type=\"String\">");
                            result.Append(ReplaceInvalidXmlCharactors(dataRow[dataColumn].ToString()));
                            result.Append("</Data></Cell>");
                        }
                    }
                    else
                    {
                        // Normal row
                        foreach (DataColumn dataColumn in dataTable.Columns)
                        {
                            if (bFailed)
                            {
                                result.Append("<Cell ss:StyleID=\"s28\"><Data ss:Type=\"String\">");
                            }
                            else
                            {
                                // Every cell is written with type String, so numbers and dates
                                // reach Excel as text.
                                result.Append("<Cell><Data ss:Type=\"String\">");
                            }
                            result.Append(ReplaceInvalidXmlCharactors(dataRow[dataColumn].ToString()));
                            result.Append("</Data></Cell>");
                        }
                    }
                    result.Append("</Row>");
                    sw.Write(result.ToString());
                    result.Clear();
                }

                result.Append("</Table>");

                result.Append(ExcelWorkSheetOptions());

                result.Append("</Worksheet>");
            }
            // Closes the Workbook element opened by ExcelHeader; the writer is only closed on this
            // path, after all tables were written.
            result.Append("</Workbook>\n");
            sw.Write(result.ToString());
            sw.Close();
        }

        // rewrite floating point from scandinavia with comma to .
        private string ReplaceFloatingPoint(string _value)
        {
            if (string.IsNullOrEmpty(_value))
            {
                return _value;
            }
            int commaIndex = _value.IndexOf(',');
            // A missing, leading or trailing comma leaves the value alone; e.g. ",5" and "5," stay
            // as they are.
            if (commaIndex == -1 || commaIndex == 0 || commaIndex == _value.Length - 1)
            {
                return _value;
            }

            // Check the char code between the dot index
            string fpPrefix = _value.Substring(0, commaIndex);
            string fpPostFix = _value.Substring(commaIndex + 1, _value.Length - commaIndex - 1);

            // Any non-digit on the left, such as a minus sign, keeps the original; e.g. "-1,5" is
            // not rewritten.
            for (int i = 0; i < fpPrefix.Length; i++)
            {
                if (!(Char.IsDigit(fpPrefix[i])))
                {
                    return _value;
                }
            }

            // A second comma counts as a non-digit here, so "1,234,5" is returned unchanged.
            for (int i = 0; i < fpPostFix.Length; i++)
            {
                if (!(Char.IsDigit(fpPostFix[i])))
                {
                    return _value;
                }
            }

            return fpPrefix + "." + fpPostFix;
        }
    }
}
