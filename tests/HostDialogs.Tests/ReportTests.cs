/*
 * Tests the report generator on project databases that each test builds as SQLite files in its own
 * temporary folder. Setting DataSourcePath picks the connection string by file kind.
 * CreateNewReport saves a layout with its query and opens the designer, and ExecuteReportCommand
 * runs a saved layout against whatever project is open at that point. Modal forms are closed
 * through UiDriver, whose return lists their titles. The last test sets the UI culture of the
 * current thread and restores it afterwards.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraReports.UserDesigner;
using DevExpress.XtraReports.UI;
using Mono.Data.Sqlite;
using SEEReport;
using Xunit;

namespace HostDialogs.Tests
{
    public class ReportTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "report-" + Guid.NewGuid().ToString("N"));

        public ReportTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            // Pooled SQLite connections can keep the database files open, so the pools are cleared
            // before the folder is deleted.
            SqliteConnection.ClearAllPools();
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// A project database made from the OleDb stand-in's SQL (SQLite, as the stand-in reads it),
        /// with the pages given in its Content table.
        /// </summary>
        private string MakeProject(string name, params string[] pages)
        {
            string file = Path.Combine(folder, name);
            // The schema script is read from Data/projectdb.sql next to the test assembly.
            string sql = File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(ReportTests).Assembly.Location), "Data", "projectdb.sql"));
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + file))
            {
                connection.Open();
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    // The whole script runs as one command.
                    command.ExecuteNonQuery();
                    command.CommandText = "INSERT INTO Content (DrawingType, FolderID, PageIndex, Page) VALUES (1, 1, @index, @page)";
                    for (int i = 0; i < pages.Length; ++i)
                    {
                        // The parameters are cleared on each pass so @index and @page are not
                        // added twice.
                        command.Parameters.Clear();
                        // PageIndex counts from 1, in the order the pages are given.
                        command.Parameters.AddWithValue("@index", i + 1);
                        command.Parameters.AddWithValue("@page", pages[i]);
                        command.ExecuteNonQuery();
                    }
                }
            }
            return file;
        }

        [Fact]
        public void DataSourcePathBuildsTheConnectionForEachFileKind()
        {
            ReportGenerator generator = new ReportGenerator();

            generator.DataSourcePath = "/p/plant.SEP";
            // A .SEP file counts as a project and gets the password placeholder for SEP files.
            Assert.True(generator.IsSeeProject);
            Assert.Contains("Data Source=/p/plant.SEP;", generator.ConnectionText);
            Assert.EndsWith("Jet OLEDB:Database Password=<SEP_DATABASE_PASSWORD>", generator.ConnectionText);
            // The provider depends on the process: ACE OLEDB 12.0 for 64-bit and Jet 4.0 for
            // 32-bit, both opened read-only.
            Assert.StartsWith(IntPtr.Size > 4 ? "Provider=Microsoft.ACE.OLEDB.12.0;Mode=Read;" : "Provider=Microsoft.Jet.OLEDB.4.0;Mode=Read;", generator.ConnectionText);

            // A name ending in .sep.cpj is also a project and gets the CPJ password.
            generator.DataSourcePath = "/p/work.sep.cpj";
            Assert.True(generator.IsSeeProject);
            Assert.EndsWith("Password=<CPJ_DATABASE_PASSWORD>", generator.ConnectionText);

            // An .mdb file is not a project and gets an empty password.
            generator.DataSourcePath = "/p/types.mdb";
            Assert.False(generator.IsSeeProject);
            Assert.EndsWith("Data Source=/p/types.mdb;Jet OLEDB:Database Password=", generator.ConnectionText);

            // an empty path is stored but keeps the last connection
            generator.DataSourcePath = "";
            Assert.Equal("", generator.DataSourcePath);
            Assert.Contains("types.mdb", generator.ConnectionText);
        }

        [Fact]
        public void NewReportIsSavedAndExecutedOnTheOpenProject()
        {
            ReportGenerator generator = new ReportGenerator();
            generator.DataSourcePath = MakeProject("first.sep", "Cover", "Wiring", "Terminals");
            string layout = Path.Combine(folder, "Pages.repx");

            int designerRows = -1;
            // The designer is titled after the layout file name without its extension. The query
            // keeps pages 2 and 3 of the three, so it shows 2 rows.
            List<string> shown = UiDriver.CloseModals(
                () => generator.CreateNewReport("SELECT PageIndex, Page FROM Content WHERE PageIndex > 1", layout),
                form => designerRows = ((XRDesignRibbonForm)form).Grid.Rows.Count);
            Assert.Equal(new[] { "Report Designer - Pages" }, shown);
            Assert.Equal(2, designerRows);

            XtraReport1 saved = new XtraReport1();
            saved.LoadLayout(layout);
            // The saved layout keeps the query text and an OLE DB adapter.
            Assert.Equal("SELECT PageIndex, Page FROM Content WHERE PageIndex > 1", ((System.Data.IDbDataAdapter)saved.DataAdapter).SelectCommand.CommandText);
            Assert.Equal("OleDbDataAdapter", saved.DataAdapter.GetType().Name);
            Assert.Equal(5, saved.Bands.Count);

            // the stored query runs on the project open now
            generator.DataSourcePath = MakeProject("second.cpj", "Title", "Motors");
            string output = Path.Combine(folder, "pages.xlsx");
            generator.ExecuteReportCommand(ReportCommands.Xlsx, layout, output);
            // The second project has only two pages, so only "Motors" passes PageIndex > 1. The
            // test reads the export back as tab-separated lines with a header.
            Assert.Equal(new[] { "PageIndex\tPage", "2\tMotors" }, File.ReadAllLines(output));

            int previewRows = -1;
            UiDriver.CloseModals(() => generator.ExecuteReportCommand(ReportCommands.Preview, layout),
                form => previewRows = ((ReportViewForm)form).Grid.Rows.Count);
            // The preview shows the same single row.
            Assert.Equal(1, previewRows);
        }

        [Fact]
        public void FailingQueryIsShownAndTheReportOpensEmpty()
        {
            ReportGenerator generator = new ReportGenerator();
            generator.DataSourcePath = MakeProject("plant.sep", "Cover");

            int designerRows = -1;
            List<string> shown = UiDriver.CloseModals(
                () => generator.CreateNewReport("SELECT Nothing FROM Missing", Path.Combine(folder, "Bad.repx")),
                form => { if (form is XRDesignRibbonForm) designerRows = ((XRDesignRibbonForm)form).Grid.Rows.Count; });
            // The query error is shown first, and the designer still opens after it, with no rows.
            Assert.StartsWith("Error: ", shown[0]);
            Assert.Equal("Report Designer - Bad", shown[1]);
            Assert.True(designerRows <= 0);

            // without a query or a connection nothing is done
            new ReportGenerator().CreateNewReport("SELECT 1", Path.Combine(folder, "None.repx"));
            Assert.False(File.Exists(Path.Combine(folder, "None.repx")));
        }

        [Fact]
        public void CultureIdSetsTheUiCulture()
        {
            // The current culture is saved and restored in finally, so other tests on this thread
            // keep their culture.
            CultureInfo before = Thread.CurrentThread.CurrentUICulture;
            try
            {
                ReportGenerator generator = new ReportGenerator();
                // "DE" becomes "de-DE". An empty id leaves the culture unchanged, and a full name
                // such as "fr-CA" is used as it is.
                generator.SetCultureId("DE");
                Assert.Equal("de-DE", Thread.CurrentThread.CurrentUICulture.Name);
                generator.SetCultureId("");
                Assert.Equal("de-DE", Thread.CurrentThread.CurrentUICulture.Name);
                generator.SetCultureId("fr-CA");
                Assert.Equal("fr-CA", Thread.CurrentThread.CurrentUICulture.Name);
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = before;
            }
        }
    }
}
