namespace SeeDatabaseControls
{
    partial class SeeEquipmentBrowser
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SeeEquipmentBrowser));
            this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.seeEquipmentGrid = new SeeDatabaseControls.SeeEquipmentGrid();
            this.seeEditListBox = new SeeDatabaseControls.SeeEditListBox();
            this.seeOkCancelCtrl = new SeeDatabaseControls.SeeOkCancel();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
            this.splitContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
            this.groupControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainerControl1
            // 
            resources.ApplyResources(this.splitContainerControl1, "splitContainerControl1");
            this.splitContainerControl1.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
            this.splitContainerControl1.Name = "splitContainerControl1";
            this.splitContainerControl1.Panel1.Controls.Add(this.groupControl1);
            this.splitContainerControl1.Panel2.Controls.Add(this.groupControl2);
            this.splitContainerControl1.SplitterPosition = 215;
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.seeEquipmentGrid);
            resources.ApplyResources(this.groupControl1, "groupControl1");
            this.groupControl1.Name = "groupControl1";
            // 
            // groupControl2
            // 
            this.groupControl2.Controls.Add(this.seeEditListBox);
            resources.ApplyResources(this.groupControl2, "groupControl2");
            this.groupControl2.Name = "groupControl2";
            // 
            // panelControl1
            // 
            this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl1.Controls.Add(this.splitContainerControl1);
            resources.ApplyResources(this.panelControl1, "panelControl1");
            this.panelControl1.Name = "panelControl1";
            // 
            // seeEquipmentGrid
            // 
            this.seeEquipmentGrid.CommonPath = "";
            this.seeEquipmentGrid.ContactFilter = false;
            this.seeEquipmentGrid.ContactFilterModuleId = 0;
            this.seeEquipmentGrid.DbPath = "";
            this.seeEquipmentGrid.DbTypes = "";
            resources.ApplyResources(this.seeEquipmentGrid, "seeEquipmentGrid");
            this.seeEquipmentGrid.EnableAnalyseReport = true;
            this.seeEquipmentGrid.EnableDateFilter = false;
            this.seeEquipmentGrid.EnableOverwriteEntries = true;
            this.seeEquipmentGrid.EnableOverwritePropertiesWarning = true;
            this.seeEquipmentGrid.IsSymbolsDownloaded = false;
            this.seeEquipmentGrid.LanguageId = 2057;
            this.seeEquipmentGrid.MapOfContactFilters = ((System.Collections.Generic.Dictionary<string, string>)(resources.GetObject("seeEquipmentGrid.MapOfContactFilters")));
            this.seeEquipmentGrid.Name = "seeEquipmentGrid";
            this.seeEquipmentGrid.Password = "";
            this.seeEquipmentGrid.ReadOnly = true;
            this.seeEquipmentGrid.SeeTypeDbQueries = null;
            this.seeEquipmentGrid.SerialNumber = "";
            this.seeEquipmentGrid.SymbolPath = "";
            this.seeEquipmentGrid.SystemPath = "";
            // 
            // seeEditListBox
            // 
            resources.ApplyResources(this.seeEditListBox, "seeEditListBox");
            this.seeEditListBox.Name = "seeEditListBox";
            // 
            // seeOkCancelCtrl
            // 
            resources.ApplyResources(this.seeOkCancelCtrl, "seeOkCancelCtrl");
            this.seeOkCancelCtrl.Name = "seeOkCancelCtrl";
            // 
            // SeeEquipmentBrowser
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelControl1);
            this.Controls.Add(this.seeOkCancelCtrl);
            this.Name = "SeeEquipmentBrowser";
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
            this.splitContainerControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
            this.groupControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private SeeEquipmentGrid seeEquipmentGrid;
        private DevExpress.XtraEditors.GroupControl groupControl2;
        private SeeEditListBox seeEditListBox;
        private SeeOkCancel seeOkCancelCtrl;
        private DevExpress.XtraEditors.PanelControl panelControl1;
    }
}
