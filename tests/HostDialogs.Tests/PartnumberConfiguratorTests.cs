/*
 * Drives the part number configurator dialog the way its host does. The host passes a list of
 * '#'-joined strings whose first entry names the columns, plus a 1-based selection id. The dialog
 * is shown without blocking, and child forms and buttons are found by name through UiDriver. Modal
 * editors are handled inside CloseModals callbacks, which return the titles of the forms that were
 * shown. After OK, the tests read the list, which has been changed in place, and SelectionId;
 * after Cancel they check that nothing changed.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using SeePartnumberConfigurator;
using Xunit;

namespace HostDialogs.Tests
{
    public class PartnumberConfiguratorTests
    {
        /// <summary>
        /// The first entry is the header: description, the key column PN and one property column,
        /// Voltage. The other two are data rows.
        /// </summary>
        private static List<string> Configurations()
        {
            return new List<string> { "Description#PN#Voltage", "Standard#P-1#230", "Export#P-2#400" };
        }

        /// <summary>
        /// As the bridge: hands in the list and captions, the selection id and, for zero flags,
        /// switches editing off; then shows the dialog (here without blocking).
        /// </summary>
        private static SeePartnumberConfiguratorDialog Open(List<string> list, int selectionId, bool editing = true, bool spreadsheet = true)
        {
            SeePartnumberConfiguratorDialog dialog = new SeePartnumberConfiguratorDialog();
            dialog.SetCaption("PN", "Partnumber");
            dialog.ListOfConfiguration = list;
            dialog.SelectionId = selectionId;
            if (!editing)
            {
                dialog.EnableEditing = false;
            }
            if (!spreadsheet)
            {
                dialog.EnableSpreadsheetEditor = false;
            }
            dialog.Show();
            // Lets the messages from Show be processed so that the grid is filled before the test
            // reads it.
            Application.DoEvents();
            return dialog;
        }

        private static GridView View(Form dialog)
        {
            // The DevExpress grid's main view gives row count, focus and columns.
            return (GridView)UiDriver.Find<GridControl>(dialog, "gridControl").MainView;
        }

        private static void Click(Control parent, string name)
        {
            UiDriver.Find<Button>(parent, name).PerformClick();
        }

        /// <summary>
        /// Fills the property editor that opens: description and the value of each property row
        /// (by caption), then OK.
        /// </summary>
        private static void Edit(Form form, string description, Dictionary<string, string> values)
        {
            UiDriver.Find<TextBox>(form, "descriptionCtrl").Text = description;
            DataGridView grid = UiDriver.Find<DataGridView>(form, "gridView");
            foreach (DataGridViewRow row in grid.Rows)
            {
                // Rows are matched by their caption in the Name column. Captions not found in
                // values keep their old value.
                string caption = row.Cells["Name"].Value.ToString();
                if (values.ContainsKey(caption))
                {
                    row.Cells["Value"].Value = values[caption];
                }
            }
            Click(form, "okCtrl");
        }

        [Fact]
        public void ConfigurationAddedEditedAndSelectedComeBack()
        {
            List<string> list = Configurations();
            // Selection id 2 focuses the second data row, which is row handle 1, because ids count
            // data rows from 1 and handles count from 0.
            using (SeePartnumberConfiguratorDialog dialog = Open(list, 2))
            {
                GridView view = View(dialog);
                Assert.Equal(2, view.RowCount);
                Assert.Equal(1, view.FocusedRowHandle);
                // SetCaption("PN", "Partnumber") changes the caption of the PN column.
                Assert.Equal("Partnumber", view.Columns["PN"].Caption);

                List<string> captions = null;
                // The Add button opens one modal editor, titled "Add". The handler fills it in and
                // presses OK before CloseModals returns.
                Assert.Equal(new[] { "Add" }, UiDriver.CloseModals(() => Click(dialog, "addCtrl"), form =>
                {
                    // The captions are read while the editor is open. The description is edited in
                    // its own box and is not a row.
                    captions = UiDriver.Find<DataGridView>(form, "gridView").Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Name"].Value.ToString()).ToList();
                    Edit(form, "Marine", new Dictionary<string, string> { { "Partnumber", "P-3" }, { "Voltage", "690" } });
                }));
                Assert.Equal(new[] { "Partnumber", "Voltage" }, captions);
                Assert.Equal(3, view.RowCount);

                // Handle 0 is the "Standard" row, so Edit opens on it.
                view.FocusedRowHandle = 0;
                Assert.Equal(new[] { "Edit" }, UiDriver.CloseModals(() => Click(dialog, "editCtrl"), form =>
                {
                    Assert.Equal("Standard", UiDriver.Find<TextBox>(form, "descriptionCtrl").Text);
                    Edit(form, "Standard", new Dictionary<string, string> { { "Voltage", "240" } });
                }));

                // Handle 2 is the row just added, which becomes SelectionId 3 after OK.
                view.FocusedRowHandle = 2;
                Click(UiDriver.Find<Control>(dialog, "seeOkCancelCtrl"), "okCtrl");

                Assert.Equal(DialogResult.OK, dialog.DialogResult);
                Assert.Equal(3, dialog.SelectionId);
                // The header stays first, the edited row keeps its place and the added row is
                // appended to the end.
                Assert.Equal(new[] { "Description#PN#Voltage", "Standard#P-1#240", "Export#P-2#400", "Marine#P-3#690" }, list);
            }
        }

        [Fact]
        public void EditingIsSwitchedOffAsTheFlagsSay()
        {
            // With editing off, add, edit and delete are hidden, but the spreadsheet button and
            // its panel stay.
            using (SeePartnumberConfiguratorDialog dialog = Open(Configurations(), 1, editing: false))
            {
                Assert.False(UiDriver.Find<Button>(dialog, "addCtrl").Visible);
                Assert.False(UiDriver.Find<Button>(dialog, "editCtrl").Visible);
                Assert.False(UiDriver.Find<Button>(dialog, "deleteCtrl").Visible);
                Assert.True(UiDriver.Find<Button>(dialog, "spreadsheetCtrl").Visible);
                Assert.True(UiDriver.Find<Control>(dialog, "panelControlEdit").Visible);
            }
            // With the spreadsheet editor off as well, the edit panel and the copy button are
            // hidden too.
            using (SeePartnumberConfiguratorDialog dialog = Open(Configurations(), 1, editing: false, spreadsheet: false))
            {
                Assert.False(UiDriver.Find<Control>(dialog, "panelControlEdit").Visible);
                Assert.False(UiDriver.Find<Button>(dialog, "copyCtrl").Visible);
            }
        }

        [Fact]
        public void DeletedRowsAreLeftOutAndNoRowsGiveNoSelection()
        {
            List<string> list = Configurations();
            using (SeePartnumberConfiguratorDialog dialog = Open(list, 1))
            {
                GridView view = View(dialog);
                // Each delete removes the focused row, and the second delete removes the row that
                // took its place, so no data rows are left.
                Click(dialog, "deleteCtrl");
                Click(dialog, "deleteCtrl");
                Assert.Equal(0, view.RowCount);
                Click(UiDriver.Find<Control>(dialog, "seeOkCancelCtrl"), "okCtrl");
                // OK with no rows gives SelectionId -1, and the list keeps only its header.
                Assert.Equal(-1, dialog.SelectionId);
                Assert.Equal(new[] { "Description#PN#Voltage" }, list);
            }
        }

        [Fact]
        public void SpreadsheetEditsReplaceTheTableAndCancelChangesNothing()
        {
            List<string> list = Configurations();
            using (SeePartnumberConfiguratorDialog dialog = Open(list, 1))
            {
                // Assert.Single checks that the spreadsheet button opens exactly one modal form.
                Assert.Single(UiDriver.CloseModals(() => Click(dialog, "spreadsheetCtrl"), form =>
                {
                    DataGridView grid = UiDriver.Find<DataGridView>(form, "gridView");
                    Assert.Equal("Partnumber", grid.Columns["PN"].HeaderText);
                    // Row 1 is the "Export" row, and its voltage becomes 415 in place of 400.
                    grid.Rows[1].Cells["Voltage"].Value = "415";
                    Click(form, "okCtrl");
                }));

                // Deleting the first row afterwards shows that the spreadsheet's changes replaced
                // the grid's rows.
                View(dialog).FocusedRowHandle = 0;
                Click(dialog, "deleteCtrl");
                Click(UiDriver.Find<Control>(dialog, "seeOkCancelCtrl"), "okCtrl");
                Assert.Equal(new[] { "Description#PN#Voltage", "Export#P-2#415" }, list);
            }

            list = Configurations();
            using (SeePartnumberConfiguratorDialog dialog = Open(list, 2))
            {
                Click(dialog, "deleteCtrl");
                // The row is deleted and then Cancel is pressed, so the list and SelectionId must
                // stay as they were.
                Click(UiDriver.Find<Control>(dialog, "seeOkCancelCtrl"), "cancelCtrl");
                Assert.Equal(DialogResult.Cancel, dialog.DialogResult);
                Assert.Equal(2, dialog.SelectionId);
                Assert.Equal(Configurations(), list);
            }
        }

        /// <summary>Tab past the last cell moves into the grid's new row; left blank, it is not kept.</summary>
        [Fact]
        public void SpreadsheetRowNeverFilledIsNotKept()
        {
            List<string> list = Configurations();
            using (SeePartnumberConfiguratorDialog dialog = Open(list, 1))
            {
                UiDriver.CloseModals(() => Click(dialog, "spreadsheetCtrl"), form =>
                {
                    DataGridView grid = UiDriver.Find<DataGridView>(form, "gridView");
                    grid.CurrentCell = grid.Rows[1].Cells["Voltage"];
                    // ProcessTabKey is not public, so reflection calls it. It acts as Tab pressed
                    // in the last cell of the last row, which moves into the grid's new row.
                    typeof(DataGridView).GetMethod("ProcessTabKey", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(grid, new object[] { Keys.Tab });
                    Click(form, "okCtrl");
                });
                Click(UiDriver.Find<Control>(dialog, "seeOkCancelCtrl"), "okCtrl");
                // The list is unchanged because the new row was never filled.
                Assert.Equal(Configurations(), list);
            }
        }
    }
}
