using DevExpress.LookAndFeel;
using DevExpress.UserSkins;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using DevExpress.XtraReports.UserDesigner;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace SEEReport
{
    /// <summary>
    /// Holds the connection text for one database at a time; oleConnection exists only during a
    /// single report call.
    /// </summary>
    public class ReportGenerator
    {
        #region Private Data Fields
        private string connectionText = "";
        private string dataSourcePath = "";
        private bool isSeeProject;
        private OleDbConnection oleConnection;
        #endregion Private Data Fields

        #region Public Constructors
        /// <summary>
        /// Basic constructor.
        /// </summary>
        public ReportGenerator()
        {

        }

        #endregion Public Constructors

        #region Public Properties
        /// <summary>
        /// Returns the generated connection text used to initialize a datasource
        /// for the currently open database file.
        /// </summary>
        public string ConnectionText
        {
            get { return this.connectionText; }
        }

        /// <summary>
        /// Gets/sets the filename of the currently active database file.
        /// </summary>
        public string DataSourcePath
        {
            get { return this.dataSourcePath; }
            // An empty or null path still replaces the stored path, but it leaves the previous
            // connection text and IsSeeProject unchanged.
            set { this.dataSourcePath = value; this.InitDataSource(this.dataSourcePath); }
        }

        /// <summary>
        /// Returns whether the currently open database file
        /// is a password secured SEE file or not.
        /// </summary>
        public bool IsSeeProject
        {
            get { return this.isSeeProject; }
        }
        #endregion Public Properties

        #region Public Methods
        /// <summary>
        /// Sets the current culture information used at runtime.
        /// </summary>
        /// <param name="_cultureId">The culture id used.</param>
        public void SetCultureId(string _cultureId)
        {
            // check for null or empty
            if (string.IsNullOrEmpty(_cultureId)) { return; }

            // map short language ids to full culture names
            // there are translations for these languages in the DevExpress library
            if (_cultureId.ToLower() == "de") { _cultureId = "de-DE"; } // GERMAN
            else if (_cultureId.ToLower() == "es") { _cultureId = "es-ES"; } // SPANISH
            else if (_cultureId.ToLower() == "fr") { _cultureId = "fr-FR"; } // FRENCH
            else if (_cultureId.ToLower() == "it") { _cultureId = "it-IT"; } // ITALIAN
            else if (_cultureId.ToLower() == "pl") { _cultureId = "pl-PL"; } // POLISH
            else if (_cultureId.ToLower() == "nl") { _cultureId = "nl-NL"; } // DUTCH
            else if (_cultureId.ToLower() == "da") { _cultureId = "da-DK"; } // DANISH
            else if (_cultureId.ToLower() == "tr") { _cultureId = "tr-TR"; } // TURKISH
            else if (_cultureId.ToLower() == "cs") { _cultureId = "cs-CZ"; } // CZECH
            else if (_cultureId.ToLower() == "el") { _cultureId = "el-GR"; } // GREEK
            else if (_cultureId.ToLower() == "pt") { _cultureId = "pt-PT"; } // PORTUGUESE
            else if (_cultureId.ToLower() == "ro") { _cultureId = "ro-RO"; } // ROMANIAN
            else if (_cultureId.ToLower() == "ru") { _cultureId = "ru-RU"; } // RUSSIAN
            else if (_cultureId.ToLower() == "bg") { _cultureId = "bg-BG"; } // BULGARIAN

            // Unmapped values are passed through unchanged; a name .NET does not know throws here.
            // Only the UI culture changes, so number and date formatting keep the current culture.
            CultureInfo ci = new CultureInfo(_cultureId);
            Thread.CurrentThread.CurrentUICulture = ci;
        }

        /// <summary>
        /// Initializes DevExpress additional styles so they can be used/loaded properly.
        /// </summary>
        public void InitStyles()
        {
            try
            {
                // Errors are ignored so that skin registration problems do not stop startup.
                Application.EnableVisualStyles();
                BonusSkins.Register();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Sets the current selected DevExpress Skin used at runtime.
        /// </summary>
        /// <param name="_skinName">The skin name (example: DevExpress Dark Style)</param>
        public void SetSkinStyleName(string _skinName)
        {
            // check for null or empty
            if (string.IsNullOrEmpty(_skinName)) { return; }

            // Bonus skin names resolve only after InitStyles has registered them.
            UserLookAndFeel.Default.SetSkinStyle(_skinName);
        }

        /// <summary>
        /// Initializes a new Report and loads
        /// the data with the specific sql query.
        /// </summary>
        /// <param name="_sqlQuery">The sql statement used to retrieve the data</param>
        public void CreateNewReport(string _sqlQuery, string _filePath = "")
        {
            // check for null or empty
            if (string.IsNullOrEmpty(_sqlQuery) || string.IsNullOrEmpty(this.connectionText))
            {
                return;
            }

            XtraReport1 rep = new XtraReport1();

            this.oleConnection = new OleDbConnection(this.connectionText);

            // The adapter is stored on the report so a saved layout keeps this query text, which
            // is reused when the layout is loaded again.
            OleDbDataAdapter dataAdapter = new OleDbDataAdapter(_sqlQuery, this.oleConnection);
            DataSet dataSet = new DataSet();
            rep.DataAdapter = dataAdapter;

            FillDataSet(dataAdapter, dataSet);
            rep.DataSource = dataSet;

            // attach event
            rep.BeforePrint += Rep_BeforePrint;

            // show designer || save dialog
            if (!string.IsNullOrEmpty(_filePath))
            {
                rep.DisplayName = Path.GetFileNameWithoutExtension(_filePath);
                // With saving enabled, the layout is written to _filePath before the designer
                // opens, so the file exists even if the designer is closed without saving.
                this.ShowReportDialog(rep, _filePath, true);
            }
            else
            {
                rep.ShowRibbonDesignerDialog();
            }

            // detach event
            rep.BeforePrint -= Rep_BeforePrint;

            // The designer dialog is modal, so subreport fills in BeforePrint are finished before
            // the connection is released. Setting it to null makes later subreport updates skip
            // their refill.
            this.oleConnection.Close();
            this.oleConnection.Dispose();
            this.oleConnection = null;
        }

        /// <summary>
        /// Executes the given report command and obeys the
        /// stored query in the saved layout, overriding
        /// with a new query if needed.
        /// </summary>
        /// <param name="_rptCmd">The report command to execute.</param>
        /// <param name="_reportFile">The report filename.</param>
        /// <param name="_outputFile">The report output filename.</param>
        public void ExecuteReportCommand(ReportCommands _rptCmd, string _reportFile, string _outputFile = "")
        {
            // check for null or empty
            if (string.IsNullOrEmpty(_reportFile) || string.IsNullOrEmpty(this.connectionText))
            {
                return;
            }

            XtraReport1 rep = new XtraReport1();
            rep.LoadLayout(_reportFile);

            this.oleConnection = new OleDbConnection(this.connectionText);
            OleDbDataAdapter defaultAdapter = rep.DataAdapter as OleDbDataAdapter;
            if (defaultAdapter != null)
            {
                DataSet dataSet = new DataSet();
                // Only the stored query text is reused; it runs against the currently open
                // database. A layout without an OleDbDataAdapter keeps whatever data source it was
                // saved with.
                OleDbDataAdapter dataAdapter = new OleDbDataAdapter(defaultAdapter.SelectCommand.CommandText, this.oleConnection);
                rep.DataAdapter = dataAdapter;

                FillDataSet(dataAdapter, dataSet);
                rep.DataSource = dataSet;
            }

            // attach event
            rep.BeforePrint += Rep_BeforePrint;

            // execute the report command and export 
            switch (_rptCmd)
            {
                case ReportCommands.Preview:
                    rep.ShowRibbonPreviewDialog();
                    break;
                case ReportCommands.Xlsx:
                    // Only the export cases use _outputFile; Preview, Print and Design ignore it.
                    rep.ExportToXlsx(_outputFile);
                    break;
                case ReportCommands.Xls:
                    rep.ExportToXls(_outputFile);
                    break;
                case ReportCommands.Pdf:
                    rep.ExportToPdf(_outputFile);
                    break;
                case ReportCommands.Print:
                    rep.PrintDialog();
                    break;
                case ReportCommands.Design:
                    // Without saving, the layout file is left untouched until the user saves in
                    // the designer.
                    this.ShowReportDialog(rep, _reportFile, false);
                    break;
            }

            // detach event
            rep.BeforePrint -= Rep_BeforePrint;

            this.oleConnection.Close();
            this.oleConnection.Dispose();
        }

        /// <summary>
        /// Generates the selected report to EMF image format
        /// and saves it to the selected location. 
        /// </summary>
        /// <param name="_reportFile">The report file used.</param>
        /// <param name="_outputLocation">The output location used for the saved file.</param>
        public void GenerateReportToEmf(string _reportFile, string _outputLocation)
        {
            // check for null or empty
            if (string.IsNullOrEmpty(_reportFile) || string.IsNullOrEmpty(_outputLocation) || string.IsNullOrEmpty(this.connectionText))
            {
                return;
            }

            XtraReport1 rep = new XtraReport1();
            try
            {
                // A layout that cannot be loaded ends the export silently, before any connection
                // is created.
                rep.LoadLayout(_reportFile);
            }
            catch
            {
                return;
            }

            this.oleConnection = new OleDbConnection(this.connectionText);
            OleDbDataAdapter defaultAdapter = rep.DataAdapter as OleDbDataAdapter;
            if (defaultAdapter != null)
            {
                DataSet dataSet = new DataSet();
                OleDbDataAdapter dataAdapter = new OleDbDataAdapter(defaultAdapter.SelectCommand.CommandText, this.oleConnection);
                rep.DataAdapter = dataAdapter;

                FillDataSet(dataAdapter, dataSet);
                rep.DataSource = dataSet;
            }

            // attach event
            rep.BeforePrint += Rep_BeforePrint;
            // Export errors are swallowed so the handler is still detached and the connection
            // closed afterwards.
            try
            {
                // Pages go into a folder named after the report file, e.g. output "C:\out" and
                // "Sales.repx" give "C:\out\Sales".
                string subDir = Path.GetFileNameWithoutExtension(_reportFile);
                string outDir = Path.Combine(_outputLocation, subDir);
                Directory.CreateDirectory(outDir);

                // generate the image
                string imagePath = Path.Combine(outDir, ".emf");

                ImageExportOptions iOptions = rep.ExportOptions.Image;
                iOptions.Format = ImageFormat.Emf;
                iOptions.Resolution = 96;
                // DifferentFiles writes one image file per page; the page border is made invisible
                // with a transparent color and zero width.
                iOptions.ExportMode = ImageExportMode.DifferentFiles;
                iOptions.PageBorderColor = System.Drawing.Color.Transparent;
                iOptions.PageBorderWidth = 0;
                rep.ExportToImage(imagePath, iOptions);
            }
            catch (System.Exception)
            {
            }
            // detach event
            rep.BeforePrint -= Rep_BeforePrint;

            this.oleConnection.Close();
            this.oleConnection.Dispose();
        }
        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// Subreports are refilled here rather than at load time, so they query the database that
        /// is open right now instead of the one stored in their layout. This handler is attached
        /// only while oleConnection exists and is detached before it is closed.
        /// </summary>
        private void Rep_BeforePrint(object sender, PrintEventArgs e)
        {
            XtraReport1 rpt = sender as XtraReport1;
            if (rpt == null) { return; }

            // update subreports
            IEnumerable<XRSubreport> subReports = rpt.AllControls<XRSubreport>();
            if (subReports != null)
            {
                foreach (var item in subReports)
                {
                    this.UpdateSubReportDataSource(item);
                }
            }
        }

        private void InitDataSource(string _fileName)
        {
            // check for empty
            if (string.IsNullOrEmpty(_fileName))
            {
                return;
            }

            // IndexOf matches the extension anywhere after the first character and in any letter
            // case, not only at the end of the name. .cpj is tested first, so a path containing
            // both .cpj and .sep gets the .cpj password.
            if (_fileName.IndexOf(".cpj", StringComparison.OrdinalIgnoreCase) > 0)
            {
                this.connectionText = this.GetConnectionText(_fileName, "<CPJ_DATABASE_PASSWORD>");
                this.isSeeProject = true;
            }
            else if (_fileName.IndexOf(".sep", StringComparison.OrdinalIgnoreCase) > 0)
            {
                this.connectionText = this.GetConnectionText(_fileName, "<SEP_DATABASE_PASSWORD>");
                this.isSeeProject = true;
            }
            else
            {
                this.connectionText = this.GetConnectionText(_fileName, "");
                this.isSeeProject = false;
            }
        }

        private string GetConnectionText(string _dbPath, string _password)
        {
            // check if this is a 64-bit system
            if (IntPtr.Size > 4)
            {
                return string.Format("Provider=Microsoft.ACE.OLEDB.12.0;Mode=Read;Data Source={0};Jet OLEDB:Database Password={1}", _dbPath, _password);
            }
            else
            {
                return string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Mode=Read;Data Source={0};Jet OLEDB:Database Password={1}", _dbPath, _password);
            }
        }

        private void ShowReportDialog(XtraReport1 _report, string _fileName, bool _saveReport = false)
        {
            ReportDesignTool designTool = new ReportDesignTool(_report);

            // hide file navigation commands on the ribbon
            designTool.DesignRibbonForm.DesignMdiController.SetCommandVisibility(ReportCommand.NewReport, CommandVisibility.None);
            designTool.DesignRibbonForm.DesignMdiController.SetCommandVisibility(ReportCommand.OpenFile, CommandVisibility.None);
            designTool.DesignRibbonForm.DesignMdiController.SetCommandVisibility(ReportCommand.SaveFileAs, CommandVisibility.None);
            designTool.DesignRibbonForm.DesignMdiController.SetCommandVisibility(ReportCommand.SaveAll, CommandVisibility.None);

            // open report and set correct filename
            designTool.DesignRibbonForm.OpenReport(_report);
            // The designer's own Save targets this path; the Save As, Open, New and Save All
            // commands are hidden above, so the edited file cannot be switched.
            designTool.DesignRibbonForm.DesignMdiController.ActiveDesignPanel.FileName = _fileName;

            // save the report layout file
            if (_saveReport)
            {
                _report.SaveLayout(_fileName);
            }

            // show designer
            designTool.DesignRibbonForm.ShowDialog();
        }

        private void UpdateSubReportDataSource(XRSubreport _subReport)
        {
            // null-check
            if (_subReport == null || _subReport.ReportSource == null || this.oleConnection == null)
            { return; }

            // A subreport without an OleDbDataAdapter keeps the data from its layout.
            OleDbDataAdapter subRepDataAdapter = _subReport.ReportSource.DataAdapter as OleDbDataAdapter;
            if (subRepDataAdapter != null)
            {
                DataSet dataSet = new DataSet();
                OleDbDataAdapter dataAdapter = new OleDbDataAdapter(subRepDataAdapter.SelectCommand.CommandText, this.oleConnection);
                _subReport.ReportSource.DataAdapter = dataAdapter;

                FillDataSet(dataAdapter, dataSet);
                _subReport.ReportSource.DataSource = dataSet;
            }
        }

        /// <summary>
        /// Fill opens and closes the connection itself when it is closed, so callers never open it.
        /// On failure, partly loaded rows are cleared and the error is shown; the caller still gets
        /// an empty DataSet and the report opens without data.
        /// </summary>
        private void FillDataSet(OleDbDataAdapter _dataAdapter, DataSet _dataSet)
        {
            try
            {
                _dataAdapter.Fill(_dataSet);
            }
            catch (Exception ex)
            {
                _dataSet.Clear();
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion Private Methods
    }
}
