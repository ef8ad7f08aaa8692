using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using SeeDatabaseControls;

namespace SeePartnumberConfigurator
{
    /// <summary>
    /// Edits the whole configuration table at once, one row per configuration: cells are edited in
    /// place and rows added or deleted. Import takes a copy of the table, so the caller's table is
    /// unchanged until it takes the result of Export after OK.
    /// </summary>
    public class SeeSpreadsheetConfigurator : DevExpress.XtraEditors.XtraForm
    {
        private string dbPath = "";
        private string commonPath = "";

        private DataTable dataTable = new DataTable("DataTable");
        private List<DataRow> newRows = new List<DataRow>();

        private SeeOkCancel seeOkCancelCtrl;
        private DataGridView gridView;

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

        public SeeSpreadsheetConfigurator()
        {
            InitializeComponent();

            seeOkCancelCtrl.OnOkCancelDialogOK += new SeeOkCancel.OnOkEventHandler(OnOK);
            seeOkCancelCtrl.OnOkCancelDialogCancel += new SeeOkCancel.OnCancelEventHandler(OnCancel);
        }

        /// <summary>
        /// Copies the table's columns (with their captions) and its current rows, keeping their
        /// row state; rows marked deleted are left out.
        /// </summary>
        public void Import(DataTable table)
        {
            dataTable = table.Clone();
            foreach (DataRow row in table.Rows)
            {
                if (row.RowState != DataRowState.Deleted)
                {
                    dataTable.ImportRow(row);
                }
            }
        }

        /// <summary>
        /// The edited table. Changes are not accepted, so the configurator's later deletes still
        /// take rows out at once.
        /// </summary>
        public DataTable Export()
        {
            return dataTable;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                Close();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void OnLoad(object sender, EventArgs e)
        {
            gridView.DataSource = dataTable;
            dataTable.TableNewRow += (s, args) => newRows.Add(args.Row);
            foreach (DataGridViewColumn column in gridView.Columns)
            {
                column.HeaderText = dataTable.Columns[column.DataPropertyName].Caption;
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
        }

        private void OnOK()
        {
            gridView.EndEdit();
            BindingContext[dataTable].EndCurrentEdit();
            // A row the grid added (as Tab moves past the last cell) that the user never filled is not kept.
            foreach (DataRow row in newRows.Where(r => r.RowState == DataRowState.Added && r.ItemArray.All(v => Convert.ToString(v) == "")))
            {
                dataTable.Rows.Remove(row);
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        private void OnCancel()
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void InitializeComponent()
        {
            seeOkCancelCtrl = new SeeOkCancel();
            gridView = new DataGridView();
            SuspendLayout();

            seeOkCancelCtrl.Name = "seeOkCancelCtrl";
            seeOkCancelCtrl.Dock = DockStyle.Bottom;

            gridView.Name = "gridView";
            gridView.Dock = DockStyle.Fill;
            gridView.AllowUserToAddRows = true;
            gridView.AllowUserToDeleteRows = true;

            ClientSize = new Size(760, 420);
            Controls.Add(gridView);
            Controls.Add(seeOkCancelCtrl);
            Name = "SeeSpreadsheetConfigurator";
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            Load += OnLoad;
            ResumeLayout(false);
        }
    }
}
