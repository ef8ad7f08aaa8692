/*
 * Drives a WinForms comparison of two project databases whose rows all live in one DataTable,
 * tablePages, which the grid, the button states, the removal and the change log all read.
 * ScanProjects fills the table from both databases and then enables Remove, Change log and Report
 * according to what it holds. Removing obsolete pages triggers a rescan, so the grid matches the
 * edited first database. The report depends on the change log: WriteChangeLog stores its file in
 * changeLogPath, and WriteReport stops until that file exists. The paths are plain fields, set
 * through the properties before OnLoad or taken from the edit boxes by OnScan.
 */
extern alias SeeDb;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using SeeCompareProjects.Properties;
using SeeProjectDbUtilities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using OleDbCommand = SeeDb::System.Data.OleDb.OleDbCommand;
using OleDbConnection = SeeDb::System.Data.OleDb.OleDbConnection;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("SeeCompareProjects.Tests")]

namespace SeeCompareProjects
{
    /// <summary>
    /// Compares the pages of two project databases: both are scanned through SeeProjectDbQueries,
    /// every page key ("DrawingType#FolderID#PageIndex#Page") is classified as identical, only in the
    /// first project (obsolete), only in the second (additional) or different (drawing or page
    /// properties differ). Obsolete records can be removed from the first database, the differences
    /// written to a change log (CSV) and a .docx report made from a template. A double click on a page
    /// found in both shows the pair in SeeComparePagesDialog; its first remark lands in the Remark column.
    /// </summary>
    public partial class SeeMergeProjectsDialog : XtraForm
    {
        /// <summary>
        /// Stored in the State column as its int value, so every reader casts the cell to int
        /// first.
        /// </summary>
        internal enum PageState { Identical = 0, OnlyFirst = 1, OnlySecond = 2, Different = 3 }

        /// <summary>
        /// Names of the two table columns that have no grid column; GetKeys, the row style and
        /// WriteChangeLog find rows through them.
        /// </summary>
        internal const string ColumnKey = "Key";
        internal const string ColumnState = "State";

        /// <summary>
        /// The paths default to "" rather than null, and the property setters turn null into "",
        /// because the checks below compare with "".
        /// </summary>
        private string dbPathFirst = "";
        private string dbPathSecond = "";
        private string systemPath = "";
        /// <summary>
        /// Set by WriteChangeLog and read by OnReport; it stays "" until a change log has been
        /// written in this dialog, so before that WriteReport shows LogFileMissing.
        /// </summary>
        private string changeLogPath = "";
        /// <summary>
        /// Bound to gridControlPages; each scan clears and rebuilds the rows, so a Remark entered
        /// earlier is lost on a rescan.
        /// </summary>
        private readonly DataTable tablePages = new DataTable("Pages");

        public SeeMergeProjectsDialog()
        {
            InitializeComponent();

            labelFirst.Text = Resources.ScanProjectDatabaseSelectFirst;
            labelSecond.Text = Resources.ScanProjectDatabaseSelectSecond;
            simpleButtonRemove.Text = Resources.DialogRemove;

            // Key and State are added straight to the table, so they hold data but never appear in
            // the grid.
            tablePages.Columns.Add(ColumnKey, typeof(string));
            tablePages.Columns.Add(ColumnState, typeof(int));
            AddColumn("DrawingType", Resources.ColumnHeaderDrawingType);
            AddColumn("PageFolder", Resources.ColumnHeaderPageFolder);
            AddColumn("PageIndex", Resources.ColumnHeaderPageIndex);
            AddColumn("PageNumber", Resources.ColumnHeaderPageNumber);
            AddColumn("Description", Resources.ColumnHeaderDescription);
            AddColumn("Remark", Resources.ColumnHeaderRemark);
            AddColumn("Warning", Resources.ColumnHeaderWarning);
            gridControlPages.DataSource = tablePages;
        }

        /// <summary>
        /// Each visible field becomes a string column in the table plus a grid column bound by
        /// FieldName; WriteChangeLog reuses the caption given here as the change log's header.
        /// </summary>
        private void AddColumn(string fieldName, string caption)
        {
            tablePages.Columns.Add(fieldName, typeof(string));
            gridViewPages.Columns.Add(new GridColumn { FieldName = fieldName, Name = "column" + fieldName, Caption = caption });
        }

        #region interface
        // First project database (the older one; obsolete records are removed from it)
        public string DbPathFirst { get { return dbPathFirst; } set { dbPathFirst = value ?? ""; } }

