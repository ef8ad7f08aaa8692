namespace SeeDatabaseControls
{
  partial class SeeEquipmentEditor
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SeeEquipmentEditor));
      this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
      this.seeEquipmentGrid = new SeeDatabaseControls.SeeEquipmentGrid();
      this.seeOkCancelCtrl = new SeeDatabaseControls.SeeOkCancel();
      this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
      ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
      this.groupControl1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
      this.panelControl1.SuspendLayout();
      this.SuspendLayout();
      // 
      // groupControl1
      // 
      this.groupControl1.Controls.Add(this.seeEquipmentGrid);
      resources.ApplyResources(this.groupControl1, "groupControl1");
      this.groupControl1.Name = "groupControl1";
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
      // seeOkCancelCtrl
      // 
      resources.ApplyResources(this.seeOkCancelCtrl, "seeOkCancelCtrl");
      this.seeOkCancelCtrl.Name = "seeOkCancelCtrl";
      // 
      // panelControl1
      // 
      this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.panelControl1.Controls.Add(this.groupControl1);
      resources.ApplyResources(this.panelControl1, "panelControl1");
      this.panelControl1.Name = "panelControl1";
      // 
      // SeeEquipmentEditor
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.panelControl1);
      this.Controls.Add(this.seeOkCancelCtrl);
      this.Name = "SeeEquipmentEditor";
      ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
      this.groupControl1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
      this.panelControl1.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    private DevExpress.XtraEditors.GroupControl groupControl1;
    private SeeEquipmentGrid seeEquipmentGrid;
    private SeeOkCancel seeOkCancelCtrl;
    private DevExpress.XtraEditors.PanelControl panelControl1;
  }
}
