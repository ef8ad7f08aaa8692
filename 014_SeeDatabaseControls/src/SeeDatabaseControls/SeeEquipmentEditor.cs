/*
 * Hosts an equipment grid plus a button bar, and forwards configuration calls from its owner
 * straight to the grid. The owner sets paths and credentials first, then calls Initialize, which
 * reads the database file's read-only attribute before starting the grid; UnInitialize releases
 * the grid. The Settings button opens a modal dialog that copies grid options in and writes them
 * back only on OK. The Close button is re-raised as this control's OnOkCancelDialogClose event,
 * and a local hide flag lets the settings dialog hide its web catalog section too.
 */
using System;
using System.Windows.Forms;

using SeeTypeDbUtilities;


namespace SeeDatabaseControls
{
  public partial class SeeEquipmentEditor : DevExpress.XtraEditors.XtraUserControl
  {
    public SeeEquipmentEditor()
    {
      InitializeComponent();

      // A double-click on the grid only gives keyboard focus back to the grid.
      seeEquipmentGrid.OnGridDoubleClick += OnDatabaseExplorerGridDoubleClick;
      seeOkCancelCtrl.OnOkCancelDialogClose += OnClose;
      seeOkCancelCtrl.OnOkCancelDialogSettings += OnSettings;

      // Only Close and Settings are shown, so the close event is the only way out through the
      // button bar.
      seeOkCancelCtrl.SetOkVisibility(false);
      seeOkCancelCtrl.SetCancelVisibility(false);
      seeOkCancelCtrl.SetCloseVisibility(true);
      seeOkCancelCtrl.SetSettingsVisibility(true);
    }

    /// <summary>
    /// Reads the attribute through FileInfo, so the path must name an existing file or the
    /// attribute lookup throws.
    /// </summary>
    public static bool IsFileReadOnly(string FileName)
    {
      System.IO.FileInfo file = new System.IO.FileInfo(FileName);
      return file.IsReadOnly;
    }

    public void Initialize()
    {
      // Runs before the grid's Initialize so the grid starts in the matching mode, which means
      // SetDbPath must already have been called.
      bool readOnly = IsFileReadOnly(seeEquipmentGrid.DbPath);
      seeEquipmentGrid.ReadOnly = readOnly;
      seeEquipmentGrid.Initialize();
    }

    public void UnInitialize()
    {
      seeEquipmentGrid.UnInitialize();
    }

    public void SetSeeTypeDbQueries(SeeTypeDbQueries seeTypeDbQueries)
    {
      seeEquipmentGrid.SeeTypeDbQueries = seeTypeDbQueries;
    }

    public void SetDbPath(string value)
    {
      seeEquipmentGrid.DbPath = value;
    }

    public void SetSystemPath(string value)
    {
      seeEquipmentGrid.SystemPath = value;
    }

    public void SetCommonPath(string value)
    {
      seeEquipmentGrid.CommonPath = value;
    }

    public void SetSymbolPath(string value)
    {
      seeEquipmentGrid.SymbolPath = value;
    }

    public void SetSerialNumber(string value)
    {
      seeEquipmentGrid.SerialNumber = value;
    }

    public void SetPassword(string value)
    {
      seeEquipmentGrid.Password = value;
    }

    public void SetLanguageId(int value)
    {
      seeEquipmentGrid.LanguageId = value;
    }

    public void AddChannelModule(string key, string value)
    {
      seeEquipmentGrid.MapOfChannelModules.Add(key, value);
    }

    public void AddComponentId(string id, string description, string module)
    {
      seeEquipmentGrid.ListOfComponentIds.Add(new SeeComponentId() { Id = id, Description = description, Module = module });
    }

    public void ClearFilters()
    {
      seeEquipmentGrid.ClearFilters();
    }

    public void RefreshFilters()
    {
      seeEquipmentGrid.RefreshFilters();
    }

    public bool IsSymbolsDownloaded()
    {
      return seeEquipmentGrid.IsSymbolsDownloaded;
    }

    public void HideWebCatalog(bool _hide)
    {
      seeEquipmentGrid.HideWebCatalog(_hide);
      // Remembered so that OnSettings can also hide the web catalog section of the settings
      // dialog.
      hideWebCatalog = _hide;
    }

    private void OnDatabaseExplorerGridDoubleClick(string s)
    {
      seeEquipmentGrid.Focus();
    }

    private void OnClose()
    {
      // Re-raises the button bar's close as a standard EventHandler with empty arguments; with no
      // subscribers nothing happens.
      System.EventArgs e = new System.EventArgs();
      if (OnOkCancelDialogClose != null) {
        OnOkCancelDialogClose(this, e);
      }
    }

    private void OnSettings()
    {
      // Options are copied into the dialog, and back into the grid only when the user confirms
      // with OK; any other result leaves the grid unchanged.
      using (SeeDbSettingsDialog dlg = new SeeDbSettingsDialog()) {
        dlg.SeeTypeDbQueries = seeEquipmentGrid.SeeTypeDbQueries;
        dlg.SeeWebCatalogDbUrlPath = seeEquipmentGrid.GetSeeWebCatalogDbUrlPath();
        dlg.SeeWebCatalogDbUrlType = seeEquipmentGrid.GetSeeWebCatalogDbUrlType();
        dlg.SeeWebCatalogDbProxy = seeEquipmentGrid.GetSeeWebCatalogDbProxy();
        dlg.EnableAnalyseReport = seeEquipmentGrid.EnableAnalyseReport;
        dlg.EnableOverwriteEntries = seeEquipmentGrid.EnableOverwriteEntries;
        dlg.EnableOverwritePropertiesWarning = seeEquipmentGrid.EnableOverwritePropertiesWarning;
        dlg.EnableDateFilter = seeEquipmentGrid.EnableDateFilter; 

        // The web catalog section is hidden when either the caller asked for it or the Zallanex
        // variant is active.
        if (hideWebCatalog || SeeGlobalSettings.ZallanexVersion) {
          dlg.HideWebCatalog = true;
        }

        if (dlg.ShowDialog() == DialogResult.OK) {
          seeEquipmentGrid.SetSeeWebCatalogDbUrlPath(dlg.SeeWebCatalogDbUrlPath);
          seeEquipmentGrid.SetSeeWebCatalogDbUrlType(dlg.SeeWebCatalogDbUrlType);
          seeEquipmentGrid.SetSeeWebCatalogDbProxy(dlg.SeeWebCatalogDbProxy);
          seeEquipmentGrid.EnableAnalyseReport = dlg.EnableAnalyseReport;
          seeEquipmentGrid.EnableOverwriteEntries = dlg.EnableOverwriteEntries;
          seeEquipmentGrid.EnableOverwritePropertiesWarning = dlg.EnableOverwritePropertiesWarning;
          seeEquipmentGrid.EnableDateFilter = dlg.EnableDateFilter;
        }
      }
      // Focus returns to the grid whatever the dialog result was.
      seeEquipmentGrid.Focus();
    }

    public event EventHandler<EventArgs> OnOkCancelDialogClose;

    bool hideWebCatalog = false;
  }
}
