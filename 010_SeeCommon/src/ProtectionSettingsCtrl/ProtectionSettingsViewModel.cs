/*
 * Backs a WPF protection-settings control. It decides which license targets (HASP, FLEX, software
 * local and internet, merged) to offer from the visibility flags, tracks the chosen one in
 * SelectedItem and CurrentTarget, and saves or restores settings through XmlSettings and
 * ProtectionSettingsParser. The constructor builds a default XmlSettings, loads PC license codes
 * from the IEvents provider, builds the target list, selects its first entry, wires the commands
 * and reads the registry flag behind IsGlobalEnabled. SetData replaces xmlSet as a whole and
 * repeats the same fill steps, falling back to defaults when the parser rejects the XML. The
 * commands open proxy, license-management and file dialogs, owned either by a Window passed as
 * parameter or by the OwnerSupport handle.
 */
using DevExpress.Mvvm;
using SeeCommon.ProtectionSettingsCtrl;
using SeeCommon.ProxySettingsDlg;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Xml.Linq;
using ManageLicEvents = SeeCommon.ProtectionConfigControl.ManageLicEvents;

namespace SeeCommon.ProtectionSettingsCtrl
{
    public class ProtectionSettingsViewModel : NotifyPropertyChangedImpl
    {
        #region Обработчик провайдера

        /// <summary>
        /// Host-supplied provider that is queried for license info and license lists and asked to
        /// run the connection and performance tests.
        /// </summary>
        public IEvents Events;
        /// <summary>
        /// Supplies the native window handle used as dialog owner when a command receives no Window
        /// parameter.
        /// </summary>
        public IOwnerSupport OwnerSupport { get; set; }

        #endregion

        #region Конструктоор

        /// <summary>
        /// Set by the Loaded command from its parameter, then passed to each new XmlSettings and to
        /// the wrong-XML message; it is still null when the constructor runs.
        /// </summary>
        public Window parent;
        /// <summary>
        /// Current settings model; SetData replaces it as a whole, after which InitiateXMLSettings
        /// rebuilds the target list from the new instance.
        /// </summary>
        public XmlSettings xmlSet;

        private string appName;
        /// <summary>
        /// The constructor flags are kept so that SetData can rebuild XmlSettings with the same
        /// visibility set.
        /// </summary>
        private bool HaspLocalVisibility;
        private bool HaspServerVisibility;
        private bool FlexLocalVisibility;
        private bool FlexServerVisibility;
        private bool SoftLocalVisibility;
        private bool SoftInternetVisibility;
        private bool MergedVisibility;
        private bool _IsGlobalEnabled;

        /// <summary>
        /// Notifies only on a real change; CheckIfGlobalEnabled sets it from the registry.
        /// </summary>
        public bool IsGlobalEnabled
        {
            get { return _IsGlobalEnabled; }
            set
            {
                if (_IsGlobalEnabled != value)
                {
                    _IsGlobalEnabled = value;
                    NotifyPropertyChanged("IsGlobalEnabled");
                }
            }
        }

