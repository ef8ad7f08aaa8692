/*
 * Compares two symbol databases symbol by symbol. ReadSymbols reads the key list, then each
 * symbol's counter, description and binary over one connection, into symbolsFirst and
 * symbolsSecond. ScanItems walks the union of keys and builds one row each, with a warning text
 * for a differing pair. CopyItem writes a cached symbol into the other database. ValidatePaths
 * probes both files with a query before any scan, and ShowPair opens the side-by-side view only
 * for rows present in both databases.
 */
using SeeTypeDbUtilities;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.Linq;

namespace SeeDatabaseControls
{
    /// <summary>
    /// Merges two symbol databases: every symbol ("Folder\Name", SeeSymbolDbQueries.GetDbMapOfSymbols)
    /// is compared by its binary and its description; a symbol found in one database only, or
    /// differing, is copied one way with SetSymbolBinary. A double click shows a symbol of both
    /// databases in SeeCompareSymbolsDialog.
    /// </summary>
    public class SeeMergeSymbolsDialog : SeeMergeDialogBase
    {
        /// <summary>
        /// Per-symbol values cached by ReadSymbols. Counter only appears in the warning texts;
        /// Binary decides equality and is what CopyItem writes.
        /// </summary>
        private class SymbolInfo
        {
            public string Counter;
            public string Description;
            public byte[] Binary;
        }

        /// <summary>
        /// Caches of the last scan keyed by "Folder\Name" and read again by CopyItem, so a copy
        /// writes what was read at scan time.
        /// </summary>
        private Dictionary<string, SymbolInfo> symbolsFirst = new Dictionary<string, SymbolInfo>();
        private Dictionary<string, SymbolInfo> symbolsSecond = new Dictionary<string, SymbolInfo>();

        public SeeMergeSymbolsDialog()
        {
            AddColumn("Folder", Properties.Resources.ColumnHeaderFolder);
            AddColumn("Name", Properties.Resources.ColumnHeaderName);
            AddColumn("Description", Properties.Resources.ColumnHeaderDescription);
            AddColumn("Database", Properties.Resources.ColumnHeaderDatabase);
            AddColumn(ColumnWarning, Properties.Resources.ColumnHeaderWarning);
            Text = Properties.Resources.DialogMerge + " - " + Properties.Resources.DataGridColumnSymbol;
        }

        // First symbol database
        public string DbPathFirst { get { return pathFirst; } set { pathFirst = value ?? ""; } }

        // Second symbol database
        public string DbPathSecond { get { return pathSecond; } set { pathSecond = value ?? ""; } }

        protected override string SelectPath(string current, bool first)
        {
            return SelectFile(current, Properties.Resources.ScanSymbolsDatabasesFileFilter);
        }

        protected override bool ValidatePaths()
        {
            return ValidateFile(pathFirst, Properties.Resources.ScanEquipmentDatabaseSelectFirst) && ValidateFile(pathSecond, Properties.Resources.ScanEquipmentDatabaseSelectSecond) && IsSymbolDatabase(pathFirst) && IsSymbolDatabase(pathSecond);
        }

        /// <summary>A symbol database holds the Folder and Group tables that GetDbMapOfSymbols reads.</summary>
        private bool IsSymbolDatabase(string dbPath)
        {
            SeeSymbolDbQueries queries = new SeeSymbolDbQueries(dbPath);
            OleDbConnection connection = queries.OpenDbConnection(true);
            bool result = true;
            try
            {
                // A probe query: any exception, such as a missing table, marks the file as
                // unsupported, and the count itself is discarded. Group is bracketed because it is
                // an SQL keyword.
                new OleDbCommand("SELECT COUNT(*) FROM Folder INNER JOIN [Group] ON Folder.Counter = [Group].FolderCounter", connection).ExecuteScalar();
            }
            catch
            {
                result = false;
            }
            queries.CloseDbConnection(connection);
            if (!result)
            {
                System.Windows.Forms.MessageBox.Show(this, Properties.Resources.ValidateUnsupportedFileFormat + "\n" + dbPath + "\n" + Properties.Resources.DialogSelectSymbolLibraryPath, Properties.Resources.DialogWarning);
            }
            return result;
        }

        /// <summary>"Folder\Name" split at its last backslash.</summary>
        private static void SplitKey(string key, out string folder, out string name)
        {
            // Examples: "Pumps\Valve" gives folder "Pumps" and name "Valve", and "A\B\C" gives
            // "A\B" and "C". For "Valve" the index is -1, so the folder is empty and Substring(0)
            // keeps the whole name.
            int index = key.LastIndexOf('\\');
            folder = index < 0 ? "" : key.Substring(0, index);
            name = key.Substring(index + 1);
        }

        /// <summary>A symbol found in both databases, side by side.</summary>
        protected override void ShowPair(DataRow row)
        {
            // A row present on one side only has nothing to compare, so no dialog opens.
            if (State(row) == MergeState.OnlyFirst || State(row) == MergeState.OnlySecond)
            {
                return;
            }
            string folder, name;
            SplitKey(row[ColumnKey].ToString(), out folder, out name);
            using (SeeSymbolSelector.SeeCompareSymbolsDialog dialog = new SeeSymbolSelector.SeeCompareSymbolsDialog())
            {
                // Both sides use the same folder and name, since a row's key is the same in both
                // databases.
                dialog.SymbolDbPath1 = pathFirst;
                dialog.SymbolFolder1 = folder;
                dialog.SymbolName1 = name;
                dialog.SymbolDbPath2 = pathSecond;
                dialog.SymbolFolder2 = folder;
                dialog.SymbolName2 = name;
                dialog.ShowDialog(this);
            }
        }

