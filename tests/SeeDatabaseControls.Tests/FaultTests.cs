using System.Collections.Generic;
using SeeTypeDbUtilities;
using Xunit;

namespace SeeDatabaseControls.Tests
{
    public class FaultTests
    {
        /// <summary>A missing database: the engine's error reaches the user, no file is made, and
        /// the query that follows fails.</summary>
        [Fact]
        public void MissingDatabaseIsReportedToTheUser()
        {
            using (var db = new TestDb())
            using (var watch = new MessageBoxWatch())
            {
                string missing = System.IO.Path.Combine(db.Folder, "none.mdb");
                var q = new SeeTypeDbQueries(missing, false);
                Assert.ThrowsAny<System.Exception>(() => q.GetDbMapOfSuppliers());
                Assert.Contains(watch.Messages, m => m.Contains("none.mdb"));
                Assert.False(System.IO.File.Exists(missing));
            }
        }

        /// <summary>A project database that does not open: its error is shown once and no page is
        /// found, instead of the query that follows failing.</summary>
        [Fact]
        public void MissingProjectDatabaseFindsNoPage()
        {
            using (var db = new TestDb())
            using (var watch = new MessageBoxWatch())
            {
                var q = new SeeProjectDbUtilities.SeeProjectDbQueries(System.IO.Path.Combine(db.Folder, "none.sep"));
                Assert.Equal("", q.GetDrawingPaperId("1#1#A#1"));
                Assert.Contains("none.sep", Assert.Single(watch.Messages));
            }
        }

        /// <summary>Types without a name are dropped and empty descriptions filled when the
        /// database is opened (the Jet "DELETE * FROM" form runs on the stand-in).</summary>
        [Fact]
        public void UnknownTypesAreCleanedWhenOpened()
        {
            using (var db = new TestDb())
            using (var watch = new MessageBoxWatch())
            {
                TestDb.Run(db.Path, "INSERT INTO Types (Type, Description, Supplier, GoodsGroup) VALUES (NULL, 'x', 1, 1); INSERT INTO Types (Type, Description, Supplier, GoodsGroup) VALUES ('N-1', NULL, 1, 1);");
                var q = new SeeTypeDbQueries(db.Path);
                Assert.Equal(0L, db.Scalar("SELECT COUNT(*) FROM Types WHERE Type IS NULL"));
                Assert.Equal("_Undefined", q.GetDbMapOfTypeProperties("N-1")[SeeTypeIDs.descriptionId]);
                Assert.Empty(watch.Messages);
            }
        }

        /// <summary>A supplier switched off (Unload) drops out of the maps but keeps its types.</summary>
        [Fact]
        public void UnloadedSupplierIsHidden()
        {
            using (var db = new TestDb())
            using (new MessageBoxWatch())
            {
                TestDb.Run(db.Path, "UPDATE Supplier SET Unload = -1 WHERE Name = 'Volta'");
                var q = new SeeTypeDbQueries(db.Path);
                Assert.DoesNotContain("Volta", q.GetDbMapOfSuppliers().Values);
                Assert.True(q.GetDbMapOfAllTypes().ContainsKey("R-200"));
            }
        }

        /// <summary>The symbol merge dialog given type databases says so at load and scans nothing.</summary>
        [Fact]
        public void SymbolMergeRefusesTypeDatabases()
        {
            using (var db = new TestDb())
            using (var watch = new MessageBoxWatch())
            using (var dialog = new SeeMergeSymbolsDialog { DbPathFirst = db.Path, DbPathSecond = db.Path })
            {
                dialog.Show();
                Assert.Contains(db.Path + "\nWählen Sie eine Symbolbibliothek", Assert.Single(watch.Messages));
                Assert.Empty(((System.Data.DataTable)((DevExpress.XtraGrid.GridControl)dialog.Controls.Find("gridControlItems", true)[0]).DataSource).Rows);
            }
        }

        /// <summary>The contact filter keeps only the contact kinds given a number.</summary>
        [Fact]
        public void ContactFilterDropsEmptyKinds()
        {
            using (new MessageBoxWatch())
            using (var dialog = new SeeContactFilterDialog())
            {
                dialog.MapOfProperties.Add("11600", "2");
                dialog.MapOfProperties.Add("11610", "");
                dialog.Show();
                var ok = typeof(SeeDialogForm).GetMethod("Accept", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                Assert.True((bool)ok.Invoke(dialog, null));
                Assert.Equal(new Dictionary<string, string> { { "11600", "2" } }, dialog.MapOfProperties);
            }
        }
    }
}