        /// <summary>
        /// Order matters here: xmlSet must exist before GetPCLicCodes and FillAvailableTargets read
        /// its targets and flags, and the commands must exist before CanExecute is assigned,
        /// because its setter calls RaiseCanExecuteChanged on OpenProxyDialogCommand.
        /// </summary>
        public ProtectionSettingsViewModel(string ApplicationName,
            IEvents events,
            bool HaspLocal,
            bool HaspServer,
            bool FlexLocal,
            bool FlexServer,
            bool SoftwareInternet,
            bool SoftwareLocal,
            bool Merged)
        {
            HaspLocalVisibility = HaspLocal;
            HaspServerVisibility = HaspServer;
            FlexLocalVisibility = FlexLocal;
            FlexServerVisibility = FlexServer;
            SoftLocalVisibility = SoftwareLocal;
            SoftInternetVisibility = SoftwareInternet;
            MergedVisibility = Merged;
            appName = ApplicationName;
            Events = events;
            xmlSet = new XmlSettings("default", parent, OwnerSupport, HaspLocal, HaspServer, FlexLocal, FlexServer, SoftwareInternet, SoftwareLocal, Merged, appName);
            // FLEX local is switched off before the list is built, so FillAvailableTargets leaves
            // it out even when FlexLocal was passed as true.
            xmlSet.IsFlexLocalEnabled = false;
            GetPCLicCodes();
            FillAvailableTargets();
            // When every visibility flag is false the list is empty and SelectedItem stays null.
            if (AvailableTargets.Count > 0)
            {
                SelectedItem = AvailableTargets[0];
            }


            OpenProxyDialogCommand = new DelegateCommand(param => this.OpenProxyDialog(param), param => this.CanExecuteLoadDefaults());
            OpenManageLicDialogCommand = new DelegateCommand(param => this.OpenManageLicDialog(param), param => this.CanExecuteLoadDefaults());
            ToolsCommand = new DelegateCommand(param => this.Tools(param), param => this.CanExecuteLoadDefaults());
            TestPerformanceCommand = new DelegateCommand(param => this.TestPerformance(param), param => this.CanExecuteLoadDefaults());
            TestConnectionCommand = new DelegateCommand(param => this.TestConnection(param), param => this.CanExecuteLoadDefaults());
            OpenLicFileCommand = new DelegateCommand(param => this.OpenLicFile(param), param => this.CanExecuteLoadDefaults());
            LoadedCommand = new DelegateCommand(param => this.Loaded(param), param => this.CanExecuteLoadDefaults());
            CanExecute = true;

            CheckIfGlobalEnabled();
        }

        /// <summary>
        /// On a 64-bit OS the value is read from both the 32-bit and 64-bit registry views and kept
        /// only when the two agree. For example, 1 and 1 gives 1, which enables the flag, while 1
        /// and -1 (value missing in one view) gives -1, which disables it. Only the value 1 turns
        /// IsGlobalEnabled on.
        /// </summary>
        private void CheckIfGlobalEnabled()
        {
            int tmp = 0;
            string KeyPath = @"Software\ELVOTOR\SeeStencil\v4.0\9\";
            string KeyName = "USEGLOBAL";

            if (Environment.Is64BitOperatingSystem)
            {
                //Читаем реестр и 32 и 64 битного приложения (если ОС 64 битная) и берем из них только общее значение
                int v32 = ReadDWord32Or64(KeyPath, KeyName, false);
                int v64 = ReadDWord32Or64(KeyPath, KeyName, true);
                tmp = (v32 == v64) ? v32 : -1;
            }
            else
            {
                tmp = ReadDWord32Or64(KeyPath, KeyName, false);
            }
            IsGlobalEnabled = tmp == 1;

        }

        /// <summary>
        /// Returns -1 when the key or the value is absent. It also returns -1 when the stored value
        /// is not a boxed int, because the failed cast is swallowed. Otherwise it returns the
        /// stored DWORD.
        /// </summary>
        private int ReadDWord32Or64(string KeyPath, string KeyName, bool Is64Bits)
        {
            int n = -1;

            Microsoft.Win32.RegistryKey hKey;
            if (!Is64Bits)
                hKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32);
            else
                hKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64);

