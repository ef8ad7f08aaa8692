namespace SeeSymbolSelector
{
  partial class SeeComparePagesDialog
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SeeComparePagesDialog));
      this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
      this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
      this.seeXCtrl1 = new SeeXControl.SeeXCtrl();
      this.groupControl3 = new DevExpress.XtraEditors.GroupControl();
      this.seeXCtrl2 = new SeeXControl.SeeXCtrl();
      this.splitContainerControl2 = new DevExpress.XtraEditors.SplitContainerControl();
      this.groupControlRemark = new DevExpress.XtraEditors.GroupControl();
      this.btnDeleteRemark = new DevExpress.XtraEditors.SimpleButton();
      this.btnAddRemark = new DevExpress.XtraEditors.SimpleButton();
      this.gridRemarks = new DevExpress.XtraGrid.GridControl();
      this.gridViewRemarks = new DevExpress.XtraGrid.Views.Grid.GridView();
      this.columnRegion = new DevExpress.XtraGrid.Columns.GridColumn();
      this.repositoryItemButtonRegion = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
      this.columnColor = new DevExpress.XtraGrid.Columns.GridColumn();
      this.repositoryItemColorRemark = new DevExpress.XtraEditors.Repository.RepositoryItemColorPickEdit();
      this.columnRemark = new DevExpress.XtraGrid.Columns.GridColumn();
      this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
      this.settingsCtrl = new DevExpress.XtraEditors.SimpleButton();
      this.closeCtrl = new DevExpress.XtraEditors.SimpleButton();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
      this.splitContainerControl1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
      this.groupControl2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.groupControl3)).BeginInit();
      this.groupControl3.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl2)).BeginInit();
      this.splitContainerControl2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.groupControlRemark)).BeginInit();
      this.groupControlRemark.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.gridRemarks)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridViewRemarks)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonRegion)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorRemark)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
      this.panelControl1.SuspendLayout();
      this.SuspendLayout();
      // 
      // splitContainerControl1
      // 
      resources.ApplyResources(this.splitContainerControl1, "splitContainerControl1");
      this.splitContainerControl1.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.None;
      this.splitContainerControl1.Name = "splitContainerControl1";
      // 
      // splitContainerControl1.Panel1
      // 
      this.splitContainerControl1.Panel1.Controls.Add(this.groupControl2);
      resources.ApplyResources(this.splitContainerControl1.Panel1, "splitContainerControl1.Panel1");
      // 
      // splitContainerControl1.Panel2
      // 
      this.splitContainerControl1.Panel2.Controls.Add(this.groupControl3);
      resources.ApplyResources(this.splitContainerControl1.Panel2, "splitContainerControl1.Panel2");
      this.splitContainerControl1.SplitterPosition = 440;
      // 
      // groupControl2
      // 
      this.groupControl2.Controls.Add(this.seeXCtrl1);
      resources.ApplyResources(this.groupControl2, "groupControl2");
      this.groupControl2.Name = "groupControl2";
      // 
      // seeXCtrl1
      // 
      resources.ApplyResources(this.seeXCtrl1, "seeXCtrl1");
      this.seeXCtrl1.Name = "seeXCtrl1";
      // 
      // groupControl3
      // 
      this.groupControl3.Controls.Add(this.seeXCtrl2);
      resources.ApplyResources(this.groupControl3, "groupControl3");
      this.groupControl3.Name = "groupControl3";
      // 
      // seeXCtrl2
      // 
      resources.ApplyResources(this.seeXCtrl2, "seeXCtrl2");
      this.seeXCtrl2.Name = "seeXCtrl2";
      // 
      // splitContainerControl2
      // 
      resources.ApplyResources(this.splitContainerControl2, "splitContainerControl2");
      this.splitContainerControl2.Horizontal = false;
      this.splitContainerControl2.Name = "splitContainerControl2";
      // 
      // splitContainerControl2.Panel1
      // 
      this.splitContainerControl2.Panel1.Controls.Add(this.groupControlRemark);
      resources.ApplyResources(this.splitContainerControl2.Panel1, "splitContainerControl2.Panel1");
      // 
      // splitContainerControl2.Panel2
      // 
      this.splitContainerControl2.Panel2.Controls.Add(this.splitContainerControl1);
      resources.ApplyResources(this.splitContainerControl2.Panel2, "splitContainerControl2.Panel2");
      this.splitContainerControl2.SplitterPosition = 126;
      // 
      // groupControlRemark
      // 
      this.groupControlRemark.Controls.Add(this.btnDeleteRemark);
      this.groupControlRemark.Controls.Add(this.btnAddRemark);
      this.groupControlRemark.Controls.Add(this.gridRemarks);
      resources.ApplyResources(this.groupControlRemark, "groupControlRemark");
      this.groupControlRemark.Name = "groupControlRemark";
      // 
      // btnDeleteRemark
      // 
      resources.ApplyResources(this.btnDeleteRemark, "btnDeleteRemark");
      this.btnDeleteRemark.Name = "btnDeleteRemark";
      this.btnDeleteRemark.Click += new System.EventHandler(this.btnDeleteRemark_Click);
      // 
      // btnAddRemark
      // 
      resources.ApplyResources(this.btnAddRemark, "btnAddRemark");
      this.btnAddRemark.Name = "btnAddRemark";
      this.btnAddRemark.Click += new System.EventHandler(this.btnAddRemark_Click);
      // 
      // gridRemarks
      // 
      resources.ApplyResources(this.gridRemarks, "gridRemarks");
      this.gridRemarks.MainView = this.gridViewRemarks;
      this.gridRemarks.Name = "gridRemarks";
      this.gridRemarks.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
      this.repositoryItemColorRemark,
      this.repositoryItemButtonRegion});
      this.gridRemarks.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
      this.gridViewRemarks});
      // 
      // gridViewRemarks
      // 
      this.gridViewRemarks.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
      this.columnRegion,
      this.columnColor,
      this.columnRemark});
      this.gridViewRemarks.GridControl = this.gridRemarks;
      this.gridViewRemarks.Name = "gridViewRemarks";
      this.gridViewRemarks.OptionsDetail.EnableMasterViewMode = false;
      this.gridViewRemarks.OptionsDetail.ShowDetailTabs = false;
      this.gridViewRemarks.OptionsFilter.AllowColumnMRUFilterList = false;
      this.gridViewRemarks.OptionsFilter.AllowFilterEditor = false;
      this.gridViewRemarks.OptionsFilter.AllowFilterIncrementalSearch = false;
      this.gridViewRemarks.OptionsFilter.AllowMRUFilterList = false;
      this.gridViewRemarks.OptionsMenu.EnableColumnMenu = false;
      this.gridViewRemarks.OptionsMenu.EnableFooterMenu = false;
      this.gridViewRemarks.OptionsMenu.EnableGroupPanelMenu = false;
      this.gridViewRemarks.OptionsMenu.ShowAutoFilterRowItem = false;
      this.gridViewRemarks.OptionsMenu.ShowGroupSortSummaryItems = false;
      this.gridViewRemarks.OptionsView.ShowGroupPanel = false;
      this.gridViewRemarks.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gridViewRemarks_ShowingEditor);
      this.gridViewRemarks.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridViewRemarks_FocusedRowChanged);
      this.gridViewRemarks.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.gridViewRemarks_CustomUnboundColumnData);
      // 
      // columnRegion
      // 
      resources.ApplyResources(this.columnRegion, "columnRegion");
      this.columnRegion.ColumnEdit = this.repositoryItemButtonRegion;
      this.columnRegion.FieldName = "columnRegion";
      this.columnRegion.Name = "columnRegion";
      this.columnRegion.OptionsColumn.AllowIncrementalSearch = false;
      this.columnRegion.OptionsColumn.AllowMove = false;
      this.columnRegion.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
      this.columnRegion.OptionsFilter.AllowAutoFilter = false;
      this.columnRegion.OptionsFilter.AllowFilter = false;
      this.columnRegion.UnboundType = DevExpress.Data.UnboundColumnType.String;
      // 
      // repositoryItemButtonRegion
      // 
      resources.ApplyResources(this.repositoryItemButtonRegion, "repositoryItemButtonRegion");
      this.repositoryItemButtonRegion.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
      new DevExpress.XtraEditors.Controls.EditorButton()});
      this.repositoryItemButtonRegion.Name = "repositoryItemButtonRegion";
      this.repositoryItemButtonRegion.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
      this.repositoryItemButtonRegion.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.repositoryItemButtonRegion_ButtonClick);
      // 
      // columnColor
      // 
      resources.ApplyResources(this.columnColor, "columnColor");
      this.columnColor.ColumnEdit = this.repositoryItemColorRemark;
      this.columnColor.FieldName = "RegionColor";
      this.columnColor.Name = "columnColor";
      this.columnColor.OptionsColumn.AllowIncrementalSearch = false;
      this.columnColor.OptionsColumn.AllowMove = false;
      this.columnColor.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
      this.columnColor.OptionsFilter.AllowAutoFilter = false;
      this.columnColor.OptionsFilter.AllowFilter = false;
      // 
      // repositoryItemColorRemark
      // 
      resources.ApplyResources(this.repositoryItemColorRemark, "repositoryItemColorRemark");
      this.repositoryItemColorRemark.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
      new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemColorRemark.Buttons"))))});
      this.repositoryItemColorRemark.Name = "repositoryItemColorRemark";
      this.repositoryItemColorRemark.ColorChanged += new System.EventHandler(this.repositoryItemColorRemark_ColorChanged);
      // 
      // columnRemark
      // 
      resources.ApplyResources(this.columnRemark, "columnRemark");
      this.columnRemark.FieldName = "Text";
      this.columnRemark.Name = "columnRemark";
      this.columnRemark.OptionsColumn.AllowIncrementalSearch = false;
      this.columnRemark.OptionsColumn.AllowMove = false;
      this.columnRemark.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
      this.columnRemark.OptionsFilter.AllowAutoFilter = false;
      this.columnRemark.OptionsFilter.AllowFilter = false;
      // 
      // panelControl1
      // 
      this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.panelControl1.Controls.Add(this.settingsCtrl);
      this.panelControl1.Controls.Add(this.closeCtrl);
      resources.ApplyResources(this.panelControl1, "panelControl1");
      this.panelControl1.Name = "panelControl1";
      // 
      // settingsCtrl
      // 
      resources.ApplyResources(this.settingsCtrl, "settingsCtrl");
      this.settingsCtrl.Name = "settingsCtrl";
      this.settingsCtrl.Click += new System.EventHandler(this.OnSettings);
      // 
      // closeCtrl
      // 
      resources.ApplyResources(this.closeCtrl, "closeCtrl");
      this.closeCtrl.Name = "closeCtrl";
      this.closeCtrl.Click += new System.EventHandler(this.OnClose);
      // 
      // SeeComparePagesDialog
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.splitContainerControl2);
      this.Controls.Add(this.panelControl1);
      this.Name = "SeeComparePagesDialog";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnClosing);
      this.Load += new System.EventHandler(this.OnLoad);
      ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
      this.splitContainerControl1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
      this.groupControl2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.groupControl3)).EndInit();
      this.groupControl3.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl2)).EndInit();
      this.splitContainerControl2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.groupControlRemark)).EndInit();
      this.groupControlRemark.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.gridRemarks)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridViewRemarks)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonRegion)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorRemark)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
      this.panelControl1.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion
    private DevExpress.XtraEditors.PanelControl panelControl1;
    private DevExpress.XtraEditors.SimpleButton closeCtrl;
    private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
    private SeeXControl.SeeXCtrl seeXCtrl1;
    private SeeXControl.SeeXCtrl seeXCtrl2;
    private DevExpress.XtraEditors.SimpleButton settingsCtrl;
    private DevExpress.XtraEditors.GroupControl groupControl2;
    private DevExpress.XtraEditors.GroupControl groupControl3;
    private DevExpress.XtraEditors.SplitContainerControl splitContainerControl2;
    private DevExpress.XtraEditors.GroupControl groupControlRemark;
    private DevExpress.XtraGrid.GridControl gridRemarks;
    private DevExpress.XtraGrid.Views.Grid.GridView gridViewRemarks;
    private DevExpress.XtraGrid.Columns.GridColumn columnRegion;
    private DevExpress.XtraGrid.Columns.GridColumn columnColor;
    private DevExpress.XtraEditors.Repository.RepositoryItemColorPickEdit repositoryItemColorRemark;
    private DevExpress.XtraGrid.Columns.GridColumn columnRemark;
    private DevExpress.XtraEditors.SimpleButton btnDeleteRemark;
    private DevExpress.XtraEditors.SimpleButton btnAddRemark;
    private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonRegion;
  }
}
