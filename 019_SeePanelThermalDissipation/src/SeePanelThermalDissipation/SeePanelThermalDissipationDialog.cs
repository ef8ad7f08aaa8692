/*
 * Converts the host's '#'-joined configuration strings into a DataTable shown in a grid, where the
 * user adds, deletes and edits rows. On OK the surviving rows are joined back into the same list
 * and the focused row's index becomes the active configuration. The data path is
 * ListOfPowerDissipation, then SplitRecord, then dataTable and the grid, then DataTableToList.
 * OnLoad builds the table and applies captions, so SetCaption, ActiveConfiguration and the list
 * must be set before the form is shown. Cancel and Escape leave the list and the active index as
 * they came in.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

using SeePanelThermalDissipation.Properties;

namespace SeePanelThermalDissipation
{
    /// <summary>
    /// Grid of the panel's thermal dissipation configurations, one row each. The host hands the
    /// configurations in and reads them back through ListOfPowerDissipation ('#'-separated fields
    /// in column order), sets the active configuration (the host's active filter) through
    /// ActiveConfiguration and reads the active one back with GetConfigurationInfo.
    /// </summary>
    public class SeePanelThermalDissipationDialog : Form
    {
        /// <summary>
        /// Column names in the order of the fields of one '#'-separated configuration record.
        /// </summary>
        private static readonly string[] columnNames = new string[]
        {
            "Name", "Partnumber", "Product", "Function", "Location",
            "Description", "Description1", "Description2", "Description3",
            "Consumption", "Filter"
        };

        /// <summary>
        /// GetConfigurationInfo and OnLoad treat any value outside 0..Count-1 like -1.
        /// </summary>
        private int activeConfiguration = -1;

        /// <summary>
        /// DataTableToList clears and refills this instance, so a list the host passed in through
        /// the setter is changed in place.
        /// </summary>
        private List<string> listOfPowerDissipation = new List<string>();

        /// <summary>
        /// A column name missing here falls back to its resource caption in ListToDataTable.
        /// </summary>
        private Dictionary<string, string> mapOfCaptions = new Dictionary<string, string>();

        /// <summary>
        /// After OnLoad's AcceptChanges, loaded rows are Unchanged, so deleting one only marks it
        /// Deleted until DataTableToList skips it.
        /// </summary>
        private DataTable dataTable = new DataTable("DataTable");

        private DataGridView gridView;
        private Panel panelControlEdit;
        private Panel panelOkCancel;
        private Button addCtrl;
        private Button removeCtrl;
        private Button okCtrl;
        private Button cancelCtrl;
        private ContextMenuStrip gridMenu;

        /// <summary>
        /// Zero-based index of the active configuration in ListOfPowerDissipation; -1 means none.
        /// On OK it becomes the focused row.
        /// </summary>
        public int ActiveConfiguration
        {
            get { return activeConfiguration; }
            set { activeConfiguration = value; }
        }

        /// <summary>
        /// One entry per configuration, its fields '#'-separated in column order. Replaced in
        /// place on OK.
        /// </summary>
        public List<string> ListOfPowerDissipation
        {
            get { return listOfPowerDissipation; }
            set { listOfPowerDissipation = value; }
        }

        /// <summary>
        /// The first caption given for a column name wins; captions are applied in OnLoad.
        /// </summary>
        public void SetCaption(string id, string value)
        {
            if (!mapOfCaptions.ContainsKey(id))
            {
                mapOfCaptions.Add(id, value);
            }
        }

        /// <summary>
        /// The fields of the active configuration in column order, or an empty list when no
        /// configuration is active.
        /// </summary>
        public List<string> GetConfigurationInfo()
        {
            if (activeConfiguration < 0 || activeConfiguration >= listOfPowerDissipation.Count)
            {
                return new List<string>();
            }
            // SplitRecord pads or truncates, so the result always has exactly one entry per
            // column.
            return SplitRecord(listOfPowerDissipation[activeConfiguration]);
        }

        public SeePanelThermalDissipationDialog(string cultureId = "")
        {
            // An empty cultureId keeps the thread's UI culture. Any other value is set before
            // InitializeComponent so resource texts come out in that culture, and it stays set on
            // the calling thread after the dialog closes.
            if (cultureId != "")
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(cultureId);
            }

            InitializeComponent();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Escape closes without running OnOK, so nothing is written back.
            if (keyData == Keys.Escape)
            {
                Close();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// For example, "A#B" becomes "A", "B" and nine empty fields, while a record with 13 fields
        /// keeps only its first 11.
        /// </summary>
        private static List<string> SplitRecord(string record)
        {
            List<string> fields = record.Split(new char[] { '#' }).ToList();
            while (fields.Count < columnNames.Length)
            {
                fields.Add("");
            }
            return fields.Take(columnNames.Length).ToList();
        }

        private static string GetDefaultCaption(string columnName)
        {
            switch (columnName)
            {
                case "Name": return Resources.GridColumnHeaderName;
                case "Partnumber": return Resources.GridColumnHeaderPartnumber;
                case "Product": return Resources.GridColumnHeaderProduct;
                case "Function": return Resources.GridColumnHeaderFunction;
                case "Location": return Resources.GridColumnHeaderLocation;
                case "Description": return Resources.GridColumnHeaderDescription;
                case "Description1": return Resources.GridColumnHeaderDescription1;
                case "Description2": return Resources.GridColumnHeaderDescription2;
                case "Description3": return Resources.GridColumnHeaderDescription3;
                case "Consumption": return Resources.GridColumnHeaderConsumption;
                case "Filter": return Resources.GridColumnHeaderFilter;
            }
            // Only reached for a name outside the cases above; each entry of columnNames has a
            // case.
            return columnName;
        }

        private void ListToDataTable()
        {
            // Columns are rebuilt on each load so their order always matches columnNames and the
            // record field order.
            dataTable.Columns.Clear();
            dataTable.Rows.Clear();
            foreach (string name in columnNames)
            {
                DataColumn column = dataTable.Columns.Add(name);
                column.Caption = mapOfCaptions.ContainsKey(name) ? mapOfCaptions[name] : GetDefaultCaption(name);
            }

            // Every record becomes one row of exactly 11 values, matching the 11 columns just
            // added.
            foreach (string record in listOfPowerDissipation)
            {
                dataTable.Rows.Add(SplitRecord(record).ToArray());
            }
            dataTable.AcceptChanges();
        }

        private void DataTableToList()
        {
            listOfPowerDissipation.Clear();
            foreach (DataRow row in dataTable.Rows)
            {
                // Reading a field of a Deleted row throws, so these rows must be skipped here.
                if (row.RowState == DataRowState.Deleted)
                {
                    continue;
                }
                // Fields are joined in columnNames order, so the string round-trips through
                // SplitRecord.
                listOfPowerDissipation.Add(string.Join("#", columnNames.Select(c => row[c].ToString())));
            }
        }

        private void ResetColumns()
        {
            foreach (DataGridViewColumn column in gridView.Columns)
            {
                column.HeaderText = dataTable.Columns[column.DataPropertyName].Caption;
                column.DisplayIndex = dataTable.Columns.IndexOf(column.DataPropertyName);
                column.Visible = true;
                // With sorting off, grid row order stays equal to table order, so the row index
                // that OnOK stores as active matches the position written by DataTableToList.
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
        }

        private void OnLoad(object sender, EventArgs e)
        {
            // The table is built before binding so the grid generates its columns from it.
            // ResetColumns has to follow the binding because the columns exist only after it.
            ListToDataTable();
            gridView.DataSource = dataTable;
            ResetColumns();

            if (activeConfiguration >= 0 && activeConfiguration < gridView.Rows.Count)
            {
                gridView.CurrentCell = gridView.Rows[activeConfiguration].Cells[0];
            }
        }

        /// <summary>
        /// The context menu entry restores the captions, order and visibility after the user has
        /// moved or hidden columns.
        /// </summary>
        private void OnResetCustomization(object sender, EventArgs e)
        {
            ResetColumns();
        }

        /// <summary>
        /// A new configuration starts with the untitled name and empty fields; it is focused for
        /// editing.
        /// </summary>
        private void OnAdd(object sender, EventArgs e)
        {
            // EndEdit commits a pending cell edit before the new row is added and focus moves.
            gridView.EndEdit();
            DataRow row = dataTable.NewRow();
            foreach (string name in columnNames)
            {
                row[name] = "";
            }
            row["Name"] = Resources.ConfigurationNameUntitled;
            dataTable.Rows.Add(row);

            // The new row is appended to the table, and with sorting off it is the last grid row.
            gridView.CurrentCell = gridView.Rows[gridView.Rows.Count - 1].Cells[0];
            gridView.Focus();
        }

        private void OnRemove(object sender, EventArgs e)
        {
            gridView.EndEdit();
            // Full-row multi-selection may give several rows; if none is selected, the current row
            // is used instead.
            List<DataRowView> selected = gridView.SelectedRows.Cast<DataGridViewRow>()
                .Select(r => r.DataBoundItem as DataRowView).Where(r => r != null).ToList();
            if (selected.Count == 0 && gridView.CurrentRow != null && gridView.CurrentRow.DataBoundItem is DataRowView)
            {
                selected.Add((DataRowView)gridView.CurrentRow.DataBoundItem);
            }
            if (selected.Count == 0)
            {
                return;
            }

            if (MessageBox.Show(this, Resources.ValidateRemoveRecords, Resources.DialogRemove,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                foreach (DataRowView item in selected)
                {
                    // A loaded row is only marked Deleted, while a row added in this session is
                    // removed outright; the grid hides both.
                    item.Row.Delete();
                }
            }
            gridView.Focus();
        }

        /// <summary>
        /// Checks every configuration before the dialog closes with OK: a name of at least two
        /// letters, digits or dashes, a partnumber and a consumption. The first offending row is
        /// focused and the warning shown.
        /// </summary>
        private bool ValidateConfigurations()
        {
            // For example, "A1" and "AB-2" pass, while "A" (too short) and "A_1" (underscore)
            // fail.
            Regex nameRule = new Regex("^[\\p{L}\\p{Nd}-]{2,}$");
            for (int i = 0; i < gridView.Rows.Count; ++i)
            {
                // Rows not bound to a DataRowView are skipped.
                DataRowView view = gridView.Rows[i].DataBoundItem as DataRowView;
                if (view == null)
                {
                    continue;
                }

                string message = null;
                // The rules are checked in order, and only the first one a row breaks is reported.
                if (!nameRule.IsMatch(view.Row["Name"].ToString()))
                {
                    message = Resources.ValidateNumberOfComponents;
                }
                else if (view.Row["Partnumber"].ToString().Trim() == "")
                {
                    message = Resources.ValidatePartnumberField;
                }
                else if (view.Row["Consumption"].ToString().Trim() == "")
                {
                    message = Resources.ValidateConsumptionField;
                }

                if (message != null)
                {
                    gridView.CurrentCell = gridView.Rows[i].Cells[0];
                    MessageBox.Show(this, message, Resources.DialogWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }
            return true;
        }

        private void OnOK(object sender, EventArgs e)
        {
            gridView.EndEdit();
            // Both calls push the edit in progress into its DataRow; without them, validation and
            // DataTableToList would miss the last typed value.
            BindingContext[dataTable].EndCurrentEdit();

            if (!ValidateConfigurations())
            {
                return;
            }

            // With no current row this is -1. An empty grid still passes and sets the active
            // configuration to -1.
            int focused = gridView.CurrentRow != null ? gridView.CurrentRow.Index : -1;
            if (gridView.Rows.Count > 0 && focused < 0)
            {
                MessageBox.Show(this, Resources.ValidateSelectedConfiguration, Resources.DialogWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The list is rewritten only after validation succeeds, so a refused OK leaves the
            // host's list untouched.
            DataTableToList();
            activeConfiguration = focused;

            DialogResult = DialogResult.OK;
            Close();
        }

        private void OnCancel(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void InitializeComponent()
        {
            gridView = new DataGridView();
            panelControlEdit = new Panel();
            panelOkCancel = new Panel();
            addCtrl = new Button();
            removeCtrl = new Button();
            okCtrl = new Button();
            cancelCtrl = new Button();
            gridMenu = new ContextMenuStrip();

            SuspendLayout();

            gridView.Name = "gridView";
            gridView.Dock = DockStyle.Fill;
            gridView.AllowUserToAddRows = false;
            gridView.AllowUserToDeleteRows = false;
            gridView.RowHeadersVisible = true;
            gridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            gridView.MultiSelect = true;
            gridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            gridView.ContextMenuStrip = gridMenu;
            gridMenu.Items.Add(Resources.DataGridMenuResetCustomization, null, OnResetCustomization);

            addCtrl.Name = "addCtrl";
            addCtrl.Text = "+";
            addCtrl.SetBounds(6, 6, 28, 28);
            addCtrl.Click += OnAdd;

            removeCtrl.Name = "removeCtrl";
            removeCtrl.Text = "-";
            removeCtrl.SetBounds(6, 40, 28, 28);
            removeCtrl.Click += OnRemove;

            panelControlEdit.Name = "panelControlEdit";
            panelControlEdit.Dock = DockStyle.Right;
            panelControlEdit.Width = 40;
            panelControlEdit.Controls.Add(addCtrl);
            panelControlEdit.Controls.Add(removeCtrl);

            okCtrl.Name = "okCtrl";
            okCtrl.Text = "OK";
            okCtrl.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            okCtrl.SetBounds(556, 8, 80, 26);
            okCtrl.Click += OnOK;

            cancelCtrl.Name = "cancelCtrl";
            cancelCtrl.Text = "Cancel";
            cancelCtrl.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cancelCtrl.SetBounds(642, 8, 80, 26);
            cancelCtrl.Click += OnCancel;

            panelOkCancel.Name = "panelOkCancel";
            panelOkCancel.Dock = DockStyle.Bottom;
            panelOkCancel.Size = new Size(730, 42);
            panelOkCancel.Controls.Add(okCtrl);
            panelOkCancel.Controls.Add(cancelCtrl);

            ClientSize = new Size(730, 360);
            Controls.Add(gridView);
            Controls.Add(panelControlEdit);
            Controls.Add(panelOkCancel);
            Name = "SeePanelThermalDissipationDialog";
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            AcceptButton = null;
            CancelButton = cancelCtrl;
            Load += OnLoad;

            ResumeLayout(false);
        }
    }
}
