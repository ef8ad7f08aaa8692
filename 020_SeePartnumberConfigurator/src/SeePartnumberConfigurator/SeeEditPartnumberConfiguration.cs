/*
 * Collects id, caption and value rows from SetDataTableRecord into a three-column table, binds it
 * on load with Id hidden and the caption column read-only, and lets the user edit the values and
 * the description. On OK the typed description is kept and each row's Value is copied into
 * MapOfProperties under its Id. Cancel and Escape leave Description and MapOfProperties unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using SeePartnumberConfigurator.Properties;
using SeeDatabaseControls;

namespace SeePartnumberConfigurator
{
    /// <summary>
    /// Edits one configuration: its description and one value per property column. The caller
    /// lists the columns with SetDataTableRecord and, after OK, reads the values back from
    /// MapOfProperties keyed by column name.
    /// </summary>
    public class SeeEditPartnumberConfiguration : DevExpress.XtraEditors.XtraForm
    {
        private string dbPath = "";
        private string commonPath = "";
        private string description = "";

        private DataTable dataTable = new DataTable("DataTable");

        /// <summary>
        /// Cleared and refilled on each OK, so it holds only the rows of the last accepted edit.
        /// </summary>
        private Dictionary<string, string> mapOfProperties = new Dictionary<string, string>();

        private SeeOkCancel seeOkCancelCtrl;
        private Label descriptionLabel;
        private TextBox descriptionCtrl;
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

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// Column name to value, filled from the grid when the dialog closes with OK.
        /// </summary>
        public Dictionary<string, string> MapOfProperties
        {
            get { return mapOfProperties; }
        }

        public SeeEditPartnumberConfiguration()
        {
            // The column order fixes the positional arguments used by SetDataTableRecord's
            // Rows.Add.
            dataTable.Columns.Add("Id");
            dataTable.Columns.Add("Name");
            dataTable.Columns.Add("Value");

            InitializeComponent();

            seeOkCancelCtrl.OnOkCancelDialogOK += new SeeOkCancel.OnOkEventHandler(OnOK);
            seeOkCancelCtrl.OnOkCancelDialogCancel += new SeeOkCancel.OnCancelEventHandler(OnCancel);
        }

        /// <summary>
        /// Adds one property row: the column name it is written back under, the caption shown
        /// and the starting value.
        /// </summary>
        public void SetDataTableRecord(string id, string caption, string value)
        {
            // The values map to the columns by position: id to "Id", caption to "Name", value to
            // "Value".
            dataTable.Rows.Add(id, caption, value);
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
            descriptionCtrl.Text = description;
            gridView.DataSource = dataTable;
            // The column names here must match those added in the constructor, or the indexer
            // returns null and this line throws.
            gridView.Columns["Id"].Visible = false;
            gridView.Columns["Name"].HeaderText = Resources.DataGridColumnName;
            gridView.Columns["Name"].ReadOnly = true;
            gridView.Columns["Value"].HeaderText = Resources.DataGridColumnValue;
        }

        private void OnOK()
        {
            gridView.EndEdit();
            // This commits a value still being typed into its DataRow before it is read below.
            BindingContext[dataTable].EndCurrentEdit();

            description = descriptionCtrl.Text;
            mapOfProperties.Clear();
            foreach (DataRow row in dataTable.Rows)
            {
                // With duplicate ids the later row wins: two "Color" rows valued "Red" and "Blue"
                // leave "Blue".
                mapOfProperties[row["Id"].ToString()] = row["Value"].ToString();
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
            descriptionLabel = new Label();
            descriptionCtrl = new TextBox();
            gridView = new DataGridView();
            SuspendLayout();

            seeOkCancelCtrl.Name = "seeOkCancelCtrl";
            seeOkCancelCtrl.Dock = DockStyle.Bottom;

            descriptionLabel.Text = Resources.DataGridColumnName;
            descriptionLabel.SetBounds(10, 12, 90, 20);
            descriptionCtrl.Name = "descriptionCtrl";
            descriptionCtrl.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            descriptionCtrl.SetBounds(104, 10, 366, 22);

            gridView.Name = "gridView";
            gridView.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Bottom;
            gridView.SetBounds(10, 42, 460, 250);
            gridView.AllowUserToAddRows = false;
            gridView.AllowUserToDeleteRows = false;
            gridView.RowHeadersVisible = false;
            gridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;

            ClientSize = new Size(480, 340);
            Controls.Add(gridView);
            Controls.Add(descriptionCtrl);
            Controls.Add(descriptionLabel);
            Controls.Add(seeOkCancelCtrl);
            Name = "SeeEditPartnumberConfiguration";
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;
            Load += OnLoad;
            ResumeLayout(false);
        }
    }
}