            Microsoft.Win32.RegistryKey key = hKey.OpenSubKey(KeyPath);
            if (key != null)
            {
                try
                {
                    if (key.GetValue(KeyName) != null)
                    {
                        n = (int)key.GetValue(KeyName);
                    }
                }
                catch (Exception)
                {
                }
            }
            return n;
        }

        /// <summary>
        /// Asks the provider for the local (true) and then the internet (false) software license
        /// XML, and copies the root PCLicenseCode attribute into softLocal and softNet. Any failure
        /// in a step, such as bad XML, a missing attribute or a throwing provider, writes "0"
        /// instead. Each target is written only when it exists.
        /// </summary>
        private void GetPCLicCodes()
        {
            string xmlSoftLocal;
            string res;
            try
            {
                Events.GetSoftwareLicenseInfo(true, out xmlSoftLocal);
                res = XDocument.Parse(xmlSoftLocal).Root.Attribute("PCLicenseCode").Value;
                if (xmlSet.softLocal != null)
                {
                    xmlSet.softLocal.PCLicID = res;
                }
            }
            catch
            {
                if (xmlSet.softLocal != null)
                {
                    xmlSet.softLocal.PCLicID = "0";
                }
            }
            // This is a separate try, so a failure on the local query does not skip the internet
            // one.
            try
            {
                Events.GetSoftwareLicenseInfo(false, out xmlSoftLocal);
                res = XDocument.Parse(xmlSoftLocal).Root.Attribute("PCLicenseCode").Value;
                if (xmlSet.softNet != null)
                {
                    xmlSet.softNet.PCLicID = res;
                }
            }
            catch
            {
                if (xmlSet.softNet != null)
                {
                    xmlSet.softNet.PCLicID = "0";
                }
            }
        }

        /// <summary>
        /// Builds the list in a fixed order: HASP local, HASP server, FLEX local, FLEX server, soft
        /// local, soft internet, merged. HASP entries are new objects, but the others are the
        /// instances held by xmlSet, so edits made in the UI go straight into the settings. FLEX
        /// local and soft local are added only when their Enabled flag is also set.
        /// </summary>
        public void FillAvailableTargets()
        {
            List<BaseTarget> tmp = new List<BaseTarget>();
            if (xmlSet.IsHaspLocalVisible)
            {
                tmp.Add(new HASPLocal());
            }
            if (xmlSet.IsHaspServerVisible)
            {
                tmp.Add(new HASPServer());
            }
            if (xmlSet.IsFlexLocalVisible && xmlSet.IsFlexLocalEnabled)
            {
                // The subscription makes any edit of a target raise a "Values" change on this view
                // model.
                xmlSet.flexLocal.PropertyChanged += TargetPropertyChanged;
                tmp.Add(xmlSet.flexLocal);
            }
            if (xmlSet.IsFlexServerVisible)
            {
                xmlSet.flexServer.PropertyChanged += TargetPropertyChanged;
                tmp.Add(xmlSet.flexServer);
            }
            if (xmlSet.IsSoftLocalVisible && xmlSet.IsSoftLocalEnabled)
            {
                xmlSet.softLocal.PropertyChanged += TargetPropertyChanged;
                tmp.Add(xmlSet.softLocal);
            }
            if (xmlSet.IsSoftServerVisible)
            {
                xmlSet.softNet.PropertyChanged += TargetPropertyChanged;
                tmp.Add(xmlSet.softNet);
            }
            if (xmlSet.IsMergedVisible)
            {
                xmlSet.merged.PropertyChanged += TargetPropertyChanged;
                tmp.Add(xmlSet.merged);
            }
            // Assigning a new list, rather than changing the old one, raises the AvailableTargets
            // notification so bound lists refresh.
            AvailableTargets = tmp;
        }

        /// <summary>
        /// Re-raises any property change of a target as a "Values" notification on the view model.
        /// </summary>
        private void TargetPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyPropertyChanged("Values");
        }

        private List<BaseTarget> _AvailableTargets;

        public List<BaseTarget> AvailableTargets
        {
            get { return _AvailableTargets; }
            set
            {
                _AvailableTargets = value;
                NotifyPropertyChanged("AvailableTargets");
            }
        }

        private BaseTarget _CurrentTarget;

        public BaseTarget CurrentTarget
        {
            get { return _CurrentTarget; }
            set
            {
                _CurrentTarget = value;
                NotifyPropertyChanged("CurrentTarget");
            }
        }

        private BaseTarget _SelectedItem;

        public BaseTarget SelectedItem
        {
            get { return _SelectedItem; }
            // Has no equality check, so every assignment notifies; it also sets CurrentTarget, so
            // both always point to the same target.
            set
            {
                _SelectedItem = value;
                NotifyPropertyChanged("SelectedItem");
                CurrentTarget = value;
            }
        }

        #endregion

        #region Работа с Xml

        /// <summary>
        /// Pushes the current state of the view model into xmlSet first, so the XML the parser
        /// builds includes the latest UI edits.
        /// </summary>
        public string GetData()
        {
            xmlSet.ImportSettingsFromModel(this);
            return ProtectionSettingsParser.CreateXml(this);
        }

        /// <summary>
        /// Loads settings from XML in three steps: build XmlSettings from the text, fill the
        /// targets, then let ChooseItem match the stored choice. If ChooseItem reports failure, the
        /// settings are rebuilt from null as defaults, the wrong-XML message is shown unless the
        /// rejected XmlSettings already showed one, and ChooseItem runs again.
        /// </summary>
        public void SetData(string Xml)
        {
            xmlSet = new XmlSettings(Xml, parent, OwnerSupport, HaspLocalVisibility, HaspServerVisibility, FlexLocalVisibility, FlexServerVisibility, SoftInternetVisibility, SoftLocalVisibility, MergedVisibility, appName);
            InitiateXMLSettings();
            bool res = ProtectionSettingsParser.ChooseItem(xmlSet, this);
            if (!res)
            {
                // Read before xmlSet is replaced, because the flag belongs to the rejected
                // instance.
                bool ShowWrongXmlMessage = !xmlSet.WrongXmlShown;
                xmlSet = new XmlSettings(null, parent, OwnerSupport, HaspLocalVisibility, HaspServerVisibility, FlexLocalVisibility, FlexServerVisibility, SoftInternetVisibility, SoftLocalVisibility, MergedVisibility, appName);
                InitiateXMLSettings();
                if (ShowWrongXmlMessage)
                {
                    ProtectionSettingsParser.WrongXml(parent, OwnerSupport, appName);
                }
                ProtectionSettingsParser.ChooseItem(xmlSet, this);
            }
            // Fallback when neither attempt produced a selection: take the first available target,
            // or stay null when the list is empty.
            if (SelectedItem == null)
            {
                if (AvailableTargets.Count > 0)
                {
                    SelectedItem = AvailableTargets[0];
                }
            }
        }

        /// <summary>
        /// Creates a default object for each visible target that the XML did not supply, so the
        /// later steps find non-null instances. It then refreshes the license codes and the target
        /// list. HASP targets need nothing here because FillAvailableTargets creates them.
        /// </summary>
        private void InitiateXMLSettings()
        {
            if (xmlSet.IsFlexLocalVisible && xmlSet.flexLocal == null) xmlSet.flexLocal = new FLEXLocal();
            if (xmlSet.IsFlexServerVisible && xmlSet.flexServer == null) xmlSet.flexServer = new FLEXServer();
            if (xmlSet.IsSoftLocalVisible && xmlSet.softLocal == null) xmlSet.softLocal = new SoftLocal();
            if (xmlSet.IsSoftServerVisible && xmlSet.softNet == null) xmlSet.softNet = new SoftNet();
            if (xmlSet.IsMergedVisible && xmlSet.merged == null) xmlSet.merged = new Merged();
            GetPCLicCodes();
            FillAvailableTargets();
        }
        
        /// <summary>
        /// Checks only the selected target and returns false when one of its required fields is
        /// empty. FLEX local needs an existing file and FLEX server needs a server name. softNet
        /// needs a serial and a password, and softLocal additionally needs a server and a port.
        /// Merged needs a server name only when its FLEX server part is on. HASP targets always
        /// pass, and matching is by exact runtime type.
        /// </summary>
        public bool CheckSettings()
        {
            if (xmlSet.IsFlexLocalVisible && SelectedItem.GetType() == xmlSet.flexLocal.GetType())
            {
                if (string.IsNullOrEmpty(xmlSet.flexLocal.FilePath) || !System.IO.File.Exists(xmlSet.flexLocal.FilePath))
                {
                    return false;
                }
            }
            if (xmlSet.IsFlexServerEnabled && SelectedItem.GetType() == xmlSet.flexServer.GetType())
            {
                if (string.IsNullOrEmpty(xmlSet.flexServer.ServerName))
                {
                    return false;
                }
            }
            if (xmlSet.IsSoftServerEnabled && SelectedItem.GetType() == xmlSet.softNet.GetType())
            {
                if (string.IsNullOrEmpty(xmlSet.softNet.SerialNo) || string.IsNullOrEmpty(xmlSet.softNet.Password))
                {
                    return false;
                }
            }
            if (xmlSet.IsSoftLocalEnabled && SelectedItem.GetType() == xmlSet.softLocal.GetType())
            {
                if (string.IsNullOrEmpty(xmlSet.softLocal.SerialNo) || string.IsNullOrEmpty(xmlSet.softLocal.Password) || string.IsNullOrEmpty(xmlSet.softLocal.ServerName) || string.IsNullOrEmpty(xmlSet.softLocal.Port))
                {
                    return false;
                }
            }
            if (xmlSet.IsMergedEnabled && SelectedItem.GetType() == xmlSet.merged.GetType())
            {
                if (xmlSet.merged.IsFLEXServerEnabled && string.IsNullOrEmpty(xmlSet.merged.ServerName))
                {
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region Команды

        #region Общие

        /// <summary>
        /// Walks up the visual tree recursively and returns the first Window it finds, or null when
        /// it reaches the root without finding one.
        /// </summary>
        public static Window GetParentWindow(DependencyObject child)
        {
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);

            if (parentObject == null) return null;

            Window parent = parentObject as Window;
            if (parent != null)
                return parent;
            else
                return GetParentWindow(parentObject);
        }



        #endregion

        #region Комманда открытия формы настроек Proxy

        public DelegateCommand OpenProxyDialogCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Snapshots every proxy field before the dialog opens, because the dialog receives
        /// softNet.proxySet itself. On OK, if any field changed, the dialog's proxySet becomes the
        /// stored one. Otherwise the snapshot is written back, which undoes any edits made through
        /// the shared object.
        /// </summary>
        public void OpenProxyDialog(object Param)
        {
            Window parentWin = Param as Window;

            bool OldUseProxy = xmlSet.softNet.proxySet.UseProxy;
            bool OldUseAuth = xmlSet.softNet.proxySet.UseAuth;
            bool OldExcludeAddr = xmlSet.softNet.proxySet.ExcludeAddr;
            string OldAddress = xmlSet.softNet.proxySet.Address;
            string OldPort = xmlSet.softNet.proxySet.Port;
            string OldUserName = xmlSet.softNet.proxySet.UserName;
            string OldPassword = xmlSet.softNet.proxySet.Password;
            string OldExcludedAddresses = xmlSet.softNet.proxySet.ExcludedAddresses;

            ProxySettingsDlg.ProxySettingsDlg dlg = new ProxySettingsDlg.ProxySettingsDlg(parentWin, xmlSet.softNet.proxySet, appName);
            // Without a WPF parent, the host's native handle becomes the owner, so the dialog is
            // tied to the host window.
            if (parentWin == null)
            {
                IOwnerSupport OwnerSupportManager = OwnerSupport;
                if (OwnerSupportManager != null)
                {
                    WindowInteropHelper helper = new WindowInteropHelper(dlg);
                    helper.Owner = OwnerSupportManager.Handle;
                }
            }

            dlg.ShowDialog();

            // DialogResult is nullable, so anything other than true, including null when the
            // window is just closed, takes the restore path.
            if (dlg.DialogResult == true)
            {
                if (OldUseProxy != xmlSet.softNet.proxySet.UseProxy ||
                    OldUseAuth != xmlSet.softNet.proxySet.UseAuth ||
                    OldExcludedAddresses != xmlSet.softNet.proxySet.ExcludedAddresses ||
                    OldPassword != xmlSet.softNet.proxySet.Password ||
                    OldExcludeAddr != xmlSet.softNet.proxySet.ExcludeAddr ||
                    OldAddress != xmlSet.softNet.proxySet.Address ||
                    OldPort != xmlSet.softNet.proxySet.Port ||
                    OldUserName != xmlSet.softNet.proxySet.UserName)
                {
                    xmlSet.softNet.proxySet = dlg.proxySet;
                }
            }
            else
            {
                xmlSet.softNet.proxySet.UseProxy = OldUseProxy;
                xmlSet.softNet.proxySet.UseAuth = OldUseAuth;
                xmlSet.softNet.proxySet.ExcludeAddr = OldExcludeAddr;
                xmlSet.softNet.proxySet.Address = OldAddress;
                xmlSet.softNet.proxySet.Port = OldPort;
                xmlSet.softNet.proxySet.UserName = OldUserName;
                xmlSet.softNet.proxySet.Password = OldPassword;
                xmlSet.softNet.proxySet.ExcludedAddresses = OldExcludedAddresses;
            }
        }

        #endregion

        #region Комманда открытия формы управления лицензиями

        public DelegateCommand OpenManageLicDialogCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Encrypts the soft settings into xmlSet first, then asks the provider for the license
        /// list of the selected soft target: internet with false, local with true. For any other
        /// target xml stays null, and the dialog opens with null. EditPossible is always true.
        /// </summary>
        public void OpenManageLicDialog(object Param)
        {
            Window parentWin = Param as Window;

            string xml = null;
            bool EditPossible = true;

            xmlSet.EncryptSoftSettings(this);

            if (xmlSet.softNet != null && SelectedItem.GetType() == xmlSet.softNet.GetType())
            {
                Events.GetSoftwareLicensesList(false, xmlSet.SOFT_INTERNET_SETTINGS, out xml);
            }
            if (xmlSet.softLocal != null && SelectedItem.GetType() == xmlSet.softLocal.GetType())
            {
                Events.GetSoftwareLicensesList(true, xmlSet.SOFT_LOCAL_SETTINGS, out xml);
            }

            ManageLicenseDlg dlg = new ManageLicenseDlg(xml, EditPossible, parentWin, new ManageLicEvents(this));
            // The same owner fallback as in the proxy dialog: the OwnerSupport handle is used when
            // no Window was passed.
            if (parentWin == null)
            {
                IOwnerSupport OwnerSupportManager = OwnerSupport;
                if (OwnerSupportManager != null)
                {
                    WindowInteropHelper helper = new WindowInteropHelper(dlg);
                    helper.Owner = OwnerSupportManager.Handle;
                }
            }

            dlg.ShowDialog();
        }

        #endregion

        #region Комманда показа дополнительных действий

        public DelegateCommand ToolsCommand
        {
            get;
            set;
        }

        /// <summary>
        /// The command parameter is expected to be the Button itself. Its context menu is enabled,
        /// anchored to the button and opened below it.
        /// </summary>
        public void Tools(object Param)
        {
            (Param as System.Windows.Controls.Button).ContextMenu.IsEnabled = true;
            (Param as System.Windows.Controls.Button).ContextMenu.PlacementTarget = (Param as System.Windows.Controls.Button);
            (Param as System.Windows.Controls.Button).ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            (Param as System.Windows.Controls.Button).ContextMenu.IsOpen = true;
        }

        #endregion


        #region Команда TestConnection

        public DelegateCommand TestConnectionCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Forwards to the provider; the parameter is ignored.
        /// </summary>
        public void TestConnection(object Param)
        {
            Events.TestConnection();
        }
        #endregion


        #region Команда TestPerformance

        public DelegateCommand TestPerformanceCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Forwards to the provider; the parameter is ignored.
        /// </summary>
        public void TestPerformance(object Param)
        {
            Events.TestPerformance();
        }
        #endregion

        #region Команда Выбор файла

        /// <summary>
        /// Gate returned by CanExecuteLoadDefaults for every command; setting it asks only
        /// OpenProxyDialogCommand to re-query.
        /// </summary>
        private bool _CanExecute;

        public bool CanExecute
        {
            get { return _CanExecute; }
            set
            {
                _CanExecute = value;
                this.OpenProxyDialogCommand.RaiseCanExecuteChanged();
            }
        }

        public bool CanExecuteLoadDefaults()
        {
            return this.CanExecute;
        }
        public DelegateCommand OpenLicFileCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Runs only when FLEX local is enabled. The dialog starts from the stored path, and
        /// flexLocal.FilePath is updated only on OK, so Cancel keeps the old path.
        /// </summary>
        public void OpenLicFile(object Param)
        {
            if (xmlSet.IsFlexLocalEnabled)
            {
                System.Windows.Forms.OpenFileDialog fOpen = new System.Windows.Forms.OpenFileDialog();
                fOpen.InitialDirectory = xmlSet.flexLocal.FilePath;

                fOpen.DefaultExt = ".lic";
                // Filter entries come in label|pattern pairs: the localized .lic entry first, as
                // the default, then all files.
                fOpen.Filter = SeeCommon.Properties.Resources.ProtectionSettingsCtrl_LicFiles + " (*.lic)|*.lic|" + SeeCommon.Properties.Resources.ProtectionSettingsCtrl_AllFiles + " (*.*)|*.*";
                if (fOpen.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    xmlSet.flexLocal.FilePath = fOpen.FileName;
                }
            }
        }
        #endregion

        #region Команда Loaded

        public DelegateCommand LoadedCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Records the hosting Window for later XmlSettings and messages. A null parameter keeps
        /// the previous value, while a non-Window object sets it to null through the as cast.
        /// </summary>
        public void Loaded(object Param)
        {
            if (Param != null)
            {
                parent = Param as Window;
            }
        }
        #endregion

        #endregion
    }
}
