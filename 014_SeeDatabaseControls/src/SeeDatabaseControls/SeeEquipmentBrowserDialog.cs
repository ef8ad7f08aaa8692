using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using SeeTypeDbUtilities;

namespace SeeDatabaseControls
{
    /// <summary>
    /// The equipment browser as a dialog: the host (through PelvaVel, by reflection with the
    /// (string) constructor) and the equipment dialog (with the (bool) constructor) set it up with
    /// the Set... calls, Initialize and RefreshFilters, show it, and read the chosen equipments.
    /// OK and Cancel of the browser close the dialog.
    /// </summary>
    public class SeeEquipmentBrowserDialog : DevExpress.XtraEditors.XtraForm
    {
        private readonly SeeEquipmentBrowser seeEquipmentBrowser;
        private readonly DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel = new DevExpress.LookAndFeel.DefaultLookAndFeel();

        public SeeEquipmentBrowserDialog(bool isZallanexVer)
        {
            SeeGlobalSettings.ZallanexVersion = isZallanexVer;
            seeEquipmentBrowser = new SeeEquipmentBrowser();
            InitializeComponent();
        }

        /// <summary>
        /// Switches the thread's UI culture first (an empty id keeps it), so the controls load their
        /// texts in that language.
        /// </summary>
        public SeeEquipmentBrowserDialog(string cultureId)
        {
            if (!string.IsNullOrEmpty(cultureId))
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(cultureId);
            }
            seeEquipmentBrowser = new SeeEquipmentBrowser();
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            Name = "SeeEquipmentBrowserDialog";
            Text = Properties.Resources.DialogGroupEquipment;
            StartPosition = FormStartPosition.CenterParent;
            Size = new System.Drawing.Size(900, 600);
            seeEquipmentBrowser.Name = "seeEquipmentBrowser";
            seeEquipmentBrowser.Dock = DockStyle.Fill;
            Controls.Add(seeEquipmentBrowser);
            seeEquipmentBrowser.OnOkCancelDialogOK += (s, e) => { DialogResult = DialogResult.OK; Close(); };
            seeEquipmentBrowser.OnOkCancelDialogCancel += (s, e) => { DialogResult = DialogResult.Cancel; Close(); };
            FormClosing += (s, e) =>
            {
                SeeFormSettings.ExportFormSettings(this);
                seeEquipmentBrowser.UnInitialize();
            };
        }

        public void Initialize()
        {
            seeEquipmentBrowser.Initialize();
            SeeFormSettings.ImportFormSettings(this);
        }

        public void InitSkinStyles()
        {
            Application.EnableVisualStyles();
            DevExpress.UserSkins.BonusSkins.Register();
        }

        public void SetSkinName(string value)
        {
            if (string.IsNullOrEmpty(value)) return;
            defaultLookAndFeel.LookAndFeel.SkinName = value;
        }

        public void SetSeeTypeDbQueries(SeeTypeDbQueries seeTypeDbQueries) { seeEquipmentBrowser.SetSeeTypeDbQueries(seeTypeDbQueries); }
        public void SetDbPath(string value) { seeEquipmentBrowser.SetDbPath(value); }
        public void SetSystemPath(string value) { seeEquipmentBrowser.SetSystemPath(value); }
        public void SetSymbolPath(string value) { seeEquipmentBrowser.SetSymbolPath(value); }
        public void SetSerialNumber(string value) { seeEquipmentBrowser.SetSerialNumber(value); }
        public void SetPassword(string value) { seeEquipmentBrowser.SetPassword(value); }
        public void SetLanguageId(int value) { seeEquipmentBrowser.SetLanguageId(value); }

        /// <summary>
        /// Also sets where the form settings are read and written, so it comes before Initialize.
        /// </summary>
        public void SetCommonPath(string value)
        {
            SeeFormSettings.commonPath = value;
            seeEquipmentBrowser.SetCommonPath(value);
        }

        public void SetSelectedItemsAsString(string selected) { seeEquipmentBrowser.SetSelectedItemsAsString(selected); }
        public string GetSelectedItemsAsString() { return seeEquipmentBrowser.GetSelectedItemsAsString(); }
        public List<string> GetSelectedItems() { return seeEquipmentBrowser.GetSelectedItems(); }

        public string GetSelectedEquipment(out string _description, out string _equipmentGroup)
        {
            return seeEquipmentBrowser.GetSelectedEquipment(out _description, out _equipmentGroup);
        }

        public string GetSelectedEquipment(out string _description, out string _equipmentGroup, out string _manufacturer)
        {
            return seeEquipmentBrowser.GetSelectedEquipment(out _description, out _equipmentGroup, out _manufacturer);
        }

        public List<string> GetSelectedEquipmentsChannels(int _moduleId, out Dictionary<string, Dictionary<string, string>> _dicChannelsInfo)
        {
            return seeEquipmentBrowser.GetSelectedEquipmentsChannels(_moduleId, out _dicChannelsInfo);
        }

        public List<string> GetSelectedEquipmentsBasicPropertiesAndChannels(int _moduleId, out Dictionary<string, Dictionary<string, string>> _dicChannelsInfo)
        {
            return seeEquipmentBrowser.GetSelectedEquipmentsBasicPropertiesAndChannels(_moduleId, out _dicChannelsInfo);
        }

        public void ClearFilters() { seeEquipmentBrowser.ClearFilters(); }
        public void RefreshFilters() { seeEquipmentBrowser.RefreshFilters(); }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
                Close();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
