/*
 * Drives the thermal dissipation dialog the way its host would. It hands in '#'-separated
 * configuration strings and an active index, shows the form non-modally, and pumps messages. It
 * then clicks buttons through UiDriver and reads the grid and the results back. The tests check
 * that an added row returns as a new string with its fields in place. They check that OK is
 * refused with a warning while consumption or part number is blank or the name is rejected. They
 * also check that an active index outside the list yields no info.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SeePanelThermalDissipation;
using Xunit;

namespace HostDialogs.Tests
{
    public class ThermalDissipationTests
    {
        /// <summary>
        /// Show is non-modal, so control returns to the test. DoEvents then processes the messages
        /// queued by Show before any control is looked up.
        /// </summary>
        private static SeePanelThermalDissipationDialog Open(List<string> configurations, int active)
        {
            // As the host: hands in the configurations and its active filter, then shows.
            SeePanelThermalDissipationDialog dialog = new SeePanelThermalDissipationDialog();
            dialog.SetCaption("Consumption", "Consumption [W]");
            dialog.ListOfPowerDissipation = configurations;
            dialog.ActiveConfiguration = active;
            dialog.Show();
            Application.DoEvents();
            return dialog;
        }

        [Fact]
        public void ConfigurationAddedAndChosenIsReadBack()
        {
            // There are eleven fields. Name is at index 0, part number at index 1 and consumption
            // at index 9, which is where the asserts below read them.
            List<string> list = new List<string> { "Base#P-100#Cabinet#=F1#+L1#a#b#c#d#120#x" };
            using (SeePanelThermalDissipationDialog dialog = Open(list, 0))
            {
                DataGridView grid = UiDriver.Find<DataGridView>(dialog, "gridView");
                Assert.Equal(1, grid.Rows.Count);
                Assert.Equal("Consumption [W]", grid.Columns["Consumption"].HeaderText);
                Assert.Equal("Partnumber", grid.Columns["Partnumber"].HeaderText);

                UiDriver.Find<Button>(dialog, "addCtrl").PerformClick();
                Assert.Equal(2, grid.Rows.Count);
                Assert.Equal("Untitled", grid.Rows[1].Cells["Name"].Value);
                grid.Rows[1].Cells["Partnumber"].Value = "P-200";
                grid.Rows[1].Cells["Consumption"].Value = "75.5";
                // The test expects the row holding the current cell to become the active
                // configuration on OK, which here is row 1.
                grid.CurrentCell = grid.Rows[1].Cells[0];

                UiDriver.Find<Button>(dialog, "okCtrl").PerformClick();

                Assert.Equal(DialogResult.OK, dialog.DialogResult);
                Assert.Equal(1, dialog.ActiveConfiguration);
                Assert.Equal(2, dialog.ListOfPowerDissipation.Count);
                // Only name, part number and consumption were filled in. Fields 2 to 8 and field
                // 10 come back empty but still separated, so the string keeps eleven fields.
                Assert.Equal("Untitled#P-200########75.5#", dialog.ListOfPowerDissipation[1]);
                List<string> info = dialog.GetConfigurationInfo();
                Assert.Equal("Untitled", info[0]);
                Assert.Equal("75.5", info[9]);
            }
        }

        [Fact]
        public void EmptyConsumptionOrPartnumberOrBadNameIsRefused()
        {
            // Joined, the literal is Base#P-100########120#. This is the same eleven-field layout,
            // with consumption 120 at index 9.
            List<string> list = new List<string> { "Base#P-100#####" + "###120#" };
            using (SeePanelThermalDissipationDialog dialog = Open(list, 0))
            {
                DataGridView grid = UiDriver.Find<DataGridView>(dialog, "gridView");
                Button ok = UiDriver.Find<Button>(dialog, "okCtrl");

                grid.Rows[0].Cells["Consumption"].Value = "";
                // CloseModals closes the warning box and returns its title plus its text. The
                // dialog must stay open and must not take the OK result.
                Assert.Equal(new[] { "Warning: Consumption field could not be empty" }, UiDriver.CloseModals(() => ok.PerformClick()));
                Assert.True(dialog.Visible);
                Assert.NotEqual(DialogResult.OK, dialog.DialogResult);

                grid.Rows[0].Cells["Consumption"].Value = "10";
                // A single space is refused in the same way as an empty part number.
                grid.Rows[0].Cells["Partnumber"].Value = " ";
                Assert.Equal(new[] { "Warning: Partnumber field could not be empty" }, UiDriver.CloseModals(() => ok.PerformClick()));

                grid.Rows[0].Cells["Partnumber"].Value = "P-1";
                grid.Rows[0].Cells["Name"].Value = "A";
                // A one-letter name is refused. The host's list keeps its old string until OK
                // succeeds.
                Assert.StartsWith("Warning: The name of a configuration", UiDriver.CloseModals(() => ok.PerformClick()).Single());
                Assert.Equal("Base#P-100########120#", list[0]);

                grid.Rows[0].Cells["Name"].Value = "A-2";
                // No window opens this time. The accepted row is written back into the very list
                // object the host passed in.
                Assert.Empty(UiDriver.CloseModals(() => ok.PerformClick()));
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
                Assert.Equal("A-2#P-1########10#", list[0]);
            }
        }

        [Fact]
        public void NoActiveConfigurationGivesNoInfo()
        {
            // The dialog is never shown here, because GetConfigurationInfo works on the stored
            // list alone. A negative index and an index past the single entry both give an empty
            // list.
            SeePanelThermalDissipationDialog dialog = new SeePanelThermalDissipationDialog();
            dialog.ListOfPowerDissipation = new List<string> { "Base#P#####" };
            dialog.ActiveConfiguration = -1;
            Assert.Empty(dialog.GetConfigurationInfo());
            dialog.ActiveConfiguration = 3;
            Assert.Empty(dialog.GetConfigurationInfo());
        }
    }
}
