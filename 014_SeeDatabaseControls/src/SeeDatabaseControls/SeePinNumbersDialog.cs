/*
 * Shows a read-only type and description above an editable grid of pin Id/Name pairs, and passes
 * those pairs to and from the caller as semicolon-joined strings. The caller sets TypeValue,
 * DescriptionValue, SeeTypeDbQueries, PinNumbersIds and PinNumbersNames before the form loads.
 * OnLoad splits the two strings into grid rows. OnOK validates the grid, drops blank rows and
 * writes the trimmed pairs back with their count; Cancel and Escape close without touching the
 * output strings. Window settings are imported in the constructor and exported when the form
 * closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SeeDatabaseControls
{
    public partial class SeePinNumbersDialog : DevExpress.XtraEditors.XtraForm
    {
        private string typeValue = "";
        public string TypeValue
        {
            set
            {
                typeValue = value;
            }
            get
            {
                return typeValue;
            }
        }

        private string descriptionValue = "";

        public string DescriptionValue
        {
            set
            {
                descriptionValue = value;
            }
            get
            {
                return descriptionValue;
            }
        }

        /// <summary>
        /// Must be set before the form loads, because OnLoad calls GetTranslation on it for both
        /// column captions.
        /// </summary>
        private SeeTypeDbUtilities.SeeTypeDbQueries seeTypeDbQueries = null;
        public SeeTypeDbUtilities.SeeTypeDbQueries SeeTypeDbQueries
        {
            set
            {
                seeTypeDbQueries = value;
            }
            get
            {
                return seeTypeDbQueries;
            }
        }

        /// <summary>
        /// Pair count as a decimal string; only OnOK writes it, and OnLoad never reads it.
        /// </summary>
        private string pinNumbersNumbers = "";
        public string PinNumbersNumbers
        {
            set
            {
                pinNumbersNumbers = value;
            }
            get
            {
                return pinNumbersNumbers;
            }
        }

        /// <summary>
        /// Ids joined with ';' in the same order as PinNumbersNames; OnLoad reads it and OnOK
        /// overwrites it only when validation succeeds.
        /// </summary>
        private string pinNumbersIds = "";
        public string PinNumbersIds
        {
            set
            {
                pinNumbersIds = value;
            }
            get
            {
                return pinNumbersIds;
            }
        }

        private string pinNumbersNames = "";
        public string PinNumbersNames
        {
            set
            {
                pinNumbersNames = value;
            }
            get
            {
                return pinNumbersNames;
            }
        }

        /// <summary>
        /// Column names of the grid's table, used both when building rows and when reading them
        /// back in OnOK.
        /// </summary>
        const string colTagId = "Id";
        const string colTagName = "Name";

        public SeePinNumbersDialog()
        {
            InitializeComponent();

            if (SeeGlobalSettings.ZallanexVersion == true)
            {
                this.Icon = Properties.Resources.Eye_sch;
            }

            seeOkCancelCtrl.OnOkCancelDialogOK += new SeeOkCancel.OnOkEventHandler(OnOK);
            seeOkCancelCtrl.OnOkCancelDialogCancel += new SeeOkCancel.OnCancelEventHandler(OnCancel);

            // The grid calls OnColumnValueChanged with each edited value and gets its bool result
            // back; OnAppendRow is subscribed but does nothing.
            seeDataGrid.OnColumnValueChanged += new SeeDataGrid.OnOnColumnValueChangedEventHandler(OnColumnValueChanged);
            seeDataGrid.OnAppendRow += new SeeDataGrid.OnAppendRowEventHandler(OnAppendRow);

            // Paired with ExportFormSettings in OnClosing, so the stored window settings are
            // applied at construction and saved on every close.
            SeeFormSettings.ImportFormSettings(this);
        }
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Escape closes the form without going through OnOK, so the Pin* output strings keep
            // their incoming values.
            if (keyData == (Keys.Escape))
            {
                this.Close(); return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        void OnLoad(object sender, EventArgs e)
        {
            typeTextEdit.Properties.ReadOnly = true;
            descriptionTextEdit.Properties.ReadOnly = true;

            typeTextEdit.Text = typeValue;
            descriptionTextEdit.Text = descriptionValue;

            // Create Pin Numbers Data Table
            DataTable pinNumbersDataTable = new DataTable("PinNumbers");

            pinNumbersDataTable.Columns.Add(colTagId).Caption = seeTypeDbQueries.GetTranslation("12001001");
            pinNumbersDataTable.Columns.Add(colTagName).Caption = seeTypeDbQueries.GetTranslation("12001002");

            // Create Pin Numbers Data Grid
            seeDataGrid.AddDataTable(pinNumbersDataTable);
            seeDataGrid.SetEnableDeleteKey(true);

            // Create Pin Numbers Lists
            List<string> idsList = new List<string>();
            List<string> namesList = new List<string>();

            // The empty check matters because "".Split(';') returns one empty element, which would
            // otherwise become a row with a blank Id.
            if (pinNumbersIds != "")
            {
                idsList = pinNumbersIds.Split(';').ToList<string>();

            }

            if (pinNumbersNames != "")
            {
                namesList = pinNumbersNames.Split(';').ToList<string>();
            }

            // Copy Pin Numbers Ids to Data Table
            if (idsList.Count > 0 && idsList.Count == namesList.Count)
            {
                // Rows are loaded only when both lists are non-empty and equal in length; ids
                // "1;2" with names "A" gives counts 2 and 1, so the grid starts empty.
                for (int i = 0; i < idsList.Count; i++)
                {
                    DataRow dr = pinNumbersDataTable.NewRow();

                    dr[colTagId] = idsList[i];
                    dr[colTagName] = namesList[i];

                    pinNumbersDataTable.Rows.Add(dr);
                }
            }
        }
        void OnOK()
        {
            // Validate data grid

            // Check for undefined Ids and Names
            foreach (DataRow dataRow in seeDataGrid.GetDataTable().Rows)
            {
                // Despite its name, this becomes true as soon as any field in the row is empty, so
                // a partly filled row such as Id "3", Name "" raises the warning and keeps the
                // dialog open. A row whose fields are all empty passes here and is removed further
                // down.
                bool allFieldsSpecified = false;
                bool allFieldsBlank = true;

                foreach (var fld in dataRow.ItemArray)
                {
                    if (fld.ToString() == "")
                    {
                        allFieldsSpecified = true;
                    }

                    if (fld.ToString() != "")
                    {
                        allFieldsBlank = false;
                    }
                }


                if (allFieldsBlank == false)
                {
                    if (allFieldsSpecified)
                    {
                        MessageBox.Show(Properties.Resources.ValidateAllFieldSpecified, Properties.Resources.DialogWarning);

                        return;
                    }
                }
            }

            // Check for duplicate Ids
            Dictionary<String, String> dataTableDict = new Dictionary<string, string>();

            // Ids are compared as raw, untrimmed text. Because this check runs before blank rows
            // are removed, two fully blank rows share the key "" and also raise the uniqueness
            // warning.
            foreach (var dataRow in seeDataGrid.GetDataTable().Rows)
            {
                string bufferText = ((DataRow)dataRow)[colTagId].ToString();

                // Each pin should have a unique id
                if (dataTableDict.ContainsKey(bufferText))
                {
                    MessageBox.Show(Properties.Resources.ValidateAllFieldUnique, Properties.Resources.DialogWarning);

                    return;
                }
                else
                {
                    dataTableDict.Add(bufferText, "");
                }
            }

            // Delete empty rows
            List<DataRow> deleteRows = new List<DataRow>();

            // Blank rows are gathered first and deleted after the loop, so the Rows collection is
            // not changed while it is being enumerated.
            foreach (var dataRow in seeDataGrid.GetDataTable().Rows)
            {
                bool allFieldsBlank = true;

                foreach (var fld in ((DataRow)dataRow).ItemArray)
                {
                    if (fld.ToString() != "")
                    {
                        allFieldsBlank = false;
                    }
                }

                if (allFieldsBlank == true)
                {
                    deleteRows.Add((DataRow)dataRow);
                }
            }

            foreach (var dr in deleteRows)
            {
                dr.Delete();
            }

            // Collect Pin Numbers Ids and Names lists
            List<string> idsList = new List<string>();
            List<string> namesList = new List<string>();

            foreach (var dataRow in seeDataGrid.GetDataTable().Rows)
            {
                // Values are trimmed here, so a field holding only spaces passes the earlier
                // emptiness check but is skipped at this point, and its whole row is left out of
                // the result.
                string idsTagText = ((DataRow)dataRow)[colTagId].ToString().Trim();
                string namesTagText = ((DataRow)dataRow)[colTagName].ToString().Trim();

                // Check for empty tags
                if (idsTagText != "" && namesTagText != "")
                {
                    idsList.Add(idsTagText);
                    namesList.Add(namesTagText);
                }
            }

            // At least one complete pair is required; an empty grid shows
            // ValidateInvalidDataSpecified and leaves all three output strings unchanged.
            if (idsList.Count > 0 && idsList.Count == namesList.Count)
            {
                // Example: rows (1, A) and (5, B) produce "2", "1;5" and "A;B".
                pinNumbersNumbers = idsList.Count.ToString();
                pinNumbersIds = string.Join(";", idsList.ToArray());
                pinNumbersNames = string.Join(";", namesList.ToArray());
            }
            else
            {
                MessageBox.Show(Properties.Resources.ValidateInvalidDataSpecified);

                return;
            }

            // DialogResult is set before Close so the caller sees OK.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        void OnCancel()
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        void OnClosing(object sender, FormClosingEventArgs e)
        {
            SeeFormSettings.ExportFormSettings(this);
        }
        /// <summary>
        /// Only the Id column is checked. Any non-digit input shows a warning and returns false;
        /// every other column and value returns true.
        /// </summary>
        private bool OnColumnValueChanged(string columnName, string value)
        {
            if (columnName == colTagId)
            {
                if (IsIntegerDigitsOnly(value) == false)
                {
                    MessageBox.Show(Properties.Resources.ValidateFieldAsInterger, Properties.Resources.DialogWarning);

                    return false;
                }
            }

            return true;
        }
        private void OnAppendRow(DataRow dataRow)
        {

        }
        /// <summary>
        /// Accepts only the ASCII characters '0' to '9', with no sign and no length limit. "-1"
        /// returns false, while an empty string returns true because the loop never runs.
        /// </summary>
        private bool IsIntegerDigitsOnly(string str)
        {
            foreach (char c in str)
            {
                if (c < '0' || c > '9')
                    return false;
            }

            return true;
        }
    }
}
