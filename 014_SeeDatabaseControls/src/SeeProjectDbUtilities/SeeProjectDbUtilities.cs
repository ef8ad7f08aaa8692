/*
 * Reads page records from a Jet/ACE database file through OLE DB, showing database errors in a
 * message box instead of throwing them. The base class opens and closes connections and runs
 * queries, and the derived class builds its SQL on top of them. A page is named by a key of the
 * form DrawingType#FolderID#PageIndex#Page. GetMapOfAllPages produces these keys, and the lookups
 * parse one back into a Content row Counter to read its drawing binary or exported properties.
 * Methods that take a connection expect it to be open and leave closing it to the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace SeeProjectDbUtilities
{
    public class SeeDbQueries
    {
        public string DbPath
        {
            get
            {
                return dbPath;
            }
        }

        /// <summary>
        /// Empty until the constructor sets it; every open rebuilds the connection string from it.
        /// </summary>
        protected string dbPath = "";

        public SeeDbQueries(string _dbPath)
        {
            dbPath = _dbPath;
        }

        /// <summary>
        /// IntPtr.Size is 4 in a 32-bit process, so Jet is used there and ACE in a 64-bit process.
        /// readOnly adds Mode=Read; otherwise the provider's default mode applies.
        /// </summary>
        protected OleDbConnection OpenConnection(bool readOnly)
        {
            var oledbProvider = @"Provider=Microsoft.Jet.OLEDB.4.0";
            if (System.IntPtr.Size > 4)
                oledbProvider = @"Provider=Microsoft.ACE.OLEDB.12.0";

            OleDbConnection connection = null;
            try
            {
                if (readOnly)
                    connection = new OleDbConnection(oledbProvider + @";Mode=Read;Data Source=" + dbPath + @";Jet OLEDB:Database Password=<database-password>");
                else
                    connection = new OleDbConnection(oledbProvider + @";Data Source=" + dbPath + @";Jet OLEDB:Database Password=<database-password>");
                connection.Open();
            }
            catch(SystemException ex)
            {
                MessageBox.Show(ex.Message);                
                // A connection that did not open is not handed out; the caller sees null.
                connection = null;
            }
            return connection;
        }

        /// <summary>
        /// A null connection, which OpenConnection returns when the open failed, is left alone.
        /// </summary>
        protected void CloseConnection(OleDbConnection connection)
        {
            if (connection == null)
                return;
            connection.Close();
            connection.Dispose();
        }

        /// <summary>
        /// Loads the reader's rows into one DataTable inside a new DataSet. If the command fails to
        /// execute, the result is null. If it fails while loading, the result is a DataSet with no
        /// tables, which callers' foreach loops skip.
        /// </summary>
        protected DataSet GetDataSetByQuery(string sqlQuery, OleDbConnection connection)
        {
            DataSet result = null;
            try
            {
                var oleDbCommand = new OleDbCommand(sqlQuery, connection);
                var oleReader = oleDbCommand.ExecuteReader();
                result = new DataSet();
                DataTable schemaTable = new DataTable();
                schemaTable.Load(oleReader);
                result.Tables.Add(schemaTable);
                oleReader.Close();
                oleReader.Dispose();
            }
            catch(SystemException ex)
            {
                MessageBox.Show(ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Runs one statement in its own transaction and returns true only after the commit. On any
        /// exception it rolls back the transaction if one was begun, shows the message and returns
        /// false. The connection must already be open, because BeginTransaction is called on it.
        /// </summary>
        protected bool ExecuteOleDbCommand(string sqlQuery, OleDbConnection connection)
        {
            bool result = false;

            OleDbTransaction myTrans = null;
            try
            {
                OleDbCommand myCommand = new OleDbCommand();

                myTrans = connection.BeginTransaction();

                myCommand.Connection = connection;
                myCommand.Transaction = myTrans;

                myCommand.CommandText = sqlQuery;
                myCommand.ExecuteNonQuery();

                if (myTrans != null)
                    myTrans.Commit();

                result = true;
            }
            catch (System.Exception ex)
            {
                if (myTrans != null)
                    myTrans.Rollback();

                MessageBox.Show(ex.Message);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// These public wrappers let outside code keep one connection open across several calls
        /// that take a connection, such as GetDbMapOfPaperProperties and GetDrawingBinary.
        /// </summary>
        public OleDbConnection OpenDbConnection(bool readOnly)
        {
            return OpenConnection(readOnly);
        }

        public void CloseDbConnection(OleDbConnection connection)
        {
            CloseConnection(connection);
        }
    }

    public class SeeProjectDbQueries : SeeDbQueries
    {
        public SeeProjectDbQueries(string _dbPath) : base(_dbPath)
        {

        }
                
        /// <summary>
        /// Joins four columns per Content row with '#'; for example, DrawingType 3, FolderID 12,
        /// PageIndex A and Page 5 give "3#12#A#5". Only the keys carry data. Dictionary.Add throws
        /// on a repeated key, so two rows with the same four values raise an exception.
        /// </summary>
        public Dictionary<string, string> GetMapOfAllPages()
        {
            var connection = OpenConnection(true);
            string sqlQuery = "SELECT DrawingType, FolderID, PageIndex, Page FROM Content";
            var dataSet = GetDataSetByQuery(sqlQuery, connection);
            Dictionary<string, string> result = new Dictionary<string, string>();
            foreach (DataTable dataTable in dataSet.Tables)
            {                
                for (int index = 0; index < dataTable.Rows.Count; index++)
                {
                    DataRow row = dataTable.Rows[index];
                    string key = row["DrawingType"].ToString();
                    key += "#" + row["FolderID"].ToString();
                    key += "#" + row["PageIndex"].ToString();
                    key += "#" + row["Page"].ToString();
                    result.Add(key, "");
                }
            }
            CloseConnection(connection);
            return result;
        }

        public Dictionary<string, string> GetDbMapOfPaperProperties(string paperId, OleDbConnection connection)
        {
            return GetMapOfPaperProperties(paperId, connection);
        }

        /// <summary>
        /// Opens its own read-only connection and returns an empty string when that open fails or
        /// the key does not resolve.
        /// </summary>
        public string GetDrawingPaperId(string paperId)
        {
            string result = "";
            var connection = OpenConnection(true);
            if (connection == null)
                return result;
            result = GetDrawingPaperId(connection, paperId);
            CloseConnection(connection);
            return result;
        }

        /// <summary>
        /// Resolves the key to a Counter and reads that row's DrawingObject. The result is null
        /// when the key does not resolve or no row is found. A DBNull or other non-binary value
        /// fails the byte[] cast, which is caught, so the result is null then as well.
        /// </summary>
        public byte[] GetDrawingBinary(OleDbConnection connection, string paperId)
        {
            string lookupId = GetDrawingPaperId(connection, paperId);
            if(lookupId != "")
            {
                string sqlQuery = "SELECT Content.DrawingObject ";
                sqlQuery += " FROM Content ";
                sqlQuery += " WHERE (((Content.Counter)=" + lookupId + "))";
                var dataSet = GetDataSetByQuery(sqlQuery, connection);
                foreach (DataTable dataTable in dataSet.Tables)
                {
                    if (dataTable.Rows.Count > 0)
                    {
                        DataRow row = dataTable.Rows[0];
                        try
                        {
                            return (byte[])row["DrawingObject"];
                        }
                        catch
                        {

                        }                        
                    }
                }
            }

            return null;
        }

        #region private methods

        /// <summary>
        /// Accepts "" or anything that double.TryParse reads with invariant culture and float
        /// styles, so "12", "-1.5" and "1e3" pass but "1,5" and "A" do not.
        /// </summary>
        private static bool IsNumberOrEmpty(string value)
        {
            double number;
            return value == "" || double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        }

        /// <summary>
        /// Turns a DrawingType#FolderID#PageIndex#Page key into its Content Counter. The three
        /// numeric parts go into the SQL unquoted, so they must be numbers or empty, and an empty
        /// part becomes the literal ''. PageIndex is quoted, with inner quotes doubled:
        /// "3#12#A'1#5" gives DrawingType=3, FolderID=12, PageIndex='A''1', Page=5. The result is
        /// "" when the key does not have exactly four parts (as when PageIndex contains '#'), or
        /// when zero or several rows match.
        /// </summary>
        private string GetDrawingPaperId(OleDbConnection connection, string paperId)
        {
            var paperProperties = paperId.Split('#').ToList();
            if (paperProperties.Count == 4)
            {
                if (!IsNumberOrEmpty(paperProperties[0]) || !IsNumberOrEmpty(paperProperties[1]) || !IsNumberOrEmpty(paperProperties[3]))
                    return "";
                if (paperProperties[0] == "")
                    paperProperties[0] = "''";
                if (paperProperties[1] == "")
                    paperProperties[1] = "''";
                paperProperties[2] = string.Format("'{0}'", paperProperties[2].Replace("'", "''"));
                if (paperProperties[3] == "")
                    paperProperties[3] = "''";
                string sqlQuery = "SELECT Counter";
                sqlQuery += " FROM Content";
                sqlQuery += " WHERE (((DrawingType)=" + paperProperties[0] + ") AND ((FolderID)=" + paperProperties[1] + ") AND ((PageIndex)=" + paperProperties[2] + ") AND ((Page)=" + paperProperties[3] + "))";

                var dataSet = GetDataSetByQuery(sqlQuery, connection);
                foreach (DataTable dataTable in dataSet.Tables)
                {
                    if (dataTable.Rows.Count == 1)
                    {
                        return dataTable.Rows[0]["Counter"].ToString();
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Reads the first Export_3001 row whose $PageCounter equals the resolved Counter and
        /// stores LookupId plus five columns under readable keys. The dictionary is empty when the
        /// key does not resolve or no row matches; the break means any further rows are ignored.
        /// </summary>
        private Dictionary<string, string> GetMapOfPaperProperties(string paperId, OleDbConnection connection)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            string lookupId = GetDrawingPaperId(connection, paperId);                        
            if(lookupId != "")
            {
                string sqlQuery = "select Export_3001.[180010], Export_3001.[120040], Export_3001.[120020], Export_3001.[120010], Export_3001.[120100] FROM Export_3001";
                sqlQuery += " WHERE (((Export_3001.[$PageCounter])=" + lookupId + "))";
                var dataSet = GetDataSetByQuery(sqlQuery, connection);
                foreach (DataTable dataTable in dataSet.Tables)
                {
                    for (int index = 0; index < dataTable.Rows.Count; index++)
                    {
                        DataRow row = dataTable.Rows[index];
                        if (index == 0)
                        {
                            result.Add("LookupId", lookupId);
                            result.Add("DrawingType", row["180010"].ToString());
                            result.Add("PageFolder", row["120040"].ToString());
                            result.Add("PageIndex", row["120020"].ToString());
                            result.Add("PageNumber", row["120010"].ToString());
                            result.Add("Description", row["120100"].ToString());                                                        
                            break;
                        }
                    }
                }
            }            
            return result;
        }

        #endregion
    }
}
