namespace SeeDatabaseControls
{
    partial class SeeEquipmentDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SeeEquipmentDialog));
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.goodsgroupComboBox = new DevExpress.XtraEditors.ComboBoxEdit();
            this.supplierComboBox = new DevExpress.XtraEditors.ComboBoxEdit();
            this.descriptionTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.typeTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.typeCtrlLabel = new DevExpress.XtraLayout.LayoutControlItem();
            this.descriptionCtrlLabel = new DevExpress.XtraLayout.LayoutControlItem();
            this.supplierCtrlLabel = new DevExpress.XtraLayout.LayoutControlItem();
            this.goodsGroupCtrlLabel = new DevExpress.XtraLayout.LayoutControlItem();
            this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
            this.seeDataGrid = new SeeDataGrid();
            this.panelControlSettings = new DevExpress.XtraEditors.PanelControl();
            this.mergeCtrl = new DevExpress.XtraEditors.SimpleButton();
            this.deleteCtrl = new DevExpress.XtraEditors.SimpleButton();
            this.addCtrl = new DevExpress.XtraEditors.SimpleButton();
            this.panelControl2 = new DevExpress.XtraEditors.PanelControl();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.seeOkCancelCtrl = new SeeOkCancel();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.goodsgroupComboBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.supplierComboBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.descriptionTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.typeTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.typeCtrlLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.descriptionCtrlLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.supplierCtrlLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.goodsGroupCtrlLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
            this.groupControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlSettings)).BeginInit();
            this.panelControlSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).BeginInit();
            this.panelControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.layoutControl1);
            resources.ApplyResources(this.groupControl1, "groupControl1");
            this.groupControl1.Name = "groupControl1";
            // 
            // layoutControl1
            // 
            this.layoutControl1.AllowCustomization = false;
            this.layoutControl1.Controls.Add(this.goodsgroupComboBox);
            this.layoutControl1.Controls.Add(this.supplierComboBox);
            this.layoutControl1.Controls.Add(this.descriptionTextEdit);
            this.layoutControl1.Controls.Add(this.typeTextEdit);
            resources.ApplyResources(this.layoutControl1, "layoutControl1");
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.Root = this.layoutControlGroup1;
            // 
            // goodsgroupComboBox
            // 
            resources.ApplyResources(this.goodsgroupComboBox, "goodsgroupComboBox");
            this.goodsgroupComboBox.Name = "goodsgroupComboBox";
            this.goodsgroupComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("goodsgroupComboBox.Properties.Buttons"))))});
            this.goodsgroupComboBox.StyleController = this.layoutControl1;
            // 
            // supplierComboBox
            // 
            resources.ApplyResources(this.supplierComboBox, "supplierComboBox");
            this.supplierComboBox.Name = "supplierComboBox";
            this.supplierComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("supplierComboBox.Properties.Buttons"))))});
            this.supplierComboBox.StyleController = this.layoutControl1;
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
            this.descriptionCtrlLabel,
            this.supplierCtrlLabel,
            this.goodsGroupCtrlLabel});
            this.layoutControlGroup1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup1.Name = "layoutControlGroup1";
            this.layoutControlGroup1.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup1.Size = new System.Drawing.Size(352, 96);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // typeCtrlLabel
            // 
            this.typeCtrlLabel.Control = this.typeTextEdit;
            resources.ApplyResources(this.typeCtrlLabel, "typeCtrlLabel");
            this.typeCtrlLabel.Location = new System.Drawing.Point(0, 0);
            this.typeCtrlLabel.Name = "typeCtrlLabel";
            this.typeCtrlLabel.Size = new System.Drawing.Size(352, 24);
            this.typeCtrlLabel.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.AutoSize;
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
            this.descriptionCtrlLabel.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.AutoSize;
            this.descriptionCtrlLabel.TextSize = new System.Drawing.Size(76, 13);
            this.descriptionCtrlLabel.TextToControlDistance = 10;
            // 
            // supplierCtrlLabel
            // 
            this.supplierCtrlLabel.Control = this.supplierComboBox;
            resources.ApplyResources(this.supplierCtrlLabel, "supplierCtrlLabel");
            this.supplierCtrlLabel.Location = new System.Drawing.Point(0, 48);
            this.supplierCtrlLabel.Name = "supplierCtrlLabel";
            this.supplierCtrlLabel.Size = new System.Drawing.Size(352, 24);
            this.supplierCtrlLabel.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.AutoSize;
            this.supplierCtrlLabel.TextSize = new System.Drawing.Size(76, 13);
            this.supplierCtrlLabel.TextToControlDistance = 10;
            // 
            // goodsGroupCtrlLabel
            // 
            this.goodsGroupCtrlLabel.Control = this.goodsgroupComboBox;
            resources.ApplyResources(this.goodsGroupCtrlLabel, "goodsGroupCtrlLabel");
            this.goodsGroupCtrlLabel.Location = new System.Drawing.Point(0, 72);
            this.goodsGroupCtrlLabel.Name = "goodsGroupCtrlLabel";
            this.goodsGroupCtrlLabel.Size = new System.Drawing.Size(352, 24);
            this.goodsGroupCtrlLabel.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.AutoSize;
            this.goodsGroupCtrlLabel.TextSize = new System.Drawing.Size(76, 13);
            this.goodsGroupCtrlLabel.TextToControlDistance = 10;
            // 
            // groupControl2
            // 
            this.groupControl2.Controls.Add(this.seeDataGrid);
            this.groupControl2.Controls.Add(this.panelControlSettings);
            resources.ApplyResources(this.groupControl2, "groupControl2");
            this.groupControl2.Name = "groupControl2";
            // 
            // seeDataGrid
            // 
            resources.ApplyResources(this.seeDataGrid, "seeDataGrid");
            this.seeDataGrid.Name = "seeDataGrid";
            // 
            // panelControlSettings
            // 
            this.panelControlSettings.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControlSettings.Controls.Add(this.mergeCtrl);
            this.panelControlSettings.Controls.Add(this.deleteCtrl);
            this.panelControlSettings.Controls.Add(this.addCtrl);
            resources.ApplyResources(this.panelControlSettings, "panelControlSettings");
            this.panelControlSettings.Name = "panelControlSettings";
            // 
            // mergeCtrl
            // 
            resources.ApplyResources(this.mergeCtrl, "mergeCtrl");
            this.mergeCtrl.Name = "mergeCtrl";
            this.mergeCtrl.Click += new System.EventHandler(this.OnMerge);
            // 
            // deleteCtrl
            // 
            resources.ApplyResources(this.deleteCtrl, "deleteCtrl");
            this.deleteCtrl.Name = "deleteCtrl";
            this.deleteCtrl.Click += new System.EventHandler(this.OnDelete);
            // 
            // addCtrl
            // 
            resources.ApplyResources(this.addCtrl, "addCtrl");
            this.addCtrl.Name = "addCtrl";
            this.addCtrl.Click += new System.EventHandler(this.OnAdd);
            // 
            // panelControl2
            // 
            this.panelControl2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl2.Controls.Add(this.groupControl1);
            resources.ApplyResources(this.panelControl2, "panelControl2");
            this.panelControl2.Name = "panelControl2";
            // 
            // panelControl1
            // 
            this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl1.Controls.Add(this.groupControl2);
            resources.ApplyResources(this.panelControl1, "panelControl1");
            this.panelControl1.Name = "panelControl1";
            // 
            // seeOkCancelCtrl
            // 
            resources.ApplyResources(this.seeOkCancelCtrl, "seeOkCancelCtrl");
            this.seeOkCancelCtrl.Name = "seeOkCancelCtrl";
            // 
            // SeeEquipmentDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelControl1);
            this.Controls.Add(this.panelControl2);
            this.Controls.Add(this.seeOkCancelCtrl);
            this.Name = "SeeEquipmentDialog";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnClosing);
            this.Load += new System.EventHandler(this.OnLoad);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.goodsgroupComboBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.supplierComboBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.descriptionTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.typeTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.typeCtrlLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.descriptionCtrlLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.supplierCtrlLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.goodsGroupCtrlLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
            this.groupControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControlSettings)).EndInit();
            this.panelControlSettings.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).EndInit();
            this.panelControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraEditors.ComboBoxEdit goodsgroupComboBox;
        private DevExpress.XtraEditors.ComboBoxEdit supplierComboBox;
        private DevExpress.XtraEditors.TextEdit descriptionTextEdit;
        private DevExpress.XtraEditors.TextEdit typeTextEdit;
        private DevExpress.XtraLayout.LayoutControlItem typeCtrlLabel;
        private DevExpress.XtraLayout.LayoutControlItem descriptionCtrlLabel;
        private DevExpress.XtraLayout.LayoutControlItem supplierCtrlLabel;
        private DevExpress.XtraLayout.LayoutControlItem goodsGroupCtrlLabel;
        private SeeOkCancel seeOkCancelCtrl;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.GroupControl groupControl2;
        private DevExpress.XtraEditors.PanelControl panelControl2;
        private SeeDataGrid seeDataGrid;
        private DevExpress.XtraEditors.PanelControl panelControlSettings;
        private DevExpress.XtraEditors.SimpleButton addCtrl;
        private DevExpress.XtraEditors.SimpleButton deleteCtrl;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.SimpleButton mergeCtrl;
    }
}
