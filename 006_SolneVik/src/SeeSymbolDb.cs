/*
 * Manages SEE3D symbol libraries kept as password-protected Jet/ACE OLE DB databases, where each
 * symbol's model lives in its own disk file that SeeSymbolManager locates. Most public methods
 * open their own connection from a library path, or take one already open. Writes run inside a
 * transaction, and failures are shown in a message box and returned as false, null or an empty
 * string. Inserts that need the new autonumber rely on NewCounter_RowUpdated, which reads it
 * through the connection and transaction parked in the dbConnection and dbTransaction fields.
 * Symbols are found through the Folder, Group and GroupFolder tables, loaded into SeeSymbol
 * objects and fitted to equipment data, or replaced by a generated box. Version checks, conversion
 * of old libraries and comparison with a remote version list complete the set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

using devDept.Eyeshot;
using devDept.Eyeshot.Entities;
using static devDept.Eyeshot.Entities.Text;
using devDept.Geometry;
using PelvaVel;

namespace SolneVik
{
    /// <summary>
    /// Manager of symbol database for all SEE3D symbol libraries
    /// </summary>
    public class SeeSymbolDb
    {
        #region Member Variables
        /// <summary>
        /// Connection that NewCounter_RowUpdated uses to read the autonumber of a just-inserted
        /// row. It is set right before an adapter Update that inserts rows and reset to null
        /// afterwards, and the handler does nothing while it is null. Because it is an instance
        /// field, two inserts running at once on one instance would share it.
        /// </summary>
        protected OleDbConnection dbConnection;
        protected OleDbTransaction dbTransaction;

        /// <summary>
        /// Library directory that symbol paths from equipment and symbol path strings are resolved
        /// against. The property setter keeps a trailing backslash on any non-empty value, so a
        /// library file name can be joined to it directly.
        /// </summary>
        protected string defaultSymbolDirectory = "";
        #endregion

        #region Constructors
        public SeeSymbolDb()
        {
        }

        public SeeSymbolDb(string _defaultSymbolDirectory)
        {
            // Assigning through the property rather than the field applies the trailing backslash
            // rule to the constructor argument as well.
            DefaultSymbolDirectory = _defaultSymbolDirectory;
        }
        #endregion

        #region Public properties
        public string DefaultSymbolDirectory
        {
            get { return defaultSymbolDirectory; }
            set
            {
                defaultSymbolDirectory = value;
                // Example: C:\Lib becomes C:\Lib\ while C:\Lib\ is stored unchanged. Null and
                // empty values are stored as they are, and several lookups below then return false
                // or null at once because they test for an empty directory.
                if (!string.IsNullOrEmpty(defaultSymbolDirectory) && !defaultSymbolDirectory.EndsWith("\\"))
                {
                    defaultSymbolDirectory += "\\";
                }
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Get connection text to open connection to symbol library
        /// </summary>
        /// <param name="_dbPath">full path to library</param>
        /// <returns>connection text</returns>
        public static string GetConnectionText(string _dbPath)
        {
            // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one. The Jet 4.0 provider
            // exists only for 32-bit processes, so 64-bit processes use the ACE 12.0 provider
            // instead. Both strings carry the same database password and differ only in the
            // provider name.
            if (IntPtr.Size > 4)
            {
                return string.Format(
                    "Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0};jet oledb:database password=YOUR_DATABASE_PASSWORD", _dbPath);
            }
            else
            {
                return string.Format(
                    "Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};jet oledb:database password=YOUR_DATABASE_PASSWORD", _dbPath);
            }
        }

        /// <summary>
        /// Verifies database version
        /// </summary>
        /// <param name="dbPath"></param>
        /// <param name="askToConvert">indicates if old version can be converted to new</param>
        /// <param name="loadOldVersions">indicates if we need to stop if not actual version</param>
        /// <returns></returns>
        public bool VerifySymbolDBVersion(string dbPath, bool askToConvert = false, bool loadOldVersions = false)
        {
            bool res = false;

            try
            {
                // The connection exists only for this check. If the connection overload converts
                // the library, it does so on this connection, and the caller receives only the
                // resulting flag.
                using (OleDbConnection connection = new OleDbConnection(GetConnectionText(dbPath)))
                {
                    connection.Open();

                    res = VerifySymbolDBVersion(connection, askToConvert, loadOldVersions);

                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                // Failures to open the file, such as a missing file or a wrong provider, are shown
                // here and the method returns false.
                MessageBox.Show(ex.Message, Properties.SRB_Strings_Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return res;
        }

        /// <summary>
        /// Verifies database version
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="askToConvert">indicates if old version can be converted to new</param>
        /// <param name="loadOldVersions">indicates if we need to stop if not actual version</param>
        /// <returns></returns>
        public bool VerifySymbolDBVersion(OleDbConnection connection, bool askToConvert = false, bool loadOldVersions = false)
        {
            bool res = false;

            if (connection == null)
            {
                return false;
            }

            if (connection.State != ConnectionState.Open)
            {
                return false;
            }

            // Only the first Info row is read. An Info table with no rows leaves the result false,
            // so such a library is never treated as current.
            using (OleDbDataAdapter dataAdapterInfo = new OleDbDataAdapter("select * from [Info]", connection))
            {
                using (DataSet dataSetInfo = new DataSet())
                {
                    dataAdapterInfo.Fill(dataSetInfo, "Info");
                    if (dataSetInfo.Tables["Info"].Rows.Count > 0)
                    {
                        DataRow rowInfo = dataSetInfo.Tables["Info"].Rows[0];
                        if (rowInfo != null)
                        {
                            int version = 0;
                            // A missing or non-numeric Version value leaves version at 0, which
                            // the branches below treat as an old library.
                            int.TryParse(rowInfo["Version"].ToString(), out version);

                            // Check version, convert, if needed
                            if (version == 210)
                            {
                                // 210 is the only version accepted as current. Traced cases: 210
                                // gives true; 180 with loadOldVersions gives true and changes
                                // nothing; 180 with askToConvert and a Yes answer raises the
                                // stored version to 210; 150 with a Yes answer runs the full
                                // conversion. Any version above 210, an old one with both flags
                                // false, or a No answer gives false.
                                res = true;
                            }
                            else if (loadOldVersions && version < 210)
                            {
                                res = true;
                            }
                            else if (askToConvert && version < 210 && MessageBox.Show(string.Format(Properties.SRB_Strings_Resources.Msg_convert_old_symbol_library, connection.DataSource), Properties.SRB_Strings_Resources.Msg_version_check, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                // Below 160 the whole database is rebuilt by
                                // ConvertOldSymbolDatabase, which replaces the file and reopens
                                // this same connection. From 160 to 209 only the Version field of
                                // the Info table is set to 210.
                                if (version < 160)
                                {
                                    //convert database, if failed, database cannot be used
                                    if (ConvertOldSymbolDatabase(connection))
                                    {
                                        res = true;
                                    }
                                }
                                else
                                {
                                    if (ChangeVersion(connection, "Info", "Version", 210))
                                    {
                                        res = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Creates folder in database
        /// </summary>
        /// <param name="_databasePath"></param>
        /// <param name="_name"></param>
        /// <param name="_parentId"></param>
        /// <param name="_readOnly"></param>
        /// <param name="_folderId">newly created folder id</param>
        /// <returns></returns>
        public bool CreateFolder(string _databasePath, string _name, long _parentId, bool _readOnly, out long _folderId)
        {
            // The out id is 0 on every path that returns false before the insert.
            _folderId = 0;
            bool res = false;

            // Both the library path and the folder name are required; the parent id may be 0,
            // which places the folder at the top level.
            if (string.IsNullOrEmpty(_databasePath) || string.IsNullOrEmpty(_name))
            {
                return false;
            }

            // Only an existing file is opened, so a wrong path returns false without a message
            // box.
            if (!File.Exists(_databasePath))
            {
                return false;
            }

            // The connection, adapter and data set are released in finally on every path,
            // including the early return for a duplicate name.
            OleDbConnection connection = new OleDbConnection(GetConnectionText(_databasePath));
            OleDbDataAdapter dataAdapterFolder = null;
            OleDbTransaction dbTransaction = null;

            DataSet dataSetFolder = new DataSet();
            try
            {
                connection.Open();

                //creates new folder with name entered
                dataAdapterFolder = new OleDbDataAdapter("select * from [Folder]", connection);
                OleDbCommandBuilder folderCommandBuilder = new OleDbCommandBuilder(dataAdapterFolder);
                dataAdapterFolder.Fill(dataSetFolder, "Folder");
                DataTable dtFolder = dataSetFolder.Tables["Folder"];

                if (dtFolder.Rows.Count > 0)
                {
                    // The duplicate check runs on the filled DataTable, not in SQL. A single quote
                    // in the name is doubled for the filter syntax, so Pump's becomes 'Pump''s'.
                    // Only siblings under the same parent clash, so the same name under another
                    // parent is accepted.
                    string queryString = string.Format("Folder = '{0}' and ParentCounter = {1}", _name.Replace("'", "''"), _parentId);
                    DataRow[] foundRows = dtFolder.Select(queryString);

                    if (foundRows != null && foundRows.Count() > 0)
                    {
                        // The connection is closed before the message box, so the file is not held
                        // open while the user reads it. Finally still disposes it.
                        connection.Close();
                        MessageBox.Show(string.Format(Properties.SRB_Strings_Resources.FolderExist, _name), Properties.SRB_Strings_Resources.New_Folder, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }

                //Translated name
                string colFolderCultureLang = "Folder_" + CultureInfo.CurrentCulture.ToString();

                // The transaction starts only after the duplicate check and is attached to the
                // select command, from which the command builder derives the insert.
                dbTransaction = connection.BeginTransaction();
                dataAdapterFolder.SelectCommand.Transaction = dbTransaction;

                DataRow newRowFolder = dtFolder.NewRow();
                newRowFolder["Folder"] = _name;
                newRowFolder["ParentCounter"] = _parentId;
                newRowFolder["ReadOnly"] = _readOnly;
                if (dtFolder.Columns.Contains(colFolderCultureLang))
                {
                    newRowFolder[colFolderCultureLang] = _name;
                }

                dataSetFolder.Tables["Folder"].Rows.Add(newRowFolder);
                DataRow[] folderRows = new DataRow[1];
                folderRows[0] = newRowFolder;

                // The RowUpdated handler reads these fields during Update to write the database's
                // autonumber into Counter of the new row. The fields are cleared again right after
                // Update.
                this.dbConnection = connection;
                this.dbTransaction = dbTransaction;

                dataAdapterFolder.RowUpdated += new OleDbRowUpdatedEventHandler(NewCounter_RowUpdated);
                // Bracket quoting lets the generated SQL use column names such as Folder_de-DE
                // that contain a hyphen.
                OleDbCommandBuilder symbolGroupCommandBuilder = new OleDbCommandBuilder(dataAdapterFolder);
                symbolGroupCommandBuilder.QuotePrefix = "[";
                symbolGroupCommandBuilder.QuoteSuffix = "]";
                dataAdapterFolder.Update(folderRows);

                // Counter now holds the autonumber written by NewCounter_RowUpdated. If it cannot
                // be parsed, _folderId stays 0 even though the insert went through.
                long.TryParse(newRowFolder["Counter"].ToString(), out _folderId);

                this.dbConnection = null;
                this.dbTransaction = null;

                // A failure at commit still rolls back, and _folderId keeps the value read above
                // even though the method returns false.
                dbTransaction.Commit();
                res = true;
            }
            catch (Exception e)
            {
                res = false;
                // The transaction is null when the failure happened before BeginTransaction, for
                // example while opening the file or filling the table. In that case there is
                // nothing to roll back.
                if (dbTransaction != null)
                {
                    dbTransaction.Rollback();
                }

                MessageBox.Show(e.Message, Properties.SRB_Strings_Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (dataSetFolder != null)
                {
                    dataSetFolder.Clear();
                    dataSetFolder.Dispose();
                }

                if (dataAdapterFolder != null)
                {
                    dataAdapterFolder.Dispose();
                }

                if (connection != null)
                {
                    if (connection.State == ConnectionState.Open)
                    {
                        connection.Close();
                    }
                    connection.Dispose();
                }
            }

            return res;
        }

        /// <summary>
        /// Deletes folder from database
        /// </summary>
        /// <param name="_symbolDb"></param>
        /// <param name="_folderId"></param>
        /// <param name="_deletedFolders">returns deleted folders, include subfolders</param>
        /// <returns></returns>
        public bool DeleteFolder(string _symbolDb, long _folderId, HashSet<long> _deletedFolders = null)
        {
            bool res = false;

            // Folder id 0 is rejected because 0 is the ParentCounter of top-level folders, as
            // FindFolder and GetFolderFullPath treat it, and not the id of a real folder.
            if (string.IsNullOrEmpty(_symbolDb) || _folderId == 0)
            {
                return false;
            }

            if (!File.Exists(_symbolDb))
            {
                return false;
            }

            OleDbConnection connection = new OleDbConnection(GetConnectionText(_symbolDb));
            OleDbTransaction dbTransaction = null;

            OleDbDataAdapter folderAdapter = null;

            DataSet folderDataSet = new DataSet();
            try
            {
                connection.Open();
                // One transaction covers the whole subtree. Either every folder and its symbols
                // are removed, or, after rollback, none are.
                dbTransaction = connection.BeginTransaction();

                //deletes folder entered
                folderAdapter = new OleDbDataAdapter("select * from [Folder]", connection);
                OleDbCommandBuilder symbolGroupCommandBuilder = new OleDbCommandBuilder(folderAdapter);
                symbolGroupCommandBuilder.QuotePrefix = "[";
                symbolGroupCommandBuilder.QuoteSuffix = "]";
                folderAdapter.SelectCommand.Transaction = dbTransaction;
                folderAdapter.Fill(folderDataSet, "Folder");

                // An in-memory relation from Counter to ParentCounter lets GetChildRows walk the
                // tree without further queries. Constraints are off, so top-level rows pointing at
                // parent 0, which has no row, do not prevent the relation from being built.
                DataRelation relationFolderSubFolder = folderDataSet.Relations.Add("FolderSubFolder", folderDataSet.Tables["Folder"].Columns["Counter"], folderDataSet.Tables["Folder"].Columns["ParentCounter"], false);

                DataRow[] foundRows = folderDataSet.Tables["Folder"].Select("Counter = " + _folderId.ToString());
                // The command text is empty here. DeleteFolder sets it for each folder and reuses
                // the command inside the transaction.
                OleDbCommand cmd = new OleDbCommand(string.Empty, connection);
                cmd.Transaction = dbTransaction;

                if (foundRows != null && foundRows.Count() > 0)
                {
                    // Children are removed before the folder itself, depth first. Example: folder
                    // 5 with child 8, which has child 9, deletes 9, then 8, then 5. If no row has
                    // the given Counter, nothing is deleted and the method still commits and
                    // returns true.
                    DeleteSubFolders(foundRows[0], relationFolderSubFolder, folderAdapter, cmd, _deletedFolders);
                    DeleteFolder(foundRows[0], folderAdapter, cmd, _deletedFolders);
                }

                dbTransaction.Commit();
                res = true;
            }
            catch (Exception e)
            {
                // The ids collected so far are cleared because the rollback restores those
                // folders, so the caller's set must not report them as deleted.
                if (_deletedFolders != null)
                {
                    _deletedFolders.Clear();
                }
                res = false;
                if (dbTransaction != null)
                {
                    dbTransaction.Rollback();
                }

                MessageBox.Show(e.Message, Properties.SRB_Strings_Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (folderDataSet != null)
                {
                    folderDataSet.Clear();
                    folderDataSet.Dispose();
                }

                if (folderAdapter != null)
                {
                    folderAdapter.Dispose();
                }

                if (connection != null)
                {
                    if (connection.State == ConnectionState.Open)
                    {
                        connection.Close();
                    }
                    connection.Dispose();
                }
            }

            return res;
        }

        /// <summary>
        /// Updates folder in database
        /// </summary>
        /// <param name="_symbolDb"></param>
        /// <param name="_folderId"></param>
        /// <param name="_name"></param>
        /// <param name="_changeTranslatedFolderName">if true, also language specific folder name is updated</param>
        /// <returns></returns>
        public bool UpdateFolder(string _symbolDb, long _folderId, string _name, bool _changeTranslatedFolderName)
        {
            bool res = false;

            if (string.IsNullOrEmpty(_symbolDb) || _folderId == 0)
            {
                return false;
            }

            if (!File.Exists(_symbolDb))
            {
                return false;
            }

            OleDbConnection connection = new OleDbConnection(GetConnectionText(_symbolDb));
            OleDbTransaction dbTransaction = null;
            try
            {
                connection.Open();

                string queryString = "";

                // Starts true, meaning only the base name column is written. It becomes false when
                // a culture column such as Folder_fr-FR exists and must be written too.
                bool languageSpecificFolderNameUpdated = true;
                if (_changeTranslatedFolderName)
                {
                    //Translated name
                    string colFolderCultureLang = "Folder_" + CultureInfo.CurrentCulture.ToString();
                    if (CheckIfColumnExists(connection, "Folder", colFolderCultureLang))
                    {
                        // The folder id is formatted into the SQL, while the name goes through ?
                        // placeholders. OLE DB binds placeholders by position, not by name, so the
                        // parameters below are added in the same order as the placeholders.
                        queryString = string.Format("update [Folder] set [Folder].[Folder] = ?, [Folder].[{0}] = ? where [Counter] = {1:d}", colFolderCultureLang, _folderId);
                        languageSpecificFolderNameUpdated = false;
                    }
                }

                if (languageSpecificFolderNameUpdated)
                {
                    queryString = string.Format("update [Folder] set [Folder].[Folder] = ? where [Counter] = {0:d}", _folderId);
                }

                dbTransaction = connection.BeginTransaction();
                OleDbCommand cmd = new OleDbCommand(queryString, connection);
                // A null name is stored as an empty string. When the culture column is written,
                // the same text goes into it, so both names match after the update.
                cmd.Parameters.AddWithValue("@name", _name ?? string.Empty);
                if (!languageSpecificFolderNameUpdated)
                {
                    cmd.Parameters.AddWithValue("@translatedName", _name ?? string.Empty);
                }
                cmd.Transaction = dbTransaction;
                // A folder id with no matching row updates nothing, and the method still commits
                // and returns true.
                cmd.ExecuteNonQuery();

                dbTransaction.Commit();
                res = true;
            }
            catch (Exception e)
            {
                res = false;
                if (dbTransaction != null)
                {
                    dbTransaction.Rollback();
                }

                MessageBox.Show(e.Message, Properties.SRB_Strings_Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (connection != null)
                {
                    if (connection.State == ConnectionState.Open)
                    {
                        connection.Close();
                    }
                    connection.Dispose();
                }
            }

            return res;
        }

        /// <summary>
        /// Checks if symbol database supports edit
        /// </summary>
        /// <param name="_connection"></param>
        /// <returns></returns>
        public bool CanUpdateSymbolDb(OleDbConnection _connection)
        {
            if (_connection == null)
            {
                return false;
            }

            if (_connection.State != ConnectionState.Open)
            {
                return false;
            }

            //Check for read only file
            if (SeeFileUtility.IsReadOnlyFile(_connection.DataSource))
            {
                return false;
            }

            // The flag stays false when the Info table has no rows, so such a library counts as
            // editable.
            bool symbolDbReadOnly = false;
            using (OleDbDataAdapter dataAdapterInfo = new OleDbDataAdapter("select * from [Info]", _connection))
            {
                using (DataSet dataSetInfo = new DataSet())
                {
                    dataAdapterInfo.Fill(dataSetInfo, "Info");
                    if (dataSetInfo.Tables["Info"].Rows.Count > 0)
                    {
                        DataRow rowInfo = dataSetInfo.Tables["Info"].Rows[0];
                        if (rowInfo != null)
                        {
                            // bool.TryParse accepts only the texts True and False, in any letter
                            // case. A numeric ReadOnly value such as 1 therefore leaves the flag
                            // false.
                            bool.TryParse(rowInfo["ReadOnly"].ToString(), out symbolDbReadOnly);
                        }
                    }
                }
            }

            if (symbolDbReadOnly)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Creates symbol in database and symbol disk file
        /// </summary>
        /// <param name="_symbolDb"></param>
        /// <param name="_name"></param>
        /// <param name="_description"></param>
        /// <param name="_folderId"></param>
        /// <param name="_symbolData"></param>
        /// <param name="_linkType"></param>
        /// <param name="_macro"></param>
        /// <param name="_counter">corresponds to symbol in group table</param>
        /// <param name="_symbolFolderCounter"></param>
        /// <param name="_editMode"></param>
        /// <param name="_symbolFilePath"></param>
        /// <param name="_toOverwrite"></param>
        /// <param name="_linkSymbolFolderCounter"></param>
        /// <param name="_fileDbName"></param>
        /// <param name="_diskFileName"></param>
        /// <returns></returns>
        public bool CreateSymbol(string _symbolDb, string _name, string _description, long _folderId, byte[] _symbolData, SeeSymbolLinkType _linkType, bool _macro, out long _counter, out long _symbolFolderCounter, out bool _editMode, out string _symbolFilePath, bool _toOverwrite = false, long _linkSymbolFolderCounter = 0, string _fileDbName = "", string _diskFileName = "")
        {
            _counter = 0;
            _symbolFolderCounter = 0;
            _editMode = false;
            _symbolFilePath = "";
            bool res = false;

            if (string.IsNullOrEmpty(_symbolDb) || string.IsNullOrEmpty(_name))
            {
                return false;
            }

            if (!File.Exists(_symbolDb))
            {
                return false;
            }

            //Name of database. If not passed as parameter,take from file name
            if (string.IsNullOrEmpty(_fileDbName))
            {
                // Example: C:\Lib\Pumps.ses3d gives Pumps. That name is stored in DatabaseName for
                // new rows and used to build the model file path.
                _fileDbName = Path.GetFileNameWithoutExtension(_symbolDb);
            }

            string filePathEdit = "";
            //Check for existing symbol
            OleDbConnection connection = new OleDbConnection(GetConnectionText(_symbolDb));
            OleDbDataAdapter symbolAdapter = null;
            OleDbTransaction dbTransaction = null;

            DataSet symbolDataSet = new DataSet();
            bool backupCreated = false;
            try
            {
                connection.Open();
                // Looks for a symbol with the same name in the target folder only, so the same
                // name in another folder counts as a different symbol. The name is bound to the ?
                // placeholder while the folder id is formatted in.
                symbolAdapter = new OleDbDataAdapter(string.Format("select [Group].* from [Group] INNER JOIN GroupFolder ON Group.Counter = GroupFolder.GroupCounter where [FolderCounter]={0:d} and [GroupName]=?", _folderId), connection);
                symbolAdapter.SelectCommand.Parameters.AddWithValue("@name", _name);
                OleDbCommandBuilder symbolGroupCommandBuilder = new OleDbCommandBuilder(symbolAdapter);
                symbolGroupCommandBuilder.QuotePrefix = "[";
                symbolGroupCommandBuilder.QuoteSuffix = "]";
                symbolAdapter.Fill(symbolDataSet, "Group");

                DataRow symbolGroupRow = null;
                if (symbolDataSet.Tables["Group"].Rows.Count > 0)
                {
                    // Without _toOverwrite the user decides. Any answer except Yes returns false
                    // before a transaction starts or any file is touched.
                    if (!_toOverwrite)
                    {
                        if (MessageBox.Show(string.Format(Properties.SRB_Strings_Resources.MsgSymbolAlreadyExist, _name), Properties.SRB_Strings_Resources.New_Symbol, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                        {
                            symbolDataSet.Clear();
                            symbolDataSet.Dispose();
                            symbolAdapter.Dispose();
                            connection.Close();

                            return false;
                        }
                    }

                    //Overwrite existing symbol
                    symbolGroupRow = symbolDataSet.Tables["Group"].Rows[0];
                    // Edit mode reuses the found Group row, so the symbol keeps its Counter, and
                    // its existing link to this folder is found again below.
                    _editMode = true;
                }

                // From here every database write is inside the transaction. The disk file work
                // below is not, which is why a .bak copy of the old model file is kept for the
                // error path.
                dbTransaction = connection.BeginTransaction();
                symbolAdapter.SelectCommand.Transaction = dbTransaction;

                bool createSymbolFileOnDisk = true;

                string diskFile = "";

                bool fixedDiskFileName = false;
                // A caller-supplied disk file name is used as it is. If it comes with no data, no
                // model file is written and no backup is made, so the row only points at a file
                // that already exists.
                if (!string.IsNullOrEmpty(_diskFileName))
                {
                    diskFile = _diskFileName;
                    fixedDiskFileName = true;
                    if (_symbolData == null)
                    {
                        createSymbolFileOnDisk = false;
                    }
                }

                // diskFileOld names the file that currently holds the model. For an edit that
                // writes a file it is read from the row; otherwise it keeps the value of diskFile.
                string diskFileOld = diskFile;
                if (!_editMode)
                {
                    //New symbol
                    symbolGroupRow = symbolDataSet.Tables["Group"].NewRow();
                    if (!fixedDiskFileName)
                    {
                        // A new symbol without a fixed name gets a fresh GUID string as its disk
                        // file name, so model files of different symbols do not collide.
                        diskFile = Guid.NewGuid().ToString();
                    }
                }
                else
                {
                    //Edit symbol
                    if (createSymbolFileOnDisk)
                    {
                        diskFileOld = symbolGroupRow["DiskFile"].ToString();
                        if (!fixedDiskFileName)
                        {
                            diskFile = diskFileOld;
                        }
                    }
                }

                symbolGroupRow["GroupName"] = _name;
                symbolGroupRow["GroupDescription"] = _description;

                // The extension marks the model kind: .msym3d for a macro symbol and .sym3d for a
                // normal one.
                if (_macro)
                {
                    _symbolFilePath = SeeSymbolManager.GetSymbolModelFilePath(_symbolDb, _fileDbName, diskFile, ".msym3d");
                }
                else
                {
                    _symbolFilePath = SeeSymbolManager.GetSymbolModelFilePath(_symbolDb, _fileDbName, diskFile, ".sym3d");
                }

                if (createSymbolFileOnDisk)
                {
                    if (_editMode)
                    {
                        bool isOld = false;
                        // The old path is resolved without forcing an extension, so the existing
                        // file is found whichever kind it was saved as. Its out flag is not used
                        // here.
                        filePathEdit = SeeSymbolManager.GetSymbolModelFilePath(_symbolDb, _fileDbName, diskFileOld, out isOld);
                        if (File.Exists(filePathEdit))
                        {
                            // The existing file is copied to a .bak file before anything changes.
                            // It is deleted only when the new path differs, for example when a
                            // normal symbol is saved as a macro and .sym3d turns into .msym3d.
                            // Otherwise the write overwrites it in place.
                            File.Copy(filePathEdit, filePathEdit + ".bak", true);
                            if (!filePathEdit.Equals(_symbolFilePath, StringComparison.OrdinalIgnoreCase))
                            {
                                //Delete old file
                                File.Delete(filePathEdit);
                            }
                            backupCreated = true;
                        }
                    }

                    //Write file on disk as old file is deleted
                    SeeSymbolManager.WriteSymbolToModelFile(_symbolData, _symbolFilePath, true);
                }

                // DiskFile and DatabaseName are written for new rows, and for edits only when a
                // fixed name was passed. A normal edit keeps the row's file name, which is the
                // name the model was just written to.
                if (!_editMode)
                {
                    symbolGroupRow["DiskFile"] = diskFile;
                    symbolGroupRow["DatabaseName"] = _fileDbName;

                    symbolDataSet.Tables["Group"].Rows.Add(symbolGroupRow);
                }
                else
                {
                    if (fixedDiskFileName)
                    {
                        symbolGroupRow["DiskFile"] = diskFile;
                        symbolGroupRow["DatabaseName"] = _fileDbName;
                    }
                }


                DataRow[] symbolRows = new DataRow[1];
                symbolRows[0] = symbolGroupRow;

                this.dbConnection = connection;
                this.dbTransaction = dbTransaction;

                // The handler is hooked only for inserts, because an edit sends an update, which
                // already has its Counter.
                if (!_editMode)
                {
                    symbolAdapter.RowUpdated += new OleDbRowUpdatedEventHandler(NewCounter_RowUpdated);
                }

                symbolAdapter.Update(symbolRows);

                // After Update, Counter is the new autonumber for an insert or the existing id for
                // an edit.
                long.TryParse(symbolGroupRow["Counter"].ToString(), out _counter);

                // The folder link is looked up for this exact symbol and folder pair. A save into
                // the same folder reuses the existing link and leaves its LinkType and LinkCounter
                // untouched.
                using (OleDbDataAdapter groupFolderAdapter = new OleDbDataAdapter(string.Format("select * from [GroupFolder] where [GroupCounter]={0:d} and [FolderCounter]={1:d}", _counter, _folderId), connection))
                {
                    using (DataSet groupFolderDataSet = new DataSet())
                    {
                        OleDbCommandBuilder groupFolderCommandBuilder = new OleDbCommandBuilder(groupFolderAdapter);
                        groupFolderCommandBuilder.QuotePrefix = "[";
                        groupFolderCommandBuilder.QuoteSuffix = "]";

                        groupFolderAdapter.SelectCommand.Transaction = dbTransaction;
                        groupFolderAdapter.Fill(groupFolderDataSet, "GroupFolder");
                        DataRow symbolFolderRow = null;

                        if (groupFolderDataSet.Tables["GroupFolder"].Rows.Count > 0)
                        {
                            symbolFolderRow = groupFolderDataSet.Tables["GroupFolder"].Rows[0];
                        }
                        else
                        {
                            // A missing link is inserted with the caller's link type and the given
                            // linked relation counter, which is 0 when none was passed. The
                            // handler fills its Counter, which is returned as
                            // _symbolFolderCounter.
                            symbolFolderRow = groupFolderDataSet.Tables["GroupFolder"].NewRow();
                            symbolFolderRow["GroupCounter"] = _counter;
                            symbolFolderRow["FolderCounter"] = _folderId;
                            symbolFolderRow["LinkType"] = _linkType;
                            symbolFolderRow["LinkCounter"] = _linkSymbolFolderCounter;

                            groupFolderDataSet.Tables["GroupFolder"].Rows.Add(symbolFolderRow);

                            groupFolderAdapter.RowUpdated += new OleDbRowUpdatedEventHandler(NewCounter_RowUpdated);
                            // The one-element array is reused, so this second Update sends only
                            // the new link row.
                            symbolRows[0] = symbolFolderRow;
                            groupFolderAdapter.Update(symbolRows);
                        }

                        long.TryParse(symbolFolderRow["Counter"].ToString(), out _symbolFolderCounter);
                    }
                }

                this.dbConnection = null;
                this.dbTransaction = null;

                dbTransaction.Commit();
                res = true;
            }
            catch (Exception e)
            {
                res = false;
                if (dbTransaction != null)
                {
                    dbTransaction.Rollback();
                }

                // Restores the previous model file from its .bak copy under its old name. The
                // rollback above has already undone the row changes.
                if (backupCreated)
                {
                    try
                    {
                        File.Copy(filePathEdit + ".bak", filePathEdit, true);
                    }
                    catch (Exception e2)
                    {
                        MessageBox.Show(e2.Message, Properties.SRB_Strings_Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }

                MessageBox.Show(e.Message, Properties.SRB_Strings_Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Cleared here as well because an exception between Update and Commit skips the
                // clearing on the success path.
                this.dbConnection = null;
                this.dbTransaction = null;

                if (symbolDataSet != null)
                {
                    symbolDataSet.Clear();
                    symbolDataSet.Dispose();
                }

                if (symbolAdapter != null)
                {
                    symbolAdapter.Dispose();
                }

                if (connection != null)
                {
                    if (connection.State == ConnectionState.Open)
                    {
                        connection.Close();
                    }
                    connection.Dispose();
                }

                // The .bak file is removed after success and failure alike. A failure to delete it
                // is only reported and does not change the result.
                if (backupCreated)
                {
                    try
                    {
                        File.Delete(filePathEdit + ".bak");
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show(e.Message, Properties.SRB_Strings_Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Creates relation between symbol and folder
        /// </summary>
        /// <param name="_symbolDb">full path to symbol library</param>
        /// <param name="_symbolId"></param>
        /// <param name="_folderId"></param>
        /// <param name="_symbolFolderCounter">newly created relation counter</param>
        /// <returns></returns>
        public bool CreateSymbolFolderRelation(string _symbolDb, long _symbolId, long _folderId, long _linkSymbolFolderCounter, out long _symbolFolderCounter)
        {
            _symbolFolderCounter = 0;
            bool res = false;

            // Zero ids are rejected because autonumber counters start above zero.
            if (string.IsNullOrEmpty(_symbolDb) || _symbolId == 0 || _folderId == 0)
            {
                return false;
            }

            if (!File.Exists(_symbolDb))
            {
                return false;
            }

            OleDbConnection connection = new OleDbConnection(GetConnectionText(_symbolDb));
            OleDbDataAdapter dataAdapter = null;
            OleDbTransaction dbTransaction = null;

            DataSet ds = new DataSet();
            try
            {
                connection.Open();
                dataAdapter = new OleDbDataAdapter(string.Format("select * from [GroupFolder] where [GroupCounter]={0:d} and [FolderCounter]={1:d}", _symbolId, _folderId), connection);
                OleDbCommandBuilder commandBuilder = new OleDbCommandBuilder(dataAdapter);
                commandBuilder.QuotePrefix = "[";
                commandBuilder.QuoteSuffix = "]";

                dataAdapter.Fill(ds, "GroupFolder");
                DataTable dt = ds.Tables["GroupFolder"];

                // An existing link for the same symbol and folder makes the call return false
                // without inserting anything, so this method never adds a second link for the same
                // pair.
                if (ds.Tables["GroupFolder"].Rows.Count > 0)
                {
                    ds.Clear();
                    ds.Dispose();
                    dataAdapter.Dispose();
                    connection.Close();

                    return false;
                }

                dbTransaction = connection.BeginTransaction();
                dataAdapter.SelectCommand.Transaction = dbTransaction;

                DataRow newRow = dt.NewRow();
                newRow["GroupCounter"] = _symbolId;
                newRow["FolderCounter"] = _folderId;
                // Links made here are always of type Shortcut, and _linkSymbolFolderCounter is
                // stored in LinkCounter as given.
                newRow["LinkType"] = SeeSymbolLinkType.Shortcut;
                newRow["LinkCounter"] = _linkSymbolFolderCounter;
                dt.Rows.Add(newRow);

                DataRow[] newRows = new DataRow[1];
                newRows[0] = newRow;

                this.dbConnection = connection;
                this.dbTransaction = dbTransaction;

                dataAdapter.RowUpdated += new OleDbRowUpdatedEventHandler(NewCounter_RowUpdated);
                dataAdapter.Update(newRows);

                long.TryParse((newRow["Counter"]).ToString(), out _symbolFolderCounter);
                this.dbConnection = null;
                this.dbTransaction = null;

                dbTransaction.Commit();
                res = true;
            }
            catch (Exception e)
            {
                res = false;
                if (dbTransaction != null)
                {
                    dbTransaction.Rollback();
                }

                MessageBox.Show(e.Message, Properties.SRB_Strings_Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                this.dbConnection = null;
                this.dbTransaction = null;

                if (ds != null)
                {
                    ds.Clear();
                    ds.Dispose();
                }

                if (dataAdapter != null)
                {
                    dataAdapter.Dispose();
                }

                if (connection != null)
                {
                    if (connection.State == ConnectionState.Open)
                    {
                        connection.Close();
                    }
                    connection.Dispose();
                }
            }

            return res;
        }

        /// <summary>
        /// Deletes symbol from database
        /// </summary>
        /// <param name="_symbolDb"></param>
        /// <param name="_symbolId"></param>
        /// <returns></returns>
        public bool DeleteSymbol(string _symbolDb, long _symbolId)
        {
            bool res = false;

            if (string.IsNullOrEmpty(_symbolDb) || _symbolId == 0)
            {
                return false;
            }

            if (!File.Exists(_symbolDb))
            {
                return false;
            }

            OleDbConnection connection = new OleDbConnection(GetConnectionText(_symbolDb));
            try
            {
                connection.Open();
                // Delegates to the connection overload, which runs its own transaction. This
                // wrapper only opens and closes the file.
                res = DeleteSymbol(connection, _symbolId);
            }
            catch (Exception e)
            {
                res = false;
                MessageBox.Show(e.Message, Properties.SRB_Strings_Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (connection != null)
                {
                    if (connection.State == ConnectionState.Open)
                    {
                        connection.Close();
                    }
                    connection.Dispose();
                }
            }

            return res;
        }

        /// <summary>
        /// Deletes symbol from database
        /// </summary>
        /// <param name="_connection"></param>
        /// <param name="_symbolId"></param>
        /// <returns></returns>
        public bool DeleteSymbol(OleDbConnection _connection, long _symbolId)
        {
            bool res = false;

            // The caller owns the connection. This overload only adds a transaction and leaves the
            // connection open.
            if (_connection == null || _symbolId == 0)
            {
                return false;
            }

            if (_connection.State != ConnectionState.Open)
            {
                return false;
            }

            OleDbTransaction dbTransaction = null;

            try
            {
                dbTransaction = _connection.BeginTransaction();
                // Only the Group row with this Counter is deleted, and no model file on disk is
                // touched by this method. An unknown id deletes nothing and still returns true.
                OleDbCommand cmd = new OleDbCommand(string.Format("delete from [Group] where [Counter] = {0:d}", _symbolId), _connection);
                cmd.Transaction = dbTransaction;
                cmd.ExecuteNonQuery();

                dbTransaction.Commit();
                res = true;
            }
            catch (Exception e)
            {
                res = false;
                if (dbTransaction != null)
                {
                    dbTransaction.Rollback();
                }

                MessageBox.Show(e.Message, Properties.SRB_Strings_Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return res;
        }

        /// <summary>
        /// Deletes symbol folder relation from database
        /// </summary>
        /// <param name="_symbolDb"></param>
        /// <param name="_symbolId"></param>
        /// <param name="_folderId"></param>
        /// <returns></returns>
        public bool DeleteSymbolFolderRelation(string _symbolDb, long _symbolId, long _folderId)
        {
            bool res = false;

            if (string.IsNullOrEmpty(_symbolDb) || _symbolId == 0 || _folderId == 0)
            {
                return false;
            }

            if (!File.Exists(_symbolDb))
            {
                return false;
            }

            OleDbConnection connection = new OleDbConnection(GetConnectionText(_symbolDb));
            OleDbTransaction dbTransaction = null;

            try
            {
                connection.Open();
                dbTransaction = connection.BeginTransaction();
                // Removes only the link between this symbol and this folder. The Group row and its
                // model file stay, so the symbol remains in any other folder it is linked to.
                OleDbCommand cmd = new OleDbCommand(string.Format("delete from [GroupFolder] where [GroupCounter]={0:d} and [FolderCounter]={1:d}", _symbolId, _folderId), connection);
                cmd.Transaction = dbTransaction;
                cmd.ExecuteNonQuery();

                dbTransaction.Commit();
                res = true;
            }
            catch (Exception e)
            {
                res = false;
                if (dbTransaction != null)
                {
                    dbTransaction.Rollback();
                }

                MessageBox.Show(e.Message, Properties.SRB_Strings_Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (connection != null)
                {
                    if (connection.State == ConnectionState.Open)
                    {
                        connection.Close();
                    }
                    connection.Dispose();
                }
            }

            return res;
        }

        /// <summary>
        /// Updates symbol in database
        /// </summary>
        /// <param name="_symbolDb"></param>
        /// <param name="_symbolId"></param>
        /// <param name="_name"></param>
        /// <param name="_description"></param>
        /// <returns></returns>
        public bool UpdateSymbol(string _symbolDb, long _symbolId, string _name, string _description)
        {
            bool res = false;

            if (string.IsNullOrEmpty(_symbolDb) || _symbolId == 0)
            {
                return false;
            }

            if (!File.Exists(_symbolDb))
            {
                return false;
            }

            OleDbConnection connection = new OleDbConnection(GetConnectionText(_symbolDb));
            try
            {
                connection.Open();
                res = UpdateSymbol(connection, _symbolId, _name, _description);
            }
            catch (Exception e)
            {
                res = false;
                MessageBox.Show(e.Message, Properties.SRB_Strings_Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (connection != null)
                {
                    if (connection.State == ConnectionState.Open)
                    {
                        connection.Close();
                    }
                    connection.Dispose();
                }
            }

            return res;
        }

        /// <summary>
        /// Updates symbol in database
        /// </summary>
        /// <param name="_connection"></param>
        /// <param name="_symbolId"></param>
        /// <param name="_name"></param>
        /// <param name="_description"></param>
        /// <returns></returns>
        public bool UpdateSymbol(OleDbConnection _connection, long _symbolId, string _name, string _description)
        {
            bool res = false;

            if (_connection == null || _symbolId == 0)
            {
                return false;
            }

            if (_connection.State != ConnectionState.Open)
            {
                return false;
            }

            OleDbTransaction dbTransaction = null;

            try
            {
                dbTransaction = _connection.BeginTransaction();
                // Name and description bind by position to the two ? placeholders, and null values
                // are stored as empty strings. The disk file and folder links are left unchanged.
                OleDbCommand cmd = new OleDbCommand(string.Format("update [Group] set [Group].GroupName = ?, [Group].GroupDescription = ? where [Counter] = {0:d}", _symbolId), _connection);
                cmd.Parameters.AddWithValue("@name", _name ?? string.Empty);
                cmd.Parameters.AddWithValue("@description", _description ?? string.Empty);
                cmd.Transaction = dbTransaction;
                cmd.ExecuteNonQuery();

                dbTransaction.Commit();
                res = true;
            }
            catch (Exception e)
            {
                res = false;
                if (dbTransaction != null)
                {
                    dbTransaction.Rollback();
                }

                MessageBox.Show(e.Message, Properties.SRB_Strings_Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return res;
        }

        /// <summary>
        /// Updates symbol model file from memory to disk
        /// </summary>
        /// <param name="_symbolDb"></param>
        /// <param name="_symbolId"></param>
        /// <param name="_symbolData"></param>
        /// <param name="_macro"></param>
        /// <returns></returns>
        public bool UpdateSymbol(string _symbolDb, long _symbolId, byte[] _symbolData, bool _macro)
        {
            bool res = false;

            if (string.IsNullOrEmpty(_symbolDb) || _symbolId == 0)
            {
                return false;
            }

            if (!File.Exists(_symbolDb))
            {
                return false;
            }

            OleDbConnection connection = new OleDbConnection(GetConnectionText(_symbolDb));
            try
            {
                connection.Open();
                // Although it shares the UpdateSymbol name, this overload rewrites only the model
                // file. The database rows are read, not changed.
                res = UpdateSymbolData(connection, _symbolId, _symbolData, _macro);
            }
            catch (Exception e)
            {
                res = false;
                MessageBox.Show(e.Message, Properties.SRB_Strings_Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (connection != null)
                {
                    if (connection.State == ConnectionState.Open)
                    {
                        connection.Close();
                    }
                    connection.Dispose();
                }
            }

            return res;
        }

        /// <summary>
        /// Updates symbol model file from memory to disk
        /// </summary>
        /// <param name="_connection"></param>
        /// <param name="_symbolId"></param>
        /// <param name="_symbolData"></param>
        /// <param name="_macro"></param>
        public bool UpdateSymbolData(OleDbConnection _connection, long _symbolId, byte[] _symbolData, bool _macro)
        {
            if (_connection == null || _symbolId == 0)
            {
                return false;
            }

            bool res = false;
            //Check for existing symbol
            OleDbDataAdapter dataAdapter = null;

            DataSet ds = new DataSet();
            bool backupCreated = false;
            string filePathNew = "";
            string filePathOld = "";
            try
            {
                // The row supplies DiskFile and DatabaseName, which together with the library
                // location give the model file path. If no row has the id, the result stays false
                // and no file is touched.
                dataAdapter = new OleDbDataAdapter(string.Format("select * from [Group] where [Counter]={0:d}", _symbolId), _connection);
                OleDbCommandBuilder commandBuilder = new OleDbCommandBuilder(dataAdapter);
                commandBuilder.QuotePrefix = "[";
                commandBuilder.QuoteSuffix = "]";

                dataAdapter.Fill(ds, "Group");

                if (ds.Tables["Group"].Rows.Count > 0)
                {
                    //Row found,this is the row we search
                    DataRow dr = ds.Tables["Group"].Rows[0];

                    string diskFile = dr["DiskFile"].ToString();
                    string symDb = dr["DatabaseName"].ToString();

                    if (_macro)
                    {
                        // The new path gets the extension for the requested kind. Changing _macro
                        // therefore moves the model between .sym3d and .msym3d under the same disk
                        // file name.
                        filePathNew = SeeSymbolManager.GetSymbolModelFilePath(_connection.DataSource, symDb, diskFile, ".msym3d");
                    }
                    else
                    {
                        filePathNew = SeeSymbolManager.GetSymbolModelFilePath(_connection.DataSource, symDb, diskFile, ".sym3d");
                    }

                    bool isOld = false;
                    // The existing file is found without a fixed extension. Its backup and
                    // possible removal follow the same steps as in CreateSymbol.
                    filePathOld = SeeSymbolManager.GetSymbolModelFilePath(_connection.DataSource, symDb, diskFile, out isOld);
                    if (File.Exists(filePathOld))
                    {
                        File.Copy(filePathOld, filePathOld + ".bak", true);

                        if (!filePathOld.Equals(filePathNew, StringComparison.OrdinalIgnoreCase))
                        {
                            //Delete old file
                            File.Delete(filePathOld);
                        }

                        backupCreated = true;
                    }

                    //Write file on disk as old file is deleted
                    SeeSymbolManager.WriteSymbolToModelFile(_symbolData, filePathNew, true);

                    res = true;
                }
            }
            catch (Exception e)
            {
                res = false;
                // After a failure the old file is copied back from .bak under its old name, which
                // restores the state before the call even if the old file had already been
                // deleted.
                if (backupCreated)
                {
                    try
                    {
                        File.Copy(filePathOld + ".bak", filePathOld, true);
                    }
                    catch (Exception e2)
                    {
                        MessageBox.Show(e2.Message, Properties.SRB_Strings_Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }

                MessageBox.Show(e.Message, Properties.SRB_Strings_Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (ds != null)
                {
                    ds.Clear();
                    ds.Dispose();
                }

                if (dataAdapter != null)
                {
                    dataAdapter.Dispose();
                }

                // The .bak file is removed on every path. The caller's connection is left open,
                // unlike in the wrapper overload, which closes its own.
                if (backupCreated)
                {
                    try
                    {
                        File.Delete(filePathOld + ".bak");
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show(e.Message, Properties.SRB_Strings_Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Loads Eqiupment symbol graphic
        /// Symbol is not disposed and returned
        /// </summary>
        /// <param name="_equipment"></param>
        /// <param name="_manufacturerMappingList"></param>
        /// <param name="_defaultAttOffset"></param>
        /// <param name="_defaultAttHeight"></param>
        /// <returns></returns>
        public SeeSymbol LoadEquipmentGraphic(SeeDbEquipment _equipment, SeeManufacturerInfoList _manufacturerMappingList, double _defaultAttOffset, double _defaultAttHeight, bool _createBlackBoxSymbol = true)
        {
            if (_equipment == null)
            {
                return null;
            }

            string manufacturerSymbolLibrary = "";
            if (_manufacturerMappingList != null)
            {
                // The manufacturer mapping supplies a list of library names separated by ';'. That
                // list is tried only when the equipment has no SymbolPath. Without a mapping or a
                // match, the list stays empty.
                SeeManufacturerInfo manufInfo = _manufacturerMappingList.Find(_equipment.Manufacturer);
                if (manufInfo != null)
                {
                    manufacturerSymbolLibrary = manufInfo.SymbolLibrary;
                }
            }

            // The returned symbol belongs to the caller. Null comes back when the equipment is
            // null, or when nothing is found and _createBlackBoxSymbol is false.
            return LoadSymbol(_equipment, manufacturerSymbolLibrary, _defaultAttOffset, _defaultAttHeight, _createBlackBoxSymbol);
        }

        /// <summary>
        /// Loads specific symbol referenced by library full path, folder name and symbol name
        /// Symbol is not disposed and returned
        /// </summary>
        /// <param name="_symbolDb"></param>
        /// <param name="_symbolFolder"></param>
        /// <param name="_symbol"></param>
        /// <param name="_loadOldVersions">Indicates if we load old versions of library</param>
        /// <returns></returns>
        public SeeSymbol LoadSymbol(string _symbolDb, string _symbolFolder, string _symbol, bool _loadOldVersions = false)
        {
            // An empty folder means the symbol is searched across all folders of the library. The
            // first match, ordered by folder name and then symbol name, is taken.
            bool ignoreFolder = false;
            if (string.IsNullOrEmpty(_symbolFolder))
            {
                ignoreFolder = true;
            }

            return LoadSymbolEx(_symbolDb, _symbolFolder, _symbol, ignoreFolder, _loadOldVersions);
        }

        /// <summary>
        /// Loads All symbols in specific folder referenced by library full path and folder name 
        /// Symbols have not DiskFile and DiskPath properties set
        /// </summary>
        /// <param name="_symbolDb"></param>
        /// <param name="_symbolFolder"></param>
        /// <param name="_loadOldVersions">Indicates if we load old versions of library</param>
        /// <returns></returns>
        public List<SeeSymbol> LoadSymbols(string _symbolDb, string _symbolFolder, bool _loadOldVersions = false)
        {
            // The folder is required here; an empty folder returns null.
            return LoadSymbolsEx(_symbolDb, _symbolFolder, _loadOldVersions);
        }

        /// <summary>
        /// Gets valid Rev letter for specified symbol database
        /// </summary>
        /// <param name="_connection"></param>
        /// <returns></returns>
        public string GetRevisionSymbolDb(OleDbConnection _connection)
        {
            if (_connection == null)
            {
                return string.Empty;
            }

            if (_connection.State != ConnectionState.Open)
            {
                return string.Empty;
            }

            string rev = string.Empty;
            using (OleDbDataAdapter dataAdapterInfo = new OleDbDataAdapter("select * from [Info]", _connection))
            {
                using (DataSet dataSetInfo = new DataSet())
                {
                    dataAdapterInfo.Fill(dataSetInfo, "Info");
                    if (dataSetInfo.Tables["Info"].Rows.Count > 0)
                    {
                        DataRow rowInfo = dataSetInfo.Tables["Info"].Rows[0];
                        if (rowInfo != null)
                        {
                            // A library without a Revision column gives an empty string, as does
                            // one without Info rows.
                            if (rowInfo.Table.Columns.Contains("Revision"))
                            {
                                rev = rowInfo["Revision"].ToString();
                            }
                        }
                    }
                }
            }

            return rev;
        }

        /// <summary>
        /// Gets symbol data from disk
        /// </summary>
        /// <param name="_connection"></param>
        /// <param name="_dataRow"></param>
        /// <param name="_macro">Indicates symbol is macro or normal symbol</param>
        /// <returns></returns>
        public byte[] GetSymbolData(OleDbConnection _connection, DataRow _dataRow, out bool _macro)
        {
            string filePath = "";
            // The resolved file path is discarded; only the data and the macro flag are returned.
            return GetSymbolData(_connection, _dataRow, out filePath, out _macro);
        }

        /// <summary>
        /// Verifies if specified symbol exists in database and returns symbol id
        /// </summary>
        /// <param name="_symbolPath">Path without slash where library is located and symbol folder and name separated with single slash</param>
        /// <param name="_checkIfCanUpdate">Indicates if we consider database as read only</param>
        /// <param name="_symbolId"></param>
        /// <param name="_macro">Indicates if symbol is macro or normal symbol</param>
        /// <returns></returns>
        public bool SymbolExists(string _symbolPath, bool _checkIfCanUpdate, out long _symbolId, out bool _macro)
        {
            _macro = false;
            _symbolId = 0;

            // DefaultSymbolDirectory is required because the library file is derived from the
            // symbol path and located inside that directory.
            if (string.IsNullOrEmpty(defaultSymbolDirectory))
            {
                return false;
            }

            if (string.IsNullOrEmpty(_symbolPath))
            {
                return false;
            }

            string executableName = "";
            string folderAndSymbol = "";
            string symFolder = "";
            // ReadSymbolName splits the path into executableName, folderAndSymbol and symFolder.
            // The false argument differs from the equipment lookups, which pass true.
            if (!SeeSymbolManager.ReadSymbolName(_symbolPath, out executableName, out folderAndSymbol, out symFolder, false))
            {
                return false;
            }

            // Example: directory C:\Lib\ and executableName Pumps give C:\Lib\Pumps.ses3d.
            string symbolDb = Path.Combine(defaultSymbolDirectory, executableName + ".ses3d");

            bool res = false;

            try
            {
                //Check for existing symbol
                if (!File.Exists(symbolDb))
                {
                    return false;
                }

                using (OleDbConnection connection = new OleDbConnection(GetConnectionText(symbolDb)))
                {
                    connection.Open();

                    // With both flags false, only a library at the current version passes. Older
                    // libraries are neither converted nor searched here.
                    if (!VerifySymbolDBVersion(connection, false))
                    {
                        connection.Close();
                        return false;
                    }

                    if (_checkIfCanUpdate)
                    {
                        if (!CanUpdateSymbolDb(connection))
                        {
                            connection.Close();
                            return false;
                        }
                    }

                    string foundFolderId = "";
                    string fFullFolderPath = "";
                    // folderAndSymbol is resolved as the folder path, and symFolder is then
                    // matched as the GroupName inside that folder.
                    if (FindFolder(connection, folderAndSymbol, out foundFolderId, out fFullFolderPath) == true)
                    {
                        string s = String.Format("SELECT Group.Counter, Group.DiskFile, Group.DatabaseName FROM [Group] INNER JOIN GroupFolder ON Group.Counter = GroupFolder.GroupCounter WHERE ([FolderCounter]={0} AND [GroupName]=?)", foundFolderId);
                        using (OleDbDataAdapter symbolAdapter = new OleDbDataAdapter(s, connection))
                        {
                            symbolAdapter.SelectCommand.Parameters.AddWithValue("@name", symFolder ?? string.Empty);
                            OleDbCommandBuilder symbolGroupCommandBuilder = new OleDbCommandBuilder(symbolAdapter);
                            symbolGroupCommandBuilder.QuotePrefix = "[";
                            symbolGroupCommandBuilder.QuoteSuffix = "]";

                            using (DataSet symbolDataSet = new DataSet())
                            {
                                symbolAdapter.Fill(symbolDataSet, "Group");

                                if (symbolDataSet.Tables["Group"].Rows.Count > 0)
                                {
                                    DataRow symbolGroupRow = symbolDataSet.Tables["Group"].Rows[0];
                                    if (symbolGroupRow != null)
                                    {
                                        long.TryParse(symbolGroupRow["Counter"].ToString(), out _symbolId);

                                        string diskFile = symbolGroupRow["DiskFile"].ToString();
                                        string symDb = symbolGroupRow["DatabaseName"].ToString();

                                        //Check macro
                                        SeeSymbolManager.GetSymbolModelFilePath(connection.DataSource, symDb, diskFile, out _macro);
                                    }

                                    // Existence is reported as soon as a row is found, even if its
                                    // Counter could not be parsed and _symbolId stayed 0.
                                    res = true;
                                }
                            }
                        }

                    }
                    connection.Close();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, Properties.SRB_Strings_Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return res;
        }

        /// <summary>
        /// Verifies if specified symbol exists in database
        /// </summary>
        /// <param name="_connection"></param>
        /// <param name="_folderName"></param>
        /// <param name="_symbolName"></param>
        /// <param name="_symbolId"></param>
        /// <param name="_symbolFileName"></param>
        /// <param name="_symbolFullPath"></param>
        /// <returns></returns>
        public bool SymbolExists(OleDbConnection _connection, string _folderName, string _symbolName, out long _symbolId, out string _symbolFileName, out string _symbolFullPath)
        {
            _symbolId = 0;
            _symbolFileName = "";
            _symbolFullPath = "";
            bool ignoreFolder = false;
            if (string.IsNullOrEmpty(_folderName))
            {
                ignoreFolder = true;
            }

            SeeSymbol _seeSymbol = null;
            return SymbolExists(_connection, _folderName, _symbolName, ignoreFolder, false, false, out _symbolId, out _symbolFileName, out _symbolFullPath, out _seeSymbol);
        }

        /// <summary>
        /// Update symbol libraries from specified zip/rar symbol library
        /// </summary>
        /// <param name="fullFileName"></param>
        /// <returns></returns>
        public bool UpdateSymbolLibrary(string fullFileName, string _symbolPath)
        {
            bool res = false;
            try
            {
                // A trailing backslash is added so the download path can be built by
                // concatenation.
                if (!_symbolPath.EndsWith("\\"))
                {
                    _symbolPath += "\\";
                }
                // fullFileName is opened as a library to read its LibraryVersion. A missing or
                // unreadable file gives null, and the method then returns false.
                SymbolLibraryInfo localLibrary = GetSymbolVersion(fullFileName);
                string fileName = Path.GetFileNameWithoutExtension(fullFileName);
                // The remote list is matched by exact, case-sensitive file name. If the remote
                // list is null or contains two entries with that name, an exception is thrown, and
                // the outer catch turns it into false.
                SymbolLibraryInfo remoteLibrary = GetRemoteSymbolLibrariesInfos().Libraries.SingleOrDefault(lib => lib.LibraryName.Equals(fileName));

                if (remoteLibrary != null)
                {
                    if (localLibrary != null)
                    {
                        // Only a strictly newer remote version leads to the offer. An equal or
                        // older version returns false without asking.
                        if (remoteLibrary.LibraryVersion > localLibrary.LibraryVersion)
                        {
                            if (MessageBox.Show(string.Format(Properties.SRB_Strings_Resources.MsgUpdateAll, remoteLibrary.FileSize), string.Format(Properties.SRB_Strings_Resources.NewSymbolVerison, fileName), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                string fileToDownloadPath = "";
                                string nameOndisc = string.Format("{0}.zip", fileName);
                                fileToDownloadPath = _symbolPath + nameOndisc;
                                // The archive is saved as name.zip in the symbol directory, and
                                // the result of FTPManager.Download becomes the return value.
                                res = FTPManager.Instance.Download(nameOndisc, fileToDownloadPath, _symbolPath);
                            }
                        }
                    }
                }
            }
            catch
            {
                return false;
            }
            return res;
        }

        /// <summary>
        /// Upgrades all symbol libraries in specified location
        /// </summary>
        public void CheckUpdateAllLibraries(List<SymbolLibraryInfo> symbolsInfo, string _symbolPath)
        {
            // A trailing backslash is added so each local archive path can be built by plain
            // formatting.
            if (!_symbolPath.EndsWith("\\"))
            {
                _symbolPath += "\\";
            }

            string localPath = "";
            string fileToDownload = "";
            // Each entry marked ToUpdate or New is downloaded to name.zip in the symbol directory
            // and marked Updated when the download reports success. Failed downloads keep their
            // status, other entries are skipped, and the list is changed in place.
            foreach (SymbolLibraryInfo lib in symbolsInfo)
            {
                localPath = string.Format("{0}{1}.zip", _symbolPath, lib.LibraryName);
                fileToDownload = string.Format("{0}.zip", lib.LibraryName);
                if (lib.Status == LibraryStatus.ToUpdate || lib.Status == LibraryStatus.New)
                {
                    if (FTPManager.Instance.Download(fileToDownload, localPath, _symbolPath))
                    {
                        lib.Status = LibraryStatus.Updated;
                    }
                }
            }
        }

        /// <summary>
        /// Check new libraries in local location and on server
        /// </summary>
        /// <param name="_symbolPath"></param>
        /// <returns></returns>
        public SymbolLibrariesInfos GetListOfNewerLibraries(string _symbolPath)
        {
            try
            {
                List<SymbolLibraryInfo> local = GetLocalSymbolLibrariesInfos(_symbolPath);
                SymbolLibrariesInfos remote = GetRemoteSymbolLibrariesInfos();

                if (remote != null)
                {
                    if (remote.Libraries.Count > 0)
                    {
                        bool findInLocal = false;
                        // Each remote entry gets a status from a case-insensitive name match
                        // against the local list. Example: remote Pumps 5 against local Pumps 3
                        // becomes ToUpdate; remote Pumps 3 against local 3 or 4 becomes Updated;
                        // remote Valves with no local file becomes New. Null local entries, from
                        // files that failed to open, are skipped.
                        for (int i = 0; i < remote.Libraries.Count; i++)
                        {
                            findInLocal = false;
                            for (int j = 0; j < local.Count; j++)
                            {
                                if (local[j] != null && remote.Libraries[i].LibraryName.Equals(local[j].LibraryName, StringComparison.OrdinalIgnoreCase))
                                {
                                    findInLocal = true;
                                    if (remote.Libraries[i].LibraryVersion > local[j].LibraryVersion)
                                    {
                                        remote.Libraries[i].Status = LibraryStatus.ToUpdate;
                                    }
                                    else
                                    {
                                        remote.Libraries[i].Status = LibraryStatus.Updated;
                                    }
                                    break;
                                }
                            }
                            if (!findInLocal)
                            {
                                remote.Libraries[i].Status = LibraryStatus.New;
                            }
                        }
                    }
                }
                // The remote object is returned with its statuses set, or null when it could not
                // be read. Any exception also gives null, without a message box.
                return remote;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Locks/Unlock symbol database to be read only
        /// </summary>
        /// <param name="symbolDb"></param>
        /// <param name="readOnly"></param>
        /// <returns></returns>
        public bool LockUnlockSymbolDB(string symbolDb, int readOnly)
        {
            if (string.IsNullOrEmpty(symbolDb))
            {
                return false;
            }

            if (!File.Exists(symbolDb))
            {
                return false;
            }

            bool res = false;

            OleDbConnection connection = new OleDbConnection(GetConnectionText(symbolDb));
            OleDbTransaction dbTransaction = null;
            try
            {
                connection.Open();

                dbTransaction = connection.BeginTransaction();
                // readOnly is written as a number into the ReadOnly field. There is no WHERE
                // clause, so every Info row gets the value.
                OleDbCommand cmd = new OleDbCommand(string.Format("update [Info] set [Info].[ReadOnly] = {0:d} ", readOnly), connection);
                cmd.Transaction = dbTransaction;
                cmd.ExecuteNonQuery();

                dbTransaction.Commit();
                res = true;
            }
            catch (Exception e)
            {
                res = false;
                if (dbTransaction != null)
                {
                    dbTransaction.Rollback();
                }

                MessageBox.Show(e.Message, Properties.SRB_Strings_Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (connection != null)
                {
                    if (connection.State == ConnectionState.Open)
                    {
                        connection.Close();
                    }
                    connection.Dispose();
                }
            }

            return res;
        }
        #endregion

        #region Protected methods
        /// <summary>
        /// Verify if a column exists in a table
        /// </summary>
        /// <param name="_connection"></param>
        /// <param name="_tableName"></param>
        /// <param name="_columnName"></param>
        /// <returns></returns>
        public bool CheckIfColumnExists(OleDbConnection _connection, string _tableName, string _columnName)
        {
            bool res = false;

            // The restriction array is catalog, schema, table and column, so the schema query
            // returns rows only for that column of that table.
            if (_connection.GetSchema("Columns", new String[] { null, null, _tableName, _columnName }).Rows.Count > 0)
            {
                res = true;
            }

            return res;
        }

        /// <summary>
        /// Returns full path of folder
        /// </summary>
        /// <param name="_connection"></param>
        /// <param name="_folderId"></param>
        /// <returns>full folder path</returns>
        public string GetFolderFullPath(OleDbConnection _connection, string _folderId)
        {
            string fullFolderPath = "";
            using (OleDbDataAdapter folderAdapter = new OleDbDataAdapter("select [Counter], [Folder], [ParentCounter] from [Folder]", _connection))
            {
                OleDbCommandBuilder folderGroupCommandBuilder = new OleDbCommandBuilder(folderAdapter);
                folderGroupCommandBuilder.QuotePrefix = "[";
                folderGroupCommandBuilder.QuoteSuffix = "]";

                using (DataSet folderDataSet = new DataSet())
                {
                    folderAdapter.Fill(folderDataSet, "Folder");

                    DataTable dtFolder = folderDataSet.Tables["Folder"];
                    DataRow[] rowsFolder = null;
                    string counter = _folderId;
                    // Walks upward from the folder through ParentCounter, prepending each name.
                    // Example: rows 9 Small (parent 4) and 4 Pumps (parent 0) build Small\ and
                    // then Pumps\Small\, stop at parent 0, and the trim gives Pumps\Small. An
                    // unknown id returns an empty string.
                    rowsFolder = dtFolder.Select("[Counter] = " + counter);
                    //Build refrence folder name
                    while (rowsFolder != null && rowsFolder.Count() > 0)
                    {
                        DataRow rowFolder = rowsFolder[0];

                        fullFolderPath = rowFolder["Folder"].ToString() + "\\" + fullFolderPath;
                        counter = rowFolder["ParentCounter"].ToString();

                        // Parent 0 marks a top-level folder. The loop also stops when a parent id
                        // has no row.
                        if (counter == "0")
                        {
                            break;
                        }

                        rowsFolder = dtFolder.Select("[Counter] = " + counter);
                    }

                    fullFolderPath = fullFolderPath.Trim('\\');
                }
            }

            return fullFolderPath;
        }

        /// <summary>
        /// Returns Library\Folders\....\Symbol path by GroupFolder.Counter
        /// </summary>
        /// <param name="_symbolDb"></param>
        /// <param name="_relationCounter"></param>
        /// <returns>full symbol path</returns>
        public string GetOriginalSymbolPath(string _symbolDb, long _relationCounter)
        {
            string fullSymbolPath = "";
            if (string.IsNullOrEmpty(_symbolDb) || _relationCounter == 0)
            {
                return fullSymbolPath;
            }

            if (!File.Exists(_symbolDb))
            {
                return fullSymbolPath;
            }

            OleDbConnection connection = new OleDbConnection(GetConnectionText(_symbolDb));
            try
            {
                connection.Open();

                // The relation counter selects one GroupFolder row, which gives the symbol's name,
                // its DatabaseName and the folder holding that link.
                using (OleDbDataAdapter dataAdapterGroupFolder = new OleDbDataAdapter(string.Format("SELECT Group.GroupName, Group.DatabaseName, GroupFolder.FolderCounter FROM [Group] INNER JOIN GroupFolder ON Group.Counter = GroupFolder.GroupCounter WHERE(((GroupFolder.Counter) = {0:d}))", _relationCounter), connection))
                {
                    OleDbCommandBuilder symbolGroupCommandBuilder = new OleDbCommandBuilder(dataAdapterGroupFolder);
                    symbolGroupCommandBuilder.QuotePrefix = "[";
                    symbolGroupCommandBuilder.QuoteSuffix = "]";

                    using (DataSet dataSetGroups = new DataSet())
                    {
                        dataAdapterGroupFolder.Fill(dataSetGroups, "GroupFolder");
                        DataTable dtGroups = dataSetGroups.Tables["GroupFolder"];

                        if (dtGroups.Rows.Count > 0)
                        {
                            DataRow row = dtGroups.Rows[0];
                            // Example: DatabaseName Pumps, folder path Std\Small and GroupName P1
                            // give Pumps\Std\Small\P1. When no row matches, the empty string is
                            // returned.
                            fullSymbolPath = row["DatabaseName"].ToString() + "\\" + GetFolderFullPath(connection, row["FolderCounter"].ToString()) + "\\" + row["GroupName"].ToString();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, Properties.SRB_Strings_Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (connection != null)
                {
                    if (connection.State == ConnectionState.Open)
                    {
                        connection.Close();
                    }
                    connection.Dispose();
                }
            }

            return fullSymbolPath;
        }

        /// <summary>
        /// Renames Symbol database name stored in symbol library
        /// </summary>
        /// <param name="_symbolDb"></param>
        /// <param name="_oldName"></param>
        /// <param name="_newName"></param>
        /// <returns></returns>
        public bool RenameSymbolDatabaseName(string _symbolDb, string _oldName, string _newName)
        {
            bool res = false;
            if (string.IsNullOrEmpty(_symbolDb))
            {
                return res;
            }

            if (!File.Exists(_symbolDb))
            {
                return res;
            }
            OleDbTransaction dbTransaction = null;
            OleDbConnection connection = new OleDbConnection(GetConnectionText(_symbolDb));
            try
            {
                connection.Open();
                dbTransaction = connection.BeginTransaction();
                // Every symbol row whose DatabaseName equals the old name takes the new one.
                // Parameters bind by position, new name first to match the SET placeholder, and
                // null names count as empty strings. Model files on disk are not moved by this
                // method.
                OleDbCommand cmd = new OleDbCommand("update [Group] set [Group].[DatabaseName] = ? where [Group].[DatabaseName] = ?", connection);
                cmd.Parameters.AddWithValue("@newName", _newName ?? string.Empty);
                cmd.Parameters.AddWithValue("@oldName", _oldName ?? string.Empty);
                cmd.Transaction = dbTransaction;
                cmd.ExecuteNonQuery();

                dbTransaction.Commit();
                res = true;
            }
            catch (Exception e)
            {
                res = false;
                if (dbTransaction != null)
                {
                    dbTransaction.Rollback();
                }
                MessageBox.Show(e.Message, Properties.SRB_Strings_Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (connection != null)
                {
                    if (connection.State == ConnectionState.Open)
                    {
                        connection.Close();
                    }
                    connection.Dispose();
                }
            }

            return res;
        }

        /// <summary>
        /// Validates equipment component for black box creation
        /// Does not search symbols included in blocks
        /// </summary>
        /// <param name="_equipment"></param>
        /// <param name="_manufacturerMappingList"></param>
        /// <param name="_errorText"></param>
        /// <returns></returns>
        public bool ValidateEquipmentSymbol(SeeDbEquipment _equipment, SeeManufacturerInfoList _manufacturerMappingList, out string _errorText)
        {
            // The error text starts as the not-loaded message, switches to the empty-path message
            // when no SymbolPath is set, and is cleared only when the symbol is found.
            _errorText = Properties.SRB_Strings_Resources.Symbol_not_loaded;
            if (_equipment == null)
            {
                return false;
            }

            string manufacturerSymbolLibrary = "";
            if (_manufacturerMappingList != null)
            {
                SeeManufacturerInfo manufInfo = _manufacturerMappingList.Find(_equipment.Manufacturer);
                if (manufInfo != null)
                {
                    manufacturerSymbolLibrary = manufInfo.SymbolLibrary;
                }
            }

            bool exists = false;
            string symbolDb = defaultSymbolDirectory;
            long symbolId = 0;
            string filePath = "";
            string fullPath = "";
            // Uses the same search order as loading equipment graphics: an explicit SymbolPath is
            // used alone, and only without one are the manufacturer libraries searched by
            // equipment name. Only existence is checked; nothing is loaded and no black box is
            // considered.
            if (!string.IsNullOrWhiteSpace(_equipment.SymbolPath))
            {
                string executableName = "";
                string folderAndSymbol = "";
                string symFolder = "";
                if (SeeSymbolManager.ReadSymbolName(_equipment.SymbolPath, out executableName, out folderAndSymbol, out symFolder, true))
                {
                    exists = SymbolExists(Path.Combine(symbolDb, executableName + ".ses3d"), folderAndSymbol, symFolder, out symbolId, out filePath, out fullPath);
                }
            }
            else
            {
                _errorText = Properties.SRB_Strings_Resources.Symbol_path_empty;
                //Find in library
                if (!string.IsNullOrWhiteSpace(manufacturerSymbolLibrary) && !string.IsNullOrWhiteSpace(_equipment.Name))
                {
                    // Example: Pumps;Valves checks Pumps.ses3d and then Valves.ses3d in the
                    // default directory. The search stops at the first library that has a symbol
                    // named after the equipment in any folder.
                    string[] tokens = manufacturerSymbolLibrary.Split(new char[] { ';' });
                    if (tokens != null)
                    {
                        foreach (string token in tokens)
                        {
                            if (!string.IsNullOrWhiteSpace(token))
                            {
                                exists = SymbolExists(Path.Combine(symbolDb, token.Trim() + ".ses3d"), "", _equipment.Name, out symbolId, out filePath, out fullPath);
                                if (exists)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            if (exists)
            {
                _errorText = "";
            }

            return exists;
        }
        #endregion

        #region Protected methods
        /// <summary>
        /// Create black box symbol
        /// </summary>
        /// <param name="_equipment"></param>
        /// <param name="defaultAttOffset"></param>
        /// <param name="defaultAttHeight"></param>
        /// <returns></returns>
        protected SeeSymbol CreateBlackBoxSymbol(SeeDbEquipment _equipment, double defaultAttOffset, double defaultAttHeight)
        {
            // Pins are laid out in pairs, one on the back face and one on the front face of each
            // column, so half the connection count gives the number of columns.
            int maxColumnsCount = SeeCoreMathUtility.Round((double)(_equipment.Connections.Count) / 2);

            double width = _equipment.DimensionX;
            double depth = _equipment.DimensionY;
            double height = _equipment.DimensionZ;
            // Zero dimensions get defaults: width from the column count, depth 150 and height 100.
            // Example: 4 connections give 2 columns and width (2+1)*50 = 150, so offsetY = 150/3 =
            // 50, pins sit at x = 50 and x = 100, and offsetZ = 50 at half the default height.
            if (width == 0)
            {
                width = (maxColumnsCount + 1) * 50;
            }

            if (depth == 0)
            {
                depth = 150;
            }

            if (height == 0)
            {
                height = 100;
            }

            double offsetY = width / (maxColumnsCount + 1);
            double offsetZ = height / 2;

            // Block names are fresh GUIDs so that blocks from different generated symbols do not
            // clash by name.
            string blockName = Guid.NewGuid().ToString();
            SeeSymbol symbol = new SeeSymbol("", "", new Point3D(0, 0, 0), 0);

            //Main block
            Block mainBlock = new Block(blockName);
            mainBlock.Units = linearUnitsType.Millimeters;
            // A single box solid stands for the equipment. It takes its color from the reference,
            // which is set to wheat below.
            Solid equipmentBox = Solid.CreateBox(width, depth, height);
            equipmentBox.ColorMethod = colorMethodType.byParent;
            equipmentBox.Color = Color.FromArgb(255, Color.Wheat);
            mainBlock.Entities.Add(equipmentBox);

            symbol.Blocks.Add(mainBlock);

            BlockReference mainRef = new BlockReference(new Point3D(0, 0, 0), blockName, 0);

            // ComponentData carries the equipment id, the planes and the connections. The loop
            // below fills its connection list in step with the pin blocks.
            ComponentData compData = new ComponentData(_equipment.Id);
            mainRef.EntityData = compData;
            mainRef.ColorMethod = colorMethodType.byEntity;
            mainRef.Color = Color.FromArgb(255, Color.Wheat);

            //Create plane data
            switch (_equipment.ComponentType)
            {
                //Plane data
                case "$Component":
                case "$Relay Coil":
                case "$Terminal":
                    // Components, relay coils and terminals get a plane named $Rail; every other
                    // type gets one named Main Plane. Both planes lie on the bottom face, spanning
                    // the box footprint from the origin.
                    compData.Planes.Add(new PlaneData(new Point3D(0, 0, 0), new Point3D(width, 0, 0), new Point3D(width, depth, 0), "$Rail"));
                    break;
                default:
                    compData.Planes.Add(new PlaneData(new Point3D(0, 0, 0), new Point3D(width, 0, 0), new Point3D(width, depth, 0), "Main Plane"));
                    break;
            }

            symbol.Entities.Add(mainRef);

            //Create component attributes
            SeeBaseUtility.CreateDefaultComponentAttributes(mainBlock, mainRef, new Point3D(0, 0, 0), new Size3D(width, depth, height), defaultAttHeight, defaultAttOffset, symbol.TextStyles, _equipment.ComponentType, _equipment.ComponentNumberingPrefix);

            //Set attributes
            SeeBaseUtility.SetAttributeValue(mainRef, "$NotInList", _equipment.NotInList.ToString());
            // Attribute values are copied from the equipment after the default attributes have
            // been created. The same set is written for symbols loaded from a library.
            SeeBaseUtility.SetAttributeValue(mainRef, "$Function", _equipment.Function);
            SeeBaseUtility.SetAttributeValue(mainRef, "$Location", _equipment.Location);
            SeeBaseUtility.SetAttributeValue(mainRef, "$Product", _equipment.Product);
            SeeBaseUtility.SetAttributeValue(mainRef, "$Description", _equipment.ComponentDescription);
            SeeBaseUtility.SetAttributeValue(mainRef, "$Equipment", _equipment.Name);
            SeeBaseUtility.SetAttributeValue(mainRef, "$EquipmentClass", _equipment.GroupName);
            SeeBaseUtility.SetAttributeValue(mainRef, "$Manufacturer", _equipment.Manufacturer);

            //Create connections
            string attText = "";
            Point3D insPoint = null;
            Point3D routDirEndPoint = null;
            Line line = null;
            // k is the column index. It starts at 1 and advances after each odd connection, so
            // connections 0 and 1 share column 1, 2 and 3 share column 2, and so on.
            int k = 1;
            // Length of the short red direction line drawn at each pin.
            double lineHalfLength = 5;
            Vector3D rotationVector = null;
            alignmentType alignment = alignmentType.TopLeft;

            for (int i = 0; i < _equipment.Connections.Count; i++)
            {
                PelvaVel.SeeDbConnection conn = _equipment.Connections[i];
                // A non-zero route direction means the connection has its own position and
                // direction. The direction is normalized and scaled to the line length, so every
                // pin line is 5 units long.
                if (conn.RouteDirectionX != 0 || conn.RouteDirectionY != 0 || conn.RouteDirectionZ != 0)
                {
                    rotationVector = new Vector3D(conn.RouteDirectionX, conn.RouteDirectionY, conn.RouteDirectionZ);
                    rotationVector.Normalize();
                    rotationVector.Length = lineHalfLength;
                }
                else
                {
                    rotationVector = null;
                }

                alignment = alignmentType.TopLeft;
                // Without a route direction, even connections go on the back face at y = depth
                // with a line pointing +5 in y. Odd ones go on the front face at y = 0, pointing
                // -5 in y, with baseline-left text.
                if (i % 2 == 0)
                {
                    if (rotationVector == null)
                    {
                        insPoint = new Point3D(k * offsetY, depth, offsetZ);
                        line = new Line(insPoint, new Point3D(k * offsetY, depth + lineHalfLength, offsetZ));
                    }
                }
                else
                {
                    if (rotationVector == null)
                    {
                        insPoint = new Point3D(k * offsetY, 0, offsetZ);
                        line = new Line(insPoint, new Point3D(k * offsetY, 0 - lineHalfLength, offsetZ));
                    }

                    k++;
                    alignment = alignmentType.BaselineLeft;
                }

                if (rotationVector != null)
                {
                    // With a route direction the pin sits at the connection's own position and the
                    // line runs along that direction. The text alignment is derived from the line.
                    // k still advances for odd connections, so the automatic layout of later pins
                    // keeps its columns.
                    insPoint = new Point3D(conn.PosX, conn.PosY, conn.PosZ);
                    routDirEndPoint = (Point3D)insPoint.Clone();
                    routDirEndPoint.TransformBy(new Translation(rotationVector));
                    line = new Line(insPoint, routDirEndPoint);
                    alignment = SeeBaseUtility.GetTextAlignment(insPoint, routDirEndPoint);
                }

                line.ColorMethod = colorMethodType.byEntity;
                line.Color = Color.Red;
                // The line is tagged with DirectionData, and the pin reference below with
                // ConnectionPresentationData carrying the connection index i.
                line.EntityData = new DirectionData();

                blockName = Guid.NewGuid().ToString();
                // Each pin is its own block, with its base point at the pin, referenced from
                // inside the main block.
                Block cylinderBlock = new Block(blockName, (Point3D)insPoint.Clone());
                cylinderBlock.Units = linearUnitsType.Millimeters;

                cylinderBlock.Entities.Add(line);

                symbol.Blocks.Add(cylinderBlock);

                BlockReference cylinderRef = new BlockReference((Point3D)insPoint.Clone(), blockName, 0);
                cylinderRef.EntityData = new ConnectionPresentationData(i);

                attText = conn.Text;
                // Attribute $C0, $C1 and so on is placed at the pin and shows the connection's
                // text. The same index i ties the pin reference, the attribute and the
                // ConnectionData entry together.
                SeeBaseUtility.CreateAttribute(mainBlock, mainRef, cylinderRef.InsertionPoint.X, cylinderRef.InsertionPoint.Y, cylinderRef.InsertionPoint.Z, "$C" + i.ToString(), "", attText, alignment, true, defaultAttHeight, symbol.TextStyles, true);

                mainBlock.Entities.Add(cylinderRef);
                // The ConnectionData entry keeps the equipment connection id, the index and the
                // text, in the same order as the pins.
                compData.Connections.Add(new ConnectionData(conn.Id, i, attText, "", 0));
            }

            return symbol;
        }

        /// <summary>
        /// Scales symbol by dimension
        /// </summary>
        /// <param name="seeSymbol"></param>
        /// <param name="dimX"></param>
        /// <param name="dimY"></param>
        /// <param name="dimZ"></param>
        private void ScaleSymbol(SeeSymbol seeSymbol, double dimX, double dimY, double dimZ)
        {
            if (seeSymbol == null)
            {
                return;
            }

            // All three zero means no size was requested, so the symbol is left as loaded.
            if (dimX == 0 && dimY == 0 && dimZ == 0)
            {
                return;
            }

            Size3D szSym = seeSymbol.GetBoundBoxSize();

            double scaleX = 1;
            double scaleY = 1;
            double scaleZ = 1;

            // Each axis is scaled separately. A zero requested size, or a flat bounding box on
            // that axis, keeps the factor at 1. Example: a box of 200 x 100 x 50 with dimX 400 and
            // the others 0 gives factors 2, 1 and 1.
            if (dimX != 0 && szSym.X != 0)
            {
                scaleX = dimX / szSym.X;
            }

            if (dimY != 0 && szSym.Y != 0)
            {
                scaleY = dimY / szSym.Y;
            }

            if (dimZ != 0 && szSym.Z != 0)
            {
                scaleZ = dimZ / szSym.Z;
            }

            seeSymbol.Scale(scaleX, scaleY, scaleZ);
        }

        /// <summary>
        /// Verifies if specified symbol exists in database
        /// </summary>
        /// <param name="_connection"></param>
        /// <param name="_folderName"></param>
        /// <param name="_symbolName"></param>
        /// <param name="_ignoreFolder"></param>
        /// <param name="_loadData"></param>
        /// <param name="_loadOldVersions">Indicates if we also load symbol version higher</param>
        /// <param name="_symbolId"></param>
        /// <param name="_symbolFileName"></param>
        /// <param name="_symbolFullPath"></param>
        /// <param name="_seeSymbol"></param>
        /// <returns></returns>
        private bool SymbolExists(OleDbConnection _connection, string _folderName, string _symbolName, bool _ignoreFolder, bool _loadData, bool _loadOldVersions, out long _symbolId, out string _symbolFileName, out string _symbolFullPath, out SeeSymbol _seeSymbol)
        {
            _symbolId = 0;
            _symbolFileName = "";
            _symbolFullPath = "";
            _seeSymbol = null;

            // A null connection or an empty symbol name returns false at once. An empty folder is
            // accepted only together with _ignoreFolder.
            if (_connection == null || string.IsNullOrEmpty(_symbolName))
            {
                return false;
            }

            if (!_ignoreFolder && string.IsNullOrEmpty(_folderName))
            {
                return false;
            }

            if (_connection.State != ConnectionState.Open)
            {
                return false;
            }

            bool res = false;

            try
            {
                // Current-version libraries always pass. Older ones pass only when
                // _loadOldVersions is set, and no conversion is offered here.
                if (!VerifySymbolDBVersion(_connection, false, _loadOldVersions))
                {
                    return false;
                }

                string s = "";
                string fullFolderPath = "";
                if (_ignoreFolder)
                {
                    // Without a folder the symbol is looked up in every folder. Ordering by folder
                    // name and then symbol name decides which row comes first, and only that first
                    // row is used when a name occurs in several folders.
                    s = "SELECT GroupFolder.[FolderCounter], Group.Counter, Group.GroupName, Group.GroupDescription, Group.DatabaseName, Group.DiskFile FROM [Group] INNER JOIN (Folder INNER JOIN GroupFolder ON Folder.Counter = GroupFolder.FolderCounter) ON Group.Counter = GroupFolder.GroupCounter WHERE [GroupName]=? ORDER BY Folder.Folder, Group.GroupName";
                }
                else
                {
                    string folderId = "";
                    // A folder path that does not resolve ends the search with false before any
                    // symbol query runs.
                    if (FindFolder(_connection, _folderName, out folderId, out fullFolderPath) == true)
                    {
                        s = String.Format("SELECT Group.Counter, Group.GroupName, Group.GroupDescription, Group.DatabaseName, Group.DiskFile FROM [Group] INNER JOIN GroupFolder ON Group.Counter = GroupFolder.GroupCounter WHERE ([FolderCounter]={0} AND [GroupName]=?)", folderId);
                    }
                    else
                    {
                        return false;
                    }
                }

                using (OleDbDataAdapter symbolAdapter = new OleDbDataAdapter(s, _connection))
                {
                    symbolAdapter.SelectCommand.Parameters.AddWithValue("@name", _symbolName);
                    using (DataSet symbolDataSet = new DataSet())
                    {
                        symbolAdapter.Fill(symbolDataSet, "Group");

                        if (symbolDataSet.Tables["Group"].Rows.Count > 0)
                        {
                            DataRow symbolGroupRow = symbolDataSet.Tables["Group"].Rows[0];
                            if (symbolGroupRow != null)
                            {
                                if (_ignoreFolder)
                                {
                                    // Only the all-folders query returns FolderCounter. With an
                                    // explicit folder, the path already came from FindFolder.
                                    fullFolderPath = GetFolderFullPath(_connection, symbolGroupRow["FolderCounter"].ToString());
                                }

                                long.TryParse(symbolGroupRow["Counter"].ToString(), out _symbolId);

                                // Example: DatabaseName Pumps, DiskFile g, library
                                // C:\Lib\Pumps.ses3d, folder Std\Small and symbol P1 give
                                // _symbolFileName Pumps\g and _symbolFullPath Pumps\Std\Small\P1.
                                _symbolFileName = symbolGroupRow["DatabaseName"].ToString() + "\\" + symbolGroupRow["DiskFile"].ToString();
                                _symbolFullPath = Path.GetFileNameWithoutExtension(_connection.DataSource) + "\\" + fullFolderPath + "\\" + symbolGroupRow["GroupName"].ToString();

                                // With _loadData the model file is read and turned into a
                                // SeeSymbol. A failed load leaves _seeSymbol null, but the method
                                // still returns true because the row exists.
                                if (_loadData)
                                {
                                    bool isMacro = false;
                                    string realFilePath = "";
                                    string macroError = "";
                                    byte[] symbolData = GetSymbolData(_connection, symbolGroupRow, out realFilePath, out isMacro);
                                    if (symbolData != null)
                                    {
                                        _seeSymbol = SeeSymbol.LoadFromMemory(realFilePath, symbolData, out macroError);
                                        if (_seeSymbol != null)
                                        {
                                            _seeSymbol.Name = symbolGroupRow["GroupName"].ToString();
                                            _seeSymbol.Description = symbolGroupRow["GroupDescription"].ToString();
                                            _seeSymbol.FullPath = _symbolFullPath;
                                            _seeSymbol.DiskPath = _symbolFileName;
                                        }
                                        else
                                        {
                                            if (!string.IsNullOrEmpty(macroError))
                                            {
                                                MessageBox.Show(macroError, Properties.SRB_Strings_Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            }
                                        }
                                    }
                                }

                                res = true;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A partly built symbol is disposed and set to null, so the caller does not
                // receive one after an error.
                if (_seeSymbol != null)
                {
                    _seeSymbol.Dispose();
                    _seeSymbol = null;
                }

                MessageBox.Show(e.Message, Properties.SRB_Strings_Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);

                res = false;
            }

            return res;
        }

        /// <summary>
        /// Verifies if specified symbol exists in database
        /// </summary>
        /// <param name="_symbolDb">full path to symbol library</param>
        /// <param name="_folderName">folder name</param>
        /// <param name="_symbolName">symbol name</param>
        /// <param name="_symbolId">returns symbol id</param>
        /// <param name="_symbolFileName">returns file name of symbol</param>
        /// <param name="_symbolFullPath"></param>
        /// <returns></returns>
        private bool SymbolExists(string _symbolDb, string _folderName, string _symbolName, out long _symbolId, out string _symbolFileName, out string _symbolFullPath)
        {
            _symbolId = 0;
            _symbolFileName = "";
            _symbolFullPath = "";
            bool ignoreFolder = false;
            // An empty folder switches to the all-folders search.
            if (string.IsNullOrEmpty(_folderName))
            {
                ignoreFolder = true;
            }

            if (string.IsNullOrEmpty(_symbolDb) || string.IsNullOrEmpty(_symbolName))
            {
                return false;
            }

            bool res = false;

            try
            {
                //Check for existing symbol
                if (!File.Exists(_symbolDb))
                {
                    return false;
                }

                SeeSymbol dat = null;
                using (OleDbConnection connection = new OleDbConnection(GetConnectionText(_symbolDb)))
                {
                    connection.Open();
                    // No data is loaded, so the out symbol stays null and needs no disposal.
                    res = SymbolExists(connection, _folderName, _symbolName, ignoreFolder, false, false, out _symbolId, out _symbolFileName, out _symbolFullPath, out dat);
                    connection.Close();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, Properties.SRB_Strings_Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                res = false;
            }

            return res;
        }

        /// <summary>
        /// Loads specific symbol referenced by library full path, folder name and symbol name
        /// Symbol is not disposed and returned - avoid calls .Dispose() of returned symbol
        /// </summary>
        /// <param name="_symbolDb"></param>
        /// <param name="_symbolFolder"></param>
        /// <param name="_symbol"></param>
        /// <param name="_ignoreFolder"></param>
        /// <param name="_loadOldVersions"></param>
        /// <returns></returns>
        private SeeSymbol LoadSymbolEx(string _symbolDb, string _symbolFolder, string _symbol, bool _ignoreFolder, bool _loadOldVersions)
        {
            if (string.IsNullOrEmpty(_symbolDb) || string.IsNullOrEmpty(_symbol))
            {
                return null;
            }

            if (!_ignoreFolder && string.IsNullOrEmpty(_symbolFolder))
            {
                return null;
            }

            SeeSymbol dat = null;

            try
            {
                //Check for existing symbol
                if (!File.Exists(_symbolDb))
                {
                    return null;
                }

                using (OleDbConnection connection = new OleDbConnection(GetConnectionText(_symbolDb)))
                {
                    connection.Open();
                    long symbolId = 0;
                    string symbolFileName = "";
                    string symbolFullPath = "";

                    // The boolean result is ignored; what counts is the loaded symbol, or null
                    // when the symbol is missing or could not be loaded.
                    SymbolExists(connection, _symbolFolder, _symbol, _ignoreFolder, true, _loadOldVersions, out symbolId, out symbolFileName, out symbolFullPath, out dat);

                    connection.Close();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, Properties.SRB_Strings_Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return dat;
        }

        /// <summary>
        /// Loads Eqiupment symbol graphic
        /// Symbol is not disposed and returned
        /// </summary>
        /// <param name="_equipment"></param>
        /// <param name="_manufacturerSymbolLibrary"></param>
        /// <param name="_defaultAttOffset"></param>
        /// <param name="_defaultAttHeight"></param>
        /// <returns></returns>
        private SeeSymbol LoadSymbol(SeeDbEquipment _equipment, string _manufacturerSymbolLibrary, double _defaultAttOffset, double _defaultAttHeight, bool _createBlackBoxSymbol)
        {
            SeeSymbol seeSymbol = null;

            //Load symbol from library
            string symbolDb = defaultSymbolDirectory;
            // Nothing is searched when no default directory is set; then only the black box can be
            // returned.
            if (!string.IsNullOrEmpty(symbolDb))
            {
                if (!string.IsNullOrWhiteSpace(_equipment.SymbolPath))
                {
                    string executableName = "";
                    string folderAndSymbol = "";
                    string symFolder = "";
                    // The three parts from ReadSymbolName go to the public LoadSymbol as the
                    // library file, the folder and the symbol name. That method searches all
                    // folders when the folder part is empty.
                    if (SeeSymbolManager.ReadSymbolName(_equipment.SymbolPath, out executableName, out folderAndSymbol, out symFolder, true))
                    {
                        seeSymbol = LoadSymbol(Path.Combine(symbolDb, executableName + ".ses3d"), folderAndSymbol, symFolder, false);
                    }
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(_manufacturerSymbolLibrary) && !string.IsNullOrWhiteSpace(_equipment.Name))
                    {
                        // Each non-blank library name, trimmed, is searched across all folders for
                        // a symbol named after the equipment. The first library that yields a
                        // loaded symbol is used.
                        string[] tokens = _manufacturerSymbolLibrary.Split(new char[] { ';' });
                        if (tokens != null)
                        {
                            foreach (string token in tokens)
                            {
                                if (!string.IsNullOrWhiteSpace(token))
                                {
                                    seeSymbol = LoadSymbolEx(Path.Combine(symbolDb, token.Trim() + ".ses3d"), "", _equipment.Name, true, false);

                                    if (seeSymbol != null)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (seeSymbol != null)
            {
                int k = 0;
                Point3D minPoint = null;
                Point3D maxPoint = null;
                Point3D insPoint = null;
                Size3D szSym = null;
                string attText = "";
                int nCons = 0;
                alignmentType alignment = alignmentType.TopLeft;
                Entity compEntity = null;
                ComponentData compData = null;
                // FindComponentData picks the symbol's main component and renumbers it to the
                // equipment id. A symbol without component data skips the attribute work but is
                // still scaled.
                FindComponentData(seeSymbol, _equipment.Id, out compData, out compEntity);
                if (compData != null)
                {
                    // The chosen entity is cast to a block reference, and the main block is the
                    // block it references by name.
                    BlockReference mainRef = (BlockReference)compEntity;
                    Block mainBlock = seeSymbol.Blocks[mainRef.BlockName];
                    if (mainBlock != null)
                    {
                        List<Point3D> cornPoints = new List<Point3D>();
                        seeSymbol.GetMinMaxBox(out minPoint, out maxPoint, out szSym, cornPoints);

                        if (szSym == null)
                        {
                            szSym = new Size3D(0, 0, 0);
                        }

                        // When at least five corner points come back, the fifth one anchors the
                        // default attributes. Otherwise a copy of the block's base point is used.
                        if (minPoint != null && maxPoint != null && cornPoints != null && cornPoints.Count >= 5)
                        {
                            insPoint = cornPoints[4];
                        }

                        if (insPoint == null)
                        {
                            insPoint = (Point3D)mainBlock.BasePoint.Clone();
                        }

                        //Set default attributes
                        string compTypeCN = SeeBaseUtility.GetAttributeValue(mainRef, "$ComponentType");
                        // A symbol without a $ComponentType attribute is treated as $Component,
                        // and the equipment's component type is overwritten with the symbol's
                        // value.
                        if (string.IsNullOrWhiteSpace(compTypeCN))
                        {
                            compTypeCN = "$Component";
                        }

                        _equipment.ComponentType = compTypeCN;

                        SeeBaseUtility.CreateDefaultComponentAttributes(mainBlock, mainRef, insPoint, szSym, _defaultAttHeight, _defaultAttOffset, seeSymbol.TextStyles, compTypeCN, _equipment.ComponentNumberingPrefix);

                        //Set attributes
                        SeeBaseUtility.SetAttributeValue(mainRef, "$NotInList", _equipment.NotInList.ToString());
                        SeeBaseUtility.SetAttributeValue(mainRef, "$Function", _equipment.Function);
                        SeeBaseUtility.SetAttributeValue(mainRef, "$Location", _equipment.Location);
                        SeeBaseUtility.SetAttributeValue(mainRef, "$Product", _equipment.Product);
                        SeeBaseUtility.SetAttributeValue(mainRef, "$Description", _equipment.ComponentDescription);
                        SeeBaseUtility.SetAttributeValue(mainRef, "$Equipment", _equipment.Name);
                        SeeBaseUtility.SetAttributeValue(mainRef, "$EquipmentClass", _equipment.GroupName);
                        SeeBaseUtility.SetAttributeValue(mainRef, "$Manufacturer", _equipment.Manufacturer);

                        //Create all attributes for connection, create new connections if necessarry
                        k = 0;
                        // The count is taken once, so any entity added to the block during the
                        // loop is not visited.
                        nCons = mainBlock.Entities.Count;
                        if (_equipment.Connections.Count > 0)
                        {
                            for (var loop = 0; loop < nCons; loop++)
                            {
                                Entity entity = mainBlock.Entities[loop];
                                // Connection entities are numbered in block order, and the k-th
                                // one gets attribute $Ck with the text of the k-th equipment
                                // connection. Connection entities beyond the equipment's list get
                                // no attribute, and extra equipment connections get no pin.
                                if (SeeBaseUtility.IsEntityConnection(entity))
                                {
                                    if (k < _equipment.Connections.Count)
                                    {
                                        attText = _equipment.Connections[k].Text;
                                        alignment = SeeBaseUtility.GetTextAlignment(entity, seeSymbol.Blocks);

                                        SeeBaseUtility.CreateAttribute(mainBlock, mainRef, ((BlockReference)entity).InsertionPoint.X, ((BlockReference)entity).InsertionPoint.Y, ((BlockReference)entity).InsertionPoint.Z, "$C" + k.ToString(), "", attText, alignment, true, _defaultAttHeight, seeSymbol.TextStyles, true);
                                    }
                                    k++;
                                }
                            }
                        }
                    }

                    //Swap connections between equipment and component data if count of connections has changed
                    k = 0;
                    if (_equipment.Connections.Count > 0)
                    {
                        SeeDbConnection eqCn = null;
                        // Connection data entries are matched to equipment connections by
                        // position. Entries past the end of the equipment list keep their own text
                        // and id; for example, three entries and two equipment connections update
                        // only the first two.
                        foreach (var conData in compData.Connections)
                        {
                            if (k < _equipment.Connections.Count)
                            {
                                eqCn = _equipment.Connections[k];
                                conData.Text = eqCn.Text;
                                conData.Id = eqCn.Id;
                            }
                            k++;
                        }
                    }
                }

                // Scaling is applied to every loaded symbol, whether or not component data was
                // found.
                ScaleSymbol(seeSymbol, _equipment.DimensionX, _equipment.DimensionY, _equipment.DimensionZ);
            }
            else if (_createBlackBoxSymbol)
            {
                // The component type is validated before the box is generated, since the plane
                // switch and the default attributes in CreateBlackBoxSymbol use it.
                ComponentBaseManager.ValidateEquipmentComponentType(_equipment);

                seeSymbol = CreateBlackBoxSymbol(_equipment, _defaultAttOffset, _defaultAttHeight);
            }

            return seeSymbol;
        }

        /// <summary>
        /// Sets the given field of every row in the table to the new number, in its own transaction
        /// on an already open connection. Table and field names are formatted into the SQL in
        /// brackets. Returns false and shows the error if the update fails.
        /// </summary>
        private bool ChangeVersion(OleDbConnection _connection, string _tableName, string _fieldName, int _newVersion)
        {
            bool res = false;
            if (_connection == null)
            {
                return false;
            }

            OleDbTransaction dbTransaction = null;

            try
            {
                dbTransaction = _connection.BeginTransaction();
                OleDbCommand cmd = new OleDbCommand(string.Format("update [{0}] set [{0}].[{1}] = {2:d}", _tableName, _fieldName, _newVersion), _connection);
                cmd.Transaction = dbTransaction;
                cmd.ExecuteNonQuery();

                dbTransaction.Commit();
                res = true;
            }
            catch (Exception e)
            {
                res = false;
                if (dbTransaction != null)
                {
                    dbTransaction.Rollback();
                }

                MessageBox.Show(e.Message, Properties.SRB_Strings_Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return res;
        }

        /// <summary>
        /// Loads All symbols in specific folder referenced by library full path and folder name - avoid calls .Dispose() of returned symbols
        /// Symbols have not DiskFile and DiskPath properties set
        /// </summary>
        /// <param name="_symbolDb"></param>
        /// <param name="_symbolFolder"></param>
        /// <param name="_loadOldVersions"></param>
        /// <returns></returns>
        private List<SeeSymbol> LoadSymbolsEx(string _symbolDb, string _symbolFolder, bool _loadOldVersions = false)
        {
            if (string.IsNullOrEmpty(_symbolDb) || string.IsNullOrEmpty(_symbolFolder))
            {
                return null;
            }

            List<SeeSymbol> lstDats = null;
            try
            {
                //Check for existing symbol
                if (!File.Exists(_symbolDb))
                {
                    return null;
                }

                using (OleDbConnection connection = new OleDbConnection(GetConnectionText(_symbolDb)))
                {
                    connection.Open();

                    // Only current libraries are read unless _loadOldVersions is set; no
                    // conversion is offered.
                    if (!VerifySymbolDBVersion(connection, false, _loadOldVersions))
                    {
                        connection.Close();
                        return null;
                    }

                    string fullFolderPath = "";
                    string folderId = "";
                    // A folder path that does not resolve gives null, the same as a missing
                    // library.
                    if (FindFolder(connection, _symbolFolder, out folderId, out fullFolderPath) == false)
                    {
                        connection.Close();
                        return null;
                    }

                    using (OleDbDataAdapter symbolAdapter = new OleDbDataAdapter(String.Format("SELECT Group.GroupName, Group.GroupDescription, Group.DatabaseName, Group.DiskFile FROM [Group] INNER JOIN GroupFolder ON Group.Counter = GroupFolder.GroupCounter WHERE ([FolderCounter]={0})", folderId), connection))
                    {
                        using (DataSet symbolDataSet = new DataSet())
                        {
                            symbolAdapter.Fill(symbolDataSet, "Group");

                            // lstDats is created only when the folder has rows, so an empty folder
                            // returns null just like a failure.
                            if (symbolDataSet.Tables["Group"].Rows.Count > 0)
                            {
                                SeeSymbol dat = null;
                                lstDats = new List<SeeSymbol>();

                                foreach (DataRow symbolGroupRow in symbolDataSet.Tables["Group"].Rows)
                                {
                                    bool isMacro = false;
                                    string realFilePath = "";
                                    string macroError = "";
                                    // A row whose model file cannot be read or parsed is skipped.
                                    // The parse error is shown only if one was returned.
                                    byte[] symbolData = GetSymbolData(connection, symbolGroupRow, out realFilePath, out isMacro);
                                    if (symbolData != null)
                                    {
                                        dat = SeeSymbol.LoadFromMemory(realFilePath, symbolData, out macroError);
                                        if (dat != null)
                                        {
                                            dat.Name = symbolGroupRow["GroupName"].ToString();
                                            dat.Description = symbolGroupRow["GroupDescription"].ToString();
                                            // FullPath is the library name, the folder path and
                                            // the symbol name; DiskPath is DatabaseName and
                                            // DiskFile. These are the same forms that SymbolExists
                                            // builds.
                                            dat.FullPath = Path.GetFileNameWithoutExtension(_symbolDb) + "\\" + fullFolderPath + "\\" + dat.Name;
                                            dat.DiskPath = symbolGroupRow["DatabaseName"].ToString() + "\\" + symbolGroupRow["DiskFile"].ToString();

                                            lstDats.Add(dat);
                                        }
                                        else
                                        {
                                            if (!string.IsNullOrEmpty(macroError))
                                            {
                                                MessageBox.Show(macroError, Properties.SRB_Strings_Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            }
                                        }
                                    }

                                }
                            }
                        }
                    }

                    connection.Close();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, Properties.SRB_Strings_Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return lstDats;
        }

        /// <summary>
        /// Deletes subfolders
        /// </summary>
        /// <param name="_rowParentFolder"></param>
        /// <param name="_relationFolderSubFolder"></param>
        /// <param name="_dataAdapter"></param>
        /// <param name="_dbCommand"></param>
        /// <param name="_deletedFolders"></param>
        private void DeleteSubFolders(DataRow _rowParentFolder, DataRelation _relationFolderSubFolder, OleDbDataAdapter _dataAdapter, OleDbCommand _dbCommand, HashSet<long> _deletedFolders)
        {
            // Recursion goes down before each delete, so a folder is removed only after all of its
            // descendants.
            foreach (DataRow rowFolder in _rowParentFolder.GetChildRows(_relationFolderSubFolder))
            {
                DeleteSubFolders(rowFolder, _relationFolderSubFolder, _dataAdapter, _dbCommand, _deletedFolders);
                DeleteFolder(rowFolder, _dataAdapter, _dbCommand, _deletedFolders);
            }
        }

        /// <summary>
        /// Deletes folder
        /// </summary>
        /// <param name="_rowFolder"></param>
        /// <param name="_dataAdapter"></param>
        /// <param name="_dbCommand"></param>
        /// <param name="_deletedFolders">returns deleted folders, include subfolders</param>
        private void DeleteFolder(DataRow _rowFolder, OleDbDataAdapter _dataAdapter, OleDbCommand _dbCommand, HashSet<long> _deletedFolders)
        {
            DataRow[] delRows = new DataRow[1];
            long deletedFolderId = 0;
            // The id is recorded before the delete; ids of 0 are not recorded.
            if (_deletedFolders != null)
            {
                long.TryParse(_rowFolder["Counter"].ToString(), out deletedFolderId);
                if (deletedFolderId != 0)
                {
                    _deletedFolders.Add(deletedFolderId);
                }
            }


            // First removes every symbol row linked to this folder through GroupFolder, in the
            // caller's transaction. A symbol linked here is deleted even if it is also linked from
            // another folder, and this statement does not delete GroupFolder rows.
            _dbCommand.CommandText = string.Format("delete [Group].* from [Group] INNER JOIN GroupFolder ON Group.Counter = GroupFolder.GroupCounter where [FolderCounter] = {0}", _rowFolder["Counter"].ToString());
            _dbCommand.ExecuteNonQuery();

            // The folder row is marked deleted and sent alone through the adapter, which issues
            // the DELETE generated by the command builder.
            _rowFolder.Delete();
            delRows[0] = _rowFolder;
            _dataAdapter.Update(delRows);
        }

        /// <summary>
        /// Searches folder by folder name in database
        /// Each folder can contains Windows/Linux slashes inside
        /// </summary>
        /// <param name="_connection"></param>
        /// <param name="_folderName"></param>
        /// <param name="_folderId"></param>
        /// <param name="_fullFolderPath"></param>
        /// <returns>true if found</returns>
        private bool FindFolder(OleDbConnection _connection, string _folderName, out string _folderId, out string _fullFolderPath)
        {
            _folderId = "";
            _fullFolderPath = "";
            // Splits on backslash only. Each token must match a folder name under the previous
            // match, starting from parent 0. Example: Pumps\Small finds top-level Pumps, say
            // Counter 4, then Small with ParentCounter 4, say Counter 9, giving id 9 and path
            // Pumps\Small.
            string[] tokens = _folderName.Split(new char[] { '\\' });

            if (tokens == null || tokens.Length == 0)
            {
                return false;
            }

            bool res = false;
            using (OleDbDataAdapter folderAdapter = new OleDbDataAdapter("select [Counter], [Folder], [ParentCounter] from [Folder]", _connection))
            {
                OleDbCommandBuilder symbolFolderCommandBuilder = new OleDbCommandBuilder(folderAdapter);
                symbolFolderCommandBuilder.QuotePrefix = "[";
                symbolFolderCommandBuilder.QuoteSuffix = "]";
                using (DataSet folderDataSet = new DataSet())
                {
                    folderAdapter.Fill(folderDataSet, "Folder");

                    DataTable dtFolder = folderDataSet.Tables["Folder"];
                    DataRow[] rowsFolder = null;
                    string parentCounter = "0";
                    string fullFolderPath = "";
                    DataRow rowFolder = null;
                    foreach (string token in tokens)
                    {
                        // Quotes in a token are doubled for the DataTable filter. If siblings
                        // share a name, the first matching row is taken.
                        rowsFolder = dtFolder.Select("[Folder] = '" + token.Replace("'", "''") + "' AND [ParentCounter] = " + parentCounter);

                        if (rowsFolder != null && rowsFolder.Count() > 0)
                        {
                            rowFolder = rowsFolder[0];
                            parentCounter = rowFolder["Counter"].ToString();
                            fullFolderPath = fullFolderPath + rowFolder["Folder"].ToString() + "\\";
                        }
                        else
                        {
                            // A single unmatched token fails the whole lookup.
                            rowFolder = null;
                            parentCounter = "";
                            break;
                        }
                    }

                    if (rowFolder != null)
                    {
                        // The id is returned as a string, ready to be formatted into the callers'
                        // SQL.
                        _folderId = parentCounter;
                        _fullFolderPath = fullFolderPath.Trim('\\');
                        res = true;
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Gets library version
        /// </summary>
        /// <param name="_symbolDb"></param>
        /// <returns></returns>
        private SymbolLibraryInfo GetSymbolVersion(string _symbolDb)
        {
            if (string.IsNullOrEmpty(_symbolDb) || !File.Exists(_symbolDb))
            {
                return null;
            }
            string connectionText = GetConnectionText(_symbolDb);
            SymbolLibraryInfo symbInfo = new SymbolLibraryInfo();
            symbInfo.LibraryName = Path.GetFileNameWithoutExtension(_symbolDb);
            int libversion = 0;

            try
            {
                using (OleDbConnection connection = new OleDbConnection(connectionText))
                {
                    connection.Open();

                    using (OleDbDataAdapter dataAdapterInfo = new OleDbDataAdapter("select * from [Info]", connection))
                    {
                        using (DataSet dataSetInfo = new DataSet())
                        {
                            dataAdapterInfo.Fill(dataSetInfo, "Info");
                            // A library without a LibraryVersion column, or without Info rows,
                            // reports version 0. A file that cannot be opened gives null instead
                            // of an entry.
                            if (dataSetInfo.Tables["Info"].Columns.Contains("LibraryVersion") && dataSetInfo.Tables["Info"].Rows.Count > 0)
                            {
                                DataRow rowInfo = dataSetInfo.Tables["Info"].Rows[0];
                                if (rowInfo != null)
                                {
                                    int.TryParse(rowInfo["LibraryVersion"].ToString(), out libversion);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                return null;
            }

            symbInfo.LibraryVersion = libversion;

            return symbInfo;
        }

        /// <summary>
        /// Returns local symbol libraries infos
        /// </summary>
        /// <param name="_symbolPath"></param>
        /// <returns></returns>
        private List<SymbolLibraryInfo> GetLocalSymbolLibrariesInfos(string _symbolPath)
        {
            List<SymbolLibraryInfo> local = new List<SymbolLibraryInfo>();

            if (!string.IsNullOrEmpty(_symbolPath) && Directory.Exists(_symbolPath))
            {
                if (!_symbolPath.EndsWith("\\"))
                {
                    _symbolPath += "\\";
                }

                // Only .ses3d files directly in the directory are listed. Files that fail to open
                // are added as null entries, which callers skip.
                string[] symbolLibraries = Directory.GetFiles(_symbolPath, "*.ses3d");
                foreach (string symbol in symbolLibraries)
                {
                    local.Add(GetSymbolVersion(symbol));
                }
            }
            return local;
        }

        /// <summary>
        /// Returns remote symbol libraries infos
        /// </summary>
        /// <returns></returns>
        private SymbolLibrariesInfos GetRemoteSymbolLibrariesInfos()
        {
            SymbolLibrariesInfos remote = new SymbolLibrariesInfos();
            try
            {
                // Version.xml is fetched through FTPManager, and its XML text is deserialized into
                // SymbolLibrariesInfos. Any failure returns null.
                using (TextReader reader = new StringReader(FTPManager.Instance.LoadFileToXmlDocument("Version.xml").InnerXml))
                {
                    XmlSerializer xs = new XmlSerializer(typeof(SymbolLibrariesInfos));
                    remote = (SymbolLibrariesInfos)xs.Deserialize(reader);
                }
            }
            catch
            {
                return null;
            }
            return remote;
        }

        /// <summary>
        /// Finds component data in symbol
        /// </summary>
        /// <param name="_seeSymbol"></param>
        /// <param name="_componentId"></param>
        /// <param name="_compData"></param>
        /// <param name="_entity"></param>
        private void FindComponentData(SeeSymbol _seeSymbol, long _componentId, out ComponentData _compData, out Entity _entity)
        {
            _compData = null;
            _entity = null;

            ComponentData compData = null;
            bool notInListVal = false;
            bool notInListWasFlag = false;

            List<ComponentData> compCountersNew = new List<ComponentData>();
            // Every top-level entity with component data is collected for renumbering. The main
            // one is the first whose $NotInList attribute reads false; if all read true, the first
            // one found is kept. Example: A (true), B (false), C (false) selects B.
            foreach (Entity entity in _seeSymbol.Entities)
            {
                compData = SeeBaseUtility.GetComponentData(entity);
                if (compData != null)
                {
                    compCountersNew.Add(compData);

                    if (!notInListWasFlag)
                    {
                        //Try to get component with NotInList false
                        notInListVal = SeeBaseUtility.GetAttributeValueAsBool(entity, "$NotInList");

                        //First was found
                        if (_compData == null)
                        {
                            _compData = compData;
                            _entity = entity;

                            if (!notInListVal)
                            {
                                notInListWasFlag = true;
                            }
                        }
                        else
                        {
                            //Create new entry and save last main symbol
                            if (!notInListVal)
                            {
                                _compData = compData;
                                _entity = entity;
                                notInListWasFlag = true;
                            }
                        }
                    }
                }
            }

            if (_compData == null)
            {
                return;
            }

            // The chosen component takes the equipment id. Every parent, child and link reference
            // to its old id in the collected data is changed to the new id, so references inside
            // the symbol still point at it.
            long oldCounter = _compData.Id;
            _compData.Id = _componentId;

            for (int i = 0; i < compCountersNew.Count; i++)
            {
                compData = compCountersNew[i];
                if (compData.ParentId != 0)
                {
                    if (compData.ParentId == oldCounter)
                    {
                        compData.ParentId = _componentId;
                    }
                }

                // The loops run backwards because zero entries are removed with RemoveAt, which in
                // a forward loop would skip the element after each removal.
                for (int j = compData.Children.Count - 1; j >= 0; j--)
                {
                    if (compData.Children[j] != 0)
                    {
                        if (compData.Children[j] == oldCounter)
                        {
                            //replace old counter with new
                            compData.Children[j] = _componentId;
                        }
                    }
                    else
                    {
                        //corrupted, delete
                        compData.Children.RemoveAt(j);
                    }
                }

                for (int j = compData.Links.Count - 1; j >= 0; j--)
                {
                    if (compData.Links[j] != 0)
                    {
                        if (compData.Links[j] == oldCounter)
                        {
                            //replace old counter with new
                            compData.Links[j] = _componentId;
                        }
                    }
                    else
                    {
                        //corrupted, delete
                        compData.Links.RemoveAt(j);
                    }
                }
            }
        }

        /// <summary>
        /// Converts old symbol database in new one
        /// </summary>
        /// <param name="_connection"></param>
        /// <returns></returns>
        private bool ConvertOldSymbolDatabase(OleDbConnection _connection)
        {
            Cursor saveCursor = Cursor.Current;
            // The wait cursor stays until finally restores the saved cursor.
            Cursor.Current = Cursors.WaitCursor;

            bool success = false;
            //New symbol databse on disk
            string newDb = "";
            try
            {
                // The new layout comes from Template.ses3d next to the library. Without that file
                // the conversion stops with a file-not-found error.
                string templateFileFull = Path.Combine(Path.GetDirectoryName(_connection.DataSource), "Template.ses3d");
                if (!File.Exists(templateFileFull))
                {
                    throw new FileNotFoundException(string.Format(Properties.SRB_Strings_Resources.Template_file_not_found, templateFileFull));
                }

                // All work is done on a temporary copy of the template, so the original file is
                // replaced only after every step has succeeded.
                newDb = Path.GetTempFileName();
                File.Copy(templateFileFull, newDb, true);

                using (OleDbConnection newConnection = new OleDbConnection(GetConnectionText(newDb)))
                {
                    newConnection.Open();

                    //Clean all tables
                    OleDbCommand cmd = new OleDbCommand("DELETE * FROM [Info]", newConnection);
                    cmd.ExecuteNonQuery();

                    cmd = new OleDbCommand("DELETE * FROM [GroupFolder]", newConnection);
                    cmd.ExecuteNonQuery();

                    cmd = new OleDbCommand("DELETE * FROM [Group]", newConnection);
                    cmd.ExecuteNonQuery();

                    cmd = new OleDbCommand("DELETE * FROM [Folder]", newConnection);
                    cmd.ExecuteNonQuery();

                    // Info is copied without counter tracking; its Version is overwritten with 210
                    // further down.
                    CopyTableData(_connection, newConnection, "Info", null, "", "", "");

                    // Setting dbConnection makes NewCounter_RowUpdated write each inserted row's
                    // autonumber, which CopyTableData then records in the counter maps.
                    // dbTransaction is null here, so the identity query runs outside any
                    // transaction.
                    dbConnection = newConnection;

                    Dictionary<string, string> dicFoldersCounters = new Dictionary<string, string>();

                    // Folder rows are copied with an old-to-new Counter map. Source columns
                    // starting with Folder_ that the template lacks are added as text(255), so
                    // translated names are carried over.
                    CopyTableData(_connection, newConnection, "Folder", dicFoldersCounters, "Counter", "Folder_", "text(255)");

                    //Correct parent counters
                    cmd = new OleDbCommand("update [Folder] set [Folder].[ParentCounter] = 0", newConnection);
                    // After this every converted folder is a top-level folder with parent 0.
                    cmd.ExecuteNonQuery();

                    Dictionary<string, string> dicSymbolsCounters = new Dictionary<string, string>();
                    // Group rows get the same kind of old-to-new map. dbConnection is cleared
                    // right after, so the GroupFolder inserts do not query the identity.
                    CopyTableData(_connection, newConnection, "Group", dicSymbolsCounters, "Counter", "", "");
                    dbConnection = null;

                    // Rebuilds the symbol-folder links from the old Group.FolderCounter through
                    // both maps.
                    CreateTableSymbolFolder(_connection, newConnection, dicSymbolsCounters, dicFoldersCounters);

                    ChangeVersion(newConnection, "Info", "Version", 210);

                    //As now we have key as id from old database, and values as new database
                    dicSymbolsCounters = dicSymbolsCounters.ToDictionary(el => el.Value, el => el.Key);

                    //Convert to new format
                    string strError = "";
                    // The symbol map now goes from new counter to old counter.
                    // ConvertSymbolDatabaseToFiles gets both connection strings and this map, and
                    // its error text becomes the exception that aborts the conversion.
                    if (!SeeSymbolManager.ConvertSymbolDatabaseToFiles(_connection.ConnectionString, newConnection.ConnectionString, dicSymbolsCounters, out strError))
                    {
                        throw new Exception(strError);
                    }

                    newConnection.Close();
                }

                //Copy database from temp file to original file
                _connection.Close();

                // The caller's connection is closed so the file can be overwritten, then reopened,
                // so the caller's open connection afterwards reads the converted layout.
                File.Copy(newDb, _connection.DataSource, true);

                _connection.Open();

                success = true;
            }
            catch (Exception e)
            {
                success = false;
                MessageBox.Show(e.Message, Properties.SRB_Strings_Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                dbConnection = null;

                Cursor.Current = saveCursor;
                // The temporary file is removed when it exists. If the first delete fails, a
                // forced garbage collection and a finalizer run give unreleased handles a chance
                // to close before a single retry.
                if (!string.IsNullOrEmpty(newDb) && File.Exists(newDb))
                {
                    try
                    {
                        File.Delete(newDb);
                    }
                    catch (Exception)
                    {
                        GC.Collect();
                        GC.WaitForPendingFinalizers();

                        try
                        {
                            File.Delete(newDb);
                        }
                        catch (Exception e)
                        {
                            MessageBox.Show(e.Message, Properties.SRB_Strings_Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Deletes specified table in database
        /// </summary>
        /// <param name="_connection"></param>
        /// <param name="_transaction"></param>
        /// <param name="_tableName"></param>
        private void DeleteTable(OleDbConnection _connection, OleDbTransaction _transaction, string _tableName)
        {
            // Drops the table only if the schema lists it, inside the given transaction, so a
            // missing table is not an error.
            if (CheckIfTableExists(_connection, _tableName))
            {
                OleDbCommand cmd = new OleDbCommand("DROP TABLE [" + _tableName + "]", _connection);
                cmd.Transaction = _transaction;
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Verifies if table exists in database
        /// </summary>
        /// <param name="_connection"></param>
        /// <param name="_tableName"></param>
        /// <returns></returns>
        private bool CheckIfTableExists(OleDbConnection _connection, string _tableName)
        {
            bool res = false;

            // Restrictions are catalog, schema, table name and table type, and only the name is
            // set.
            if (_connection.GetSchema("Tables", new String[] { null, null, _tableName, null }).Rows.Count > 0)
            {
                res = true;
            }

            return res;
        }

        /// <summary>
        /// Verifies if columns exists in database
        /// </summary>
        /// <param name="_connection"></param>
        /// <param name="_tableName"></param>
        /// <param name="_lstColumnNames"></param>
        /// <param name="_lstResult"></param>
        private void CheckIfColumnsExist(OleDbConnection _connection, string _tableName, List<string> _lstColumnNames, List<bool> _lstResult)
        {
            if (_lstColumnNames.Count == 0)
            {
                return;
            }

            // One false is appended per requested name and turned true when the schema lists a
            // column of that name, ignoring case. The indexes line up with _lstColumnNames only
            // when _lstResult starts empty.
            for (int i = 0; i < _lstColumnNames.Count; i++)
            {
                _lstResult.Add(false);
            }

            string col = "";
            foreach (DataRow row in _connection.GetSchema("Columns", new String[] { null, null, _tableName, null }).Rows)
            {
                col = row["COLUMN_NAME"].ToString();
                for (int i = 0; i < _lstColumnNames.Count; i++)
                {
                    if (col.Equals(_lstColumnNames[i], StringComparison.OrdinalIgnoreCase))
                    {
                        _lstResult[i] = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Verifies if index exists in database
        /// </summary>
        /// <param name="_connection"></param>
        /// <param name="_tableName"></param>
        /// <param name="_indexName"></param>
        /// <returns></returns>
        private bool CheckIfIndexExists(OleDbConnection _connection, string _tableName, string _indexName)
        {
            bool res = false;

            // For the Indexes schema the restriction order is catalog, schema, index name, type
            // and table name, so the index name goes third and the table fifth.
            if (_connection.GetSchema("Indexes", new String[] { null, null, _indexName, null, _tableName }).Rows.Count > 0)
            {
                res = true;
            }

            return res;
        }

        /// <summary>
        /// Deletes specified column in database
        /// </summary>
        /// <param name="_connection"></param>
        /// <param name="_transaction"></param>
        /// <param name="_tableName"></param>
        /// <param name="_columnName"></param>
        private void DeleteColumn(OleDbConnection _connection, OleDbTransaction _transaction, string _tableName, string _columnName)
        {
            if (CheckIfColumnExists(_connection, _tableName, _columnName))
            {
                // The column is dropped only when it exists, inside the given transaction.
                OleDbCommand cmd = new OleDbCommand("ALTER TABLE [" + _tableName + "] DROP COLUMN [" + _columnName + "]", _connection);
                cmd.Transaction = _transaction;
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes specified index in database
        /// </summary>
        /// <param name="_connection"></param>
        /// <param name="_transaction"></param>
        /// <param name="_tableName"></param>
        /// <param name="_indexName"></param>
        private void DeleteIndex(OleDbConnection _connection, OleDbTransaction _transaction, string _tableName, string _indexName)
        {
            if (CheckIfIndexExists(_connection, _tableName, _indexName))
            {
                // The index is dropped only when the schema lists it for this table.
                OleDbCommand cmd = new OleDbCommand("DROP INDEX [" + _indexName + "] ON [" + _tableName + "]", _connection);
                cmd.Transaction = _transaction;
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Copies table data from one table to another
        /// </summary>
        /// <param name="_sourceConnection"></param>
        /// <param name="_targetConnection"></param>
        /// <param name="_tableName"></param>
        /// <param name="_dicCounters"></param>
        /// <param name="_columnCounter"></param>
        /// <param name="_includeColumnPrefix"></param>
        /// <param name="_columnType"></param>
        private void CopyTableData(OleDbConnection _sourceConnection, OleDbConnection _targetConnection, string _tableName, Dictionary<string, string> _dicCounters = null, string _columnCounter = "", string _includeColumnPrefix = "", string _columnType = "")
        {
            DataTable dtSourceColumns = _sourceConnection.GetSchema("Columns", new String[] { null, null, _tableName, null });
            // No column rows for the table in the source, or below in the target, means the table
            // is missing on that side, and nothing is copied.
            if (dtSourceColumns.Rows.Count == 0)
            {
                return;
            }

            DataTable dtTargetColumns = _targetConnection.GetSchema("Columns", new String[] { null, null, _tableName, null });
            if (dtTargetColumns.Rows.Count == 0)
            {
                return;
            }

            List<string> lstColumns = new List<string>();
            string selectCmd = "select ";
            HashSet<string> hashColumns = new HashSet<string>();
            string col = "";
            //Fill target columns
            foreach (DataRow row in dtTargetColumns.Rows)
            {
                col = row["COLUMN_NAME"].ToString();
                hashColumns.Add(col);
            }

            //Fill select command with only existing colums in new table
            bool canAddColumn = false;
            if (!string.IsNullOrEmpty(_includeColumnPrefix))
            {
                canAddColumn = true;
            }

            bool hasColumn = false;
            // Only source columns the target also has are selected. With a prefix, missing columns
            // starting with it, ignoring case, are first added to the target with _columnType.
            // Example: source Folder has Folder_de-DE, the target lacks it, and prefix Folder_
            // adds [Folder_de-DE] text(255); a missing column without the prefix is left out.
            foreach (DataRow row in dtSourceColumns.Rows)
            {
                hasColumn = true;
                col = row["COLUMN_NAME"].ToString();
                if (!hashColumns.Contains(col))
                {
                    hasColumn = false;
                    //Add column?
                    if (canAddColumn)
                    {
                        if (col.StartsWith(_includeColumnPrefix, StringComparison.OrdinalIgnoreCase))
                        {
                            OleDbCommand cmd = new OleDbCommand("alter table [" + _tableName + "] add column [" + col + "] " + _columnType, _targetConnection);
                            cmd.ExecuteNonQuery();
                            hasColumn = true;
                        }
                    }
                }

                if (hasColumn)
                {
                    if (lstColumns.Count == 0)
                    {
                        selectCmd = selectCmd + "[" + col + "]";
                    }
                    else
                    {
                        selectCmd = selectCmd + ",[" + col + "]";
                    }
                    lstColumns.Add(col);
                }
            }

            //Nothing to copy
            if (lstColumns.Count == 0)
            {
                return;
            }

            bool populateCounters = false;
            if (!string.IsNullOrEmpty(_columnCounter) && _dicCounters != null)
            {
                populateCounters = true;
            }

            // The select lists bracketed names, for example select [Counter],[Folder] from
            // [Folder].
            selectCmd = selectCmd + " from [" + _tableName + "]";

            using (OleDbDataAdapter dataAdapterSource = new OleDbDataAdapter(selectCmd, _sourceConnection))
            {
                using (DataSet dsSource = new DataSet())
                {
                    dataAdapterSource.Fill(dsSource, _tableName);
                    DataTable dtSource = dsSource.Tables[_tableName];
                    if (dtSource.Rows.Count > 0)
                    {
                        using (OleDbDataAdapter dataAdapterTarget = new OleDbDataAdapter("select * from [" + _tableName + "]", _targetConnection))
                        {
                            using (DataSet dsTarget = new DataSet())
                            {
                                DataRow[] newRow = new DataRow[1];
                                OleDbCommandBuilder commandBuilder = new OleDbCommandBuilder(dataAdapterTarget);
                                commandBuilder.QuotePrefix = "[";
                                commandBuilder.QuoteSuffix = "]";
                                dataAdapterTarget.Fill(dsTarget, _tableName);

                                if (populateCounters)
                                {
                                    dataAdapterTarget.RowUpdated += new OleDbRowUpdatedEventHandler(NewCounter_RowUpdated);
                                }

                                DataTable dtTarget = dsTarget.Tables[_tableName];

                                // Rows are inserted one at a time, so the RowUpdated handler can
                                // read each autonumber before the next insert. The map then
                                // records the source Counter text against the new Counter text.
                                foreach (DataRow rowSource in dtSource.Rows)
                                {
                                    DataRow rowNew = dtTarget.NewRow();
                                    for (int i = 0; i < lstColumns.Count; i++)
                                    {
                                        rowNew[lstColumns[i]] = rowSource[lstColumns[i]];
                                    }

                                    dtTarget.Rows.Add(rowNew);
                                    newRow[0] = rowNew;
                                    dataAdapterTarget.Update(newRow);
                                    if (populateCounters)
                                    {
                                        // Example: a source row with Counter 12 that is inserted
                                        // as 3 adds the entry 12 to 3.
                                        _dicCounters[rowSource[_columnCounter].ToString()] = rowNew[_columnCounter].ToString();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies table data from one table to another
        /// </summary>
        /// <param name="_sourceConnection"></param>
        /// <param name="_targetConnection"></param>
        /// <param name="_dicSymbolsCounters"></param>
        /// <param name="_dicFoldersCounters"></param>
        private void CreateTableSymbolFolder(OleDbConnection _sourceConnection, OleDbConnection _targetConnection, Dictionary<string, string> _dicSymbolsCounters, Dictionary<string, string> _dicFoldersCounters)
        {
            string libName = Path.GetFileNameWithoutExtension(_sourceConnection.DataSource);
            // The source Group table carries FolderCounter directly. Each of its rows becomes at
            // most one GroupFolder row in the new library.
            using (OleDbDataAdapter dataAdapterSource = new OleDbDataAdapter("select [Counter], [FolderCounter] from [Group]", _sourceConnection))
            {
                using (DataSet dsSource = new DataSet())
                {
                    dataAdapterSource.Fill(dsSource, "Group");
                    DataTable dtSource = dsSource.Tables["Group"];
                    if (dtSource.Rows.Count > 0)
                    {
                        using (OleDbDataAdapter dataAdapterTarget = new OleDbDataAdapter("select * from [GroupFolder]", _targetConnection))
                        {
                            using (DataSet dsTarget = new DataSet())
                            {
                                DataRow[] newRow = new DataRow[1];
                                OleDbCommandBuilder commandBuilder = new OleDbCommandBuilder(dataAdapterTarget);
                                commandBuilder.QuotePrefix = "[";
                                commandBuilder.QuoteSuffix = "]";
                                dataAdapterTarget.Fill(dsTarget, "GroupFolder");

                                string oldFolderCounterS = "";
                                string oldSymbolCounterS = "";

                                string newFolderCounterS = "";
                                string newSymbolCounterS = "";

                                DataTable dtTarget = dsTarget.Tables["GroupFolder"];

                                foreach (DataRow rowSource in dtSource.Rows)
                                {
                                    oldSymbolCounterS = rowSource["Counter"].ToString();
                                    oldFolderCounterS = rowSource["FolderCounter"].ToString();
                                    // A link is written only when both its folder and its symbol
                                    // were copied; otherwise the row is dropped. Links created
                                    // here are of type Normal with LinkCounter 0.
                                    if (_dicFoldersCounters.TryGetValue(oldFolderCounterS, out newFolderCounterS))
                                    {
                                        if (_dicSymbolsCounters.TryGetValue(oldSymbolCounterS, out newSymbolCounterS))
                                        {
                                            DataRow rowNew = dtTarget.NewRow();
                                            rowNew["GroupCounter"] = newSymbolCounterS;
                                            rowNew["FolderCounter"] = newFolderCounterS;
                                            rowNew["LinkType"] = SeeSymbolLinkType.Normal;
                                            rowNew["LinkCounter"] = 0;

                                            dtTarget.Rows.Add(rowNew);
                                            newRow[0] = rowNew;
                                            dataAdapterTarget.Update(newRow);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets symbol data from file on disk
        /// </summary>
        /// <param name="_connection"></param>
        /// <param name="_dataRow"></param>
        /// <param name="_filePath"></param>
        /// <param name="_macro"></param>
        /// <returns></returns>
        private byte[] GetSymbolData(OleDbConnection _connection, DataRow _dataRow, out string _filePath, out bool _macro)
        {
            _macro = false;
            _filePath = "";
            if (_dataRow == null)
            {
                return null;
            }

            bool newFormatFile = false;

            string diskFile = _dataRow["DiskFile"].ToString();
            string symDb = _dataRow["DatabaseName"].ToString();

            // The model path comes from the library location plus DatabaseName and DiskFile, and
            // the same call sets the macro flag. The format flag from ReadSymbolData is discarded.
            _filePath = SeeSymbolManager.GetSymbolModelFilePath(_connection.DataSource, symDb, diskFile, out _macro);

            return SeeSymbolManager.ReadSymbolData(_filePath, out newFormatFile);
        }

        /// <summary>
        /// Let us update autoincrement field in database
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NewCounter_RowUpdated(object sender, OleDbRowUpdatedEventArgs e)
        {
            // Only inserts need the generated key. SELECT @@IDENTITY returns the last autonumber
            // created on its connection, so it runs on the inserting connection before the next
            // insert, and its value goes into Counter of the in-memory row.
            if (e.StatementType == StatementType.Insert)
            {
                if (dbConnection != null)
                {
                    OleDbCommand cmd = new OleDbCommand("SELECT @@IDENTITY", dbConnection);
                    cmd.Transaction = this.dbTransaction;

                    // The unboxing cast succeeds only when the scalar is an Int32; any other type
                    // throws, and the adapter's Update fails.
                    e.Row["Counter"] = (int)cmd.ExecuteScalar();
                }
            }
        }
        #endregion
    }
}
