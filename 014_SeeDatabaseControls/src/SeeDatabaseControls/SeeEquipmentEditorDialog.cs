/*
 * Wraps the equipment editor in a form, forwards every setter to it and adds window-level
 * behaviour. Construction sets the global flag and, optionally, the UI culture before the designer
 * builds the controls. Initialize then starts the editor and restores the saved size and position
 * from the common path. Every way of closing the form (Escape, the editor's close button or the
 * window frame) ends in OnClosing, which saves the window geometry and uninitializes the editor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SeeTypeDbUtilities;

namespace SeeDatabaseControls
{
  using System.Globalization;
  using System.Threading;

  public partial class SeeEquipmentEditorDialog : DevExpress.XtraEditors.XtraForm
  {
    /// <summary>
    /// Sets the global Zallanex flag before InitializeComponent so child controls built there see
    /// the final value.
    /// </summary>
    public SeeEquipmentEditorDialog(bool isZallanexVer = false)
    {
      // The flag is static and process-wide, so a later dialog built with a different argument
      // changes it for every instance.
      SeeGlobalSettings.ZallanexVersion = isZallanexVer;

      InitializeComponent();

      if (SeeGlobalSettings.ZallanexVersion) {
        Icon = SeeDatabaseControls.Properties.Resources.Eye_sch;
      }

      seeEquipmentEditor.OnOkCancelDialogClose += OnClose;
    }

    public SeeEquipmentEditorDialog(string cultureId = "", bool isZallanexVer = false)
    {
      SeeGlobalSettings.ZallanexVersion = isZallanexVer;

      // Changing the thread's UI culture before InitializeComponent makes ApplyResources load the
      // matching localized texts and layout. An empty cultureId keeps the current culture, and a
      // changed culture stays in force for the thread after the dialog closes.
      if (cultureId != "") {
        CultureInfo culture = new CultureInfo(cultureId);
        Thread.CurrentThread.CurrentUICulture = culture;
      }

      InitializeComponent();

      if (SeeGlobalSettings.ZallanexVersion) {
        Icon = SeeDatabaseControls.Properties.Resources.Eye_sch;
      }

      seeEquipmentEditor.OnOkCancelDialogClose += OnClose;
    }

    public void Initialize()
    {
      seeEquipmentEditor.Initialize();

      // SetCommonPath must come first, otherwise the shared common path is empty, no directory
      // matches and nothing is restored.
      SeeFormSettings.ImportFormSettings(this);

      if (SeeGlobalSettings.ZallanexVersion) {
        // With the flag set this replaces the whole title, including any project suffix added by
        // an earlier SetDbPath call.
        Text = SeeDatabaseControls.Properties.Resources.EquipmentEditorTitle;
      }
    }

    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
      if (keyData == Keys.Escape) {
        Close();
        return true;
      } else return base.ProcessCmdKey(ref msg, keyData);
    }

    private void OnClose(object sender, EventArgs e)
    {
      // Marks the result as Cancel because the editor offers no OK path.
      DialogResult = DialogResult.Cancel;
      Close();
    }

    private void OnClosing(object sender, FormClosingEventArgs e)
    {
      // Geometry is saved before the editor is torn down, and only if the common path still names
      // an existing directory.
      SeeFormSettings.ExportFormSettings(this);
      
      seeEquipmentEditor.UnInitialize();
    }

    public void SetSeeTypeDbQueries(SeeTypeDbQueries seeTypeDbQueries)
    {
      seeEquipmentEditor.SetSeeTypeDbQueries(seeTypeDbQueries);
    }

    public void SetDbPath(string value)
    {
      seeEquipmentEditor.SetDbPath(value);

      // For example, a value of "dir\Plant.db" appends " (Plant)" to the title; each call appends
      // again.
      string project = System.IO.Path.GetFileNameWithoutExtension(value);
      Text += " (" + project + ")";
    }

    public void SetSystemPath(string value)
    {
      seeEquipmentEditor.SetSystemPath(value);
    }

    public void SetCommonPath(string value)
    {
      // Stored in the static field shared by every form that saves settings, so it also decides
      // where other forms read and write their files.
      SeeFormSettings.commonPath = value;
      seeEquipmentEditor.SetCommonPath(value);
    }

    public void SetSymbolPath(string value)
    {
      seeEquipmentEditor.SetSymbolPath(value);
    }

    public void InitSkinStyles()
    {
      Application.EnableVisualStyles();
      // Registers the extra DevExpress skins so SetSkinName can select one of them, so it has to
      // be called before SetSkinName.
      DevExpress.UserSkins.BonusSkins.Register();
    }

    public void SetSkinName(string value)
    {
      // A null or empty name keeps the current skin.
      if (string.IsNullOrEmpty(value)) return;
      defaultLookAndFeel.LookAndFeel.SkinName = value;
    }

    public void SetSerialNumber(string value)
    {
      seeEquipmentEditor.SetSerialNumber(value);
    }

    public void SetPassword(string value)
    {
      seeEquipmentEditor.SetPassword(value);
    }

    public void SetLanguageId(int value)
    {
      seeEquipmentEditor.SetLanguageId(value);
    }

    public void ClearFilters()
    {
      seeEquipmentEditor.ClearFilters();
    }

    public void RefreshFilters()
    {
      seeEquipmentEditor.RefreshFilters();
    }

    public void AddChannelModule(string id, string number)
    {
      seeEquipmentEditor.AddChannelModule(id, number);
    }

    public void AddComponentId(string id, string description, string module)
    {
      seeEquipmentEditor.AddComponentId(id, description, module);
    }

    public bool IsSymbolsDownloaded()
    {
      return seeEquipmentEditor.IsSymbolsDownloaded();
    }

    public void HideWebCatalog(bool _hide)
    {
      seeEquipmentEditor.HideWebCatalog(_hide);
    }
  }
}
