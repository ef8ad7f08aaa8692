namespace SeeDatabaseControls
{
  partial class SeeEquipmentGrid
  {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private DevExpress.XtraEditors.PanelControl panelControlSettings;
    private DevExpress.XtraGrid.GridControl gridControl;
    private DevExpress.XtraGrid.Views.Grid.GridView gridView;
    private DevExpress.XtraEditors.SimpleButton addCtrl;
    private DevExpress.XtraEditors.SimpleButton copyCtrl;
    private DevExpress.XtraEditors.SimpleButton deleteCtrl;
    private DevExpress.XtraEditors.SimpleButton editCtrl;
    private DevExpress.XtraEditors.SimpleButton exportCtrl;
    private DevExpress.XtraEditors.SimpleButton importCtrl;
    private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
    private SeeTreeList seeTreeList;
    private DevExpress.XtraEditors.PanelControl panelControlSplitter;
    private DevExpress.XtraEditors.PanelControl panelControlFilterText;
    private System.Windows.Forms.Label labelCtrl;
    private DevExpress.XtraEditors.PanelControl panelControlButtons;
    private DevExpress.XtraEditors.SimpleButton searchDbCtrl;
    private DevExpress.XtraEditors.SimpleButton clearDbCtrl;
    private DevExpress.XtraEditors.SimpleButton contactFilterDbCtrl;
    private DevExpress.XtraEditors.PanelControl panelControlEditBox;
    private DevExpress.XtraEditors.TextEdit searchEdit;
    private DevExpress.XtraEditors.PanelControl panelControlSearch;
    private DevExpress.Utils.ImageCollection imageCollection;
    private DevExpress.XtraEditors.SimpleButton catalogCtrl;
    private DevExpress.XtraEditors.SplitContainerControl splitContainerControl2;
    private DevExpress.XtraEditors.GroupControl groupControlCatalogs;
    private DevExpress.XtraEditors.GroupControl groupControlEquipments;
    private DevExpress.XtraEditors.GroupControl groupControlProperties;
    private SeeDataPropertyGrid seeDataPropertyGrid;
    private System.Windows.Forms.PictureBox pictureBox;
    private DevExpress.XtraEditors.PanelControl panelControl2;
    private DevExpress.XtraEditors.SplitContainerControl splitContainerControl3;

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
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SeeEquipmentGrid));
      this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
      this.groupControlCatalogs = new DevExpress.XtraEditors.GroupControl();
      this.seeTreeList = new SeeDatabaseControls.SeeTreeList();
      this.splitContainerControl2 = new DevExpress.XtraEditors.SplitContainerControl();
      this.groupControlEquipments = new DevExpress.XtraEditors.GroupControl();
      this.gridControl = new DevExpress.XtraGrid.GridControl();
      this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
      this.groupControlProperties = new DevExpress.XtraEditors.GroupControl();
      this.splitContainerControl3 = new DevExpress.XtraEditors.SplitContainerControl();
      this.seeDataPropertyGrid = new SeeDatabaseControls.SeeDataPropertyGrid();
      this.panelControl2 = new DevExpress.XtraEditors.PanelControl();
      this.pictureBox = new System.Windows.Forms.PictureBox();
      this.panelControlSettings = new DevExpress.XtraEditors.PanelControl();
      this.catalogCtrl = new DevExpress.XtraEditors.SimpleButton();
      this.exportCtrl = new DevExpress.XtraEditors.SimpleButton();
      this.importCtrl = new DevExpress.XtraEditors.SimpleButton();
      this.deleteCtrl = new DevExpress.XtraEditors.SimpleButton();
      this.editCtrl = new DevExpress.XtraEditors.SimpleButton();
      this.copyCtrl = new DevExpress.XtraEditors.SimpleButton();
      this.addCtrl = new DevExpress.XtraEditors.SimpleButton();
      this.panelControlSplitter = new DevExpress.XtraEditors.PanelControl();
      this.panelControlFilterText = new DevExpress.XtraEditors.PanelControl();
      this.labelCtrl = new System.Windows.Forms.Label();
      this.panelControlButtons = new DevExpress.XtraEditors.PanelControl();
      this.searchDbCtrl = new DevExpress.XtraEditors.SimpleButton();
      this.clearDbCtrl = new DevExpress.XtraEditors.SimpleButton();
      this.contactFilterDbCtrl = new DevExpress.XtraEditors.SimpleButton();
      this.panelControlEditBox = new DevExpress.XtraEditors.PanelControl();
      this.searchEdit = new DevExpress.XtraEditors.TextEdit();
      this.panelControlSearch = new DevExpress.XtraEditors.PanelControl();
      this.imageCollection = new DevExpress.Utils.ImageCollection(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
      this.splitContainerControl1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.groupControlCatalogs)).BeginInit();
      this.groupControlCatalogs.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl2)).BeginInit();
      this.splitContainerControl2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.groupControlEquipments)).BeginInit();
      this.groupControlEquipments.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupControlProperties)).BeginInit();
      this.groupControlProperties.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl3)).BeginInit();
      this.splitContainerControl3.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).BeginInit();
      this.panelControl2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.panelControlSettings)).BeginInit();
      this.panelControlSettings.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.panelControlSplitter)).BeginInit();
      this.panelControlSplitter.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.panelControlFilterText)).BeginInit();
      this.panelControlFilterText.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.panelControlButtons)).BeginInit();
      this.panelControlButtons.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.panelControlEditBox)).BeginInit();
      this.panelControlEditBox.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.searchEdit.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.panelControlSearch)).BeginInit();
      this.panelControlSearch.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.imageCollection)).BeginInit();
      this.SuspendLayout();
      // 
      // splitContainerControl1
      // 
      resources.ApplyResources(this.splitContainerControl1, "splitContainerControl1");
      this.splitContainerControl1.Name = "splitContainerControl1";
      this.splitContainerControl1.Panel1.Controls.Add(this.groupControlCatalogs);
      resources.ApplyResources(this.splitContainerControl1.Panel1, "splitContainerControl1.Panel1");
      this.splitContainerControl1.Panel2.Controls.Add(this.splitContainerControl2);
      resources.ApplyResources(this.splitContainerControl1.Panel2, "splitContainerControl1.Panel2");
      this.splitContainerControl1.SplitterPosition = 220;
      // 
      // groupControlCatalogs
      // 
      this.groupControlCatalogs.Controls.Add(this.seeTreeList);
      resources.ApplyResources(this.groupControlCatalogs, "groupControlCatalogs");
      this.groupControlCatalogs.Name = "groupControlCatalogs";
      // 
      // seeTreeList
      // 
      resources.ApplyResources(this.seeTreeList, "seeTreeList");
      this.seeTreeList.Name = "seeTreeList";
      // 
      // splitContainerControl2
      // 
      resources.ApplyResources(this.splitContainerControl2, "splitContainerControl2");
      this.splitContainerControl2.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
      this.splitContainerControl2.Name = "splitContainerControl2";
      this.splitContainerControl2.Panel1.Controls.Add(this.groupControlEquipments);
      resources.ApplyResources(this.splitContainerControl2.Panel1, "splitContainerControl2.Panel1");
      this.splitContainerControl2.Panel2.Controls.Add(this.groupControlProperties);
      resources.ApplyResources(this.splitContainerControl2.Panel2, "splitContainerControl2.Panel2");
      this.splitContainerControl2.SplitterPosition = 220;
      // 
      // groupControlEquipments
      // 
      this.groupControlEquipments.Controls.Add(this.gridControl);
      resources.ApplyResources(this.groupControlEquipments, "groupControlEquipments");
      this.groupControlEquipments.Name = "groupControlEquipments";
      // 
      // gridControl
      // 
      this.gridControl.Cursor = System.Windows.Forms.Cursors.Default;
      resources.ApplyResources(this.gridControl, "gridControl");
      this.gridControl.MainView = this.gridView;
      this.gridControl.Name = "gridControl";
      this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
      this.gridControl.DoubleClick += new System.EventHandler(this.OnDoubleClick);
      // 
      // gridView
      // 
      this.gridView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
      this.gridView.GridControl = this.gridControl;
      this.gridView.Name = "gridView";
      this.gridView.OptionsView.ShowGroupPanel = false;
      this.gridView.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(this.OnRowStyle);
      this.gridView.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.OnPopupMenuShowing);
      this.gridView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.OnFocuedRowChanged);
      // 
      // groupControlProperties
      // 
      this.groupControlProperties.Controls.Add(this.splitContainerControl3);
      resources.ApplyResources(this.groupControlProperties, "groupControlProperties");
      this.groupControlProperties.Name = "groupControlProperties";
      // 
      // splitContainerControl3
      // 
      resources.ApplyResources(this.splitContainerControl3, "splitContainerControl3");
      this.splitContainerControl3.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
      this.splitContainerControl3.Horizontal = false;
      this.splitContainerControl3.Name = "splitContainerControl3";
      this.splitContainerControl3.Panel1.Controls.Add(this.seeDataPropertyGrid);
      resources.ApplyResources(this.splitContainerControl3.Panel1, "splitContainerControl3.Panel1");
      this.splitContainerControl3.Panel2.Controls.Add(this.panelControl2);
      resources.ApplyResources(this.splitContainerControl3.Panel2, "splitContainerControl3.Panel2");
      this.splitContainerControl3.SplitterPosition = 70;
      // 
      // seeDataPropertyGrid
      // 
      this.seeDataPropertyGrid.DataObject = null;
      resources.ApplyResources(this.seeDataPropertyGrid, "seeDataPropertyGrid");
      this.seeDataPropertyGrid.EnableReadOnlyColor = false;
      this.seeDataPropertyGrid.Name = "seeDataPropertyGrid";
      // 
      // panelControl2
      // 
      this.panelControl2.Controls.Add(this.pictureBox);
      resources.ApplyResources(this.panelControl2, "panelControl2");
      this.panelControl2.Name = "panelControl2";
      // 
      // pictureBox
      // 
      resources.ApplyResources(this.pictureBox, "pictureBox");
      this.pictureBox.Name = "pictureBox";
      this.pictureBox.TabStop = false;
      // 
      // panelControlSettings
      // 
      this.panelControlSettings.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.panelControlSettings.Controls.Add(this.catalogCtrl);
      this.panelControlSettings.Controls.Add(this.exportCtrl);
      this.panelControlSettings.Controls.Add(this.importCtrl);
      this.panelControlSettings.Controls.Add(this.deleteCtrl);
      this.panelControlSettings.Controls.Add(this.editCtrl);
      this.panelControlSettings.Controls.Add(this.copyCtrl);
      this.panelControlSettings.Controls.Add(this.addCtrl);
      resources.ApplyResources(this.panelControlSettings, "panelControlSettings");
      this.panelControlSettings.Name = "panelControlSettings";
      // 
      // catalogCtrl
      // 
      resources.ApplyResources(this.catalogCtrl, "catalogCtrl");
      this.catalogCtrl.Name = "catalogCtrl";
      this.catalogCtrl.Click += new System.EventHandler(this.OnCatalog);
      // 
      // exportCtrl
      // 
      resources.ApplyResources(this.exportCtrl, "exportCtrl");
      this.exportCtrl.Name = "exportCtrl";
      this.exportCtrl.Click += new System.EventHandler(this.OnExport);
      // 
      // importCtrl
      // 
      resources.ApplyResources(this.importCtrl, "importCtrl");
      this.importCtrl.Name = "importCtrl";
      this.importCtrl.Click += new System.EventHandler(this.OnImport);
      // 
      // deleteCtrl
      // 
      resources.ApplyResources(this.deleteCtrl, "deleteCtrl");
      this.deleteCtrl.Name = "deleteCtrl";
      this.deleteCtrl.Click += new System.EventHandler(this.OnDelete);
      // 
      // editCtrl
      // 
      resources.ApplyResources(this.editCtrl, "editCtrl");
      this.editCtrl.Name = "editCtrl";
      this.editCtrl.Click += new System.EventHandler(this.OnEdit);
      // 
      // copyCtrl
      // 
      resources.ApplyResources(this.copyCtrl, "copyCtrl");
      this.copyCtrl.Name = "copyCtrl";
      this.copyCtrl.Click += new System.EventHandler(this.OnCopy);
      // 
      // addCtrl
      // 
      resources.ApplyResources(this.addCtrl, "addCtrl");
      this.addCtrl.Name = "addCtrl";
      this.addCtrl.Click += new System.EventHandler(this.OnAdd);
      // 
      // panelControlSplitter
      // 
      this.panelControlSplitter.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.panelControlSplitter.Controls.Add(this.splitContainerControl1);
      resources.ApplyResources(this.panelControlSplitter, "panelControlSplitter");
      this.panelControlSplitter.Name = "panelControlSplitter";
      // 
      // panelControlFilterText
      // 
      resources.ApplyResources(this.panelControlFilterText, "panelControlFilterText");
      this.panelControlFilterText.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.panelControlFilterText.Controls.Add(this.labelCtrl);
      this.panelControlFilterText.Name = "panelControlFilterText";
      // 
      // labelCtrl
      // 
      resources.ApplyResources(this.labelCtrl, "labelCtrl");
      this.labelCtrl.Name = "labelCtrl";
      // 
      // panelControlButtons
      // 
      resources.ApplyResources(this.panelControlButtons, "panelControlButtons");
      this.panelControlButtons.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.panelControlButtons.Controls.Add(this.searchDbCtrl);
      this.panelControlButtons.Controls.Add(this.clearDbCtrl);
      this.panelControlButtons.Controls.Add(this.contactFilterDbCtrl);
      this.panelControlButtons.Name = "panelControlButtons";
      // 
      // searchDbCtrl
      // 
      resources.ApplyResources(this.searchDbCtrl, "searchDbCtrl");
      this.searchDbCtrl.Image = ((System.Drawing.Image)(resources.GetObject("searchDbCtrl.Image")));
      this.searchDbCtrl.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleRight;
      this.searchDbCtrl.Name = "searchDbCtrl";
      this.searchDbCtrl.Click += new System.EventHandler(this.OnSearchFilter);
      // 
      // clearDbCtrl
      // 
      resources.ApplyResources(this.clearDbCtrl, "clearDbCtrl");
      this.clearDbCtrl.Image = ((System.Drawing.Image)(resources.GetObject("clearDbCtrl.Image")));
      this.clearDbCtrl.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleRight;
      this.clearDbCtrl.Name = "clearDbCtrl";
      this.clearDbCtrl.Click += new System.EventHandler(this.OnClearFilter);
      // 
      // contactFilterDbCtrl
      // 
      resources.ApplyResources(this.contactFilterDbCtrl, "contactFilterDbCtrl");
      this.contactFilterDbCtrl.Image = ((System.Drawing.Image)(resources.GetObject("contactFilterDbCtrl.Image")));
      this.contactFilterDbCtrl.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleRight;
      this.contactFilterDbCtrl.Name = "contactFilterDbCtrl";
      this.contactFilterDbCtrl.Click += new System.EventHandler(this.OnContactFilter);
      // 
      // panelControlEditBox
      // 
      this.panelControlEditBox.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.panelControlEditBox.Controls.Add(this.searchEdit);
      resources.ApplyResources(this.panelControlEditBox, "panelControlEditBox");
      this.panelControlEditBox.Name = "panelControlEditBox";
      // 
      // searchEdit
      // 
      resources.ApplyResources(this.searchEdit, "searchEdit");
      this.searchEdit.Name = "searchEdit";
      this.searchEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnSearchFilterKeyDown);
      // 
      // panelControlSearch
      // 
      this.panelControlSearch.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.panelControlSearch.Controls.Add(this.panelControlEditBox);
      this.panelControlSearch.Controls.Add(this.panelControlButtons);
      this.panelControlSearch.Controls.Add(this.panelControlFilterText);
      resources.ApplyResources(this.panelControlSearch, "panelControlSearch");
      this.panelControlSearch.Name = "panelControlSearch";
      // 
      // imageCollection
      // 
      this.imageCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection.ImageStream")));
      this.imageCollection.InsertGalleryImage("customizemergefield_16x16.png", "grayscaleimages/other/customizemergefield_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("grayscaleimages/other/customizemergefield_16x16.png"), 0);
      this.imageCollection.Images.SetKeyName(0, "customizemergefield_16x16.png");
      this.imageCollection.InsertGalleryImage("refresh_16x16.png", "grayscaleimages/actions/refresh_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("grayscaleimages/actions/refresh_16x16.png"), 1);
      this.imageCollection.Images.SetKeyName(1, "refresh_16x16.png");
      this.imageCollection.InsertGalleryImage("sortasc_16x16.png", "grayscaleimages/data/sortasc_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("grayscaleimages/data/sortasc_16x16.png"), 2);
      this.imageCollection.Images.SetKeyName(2, "sortasc_16x16.png");
      // 
      // SeeEquipmentGrid
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.panelControlSplitter);
      this.Controls.Add(this.panelControlSettings);
      this.Controls.Add(this.panelControlSearch);
      this.Name = "SeeEquipmentGrid";
      ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
      this.splitContainerControl1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.groupControlCatalogs)).EndInit();
      this.groupControlCatalogs.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl2)).EndInit();
      this.splitContainerControl2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.groupControlEquipments)).EndInit();
      this.groupControlEquipments.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupControlProperties)).EndInit();
      this.groupControlProperties.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl3)).EndInit();
      this.splitContainerControl3.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).EndInit();
      this.panelControl2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.panelControlSettings)).EndInit();
      this.panelControlSettings.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.panelControlSplitter)).EndInit();
      this.panelControlSplitter.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.panelControlFilterText)).EndInit();
      this.panelControlFilterText.ResumeLayout(false);
      this.panelControlFilterText.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.panelControlButtons)).EndInit();
      this.panelControlButtons.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.panelControlEditBox)).EndInit();
      this.panelControlEditBox.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.searchEdit.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.panelControlSearch)).EndInit();
      this.panelControlSearch.ResumeLayout(false);
      this.panelControlSearch.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.imageCollection)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion
  }

}
