namespace SeeDatabaseControls
{
    partial class SeeSpreadSheetViewer
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SeeSpreadSheetViewer));
            this.panelControl = new DevExpress.XtraEditors.PanelControl();
            this.groupControl = new DevExpress.XtraEditors.GroupControl();
            this.spreadsheetControl = new DevExpress.XtraSpreadsheet.SpreadsheetControl();
            this.seeOkCancelCtrl = new SeeDatabaseControls.SeeOkCancel();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl)).BeginInit();
            this.panelControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl)).BeginInit();
            this.groupControl.SuspendLayout();
            this.SuspendLayout();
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
            this.groupControl.Controls.Add(this.spreadsheetControl);
            resources.ApplyResources(this.groupControl, "groupControl");
            this.groupControl.Name = "groupControl";
            // 
            // spreadsheetControl
            // 
            resources.ApplyResources(this.spreadsheetControl, "spreadsheetControl");
            this.spreadsheetControl.Name = "spreadsheetControl";
            // 
            // seeOkCancelCtrl
            // 
            resources.ApplyResources(this.seeOkCancelCtrl, "seeOkCancelCtrl");
            this.seeOkCancelCtrl.Name = "seeOkCancelCtrl";
            // 
            // SeeSpreadSheetViewer
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelControl);
            this.Controls.Add(this.seeOkCancelCtrl);
            this.Name = "SeeSpreadSheetViewer";
            this.Load += new System.EventHandler(this.OnLoad);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl)).EndInit();
            this.panelControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl)).EndInit();
            this.groupControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private DevExpress.XtraEditors.PanelControl panelControl;
        private DevExpress.XtraEditors.GroupControl groupControl;
        private DevExpress.XtraSpreadsheet.SpreadsheetControl spreadsheetControl;
        private SeeOkCancel seeOkCancelCtrl;

        #endregion
    }
}
