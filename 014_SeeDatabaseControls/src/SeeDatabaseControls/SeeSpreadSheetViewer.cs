/*
 * Displays a spreadsheet file in a DevExpress spreadsheet control inside a dialog. The caller sets
 * the header, file and formatting properties before the form is shown, because all of them are
 * read once in OnLoad. OnLoad picks a SeeDbQueries import by file extension to get a DataSet. It
 * copies each table into its own worksheet and applies the same bold, italic and autofit lists to
 * every sheet. The only way out is the Close button or Escape.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using SeeTypeDbUtilities;
using DevExpress.Spreadsheet;

namespace SeeDatabaseControls
{
    public partial class SeeSpreadSheetViewer : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// An empty string means the caption from the designer resources is kept.
        /// </summary>
        private string dialogHeader = "";
        public string DialogHeader
        {
            get { return dialogHeader; }
            set { dialogHeader = value; }
        }

        private string groupHeader = "";
        public string GroupHeader
        {
            get { return groupHeader; }
            set { groupHeader = value; }
        }

        private string fileName = "";
        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        /// <summary>
        /// Zero-based column indexes that are autofitted on every imported worksheet.
        /// </summary>
        private List<int> listOfAutofitColumns = new System.Collections.Generic.List<int>();
        public List<int> ListOfAutofitColumns
        {
            get { return listOfAutofitColumns; }
            set { listOfAutofitColumns = value; }
        }

        /// <summary>
        /// Zero-based row indexes made bold on every worksheet; row 0 holds the imported column
        /// headers.
        /// </summary>
        private List<int> listOfBoldRows = new System.Collections.Generic.List<int>();
        public List<int> ListOfBoldRows
        {
            get { return listOfBoldRows; }
            set { listOfBoldRows = value; }
        }

        private List<int> listOfItalicRows = new System.Collections.Generic.List<int>();
        public List<int> ListOfItalicRows
        {
            get { return listOfItalicRows; }
            set { listOfItalicRows = value; }
        }

        public SeeSpreadSheetViewer()
        {
            InitializeComponent();  // Required to initialize variables
            if (SeeGlobalSettings.ZallanexVersion)
            {
                this.Icon = Properties.Resources.Eye_sch;
            }
            // Hides OK and Cancel and leaves only the Close button. Its close event is routed to
            // OnClose, which reports Cancel.
            seeOkCancelCtrl.SetOkVisibility(false);
            seeOkCancelCtrl.SetCancelVisibility(false);
            seeOkCancelCtrl.SetCloseVisibility(true);
            seeOkCancelCtrl.OnOkCancelDialogClose +=
                new SeeOkCancel.OnCloseEventHandler(this.OnClose);
        }

        /// Overridden this method to process the ESC event.
        protected override bool ProcessCmdKey(
          ref Message msg, Keys keyData)
        {
            // Returning true marks Escape as handled, so the base class does not process it again.
            if (keyData == Keys.Escape)
            {
                // close the form
                this.Close();
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Execute a form's OnLoad event.
        ///
        /// The excute routine is excutedafter all of the display initialization routines.
        /// It is ideal spot to fix display attributes that may have been masked by the
        /// default initialization routines.
        /// </summary>
        private void OnLoad(object sender, EventArgs e)
        {
            if (this.dialogHeader != "")
            {
                this.Text = this.dialogHeader;
            }
            if (this.groupHeader != "")
            {
                this.groupControl.Text = this.groupHeader;
            }

            // load the specified file in the spreadsheet viewer
            string extension = System.IO.Path.GetExtension(fileName).ToLower();
            // A missing file, or an extension other than the four handled below, leaves the
            // spreadsheet empty without raising an error.
            if (System.IO.File.Exists(this.fileName))
            {
                DataSet resultSet = null;

                if (extension == ".xml")
                {
                    // The empty constructor argument is passed as is; the import calls here
                    // receive only the file name.
                    SeeDbQueries seeDbQueries = new SeeDbQueries("");
                    resultSet = seeDbQueries.ImportXmlSpreadsheetFile(this.fileName);
                }
                else if ((extension == ".xls") ||
                         (extension == ".xlsm") ||
                         (extension == ".xlsx"))
                {
                    SeeDbQueries seeDbQueries = new SeeDbQueries("");
                    resultSet = seeDbQueries.ImportXlsSpreadsheetFile(this.fileName);
                }

                if ((resultSet != null) &&
                    (resultSet.Tables.Count > 0))
                {   
                    for (int table = 0; table < resultSet.Tables.Count; table++)
                    {
                        // Adds a sheet when the document has too few. For example, with one
                        // default sheet and table 1, Count - 1 is 0, which is less than 1, so a
                        // second sheet is added before it is indexed.
                        if (this.spreadsheetControl.Document.Worksheets.Count - 1 < table)
                        {
                            this.spreadsheetControl.Document.Worksheets.Add();
                        }
                        Worksheet worksheet = this.spreadsheetControl.Document.Worksheets[table];
                        // The true argument imports the column names as a header row, starting at
                        // cell A1.
                        worksheet.Import(resultSet.Tables[table], true, 0, 0);
                        // Each sheet takes the name of its DataTable.
                        worksheet.Name = resultSet.Tables[table].TableName;
                        foreach (int row in this.listOfBoldRows)
                        {
                            worksheet.Rows[row].Font.Bold = true;
                        }
                        foreach (int row in this.listOfItalicRows)
                        {
                            worksheet.Rows[row].Font.Italic = true;
                        }
                        foreach (int column in this.listOfAutofitColumns)
                        {
                            // The same index is passed as the first and last column, so only that
                            // one column is autofitted.
                            worksheet.Columns.AutoFit(column, column);
                        }
                    }
                    // Selects the first sheet, so the view opens on table 0 even after more sheets
                    // were added.
                    this.spreadsheetControl.Document.Worksheets.ActiveWorksheet =
                        this.spreadsheetControl.Document.Worksheets[0];
                }
            }
        }

        /// <summary>
        /// Execute a form's OnClose event button.
        /// </summary>
        private void OnClose()
        {
            // The Close button always reports Cancel, since this viewer has no OK result.
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }
    }
}
