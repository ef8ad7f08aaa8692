/*
 * Tests the equipment browser and its dialog against a TestDb type database. MessageBoxWatch is
 * used so that each test can require that no message box appeared. Paths are set before
 * Initialize, and queries follow only after it.
 */
using System.Collections.Generic;
using SeeTypeDbUtilities;
using Xunit;

namespace SeeDatabaseControls.Tests
{
    public class EquipmentBrowserTests
    {
        /// <summary>As PelvaVel calls the browser without showing it: set the paths, Initialize, ask
        /// for the chosen types.</summary>
        [Fact]
        public void BasicPropertiesChannelsAndPropertiesOfChosenTypes()
        {
            using (var db = new TestDb())
            using (var watch = new MessageBoxWatch())
            using (var browser = new SeeEquipmentBrowser())
            {
                browser.SetDbPath(db.Path);
                browser.SetSystemPath(db.Folder);
                browser.SetSymbolPath(db.Folder);
                browser.Initialize();

                Dictionary<string, Dictionary<string, string>> channels;
                // "r-200" is asked for but the result is keyed "R-200", so type names match
                // case-insensitively and come back as stored.
                browser.GetEquipmentsBasicPropertiesAndChannels(5011, new List<string> { "r-200", "C-3G15" }, out channels);
                Assert.Equal(2, channels.Count);
                Assert.Equal("Relay 230V", channels["R-200"][SeeTypeIDs.descriptionId]);
                Assert.Equal("Cables", channels["C-3G15"][SeeTypeIDs.goodsgroupId]);

                Dictionary<string, Dictionary<string, string>> properties;
                Dictionary<string, string> descriptions;
                // True on success. Properties are keyed by type and then property id, and
                // descriptions by property id.
                Assert.True(browser.GetEquipmentsProperties(new List<string> { "R-100" }, out properties, out descriptions));
                Assert.Equal("90", properties["R-100"]["12000050"]);
                Assert.Equal("Height", descriptions["12000050"]);
                Assert.Empty(watch.Messages);
            }
        }

        [Fact]
        public void SelectedItemsRoundTripThroughTheListBox()
        {
            using (var db = new TestDb())
            using (new MessageBoxWatch())
            using (var dialog = new SeeEquipmentBrowserDialog(""))
            {
                dialog.SetDbPath(db.Path);
                dialog.SetCommonPath(db.Folder);
                dialog.Initialize();
                // Entries are trimmed, and the blank and '#' entries are dropped, leaving two
                // types in order.
                dialog.SetSelectedItemsAsString(" R-100; ;#comment;C-3G15");
                Assert.Equal(new List<string> { "R-100", "C-3G15" }, dialog.GetSelectedItems());
                string description, group, manufacturer;
                // Returns the first selected type along with its description and manufacturer.
                Assert.Equal("R-100", dialog.GetSelectedEquipment(out description, out group, out manufacturer));
                Assert.Equal("Relay 24V", description);
                Assert.Equal("ACME", manufacturer);
            }
        }
    }
}