        protected override void ScanItems()
        {
            symbolsFirst = ReadSymbols(pathFirst, 1);
            symbolsSecond = ReadSymbols(pathSecond, 2);
            // Keys of the first database come in read order, then those found only in the second;
            // the rows are not sorted.
            foreach (string key in symbolsFirst.Keys.Concat(symbolsSecond.Keys.Where(k => !symbolsFirst.ContainsKey(k))))
            {
                SymbolInfo first, second;
                bool inFirst = symbolsFirst.TryGetValue(key, out first);
                bool inSecond = symbolsSecond.TryGetValue(key, out second);
                string folder, name;
                SplitKey(key, out folder, out name);
                string warning = "";
                if (inFirst && inSecond)
                {
                    // Two missing binaries count as the same, while one missing and one present
                    // always differ.
                    bool sameBinary = (first.Binary == null && second.Binary == null) || (first.Binary != null && second.Binary != null && first.Binary.SequenceEqual(second.Binary));
                    if (!sameBinary)
                    {
                        // A binary difference takes precedence, so the descriptions are compared
                        // only when the binaries match. {0} is replaced by the name in the text
                        // itself before Fill, which also gets an empty first argument and the
                        // counters of both sides.
                        warning = Fill(Properties.Resources.ValidateSymbolBinaryDifferences.Replace("{0}", name), "", first.Counter, second.Counter);
                    }
                    else if (first.Description != second.Description)
                    {
                        warning = Fill(Properties.Resources.ValidateSymbolDescriptionDifferences.Replace("{0}", name), "", first.Counter, second.Counter);
                    }
                }
                // Rows on one side only keep an empty warning, so the flag is true for them as for
                // equal pairs. The description shown is the first database's whenever it has the
                // symbol.
                AddItem(key, StateOf(inFirst, inSecond, warning == ""), folder, name, (inFirst ? first : second).Description, Where(inFirst, inSecond), warning);
            }
            AddOutput(Fill(Properties.Resources.ValidateMergeUniqueSymbols, tableItems.Rows.Count));
        }

        /// <summary>Every symbol of one database with its counter, description and binary.</summary>
        private Dictionary<string, SymbolInfo> ReadSymbols(string dbPath, int number)
        {
            Stopwatch watch = Stopwatch.StartNew();
            SeeSymbolDbQueries queries = new SeeSymbolDbQueries(dbPath);
            Dictionary<string, SymbolInfo> result = new Dictionary<string, SymbolInfo>();
            // Only the keys of this map are used. Each symbol's values are then read one query at
            // a time over a single open connection.
            Dictionary<string, string> symbols = queries.GetDbMapOfSymbols();
            OleDbConnection connection = queries.OpenDbConnection(true);
            foreach (string key in symbols.Keys)
            {
                string folder, name;
                SplitKey(key, out folder, out name);
                result[key] = new SymbolInfo
                {
                    Counter = queries.GetSymbolCounter(connection, folder, name),
                    Description = queries.GetSymbolDescription(connection, folder, name),
                    Binary = queries.GetSymbolBinary(connection, folder, name),
                };
            }
            queries.CloseDbConnection(connection);
            AddOutput(Fill(Properties.Resources.ScanSymbolsLibrariesElapsed, number, result.Count) + " (" + Elapsed(watch.Elapsed) + ")");
            // Counts distinct folders by cutting each key before its last backslash. Math.Max
            // turns the -1 of a key without a backslash into length 0, so such keys count as the
            // empty folder. Example: A\x, A\y and z give two folders.
            AddOutput(Fill(Properties.Resources.ScanSymbolLibrariesNumberOf, result.Keys.Select(k => k.Substring(0, System.Math.Max(0, k.LastIndexOf('\\')))).Distinct().Count()));
            return result;
        }

        /// <summary>The source's symbol replaces (or is added to) the target's, in its folder.</summary>
        protected override void CopyItem(DataRow row, bool firstToSecond)
        {
            string key = row[ColumnKey].ToString();
            SymbolInfo symbol = (firstToSecond ? symbolsFirst : symbolsSecond)[key];
            // A symbol read without a binary is not written, and no message is shown.
            if (symbol.Binary == null)
            {
                return;
            }
            string folder, name;
            SplitKey(key, out folder, out name);
            // The queries object and the connection point at the target database. The connection
            // is opened with false here, where the reads use true.
            SeeSymbolDbQueries queries = new SeeSymbolDbQueries(firstToSecond ? pathSecond : pathFirst);
            OleDbConnection connection = queries.OpenDbConnection(false);
            queries.SetSymbolBinary(connection, folder, name, symbol.Description, symbol.Binary);
            queries.CloseDbConnection(connection);
        }

        protected override string CopyQuestion(bool firstToSecond, bool all)
        {
            if (all)
            {
                return firstToSecond ? Properties.Resources.ValidateCopyAllSymbolsFirstSecond : Properties.Resources.ValidateCopyAllSymbolsSecondFirst;
            }
            return firstToSecond ? Properties.Resources.ValidateCopySymbolsFirstSecond : Properties.Resources.ValidateCopySymbolsSecondFirst;
        }

        protected override IEnumerable<string> Summary(int identical, int different, int onlyFirst, int onlySecond)
        {
            // Three lines: the identical count, then the counts found only in the first and only
            // in the second database.
            return new[]
            {
                Fill(Properties.Resources.ValidateSymbolIdentical, identical),
                Fill(Properties.Resources.ValidateSymbolOnlyFirst, onlyFirst),
                Fill(Properties.Resources.ValidateSymbolOnlySecond, onlySecond),
            };
        }
    }
}