        // Second project database
        public string DbPathSecond { get { return dbPathSecond; } set { dbPathSecond = value ?? ""; } }

        // Folder the file choosers open in (the ProjectPath of the installed version)
        public string SystemPath { get { return systemPath; } set { systemPath = value ?? ""; } }
        #endregion

        #region events
        /// <summary>
        /// With both paths given (two program arguments) the projects are scanned at once.
        /// </summary>
        private void OnLoad(object sender, EventArgs e)
        {
            // The edit boxes show the property paths, but the scan uses the fields, so a path
            // typed into a box later takes effect only through OnScan.
            buttonEditFirst.Text = dbPathFirst;
            buttonEditSecond.Text = dbPathSecond;
            if (dbPathFirst != "" && dbPathSecond != "")
            {
                ScanProjects();
            }
        }

        private void OnSelectFirst(object sender, EventArgs e)
        {
            // An empty name means the chooser was cancelled and the box keeps its text; nothing is
            // scanned until OnScan.
            string fileName = SelectProjectDatabase(Resources.ScanProjectDatabaseSelectFirst, buttonEditFirst.Text);
            if (fileName != "")
            {
                buttonEditFirst.Text = fileName;
            }
        }

        private void OnSelectSecond(object sender, EventArgs e)
        {
            string fileName = SelectProjectDatabase(Resources.ScanProjectDatabaseSelectSecond, buttonEditSecond.Text);
            if (fileName != "")
            {
                buttonEditSecond.Text = fileName;
            }
        }

        private void OnScan(object sender, EventArgs e)
        {
            // Trimming lets a path with stray spaces pass the File.Exists checks; the fields are
            // set before scanning, so later removal and comparison use these paths.
            dbPathFirst = buttonEditFirst.Text.Trim();
            dbPathSecond = buttonEditSecond.Text.Trim();
            ScanProjects();
        }

