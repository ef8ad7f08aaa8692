/*
 * Stores and reads symbols in an OLE DB database where Folder rows hold folder names and [Group]
 * rows hold one symbol each, linked to their folder by FolderCounter and identified by folder plus
 * GroupName. Lookups join the two tables and return the first row's Counter, description or binary
 * data, with "" or null when nothing matches. SetSymbolBinary builds on these: it reads the old
 * symbol's counter, makes sure the folder exists, and then replaces the symbol inside a
 * transaction. Most methods use an open connection from the caller; GetDbMapOfSymbols opens and
 * closes its own.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SeeTypeDbUtilities {
    public class SeeSymbolDbQueries : SeeDbQueries {
        public SeeSymbolDbQueries(string _dbPath) : base(_dbPath) {
        }

        /// <summary>
        /// OLE DB binds parameters by position, not by name, so the values must come in the order
        /// of the ? marks in the SQL; null values are bound as empty strings.
        /// </summary>
        private DataSet GetDataSetByParameters(string sql, OleDbConnection connection, params string[] values) {
            DataSet rs = new DataSet();
            using (OleDbCommand command = new OleDbCommand(sql, connection)) {
                foreach (string value in values) {
                    command.Parameters.AddWithValue("?", value ?? "");
                }
                using (OleDbDataAdapter adapter = new OleDbDataAdapter(command)) {
                    adapter.Fill(rs);
                }
            }
            return rs;
        }

        /// <summary>
        /// Returns the Counter of the first Folder row with this name as text, or "" when there is
        /// none.
        /// </summary>
        public string GetFolderCounter(OleDbConnection connection, string folderId) { 
            string sql = "SELECT Folder.Counter FROM Folder WHERE (((Folder.Folder)=?))";
            DataSet rs = GetDataSetByParameters(sql, connection, folderId);
            foreach(DataTable table in rs.Tables) {
                if(table.Rows.Count > 0) {
                    return table.Rows[0]["Counter"].ToString();
                }
            }
            return "";
        }

        /// <summary>
        /// Inserts the folder only when the lookup finds no row, so calling it for an existing
        /// folder changes nothing.
        /// </summary>
        public void AddFolder(OleDbConnection connection, string folderId) {
            if (GetFolderCounter(connection, folderId) == "") {
                string sql = "INSERT INTO Folder (Folder) VALUES (?);";
                using (OleDbCommand command = new OleDbCommand(sql, connection)) {
                    command.Parameters.AddWithValue("?", folderId ?? "");
                    command.ExecuteNonQuery();
                }
            }
        }

        public string GetSymbolCounter(OleDbConnection connection, string _folder, string _name) {
            string sql = "SELECT Group.Counter";
            // Group is bracketed because it is an SQL keyword; the unbracketed Group.Counter style
            // is kept in the column references.
            sql += " FROM Folder INNER JOIN [Group] ON Folder.Counter = Group.FolderCounter";
            sql += " WHERE (((Folder.Folder)=?) AND ((Group.GroupName)=?))";
            DataSet rs = GetDataSetByParameters(sql, connection, _folder, _name);
            foreach(DataTable table in rs.Tables) {
                if(table.Rows.Count > 0) {
                    return table.Rows[0]["Counter"].ToString();
                }
            }
            return "";
        }

        /// <summary>
        /// Deletes the first symbol matching folder and name; the counter placed into the statement
        /// text is read from the database, not taken from the caller.
        /// </summary>
        public void DeleteSymbol(OleDbConnection connection, string _folder, string _name) {
            string counter = GetSymbolCounter(connection, _folder, _name);
            if(counter != "") {
                string sql = string.Format("DELETE FROM [Group] WHERE ((Counter)={0})", counter);
                ExecuteOleDbCommand(sql, connection);
           }
        }

        public string GetSymbolDescription(OleDbConnection connection, string _folder, string _name) {
            string sql = "SELECT Group.GroupDescription";
            sql += " FROM Folder INNER JOIN [Group] ON Folder.Counter = Group.FolderCounter";
            sql += " WHERE (((Folder.Folder)=?) AND ((Group.GroupName)=?))";
            DataSet rs = GetDataSetByParameters(sql, connection, _folder, _name);
            foreach(DataTable table in rs.Tables) {
                if(table.Rows.Count > 0) {
                    return table.Rows[0]["GroupDescription"].ToString();
                }
            }
            return "";
        }

        /// <summary>
        /// Returns the NewDebugger bytes of the first matching symbol, or null when no symbol
        /// matches or the column does not hold a byte array, for example when it is NULL and the
        /// cast throws.
        /// </summary>
        public byte[] GetSymbolBinary(OleDbConnection connection, string _folder, string _name) {
            string sql = "SELECT Group.NewDebugger";
            sql += " FROM Folder INNER JOIN [Group] ON Folder.Counter = Group.FolderCounter";
            sql += " WHERE (((Folder.Folder)=?) AND ((Group.GroupName)=?))";
            DataSet rs = GetDataSetByParameters(sql, connection, _folder, _name);
            foreach (DataTable table in rs.Tables) {
                if (table.Rows.Count > 0) { 
                    DataRow row = table.Rows[0];
                    try {
                        return (byte[])row["NewDebugger"];
                    } catch {
                    }  
                }
            }
            return null;
        }
        /// <summary>
        /// Replaces a symbol: ensures the folder exists, then deletes any old one and inserts. The
        /// delete runs in the same transaction as the insert, so a failed insert keeps the old symbol.
        /// </summary>
        public void SetSymbolBinary(OleDbConnection connection, string _folder, string _name, string _description, byte[] blob) {
            // Read before AddFolder: a folder that did not exist yet cannot hold an old symbol, so
            // oldCounter is then empty and no delete runs.
            string oldCounter = GetSymbolCounter(connection, _folder, _name);
            // AddFolder runs outside the transaction, so a newly created folder stays even when
            // the insert later fails.
            AddFolder(connection, _folder);
            string folderCounter = GetFolderCounter(connection, _folder);
            if (folderCounter != "") {
                string sql = string.Format("INSERT INTO [Group] (FolderCounter, GroupName, GroupDescription, NewDebugger) VALUES ('{0}', ?, ?, ?);", folderCounter);
                OleDbTransaction tran = null;
                try {
                    OleDbCommand command = new OleDbCommand();
                    tran = connection.BeginTransaction();
                    if (oldCounter != "") {
                        using (OleDbCommand deleteCommand = new OleDbCommand("DELETE FROM [Group] WHERE ((Counter)=?)", connection, tran)) {
                            deleteCommand.Parameters.AddWithValue("?", Convert.ToInt32(oldCounter));
                            deleteCommand.ExecuteNonQuery();
                        }
                    }
                    command.Connection = connection;
                    command.Transaction = tran;
                    command.CommandText = sql;
                    command.Parameters.AddWithValue("@name", _name ?? "");
                    command.Parameters.AddWithValue("@description", _description ?? "");
                    // A null blob throws here, inside the try, so the delete is rolled back and
                    // the old symbol stays.
                    command.Parameters.Add("@binaryValue", OleDbType.Binary).Value = blob.Clone();
                    command.ExecuteNonQuery();
                    if (tran != null) {
                        tran.Commit();
                    }
                } catch (Exception e) {
                    if (tran != null) {
                        tran.Rollback();
                    }
                    // Errors are shown in a message box and not rethrown, so the caller cannot
                    // tell whether the symbol was written.
                    MessageBox.Show(e.Message);
                }
            }
        }

        /// <summary>
        /// Removes all rows of _XDrawingTypes; Folder and Group are not touched.
        /// </summary>
        public void ClearTable(OleDbConnection connection) {
            string sql = "DELETE * FROM [_XDrawingTypes]";
            ExecuteOleDbCommand(sql, connection);
        }

        /// <summary>
        /// Lists every symbol as folder\name, so folder M and group K1 give the key M\K1; the
        /// values are empty. Two rows with the same folder and group name make Add throw.
        /// </summary>
        public Dictionary<string, string> GetDbMapOfSymbols() {
            OleDbConnection connection = OpenDbConnection(true);
            string sql = "SELECT Folder.Folder, Group.GroupName, Group.GroupDescription FROM Folder INNER JOIN [Group] ON Folder.Counter = Group.FolderCounter";
            DataSet rs = GetDataSetByQuery(sql, connection);
            Dictionary<string, string> mapOfSymbols = new Dictionary<string, string>();
            foreach (DataTable table in rs.Tables) {
                for(int i = 0; i < table.Rows.Count; i++) {
                    DataRow row = table.Rows[i];
                    string name = row["Folder"].ToString() + "\\" + row["GroupName"].ToString();
                    mapOfSymbols.Add(name, "");
                }
            }
            CloseDbConnection(connection);
            return mapOfSymbols;
        }
    }
}
