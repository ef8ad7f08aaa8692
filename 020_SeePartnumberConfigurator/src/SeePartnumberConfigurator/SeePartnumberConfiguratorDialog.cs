/*
 * Shows a list of '#'-separated strings as a read-only grid and lets the user change it, then
 * writes the result back into that list. Element 0 of the list holds the column names and each
 * later element is one row. Before showing the dialog, the caller sets ListOfConfiguration,
 * captions, flags and SelectionId. OnLoad turns the list into dataTable and binds it to the grid.
 * The add, copy, edit and delete handlers, and the spreadsheet dialog, change that table. OnOK
 * turns the table back into the list and stores the focused row as SelectionId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Threading;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using DevExpress.XtraEditors;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.Skins;
using DevExpress.UserSkins;

using SeePartnumberConfigurator.Properties;
using SeeDatabaseControls;

namespace SeePartnumberConfigurator
{
    public class SeePartnumberConfiguratorDialog : DevExpress.XtraEditors.XtraForm
    {
        private string dbPath = "";
        private string commonPath = "";

        /// <summary>
        /// One-based row number, read by OnLoad to set focus and written by OnOK; -1 means no row.
        /// </summary>
        private int selectionId = -1;

        /// <summary>
        /// Backs the grid. Column 0 holds a row's description (row[0] in the add, copy and edit
        /// handlers), and the other columns are properties keyed by column name.
        /// OnEditBySpreadsheet can replace this instance.
        /// </summary>
        private DataTable dataTable = new DataTable("DataTable");

        /// <summary>
        /// The caller's list object itself is cleared and refilled by DataTableToList, so a caller
        /// holding the same reference sees the new contents after OK.
        /// </summary>
        private List<string> listOfConfiguration = new List<string>();

        private bool enableEditing = true;
        private bool enableSpreadsheetEditor = true;

        private System.ComponentModel.IContainer components;
        private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel;
        private SeeOkCancel seeOkCancelCtrl;
        private PanelControl panelControl;
        private GroupControl groupControl;
        private DevExpress.XtraGrid.GridControl gridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private PanelControl panelControlEdit;
        private SimpleButton addCtrl;
        private SimpleButton deleteCtrl;
        private SimpleButton editCtrl;
        private SimpleButton spreadsheetCtrl;
        private SimpleButton copyCtrl;

        /// <summary>
        /// Maps a column name to its display caption; OnLoad applies it, so entries must be added
        /// before the form loads.
        /// </summary>
        private Dictionary<string, string> mapOfCaptions = new Dictionary<string, string>();

        public string DbPath
        {
            get { return dbPath; }
            set { dbPath = value; }
        }

        public string CommonPath
        {
            get { return commonPath; }
            set { commonPath = value; }
        }

        public int SelectionId
        {
            get { return selectionId; }
            set { selectionId = value; }
        }

        public List<string> ListOfConfiguration
        {
            get { return listOfConfiguration; }
            set { listOfConfiguration = value; }
        }

        public bool EnableEditing
        {
            get { return enableEditing; }
            set { enableEditing = value; }
        }

        public bool EnableSpreadsheetEditor
        {
            get { return enableSpreadsheetEditor; }
            set { enableSpreadsheetEditor = value; }
        }

        /// <summary>
        /// The first value given for an id is kept; later calls with the same id are ignored.
        /// </summary>
        public void SetCaption(string id, string value)
        {
            if (!mapOfCaptions.ContainsKey(id))
            {
                mapOfCaptions.Add(id, value);
            }

        }

        /// <summary>
        /// Turns on visual styles and registers the bonus skins for the whole application, so call
        /// it before SetSkinName picks one of those skins.
        /// </summary>
        public void InitSkinStyles()
        {
            Application.EnableVisualStyles();
            BonusSkins.Register();
        }

        public void SetSkinName(string value)
        {
            // A null or empty name keeps the current skin.
            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            defaultLookAndFeel.LookAndFeel.SkinName = value;
        }

        /// <summary>
        /// The UI culture is set before InitializeComponent so the localized resources load in that
        /// culture; it stays set on the calling thread afterwards. An empty cultureId keeps the
        /// current culture.
        /// </summary>
        public SeePartnumberConfiguratorDialog(string cultureId = "")
        {
            if (cultureId != "")
            {
                var ci = new System.Globalization.CultureInfo(cultureId);
                Thread.CurrentThread.CurrentUICulture = ci;
            }

            InitializeComponent();

            seeOkCancelCtrl.OnOkCancelDialogOK += new SeeOkCancel.OnOkEventHandler(OnOK);
            seeOkCancelCtrl.OnOkCancelDialogCancel += new SeeOkCancel.OnCancelEventHandler(OnCancel);
        }

        /// <summary>
        /// Escape closes the form without OnOK, so the list is not rewritten and SelectionId is
        /// unchanged.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                Close();
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Example: "Name#A#B" then "Cfg1#1#2#3" gives columns Name, A and B and one row Cfg1, 1,
        /// 2; the extra value 3 is dropped, and a row with fewer values leaves its last cells
        /// empty. Columns are added to the existing table, and Columns.Add throws on a repeated
        /// header name.
        /// </summary>
        private void ListToDataTable()
        {
            if (listOfConfiguration.Count > 0)
            {
                for (int i = 0; i < listOfConfiguration.Count; ++i)
                {
                    List<string> records = listOfConfiguration[i].Split(new char[] { '#' }).ToList();
                    if (i == 0)
                    {
                        foreach (string p in records)
                        {
                            dataTable.Columns.Add(p);
                        }
                    }
                    else
                    {
                        int j = 0;
                        DataRow row = dataTable.NewRow();
                        foreach (string v in records)
                        {
                            if (j < dataTable.Columns.Count)
                            {
                                row[j] = v;
                            }
                            j += 1;
                        }
                        dataTable.Rows.Add(row);
                    }
                }
            }
        }

        /// <summary>
        /// Does the reverse of ListToDataTable. The header is built from column names, not
        /// captions, and every cell goes through ToString, so a DBNull cell becomes an empty field.
        /// </summary>
        private void DataTableToList()
        {
            listOfConfiguration.Clear();

            List<string> columns = new List<string>();
            foreach (DataColumn p in dataTable.Columns)
            {
                columns.Add(p.ColumnName);
            }
            listOfConfiguration.Add(string.Join("#", columns));

            foreach (DataRow row in dataTable.Rows)
            {
                List<string> records = new List<string>();
                foreach (DataColumn p in dataTable.Columns)
                {
                    records.Add(row[p].ToString());
                }
                listOfConfiguration.Add(string.Join("#", records));
            }

        }


        /// <summary>
        /// Order matters: the table is built and captions are set on its columns before
        /// PopulateColumns creates the grid columns.
        /// </summary>
        private void OnLoad(object sender, EventArgs e)
        {

            ListToDataTable();

            gridControl.DataSource = dataTable;

            if (dataTable != null)
            {
                foreach (DataColumn column in dataTable.Columns)
                {
                    if (mapOfCaptions.ContainsKey(column.ColumnName))
                    {
                        column.Caption = mapOfCaptions[column.ColumnName];
                    }
                }
            }

            gridView.PopulateColumns();

            gridView.FocusRectStyle = DrawFocusRectStyle.None;
            gridView.OptionsView.ShowFooter = false;
            gridView.OptionsView.ColumnAutoWidth = true;
            gridView.OptionsView.ShowIndicator = true;
            gridView.OptionsView.ShowGroupPanel = false;
            gridView.OptionsFind.AlwaysVisible = false;
            gridView.OptionsFind.AllowFindPanel = false;
            gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            gridView.OptionsSelection.MultiSelect = false;
            gridView.OptionsCustomization.AllowFilter = false;
            gridView.OptionsCustomization.AllowGroup = false;
            gridView.OptionsCustomization.AllowSort = false;
            gridView.OptionsCustomization.AllowQuickHideColumns = false;
            gridView.OptionsBehavior.Editable = false;

            // The first column holds the description, so it gets a fixed width.
            if (gridView.Columns.Count > 0)
            {
                gridView.Columns[0].Width = 125;
            }

            // SelectionId is one-based, so 3 focuses row handle 2; 0 or -1 keeps the grid's
            // default focus.
            if (selectionId > 0)
            {
                gridView.FocusedRowHandle = selectionId - 1;
            }


            addCtrl.Visible = enableEditing;
            editCtrl.Visible = enableEditing;
            deleteCtrl.Visible = enableEditing;

            spreadsheetCtrl.Visible = enableSpreadsheetEditor;

            // The button panel is hidden only when both flags are off, and the copy button inside
            // it goes with it.
            if ((!enableSpreadsheetEditor) && (!enableEditing))
            {
                panelControlEdit.Visible = false;
            }

        }

        /// <summary>
        /// Every odd row handle gets a light grey background, which gives alternating row colours.
        /// </summary>
        private void OnRowStyle(object sender, RowStyleEventArgs e)
        {
            if (e.RowHandle % 2 != 0)
            {
                e.Appearance.BackColor = Color.FromArgb(248, 248, 248);
                e.Appearance.BackColor2 = Color.FromArgb(248, 248, 248);
            }
        }

        /// <summary>
        /// A double-click accepts the dialog with the row that has focus.
        /// </summary>
        private void OnDoubleClick(object sender, EventArgs e)
        {
            OnOK();
        }



        /// <summary>
        /// The edit dialog receives every column except the description, all with empty values. On
        /// OK, the new row's first cell takes the description and the other cells are set by column
        /// name from MapOfProperties. A key that is not a column name makes the DataRow indexer
        /// throw.
        /// </summary>
        private void OnAdd(object sender, EventArgs e)
        {
            using (SeeEditPartnumberConfiguration dialog = new SeeEditPartnumberConfiguration())
            {
                dialog.Text = Resources.DialogAdd.ToString();
                dialog.DbPath = dbPath;
                dialog.CommonPath = commonPath;
                dialog.Description = Resources.ConfigurationDefaultName.ToString();

                int j = 0;
                foreach (DataColumn item in dataTable.Columns)
                {
                    if (j > 0) // skip the first
                    {
                        dialog.SetDataTableRecord(item.ColumnName.ToString(), item.Caption.ToString(), "");
                    }
                    j += 1;
                }

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    DataRow row = dataTable.NewRow();

                    row[0] = dialog.Description;
                    foreach (var item in dialog.MapOfProperties)
                    {
                        row[item.Key] = item.Value;
                    }

                    dataTable.Rows.Add(row);

                }
            }

            // Focus goes back to the grid so the keyboard keeps working there after the edit
            // dialog closes.
            gridView.Focus();
        }

        /// <summary>
        /// Works like OnAdd, except the property values are copied from the focused row. The
        /// description is reset to the default name, and the source row is left unchanged.
        /// </summary>
        private void OnCopy(object sender, EventArgs e)
        {
            DataRow row = gridView.GetDataRow(gridView.FocusedRowHandle);
            // Nothing happens when no row has focus.
            if (row != null)
            {
                using (SeeEditPartnumberConfiguration dialog = new SeeEditPartnumberConfiguration())
                {
                    dialog.Text = Resources.DialogCopy.ToString();
                    dialog.DbPath = dbPath;
                    dialog.CommonPath = commonPath;
                    dialog.Description = Resources.ConfigurationDefaultName.ToString();

                    int j = 0;
                    foreach (DataColumn item in dataTable.Columns)
                    {
                        if (j > 0) // skip the first
                        {
                            dialog.SetDataTableRecord(item.ColumnName.ToString(), item.Caption.ToString(), row[item].ToString());
                        }
                        j += 1;
                    }

                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        DataRow dataRow = dataTable.NewRow();

                        dataRow[0] = dialog.Description;
                        foreach (var item in dialog.MapOfProperties)
                        {
                            dataRow[item.Key] = item.Value;
                        }

                        dataTable.Rows.Add(dataRow);

                    }

                }
            }

            gridView.Focus();
        }

        /// <summary>
        /// The focused row is updated in place. When the edit dialog is cancelled, the row stays as
        /// it was.
        /// </summary>
        private void OnEdit(object sender, EventArgs e)
        {
            DataRow row = gridView.GetDataRow(gridView.FocusedRowHandle);
            if (row != null)
            {
                using (SeeEditPartnumberConfiguration dialog = new SeeEditPartnumberConfiguration())
                {
                    dialog.Text = Resources.DialogEdit.ToString();
                    dialog.DbPath = dbPath;
                    dialog.CommonPath = commonPath;
                    dialog.Description = row[0].ToString();

                    int j = 0;
                    foreach (DataColumn item in dataTable.Columns)
                    {
                        if (j > 0) // skip the first
                        {
                            dialog.SetDataTableRecord(item.ColumnName.ToString(), item.Caption.ToString(), row[item].ToString());
                        }
                        j += 1;
                    }

                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        row[0] = dialog.Description;
                        foreach (var item in dialog.MapOfProperties)
                        {
                            row[item.Key] = item.Value;
                        }

                    }

                }
            }

            gridView.Focus();
        }

        /// <summary>
        /// Removes the focused row from the table; nothing happens when no row has focus.
        /// </summary>
        private void OnDelete(object sender, EventArgs e)
        {
            DataRow row = gridView.GetDataRow(gridView.FocusedRowHandle);
            if (row != null)
            {
                row.Delete();
            }
            gridView.Focus();
        }

        /// <summary>
        /// On OK, the table exported by the spreadsheet dialog replaces dataTable. The grid is
        /// rebound and its columns are rebuilt so new or removed columns show up. Captions from
        /// mapOfCaptions are applied only in OnLoad.
        /// </summary>
        private void OnEditBySpreadsheet(object sender, EventArgs e)
        {
            using (SeeSpreadsheetConfigurator dialog = new SeeSpreadsheetConfigurator())
            {
                dialog.DbPath = dbPath;
                dialog.CommonPath = commonPath;
                dialog.Import(dataTable);
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    dataTable = dialog.Export();
                    gridControl.DataSource = dataTable;
                    gridView.PopulateColumns();
                }
            }
            gridView.Focus();
        }


        /// <summary>
        /// The table is written back to the list first, then the zero-based focused handle becomes
        /// the one-based SelectionId (handle 0 gives 1). An empty table gives -1.
        /// </summary>
        private void OnOK()
        {
            DataTableToList();


            this.selectionId = gridView.FocusedRowHandle + 1;
            if (dataTable.Rows.Count == 0)
            {
                this.selectionId = -1;
            }

            this.DialogResult = DialogResult.OK;
            Close();

        }

        /// <summary>
        /// Leaves the list and SelectionId untouched.
        /// </summary>
        private void OnCancel()
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Disposes the designer container, which holds defaultLookAndFeel, then the form itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SeePartnumberConfiguratorDialog));
            this.defaultLookAndFeel = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
            this.seeOkCancelCtrl = new SeeDatabaseControls.SeeOkCancel();
            this.panelControl = new DevExpress.XtraEditors.PanelControl();
            this.groupControl = new DevExpress.XtraEditors.GroupControl();
            this.gridControl = new DevExpress.XtraGrid.GridControl();
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.panelControlEdit = new DevExpress.XtraEditors.PanelControl();
            this.spreadsheetCtrl = new DevExpress.XtraEditors.SimpleButton();
            this.deleteCtrl = new DevExpress.XtraEditors.SimpleButton();
            this.editCtrl = new DevExpress.XtraEditors.SimpleButton();
            this.addCtrl = new DevExpress.XtraEditors.SimpleButton();
            this.copyCtrl = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl)).BeginInit();
            this.panelControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl)).BeginInit();
            this.groupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlEdit)).BeginInit();
            this.panelControlEdit.SuspendLayout();
            this.SuspendLayout();
            // 
            // seeOkCancelCtrl
            // 
            resources.ApplyResources(this.seeOkCancelCtrl, "seeOkCancelCtrl");
            this.seeOkCancelCtrl.Name = "seeOkCancelCtrl";
            // 
            // panelControl
            // 
            this.panelControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl.Controls.Add(this.groupControl);
            resources.ApplyResources(this.panelControl, "panelControl");
            this.panelControl.Name = "panelControl";
            // 
            // groupControl
            // 
            this.groupControl.Controls.Add(this.gridControl);
            this.groupControl.Controls.Add(this.panelControlEdit);
            resources.ApplyResources(this.groupControl, "groupControl");
            this.groupControl.Name = "groupControl";
            // 
            // gridControl
            // 
            this.gridControl.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.gridControl, "gridControl");
            this.gridControl.MainView = this.gridView;
            this.gridControl.Name = "gridControl";
            this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
            // 
            // gridView
            // 
            this.gridView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.gridView.GridControl = this.gridControl;
            this.gridView.Name = "gridView";
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(this.OnRowStyle);
            this.gridView.DoubleClick += new System.EventHandler(this.OnDoubleClick);
            // 
            // panelControlEdit
            // 
            this.panelControlEdit.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlEdit.Controls.Add(this.spreadsheetCtrl);
            this.panelControlEdit.Controls.Add(this.deleteCtrl);
            this.panelControlEdit.Controls.Add(this.editCtrl);
            this.panelControlEdit.Controls.Add(this.copyCtrl);
            this.panelControlEdit.Controls.Add(this.addCtrl);
            resources.ApplyResources(this.panelControlEdit, "panelControlEdit");
            this.panelControlEdit.Name = "panelControlEdit";
            // 
            // spreadsheetCtrl
            // 
            resources.ApplyResources(this.spreadsheetCtrl, "spreadsheetCtrl");
            this.spreadsheetCtrl.Name = "spreadsheetCtrl";
            this.spreadsheetCtrl.Click += new System.EventHandler(this.OnEditBySpreadsheet);
            // 
            // deleteCtrl
            // 
            resources.ApplyResources(this.deleteCtrl, "deleteCtrl");
            this.deleteCtrl.Name = "deleteCtrl";
            this.deleteCtrl.Click += new System.EventHandler(this.OnDelete);
            // 
            // editCtrl
            // 
            resources.ApplyResources(this.editCtrl, "editCtrl");
            this.editCtrl.Name = "editCtrl";
            this.editCtrl.Click += new System.EventHandler(this.OnEdit);
            // 
            // addCtrl
            // 
            resources.ApplyResources(this.addCtrl, "addCtrl");
            this.addCtrl.Name = "addCtrl";
            this.addCtrl.Click += new System.EventHandler(this.OnAdd);
            // 
            // copyCtrl
            // 
            resources.ApplyResources(this.copyCtrl, "copyCtrl");
            this.copyCtrl.Name = "copyCtrl";
            this.copyCtrl.Click += new System.EventHandler(this.OnCopy);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelControl);
            this.Controls.Add(this.seeOkCancelCtrl);
            this.Name = "SeePartnumberConfiguratorDialog";
            this.Load += new System.EventHandler(this.OnLoad);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl)).EndInit();
            this.panelControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl)).EndInit();
            this.groupControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlEdit)).EndInit();
            this.panelControlEdit.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
