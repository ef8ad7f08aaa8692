// Stand-in for DevExpress.XtraReports.UserDesigner: the designer window shows the report's data and
// saves its layout to the designer panel's file name; there is no visual report designer.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraReports.UI;

namespace DevExpress.XtraReports.UserDesigner
{
    /// <summary>
    /// ReportDesignTool opens its report into an XRDesignRibbonForm, whose controller owns the one
    /// design panel that the data grid sits in. The Save button checks the controller's SaveFile
    /// visibility, and any command never set reads as All.
    /// </summary>
    public enum ReportCommand
    {
        NewReport, NewReportWizard, OpenFile, SaveFile, SaveFileAs, SaveAll, Close, Exit,
        ShowPreviewTab, ShowScriptsTab, ShowDesignerTab
    }

    public enum CommandVisibility
    {
        None, Toolbar, Menu, All
    }

    public class XRDesignPanel : Panel
    {
        public string FileName { get; set; } = "";

        public XtraReport Report { get; internal set; }

        public void SaveReport(string fileName)
        {
            Report.SaveLayout(fileName);
            FileName = fileName;
        }
    }

    public class XRDesignMdiController
    {
        private readonly Dictionary<ReportCommand, CommandVisibility> visibility = new Dictionary<ReportCommand, CommandVisibility>();

        public XRDesignPanel ActiveDesignPanel { get; } = new XRDesignPanel { Dock = DockStyle.Fill };

        public void SetCommandVisibility(ReportCommand command, CommandVisibility value)
        {
            visibility[command] = value;
        }

        public CommandVisibility GetCommandVisibility(ReportCommand command)
        {
            CommandVisibility value;
            return visibility.TryGetValue(command, out value) ? value : CommandVisibility.All;
        }
    }

    /// <summary>
    /// Designer window: the opened report's data in a grid, and Save (unless hidden) writing the
    /// layout to the design panel's file name.
    /// </summary>
    public class XRDesignRibbonForm : Form
    {
        public XRDesignRibbonForm()
        {
            Text = "Report Designer";
            Size = new Size(760, 520);
            StartPosition = FormStartPosition.CenterScreen;
            Grid = new DataGridView { Name = "grid", Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };
            SaveButton = new Button { Name = "saveCtrl", Text = "Save", Dock = DockStyle.Top };
            SaveButton.Click += (s, e) =>
            {
                XRDesignPanel panel = DesignMdiController.ActiveDesignPanel;
                // Without a file name, or with SaveFile set to None, the Save button stays visible
                // but does nothing in this stub. The real designer hides a command set to None and
                // asks for a file name on a first save.
                if (panel.Report != null && !string.IsNullOrEmpty(panel.FileName)
                    && DesignMdiController.GetCommandVisibility(ReportCommand.SaveFile) != CommandVisibility.None)
                {
                    panel.SaveReport(panel.FileName);
                }
            };
            DesignMdiController.ActiveDesignPanel.Controls.Add(Grid);
            Controls.Add(DesignMdiController.ActiveDesignPanel);
            Controls.Add(SaveButton);
        }

        public XRDesignMdiController DesignMdiController { get; } = new XRDesignMdiController();

        public DataGridView Grid { get; private set; }

        public Button SaveButton { get; private set; }

        public void OpenReport(XtraReport report)
        {
            DesignMdiController.ActiveDesignPanel.Report = report;
            Text = "Report Designer - " + (string.IsNullOrEmpty(report.DisplayName) ? report.Name : report.DisplayName);
            System.Data.DataTable table = report.GetDataTable();
            Grid.DataSource = table;
        }
    }

    public class ReportDesignTool : IDisposable
    {
        public ReportDesignTool(XtraReport report)
        {
            Report = report;
            DesignRibbonForm = new XRDesignRibbonForm();
        }

        public XtraReport Report { get; private set; }

        public XRDesignRibbonForm DesignRibbonForm { get; private set; }

        public void ShowRibbonDesignerDialog()
        {
            DesignRibbonForm.OpenReport(Report);
            DesignRibbonForm.ShowDialog();
        }

        public void Dispose()
        {
            DesignRibbonForm.Dispose();
        }
    }
}
