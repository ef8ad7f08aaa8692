/*
 * Builds the merge rows for two folder trees. ReadFiles turns each tree into a map from relative
 * path to FileInfo. ScanItems walks the union of both maps and hands one row per path to the base
 * dialog with AddItem. CopyItem later copies the file under a row's key from one root to the
 * other. CopyItem uses only PathFirst and PathSecond and no cached scan, so it works on the
 * folders as they are at copy time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace SeeDatabaseControls
{
    /// <summary>
    /// Merges two folders: every file (by its path below the folder) is compared by size and
    /// content; a file found in one folder only, or differing, is copied one way (the folder below
    /// is made where missing). A folder that does not exist is scanned as empty, with a warning.
    /// </summary>
    public class SeeMergeDirectoriesDialog : SeeMergeDialogBase
    {
        public SeeMergeDirectoriesDialog()
        {
            AddColumn("Folder", Properties.Resources.ColumnHeaderFolder);
            AddColumn("Name", Properties.Resources.ColumnHeaderName);
            AddColumn("FileType", Properties.Resources.ColumnHeaderFileType);
            AddColumn("FileSize", Properties.Resources.ColumnHeaderFileSize);
            AddColumn("FileDate", Properties.Resources.ColumnHeaderFileDate);
            AddColumn("FileLatest", Properties.Resources.ColumnHeaderFileLatest);
            AddColumn(ColumnWarning, Properties.Resources.ColumnHeaderWarning);
            Text = Properties.Resources.DialogMerge + " - " + Properties.Resources.ColumnHeaderFolder;
        }

        // First folder
        public string PathFirst { get { return pathFirst; } set { pathFirst = value ?? ""; } }

        // Second folder
        public string PathSecond { get { return pathSecond; } set { pathSecond = value ?? ""; } }

        /// <summary>
        /// Opens the folder browser at the current path. A cancelled dialog yields an empty string,
        /// not the old path. The first flag is not used here.
        /// </summary>
        protected override string SelectPath(string current, bool first)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.SelectedPath = current;
                return dialog.ShowDialog(this) == DialogResult.OK ? dialog.SelectedPath : "";
            }
        }

        protected override bool ValidatePaths()
        {
            // The setters turn null into an empty string, so this one test catches a path that was
            // never set as well as one that was cleared.
            if (pathFirst == "" || pathSecond == "")
            {
                MessageBox.Show(this, Properties.Resources.ValidateMergeDatabasesNullQueries, Properties.Resources.DialogWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        protected override void ScanItems()
        {
            Dictionary<string, FileInfo> filesFirst = ReadFiles(pathFirst, 1);
            Dictionary<string, FileInfo> filesSecond = ReadFiles(pathSecond, 2);
            // Keys of the first folder come first, then keys found only in the second, so each
            // relative path appears once. Rows are sorted ignoring case, which matches the
            // dictionaries' comparer.
            foreach (string key in filesFirst.Keys.Concat(filesSecond.Keys.Where(k => !filesFirst.ContainsKey(k))).OrderBy(k => k, StringComparer.OrdinalIgnoreCase))
            {
                FileInfo first, second;
                bool inFirst = filesFirst.TryGetValue(key, out first);
                bool inSecond = filesSecond.TryGetValue(key, out second);
                // The length test short-circuits the content test, so both files are read fully
                // into memory only when their sizes match. A path found on one side only is never
                // equal.
                bool equal = inFirst && inSecond && first.Length == second.Length && File.ReadAllBytes(first.FullName).SequenceEqual(File.ReadAllBytes(second.FullName));
                FileInfo shown = inFirst ? first : second;
                // For a path in both folders this is "1" when the first file was written at the
                // same time or later, else "2". For a one-sided path the column gets what Where
                // returns.
                string latest = inFirst && inSecond ? (first.LastWriteTimeUtc >= second.LastWriteTimeUtc ? "1" : "2") : Where(inFirst, inSecond);
                // Path.GetDirectoryName of the relative key gives the subfolder, which is empty
                // for a file directly in the root. The last column holds "first / second" sizes
                // for a differing pair, for example "120 / 120" when only the content differs.
                AddItem(key, StateOf(inFirst, inSecond, equal), Path.GetDirectoryName(key), shown.Name, shown.Extension, shown.Length.ToString(CultureInfo.InvariantCulture), shown.LastWriteTime.ToString("g"), latest,
                    inFirst && inSecond && !equal ? first.Length + " / " + second.Length : "");
            }
            AddOutput(Fill(Properties.Resources.ValidateMergeUniqueFiles, tableItems.Rows.Count));
        }

        /// <summary>The files below a folder by their relative paths.</summary>
        private Dictionary<string, FileInfo> ReadFiles(string folder, int number)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // Because case is ignored, two paths that differ only in letter case count as one
            // file, both within a folder and across the two folders.
            Dictionary<string, FileInfo> result = new Dictionary<string, FileInfo>(StringComparer.OrdinalIgnoreCase);
            if (!Directory.Exists(folder))
            {
                AddOutput(Properties.Resources.ValidateMergeDirectoriesExist + " " + folder);
                return result;
            }
            // Normalises the root to end in exactly one separator so Substring cuts a clean
            // relative path. Example: folder C:\Data or C:\Data\ gives root C:\Data\, and
            // C:\Data\sub\a.txt becomes sub\a.txt.
            string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
            {
                result[file.Substring(root.Length)] = new FileInfo(file);
            }
            AddOutput(Fill(Properties.Resources.ScanFilesElapsed, result.Count, number, Elapsed(watch.Elapsed)));
            // The + 1 counts the root folder itself, which GetDirectories does not return.
            AddOutput(Fill(Properties.Resources.ScanDirectoriesNumberOf, Directory.GetDirectories(root, "*", SearchOption.AllDirectories).Length + 1));
            return result;
        }

        protected override void CopyItem(DataRow row, bool firstToSecond)
        {
            string key = row[ColumnKey].ToString();
            string source = Path.Combine(firstToSecond ? pathFirst : pathSecond, key);
            string target = Path.Combine(firstToSecond ? pathSecond : pathFirst, key);
            // Creates every missing folder above the target, then overwrites any file already
            // there.
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(source, target, true);
        }

        protected override string CopyQuestion(bool firstToSecond, bool all)
        {
            if (all)
            {
                return firstToSecond ? Properties.Resources.ValidateCopyAllFilesFirstSecond : Properties.Resources.ValidateCopyAllFilesSecondFirst;
            }
            return firstToSecond ? Properties.Resources.ValidateCopyFilesFirstSecond : Properties.Resources.ValidateCopyFilesSecondFirst;
        }

        protected override IEnumerable<string> Summary(int identical, int different, int onlyFirst, int onlySecond)
        {
            return new[]
            {
                Fill(Properties.Resources.ValidateFilesIdentical, identical),
                Fill(Properties.Resources.ValidateFilesDifferences, different),
                Fill(Properties.Resources.ValidateFilesOnlyFirst, onlyFirst),
                Fill(Properties.Resources.ValidateFilesOnlySecond, onlySecond),
            };
        }
    }
}
