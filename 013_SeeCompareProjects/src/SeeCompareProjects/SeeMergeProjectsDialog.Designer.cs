namespace SeeCompareProjects
{
    partial class SeeMergeProjectsDialog
    {
        private System.ComponentModel.IContainer components = null;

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
            this.labelFirst = new DevExpress.XtraEditors.LabelControl();
            this.labelSecond = new DevExpress.XtraEditors.LabelControl();
            this.buttonEditFirst = new DevExpress.XtraEditors.ButtonEdit();
            this.buttonEditSecond = new DevExpress.XtraEditors.ButtonEdit();
            this.simpleButtonSelectFirst = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonSelectSecond = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonScan = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonRemove = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonChangeLog = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonReport = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonClose = new DevExpress.XtraEditors.SimpleButton();
            this.gridControlPages = new DevExpress.XtraGrid.GridControl();
            this.gridViewPages = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.memoEditOutput = new DevExpress.XtraEditors.MemoEdit();
            this.SuspendLayout();
            // 
            // labelFirst
            // 
            this.labelFirst.Location = new System.Drawing.Point(12, 15);
            this.labelFirst.Name = "labelFirst";
            this.labelFirst.Size = new System.Drawing.Size(110, 16);
            this.labelFirst.Text = "1.";
            // 
            // buttonEditFirst
            // 
            this.buttonEditFirst.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonEditFirst.Location = new System.Drawing.Point(128, 12);
            this.buttonEditFirst.Name = "buttonEditFirst";
            this.buttonEditFirst.Size = new System.Drawing.Size(600, 20);
            // 
            // simpleButtonSelectFirst
            // 
            this.simpleButtonSelectFirst.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.simpleButtonSelectFirst.Location = new System.Drawing.Point(734, 11);
            this.simpleButtonSelectFirst.Name = "simpleButtonSelectFirst";
            this.simpleButtonSelectFirst.Size = new System.Drawing.Size(30, 22);
            this.simpleButtonSelectFirst.Text = "...";
            this.simpleButtonSelectFirst.Click += new System.EventHandler(this.OnSelectFirst);
            // 
            // labelSecond
            // 
            this.labelSecond.Location = new System.Drawing.Point(12, 41);
            this.labelSecond.Name = "labelSecond";
            this.labelSecond.Size = new System.Drawing.Size(110, 16);
            this.labelSecond.Text = "2.";
            // 
            // buttonEditSecond
            // 
            this.buttonEditSecond.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonEditSecond.Location = new System.Drawing.Point(128, 38);
            this.buttonEditSecond.Name = "buttonEditSecond";
            this.buttonEditSecond.Size = new System.Drawing.Size(600, 20);
            // 
            // simpleButtonSelectSecond
            // 
            this.simpleButtonSelectSecond.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.simpleButtonSelectSecond.Location = new System.Drawing.Point(734, 37);
            this.simpleButtonSelectSecond.Name = "simpleButtonSelectSecond";
            this.simpleButtonSelectSecond.Size = new System.Drawing.Size(30, 22);
            this.simpleButtonSelectSecond.Text = "...";
            this.simpleButtonSelectSecond.Click += new System.EventHandler(this.OnSelectSecond);
            // 
            // simpleButtonScan
            // 
            this.simpleButtonScan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.simpleButtonScan.Location = new System.Drawing.Point(770, 11);
            this.simpleButtonScan.Name = "simpleButtonScan";
            this.simpleButtonScan.Size = new System.Drawing.Size(100, 48);
            this.simpleButtonScan.Text = "Scan";
            this.simpleButtonScan.Click += new System.EventHandler(this.OnScan);
            // 
            // gridViewPages
            // 
            this.gridViewPages.GridControl = this.gridControlPages;
            this.gridViewPages.Name = "gridViewPages";
            this.gridViewPages.OptionsBehavior.Editable = false;
            this.gridViewPages.OptionsSelection.MultiSelect = true;
            this.gridViewPages.OptionsView.ShowGroupPanel = false;
            this.gridViewPages.OptionsView.ShowIndicator = false;
            this.gridViewPages.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(this.OnRowStyle);
            this.gridViewPages.DoubleClick += new System.EventHandler(this.OnComparePages);
            // 
            // gridControlPages
            // 
            this.gridControlPages.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gridControlPages.Location = new System.Drawing.Point(12, 68);
            this.gridControlPages.MainView = this.gridViewPages;
            this.gridControlPages.Name = "gridControlPages";
            this.gridControlPages.Size = new System.Drawing.Size(858, 330);
            // 
            // memoEditOutput
            // 
            this.memoEditOutput.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.memoEditOutput.Location = new System.Drawing.Point(12, 404);
            this.memoEditOutput.Name = "memoEditOutput";
            this.memoEditOutput.Multiline = true;
            this.memoEditOutput.ReadOnly = true;
            this.memoEditOutput.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.memoEditOutput.Size = new System.Drawing.Size(858, 90);
            // 
            // simpleButtonRemove
            // 
            this.simpleButtonRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.simpleButtonRemove.Enabled = false;
            this.simpleButtonRemove.Location = new System.Drawing.Point(12, 502);
            this.simpleButtonRemove.Name = "simpleButtonRemove";
            this.simpleButtonRemove.Size = new System.Drawing.Size(120, 26);
            this.simpleButtonRemove.Click += new System.EventHandler(this.OnRemoveObsolete);
            // 
            // simpleButtonChangeLog
            // 
            this.simpleButtonChangeLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.simpleButtonChangeLog.Enabled = false;
            this.simpleButtonChangeLog.Location = new System.Drawing.Point(138, 502);
            this.simpleButtonChangeLog.Name = "simpleButtonChangeLog";
            this.simpleButtonChangeLog.Size = new System.Drawing.Size(120, 26);
            this.simpleButtonChangeLog.Text = "CSV";
            this.simpleButtonChangeLog.Click += new System.EventHandler(this.OnChangeLog);
            // 
            // simpleButtonReport
            // 
            this.simpleButtonReport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.simpleButtonReport.Enabled = false;
            this.simpleButtonReport.Location = new System.Drawing.Point(264, 502);
            this.simpleButtonReport.Name = "simpleButtonReport";
            this.simpleButtonReport.Size = new System.Drawing.Size(120, 26);
            this.simpleButtonReport.Text = "DOCX";
            this.simpleButtonReport.Click += new System.EventHandler(this.OnReport);
            // 
            // simpleButtonClose
            // 
            this.simpleButtonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.simpleButtonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.simpleButtonClose.Location = new System.Drawing.Point(770, 502);
            this.simpleButtonClose.Name = "simpleButtonClose";
            this.simpleButtonClose.Size = new System.Drawing.Size(100, 26);
            this.simpleButtonClose.Text = "OK";
            this.simpleButtonClose.Click += new System.EventHandler(this.OnClose);
            // 
            // SeeMergeProjectsDialog
            // 
            this.CancelButton = this.simpleButtonClose;
            this.ClientSize = new System.Drawing.Size(882, 540);
            this.Controls.Add(this.labelFirst);
            this.Controls.Add(this.buttonEditFirst);
            this.Controls.Add(this.simpleButtonSelectFirst);
            this.Controls.Add(this.labelSecond);
            this.Controls.Add(this.buttonEditSecond);
            this.Controls.Add(this.simpleButtonSelectSecond);
            this.Controls.Add(this.simpleButtonScan);
            this.Controls.Add(this.gridControlPages);
            this.Controls.Add(this.memoEditOutput);
            this.Controls.Add(this.simpleButtonRemove);
            this.Controls.Add(this.simpleButtonChangeLog);
            this.Controls.Add(this.simpleButtonReport);
            this.Controls.Add(this.simpleButtonClose);
            this.MinimumSize = new System.Drawing.Size(640, 400);
            this.Name = "SeeMergeProjectsDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SEE Compare Projects";
            this.Load += new System.EventHandler(this.OnLoad);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private DevExpress.XtraEditors.LabelControl labelFirst;
        private DevExpress.XtraEditors.LabelControl labelSecond;
        private DevExpress.XtraEditors.ButtonEdit buttonEditFirst;
        private DevExpress.XtraEditors.ButtonEdit buttonEditSecond;
        private DevExpress.XtraEditors.SimpleButton simpleButtonSelectFirst;
        private DevExpress.XtraEditors.SimpleButton simpleButtonSelectSecond;
        private DevExpress.XtraEditors.SimpleButton simpleButtonScan;
        private DevExpress.XtraEditors.SimpleButton simpleButtonRemove;
        private DevExpress.XtraEditors.SimpleButton simpleButtonChangeLog;
        private DevExpress.XtraEditors.SimpleButton simpleButtonReport;
        private DevExpress.XtraEditors.SimpleButton simpleButtonClose;
        private DevExpress.XtraGrid.GridControl gridControlPages;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewPages;
        private DevExpress.XtraEditors.MemoEdit memoEditOutput;
    }
}
