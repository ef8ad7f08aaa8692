/*
 * Tests for the type-database tooling's catalogue paths. They cover the editor's Web button
 * importing a catalogue end to end, CSV and BMECAT XML turned into equipment maps, and a channel
 * definition read and written back. They also cover a symbol binary kept after a failed replace,
 * and a downloaded symbols file split into family libraries. Each file-based test works inside a
 * TestDb folder, which is deleted on dispose, and tests that can raise message boxes run under a
 * MessageBoxWatch. The Web button test changes a Common Program Files folder and a registry value,
 * and its finally block puts both back.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using SeeTypeDbUtilities;
using Xunit;

namespace SeeDatabaseControls.Tests
{
    public class WebCatalogueTests
    {
        /// <summary>
        /// The editor's Web button with the installer's part done as the README says: the bridge
        /// and the component under Mono's (empty) Common Program Files folder, the catalogue named
        /// in the registry with the editor's anonymous account, the field map in the system folder.
        /// The catalogue's equipment with a manufacturer comes into the type database. (Needs root.)
        /// </summary>
        [Fact]
        public void WebButtonImportsTheCatalogueIntoTheTypeDatabase()
        {
            string root = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonProgramFiles) + "/ZENSADEX+ELRABEX";
            // Remembered so that the finally block removes the tree only when this test created
            // it; an install that was already there stays.
            bool installed = Directory.Exists(root);
            // CreateDirectory returns the folder even when it already exists, and the copies
            // overwrite, so a rerun replaces the files of an earlier run.
            string install = Directory.CreateDirectory(root + "/SeeWebCatalog/3").FullName;
            foreach (string name in new[] { "SeeWebCatalogCalviRa.v3.1.dll", "SeeWebCatalog.dll" })
                File.Copy(Path.Combine(TestDb.Here, name), Path.Combine(install, name), true);
            using (var db = new TestDb())
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\SeeWebCatalog"))
            {
                // The old value, null when unset, is read before it is overwritten so the finally
                // block can restore it or delete it.
                object uri = key.GetValue("DatabaseServerURI");
                string catalogue = Path.Combine(db.Folder, "webcat.xml");
                // The credentials are swapped as plain text; if the sample lacks that exact
                // attribute text, Replace changes nothing and the file is written unchanged.
                File.WriteAllText(catalogue, File.ReadAllText(Path.Combine(TestDb.Here, "SampleCatalogue.xml")).Replace("User=\"demo\" Password=\"demo\"", "User=\"seeanonim\" Password=\"-1\""));
                key.SetValue("DatabaseServerURI", catalogue);
                // MapFields.xml is taken from the Data subfolder of the output but lands flat in
                // the database folder through GetFileName, beside the other two maps.
                foreach (string name in new[] { "ClassDescriptions.xml", "MapContacts.xml", Path.Combine("Data", "MapFields.xml") })
                    File.Copy(Path.Combine(TestDb.Here, name), Path.Combine(db.Folder, Path.GetFileName(name)));
                try
                {
                    // Any message box raised during the import is closed by the watch, so the
                    // click cannot hang on one; its texts are not checked here.
                    using (new MessageBoxWatch())
                    using (var dialog = EquipmentEditorTests.OpenEditor(db))
                    {
                        dialog.SetSymbolPath(db.Folder + Path.DirectorySeparatorChar);
                        // the analysis report opens after the import; it is closed
                        var timer = new Timer { Interval = 100 };
                        // A Windows Forms timer ticks on the UI thread, so it can fire while a
                        // modal window runs its own message loop inside PerformClick; the ?. makes
                        // a tick with no viewer open do nothing.
                        timer.Tick += (s, e) => Application.OpenForms.OfType<SeeSpreadSheetViewer>().FirstOrDefault()?.Close();
                        timer.Start();
                        ((Button)dialog.Controls.Find("catalogCtrl", true)[0]).PerformClick();
                        // Disposing the timer after the click returns stops further ticks.
                        timer.Dispose();
                    }
                    Assert.Equal("Contactor 9 A", db.Scalar("SELECT Description FROM Types WHERE Type = 'LC1D09'"));
                }
                finally
                {
                    // Restores the registry exactly: the value is deleted if there was none
                    // before, or else the old value is written back.
                    if (uri == null) key.DeleteValue("DatabaseServerURI"); else key.SetValue("DatabaseServerURI", uri);
                    if (!installed) Directory.Delete(root, true);
                }
            }
        }

        [Fact]
        public void CsvWithCatalogueColumnsIsConvertedToTheCatalogueXml()
        {
            using (var db = new TestDb())
            {
                string input = Path.Combine(db.Folder, "Relays.csv");
                File.WriteAllText(input, "CODE,LIBELLE,FABRICANT,IN\nR-100,Relay 24V,ACME,10\n,no part number,ACME,1\n");
                // The output format is set at construction, before Import and Export run.
                var catalogue = new SeeWebCatalogInterface { OutputFormatId = (int)SeeWebCatalogInterface.SeeOutputFormatIds.SeeWebCatalog };
                catalogue.Import(input);
                Assert.Equal(1, catalogue.GetNumberOfEquipments());

                string output = Path.Combine(db.Folder, "catalogue.xml");
                catalogue.Export(output);
                string xml = File.ReadAllText(output);
                Assert.Contains("R-100", xml);
                Assert.Contains("ACME", xml);
                Assert.DoesNotContain("no part number", xml);
            }
        }

        [Fact]
        public void EclassBmecatWithMappingsGivesTheEquipments()
        {
            using (var db = new TestDb())
            {
                string mappings = Path.Combine(db.Folder, "mappings.xml");
                // Maps feature AAA123 to 12000040, BBB456 (in group G1) to 12000050, and goods
                // group 27-37-10-01 to "Relays", all for language "eng".
                File.WriteAllText(mappings, "<Mappings><Properties language=\"eng\"><Property name=\"AAA123\" value=\"12000040\"/><Property name=\"BBB456\" value=\"12000050\" group=\"G1\"/></Properties><GoodsGroup name=\"27-37-10-01\" value=\"Relays\"/></Mappings>");
                string bmecat = Path.Combine(db.Folder, "catalogue.xml");
                // One product carrying both English and German descriptions and feature values;
                // the expected "Relay 48V", "22.5" and "blue" are the English ones, not "Relais
                // 48V", "22,5" or "blau".
                File.WriteAllText(bmecat, "<BMECAT><T_NEW_CATALOG><PRODUCT><PRODUCT_DETAILS><MANUFACTURER_PID>R-300</MANUFACTURER_PID>"
                    + "<DESCRIPTION_LONG lang=\"eng\">Relay 48V</DESCRIPTION_LONG><DESCRIPTION_LONG lang=\"deu\">Relais 48V</DESCRIPTION_LONG></PRODUCT_DETAILS>"
                    + "<PRODUCT_FEATURES><REFERENCE_FEATURE_GROUP_ID>27-37-10-01</REFERENCE_FEATURE_GROUP_ID>"
                    + "<FEATURE><FTEMPLATE><FT_ID>AAA123</FT_ID></FTEMPLATE><FVALUE lang=\"eng\">22.5</FVALUE><FVALUE lang=\"deu\">22,5</FVALUE></FEATURE>"
                    + "<FEATURE_GROUP><REFERENCE_FEATURE_GROUP_ID>G1</REFERENCE_FEATURE_GROUP_ID><FEATURE><FTEMPLATE><FT_ID>BBB456</FT_ID></FTEMPLATE><FVALUE lang=\"eng\">blue</FVALUE><FVALUE lang=\"deu\">blau</FVALUE></FEATURE></FEATURE_GROUP>"
                    + "</PRODUCT_FEATURES></PRODUCT></T_NEW_CATALOG></BMECAT>");
                // The part number, description and goods group ids are set before any import, and
                // they become keys of each equipment's dictionary.
                var eclass = new SeeEclassXmlInterface { PartnumberId = SeeTypeIDs.typeId, DescriptionId = SeeTypeIDs.descriptionId, GoodsGroupId = SeeTypeIDs.goodsgroupId };
                eclass.ImportMappings(mappings);
                eclass.ImportXmlFile(bmecat);
                // Equipments are keyed by manufacturer part number; a missing key throws
                // KeyNotFoundException and fails the test.
                Dictionary<string, string> equipment = eclass.MapOfEquipments["R-300"];
                Assert.Equal("Relay 48V", equipment[SeeTypeIDs.descriptionId]);
                Assert.Equal("Relays", equipment[SeeTypeIDs.goodsgroupId]);
                Assert.Equal("22.5", equipment["12000040"]);
                Assert.Equal("blue", equipment["12000050"]);
            }
        }

        [Fact]
        public void ChannelDefinitionReadsAndWritesTheChannelProperties()
        {
            var definition = new SeeChannelDefinition();
            definition.Import(new Dictionary<string, string>
            {
                { SeeTypeIDs.channelsId, "1,2," },
                { "12500000", "5011;1,2;K1;relay;-K;10;20;30;coil" },
            });
            Assert.Equal(new List<string> { "1", "2" }, definition.ListOfPinNumbers);
            Dictionary<string, string> exported = definition.Export();
            Assert.Equal("1,2,", exported[SeeTypeIDs.channelsId]);
            Assert.Contains(exported.Values, v => v.Contains("K1") && v.Contains("5011"));
        }
    
        /// <summary>A symbol replace that fails (no binary) is rolled back with the old symbol.</summary>
        [Fact]
        public void FailedSymbolReplaceKeepsTheOldSymbol()
        {
            // The "symboldb" schema is built without seed data, because TestDb seeds only
            // "typedb".
            using (var db = new TestDb("symboldb"))
            using (var watch = new MessageBoxWatch())
            {
                var queries = new SeeSymbolDbQueries(db.Path);
                var connection = queries.OpenDbConnection(false);
                // The first call stores three bytes, and the second tries to replace them with no
                // binary.
                queries.SetSymbolBinary(connection, "Relays", "K-coil", "", new byte[] { 1, 2, 3 });
                queries.SetSymbolBinary(connection, "Relays", "K-coil", "", null);
                Assert.Equal(new byte[] { 1, 2, 3 }, queries.GetSymbolBinary(connection, "Relays", "K-coil"));
                queries.CloseDbConnection(connection);
                // The failed replace raises exactly one message box.
                Assert.Single(watch.Messages);
            }
        }

        /// <summary>The symbols file of a catalogue download goes into the symbol library of each
        /// symbol's family (a symbol database made from stubs/OleDb/symboldb.sql).</summary>
        [Fact]
        public void DownloadedSymbolsGoIntoTheirLibrary()
        {
            using (var db = new TestDb("symboldb"))
            using (var watch = new MessageBoxWatch())
            {
                // Renaming the database to Relays.ses gives the family "Relays" a library file
                // named after it.
                File.Move(db.Path, Path.Combine(db.Folder, "Relays.ses"));
                // Two symbols: K-coil in family Relays, which has a library, and X in family
                // Missing, which has none.
                File.WriteAllText(Path.Combine(db.Folder, "symbols.xml"), "<?xml version=\"1.0\"?><Symbols>"
                    + "<Symbol Name=\"K-coil\" Family=\"Relays\"><Properties/><Data>AQID</Data></Symbol>"
                    + "<Symbol Name=\"X\" Family=\"Missing\"><Data>AQID</Data></Symbol></Symbols>");
                // The type-query object's database path names no file this test creates; only its
                // symbol import is used.
                new SeeTypeDbQueries(Path.Combine(db.Folder, "unused.mdb"), false).ImportSeeWebXmlSymbols(db.Folder + Path.DirectorySeparatorChar, "symbols.xml");
                var symbols = new SeeSymbolDbQueries(Path.Combine(db.Folder, "Relays.ses")).GetDbMapOfSymbols();
                // Keys take the form family\name, and only K-coil appears.
                Assert.Equal(new[] { "Relays\\K-coil" }, System.Linq.Enumerable.ToArray(symbols.Keys));
                Assert.False(File.Exists(Path.Combine(db.Folder, "Missing.ses")));
                Assert.Empty(watch.Messages);
            }
        }
    }
}
