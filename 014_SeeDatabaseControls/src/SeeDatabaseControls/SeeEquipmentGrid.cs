/*
 * Hosts an equipment type browser and editor: a catalog tree on the left, a grid of equipment rows
 * in the middle, and a property grid with an optional manufacturer logo on the right. The host
 * sets the path, credential and filter properties, calls Initialize once to build the query
 * object, fill the grid and tree and restore saved settings, and calls UnInitialize to persist
 * splitter positions, registry flags and the grid layout. Tree selection, the search box and the
 * contact filter dialog each write the shared filter fields (dbTypes, dbManufacturer,
 * dbGoodsgroup, dbDescription, dbFilter), which UpdateDatabaseGrid passes to the query object on
 * every refresh. Add, copy, edit, delete, import, export and web catalog actions go through modal
 * dialogs, write through seeTypeDbQueries, and then reload either the grid or the tree. Favorites
 * are equipment ids kept in an XML file under CommonPath and shown as an extra tree node.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Data;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using Microsoft.Win32;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTreeList.Menu;
using DevExpress.XtraTreeList.Nodes;

namespace SeeDatabaseControls
{
  public partial class SeeEquipmentGrid : DevExpress.XtraEditors.XtraUserControl
  {
    /// <summary>
    /// Builds the designer controls and routes property grid editor clicks to OnPropertyEditor. The
    /// database is not touched here; the grid stays empty until the host has set the paths and
    /// called Initialize.
    /// </summary>
    public SeeEquipmentGrid()
    {
      InitializeComponent();

      // OnPropertyEditor opens hyperlink properties. It is subscribed here rather than in
      // Initialize, so it is active even before a database is loaded.
      this.seeDataPropertyGrid.OnPropertyEditor += new SeeDataPropertyGrid.OnPropertyEditorEventHandler(OnPropertyEditor);
    }
    
    // See events
    public delegate void OnGridDoubleClickHandler(String s);
    /// <summary>
    /// Raised by OnDoubleClick with the trimmed id of the focused row. It fires before the edit
    /// dialog opens in editor mode and is skipped when the focused row has no id.
    /// </summary>
    public event OnGridDoubleClickHandler OnGridDoubleClick;

    // See properties
    private String dbPath = "";
    /// <summary>
    /// Read only by Initialize, and only when it has to create the query object itself. Changing it
    /// after Initialize has no effect on an existing seeTypeDbQueries.
    /// </summary>
    public String DbPath { get { return dbPath; } set { dbPath = value; } }
    private String systemPath = "";
    /// <summary>
    /// Base folder searched by OnCatalog for a UI culture subfolder that holds MapFields.xml. It is
    /// also passed to the equipment dialogs.
    /// </summary>
    public String SystemPath { get { return systemPath; } set { systemPath = value; } }
    private String commonPath = "";
    /// <summary>
    /// Joined to file names by plain concatenation, so it must end with a directory separator. For
    /// example, "C:\\Data\\" gives "C:\\Data\\Favorites.xml" and
    /// "C:\\Data\\_SeeEquipmentGridEditor.xmlg". Without the trailing separator the files land
    /// beside the folder instead of inside it.
    /// </summary>
    public String CommonPath { get { return commonPath; } set { commonPath = value; } }
    private String symbolPath = "";
    /// <summary>
    /// Also concatenated directly. OnImport looks for TypeDatabaseUpdate.enc here, OnCatalog writes
    /// the downloaded symbol file here, and UpdatePropertyGrid looks for logos in the Logos
    /// subfolder.
    /// </summary>
    public String SymbolPath { get { return symbolPath; } set { symbolPath = value; } }
    private String serialNumber = "";
    /// <summary>
    /// Passed with Password to the web catalog download. When it is empty, OnCatalog replaces both
    /// fields with fixed defaults before the call.
    /// </summary>
    public String SerialNumber { get { return serialNumber; } set { serialNumber = value; } }
    private String password = "";
    public String Password { get { return password; } set { password = value; } }
    private int languageId = 2057;
    /// <summary>
    /// Forwarded unchanged to the web catalog download call.
    /// </summary>
    public int LanguageId { get { return languageId; } set { languageId = value; } }
    private bool readOnly = true;
    /// <summary>
    /// Defaults to true, so the control starts as a browser. Initialize hides the edit, import,
    /// export and catalog buttons, and the splitter and layout settings are stored under the
    /// "Browser" names instead of the "Editor" names.
    /// </summary>
    public bool ReadOnly { get { return readOnly; } set { readOnly = value; } }

    private bool contactFilter = false;
    /// <summary>
    /// Decides whether the contact filter button is shown, both in Initialize and RefreshFilters.
    /// While it is true, LoadTreeNodeControl does not jump to the favorites node. ClearFilters
    /// resets it to false.
    /// </summary>
    public bool ContactFilter { get { return contactFilter; } set { contactFilter = value; } }

    private int contactFilterModuleId = 0;
    /// <summary>
    /// Copied into the query object only while a contact filter is being applied in
    /// OnContactFilter. ClearFilters resets it to 0.
    /// </summary>
    public int ContactFilterModuleId { get { return contactFilterModuleId; } set { contactFilterModuleId = value; } }

    private Dictionary<String, String> mapOfContactFilters = new Dictionary<String, String>();
    /// <summary>
    /// Holds the values last entered in the contact filter dialog, so the dialog opens prefilled
    /// next time. The setter replaces the whole dictionary instance.
    /// </summary>
    public Dictionary<String, String> MapOfContactFilters { get { return mapOfContactFilters; } set { mapOfContactFilters = value; } }

    private Dictionary<String, String> mapOfChannelModules = new Dictionary<String, String>();
    /// <summary>
    /// Has no setter. Callers fill this instance, which is handed as is to every equipment dialog
    /// and emptied by ClearFilters.
    /// </summary>
    public Dictionary<String, String> MapOfChannelModules { get { return mapOfChannelModules; } }

    private List<SeeComponentId> listOfComponentIds = new List<SeeComponentId>();
    /// <summary>
    /// The same list instance is passed to the add, copy and edit dialogs.
    /// </summary>
    public List<SeeComponentId> ListOfComponentIds { get { return listOfComponentIds; } }

    /// <summary>
    /// Maps an equipment id to a flag. OnImportFavorites fills the flag from GetDbTypeAdded, and
    /// OnMenuAddFavorite stores true. Only ids flagged true count toward the Favorites node and its
    /// filter, but OnExportFavorites writes every key.
    /// </summary>
    private Dictionary<String, bool> mapOfFavorites = new Dictionary<String, bool>();
    private String dbTypes = "";
    /// <summary>
    /// Holds a semicolon-separated list of equipment ids for the grid query. For example, favorites
    /// "A" and "B" give "A;B". When it is empty, RefreshFilters collapses the tree instead of
    /// re-querying, and LoadTreeNodeControl may auto-select favorites.
    /// </summary>
    public String DbTypes { get { return dbTypes; } set { dbTypes = value; } }
    private String dbManufacturer = "";
    private String dbGoodsgroup = "";
    private String dbDescription = "";
    /// <summary>
    /// Built by OnSearchFilter from the search box as semicolon-joined patterns wrapped in percent
    /// signs. It is passed first to GetDbDataSetOfTypesByShowInGrid.
    /// </summary>
    private String dbFilter = "";
    private bool enableFavorites = true;
    private bool enableManufaturerLogos = true;
    /// <summary>
    /// A bare file name that is always prefixed with commonPath when read or written.
    /// </summary>
    private String favoritesFile = "Favorites.xml";

    // Settings Dialog
    private bool enableAnalyseReport = true;
    /// <summary>
    /// This flag and the two below are loaded from the registry in Initialize and saved back in
    /// UnInitialize. Values set on these properties before Initialize are overwritten by the stored
    /// values, with "True" used when nothing is stored.
    /// </summary>
    public bool EnableAnalyseReport { get { return enableAnalyseReport; } set { enableAnalyseReport = value; } }
    /// <summary>
    /// When false, OnEditTypeDialog answers -2 without asking the user.
    /// </summary>
    private bool enableOverwriteEntries = true;
    public bool EnableOverwriteEntries { get { return enableOverwriteEntries; } set { enableOverwriteEntries = value; } }
    /// <summary>
    /// When false, OnEditTypeDialog answers 2 without showing the conflict dialog.
    /// </summary>
    private bool enableOverwritePropertiesWarning = true;
    public bool EnableOverwritePropertiesWarning { get { return enableOverwritePropertiesWarning; } set { enableOverwritePropertiesWarning = value; } }

    private SeeTypeDbUtilities.SeeTypeDbQueries seeTypeDbQueries = null;
    /// <summary>
    /// May be supplied by the host before Initialize. In that case Initialize does not register
    /// categories and does not subscribe OnEditTypeDialog, so that setup is left to the caller.
    /// </summary>
    public SeeTypeDbUtilities.SeeTypeDbQueries SeeTypeDbQueries { get { return seeTypeDbQueries; } set { seeTypeDbQueries = value; } }

    /// <summary>
    /// False builds the tree as manufacturers with goods groups below them; true builds goods
    /// groups with manufacturers below them. OnMenuToggle flips it and rebuilds the tree.
    /// </summary>
    private bool treeListMode = false;
    /// <summary>
    /// These values are stored in each tree node's Tag and also used as image indices in
    /// AppendNode. The two root nodes instead carry Tag -1 (manufacturer root) and -2 (goods group
    /// root), which LoadMasterTreeNodes uses to pick the branch to load.
    /// </summary>
    public enum TreeNodeIds { Manufacturer = 0, Goodsgroup = 1, Favorites = 2, Equipment = 3 };

    /// <summary>
    /// One subkey under the current user holds both the web catalog connection values and the four
    /// settings flags.
    /// </summary>
    private const string seeWebCatalogRegPath = "SOFTWARE\\ZENSADEX-ELRABEX\\SeeWebCatalog\\2";
    private const string seeWebCatalogRegKeyDbUrlPath = "DBURL";
    private const string seeWebCatalogRegKeyDbUrlPort = "DBURLPort";
    private const string seeWebCatalogRegKeyDbUrlType = "Connection Type";
    private const string seeWebCatalogRegKeyDbProxy = "Proxy";

    private bool enableDateFilter = false;
    /// <summary>
    /// When true, import and export first show a date range dialog. It is persisted in the
    /// registry, with "False" as the default.
    /// </summary>
    public bool EnableDateFilter { get { return enableDateFilter; } set { enableDateFilter = value; } }
    private bool isSymbolsDownloaded = false;
    /// <summary>
    /// Set to true by OnCatalog when the symbol file exists after a download. The control itself
    /// never clears it, so callers reset it through the setter.
    /// </summary>
    public bool IsSymbolsDownloaded { get { return isSymbolsDownloaded; } set { isSymbolsDownloaded = value; } }

    /// <summary>
    /// The steps run in a fixed order. The query object must exist before UpdateDatabaseGrid
    /// queries it, the grid must have its columns before a saved layout is applied, and the
    /// registry flags must be loaded before the tree load can trigger a favorites selection. Each
    /// call subscribes the tree handlers again, so the method is meant to run once per control.
    /// </summary>
    public void Initialize()
    {
      // Copies machine-wide web catalog settings to the user key when the user has none, before
      // anything reads them.
      InitializeSeeWebCatalogRegistry();

      seeTreeList.OnSelectNode += new SeeTreeList.OnSelectEventHandler(OnSelectNode);
      seeTreeList.OnExpandNode += new SeeTreeList.OnExpandEventHandler(OnExpandNode);
      seeTreeList.OnContextMenuNode += new SeeTreeList.OnContextMenuEventHandler(OnContextMenuNode);

      if (this.seeTypeDbQueries == null)
      {
        // Only created when the host has not supplied one. The category keys map to localized
        // names that UpdatePropertyGrid later reads through GetCategory as each property's mask
        // text.
        this.seeTypeDbQueries = new SeeTypeDbUtilities.SeeTypeDbQueries(this.dbPath);

        seeTypeDbQueries.SetCategory("0", SeeDatabaseControls.Properties.Resources.CategoryGeneral.ToString());
        seeTypeDbQueries.SetCategory("2", SeeDatabaseControls.Properties.Resources.CategoryLogical.ToString());
        seeTypeDbQueries.SetCategory("3", SeeDatabaseControls.Properties.Resources.CategoryCableCore.ToString());
        seeTypeDbQueries.SetCategory("4", SeeDatabaseControls.Properties.Resources.CategoryPinNumber.ToString());
        seeTypeDbQueries.SetCategory("5", SeeDatabaseControls.Properties.Resources.CategorySubType.ToString());
        seeTypeDbQueries.SetCategory("6", SeeDatabaseControls.Properties.Resources.CategoryChannel.ToString());
        seeTypeDbQueries.SetCategory("1", SeeDatabaseControls.Properties.Resources.CategoryPhysical.ToString());
        seeTypeDbQueries.SetCategory("7", SeeDatabaseControls.Properties.Resources.CategoryMiscellaneous.ToString());

        // Lets the query object ask this control how to resolve conflicts when an import or edit
        // would overwrite stored values. The integer answers are produced in OnEditTypeDialog.
        seeTypeDbQueries.OnEditTypeDialog += new SeeTypeDbUtilities.SeeTypeDbQueries.OnEditTypeEventHandler(OnEditTypeDialog);
      }

      // In browser mode every editing and import/export button is hidden, together with the whole
      // panel that contains them.
      if (this.readOnly)
      {
        this.addCtrl.Hide();
        this.copyCtrl.Hide();
        this.editCtrl.Hide();
        this.deleteCtrl.Hide();
        this.importCtrl.Hide();
        this.exportCtrl.Hide();
        this.catalogCtrl.Hide();
        this.panelControlSettings.Hide();
      }

      // This variant drops export and the web catalog, and relabels import as an update. OnImport
      // then reads an encoded update file instead of showing a file dialog.
      if (SeeGlobalSettings.ZallanexVersion)
      {
        this.exportCtrl.Hide();
        this.catalogCtrl.Hide();
        this.importCtrl.Text = SeeDatabaseControls.Properties.Resources.EquipmentUpdate;
      }

      // The contact filter button only appears when the host enabled contact filtering before
      // Initialize; RefreshFilters re-evaluates it later.
      if (!this.contactFilter)
      {
        this.contactFilterDbCtrl.Hide();
      }

      // The built-in find panel is disabled because searching goes through searchEdit and a
      // database re-query. MultiSelect lets OnDelete remove several selected rows at once.
      this.gridView.FocusRectStyle = DrawFocusRectStyle.None;
      this.gridView.OptionsView.ShowFooter = false;
      this.gridView.OptionsView.ColumnAutoWidth = true;
      this.gridView.OptionsFind.AlwaysVisible = false;
      this.gridView.OptionsFind.AllowFindPanel = false;
      this.gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
      this.gridView.OptionsCustomization.AllowQuickHideColumns = false;
      this.gridView.OptionsSelection.MultiSelect = true;

      // Populates the columns first, because a layout restored before the columns exist would have
      // nothing to apply to.
      this.UpdateDatabaseGrid();

      if (File.Exists(this.GetLayoutFileName()))
      {
        gridView.RestoreLayoutFromXml(this.GetLayoutFileName());
        // A saved layout can contain filter conditions; clearing them after the restore keeps the
        // first view from hiding rows.
        this.gridView.ActiveFilter.Clear();
        this.gridView.ApplyFindFilter("");
      }

      // Load SEEs Installation Reg Settings
      RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(seeWebCatalogRegPath);

      this.enableAnalyseReport = Convert.ToBoolean(rk.GetValue("EnableAnalyseReport", "True"));
      this.enableOverwriteEntries = Convert.ToBoolean(rk.GetValue("EnableOverwriteEntries", "True"));
      this.enableOverwritePropertiesWarning = Convert.ToBoolean(rk.GetValue("EnableOverwritePropertiesWarning", "True"));
      this.enableDateFilter = Convert.ToBoolean(rk.GetValue("EnableDateFilter", "False"));

      // Built after the flags and the grid, because it may select the favorites node, which resets
      // the filters and re-queries the grid.
      this.LoadTreeNodeControl();

      String restoreStringSuffix = "Editor";
      // Browser and editor instances keep separate splitter positions under different property
      // names.
      if (this.readOnly) restoreStringSuffix = "Browser";

      // A result of -1 means no saved value, so the designer default of 220 is kept.
      int splitterPosition1 = SeeFormSettings.ImportFormIntegerProperty(this.Name, restoreStringSuffix + "SplitterPosition1");
      if (splitterPosition1 != -1) this.splitContainerControl1.SplitterPosition = splitterPosition1;

      int splitterPosition2 = SeeFormSettings.ImportFormIntegerProperty(this.Name, restoreStringSuffix + "SplitterPosition2");
      if (splitterPosition2 != -1) this.splitContainerControl2.SplitterPosition = splitterPosition2;

    }

    /// <summary>
    /// Mirror of Initialize. It writes the splitter positions, the registry flags and the grid
    /// layout so the next Initialize restores the same state.
    /// </summary>
    public void UnInitialize()
    {
      String saveStringSuffix = "Editor";
      if (this.readOnly) saveStringSuffix = "Browser";

      int splitterPosition1 = this.splitContainerControl1.SplitterPosition;
      SeeFormSettings.ExportFormIntegerProperty(this.Name, saveStringSuffix + "SplitterPosition1", splitterPosition1);

      int splitterPosition2 = this.splitContainerControl2.SplitterPosition;
      SeeFormSettings.ExportFormIntegerProperty(this.Name, saveStringSuffix + "SplitterPosition2", splitterPosition2);

      RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(seeWebCatalogRegPath);

      rk.SetValue("EnableAnalyseReport", this.enableAnalyseReport.ToString());
      rk.SetValue("EnableOverwriteEntries", this.enableOverwriteEntries.ToString());
      rk.SetValue("EnableOverwritePropertiesWarning", this.enableOverwritePropertiesWarning.ToString());
      rk.SetValue("EnableDateFilter", this.enableDateFilter.ToString());

      // GetLayoutFileName returns an empty string when commonPath does not exist, so in that case
      // no layout file is written.
      if (this.GetLayoutFileName() != "") gridView.SaveLayoutToXml(this.GetLayoutFileName());
    }

    /// <summary>
    /// Copies the decoded image into a new Bitmap before the stream and the source image are
    /// disposed. The returned bitmap therefore no longer depends on the open file.
    /// </summary>
    private Image LoadPicture(String fileName)
    {
      using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
      using (Image image = Image.FromStream(fileStream))
      {
        return new Bitmap(image);
      }
    }

    /// <summary>
    /// Builds the layout file name by plain concatenation, for example "C:\\Data\\" plus
    /// "_SeeEquipmentGridBrowser.xmlg". It returns an empty string when the folder is missing, and
    /// callers rely on File.Exists("") being false.
    /// </summary>
    private String GetLayoutFileName()
    {
      String fileName = this.commonPath;
      if (Directory.Exists(fileName))
      {
        if (this.readOnly) return fileName + "_SeeEquipmentGridBrowser.xmlg";
        else return fileName + "_SeeEquipmentGridEditor.xmlg";
      }
      return "";
    }

    /// <summary>
    /// Reads the id from the column named "160040" of the focused row and trims it. It returns an
    /// empty string when no data row is focused, for example when the grid is empty, and callers
    /// treat that as "nothing selected".
    /// </summary>
    private String GetSelectedEquipment()
    {
      String equipmentId = "";
      DataRow row = gridView.GetDataRow(gridView.FocusedRowHandle);
      if (row != null)
      {
        equipmentId = row["160040"].ToString();
        if (!String.IsNullOrEmpty(equipmentId)) equipmentId = equipmentId.Trim();
      }
      return equipmentId;
    }

    /// <summary>
    /// Re-queries the database with all five filter fields, binds the first table, and rebuilds the
    /// columns from it. Because PopulateColumns discards the current column layout,
    /// RefreshDatabaseGrid saves and restores the layout around this call.
    /// </summary>
    private void UpdateDatabaseGrid()
    {
      Cursor.Current = Cursors.WaitCursor;

      DataSet ds = this.seeTypeDbQueries.GetDbDataSetOfTypesByShowInGrid(this.dbFilter, this.dbTypes, this.dbDescription, this.dbManufacturer, this.dbGoodsgroup);
      gridControl.DataSource = ds.Tables[0];
      gridView.PopulateColumns();

      // Set the empty values from the dictionaries
      foreach (GridColumn gc in gridView.Columns)
      {
        String FieldName = gc.FieldName;
        // Column field names are property ids; GetTranslation turns each one into a display
        // caption.
        gc.Caption = seeTypeDbQueries.GetTranslation(FieldName);
        // Cells are read-only and per-column filtering is off, so changes only happen through the
        // dialogs and filtering only through the database query.
        gc.OptionsColumn.AllowEdit = false;
        gc.OptionsFilter.AllowFilter = false;

        // Set the column width
        if (FieldName == "12000005") gc.Width = 300;
        else gc.Width = 100;
      }

      // The focused row may have changed with the new data, so the property panel and logo are
      // rebuilt from it.
      this.UpdatePropertyGrid();

      Cursor.Current = Cursors.Default;

      this.gridView.Focus();
    }

    /// <summary>
    /// Keeps the user's column order, widths and visibility across a re-query. The layout is saved
    /// only when the file already exists, so the first file is created by UnInitialize rather than
    /// here.
    /// </summary>
    private void RefreshDatabaseGrid()
    {
      if (File.Exists(this.GetLayoutFileName()))
      {
        gridView.SaveLayoutToXml(this.GetLayoutFileName());
      }

      // Refresh the browser control
      this.UpdateDatabaseGrid();
      
      if (File.Exists(this.GetLayoutFileName()))
      {
        gridView.RestoreLayoutFromXml(this.GetLayoutFileName());
      }
    }

    /// <summary>
    /// Opens a modal spreadsheet viewer on AnalyseChanges.xml in the user's temp folder. It
    /// auto-fits the first column, bolds row 0 and italicizes row 1. Import paths call it after
    /// each import when enableAnalyseReport is set.
    /// </summary>
    private void LaunchAnalyseChangesReport()
    {
      using (SeeSpreadSheetViewer seeSpreadSheetViewer = new SeeSpreadSheetViewer())
      {
        seeSpreadSheetViewer.GroupHeader = SeeDatabaseControls.Properties.Resources.AnalyseReportGroupHeader.ToString();
        seeSpreadSheetViewer.FileName = System.IO.Path.GetTempPath() + "AnalyseChanges.xml";
        seeSpreadSheetViewer.ListOfAutofitColumns.Add(0);
        seeSpreadSheetViewer.ListOfBoldRows.Add(0);
        seeSpreadSheetViewer.ListOfItalicRows.Add(1);

        seeSpreadSheetViewer.ShowDialog();
      }
    }

    // SeeDatabaseMapFields
    public String GetSeeWebCatalogDbUrlPath()
    {
      // Returns null when no value is stored. The string cast assumes the value was stored as a
      // string.
      RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(seeWebCatalogRegPath);
      return (String)rk.GetValue(seeWebCatalogRegKeyDbUrlPath, null);
    }

    public void SetSeeWebCatalogDbUrlPath(String value)
    {
      RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(seeWebCatalogRegPath);
      rk.SetValue(seeWebCatalogRegKeyDbUrlPath, value);
    }

    private int GetSeeWebCatalogDbUrlPort()
    {
      RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(seeWebCatalogRegPath);
      // Falls back to 80 when the value is missing.
      return (int)rk.GetValue(seeWebCatalogRegKeyDbUrlPort, 80);
    }

    private void SetSeeWebCatalogDbUrlPort(int value)
    {
      RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(seeWebCatalogRegPath);
      rk.SetValue(seeWebCatalogRegKeyDbUrlPort, value);
    }

    public int GetSeeWebCatalogDbUrlType()
    {
      RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(seeWebCatalogRegPath);
      // Falls back to 2 when no connection type is stored.
      return (int)rk.GetValue(seeWebCatalogRegKeyDbUrlType, 2);
    }

    public void SetSeeWebCatalogDbUrlType(int value)
    {
      RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(seeWebCatalogRegPath);
      rk.SetValue(seeWebCatalogRegKeyDbUrlType, value);
    }

    public String GetSeeWebCatalogDbProxy()
    {
      RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(seeWebCatalogRegPath);
      // Returns an empty string when no proxy is stored.
      return (String)rk.GetValue(seeWebCatalogRegKeyDbProxy, "");
    }

    public void SetSeeWebCatalogDbProxy(String value)
    {
      RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(seeWebCatalogRegPath);
      rk.SetValue(seeWebCatalogRegKeyDbProxy, value);
    }

    /// <summary>
    /// The user key wins: the machine values are used only when the user has no DBURL value and the
    /// machine key has one. In that case every machine value is copied with its original registry
    /// value kind, not just the URL.
    /// </summary>
    public void InitializeSeeWebCatalogRegistry()
    {
      // Read the Registry User settings
      RegistryKey rkUser = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(seeWebCatalogRegPath);

      object dbURLPath = rkUser.GetValue(seeWebCatalogRegKeyDbUrlPath, null);
      if (dbURLPath == null)
      {
        // Read the Registry Machine settings
        RegistryKey rkMachine = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(seeWebCatalogRegPath);
        if (rkMachine != null)
        {
          object dbURLValue = rkMachine.GetValue(seeWebCatalogRegKeyDbUrlPath, null);
          if (dbURLValue != null)
          {
            foreach (String valueName in rkMachine.GetValueNames())
            {
              rkUser.SetValue(valueName, rkMachine.GetValue(valueName), rkMachine.GetValueKind(valueName));
            }
          }
        }
      }

      GetSeeWebCatalogDbUrlPort();
    }

    /// <summary>
    /// Lets the host move keyboard focus to the search box.
    /// </summary>
    public void SetFocusFilter()
    {
      this.searchEdit.Focus();
    }

    // Called from the file toolbar
    public void ClearFilters()
    {
      this.searchEdit.Text = "";

      this.dbTypes = "";
      this.dbManufacturer = "";
      this.dbGoodsgroup = "";
      this.dbDescription = "";
      this.dbFilter = "";

      this.contactFilter = false;
      this.contactFilterModuleId = 0;
      this.mapOfContactFilters.Clear();
      this.mapOfChannelModules.Clear();

      this.gridView.ActiveFilter.Clear();
      this.gridView.ApplyFindFilter("");
      this.seeTreeList.CollapseAll();

      this.searchEdit.Focus();
    }

    // Called from the file toolbar
    public void RefreshFilters()
    {
      if (!this.contactFilter)
      {
        this.contactFilterDbCtrl.Hide();
      }
      else
      {
        this.contactFilterDbCtrl.Show();
      }

      if (this.dbTypes == "")
      {
        this.seeTreeList.CollapseAll();
      }
      else
      {
        this.RefreshDatabaseGrid();
      }

      this.searchEdit.Focus();
    }

    /// <summary>
    /// Shows or hides the web catalog button after Initialize, independently of the ZallanexVersion
    /// rule there.
    /// </summary>
    public void HideWebCatalog(bool _hide)
    {
      this.catalogCtrl.Visible = !_hide;
    }

    /// <summary>
    /// Shades every second row light grey. Data row handles start at 0, so rows 1, 3, 5 are tinted.
    /// Negative group row handles such as -1 give a remainder of -1, which also counts as odd.
    /// </summary>
    private void OnRowStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowStyleEventArgs e)
    {
      if ((e.RowHandle % 2) != 0)
      {
        e.Appearance.BackColor = Color.FromArgb(248, 248, 248);
        e.Appearance.BackColor2 = Color.FromArgb(248, 248, 248);
      }
    }

    /// <summary>
    /// An empty menu (opened over rows) gets the two favorite items. A menu that already has items
    /// (opened over a column header) is trimmed and extended instead.
    /// </summary>
    private void OnPopupMenuShowing(object sender, DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventArgs e)
    {
      if (e.Menu != null)
      {
        if (e.Menu.Items.Count == 0)
        {
          if (enableFavorites)
          {
            DevExpress.Utils.Menu.DXMenuItem miFavoriteEntries = new DevExpress.Utils.Menu.DXMenuItem(SeeDatabaseControls.Properties.Resources.DataGridMenuItemAddFavorite.ToString(), new EventHandler(this.OnMenuAddFavorite));
            miFavoriteEntries.BeginGroup = false;
            e.Menu.Items.Add(miFavoriteEntries);

            DevExpress.Utils.Menu.DXMenuItem miUnFavoriteEntries = new DevExpress.Utils.Menu.DXMenuItem(SeeDatabaseControls.Properties.Resources.DataGridMenuItemRemoveFavorite.ToString(), new EventHandler(this.OnMenuRemoveFavorite));
            miUnFavoriteEntries.BeginGroup = false;
            e.Menu.Items.Add(miUnFavoriteEntries);
          }
        }
        else
        {
          // Walks backwards so that removing an item does not shift the indices still to be
          // visited. The items appended inside the loop sit beyond the start index and are never
          // revisited.
          for (int i = e.Menu.Items.Count - 1; i >= 0; i--)
          {
            DevExpress.Utils.Menu.DXMenuItem item = e.Menu.Items[i] as DevExpress.Utils.Menu.DXMenuItem;
            // Sorting and best-fit commands are taken out of the header menu, leaving column
            // ordering to the layout and the column chooser below.
            if (GridStringId.MenuColumnSortDescending.Equals(item.Tag))
            {
              e.Menu.Items.Remove(item);
            }
            else if (GridStringId.MenuColumnSortAscending.Equals(item.Tag))
            {
              e.Menu.Items.Remove(item);
            }
            else if (GridStringId.MenuColumnBestFit.Equals(item.Tag))
            {
              e.Menu.Items.Remove(item);
            }
            else if (GridStringId.MenuColumnBestFitAllColumns.Equals(item.Tag))
            {
              e.Menu.Items.Remove(item);
            }
            else if (GridStringId.MenuColumnColumnCustomization.Equals(item.Tag))
            {
              // The built-in customization command is replaced by two custom items: a dialog that
              // edits the database's show-in-grid flags, and a layout reset.
              e.Menu.Items.Remove(item);

              DevExpress.Utils.Menu.DXMenuItem miCustomizationChooser = new DevExpress.Utils.Menu.DXMenuItem(SeeDatabaseControls.Properties.Resources.DataGridMenuColumnChooser.ToString(), new EventHandler(this.OnColumnChooser));
              miCustomizationChooser.BeginGroup = true;
              e.Menu.Items.Add(miCustomizationChooser);

              DevExpress.Utils.Menu.DXMenuItem miCustomizationSet = new DevExpress.Utils.Menu.DXMenuItem(SeeDatabaseControls.Properties.Resources.DataGridMenuResetCustomization.ToString(), new EventHandler(this.OnResetCustomization));
              miCustomizationSet.BeginGroup = true;
              e.Menu.Items.Add(miCustomizationSet);
            }
          }
        }
      }
    }
    
    /// <summary>
    /// A double click does nothing when the focused row has no id. Otherwise the host is notified
    /// first, and in editor mode the edit dialog opens on the same row.
    /// </summary>
    private void OnDoubleClick(object sender, EventArgs e)
    {
      String equipmentId = this.GetSelectedEquipment();
      if (equipmentId == "") return;

      // Equipment Selected
      if (this.OnGridDoubleClick != null) this.OnGridDoubleClick(equipmentId);

      if (!this.readOnly) this.OnEdit(sender, e);

      this.gridView.Focus();
    }

    /// <summary>
    /// Offers every property that is both a known type property and listed in the show-in-grid map,
    /// with its current flag. The id column is excluded so it can never be switched off.
    /// </summary>
    private void OnColumnChooser(object sender, EventArgs e)
    {
      using (SeeSettingsDialog dynamicDialog = new SeeSettingsDialog())
      {
        dynamicDialog.ReadOnly = false;
        dynamicDialog.DialogText = SeeDatabaseControls.Properties.Resources.DialogColumnChooser.ToString();
        dynamicDialog.TabText1 = SeeDatabaseControls.Properties.Resources.DialogGroupVisibility.ToString();

        // Add Prop definitions
        Dictionary<String, String> mapOfTypeProperties = this.seeTypeDbQueries.GetDbMapOfDistinctTypeProperties();

        Dictionary<String, Boolean> mapOfGridProperties = this.seeTypeDbQueries.GetDbMapOfShowInGridTypeProperties();
        foreach (KeyValuePair<String, Boolean> gridProperty in mapOfGridProperties)
        {
          if (mapOfTypeProperties.ContainsKey(gridProperty.Key))
          {
            if (gridProperty.Key != "160040")
            {
              dynamicDialog.AddProperty1(gridProperty.Key, this.seeTypeDbQueries.GetTranslation(gridProperty.Key), gridProperty.Value, false);
            }
          }
        }

        if (dynamicDialog.ShowDialog() == DialogResult.OK)
        {
          // Only the flags the user changed are written back, and the grid is re-queried so
          // columns appear or disappear according to the new flags.
          if (dynamicDialog.MapOfChanges1.Count > 0)
          {
            foreach (KeyValuePair<String, bool> mapOfProperties in dynamicDialog.MapOfChanges1)
            {
              this.seeTypeDbQueries.SetDbShowInGridProperty(mapOfProperties.Key, mapOfProperties.Value);
            }

            this.RefreshDatabaseGrid();
          }
        }
      }

      this.gridView.Focus();
    }

    /// <summary>
    /// Resets the in-memory layout only: it clears search, filters and grouping, makes every column
    /// visible and unsorted, and orders them as they are in the column collection. The saved layout
    /// file changes only when it is next written.
    /// </summary>
    private void OnResetCustomization(object sender, EventArgs e)
    {
      this.gridView.ApplyFindFilter("");
      this.gridView.ActiveFilter.Clear();
      this.gridView.ClearGrouping();
      this.gridView.OptionsView.ShowAutoFilterRow = false;
      this.gridView.OptionsView.ShowGroupPanel = false;

      int i = 0;
      foreach (GridColumn gc in this.gridView.Columns)
      {
        gc.Visible = true;
        gc.SortOrder = DevExpress.Data.ColumnSortOrder.None;
        gc.VisibleIndex = i;
        i++;
      }
    }

    /// <summary>
    /// Prefills the add dialog with the current tree filter's manufacturer and goods group, so a
    /// new entry lands in the branch being viewed. When the new entry has an id in MapOfChanges,
    /// grid-side filters are cleared so the new row is not hidden.
    /// </summary>
    private void OnAdd(object sender, EventArgs e)
    {
      String equipmentId = "";
      String filterEquipmentId = equipmentId;

      using (SeeEquipmentDialog dynamicDialog = new SeeEquipmentDialog())
      {
        dynamicDialog.DialogText = SeeDatabaseControls.Properties.Resources.DialogAdd.ToString();
        dynamicDialog.SeeTypeDbQueries = this.seeTypeDbQueries;
        dynamicDialog.EditorMode = SeeEquipmentDialog.editorModes.Add;
        dynamicDialog.EquipmentId = "";
        dynamicDialog.CommonPath = this.commonPath;
        dynamicDialog.SymbolPath = this.symbolPath;
        dynamicDialog.SystemPath = this.systemPath;
        dynamicDialog.MapOfChannelModules = this.MapOfChannelModules;
        dynamicDialog.ListOfComponentIds = this.ListOfComponentIds;
        dynamicDialog.DefaultManufacturer = this.dbManufacturer;
        dynamicDialog.DefaultGoodsgroup = this.dbGoodsgroup;

        if (dynamicDialog.ShowDialog() == DialogResult.OK)
        {
          if (dynamicDialog.MapOfChanges.ContainsKey("160040"))
          {
            filterEquipmentId = dynamicDialog.MapOfChanges["160040"];
            this.gridView.ApplyFindFilter("");
            this.gridView.ActiveFilter.Clear();
          }

          // Writes the new type. The query object then reports through SupplierAdded or
          // GoodsGroupAdded whether a new tree branch was created.
          this.seeTypeDbQueries.AddDbType(dynamicDialog.MapOfChanges);

          equipmentId = filterEquipmentId;
          // When a new supplier or goods group appeared, the tree is reloaded instead of the grid.
          // The id to re-select then becomes the row that was focused before the reload, not the
          // new entry. Otherwise the grid is re-queried and the new id is looked up.
          if (this.seeTypeDbQueries.SupplierAdded || this.seeTypeDbQueries.GoodsGroupAdded)
          {
            equipmentId = this.GetSelectedEquipment();
            // New supplier or goodsgroup has been added, navigate to new item...
            this.RefreshTreeNodeControl();
          }
          else
          {
            this.RefreshDatabaseGrid();
          }

          // FocuseEquipmentrow in DGV
          SelectEquipmentInGrid(equipmentId);
        }
      }

      this.gridView.Focus();
    }

    /// <summary>
    /// Same flow as OnAdd, but the dialog starts from the focused row's data in copy mode and takes
    /// no default manufacturer or goods group. It needs a focused row.
    /// </summary>
    private void OnCopy(object sender, EventArgs e)
    {
      String equipmentId = this.GetSelectedEquipment();
      if (equipmentId == "") return;

      String filterEquipmentId = equipmentId;

      using (SeeEquipmentDialog dynamicDialog = new SeeEquipmentDialog())
      {
        dynamicDialog.DialogText = SeeDatabaseControls.Properties.Resources.DialogCopy.ToString();
        dynamicDialog.SeeTypeDbQueries = this.seeTypeDbQueries;
        dynamicDialog.EditorMode = SeeEquipmentDialog.editorModes.Copy;
        dynamicDialog.EquipmentId = equipmentId;
        dynamicDialog.CommonPath = this.commonPath;
        dynamicDialog.SymbolPath = this.symbolPath;
        dynamicDialog.SystemPath = this.systemPath;
        dynamicDialog.MapOfChannelModules = this.MapOfChannelModules;
        dynamicDialog.ListOfComponentIds = this.ListOfComponentIds;

        if (dynamicDialog.ShowDialog() == DialogResult.OK)
        {
          if (dynamicDialog.MapOfChanges.ContainsKey("160040"))
          {
            filterEquipmentId = dynamicDialog.MapOfChanges["160040"];
            this.gridView.ApplyFindFilter("");
            this.gridView.ActiveFilter.Clear();
          }

          this.seeTypeDbQueries.AddDbType(dynamicDialog.MapOfChanges);

          equipmentId = filterEquipmentId;
          if (this.seeTypeDbQueries.SupplierAdded || this.seeTypeDbQueries.GoodsGroupAdded)
          {
            equipmentId = this.GetSelectedEquipment();
            // New supplier or goodsgroup has been added, navigate to new item...
            this.RefreshTreeNodeControl();
          }
          else
          {
            this.RefreshDatabaseGrid();
          }

          // FocuseEquipmentrow in DGV
          SelectEquipmentInGrid(equipmentId);
        }
      }

      this.gridView.Focus();
    }

    /// <summary>
    /// The type is updated under its original id, while a changed id from MapOfChanges is used only
    /// to find the row again. For example, renaming "A" to "B" calls EditDbType("A", changes) and
    /// then selects "B".
    /// </summary>
    private void OnEdit(object sender, EventArgs e)
    {
      String equipmentId = this.GetSelectedEquipment();
      if (equipmentId == "") return;

      String filterEquipmentId = equipmentId;

      using (SeeEquipmentDialog dynamicDialog = new SeeEquipmentDialog())
      {
        dynamicDialog.DialogText = SeeDatabaseControls.Properties.Resources.DialogEdit.ToString();
        dynamicDialog.SeeTypeDbQueries = this.seeTypeDbQueries;
        dynamicDialog.EditorMode = SeeEquipmentDialog.editorModes.Edit;
        dynamicDialog.EquipmentId = equipmentId;
        dynamicDialog.CommonPath = this.commonPath;
        dynamicDialog.SymbolPath = this.symbolPath;
        dynamicDialog.SystemPath = this.systemPath;
        dynamicDialog.MapOfChannelModules = this.MapOfChannelModules;
        dynamicDialog.ListOfComponentIds = this.ListOfComponentIds;

        if (dynamicDialog.ShowDialog() == DialogResult.OK)
        {
          if (dynamicDialog.MapOfChanges.ContainsKey("160040"))
          {
            filterEquipmentId = dynamicDialog.MapOfChanges["160040"];
            this.gridView.ApplyFindFilter("");
            this.gridView.ActiveFilter.Clear();
          }

          this.seeTypeDbQueries.EditDbType(equipmentId, dynamicDialog.MapOfChanges);

          equipmentId = filterEquipmentId;
          if (this.seeTypeDbQueries.SupplierAdded || this.seeTypeDbQueries.GoodsGroupAdded)
          {
            equipmentId = this.GetSelectedEquipment();
            // New supplier or goodsgroup has been added, navigate to new item...
            this.RefreshTreeNodeControl();
          }
          else
          {
            this.RefreshDatabaseGrid();
          }

          // FocuseEquipmentrow in DGV
          SelectEquipmentInGrid(equipmentId);
        }
      }

      this.gridView.Focus();
    }

    /// <summary>
    /// One confirmation covers all selected rows, but the guard only checks the focused row. Each
    /// row is deleted by the value in its first data column, and the grid is re-queried once at the
    /// end.
    /// </summary>
    private void OnDelete(object sender, EventArgs e)
    {
      String equipmentId = this.GetSelectedEquipment();
      if (equipmentId == "")
      {
        this.gridView.Focus();
        return;
      }

      String msgText = SeeDatabaseControls.Properties.Resources.ValidateDeleteEquipment;
      String msgTitle = SeeDatabaseControls.Properties.Resources.DialogDelete;
      if (MessageBox.Show(msgText, msgTitle, MessageBoxButtons.OKCancel) == DialogResult.OK)
      {
        int[] selectedRows = this.gridView.GetSelectedRows();
        foreach (int i in selectedRows)
        {
          DataRow dataRow = this.gridView.GetDataRow(i);
          this.seeTypeDbQueries.DeleteDbType(dataRow[0].ToString());
        }
        this.RefreshDatabaseGrid();
      }

      this.gridView.Focus();
    }

    /// <summary>
    /// LocateByValue returns int.MinValue when no row has that id, for example when the current
    /// filter hides it. In that case the selection and focus are left unchanged.
    /// </summary>
    private void SelectEquipmentInGrid(String equipmentId)
    {
      int locatedIndex = this.gridView.LocateByValue("160040", equipmentId);
      if (locatedIndex != int.MinValue)
      {
        this.gridView.ClearSelection();
        this.gridView.SelectRow(locatedIndex);
        this.gridView.FocusedRowHandle = locatedIndex;
      }
    }

    /// <summary>
    /// Imports one chosen eClass XML file using a fixed mapping file, writes the result to a fixed
    /// output spreadsheet, and opens that spreadsheet with the shell's file association.
    /// </summary>
    private void OnImportEclass(object sender, EventArgs e)
    {
      MessageBox.Show("Import eClass XML File...");

      // Selecte N-XML files
      using (System.Windows.Forms.OpenFileDialog openFileDialog = new OpenFileDialog())
      {
        openFileDialog.Title = "Open";
        openFileDialog.Filter = "SEE XML files (*.xml)|*.xml|All files (*.*)|*.*";
        openFileDialog.FilterIndex = 1;
        openFileDialog.Multiselect = false;
        openFileDialog.InitialDirectory = "C:\\Temp\\Phoenix";

        if (openFileDialog.ShowDialog() == DialogResult.OK)
        {
          String inputfileName = openFileDialog.FileName;
          String mapOfAtrributes = "C:\\Temp\\Phoenix\\eClassMappings.xml";
          String outputFileName = "C:\\Temp\\Phoenix\\eClassOutput.xml";
          String inputDir = "C:\\Temp\\Phoenix\\eClassOutput\\";

          DataSet dataSet = this.seeTypeDbQueries.ImportEclassXmlFile(inputfileName, mapOfAtrributes, inputDir);

          // Save sytem DataSet to XLSX
          this.seeTypeDbQueries.ExportXmlSpreadsheetFile(outputFileName, dataSet, true);

          // Launch the spreadsheet wordbook
          Process.Start(outputFileName);
        }
      }
    }

    /// <summary>
    /// Two paths exist. The ZallanexVersion path imports one encoded update file from symbolPath.
    /// The normal path imports any number of user-chosen XML or Excel files. Both apply the
    /// optional date filter, show the analyse report when enabled, and reload the tree afterwards.
    /// </summary>
    private void OnImport(object sender, EventArgs e)
    {
      if (SeeGlobalSettings.ZallanexVersion)
      {
        String fileName = symbolPath + "TypeDatabaseUpdate.enc";
        if (File.Exists(fileName))
        {
          try
          {
            using (StreamReader sr = new StreamReader(fileName))
            {
              // The file is decoded twice: its text is Base64, and the decoded bytes, read as
              // UTF-8 text, are Base64 again. The second decode yields the XML stream.
              String encodedText = sr.ReadToEnd();
              byte[] encodedBytes = Convert.FromBase64String(encodedText);
              using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(Encoding.UTF8.GetString(encodedBytes, 0, encodedBytes.Length))))
              {
                ms.Position = 0;
                XmlTextReader reader = new XmlTextReader(ms);
                // With no resolver set, references to external DTDs or entities in the update file
                // are not fetched.
                reader.XmlResolver = null;

                // Tells the query object whether to collect changes for the analyse report before
                // the import runs.
                this.seeTypeDbQueries.AnalyseChanges = this.enableAnalyseReport;

                bool filterDate = false;
                DateTime fromDate = DateTime.Now;
                DateTime toDate = DateTime.Now;
                String dateId = "12001026";
                
                // Without the date filter setting, or when the dialog is cancelled or returns with
                // its filter disabled, filterDate stays false and the date values are ignored.
                if (this.enableDateFilter)
                {
                  using (SeeSpreadSheetFilterDialog dynamicDialog = new SeeSpreadSheetFilterDialog())
                  {
                    dynamicDialog.SeeTypeDbQueries = this.seeTypeDbQueries;
                    dynamicDialog.EnableDateFilter = true;
                    dynamicDialog.DateId = dateId;
                    dynamicDialog.DialogText = SeeDatabaseControls.Properties.Resources.EquipmentUpdate.ToString();

                    if (dynamicDialog.ShowDialog() == DialogResult.OK)
                    {
                      if (dynamicDialog.EnableDateFilter)
                      {
                        filterDate = true;
                        fromDate = dynamicDialog.FromDate;
                        toDate = dynamicDialog.ToDate;
                        dateId = dynamicDialog.DateId;
                      }
                    }
                  }
                }

                Cursor.Current = Cursors.WaitCursor;

                // Instert System DataSet into Database
                DataSet dataSet = this.seeTypeDbQueries.ImportXmlSpreadsheetFile(reader);
                if (dataSet != null)
                {
                  // The fixed tail arguments mean no line range, no default manufacturer or goods
                  // group, and no column mapping, because the spreadsheet XML already carries
                  // property ids.
                  this.seeTypeDbQueries.ImportTypesByDataSet(dataSet, filterDate, fromDate, toDate, dateId, false, -1, -1, "", "", null);
                }

                Cursor.Current = Cursors.Default;

                if (this.enableAnalyseReport)
                {
                  this.LaunchAnalyseChangesReport();
                }
              }
            }
          }
          catch (Exception ex)
          {
            MessageBox.Show(ex.Message);
          }
          finally
          {
            // The update file is deleted whether the import succeeded or failed, so a failed
            // update cannot be retried from the same file.
            File.Delete(fileName);
          }

          // The tree is reloaded even after an error, because a partial import may already have
          // added suppliers or goods groups.
          this.LoadTreeNodeControl();
        }
        else
        {
          MessageBox.Show(SeeDatabaseControls.Properties.Resources.NoUpdateAvailable, SeeDatabaseControls.Properties.Resources.EquipmentEditorTitle);
        }
      }
      else
      {
        // Selecte N-XML files
        using (System.Windows.Forms.OpenFileDialog openFileDialog = new OpenFileDialog())
        {
          openFileDialog.Title = SeeDatabaseControls.Properties.Resources.DialogImportSpreadsheet.ToString();
          openFileDialog.Filter = SeeDatabaseControls.Properties.Resources.DialogImportSpreadsheetFileFilter.ToString();
          openFileDialog.FilterIndex = 1;
          openFileDialog.Multiselect = true;
          openFileDialog.InitialDirectory = this.commonPath;

          if (openFileDialog.ShowDialog() == DialogResult.OK)
          {
            this.seeTypeDbQueries.AnalyseChanges = this.enableAnalyseReport;

            bool filterDate = false;
            DateTime fromDate = DateTime.Now;
            DateTime toDate = DateTime.Now;
            String dateId = "12001026";

            if (this.enableDateFilter)
            {
              using (SeeSpreadSheetFilterDialog dynamicDialog = new SeeSpreadSheetFilterDialog())
              {
                dynamicDialog.SeeTypeDbQueries = this.seeTypeDbQueries;
                dynamicDialog.EnableDateFilter = true;
                dynamicDialog.DateId = dateId;
                dynamicDialog.DialogText = SeeDatabaseControls.Properties.Resources.DialogImport.ToString();

                if (dynamicDialog.ShowDialog() == DialogResult.OK)
                {
                  if (dynamicDialog.EnableDateFilter)
                  {
                    filterDate = true;
                    fromDate = dynamicDialog.FromDate;
                    toDate = dynamicDialog.ToDate;
                    dateId = dynamicDialog.DateId;
                  }
                }
              }
            }

            // Files are handled one at a time in the order chosen, with the extension compared in
            // lower case. Unsupported extensions only produce a warning and do not stop the
            // remaining files.
            foreach (String fileName in openFileDialog.FileNames)
            {
              String extension = Path.GetExtension(fileName).ToLower();

              if (extension == ".xml")
              {
                Cursor.Current = Cursors.WaitCursor;

                // Instert System DataSet into Database
                DataSet dataSet = this.seeTypeDbQueries.ImportXmlSpreadsheetFile(fileName);
                if (dataSet != null)
                {
                  this.seeTypeDbQueries.ImportTypesByDataSet(dataSet, filterDate, fromDate, toDate, dateId, false, -1, -1, "", "", null);
                }

                Cursor.Current = Cursors.Default;

                if (this.enableAnalyseReport)
                {
                  this.LaunchAnalyseChangesReport();
                }
              }
              else if (extension == ".xls" || extension == ".xlsm" || extension == ".xlsx")
              {
                Cursor.Current = Cursors.WaitCursor;

                // Instert XLS-DataSet into Database
                DataSet dataSet = this.seeTypeDbQueries.ImportXlsSpreadsheetFile(fileName);
                // Excel files are imported only when the first sheet has rows. Empty files are
                // skipped silently.
                if (dataSet != null && dataSet.Tables[0].Rows.Count > 0)
                {
                  using (SeeImportSpreadsheetDialog dynamicDialog = new SeeImportSpreadsheetDialog())
                  {
                    dynamicDialog.FileName = fileName;
                    dynamicDialog.SeeTypeDbQueries = seeTypeDbQueries;
                    dynamicDialog.CommonPath = this.commonPath;

                    bool enableLineFilter = false;
                    int lineFromNumber = 2;
                    int lineToNumber = dataSet.Tables[0].Rows.Count + 1;

                    dynamicDialog.EnableLineFilter = enableLineFilter;
                    dynamicDialog.LineFromNumber = lineFromNumber;
                    dynamicDialog.LineToNumber = lineToNumber;

                    // Captions are trimmed and offered for mapping with empty targets. Two columns
                    // whose trimmed captions match would make Dictionary.Add throw.
                    foreach (DataColumn dataColumn in dataSet.Tables[0].Columns)
                    {
                      dataColumn.Caption = dataColumn.Caption.Trim();
                      dynamicDialog.MapOfProperties.Add(dataColumn.Caption.Trim(), "");
                    }

                    if (dynamicDialog.ShowDialog() == DialogResult.OK)
                    {
                      enableLineFilter = dynamicDialog.EnableLineFilter;
                      lineFromNumber = dynamicDialog.LineFromNumber;
                      lineToNumber = dynamicDialog.LineToNumber;

                      Cursor.Current = Cursors.WaitCursor;

                      // Passes the line range, the defaults and the column mapping chosen in the
                      // dialog; the date filter values come from the dialog shown before the loop.
                      this.seeTypeDbQueries.ImportTypesByDataSet(dataSet, filterDate, fromDate, toDate, dateId, enableLineFilter, lineFromNumber - 2, lineToNumber - 2, dynamicDialog.DefaultManufaturer, dynamicDialog.DefaultGoodsgroup, dynamicDialog.MapOfProperties);

                      Cursor.Current = Cursors.Default;

                      if (this.enableAnalyseReport)
                      {
                        this.LaunchAnalyseChangesReport();
                      }
                    }
                  }
                }
                // Also restores the cursor when the sheet was empty or the dialog was cancelled,
                // since the wait cursor was set before reading the file.
                Cursor.Current = Cursors.Default;
              }
              else
              {
                // Shows a warning for this file only; the loop continues with the next one.
                MessageBox.Show(SeeDatabaseControls.Properties.Resources.ValidateUnsupportedFileFormat + "\n" + fileName, SeeDatabaseControls.Properties.Resources.DialogWarning);
              }
            }

            // Reloads the tree after all files, so new suppliers and goods groups become visible.
            this.LoadTreeNodeControl();
          }
        }
      }

      this.gridView.Focus();
    }

    /// <summary>
    /// Collects equipment ids by one of three scopes: the rows currently in the grid, all types, or
    /// the types of the chosen manufacturers. It then confirms with the count, asks for a target
    /// file, optionally applies a date filter, and writes one spreadsheet.
    /// </summary>
    private void OnExport(object sender, EventArgs e)
    {
      List<String> equipmentList = null;

      using (SeeExportSpreadsheetDialog dynamicDialog = new SeeExportSpreadsheetDialog())
      {
        // Load Map of Manufactures
        dynamicDialog.ManufacturesList = this.SeeTypeDbQueries.GetDbMapOfSuppliers();

        if (dynamicDialog.ShowDialog() != DialogResult.OK) return;
        {
          // Export Displayed Types
          if (dynamicDialog.ExportEquipments)
          {
            equipmentList = new List<String>();
            // Ids are read only through the visible id column. If the user has hidden it, the list
            // stays empty and the "empty list" message appears. DataRowCount counts the rows left
            // after the current query.
            foreach (GridColumn gridColumn in this.gridView.VisibleColumns)
            {
              if (gridColumn.FieldName == "160040")
              {
                for (int i = 0; i < (this.gridView.DataRowCount); i++)
                {
                  String equipmentId = gridView.GetRowCellValue(i, "160040").ToString();
                  equipmentList.Add(equipmentId);
                }
              }
            }
          }
          else if (dynamicDialog.ExportAllManufactures)
          {
            // Export all Types
            equipmentList = this.SeeTypeDbQueries.GetDbMapOfAllTypes().Keys.ToList();
          }
          else
          {
            // Export of selected Manufactures
            if (dynamicDialog.SelectedManufacturesIds != null && dynamicDialog.SelectedManufacturesIds.Count > 0)
            {
              equipmentList = this.SeeTypeDbQueries.GetDbTypesForSuppliers(dynamicDialog.SelectedManufacturesIds);
            }
          }
        }
      }

      // Stops here when no ids were collected, which includes a manufacturer scope with nothing
      // selected.
      if (equipmentList == null || equipmentList.Count == 0)
      {
        MessageBox.Show(SeeDatabaseControls.Properties.Resources.EmptyEquipmentList, SeeDatabaseControls.Properties.Resources.DialogExportSpreadsheet, MessageBoxButtons.OK, MessageBoxIcon.Information);
        this.gridView.Focus();
        return;
      }

      // The resource text contains literal backslash-n sequences, which are turned into real line
      // breaks. The count fills placeholder {0}.
      String msgText = String.Format(SeeDatabaseControls.Properties.Resources.ValidateExportSpreadsheetDialog.Replace("\\n", Environment.NewLine), equipmentList.Count);
      String msgTitle = SeeDatabaseControls.Properties.Resources.DialogExportSpreadsheet;
      if (MessageBox.Show(msgText, msgTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
      {
        this.gridView.Focus();
        return;
      }

      using (System.Windows.Forms.SaveFileDialog saveFileDialog = new SaveFileDialog())
      {
        saveFileDialog.Title = SeeDatabaseControls.Properties.Resources.DialogExportSpreadsheet.ToString();
        saveFileDialog.Filter = SeeDatabaseControls.Properties.Resources.DialogExportSpreadsheetFileFilter.ToString();
        saveFileDialog.FilterIndex = 1;
        saveFileDialog.InitialDirectory = this.commonPath;

        if (saveFileDialog.ShowDialog() == DialogResult.OK)
        {
          bool filterDate = false;
          DateTime fromDate = DateTime.Now;
          DateTime toDate = DateTime.Now;
          String dateId = "12001026";

          if (this.enableDateFilter)
          {
            using (SeeSpreadSheetFilterDialog dynamicDialog = new SeeSpreadSheetFilterDialog())
            {
              dynamicDialog.SeeTypeDbQueries = this.seeTypeDbQueries;
              dynamicDialog.EnableDateFilter = true;
              dynamicDialog.DateId = dateId;
              dynamicDialog.DialogText = SeeDatabaseControls.Properties.Resources.DialogExport.ToString();

              if (dynamicDialog.ShowDialog() == DialogResult.OK)
              {
                // Unlike import, the dialog's EnableDateFilter value is copied as is, so the user
                // can switch the filter off while still confirming.
                filterDate = dynamicDialog.EnableDateFilter;
                fromDate = dynamicDialog.FromDate;
                toDate = dynamicDialog.ToDate;
                dateId = dynamicDialog.DateId;
              }
            }
          }

          Cursor.Current = Cursors.WaitCursor;

          // Create DataSet
          DataSet dataSet = this.seeTypeDbQueries.GetDbDataSetOfTypesByListOfEquipments(equipmentList, filterDate, fromDate, toDate, dateId);

          // Save sytem DataSet to XLSX
          this.seeTypeDbQueries.ExportXmlSpreadsheetFile(saveFileDialog.FileName, dataSet, true);

          Cursor.Current = Cursors.Default;
        }
      }

      this.gridView.Focus();
    }

    private void OnSearchFilterKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      // Keys.Return and Keys.Enter share one value, so either test matches the Enter key and runs
      // the search.
      if (e.KeyCode == System.Windows.Forms.Keys.Return || e.KeyCode == System.Windows.Forms.Keys.Enter)
      {
        this.OnSearchFilter(sender, e);
      }
    }

    /// <summary>
    /// A blank box clears only the id list and the search patterns, keeping the manufacturer and
    /// goods group from the tree. Text is split on single spaces, empty pieces are dropped, and
    /// each piece is wrapped in percent signs. For example, "relay  24V" becomes "%relay%;%24V%".
    /// </summary>
    private void OnSearchFilter(object sender, EventArgs e)
    {
      if (this.searchEdit.Text.Trim() == "")
      {
        this.searchEdit.Text = "";
        this.dbTypes = "";
        this.dbFilter = "";
        this.RefreshDatabaseGrid();
        this.searchEdit.Focus();
        return;
      }

      this.dbTypes = "";
      this.dbFilter = "";

      List<String> listOfEquipments = new List<String>();

      foreach (String searchStr in this.searchEdit.Text.Trim().Split(' ').ToList())
      {
        if (searchStr.Trim() != "")
        {
          listOfEquipments.Add("%" + searchStr.Trim() + "%");
        }
      } // foreach

      if (listOfEquipments.Count > 0)
      {
        this.dbFilter = String.Join(";", listOfEquipments);
      }

      // Searching
      this.RefreshDatabaseGrid();

      this.searchEdit.Focus();
    }

    private void OnClearFilter(object sender, EventArgs e)
    {
      this.ClearFilters();
    }

    /// <summary>
    /// The dialog always lists the same fixed set of contact property ids, prefilled with the
    /// values last entered or empty.
    /// </summary>
    private void OnContactFilter(object sender, EventArgs e)
    {
      using (SeeContactFilterDialog dynamicDialog = new SeeContactFilterDialog())
      {
        List<String> listOfContactIds = new List<String>() { "11600", "11610", "11620", "11630", "11700", "11710", "11720", "11730", "11800", "11810", "11820", "11850", "11900", "11905", "11910" };
        foreach (String contactId in listOfContactIds)
        {
          if (this.mapOfContactFilters.ContainsKey(contactId))
          {
            dynamicDialog.MapOfProperties.Add(contactId, this.mapOfContactFilters[contactId]);
          }
          else
          {
            dynamicDialog.MapOfProperties.Add(contactId, "");
          }
        }

        // The id list is cleared so the contact filter applies to the whole current manufacturer
        // and goods group scope.
        if (dynamicDialog.ShowDialog() == DialogResult.OK)
        {
          // Trigger a new filter
          this.dbTypes = "";

          Cursor.Current = Cursors.WaitCursor;

          // The query object's contact filter is switched on only around this one refresh and
          // cleared right after. Later refreshes, such as a search or a tree click, therefore
          // query without it, although mapOfContactFilters still remembers the values for the
          // dialog.
          this.seeTypeDbQueries.ContactFilter = false;
          this.seeTypeDbQueries.MapOfContactFilter.Clear();
          this.mapOfContactFilters.Clear();

          foreach (KeyValuePair<String, String> item in dynamicDialog.MapOfProperties)
          {
            this.seeTypeDbQueries.MapOfContactFilter.Add(item.Key, item.Value);
            this.mapOfContactFilters.Add(item.Key, item.Value);
          }

          if (this.seeTypeDbQueries.MapOfContactFilter.Count > 0)
          {
            this.seeTypeDbQueries.ContactFilter = true;
            this.seeTypeDbQueries.ContactFilterModuleId = this.contactFilterModuleId;
          }

          Cursor.Current = Cursors.Default;

          this.RefreshDatabaseGrid();

          this.seeTypeDbQueries.ContactFilter = false;
          this.seeTypeDbQueries.MapOfContactFilter.Clear();
        }
        else
        {
          this.searchEdit.Focus();
        }
      }
    }
    
    /// <summary>
    /// The node argument is ignored; the tree's current selection decides. All filters and the
    /// search text are reset first, so each click defines the grid contents from scratch, and a
    /// root node with Tag -1 or -2 selects no filter at all.
    /// </summary>
    private void OnSelectNode(TreeListNode node)
    {
      this.dbTypes = "";
      this.dbManufacturer = "";
      this.dbGoodsgroup = "";
      this.dbDescription = "";
      this.dbFilter = "";

      this.searchEdit.Text = "";
      this.gridView.ActiveFilter.Clear();
      this.gridView.ApplyFindFilter("");

      TreeListNode selectedNode = seeTreeList.GetSelectedNode();
      if (selectedNode != null)
      {
        if (selectedNode.Tag != null)
        {
          // A manufacturer node filters by its Id. When its parent is a goods group (tree mode
          // true), the goods group is added as well, giving the intersection of both.
          if ((int)selectedNode.Tag == (int)TreeNodeIds.Manufacturer)
          {
            dbManufacturer = selectedNode.GetValue("Id").ToString();

            // Supplier selected
            if (selectedNode.ParentNode.Tag != null)
            {
              if ((int)selectedNode.ParentNode.Tag == (int)TreeNodeIds.Goodsgroup)
              {
                dbGoodsgroup = selectedNode.ParentNode.GetValue("Id").ToString();
              }
            }
          }
          else if ((int)selectedNode.Tag == (int)TreeNodeIds.Goodsgroup)
          {
            dbGoodsgroup = selectedNode.GetValue("Id").ToString();

            // Goodsgroup selected
            if (selectedNode.ParentNode.Tag != null)
            {
              if ((int)selectedNode.ParentNode.Tag == (int)TreeNodeIds.Manufacturer)
              {
                dbManufacturer = selectedNode.ParentNode.GetValue("Id").ToString();
              }
            }
          }
          else if ((int)selectedNode.Tag == (int)TreeNodeIds.Equipment)
          {
            // Equipment selected
            String equipmentId = selectedNode.GetValue("Id").ToString();
            if (selectedNode.ParentNode.Tag != null)
            {
              // An equipment node only sets a filter when it sits below the Favorites node, and
              // then limits the grid to that single id.
              if ((int)selectedNode.ParentNode.Tag == (int)TreeNodeIds.Favorites)
              {
                dbManufacturer = "";
                dbGoodsgroup = "";
                dbTypes = equipmentId;
                dbDescription = "";
              }
            }
          }
          else if ((int)selectedNode.Tag == (int)TreeNodeIds.Favorites)
          {
            dbManufacturer = "";
            dbGoodsgroup = "";
            dbTypes = "";
            dbDescription = "";

            List<String> favoriteEquipments = new List<String>();
            foreach (KeyValuePair<String, bool> favEntry in mapOfFavorites)
            {
              if (favEntry.Value)
              {
                favoriteEquipments.Add(favEntry.Key);
              }
            }

            dbTypes = String.Join(";", favoriteEquipments);
          }
        }
      }

      this.RefreshDatabaseGrid();
      this.seeTreeList.Focus();
    }

    /// <summary>
    /// Children are loaded lazily on the first expand of a node that has none yet. In
    /// manufacturer-first mode only manufacturer nodes load goods groups; in goods-group-first mode
    /// only goods group nodes load manufacturers. Second-level nodes are created without children.
    /// </summary>
    private void OnExpandNode(TreeListNode node)
    {
      if (node != null)
      {
        if (node.Tag != null)
        {
          if ((int)node.Tag == (int)TreeNodeIds.Manufacturer || (int)node.Tag == (int)TreeNodeIds.Goodsgroup)
          {
            if (node.Nodes.Count == 0)
            {
              if (!this.treeListMode)
              {
                if ((int)node.Tag == (int)TreeNodeIds.Manufacturer)
                {
                  LoadSlaveTreeNodes(node.GetValue("Id").ToString(), node);
                }
              }
              else
              {
                if ((int)node.Tag == (int)TreeNodeIds.Goodsgroup)
                {
                  LoadSlaveTreeNodes(node.GetValue("Id").ToString(), node);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Builds the tree's context menu on every opening. Delete and rename are left out in browser
    /// mode and for equipment nodes, and the description item is offered only for goods groups. The
    /// toggle and reload items take their icons from imageCollection indices 0 and 1.
    /// </summary>
    private void OnContextMenuNode(DevExpress.XtraTreeList.PopupMenuShowingEventArgs e, TreeListNode node)
    {
      if (node != null)
      {
        if (node.Tag != null)
        {
          bool removeDelete = false;
          if ((int)node.Tag == (int)TreeNodeIds.Equipment) removeDelete = true;

          TreeListNodeMenu treeListMenu = e.Menu as TreeListNodeMenu;
          if (treeListMenu != null)
          {
            DevExpress.Utils.Menu.DXMenuItem miToggle = new DevExpress.Utils.Menu.DXMenuItem(SeeDatabaseControls.Properties.Resources.ContextMenuToggle.ToString(), new EventHandler(this.OnMenuToggle), imageCollection.Images[0]);
            miToggle.BeginGroup = false;
            e.Menu.Items.Add(miToggle);

            DevExpress.Utils.Menu.DXMenuItem miExpand = new DevExpress.Utils.Menu.DXMenuItem(SeeDatabaseControls.Properties.Resources.ContextMenuExpand.ToString(), new EventHandler(this.OnMenuExpand));
            miExpand.BeginGroup = true;
            e.Menu.Items.Add(miExpand);

            DevExpress.Utils.Menu.DXMenuItem miCollapse = new DevExpress.Utils.Menu.DXMenuItem(SeeDatabaseControls.Properties.Resources.ContextMenuCollapse.ToString(), new EventHandler(this.OnMenuCollapse));
            miCollapse.BeginGroup = false;
            e.Menu.Items.Add(miCollapse);

            DevExpress.Utils.Menu.DXMenuItem miCollapseAll = new DevExpress.Utils.Menu.DXMenuItem(SeeDatabaseControls.Properties.Resources.ContextMenuCollapseAll.ToString(), new EventHandler(this.OnMenuCollapseAll));
            miCollapseAll.BeginGroup = true;
            e.Menu.Items.Add(miCollapseAll);

            if (!readOnly && !removeDelete)
            {
              DevExpress.Utils.Menu.DXMenuItem miDeleteAll = new DevExpress.Utils.Menu.DXMenuItem(SeeDatabaseControls.Properties.Resources.ContextMenuDeleteAll.ToString(), new EventHandler(this.OnMenuDeleteAll));
              miDeleteAll.BeginGroup = true;
              e.Menu.Items.Add(miDeleteAll);
            }

            if (!readOnly && !removeDelete)
            {
              DevExpress.Utils.Menu.DXMenuItem miRename = new DevExpress.Utils.Menu.DXMenuItem(SeeDatabaseControls.Properties.Resources.ContextMenuRename.ToString(), new EventHandler(this.OnMenuRename));
              miRename.BeginGroup = false;
              e.Menu.Items.Add(miRename);
            }

            if (!readOnly && (int)node.Tag == (int)TreeNodeIds.Goodsgroup)
            {
              DevExpress.Utils.Menu.DXMenuItem miDescription = new DevExpress.Utils.Menu.DXMenuItem(SeeDatabaseControls.Properties.Resources.ContextMenuDescription.ToString(), new EventHandler(this.OnMenuDescription));
              miDescription.BeginGroup = false;
              e.Menu.Items.Add(miDescription);
            }

            DevExpress.Utils.Menu.DXMenuItem miReload = new DevExpress.Utils.Menu.DXMenuItem(SeeDatabaseControls.Properties.Resources.ContextMenuReload.ToString(), new EventHandler(this.OnMenuReload), imageCollection.Images[1]);
            miReload.BeginGroup = true;
            e.Menu.Items.Add(miReload);
          }
        }
      }
    }

    /// <summary>
    /// Switches between manufacturer-first and goods-group-first trees and rebuilds the tree from
    /// scratch; the grid is not re-queried here.
    /// </summary>
    private void OnMenuToggle(object sender, EventArgs e)
    {
      this.treeListMode = !this.treeListMode;

      // Regenerate tree controll
      LoadTreeNodeControl();
    }

    private void OnMenuExpand(object sender, EventArgs e)
    {
      TreeListNode node = seeTreeList.GetSelectedNode();
      if (node != null)
      {
        node.Expanded = true;
      }
    }

    private void OnMenuCollapse(object sender, EventArgs e)
    {
      TreeListNode node = seeTreeList.GetSelectedNode();
      if (node != null)
      {
        node.Expanded = false;
      }
    }

    /// <summary>
    /// Acts on the focused grid row and only when the id is not yet a favorite. The file is written
    /// before LoadTreeNodeControl re-reads it, so the Favorites node reflects the change.
    /// ClearFilters then resets the filters without re-querying.
    /// </summary>
    private void OnMenuAddFavorite(object sender, EventArgs e)
    {
      String equipmentId = GetSelectedEquipment();
      if (equipmentId != "")
      {
        if (!mapOfFavorites.ContainsKey(equipmentId))
        {
          mapOfFavorites.Add(equipmentId, true);
          OnExportFavorites(favoritesFile);
          LoadTreeNodeControl();
          this.ClearFilters();
        }
      }
    }

    /// <summary>
    /// Mirror of the add handler: the id is dropped from the map, the file is rewritten without it,
    /// and the tree is rebuilt.
    /// </summary>
    private void OnMenuRemoveFavorite(object sender, EventArgs e)
    {
      String equipmentId = GetSelectedEquipment();
      if (equipmentId != "")
      {
        if (mapOfFavorites.ContainsKey(equipmentId))
        {
          mapOfFavorites.Remove(equipmentId);
          OnExportFavorites(favoritesFile);
          LoadTreeNodeControl();
          this.ClearFilters();
        }
      }
    }

    /// <summary>
    /// Expands the whole subtree under the selected node.
    /// </summary>
    private void OnMenuExpandAll(object sender, EventArgs e)
    {
      TreeListNode node = seeTreeList.GetSelectedNode();
      if (node != null)
      {
        node.ExpandAll();
      }
    }

    /// <summary>
    /// The "collapse all" menu item does more than collapse: it resets every filter and the search
    /// text through ClearFilters.
    /// </summary>
    private void OnMenuCollapseAll(object sender, EventArgs e)
    {
      this.ClearFilters();
    }

    /// <summary>
    /// Deletes a whole supplier or goods group after confirmation, then rebuilds the tree. Other
    /// node kinds, including the two roots, are ignored.
    /// </summary>
    private void OnMenuDeleteAll(object sender, EventArgs e)
    {
      TreeListNode node = seeTreeList.GetSelectedNode();
      if (node != null)
      {
        if (node.Tag != null)
        {
          if ((int)node.Tag == (int)TreeNodeIds.Manufacturer)
          {
            this.dbManufacturer = node.GetValue("Id").ToString();
            String msgText = SeeDatabaseControls.Properties.Resources.ValidateDeleteManufacturer;
            String msgTitle = SeeDatabaseControls.Properties.Resources.DialogDelete;
            if (MessageBox.Show(msgText, msgTitle, MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
              this.seeTypeDbQueries.DeleteDbSupplier(this.dbManufacturer);
              this.LoadTreeNodeControl();
              return;
            }
          }
          else if ((int)node.Tag == (int)TreeNodeIds.Goodsgroup)
          {
            this.dbGoodsgroup = node.GetValue("Id").ToString();
            String msgText = SeeDatabaseControls.Properties.Resources.ValidateDeleteGoodsGroup;
            String msgTitle = SeeDatabaseControls.Properties.Resources.DialogDelete;
            if (MessageBox.Show(msgText, msgTitle, MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
              this.seeTypeDbQueries.DeleteDbGoodsGroup(this.dbGoodsgroup);
              this.LoadTreeNodeControl();
            }
          }
        }
      }
    }

    /// <summary>
    /// The node's Id is the stored name. A new name is applied only when it is non-empty and
    /// different, and the tree is rebuilt so renamed nodes appear in their new order and place.
    /// </summary>
    private void OnMenuRename(object sender, EventArgs e)
    {
      TreeListNode node = seeTreeList.GetSelectedNode();
      if (node != null)
      {
        if (node.Tag != null)
        {
          if ((int)node.Tag == (int)TreeNodeIds.Manufacturer)
          {
            String id = node.GetValue("Id").ToString();
            using (SeeTextEditDialog dynamicDialog = new SeeTextEditDialog())
            {
              dynamicDialog.DialogText = SeeDatabaseControls.Properties.Resources.DialogEdit.ToString();
              dynamicDialog.GroupText = SeeDatabaseControls.Properties.Resources.DataGridColumnName.ToString();
              dynamicDialog.EditText = id;

              if (dynamicDialog.ShowDialog() == DialogResult.OK)
              {
                if (dynamicDialog.EditText != "" && dynamicDialog.EditText != id)
                {
                  this.seeTypeDbQueries.RenameDbSupplier(id, dynamicDialog.EditText);
                  this.LoadTreeNodeControl();
                }
              }
            }
          }
          else if ((int)node.Tag == (int)TreeNodeIds.Goodsgroup)
          {
            String id = node.GetValue("Id").ToString();
            using (SeeTextEditDialog dynamicDialog = new SeeTextEditDialog())
            {
              dynamicDialog.DialogText = SeeDatabaseControls.Properties.Resources.DialogEdit.ToString();
              dynamicDialog.GroupText = SeeDatabaseControls.Properties.Resources.DataGridColumnName.ToString();
              dynamicDialog.EditText = id;

              if (dynamicDialog.ShowDialog() == DialogResult.OK)
              {
                if (dynamicDialog.EditText != "" && dynamicDialog.EditText != id)
                {
                  this.seeTypeDbQueries.RenameDbGoodsGroup(id, dynamicDialog.EditText);
                  this.LoadTreeNodeControl();
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// The displayed name of a goods group is "Id description" (built in LoadMasterTreeNodes), so
    /// the description is recovered by cutting off the Id prefix. For example, Id "G1" and name "G1
    /// Relays" give "Relays". An empty new text is accepted and clears the description.
    /// </summary>
    private void OnMenuDescription(object sender, EventArgs e)
    {
      TreeListNode node = seeTreeList.GetSelectedNode();
      if (node != null)
      {
        if (node.Tag != null)
        {
          if ((int)node.Tag == (int)TreeNodeIds.Goodsgroup)
          {
            String id = node.GetValue("Id").ToString();
            String valueWithDescription = node.GetValue("name").ToString();
            String value = "";
            if (valueWithDescription == id)
            {
              value = "";
            }
            else
            {
              value = valueWithDescription.Substring(id.Length).Trim();
            }

            using (SeeTextEditDialog dynamicDialog = new SeeTextEditDialog())
            {
              dynamicDialog.DialogText = SeeDatabaseControls.Properties.Resources.DialogEdit.ToString();
              dynamicDialog.GroupText = SeeDatabaseControls.Properties.Resources.DataGridColumnName.ToString();
              dynamicDialog.EditText = value;

              if (dynamicDialog.ShowDialog() == DialogResult.OK)
              {
                if (dynamicDialog.EditText != value)
                {
                  this.seeTypeDbQueries.RenameDbGoodsGroupDescription(id, dynamicDialog.EditText);
                  this.LoadTreeNodeControl();
                }
              }
            }
          }
        }
      }
    }

    private void OnMenuReload(object sender, EventArgs e)
    {
      this.RefreshTreeNodeControl();
    }

    /// <summary>
    /// Keeps the node that was selected before the reload and passes it back to the tree
    /// afterwards.
    /// </summary>
    private void RefreshTreeNodeControl()
    {
      TreeListNode node = seeTreeList.GetSelectedNode();
      LoadTreeNodeControl();
      seeTreeList.SetSelectedNode(node);
    }

    /// <summary>
    /// Re-reads the favorites file on every call, then rebuilds the tree: an optional Favorites
    /// node with image 4, then one root whose Tag (-1 or -2) selects manufacturers or goods groups
    /// as the first level. The Favorites node is added only when at least one favorite is flagged
    /// true.
    /// </summary>
    public void LoadTreeNodeControl()
    {
      // Add Master nodes

      bool hasFavorites = false;
      if (enableFavorites)
      {
        OnImportFavorites(favoritesFile);
        foreach (KeyValuePair<String, bool> favEntry in mapOfFavorites)
        {
          if (favEntry.Value)
          {
            hasFavorites = true;
            break;
          }
        }
      }

      if (!this.treeListMode)
      {
        TreeListNode favoritesNode = null;

        // Root
        seeTreeList.ClearNodes();
        // Nodes are appended inside an unbound-load bracket. The bracket is closed before
        // LoadMasterTreeNodes, which opens its own.
        seeTreeList.BeginUnboundLoad();


        // Favorites
        if (enableFavorites & hasFavorites)
        {
          int image = 4;
          TreeListNode node = seeTreeList.AppendNode(-1, image, image, image);
          node.SetValue("name", SeeDatabaseControls.Properties.Resources.TreeControlHeaderFavorites.ToString());
          node.SetValue("Id", "");
          node.Tag = (int)TreeNodeIds.Favorites;
          node.HasChildren = false;
          this.LoadMasterTreeNodes(node);
          favoritesNode = node;
        }
        
        // Manufacturers
        TreeListNode rootNode = seeTreeList.AppendNode(-1, (int)TreeNodeIds.Manufacturer, (int)TreeNodeIds.Manufacturer, (int)TreeNodeIds.Manufacturer);
        rootNode.SetValue("name", SeeDatabaseControls.Properties.Resources.TreeControlHeaderManufacturers.ToString());
        rootNode.SetValue("Id", "");
        rootNode.Tag = -1;
        seeTreeList.EndUnboundLoad();
        this.LoadMasterTreeNodes(rootNode);


        // Init
        if (!contactFilter && this.dbTypes == "")
        {
          if (favoritesNode != null)
          {
            // Browse to favorites node
            this.OnSelectNode(favoritesNode);
          }
        }
      }
      else
      {
        // Root
        TreeListNode favoritesNode = null;

        seeTreeList.ClearNodes();
        seeTreeList.BeginUnboundLoad();

        // Favorites
        if (enableFavorites & hasFavorites)
        {
          int image = 4;
          TreeListNode node = seeTreeList.AppendNode(-1, image, image, image);
          node.SetValue("name", SeeDatabaseControls.Properties.Resources.TreeControlHeaderFavorites.ToString());
          node.SetValue("Id", "");
          node.Tag = (int)TreeNodeIds.Favorites;
          node.HasChildren = false;
          this.LoadMasterTreeNodes(node);
          favoritesNode = node;
        }

        // Goodsgroups
        TreeListNode rootNode = seeTreeList.AppendNode(-1, (int)TreeNodeIds.Manufacturer, (int)TreeNodeIds.Manufacturer, (int)TreeNodeIds.Manufacturer);
        rootNode.SetValue("name", SeeDatabaseControls.Properties.Resources.TreeControlHeaderGoodsGroups.ToString());
        rootNode.SetValue("Id", "");
        rootNode.Tag = -2;
        seeTreeList.EndUnboundLoad();
        this.LoadMasterTreeNodes(rootNode);

        // Init
        if (!contactFilter && this.dbTypes == "")
        {
          if (favoritesNode != null)
          {
            // Browse to favorites node
            this.OnSelectNode(favoritesNode);
          }
        }
      }
    }
    
    /// <summary>
    /// Fills the first level under a root node, chosen by its Tag. Each child is marked HasChildren
    /// so it can be expanded later, and the root is expanded.
    /// </summary>
    private void LoadMasterTreeNodes(TreeListNode parentNode)
    {
      if (parentNode != null)
      {
        if (parentNode.Tag != null)
        {
          if ((int)parentNode.Tag == -1)
          {
            seeTreeList.BeginUnboundLoad();

            // Suppliers use the dictionary value as both caption and Id, so Id holds the name that
            // the queries and rename use.
            Dictionary<String, String> mapOfManufacturers = SeeTypeDbQueries.GetDbMapOfSuppliers();
            foreach (KeyValuePair<String, String> item in mapOfManufacturers)
            {
              int image = (int)TreeNodeIds.Goodsgroup;
              TreeListNode itemNode = seeTreeList.AppendNode(parentNode.Id, image, image, image);
              itemNode.SetValue("name", item.Value);
              itemNode.SetValue("Id", item.Value);
              itemNode.Tag = (int)TreeNodeIds.Manufacturer;
              itemNode.HasChildren = true;
            }

            parentNode.Expanded = true;
            seeTreeList.EndUnboundLoad();
          }
          else if ((int)parentNode.Tag == -2)
          {
            seeTreeList.BeginUnboundLoad();

            Dictionary<String, String> mapOfGoodsgroupsDescriptions = SeeTypeDbQueries.GetDbMapOfGoodsGroupsDescriptions();
            Dictionary<String, String> mapOfGoodsgroups = SeeTypeDbQueries.GetDbMapOfGoodsGroups();
            foreach (KeyValuePair<String, String> item in mapOfGoodsgroups)
            {
              int image = (int)TreeNodeIds.Goodsgroup;
              TreeListNode itemNode = seeTreeList.AppendNode(parentNode.Id, image, image, image);
              // Each goods group key must also exist in the description map, or the indexer
              // throws. Descriptions are trimmed and appended, so an empty description leaves just
              // the name.
              String description = mapOfGoodsgroupsDescriptions[item.Key].Trim();
              itemNode.SetValue("name", (item.Value + " " + description).Trim());
              itemNode.SetValue("Id", item.Value);
              itemNode.Tag = (int)TreeNodeIds.Goodsgroup;
              itemNode.HasChildren = true;
            }

            parentNode.Expanded = true;
            seeTreeList.EndUnboundLoad();
          }
        }
      }
    }

    /// <summary>
    /// Loads the second level under an expanded node: goods groups of a manufacturer, or
    /// manufacturers of a goods group. Children get image 2 and are not marked HasChildren, so they
    /// cannot be expanded further.
    /// </summary>
    private void LoadSlaveTreeNodes(String parentName, TreeListNode parentNode)
    {
      if (parentNode != null)
      {
        if (parentNode.Tag != null)
        {
          if ((int)parentNode.Tag == (int)TreeNodeIds.Manufacturer)
          {
            Dictionary<String, String> mapOfGoodsgroupsDescriptions = SeeTypeDbQueries.GetDbMapOfGoodsGroupsDescriptions();
            Dictionary<String, String> mapOfSupplierGoodgroups = SeeTypeDbQueries.GetDbMapOfSupplierGoodsGroups(parentName);
            foreach (KeyValuePair<String, String> item in mapOfSupplierGoodgroups)
            {
              int image = 2;
              TreeListNode itemNode = seeTreeList.AppendNode(parentNode.Id, image, image, image);

              String description = mapOfGoodsgroupsDescriptions[item.Key].Trim();
              itemNode.SetValue("name", (item.Value + " " + description).Trim());
              itemNode.SetValue("Id", item.Value);
              itemNode.Tag = (int)TreeNodeIds.Goodsgroup;
            }
          }
          else if ((int)parentNode.Tag == (int)TreeNodeIds.Goodsgroup)
          {
            Dictionary<String, String> mapOfGoodsgroupDbSupplier = SeeTypeDbQueries.GetDbMapOfGoodsGroupSuppliers(parentName);
            foreach (KeyValuePair<String, String> item in mapOfGoodsgroupDbSupplier)
            {
              int image = 2;
              TreeListNode itemNode = seeTreeList.AppendNode(parentNode.Id, image, image, image);
              itemNode.SetValue("name", item.Value);
              itemNode.SetValue("Id", item.Value);
              itemNode.Tag = (int)TreeNodeIds.Manufacturer;
            }
          }
        }
      }
    }

    /// <summary>
    /// The map is emptied only when the file exists, so a missing file keeps the current favorites.
    /// Each Equipment element's name attribute becomes a key, and its flag comes from
    /// GetDbTypeAdded. A repeated name in the file would make Add throw.
    /// </summary>
    private void OnImportFavorites(String fileName)
    {
      if (File.Exists(commonPath + fileName))
      {
        mapOfFavorites.Clear();
        using (XmlReader reader = XmlReader.Create(commonPath + fileName))
        {
          reader.MoveToContent();
          while (reader.Read())
          {
            if (reader.NodeType == XmlNodeType.Element && reader.Name == "Equipment")
            {
              String name = reader.GetAttribute("name");
              mapOfFavorites.Add(name, this.seeTypeDbQueries.GetDbTypeAdded(name));
            }
          }
        }
      }
    }

    /// <summary>
    /// Overwrites the whole file with every key in the map, whatever its flag, as an Equipments
    /// element holding one Equipment element per id. Nothing is written when commonPath does not
    /// exist.
    /// </summary>
    private void OnExportFavorites(String fileName)
    {
      if (Directory.Exists(commonPath))
      {
        using (XmlWriter writer = XmlWriter.Create(commonPath + fileName))
        {
          writer.WriteStartDocument();
          writer.WriteStartElement("Equipments");
          foreach (KeyValuePair<String, bool> favEntry in mapOfFavorites)
          {
            writer.WriteStartElement("Equipment");
            writer.WriteAttributeString("name", favEntry.Key);
            writer.WriteEndElement();
          }
          writer.WriteEndElement();
          writer.WriteEndDocument();
        }
      }
    }

    /// <summary>
    /// Answers the query object's overwrite conflict callback. A positive result comes from OK and
    /// a negative one from cancel or from overwriting being disabled. A magnitude of 2 means the
    /// answer covers all remaining conflicts, and 1 means only this one.
    /// </summary>
    private int OnEditTypeDialog(String equipmentId, Dictionary<String, String> mapOfProperty, Dictionary<String, String> mapOfChanges)
    {
      if (!this.enableOverwriteEntries)
      {
        return -2;
      }

      if (this.enableOverwritePropertiesWarning)
      {
        using (SeeEditTypeValidateDialog dynamicDialog = new SeeEditTypeValidateDialog())
        {
          dynamicDialog.SeeTypeDbQueries = this.seeTypeDbQueries;
          dynamicDialog.MapOfProperties = mapOfProperty;
          dynamicDialog.MapOfChanges = mapOfChanges;

          DialogResult ret = dynamicDialog.ShowDialog();

          // The wait cursor is set again after the modal dialog, because the caller continues the
          // long-running import.
          Cursor.Current = Cursors.WaitCursor;

          if (ret == DialogResult.OK)
          {
            if (dynamicDialog.ProcessForAllConflicts)
            {
              return 2;
            }
            else
            {
              return 1;
            }
          }
          else
          {
            if (dynamicDialog.ProcessForAllConflicts)
            {
              return -2;
            }
            else
            {
              return -1;
            }
          }
        }
      }
      else
      {
        return 2;
      }
    }
    
    /// <summary>
    /// Loads the web catalog library by reflection from the common program files folder, chosen by
    /// process pointer size. It downloads equipment XML and symbols into commonPath and symbolPath,
    /// imports them, and reloads the tree in every outcome.
    /// </summary>
    private void OnCatalog(object sender, EventArgs e)
    {
      String fileName = this.commonPath + "SeeWebCatalog.xml";
      
      // Locate Web Catalogue Library
      String dirPath = "";
      String dirBasePath = "";

      if (IntPtr.Size > 4)
        dirBasePath = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
      else
        dirBasePath = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFilesX86);

      dirPath = dirBasePath + "\\ZENSADEX+ELRABEX\\SeeWebCatalog\\3\\SeeWebCatalogCalviRa.v3.1.dll";

      if (File.Exists(dirPath))
      {
        // When no serial number is set, fixed defaults are stored into both the serial number and
        // the password fields for this and later calls.
        if (this.serialNumber == "")
        {
          this.serialNumber = "seeanonim";
          this.password = "-1";
        }

        Assembly assemblyWebCatalog = Assembly.LoadFrom(dirPath);
        if (assemblyWebCatalog != null)
        {
          // Create Internal CLR instance
          Type type = assemblyWebCatalog.GetType("SeeWebCatalogCalviRa.WebCatalog");

          // Create symobl-download file name
          String fileSymbolName = "SeeWebCatalogSymbols.xml";

          // Delete symbol-download file from I/O
          if (File.Exists(this.symbolPath + fileSymbolName))
          {
            File.Delete(this.symbolPath + fileSymbolName);
          }

          // Check the system path for localized language files
          String systemPath = this.systemPath;
          // Uses a UI culture subfolder when it contains MapFields.xml. For example, a culture
          // "de-DE" with systemPath\\de-DE\\MapFields.xml present makes that subfolder the config
          // folder.
          String subDir = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
          if (File.Exists(Path.Combine(this.systemPath, subDir + "\\MapFields.xml")))
          {
            systemPath = Path.Combine(this.systemPath, subDir);
          }

          type.InvokeMember("SetConfigFolder",
            BindingFlags.Static | BindingFlags.Public | BindingFlags.InvokeMethod,
            null,
            null,
            new object[] { systemPath });

          // Download Symboles and Files
          int result = (int)type.InvokeMember("GetEquipmentsAndSymbols",
            BindingFlags.Static | BindingFlags.Public | BindingFlags.InvokeMethod,
            null,
            null,
            new object[] { this.serialNumber, this.password, this.languageId, fileName, this.symbolPath + fileSymbolName });

          // A result of 1 means the files were produced and are imported. A result of 0 is treated
          // as a silent outcome. Other codes are turned into fixed messages, and unknown ones show
          // the number.
          if (result == 1)
          {
            this.seeTypeDbQueries.AnalyseChanges = this.enableAnalyseReport;
            
            // Instert System DataSet into Database
            DataSet dataSet = this.seeTypeDbQueries.ImportXmlSpreadsheetFile(fileName);
            if (dataSet != null)
            {
              // Insert Symbols
              if (File.Exists(this.symbolPath + fileSymbolName))
              {
                // The symbol import is called even when the file is absent; the flag only records
                // that a symbol file was present.
                this.isSymbolsDownloaded = true;
              }
              this.seeTypeDbQueries.ImportSeeWebXmlSymbols(this.symbolPath, fileSymbolName);

              // Insert DbTypes
              this.seeTypeDbQueries.ImportTypesByDataSet(dataSet, false, new DateTime(), new DateTime(), "12001026", false, -1, -1, "", "", null);

              if (this.enableAnalyseReport)
              {
                this.LaunchAnalyseChangesReport();
              }
            }
          }
          else
          {
            if (result != 0)
            {
              if (result == -1) MessageBox.Show("Wrong parameters - At least one string parameter is empty...");
              else if (result == 101) MessageBox.Show("Error during creation XML file...");
              else if (result == 102) MessageBox.Show("Download WEB equipment's failed...");
              else if (result == 103) MessageBox.Show("Error during reading MapContacts.xml...");
              else if (result == 104) MessageBox.Show("Error during reading ClassDescriptions.xml...");
              else if (result == 105) MessageBox.Show("Error during reading MapFields.xml...");
              else if (result == 106) MessageBox.Show("XML validation failed: MapContacts.xml...");
              else if (result == 107) MessageBox.Show("XML validation failed: ClassDescriptions.xml...");
              else if (result == 108) MessageBox.Show("XML validation failed: MapFields.xml...");
              else MessageBox.Show(String.Format("Internal error code {0} returned from web catalogue request...", result));
            }
          }
        }
      }
      else
      {
        MessageBox.Show("File is missing...\n" + dirPath);
      }

      this.LoadTreeNodeControl();
    }

    /// <summary>
    /// Rebuilds the side panel for the focused row: each stored property gets a translated label
    /// and its category text. The "12000015" property is shown as a hyperlink and the rest as plain
    /// strings. The "12000007" value picks the logo file.
    /// </summary>
    private void UpdatePropertyGrid()
    {
      this.seeDataPropertyGrid.ClearProperties();

      String manufacturerName = "";

      String equipmentId = GetSelectedEquipment();
      if (equipmentId != "")
      {
        Dictionary<String, String> properties = this.seeTypeDbQueries.GetDbMapOfTypeProperties(equipmentId, true);
        foreach (KeyValuePair<String, String> item in properties)
        {
          String typeId = item.Key;
          String propertyText = this.seeTypeDbQueries.GetTranslation(item.Key);
          String propertyValue = item.Value;
          String maskText = this.seeTypeDbQueries.GetCategory(item.Key, true);

          if (typeId == "12000015")
          {
            this.seeDataPropertyGrid.AddHyperlinkProperty(typeId, propertyText, propertyValue, maskText, false, true);
          }
          else
          {
            this.seeDataPropertyGrid.AddStringProperty(typeId, propertyText, propertyValue, maskText, true, false);
          }
        }

        // For Logos
        if (properties.ContainsKey("12000007"))
        {
          manufacturerName = properties["12000007"];
        }
      }

      if (enableManufaturerLogos)
      {
        // The logo path is symbolPath, then "\\Logos\\", the manufacturer value and ".png". With
        // no focused row the name is empty and the file name becomes ".png", which is normally
        // absent, so the logo panel is hidden.
        String imageFileName = symbolPath + "\\Logos\\" + manufacturerName + ".png";
        
        if (!File.Exists(imageFileName))
        {
          this.pictureBox.Image = null;
          this.pictureBox.Invalidate();
          this.splitContainerControl3.PanelVisibility = DevExpress.XtraEditors.SplitPanelVisibility.Panel1;
        }
        else
        {
          // The colour of pixel (1,1) is made transparent, so the logo's background near the
          // corner blends in; the image must be at least 2 by 2 pixels.
          Bitmap bmp = (Bitmap)LoadPicture(imageFileName);
          Color pixelColor = bmp.GetPixel(1, 1);
          bmp.MakeTransparent(pixelColor);

          this.pictureBox.Image = bmp;
          this.splitContainerControl3.PanelVisibility = DevExpress.XtraEditors.SplitPanelVisibility.Both;
        }
      }
      else
      {
        // With logos disabled, only the property panel is shown.
        this.splitContainerControl3.PanelVisibility = DevExpress.XtraEditors.SplitPanelVisibility.Panel1;
      }

      this.seeDataPropertyGrid.UpdatePropertyGrid();
    }

    /// <summary>
    /// Handles editor clicks from the property grid. Only the hyperlink property with an absolute
    /// http or https address is opened with the shell's default handler; other schemes and relative
    /// text are ignored. The method returns false in every case.
    /// </summary>
    private bool OnPropertyEditor(object _dataObject, String _property, String _value)
    {
      if (_property == "12000015" && _value != "")
      {
        Uri link;
        if (Uri.TryCreate(_value.Trim(), UriKind.Absolute, out link) &&
            (link.Scheme == Uri.UriSchemeHttp || link.Scheme == Uri.UriSchemeHttps))
        {
          System.Diagnostics.Process.Start(link.AbsoluteUri);
        }
      }

      return false;
    }

    /// <summary>
    /// Keeps the side panel in step with the focused grid row.
    /// </summary>
    private void OnFocuedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
    {
      UpdatePropertyGrid();
    }
  } // public partial class SeeEquipmentGrid 
}
