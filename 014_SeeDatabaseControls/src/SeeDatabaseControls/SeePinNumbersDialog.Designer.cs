namespace SeeDatabaseControls
{
    partial class SeePinNumbersDialog
    {
        /// <summary>
        /// Designer variable used to keep track of non-visual components.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private SeeOkCancel seeOkCancelCtrl;
        private DevExpress.XtraEditors.GroupControl groupControl3;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraEditors.TextEdit typeTextEdit;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraLayout.LayoutControlItem typeCtrlLabel;
        private DevExpress.XtraEditors.TextEdit descriptionTextEdit;
        private DevExpress.XtraLayout.LayoutControlItem descriptionCtrlLabel;
        private DevExpress.XtraEditors.PanelControl panelControl4;
        private DevExpress.XtraEditors.PanelControl panelControl3;
        private SeeDataGrid seeDataGrid;

        /// <summary>
        /// Disposes resources used by the form.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SeePinNumbersDialog));
            this.panelControl4 = new DevExpress.XtraEditors.PanelControl();
            this.groupControl3 = new DevExpress.XtraEditors.GroupControl();
            this.seeDataGrid = new SeeDatabaseControls.SeeDataGrid();
            this.panelControl3 = new DevExpress.XtraEditors.PanelControl();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.descriptionTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.typeTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.typeCtrlLabel = new DevExpress.XtraLayout.LayoutControlItem();
            this.descriptionCtrlLabel = new DevExpress.XtraLayout.LayoutControlItem();
            this.seeOkCancelCtrl = new SeeDatabaseControls.SeeOkCancel();
			((System.ComponentModel.ISupportInitialize)(this.panelControl4)).BeginInit();
            this.panelControl4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupControl3)).BeginInit();
            this.groupControl3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.panelControl3)).BeginInit();
            this.panelControl3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.descriptionTextEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.typeTextEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.typeCtrlLabel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.descriptionCtrlLabel)).BeginInit();
            this.SuspendLayout();
            // 
            // panelControl4
            // 
            this.panelControl4.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			resources.ApplyResources(this.panelControl4, "panelControl4");
            this.panelControl4.Controls.Add(this.groupControl3);
            this.panelControl4.Name = "panelControl4";
            // 
            // groupControl3
            // 
			resources.ApplyResources(this.groupControl3, "groupControl3");
            this.groupControl3.Controls.Add(this.seeDataGrid);
            this.groupControl3.Name = "groupControl3";
            // 
            // seeDataGrid
            // 
            resources.ApplyResources(seeDataGrid, "seeDataGrid");
            this.seeDataGrid.Name = "seeDataGrid";
            // 
            // panelControl3
            // 
            this.panelControl3.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			resources.ApplyResources(this.panelControl3, "panelControl3");
            this.panelControl3.Controls.Add(this.groupControl1);
            this.panelControl3.Name = "panelControl3";
            // 
            // groupControl1
            // 
			resources.ApplyResources(this.groupControl1, "groupControl1");
            this.groupControl1.Controls.Add(this.layoutControl1);
            this.groupControl1.Name = "groupControl1";
            // 
            // layoutControl1
            // 
			resources.ApplyResources(this.layoutControl1, "layoutControl1");
            this.layoutControl1.AllowCustomization = false;
            this.layoutControl1.Controls.Add(this.descriptionTextEdit);
            this.layoutControl1.Controls.Add(this.typeTextEdit);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(374, 233, 250, 350);
            this.layoutControl1.Root = this.layoutControlGroup1;
            this.layoutControl1.TabStop = false;
            // 
            // descriptionTextEdit
            // 
			resources.ApplyResources(this.descriptionTextEdit, "descriptionTextEdit");
            this.descriptionTextEdit.Name = "descriptionTextEdit";
            this.descriptionTextEdit.StyleController = this.layoutControl1;
            // 
            // typeTextEdit
            // 
			resources.ApplyResources(this.typeTextEdit, "typeTextEdit");
            this.typeTextEdit.Name = "typeTextEdit";
            this.typeTextEdit.StyleController = this.layoutControl1;
            // 
            // layoutControlGroup1
            // 
            resources.ApplyResources(this.layoutControlGroup1, "layoutControlGroup1");
            this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.typeCtrlLabel,
            this.descriptionCtrlLabel});
            this.layoutControlGroup1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup1.Name = "layoutControlGroup1";
            this.layoutControlGroup1.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup1.Size = new System.Drawing.Size(352, 48);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // typeCtrlLabel
            // 
            this.typeCtrlLabel.Control = this.typeTextEdit;
            resources.ApplyResources(this.typeCtrlLabel, "typeCtrlLabel");
            this.typeCtrlLabel.Location = new System.Drawing.Point(0, 0);
            this.typeCtrlLabel.Name = "typeCtrlLabel";
            this.typeCtrlLabel.Size = new System.Drawing.Size(352, 24);
            this.typeCtrlLabel.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.typeCtrlLabel.TextSize = new System.Drawing.Size(76, 13);
            this.typeCtrlLabel.TextToControlDistance = 10;
            // 
            // descriptionCtrlLabel
            // 
            this.descriptionCtrlLabel.Control = this.descriptionTextEdit;
            resources.ApplyResources(this.descriptionCtrlLabel, "descriptionCtrlLabel");
            this.descriptionCtrlLabel.Location = new System.Drawing.Point(0, 24);
            this.descriptionCtrlLabel.Name = "descriptionCtrlLabel";
            this.descriptionCtrlLabel.Size = new System.Drawing.Size(352, 24);
            this.descriptionCtrlLabel.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.descriptionCtrlLabel.TextSize = new System.Drawing.Size(76, 13);
            this.descriptionCtrlLabel.TextToControlDistance = 10;
            // 
            // seeOkCancelCtrl
            // 
            resources.ApplyResources(this.seeOkCancelCtrl, "seeOkCancelCtrl");
            this.seeOkCancelCtrl.Name = "seeOkCancelCtrl";
            // 
            // SeePinNumbersDialog
            // 
			resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelControl4);
            this.Controls.Add(this.panelControl3);
            this.Controls.Add(this.seeOkCancelCtrl);
            this.Name = "SeePinNumbersDialog";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnClosing);
            this.Load += new System.EventHandler(this.OnLoad);
			((System.ComponentModel.ISupportInitialize)(this.panelControl4)).EndInit();
            this.panelControl4.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupControl3)).EndInit();
            this.groupControl3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.panelControl3)).EndInit();
            this.panelControl3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.descriptionTextEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.typeTextEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.typeCtrlLabel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.descriptionCtrlLabel)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
