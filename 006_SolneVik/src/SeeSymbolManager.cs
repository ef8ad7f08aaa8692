using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Text;

namespace SolneVik
{
    /// <summary>
    /// Symbol model files on disk. A library "Lib.ses3d" keeps its symbol files beside it in
    /// "Lib\&lt;DiskFile&gt;.sym3d" (".msym3d" for a macro). A file holds a header (tag and
    /// format version) and the symbol's serialized bytes.
    /// </summary>
    public static class SeeSymbolManager
    {
        public const string SymbolExtension = ".sym3d";
        public const string MacroExtension = ".msym3d";
        private const string FileTag = "SEE3DSYMBOL";
        private const int FileVersion = 1;

        /// <summary>
        /// The model file of a symbol. _symbolDbOrDirectory is the library file (its folder is
        /// used) or the symbols folder itself.
        /// </summary>
        public static string GetSymbolModelFilePath(string _symbolDbOrDirectory, string _databaseName, string _diskFile, string _extension)
        {
            return Path.Combine(GetSymbolsDirectory(_symbolDbOrDirectory), _databaseName ?? "", (_diskFile ?? "") + _extension);
        }

        /// <summary>
        /// As above, the extension found on disk: a macro file when one exists, else a symbol file.
        /// </summary>
        public static string GetSymbolModelFilePath(string _symbolDbOrDirectory, string _databaseName, string _diskFile, out bool _isMacro)
        {
            string macroPath = GetSymbolModelFilePath(_symbolDbOrDirectory, _databaseName, _diskFile, MacroExtension);
            _isMacro = File.Exists(macroPath);
            return _isMacro ? macroPath : GetSymbolModelFilePath(_symbolDbOrDirectory, _databaseName, _diskFile, SymbolExtension);
        }

        private static string GetSymbolsDirectory(string _symbolDbOrDirectory)
        {
            if (string.IsNullOrEmpty(_symbolDbOrDirectory))
                return "";
            if (Directory.Exists(_symbolDbOrDirectory))
                return _symbolDbOrDirectory;
            return Path.GetDirectoryName(_symbolDbOrDirectory) ?? "";
        }

        public static bool IsSymbolMacro(string _symbolFilePath)
        {
            return !string.IsNullOrEmpty(_symbolFilePath) && Path.GetExtension(_symbolFilePath).Equals(MacroExtension, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Writes the symbol bytes with the file header. An existing file is kept unless
        /// _overwrite is set.
        /// </summary>
        public static bool WriteSymbolToModelFile(byte[] _symbolData, string _filePath, bool _overwrite)
        {
            if (_symbolData == null || string.IsNullOrEmpty(_filePath))
                return false;
            if (File.Exists(_filePath) && !_overwrite)
                return false;
            string dir = Path.GetDirectoryName(_filePath);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                Directory.CreateDirectory(dir);
            using (BinaryWriter writer = new BinaryWriter(File.Create(_filePath)))
            {
                writer.Write(FileTag);
                writer.Write(FileVersion);
                writer.Write(_symbolData.Length);
                writer.Write(_symbolData);
            }
            return true;
        }

        /// <summary>
        /// The symbol bytes of a model file; null when the file is missing or not a symbol file.
        /// A file of a newer format version sets _isNewer and still returns its bytes.
        /// </summary>
        public static byte[] ReadSymbolData(string _filePath, out bool _isNewer)
        {
            _isNewer = false;
            if (string.IsNullOrEmpty(_filePath) || !File.Exists(_filePath))
                return null;
            try
            {
                using (BinaryReader reader = new BinaryReader(File.OpenRead(_filePath)))
                {
                    if (reader.ReadString() != FileTag)
                        return null;
                    int version = reader.ReadInt32();
                    _isNewer = version > FileVersion;
                    int length = reader.ReadInt32();
                    return reader.ReadBytes(length);
                }
            }
            catch (EndOfStreamException)
            {
                return null;
            }
        }

        /// <summary>
        /// Splits a full symbol name "Library\Folder\...\Symbol" into the library, the folder path
        /// and the symbol name. A 3D name may carry the library file's extension, which is dropped.
        /// False when there is no library and symbol.
        /// </summary>
        public static bool ReadSymbolName(string _symbolFullName, out string _library, out string _folderPath, out string _symbolName, bool _symbol3D)
        {
            _library = "";
            _folderPath = "";
            _symbolName = "";
            if (string.IsNullOrEmpty(_symbolFullName))
                return false;
            string[] parts = _symbolFullName.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length < 2)
                return false;
            _library = parts[0];
            if (_symbol3D && _library.EndsWith(".ses3d", StringComparison.OrdinalIgnoreCase))
                _library = Path.GetFileNameWithoutExtension(_library);
            _symbolName = parts[parts.Length - 1];
            _folderPath = string.Join("\\", parts, 1, parts.Length - 2);
            return true;
        }

        /// <summary>
        /// Moves the symbol data an old library kept in its [Group] rows out to model files. The
        /// map gives, for each new [Group].[Counter], the old one; the new row names the file
        /// ([DatabaseName], [DiskFile]). The first binary column of the old row is the data.
        /// </summary>
        public static bool ConvertSymbolDatabaseToFiles(string _oldConnectionString, string _newConnectionString, Dictionary<string, string> _newToOldCounters, out string _error)
        {
            _error = "";
            try
            {
                using (OleDbConnection oldConnection = new OleDbConnection(_oldConnectionString))
                using (OleDbConnection newConnection = new OleDbConnection(_newConnectionString))
                {
                    oldConnection.Open();
                    newConnection.Open();
                    foreach (KeyValuePair<string, string> pair in _newToOldCounters)
                    {
                        DataRow newRow = ReadGroupRow(newConnection, pair.Key);
                        DataRow oldRow = ReadGroupRow(oldConnection, pair.Value);
                        if (newRow == null || oldRow == null)
                            continue;
                        byte[] data = oldRow.ItemArray.OfType<byte[]>().FirstOrDefault();
                        if (data == null)
                            continue;
                        string path = GetSymbolModelFilePath(newConnection.DataSource, newRow["DatabaseName"].ToString(), newRow["DiskFile"].ToString(), SymbolExtension);
                        WriteSymbolToModelFile(data, path, true);
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                _error = e.Message;
                return false;
            }
        }

        private static DataRow ReadGroupRow(OleDbConnection _connection, string _counter)
        {
            using (OleDbDataAdapter adapter = new OleDbDataAdapter("SELECT * FROM [Group] WHERE [Counter]=?", _connection))
            {
                long counter;
                long.TryParse(_counter, out counter);
                adapter.SelectCommand.Parameters.AddWithValue("@counter", counter);
                DataTable table = new DataTable();
                adapter.Fill(table);
                return table.Rows.Count > 0 ? table.Rows[0] : null;
            }
        }
    }
}
