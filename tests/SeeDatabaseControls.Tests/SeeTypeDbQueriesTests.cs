/*
 * Exercises SeeTypeDbQueries against a freshly built, seeded type database in each test: reading
 * the supplier, goods group, type and property maps, adding, editing and deleting a type, building
 * channel strings, importing a DataSet with change analysis, and renaming catalogue entries. Each
 * test opens its own TestDb, so writes never reach another test. A MessageBoxWatch records any
 * message box the data layer raises, and asserting that its list is empty is how a test shows no
 * error reached the user. Where the query API hides a result, it is checked by raw SQL through
 * TestDb.Scalar.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SeeTypeDbUtilities;
using Xunit;

namespace SeeDatabaseControls.Tests
{
    public class SeeTypeDbQueriesTests
    {
        [Fact]
        public void MapsOfSuppliersGroupsTypesAndProperties()
        {
            using (var db = new TestDb())
            using (var watch = new MessageBoxWatch())
            {
                var q = new SeeTypeDbQueries(db.Path);
                // Map values are sorted before comparing because dictionary order is not what is
                // tested; the expected names come from the seed data.
                Assert.Equal(new[] { "ACME", "Volta" }, q.GetDbMapOfSuppliers().Values.OrderBy(k => k).ToArray());
                Assert.Equal(new[] { "Cables", "Relays" }, q.GetDbMapOfGoodsGroups().Values.OrderBy(k => k).ToArray());
                // Types are keyed by type name, so this map is checked by its keys rather than its
                // values.
                Assert.Equal(new[] { "C-3G15", "R-100", "R-200" }, q.GetDbMapOfAllTypes().Keys.OrderBy(k => k).ToArray());
                // The property map is keyed by property ID strings, with basic fields under
                // SeeTypeIDs constants; the supplier comes back as its name.
                Dictionary<string, string> props = q.GetDbMapOfTypeProperties("R-100");
                Assert.Equal("18", props["12000040"]);
                Assert.Equal("Relay 24V", props[SeeTypeIDs.descriptionId]);
                Assert.Equal("ACME", props[SeeTypeIDs.supplierId]);
                // GetTranslation turns the same property ID into its display name, here expected
                // to be "Width".
                Assert.Equal("Width", q.GetTranslation("12000040"));
                Assert.Empty(watch.Messages);
            }
        }

        [Fact]
        public void AddEditAndDeleteAType()
        {
            using (var db = new TestDb())
            using (var watch = new MessageBoxWatch())
            {
                var q = new SeeTypeDbQueries(db.Path);
                // "NewCo" is not in the seed data, so adding the type must also create the
                // supplier, which the supplier-map check below confirms. The three 1200100x
                // entries give two pins as semicolon-separated values, and the ConnectorPins count
                // expects two rows.
                q.AddDbType(new Dictionary<string, string>
                {
                    { SeeTypeIDs.typeId, "K-9" }, { SeeTypeIDs.descriptionId, "Contactor" },
                    { SeeTypeIDs.supplierId, "NewCo" }, { SeeTypeIDs.goodsgroupId, "Relays" },
                    { "12000040", "45" }, { "12001000", "2" }, { "12001001", "1;2" }, { "12001002", "L;N" },
                });
                Dictionary<string, string> props = q.GetDbMapOfTypeProperties("K-9");
                Assert.Equal("NewCo", props[SeeTypeIDs.supplierId]);
                Assert.Equal("45", props["12000040"]);
                // ConnectorPins rows point at the type's Counter, not its name, so the count goes
                // through a subquery on Types.
                Assert.Equal(2L, db.Scalar("SELECT COUNT(*) FROM ConnectorPins WHERE TypeCounter = (SELECT Counter FROM Types WHERE Type = 'K-9')"));
                Assert.Contains("NewCo", q.GetDbMapOfSuppliers().Values);

                // The map read back is changed in place and passed whole to EditDbType, so every
                // other property is written back unchanged.
                props["12000040"] = "50";
                props[SeeTypeIDs.descriptionId] = "Contactor 3P";
                q.EditDbType("K-9", props);
                props = q.GetDbMapOfTypeProperties("K-9");
                Assert.Equal("50", props["12000040"]);
                Assert.Equal("Contactor 3P", props[SeeTypeIDs.descriptionId]);

                q.DeleteDbType("K-9");
                Assert.False(q.GetDbMapOfAllTypes().ContainsKey("K-9"));
                // A count of zero shows that no pin row is left pointing at a type counter that no
                // longer exists, so the pins went with the type.
                Assert.Equal(0L, db.Scalar("SELECT COUNT(*) FROM ConnectorPins WHERE TypeCounter NOT IN (SELECT Counter FROM Types)"));
                Assert.Empty(watch.Messages);
            }
        }

        [Fact]
        public void ChannelsOfTheChosenTypes()
        {
            using (var db = new TestDb())
            using (new MessageBoxWatch())
            {
                var q = new SeeTypeDbQueries(db.Path);
                // The nine arguments are joined with semicolons behind a leading "$", in the order
                // given.
                Assert.Equal("$5011;1,2;K1;relay;-K;10;20;30;coil", q.CreateChannelString("5011", "1,2", "K1", "relay", "-K", "10", "20", "30", "coil"));
                // Two type names and the number 5011 go in, and the result is keyed by type name
                // with one entry each; the test only requires that some value for R-200 mentions
                // "K1".
                Dictionary<string, Dictionary<string, string>> result = q.GetDbMapOfBasicPropertiesAndChannels(new List<string> { "R-200", "R-100" }, 5011, false);
                Assert.Equal(2, result.Count);
                Assert.Equal("Relay 230V", result["R-200"][SeeTypeIDs.descriptionId]);
                Assert.Contains(result["R-200"].Values, v => v.Contains("K1"));
            }
        }

        [Fact]
        public void ImportTypesByDataSetWritesTheAnalysisOfChanges()
        {
            using (var db = new TestDb())
            using (var watch = new MessageBoxWatch())
            {
                // AnalyseChanges is set before the import so that the import writes its report to
                // AnalyseChanges.xml in the temp folder, which is read back below.
                var q = new SeeTypeDbQueries(db.Path) { AnalyseChanges = true };
                var table = new DataTable("Import");
                // Columns are named by property IDs, the same keys GetDbMapOfTypeProperties
                // returns.
                foreach (string c in new[] { SeeTypeIDs.typeId, SeeTypeIDs.descriptionId, SeeTypeIDs.supplierId, SeeTypeIDs.goodsgroupId, "12000040" }) table.Columns.Add(c);
                // the first row names the properties, as in an exported spreadsheet
                table.Rows.Add("Type", "Description", "Manufacturer", "Goods group", "Width");
                // R-100 already exists with a different width, so this row is an update; T-1 is
                // new, so the next row is an insert, and the report must mention both.
                table.Rows.Add("R-100", "Relay 24V", "ACME", "Relays", "20");
                table.Rows.Add("T-1", "Timer", "Volta", "Relays", "17.5");
                var set = new DataSet();
                set.Tables.Add(table);
                q.ImportTypesByDataSet(set);

                Assert.Equal("20", q.GetDbMapOfTypeProperties("R-100")["12000040"]);
                Assert.Equal("Timer", q.GetDbMapOfTypeProperties("T-1")[SeeTypeIDs.descriptionId]);
                // The report goes to the shared temp folder, not the TestDb folder, so it is not
                // deleted along with the database.
                string report = System.IO.File.ReadAllText(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "AnalyseChanges.xml"));
                Assert.Contains("T-1", report);
                Assert.Contains("20", report);

                // the editor shows the report in the spreadsheet viewer
                using (var viewer = new SeeSpreadSheetViewer())
                {
                    viewer.FileName = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "AnalyseChanges.xml");
                    viewer.ListOfBoldRows.Add(0);
                    viewer.ListOfAutofitColumns.Add(0);
                    viewer.Show();
                    // DoEvents runs pending window messages so the shown form can lay out and fill
                    // its grid before the grid is searched.
                    System.Windows.Forms.Application.DoEvents();
                    var sheet = EquipmentEditorTests.Find<System.Windows.Forms.DataGridView>(viewer);
                    // Every cell of every row is flattened into one sequence, so the test only
                    // asks that "T-1" appears somewhere in the sheet.
                    Assert.Contains(sheet.Rows.Cast<System.Windows.Forms.DataGridViewRow>().SelectMany(r => r.Cells.Cast<System.Windows.Forms.DataGridViewCell>()), c => "T-1".Equals(c.Value));
                    viewer.Close();
                }
                Assert.Empty(watch.Messages);
            }
        }
    
        /// <summary>The catalogue tree's rename and description edits (UPDATE ... SET Table.[Column]).</summary>
        [Fact]
        public void RenameManufacturerAndGoodsGroup()
        {
            using (var db = new TestDb())
            using (var watch = new MessageBoxWatch())
            {
                var q = new SeeTypeDbQueries(db.Path);
                // The order matters: the description is set under the new name "Relais", so it
                // only works once the goods group rename before it has taken effect. Afterwards
                // R-100 must report both new names.
                q.RenameDbSupplier("ACME", "Acme Corp");
                q.RenameDbGoodsGroup("Relays", "Relais");
                q.RenameDbGoodsGroupDescription("Relais", "Switching relays");
                Assert.Equal("Acme Corp", q.GetDbMapOfTypeProperties("R-100")[SeeTypeIDs.supplierId]);
                Assert.Equal("Relais", q.GetDbMapOfTypeProperties("R-100")[SeeTypeIDs.goodsgroupId]);
                Assert.Contains("Switching relays", q.GetDbMapOfGoodsGroupsDescriptions().Values);
                Assert.Empty(watch.Messages);
            }
        }
    }
}
