/*
 * Runs the compare program against two SQLite project databases from TestData and drives its
 * windows through Ui.Run. xUnit makes a new instance per test, so each test gets its own folder
 * with first.sep and second.sep, deleted again by Dispose. RunMain calls the program's entry point
 * and hands its main dialog to a check. States turns the page grid into a map from page key to
 * state. The tests cover the argument forms of Main, removal of obsolete pages with and without
 * confirmation, and the change log and Word report.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using Microsoft.Win32;
using Xunit;

namespace SeeCompareProjects.Tests
{
    /// <summary>
    /// xUnit calls Dispose after each test, so the temporary folder goes with it.
    /// </summary>
    public class ProgramTests : IDisposable
    {
        private readonly TestData data = new TestData();
        private readonly string first;
        private readonly string second;

        public ProgramTests()
        {
            // Both databases are filled before any test body runs; see TestData.Projects for the
            // four pages.
            data.Projects(out first, out second);
        }

        public void Dispose()
        {
            data.Dispose();
        }

        /// <summary>Runs Program.Main with the arguments; the dialog it shows is checked, then closed.</summary>
        private static List<string> RunMain(string[] args, Action<SeeMergeProjectsDialog> check)
        {
            // Main takes one string[] parameter, so the array is wrapped in an object[] for
            // Invoke. Any message box is answered OK.
            return Ui.Run(() => typeof(SeeMergeProjectsDialog).Assembly.EntryPoint.Invoke(null, new object[] { args }), DialogResult.OK, form => check((SeeMergeProjectsDialog)form));
        }

        private static Dictionary<string, int> States(Form dialog)
        {
            // Find's Single fails if the grid is missing or appears twice.
            DataTable table = (DataTable)Ui.Find<GridControl>(dialog, "gridControlPages").DataSource;
            // ToDictionary throws on a repeated key, so each page must appear once.
            return table.Rows.Cast<DataRow>().ToDictionary(r => (string)r["Key"], r => (int)r["State"]);
        }

        [Fact]
        public void Main_TwoProjects_ScansBothAtLoadAndClassifiesEveryPage()
        {
            // Filled inside the callback while Main's dialog is shown, and read after RunMain
            // returns.
            Dictionary<string, int> states = null;
            string description = null;
            // a space in a path is passed as '%'
            List<string> messages = RunMain(new[] { first.Replace(" ", "%"), second.Replace(" ", "%") }, dialog =>
            {
                states = States(dialog);
                description = ((DataTable)Ui.Find<GridControl>(dialog, "gridControlPages").DataSource).Rows.Cast<DataRow>().Single(r => (string)r["Key"] == "1#2#B#1")["Description"].ToString();
            });

            Assert.Empty(messages);
            // Expected per page: A1, identical in both, gives 0. A2, with a changed drawing, gives
            // 3. A3, only in first, gives 1. B1, only in second, gives 2.
            Assert.Equal(new Dictionary<string, int> { { "1#1#A#1", 0 }, { "1#1#A#2", 3 }, { "1#1#A#3", 1 }, { "1#2#B#1", 2 } }, states);
            Assert.Equal("New page", description);
        }

        [Fact]
        public void Main_MissingFileVersionOrNoArgument()
        {
            // a missing file: its message, nothing scanned
            int rows = -1;
            // With the second project missing, the grid stays empty and one error names the file.
            List<string> messages = RunMain(new[] { first, Path.Combine(data.Folder, "missing.sep") }, dialog => rows = States(dialog).Count);
            Assert.Equal(0, rows);
            Assert.Single(messages);
            Assert.StartsWith("Error: Projekt leider falsch", messages[0]);
            Assert.Contains("missing.sep", messages[0]);

            // one argument: the version whose ProjectPath the file choosers start in; what the
            // test writes is removed at its end (the first key it makes, or its value)
            const string folders = "SOFTWARE\\WelmeRen\\SEE Electrical\\Version 9\\Folders";
            // Split gives 5 parts, and n from 2 to 5 tries "SOFTWARE\WelmeRen" up to the full
            // path. The shortest missing prefix is the top key this test creates. Null means the
            // whole path already exists.
            string made = Enumerable.Range(2, 4).Select(n => string.Join("\\", folders.Split('\\').Take(n))).FirstOrDefault(k => Registry.CurrentUser.OpenSubKey(k) == null);
            // Null when either the key or the value is absent.
            object before = Registry.GetValue("HKEY_CURRENT_USER\\" + folders, "ProjectPath", null);
            try
            {
                // CreateSubKey also creates every missing key along the path.
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(folders))
                {
                    key.SetValue("ProjectPath", data.Folder);
                }
                string systemPath = null;
                // The single argument "9" selects the "Version 9" key whose ProjectPath was just
                // set.
                RunMain(new[] { "9" }, dialog => { systemPath = dialog.SystemPath; rows = States(dialog).Count; });
                Assert.Equal(data.Folder, systemPath);
                Assert.Equal(0, rows);
            }
            finally
            {
                // Deleting the created tree removes everything the test added. Otherwise the
                // earlier value is restored, or the value is removed; false makes a missing value
                // no error.
                if (made != null)
                    Registry.CurrentUser.DeleteSubKeyTree(made);
                else
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey(folders, true))
                    {
                        if (before != null) key.SetValue("ProjectPath", before);
                        else key.DeleteValue("ProjectPath", false);
                    }
            }

            // no argument: the empty dialog
            string paths = null;
            Assert.Empty(RunMain(new string[0], dialog => paths = dialog.DbPathFirst + dialog.DbPathSecond));
            Assert.Equal("", paths);
        }

        [Fact]
        public void RemoveObsolete_OnlyAfterConfirmation()
        {
            // Made directly instead of through Main; showing it runs the load scan on both
            // projects.
            using (SeeMergeProjectsDialog dialog = new SeeMergeProjectsDialog { DbPathFirst = first, DbPathSecond = second })
            {
                dialog.Show();
                Button remove = Ui.Find<Button>(dialog, "simpleButtonRemove");
                // Enabled because page A3 exists only in the first project.
                Assert.True(remove.Enabled);

                // Answering No gives exactly one question and leaves all three Content rows.
                List<string> asked = Ui.Run(remove.PerformClick, DialogResult.No);
                Assert.Single(asked);
                Assert.StartsWith("Remove: Veraltete Seiten", asked[0]);
                Assert.Equal(3L, TestData.Scalar(first, "SELECT COUNT(*) FROM Content"));

                // Yes removes A3 from Content and its Export_3001 row with PageCounter 3, leaving
                // 2 rows.
                Ui.Run(remove.PerformClick, DialogResult.Yes);
                Assert.Equal(0L, TestData.Scalar(first, "SELECT COUNT(*) FROM Content WHERE PageIndex = 'A' AND Page = '3'"));
                Assert.Equal(0L, TestData.Scalar(first, "SELECT COUNT(*) FROM Export_3001 WHERE [$PageCounter] = 3"));
                Assert.Equal(2L, TestData.Scalar(first, "SELECT COUNT(*) FROM Content"));
                // After the rescan, state 1 (only in first) no longer occurs.
                Assert.Equal(new[] { 0, 2, 3 }, States(dialog).Values.OrderBy(s => s));
                Assert.False(remove.Enabled);
                dialog.Close();
            }
        }

        [Fact]
        public void RemoveObsolete_FirstProjectGoneAfterTheScan()
        {
            using (SeeMergeProjectsDialog dialog = new SeeMergeProjectsDialog { DbPathFirst = first, DbPathSecond = second })
            {
                dialog.Show();
                // Deleted after the load scan succeeded, so only the removal meets the missing
                // file.
                File.Delete(first);
                // the question, the open error, then the rescan's missing file
                List<string> seen = Ui.Run(Ui.Find<Button>(dialog, "simpleButtonRemove").PerformClick, DialogResult.Yes);
                Assert.Equal(3, seen.Count);
                Assert.Contains("first.sep", seen[1]);
                Assert.StartsWith("Error: Projekt leider falsch", seen[2]);
                // The rescan finds no project, so the grid is empty.
                Assert.Empty(States(dialog));
                dialog.Close();
            }
        }

        [Fact]
        public void ChangeLogAndReport_ListTheDifferences()
        {
            string log = Path.Combine(data.Folder, "changes.csv");
            string template = Path.Combine(data.Folder, "template.docx");
            // The smallest Word package this test needs: a zip holding only word/document.xml,
            // with one "Changes" paragraph and a closing sectPr.
            using (ZipArchive zip = ZipFile.Open(template, ZipArchiveMode.Create))
            using (StreamWriter writer = new StreamWriter(zip.CreateEntry("word/document.xml").Open()))
            {
                writer.Write("<w:document xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\"><w:body><w:p><w:r><w:t>Changes</w:t></w:r></w:p><w:sectPr/></w:body></w:document>");
            }

            using (SeeMergeProjectsDialog dialog = new SeeMergeProjectsDialog { DbPathFirst = first, DbPathSecond = second })
            {
                dialog.Show();
                // the report needs the change log
                Assert.Single(Ui.Run(() => dialog.WriteReport(template, ""), DialogResult.OK), m => m.StartsWith("Error: Protokoll-Datei"));

                // Writes a header plus one line per page that differs; the identical A1 is left
                // out.
                dialog.WriteChangeLog(log);
                // Read as UTF-8 so the umlauts in the warnings compare correctly.
                string[] lines = File.ReadAllLines(log, Encoding.UTF8);
                Assert.Equal("Drawing Type;File Path;Page Index;Page;Description;Remark;Warning", lines[0]);
                Assert.Equal(4, lines.Length);
                Assert.StartsWith("1;Plant;A;2;Main circuit;;Veraltete Einträge, zusätzliche Einträge", lines[1]);
                Assert.Equal("1;Plant;A;3;Old page;;Veraltete Seiten bzw. Änderungen gefunden", lines[2]);
                Assert.Equal("1;Plant;B;1;New page;;Zusätzliche Seiten bzw. Änderungen gefunden", lines[3]);

                Assert.Empty(Ui.Run(() => dialog.WriteReport(template, log), DialogResult.OK));
                dialog.Close();
            }
            // The report is written next to the log under the log's base name, so changes.csv
            // gives changes.docx.
            using (ZipArchive zip = ZipFile.OpenRead(Path.Combine(data.Folder, "changes.docx")))
            using (StreamReader reader = new StreamReader(zip.GetEntry("word/document.xml").Open()))
            {
                string document = reader.ReadToEnd();
                Assert.Contains("Changes", document);
                Assert.Contains("1;Plant;B;1;New page", document);
                // The new rows must come before sectPr, which WordprocessingML requires to be the
                // body's last child.
                Assert.True(document.IndexOf("New page") < document.IndexOf("sectPr"));
            }
        }
    }
}