        private void OnClose(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Identical pages stay plain; obsolete ones are red, additional ones green, changed ones
        /// yellow.
        /// </summary>
        private void OnRowStyle(object sender, RowStyleEventArgs e)
        {
            // A handle with no data row behind it gives null and is left unstyled.
            DataRow row = gridViewPages.GetDataRow(e.RowHandle);
            if (row == null)
            {
                return;
            }
            // The State cell holds a boxed int, so it is unboxed as int before the cast; Identical
            // has no case and keeps the default colours.
            switch ((PageState)(int)row[ColumnState])
            {
                case PageState.OnlyFirst:
                    e.Appearance.BackColor = Color.MistyRose;
                    break;
                case PageState.OnlySecond:
                    e.Appearance.BackColor = Color.Honeydew;
                    break;
                case PageState.Different:
                    e.Appearance.BackColor = Color.LightYellow;
                    break;
            }
        }

        private void OnRemoveObsolete(object sender, EventArgs e)
        {
            // The keys come from the last scan's table, not from the database, so removal acts on
            // what the grid shows.
            List<string> obsolete = GetKeys(PageState.OnlyFirst);
            if (obsolete.Count == 0)
            {
                return;
            }
            // The question shows the count and the first database; for 3 obsolete pages it is the
            // OnlyFirst text, then " (3)", then the path on a new line.
            string question = string.Format("{0} ({1})\n{2}", Resources.ValidatePagesOnlyFirst, obsolete.Count, dbPathFirst);
            if (MessageBox.Show(this, question, Resources.DialogRemove, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
            {
                return;
            }
            // The rescan runs before the count is written because ScanProjects empties the output
            // box; the count is of deleted Content rows, so it can be below obsolete.Count when a
            // key has no id.
            int removed = RemoveRecords(dbPathFirst, obsolete);
            ScanProjects();
            AddOutput(string.Format("{0}: {1}", Resources.ValidateRemoveRecords, removed));
        }

        private void OnChangeLog(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Title = Resources.ScanProjectDatabaseSelectChangeLog;
                dialog.Filter = Resources.ScanProjectChangeLogFileFilter;
                dialog.InitialDirectory = GetInitialDirectory(dbPathSecond);
                // With OverwritePrompt off, the only question about an existing file is the one
                // asked below.
                dialog.OverwritePrompt = false;
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                if (File.Exists(dialog.FileName) && MessageBox.Show(this, Resources.Overwrite_existing_log, Resources.DialogWarning, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                {
                    return;
                }
                // Reached only after OK and, for an existing file, a Yes; WriteChangeLog replaces
                // the file's whole content.
                WriteChangeLog(dialog.FileName);
            }
        }

        private void OnReport(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Title = Resources.ReportTemplateCaption;
                dialog.Filter = Resources.ReportTemplateFileFilter;
                dialog.InitialDirectory = GetInitialDirectory(systemPath);
                // With CheckFileExists off, a typed name that does not exist reaches WriteReport,
                // which reports it with ReportTemplateMissing.
                dialog.CheckFileExists = false;
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                // The report uses the last change log written; if none has been written yet,
                // changeLogPath is "" and WriteReport stops with LogFileMissing.
                WriteReport(dialog.FileName, changeLogPath);
            }
        }

        /// <summary>
        /// Shows a page found in both projects side by side; the first remark entered there is kept
        /// in the Remark column (and so in the change log).
        /// </summary>
        private void OnComparePages(object sender, EventArgs e)
        {
            DataRow row = gridViewPages.GetFocusedDataRow();
            // Only pages found in both projects can be compared; a missing focused row, or an
            // OnlyFirst or OnlySecond row, returns at once.
            if (row == null || (PageState)(int)row[ColumnState] == PageState.OnlyFirst || (PageState)(int)row[ColumnState] == PageState.OnlySecond)
            {
                return;
            }
            string key = row[ColumnKey].ToString();
            int pageId1, pageId2;
            // Each database is asked separately for the key's page id; if either answer is not an
            // integer, the comparison is skipped without a message, and the || means the second
            // database is not asked when the first fails.
            if (!int.TryParse(new SeeProjectDbQueries(dbPathFirst).GetDrawingPaperId(key), out pageId1) || !int.TryParse(new SeeProjectDbQueries(dbPathSecond).GetDrawingPaperId(key), out pageId2))
            {
                return;
            }
            using (SeeSymbolSelector.SeeComparePagesDialog dialog = new SeeSymbolSelector.SeeComparePagesDialog())
            {
                dialog.ProjectDbPath1 = dbPathFirst;
                dialog.ProjectPageId1 = pageId1;
                dialog.ProjectDbPath2 = dbPathSecond;
                dialog.ProjectPageId2 = pageId2;
                // An empty remarks list is handed in; afterwards FirstRemark overwrites whatever
                // the Remark cell held.
                dialog.RemarksList = new List<SeeSymbolSelector.SeeRemarkInfo>();
                dialog.ShowDialog(this);
                row["Remark"] = dialog.FirstRemark;
            }
        }
        #endregion

        #region scan
        /// <summary>
        /// Reads all pages of both projects and fills the grid. A missing file is reported and
        /// nothing is scanned; a failed query ends the scan with its message.
        /// </summary>
        internal bool ScanProjects()
        {
            // Clearing first and calling EnableButtons turns off Remove, Change log and Report, so
            // a scan that fails leaves them off instead of acting on old rows.
            tablePages.Rows.Clear();
            memoEditOutput.Text = "";
            EnableButtons();

            // A missing file returns false before any query and before the cursor changes.
            if (dbPathFirst == "" || !File.Exists(dbPathFirst))
            {
                MessageBox.Show(this, Resources.First_project_text + "\n" + dbPathFirst, Resources.DialogError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            if (dbPathSecond == "" || !File.Exists(dbPathSecond))
            {
                MessageBox.Show(this, Resources.Second_project_text + "\n" + dbPathSecond, Resources.DialogError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // The outer finally resets the wait cursor, so every return inside the try, including
            // the null-map and null-connection ones, restores it.
            Cursor = Cursors.WaitCursor;
            Stopwatch total = Stopwatch.StartNew();
            try
            {
                SeeProjectDbQueries queriesFirst = new SeeProjectDbQueries(dbPathFirst);
                SeeProjectDbQueries queriesSecond = new SeeProjectDbQueries(dbPathSecond);
                // Both maps are gathered before the check, so output for one project appears even
                // when the other project's query fails.
                Dictionary<string, string> pagesFirst = GatherPages(queriesFirst);
                Dictionary<string, string> pagesSecond = GatherPages(queriesSecond);
                if (pagesFirst == null || pagesSecond == null)
                {
                    MessageBox.Show(this, Resources.ValidateMergeDatabasesNullQueries, Resources.DialogError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // Each connection is opened once and handed to every per-page query in the loop
                // below.
                OleDbConnection connectionFirst = queriesFirst.OpenDbConnection(true);
                OleDbConnection connectionSecond = queriesSecond.OpenDbConnection(true);
                try
                {
                    // a database that did not open has shown its error; nothing is compared
                    if (connectionFirst == null || connectionSecond == null)
                    {
                        return false;
                    }
                    // The first project's keys come first, then the keys found only in the second,
                    // so each key appears once; first {A,B} and second {B,C} give A, B, C.
                    foreach (string key in pagesFirst.Keys.Concat(pagesSecond.Keys.Where(k => !pagesFirst.ContainsKey(k))))
                    {
                        bool inFirst = pagesFirst.ContainsKey(key);
                        bool inSecond = pagesSecond.ContainsKey(key);
                        // Properties are fetched only for a side that has the page; the other side
                        // stays null, which Property treats as absent.
                        Dictionary<string, string> propertiesFirst = inFirst ? queriesFirst.GetDbMapOfPaperProperties(key, connectionFirst) : null;
                        Dictionary<string, string> propertiesSecond = inSecond ? queriesSecond.GetDbMapOfPaperProperties(key, connectionSecond) : null;

                        PageState state;
                        string warning;
                        if (inFirst && !inSecond)
                        {
                            state = PageState.OnlyFirst;
                            warning = Resources.ValidatePagesOnlyFirst;
                        }
                        else if (!inFirst)
                        {
                            state = PageState.OnlySecond;
                            warning = Resources.ValidatePagesOnlySecond;
                        }
                        else
                        {
                            byte[] drawingFirst = queriesFirst.GetDrawingBinary(connectionFirst, key);
                            byte[] drawingSecond = queriesSecond.GetDrawingBinary(connectionSecond, key);
                            // Two missing drawings count as the same, one missing and one present
                            // as different; otherwise the bytes are compared in full.
                            bool sameDrawing = (drawingFirst == null && drawingSecond == null) || (drawingFirst != null && drawingSecond != null && drawingFirst.SequenceEqual(drawingSecond));
                            bool sameProperties = SameProperties(propertiesFirst, propertiesSecond);
                            state = sameDrawing && sameProperties ? PageState.Identical : PageState.Different;
                            warning = state == PageState.Identical ? "" : Resources.ValidatePagesDifferences;
                        }
                        // The second project's properties are shown whenever it has the page, so a
                        // changed page shows the second's values and an obsolete page shows the
                        // first's.
                        AddPage(key, state, inSecond ? propertiesSecond : propertiesFirst, warning);
                    }
                }
                finally
                {
                    // Closing in finally releases both databases when the loop throws and also on
                    // the null-connection return.
                    queriesFirst.CloseDbConnection(connectionFirst);
                    queriesSecond.CloseDbConnection(connectionSecond);
                }
            }
            finally
            {
                Cursor = Cursors.Default;
            }

            // Reached only after a full scan; the summary is ValidatePagesIdentical when every row
            // is Identical, which also holds when both projects have no pages (0 == 0).
            AddOutput(FormatElapsed(total.Elapsed));
            AddOutput(GetKeys(PageState.Identical).Count == tablePages.Rows.Count ? Resources.ValidatePagesIdentical : Resources.ValidatePagesDifferences);
            // Called again now that the table is filled, so the buttons follow the new rows.
            EnableButtons();
            return true;
        }

        /// <summary>
        /// The map of all pages of one project, or null when its query gave no result.
        /// </summary>
        private Dictionary<string, string> GatherPages(SeeProjectDbQueries queries)
        {
            // The stopwatch times only this project's page query.
            Stopwatch watch = Stopwatch.StartNew();
            Dictionary<string, string> pages;
            try
            {
                pages = queries.GetMapOfAllPages();
            }
            catch (NullReferenceException)
            {
                // GetMapOfAllPages has no data set when its query failed (the failure was shown)
                return null;
            }
            string name = Path.GetFileName(queries.DbPath);
            // Minutes are written with two decimals, so 90 seconds gives "1.50"; the file name is
            // appended after the formatted page-count text.
            AddOutput(string.Format(Resources.ScanProjectDatabaseElapsed, name, watch.Elapsed.TotalMinutes.ToString("0.00")));
            AddOutput(string.Format(Resources.ScanProjectDatabasesNumberOf, pages.Count) + name);
            return pages;
        }

        /// <summary>
        /// Two maps are equal when, without LookupId, they have the same number of entries and each
        /// pair of the first has the same value in the second; equal counts rule out extra keys in
        /// the second, and values compare as exact, case-sensitive strings.
        /// </summary>
        private static bool SameProperties(Dictionary<string, string> first, Dictionary<string, string> second)
        {
            // LookupId is the record counter of each database; it says nothing about the page
            IEnumerable<KeyValuePair<string, string>> a = first.Where(p => p.Key != "LookupId");
            IEnumerable<KeyValuePair<string, string>> b = second.Where(p => p.Key != "LookupId");
            return a.Count() == b.Count() && a.All(p => second.ContainsKey(p.Key) && second[p.Key] == p.Value);
        }

        /// <summary>
        /// A row of the grid; where the page has no Export_3001 record, the parts of its key are shown.
        /// </summary>
        private void AddPage(string key, PageState state, Dictionary<string, string> properties, string warning)
        {
            // Split always returns at least one part, so parts[0] exists; a key with fewer than
            // four parts gets "" for the missing ones.
            string[] parts = key.Split('#');
            DataRow row = tablePages.NewRow();
            row[ColumnKey] = key;
            row[ColumnState] = (int)state;
            // Each cell takes the page's property when there is one and otherwise the key part, so
            // key "A#12#3#7" without properties shows DrawingType A, PageFolder 12, PageIndex 3
            // and PageNumber 7.
            row["DrawingType"] = Property(properties, "DrawingType", parts[0]);
            row["PageFolder"] = Property(properties, "PageFolder", parts.Length > 1 ? parts[1] : "");
            row["PageIndex"] = Property(properties, "PageIndex", parts.Length > 2 ? parts[2] : "");
            row["PageNumber"] = Property(properties, "PageNumber", parts.Length > 3 ? parts[3] : "");
            row["Description"] = Property(properties, "Description", "");
            // Remark starts empty on every scan; OnComparePages is what fills it.
            row["Remark"] = "";
            row["Warning"] = warning;
            tablePages.Rows.Add(row);
        }

        private static string Property(Dictionary<string, string> properties, string name, string fallback)
        {
            string value;
            // A null map and a missing name both give the fallback; a name that is present returns
            // its value even when that value is empty.
            return properties != null && properties.TryGetValue(name, out value) ? value : fallback;
        }

        internal List<string> GetKeys(PageState state)
        {
            // Reads the DataTable, not the grid view, so sorting or filtering in the grid does not
            // change the result.
            return tablePages.Rows.Cast<DataRow>().Where(r => (int)r[ColumnState] == (int)state).Select(r => r[ColumnKey].ToString()).ToList();
        }

        private void EnableButtons()
        {
            // Remove needs obsolete pages, while the change log and the report need only a
            // non-empty table; when every page is identical, the change log holds just its header
            // line.
            simpleButtonRemove.Enabled = GetKeys(PageState.OnlyFirst).Count > 0;
            simpleButtonChangeLog.Enabled = tablePages.Rows.Count > 0;
            simpleButtonReport.Enabled = tablePages.Rows.Count > 0;
        }
        #endregion

        #region remove, change log, report
        /// <summary>
        /// Deletes the Content records (and their Export_3001 page data) of the given page keys;
        /// returns how many pages were removed.
        /// </summary>
        private static int RemoveRecords(string dbPath, List<string> keys)
        {
            SeeProjectDbQueries queries = new SeeProjectDbQueries(dbPath);
            int removed = 0;
            OleDbConnection connection = queries.OpenDbConnection(false);
            if (connection == null)
            {
                // Without a connection nothing is deleted and 0 is returned.
                return removed;
            }
            try
            {
                foreach (string key in keys)
                {
                    // A key whose id lookup gives "" is skipped and adds nothing to the count.
                    string counter = queries.GetDrawingPaperId(key);
                    if (counter == "")
                    {
                        continue;
                    }
                    // The Export_3001 rows are deleted first and the Content row second, both
                    // matched by the same integer counter; only the Content deletions are counted.
                    using (OleDbCommand command = new OleDbCommand("DELETE FROM Export_3001 WHERE [$PageCounter]=?", connection))
                    {
                        // OLE DB matches ? placeholders by position, so the parameter name plays
                        // no part.
                        command.Parameters.AddWithValue("@counter", int.Parse(counter));
                        command.ExecuteNonQuery();
                    }
                    using (OleDbCommand command = new OleDbCommand("DELETE FROM Content WHERE Counter=?", connection))
                    {
                        command.Parameters.AddWithValue("@counter", int.Parse(counter));
                        removed += command.ExecuteNonQuery();
                    }
                }
            }
            finally
            {
                // Closed in finally, so the connection is released when a delete or int.Parse
                // throws.
                queries.CloseDbConnection(connection);
            }
            return removed;
        }

        /// <summary>
        /// Writes every page that is not identical as one line (semicolon separated, with the grid's
        /// captions as the first line) and remembers the file for the report.
        /// </summary>
        internal void WriteChangeLog(string fileName)
        {
            string[] fields = { "DrawingType", "PageFolder", "PageIndex", "PageNumber", "Description", "Remark", "Warning" };
            StringBuilder text = new StringBuilder();
            // The header line uses the grid captions, passed through CsvValue like the row values.
            text.AppendLine(string.Join(";", fields.Select(f => CsvValue(gridViewPages.Columns[f].Caption))));
            foreach (DataRow row in tablePages.Rows)
            {
                // Identical rows are left out, while OnlyFirst, OnlySecond and Different rows are
                // all written.
                if ((int)row[ColumnState] != (int)PageState.Identical)
                {
                    text.AppendLine(string.Join(";", fields.Select(f => CsvValue(row[f].ToString()))));
                }
            }
            // The whole log is built in memory and written at once as UTF-8, replacing any
            // existing file; changeLogPath is set only after the write returns.
            File.WriteAllText(fileName, text.ToString(), Encoding.UTF8);
            changeLogPath = fileName;
        }

        private static string CsvValue(string value)
        {
            // Quotes a value only when it holds a semicolon, a quote or a line break, doubling any
            // inner quotes, so a;b"c becomes "a;b""c"; any other value passes unchanged.
            return value.IndexOfAny(new[] { ';', '"', '\n', '\r' }) >= 0 ? "\"" + value.Replace("\"", "\"\"") + "\"" : value;
        }

        /// <summary>
        /// Makes the report beside the change log: a copy of the template with the change log's lines
        /// appended as paragraphs.
        /// </summary>
        internal void WriteReport(string templatePath, string logPath)
        {
            // Both files are checked before the copy, so a failed check leaves no report file
            // behind.
            if (!File.Exists(templatePath))
            {
                MessageBox.Show(this, Resources.ReportTemplateMissing + "\n" + templatePath, Resources.DialogError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (logPath == "" || !File.Exists(logPath))
            {
                MessageBox.Show(this, Resources.LogFileMissing + "\n" + logPath, Resources.DialogError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The report takes the log's name with .docx, so changes.csv gives changes.docx in the
            // same folder, and the copy overwrites an earlier report there.
            string reportPath = Path.ChangeExtension(logPath, ".docx");
            File.Copy(templatePath, reportPath, true);
            // All of the log's lines are appended, the caption header line included.
            SeeWordReport.AppendLines(reportPath, File.ReadAllLines(logPath, Encoding.UTF8));
            AddOutput(reportPath);
        }
        #endregion

        #region helpers
        private string SelectProjectDatabase(string title, string current)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Title = title;
                dialog.Filter = Resources.ScanProjectDatabasesFileFilter;
                // The chooser opens at the folder of the box's current path, or at systemPath when
                // the box is empty.
                dialog.InitialDirectory = GetInitialDirectory(current != "" ? current : systemPath);
                return dialog.ShowDialog(this) == DialogResult.OK ? dialog.FileName : "";
            }
        }

        private static string GetInitialDirectory(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return "";
            }
            // A directory is used as it is, any other path gives its parent folder, and a path
            // with no parent, such as a root, gives "".
            return Directory.Exists(path) ? path : (Path.GetDirectoryName(path) ?? "");
        }

        /// <summary>
        /// Seconds below a minute, minutes below an hour, else hours.
        /// </summary>
        private static string FormatElapsed(TimeSpan elapsed)
        {
            // Each unit is shown with one decimal: 45 s passes "45.0" to ScanElapsedSeconds, 150 s
            // passes "2.5" to ScanElapsedMinutes, and 5400 s passes "1.5" to ScanElapsedHours.
            if (elapsed.TotalSeconds < 60)
            {
                return string.Format(Resources.ScanElapsedSeconds, elapsed.TotalSeconds.ToString("0.0"));
            }
            if (elapsed.TotalMinutes < 60)
            {
                return string.Format(Resources.ScanElapsedMinutes, elapsed.TotalMinutes.ToString("0.0"));
            }
            return string.Format(Resources.ScanElapsedHours, elapsed.TotalHours.ToString("0.0"));
        }

        private void AddOutput(string line)
        {
            // Appends rather than replaces; ScanProjects empties the box when it starts, so the
            // output builds up scan by scan.
            memoEditOutput.AppendText(line + Environment.NewLine);
        }
        #endregion
    }
}
