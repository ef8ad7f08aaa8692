/*
 * Backs a WPF panel where the user picks one protection target and edits its settings. The
 * constructor builds an XmlSettings from the "default" source, asks the host through IEvents for
 * PC license codes, builds AvailableTargets, selects the first entry, wires the commands and reads
 * a registry flag. SetData rebuilds xmlSet from supplied XML and falls back to an empty source
 * when ProtectionSettingsParser.ChooseItem rejects it; GetData copies the view model into xmlSet
 * before serialising it. The dialogs edit the target objects held by xmlSet in place, so xmlSet is
 * the state that every method reads and writes.
 */
using Microsoft.Win32;
using SeeCommon.ProxySettingsDlg;
using SeeCommon.ProtectionConfigControlEx;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Interop;
using System.Xml.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.ComponentModel;
using System.IO;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;

namespace SeeCommon.ProtectionSettingsControl
{
    public class ProtectionSettingsViewModel : NotifyPropertyChangedImpl
    {
        /// <summary>
        /// Host callbacks that supply license information and license lists and run the connection
        /// and performance tests; every call through it assumes it is non-null.
        /// </summary>
        public IEvents Events;
        /// <summary>
        /// Owner window handed to each new XmlSettings and to the wrong-XML message; Loaded assigns
        /// it.
        /// </summary>
        public Window parent;
        private string appName = string.Empty;
        public IOwnerSupport OwnerSupport { get; set; }

        /// <summary>
        /// These flags keep the constructor's visibility choices so SetData can pass the same set
        /// to every XmlSettings it creates.
        /// </summary>
        private bool HaspLocalVisibility = false;
        private bool HaspServerVisibility = false;
        private bool FlexLocalVisibility = false;
        private bool FlexServerVisibility = false;
        private bool SoftLocalVisibility = false;
        private bool SoftInternetVisibility = false;
        private bool MergedVisibility = false;

        private bool _IsGlobalEnabled = false;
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
                    this.NotifyPropertyChanged("IsGlobalEnabled");
                }
            }
        }

        #region Constructor
        public ProtectionSettingsViewModel(string ApplicationName, IEvents events, bool HaspLocal, bool HaspServer, bool FlexLocal, bool FlexServer, bool SoftwareInternet, bool SoftwareLocal, bool Merged)
        {
            //Flags set
            this.HaspLocalVisibility = HaspLocal;
            this.HaspServerVisibility = HaspServer;
            this.FlexLocalVisibility = FlexLocal;
            this.FlexServerVisibility = FlexServer;
            this.SoftLocalVisibility = SoftwareLocal;
            this.SoftInternetVisibility = SoftwareInternet;
            this.MergedVisibility = Merged;

            this.appName = ApplicationName;

            Events = events;
            // The argument order puts SoftwareInternet before SoftwareLocal, matching the order
            // SetData uses.
            xmlSet = new XmlSettings("default", parent, OwnerSupport, HaspLocal, HaspServer, FlexLocal, FlexServer, SoftwareInternet, SoftwareLocal, Merged, this.appName);

            // Clearing this before FillAvailableTargets keeps the FLEXLocal entry out of the first
            // list, even when it is visible.
            xmlSet.IsFlexLocalEnabled = false; ;
            // Must run after xmlSet exists, because it writes into xmlSet.softLocal and
            // xmlSet.softNet.
            GetPCLicCodes();
            FillAvailableTargets();
            // An empty list leaves SelectedItem null.
            if (AvailableTargets.Count > 0)
            {
                this.SelectedItem = AvailableTargets[0];
            }

            // Every command uses the same CanExecute gate through CanExecuteLoadDefaults.
            OpenProxyDialogCommand = new DelegateCommand(param => { OpenProxyDialog(param); }, param => { return CanExecuteLoadDefaults(); });
            OpenManageLicDialogCommand = new DelegateCommand(param => { OpenManageLicDialog(param); }, param => { return CanExecuteLoadDefaults(); });
            ToolsCommand = new DelegateCommand(param => { Tools(param); }, param => { return CanExecuteLoadDefaults(); });
            TestPerformanceCommand = new DelegateCommand(param => { TestPerformance(param); }, param => { return CanExecuteLoadDefaults(); });
            TestConnectionCommand = new DelegateCommand(param => { TestConnection(param); }, param => { return CanExecuteLoadDefaults(); });
            OpenLicFileCommand = new DelegateCommand(param => { OpenLicFile(param); }, param => { return CanExecuteLoadDefaults(); });
            LoadedCommand = new DelegateCommand(param => { Loaded(param); }, param => { return CanExecuteLoadDefaults(); });

            // The setter calls OpenProxyDialogCommand.RaiseCanExecuteChanged, so the commands must
            // be created before this line.
            this.CanExecute = true;

            CheckIfGlobalEnabled();
        }

        /// <summary>
        /// On a 64-bit OS the value is read from both the 32-bit and the 64-bit registry views and
        /// counts only if they agree. For example, 1 in the 32-bit view and no value in the 64-bit
        /// view (-1) gives -1, which is false; 1 in both gives true. Any value other than 1 means
        /// false.
        /// </summary>
        private void CheckIfGlobalEnabled()
        {
            int IsGlobalEnabled32Or64 = 0;
            string KeyPath = "Software\\ELVOTOR\\SeeStencil\\v4.0\\9\\";
            string KeyName = "USEGLOBAL";
            if (Environment.Is64BitOperatingSystem)
            {
                int globalIsEnabled32bits = ReadDWord32Or64(KeyPath, KeyName, false);
                int globalIsEnabled64bits = ReadDWord32Or64(KeyPath, KeyName, true);
                IsGlobalEnabled32Or64 = (globalIsEnabled32bits == globalIsEnabled64bits ? globalIsEnabled32bits : -1);
            }
            else
            {
                IsGlobalEnabled32Or64 = ReadDWord32Or64(KeyPath, KeyName, false);
            }

            IsGlobalEnabled = (IsGlobalEnabled32Or64 == 1 ? true : false);
        }

        /// <summary>
        /// Opens HKLM in the requested view and returns -1 when the key or value is missing. It
        /// also returns -1 when the value is not a boxed Int32, because the failed cast is
        /// swallowed by the empty catch.
        /// </summary>
        private int ReadDWord32Or64(string KeyPath, string KeyName, bool Is64Bits)
        {
            int returnVal = -1;
            RegistryKey baseKey;

            if (Is64Bits == false)
                baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            else
                baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);

            RegistryKey regKey = baseKey.OpenSubKey(KeyPath);
            if (regKey != null)
            {
                try
                {
                    if (regKey.GetValue(KeyName) != null)
                        returnVal = (Int32)regKey.GetValue(KeyName);
                }
                catch (Exception)
                {
                }
            }

            return returnVal;
        }

        /// <summary>
        /// Asks the host twice, with true for the local software target and false for the internet
        /// one, and reads the PCLicenseCode attribute from the root of the returned XML. Any
        /// failure sets the code to "0". That covers a host exception, null or malformed XML, or a
        /// missing attribute, which throws on .Value. Each half writes only when its target exists.
        /// </summary>
        private void GetPCLicCodes()
        {
            string outData = null;
            try
            {
                Events.GetSoftwareLicenseInfo(true, out outData);
                string swPCLicCode = XDocument.Parse(outData).Root.Attribute("PCLicenseCode").Value;

                if (xmlSet.softLocal != null)
                {
                    xmlSet.softLocal.PCLicID = swPCLicCode;
                }
            }
            catch (Exception)
            {
                if (xmlSet.softLocal != null)
                {
                    xmlSet.softLocal.PCLicID = "0";
                }
            }

            try
            {
                Events.GetSoftwareLicenseInfo(false, out outData);
                string swPCLicCode = XDocument.Parse(outData).Root.Attribute("PCLicenseCode").Value;

                if (xmlSet.softNet != null)
                {
                    xmlSet.softNet.PCLicID = swPCLicCode;
                }
            }
            catch (Exception)
            {
                if (xmlSet.softNet != null)
                {
                    xmlSet.softNet.PCLicID = "0";
                }
            }
        }

        /// <summary>
        /// Builds the list in a fixed order. The HASP entries are new objects on each call, while
        /// the others are the instances held by xmlSet, so edits made through the list land in the
        /// settings.
        /// </summary>
        public void FillAvailableTargets()
        {
            List<BaseTarget> Targets = new List<BaseTarget>();
            if (xmlSet.IsHaspLocalVisible)
            {
                Targets.Add(new HASPLocal());
            }
            if (xmlSet.IsHaspServerVisible)
            {
                Targets.Add(new HASPServer());
            }
            // FLEX local and software local need to be both visible and enabled; the other targets
            // need only to be visible.
            if (xmlSet.IsFlexLocalVisible && xmlSet.IsFlexLocalEnabled)
            {
                xmlSet.flexLocal.PropertyChanged += TargetPropertyChanged;
                Targets.Add(xmlSet.flexLocal);
            }
            if (xmlSet.IsFlexServerVisible)
            {
                xmlSet.flexServer.PropertyChanged += TargetPropertyChanged;
                Targets.Add(xmlSet.flexServer);
            }
            if (xmlSet.IsSoftLocalVisible && xmlSet.IsSoftLocalEnabled)
            {
                xmlSet.softLocal.PropertyChanged += TargetPropertyChanged;
                Targets.Add(xmlSet.softLocal);
            }
            if (xmlSet.IsSoftServerVisible)
            {
                xmlSet.softNet.PropertyChanged += TargetPropertyChanged;
                Targets.Add(xmlSet.softNet);
            }
            if (xmlSet.IsMergedVisible)
            {
                xmlSet.merged.PropertyChanged += TargetPropertyChanged;
                Targets.Add(xmlSet.merged);
            }
            
            this.AvailableTargets = Targets;
        }

        /// <summary>
        /// Any property change on a listed target is raised as "Values" so bindings on that name
        /// refresh.
        /// </summary>
        private void TargetPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.NotifyPropertyChanged("Values");
        }
        #endregion

        #region ViewModel properties
        private List<BaseTarget> _AvailableTargets;
        public List<BaseTarget> AvailableTargets
        {
            get { return _AvailableTargets; }
            set
            {
                _AvailableTargets = value;
                this.NotifyPropertyChanged("AvailableTargets");
            }
        }

        private BaseTarget _CurrentTarget;
        public BaseTarget CurrentTarget
        {
            get { return _CurrentTarget; }
            set
            {
                _CurrentTarget = value;
                this.NotifyPropertyChanged("CurrentTarget");
            }
        }

        private BaseTarget _SelectedItem;
        /// <summary>
        /// There is no equality check, so every assignment notifies and also copies the value into
        /// CurrentTarget.
        /// </summary>
        public BaseTarget SelectedItem
        {
            get { return _SelectedItem; }
            set
            {
                _SelectedItem = value;
                this.NotifyPropertyChanged("SelectedItem");
                this.CurrentTarget = value;
            }
        }

        public XmlSettings xmlSet;
        #endregion

        #region Public methods
        /// <summary>
        /// Order matters: the view model's state must go into xmlSet before the parser serialises
        /// it.
        /// </summary>
        public string GetData()
        {
            this.xmlSet.ImportSettingsFromModel(this);
            return ProtectionSettingsParser.CreateXml(this);
        }

        public void SetData(string Xml)
        {
            // The new XmlSettings replaces the old one, so targets from the previous settings
            // leave the list when InitiateXMLSettings refills it.
            xmlSet = new XmlSettings(Xml, parent, OwnerSupport, HaspLocalVisibility, HaspServerVisibility, FlexLocalVisibility, FlexServerVisibility, SoftInternetVisibility, SoftLocalVisibility, MergedVisibility, this.appName);

            InitiateXMLSettings();
            if (!ProtectionSettingsParser.ChooseItem(xmlSet, this))
            {
                // This is read from the rejected settings before they are replaced, so the
                // wrong-XML message appears only when XmlSettings did not already show one.
                bool warning = !xmlSet.WrongXmlShown;
                xmlSet = new XmlSettings(null, parent, OwnerSupport, HaspLocalVisibility, HaspServerVisibility, FlexLocalVisibility, FlexServerVisibility, SoftInternetVisibility, SoftLocalVisibility, MergedVisibility, this.appName);

                InitiateXMLSettings();
                if (warning)
                {
                    ProtectionSettingsParser.WrongXml(this.parent, this.OwnerSupport, this.appName);
                }
                // The result of this second ChooseItem call is not checked; the null-source
                // settings are used whatever it returns.
                ProtectionSettingsParser.ChooseItem(xmlSet, this);
            }
            // AvailableTargets is non-null here because InitiateXMLSettings has just filled it.
            if (this.SelectedItem == null && AvailableTargets.Count > 0)
            {
                SelectedItem = AvailableTargets[0];
            }
        }

        /// <summary>
        /// Creates any missing target for a visible type so later code can dereference it, then
        /// refreshes the PC codes and the target list. HASP targets are not created here, because
        /// FillAvailableTargets makes new ones itself.
        /// </summary>
        private void InitiateXMLSettings()
        {
            if (xmlSet.IsFlexLocalVisible && xmlSet.flexLocal == null)
            {
                xmlSet.flexLocal = new FLEXLocal();
            }
            if (xmlSet.IsFlexServerVisible && xmlSet.flexServer == null)
            {
                xmlSet.flexServer = new FLEXServer();
            }
            if (xmlSet.IsSoftLocalVisible && xmlSet.softLocal == null)
            {
                xmlSet.softLocal = new SoftLocal();
            }
            if (xmlSet.IsSoftServerVisible && xmlSet.softNet == null)
            {
                xmlSet.softNet = new SoftNet();
            }
            if (xmlSet.IsMergedVisible && xmlSet.merged == null)
            {
                xmlSet.merged = new Merged();
            }
            GetPCLicCodes();
            FillAvailableTargets();
        }

        /// <summary>
        /// Returns false only when the selected target lacks its required fields, matched by
        /// comparing the runtime type of SelectedItem with each target's type. FLEX local also
        /// needs its file to exist on disk. Merged is checked only while its FLEX-server option is
        /// on, and HASP selections always pass. SelectedItem must be non-null.
        /// </summary>
        public bool CheckSettings()
        {
            if (xmlSet.IsFlexLocalVisible && SelectedItem.GetType() == xmlSet.flexLocal.GetType())
            {
                if (string.IsNullOrEmpty(xmlSet.flexLocal.FilePath) || !File.Exists(xmlSet.flexLocal.FilePath))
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
            if (xmlSet.IsMergedEnabled && SelectedItem.GetType() == xmlSet.merged.GetType() && xmlSet.merged.IsFLEXServerEnabled && string.IsNullOrEmpty(xmlSet.merged.ServerName))
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Walks up the visual tree recursively and returns null when no Window ancestor exists;
        /// the child itself is never returned, even if it is a Window.
        /// </summary>
        public static Window GetParentWindow(DependencyObject child)
        {
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);
            if (parentObject == null) return null;

            Window parent = parentObject as Window;
            if (parent != null)
            {
                return parent;
            }
            else
            {
                return GetParentWindow(parentObject);
            }
        }

        public DelegateCommand OpenProxyDialogCommand { get; set; }
        /// <summary>
        /// The dialog receives the live proxySet object and may edit it, so the eight fields are
        /// copied first. On OK with at least one change, proxySet is replaced with the dialog's
        /// proxySet. Otherwise the copies are written back, which undoes edits made before a
        /// cancel.
        /// </summary>
        public void OpenProxyDialog(object Param)
        {
            Window Owner = Param as Window;
            string Title = string.Empty;

            bool useProxy = xmlSet.softNet.proxySet.UseProxy;
            bool useAut = xmlSet.softNet.proxySet.UseAuth;
            bool exclude = xmlSet.softNet.proxySet.ExcludeAddr;
            string address = xmlSet.softNet.proxySet.Address;
            string port = xmlSet.softNet.proxySet.Port;
            string usrName = xmlSet.softNet.proxySet.UserName;
            string pass = xmlSet.softNet.proxySet.Password;
            string exAddresses = xmlSet.softNet.proxySet.ExcludedAddresses;

            ProxySettingsDlg.ProxySettingsDlg proxyDlg = new ProxySettingsDlg.ProxySettingsDlg(Owner, xmlSet.softNet.proxySet, appName);

            if (Owner != null)
                Title = Owner.Title;
            else if (OwnerSupport != null)
            {
                // With no WPF owner, the host's native handle becomes the owner so the dialog
                // stays modal over a non-WPF host.
                WindowInteropHelper host =
                new WindowInteropHelper(proxyDlg);
                host.Owner = OwnerSupport.Handle;
            }

            proxyDlg.ShowDialog();
            if (proxyDlg.DialogResult == true)
            {
                if (useProxy != xmlSet.softNet.proxySet.UseProxy || useAut != xmlSet.softNet.proxySet.UseAuth || exAddresses != xmlSet.softNet.proxySet.ExcludedAddresses || pass != xmlSet.softNet.proxySet.Password || exclude != xmlSet.softNet.proxySet.ExcludeAddr || address != xmlSet.softNet.proxySet.Address || port != xmlSet.softNet.proxySet.Port || usrName != xmlSet.softNet.proxySet.UserName)
                {
                    xmlSet.softNet.proxySet = proxyDlg.proxySet;
                }
            }
            else
            {
                xmlSet.softNet.proxySet.UseProxy = useProxy;
                xmlSet.softNet.proxySet.UseAuth = useAut;
                xmlSet.softNet.proxySet.ExcludeAddr = exclude;
                xmlSet.softNet.proxySet.Address = address;
                xmlSet.softNet.proxySet.Port = port;
                xmlSet.softNet.proxySet.UserName = usrName;
                xmlSet.softNet.proxySet.Password = pass;
                xmlSet.softNet.proxySet.ExcludedAddresses = exAddresses;
            }
        }

        public DelegateCommand OpenManageLicDialogCommand { get; set; }
        /// <summary>
        /// EncryptSoftSettings runs first so the SOFT_INTERNET_SETTINGS and SOFT_LOCAL_SETTINGS
        /// strings reflect current edits. The license list is fetched only when a software target
        /// is selected; otherwise SoftSettings stays null when passed to the dialog.
        /// </summary>
        public void OpenManageLicDialog(object Param)
        {
            Window Owner = Param as Window;
            string Title = string.Empty;
            if (Owner != null)
                Title = Owner.Title;
            string SoftSettings = null;

            bool useProxy = true;

            xmlSet.EncryptSoftSettings(this);
            if (xmlSet.softNet != null && SelectedItem.GetType() == xmlSet.softNet.GetType())
            {
                Events.GetSoftwareLicensesList(false, xmlSet.SOFT_INTERNET_SETTINGS, out SoftSettings);
            }
            if (xmlSet.softLocal != null && SelectedItem.GetType() == xmlSet.softLocal.GetType())
            {
                Events.GetSoftwareLicensesList(true, xmlSet.SOFT_LOCAL_SETTINGS, out SoftSettings);
            }

            ManageLicenseDlg lDlg = new ManageLicenseDlg(SoftSettings, useProxy, Owner, new ManageLicEvents(this));
            if (Owner != null)
                Title = Owner.Title;
            else if (OwnerSupport != null)
            {
                WindowInteropHelper host = new WindowInteropHelper(lDlg);
                host.Owner = OwnerSupport.Handle;
            }
            
            lDlg.ShowDialog();
        }

        public DelegateCommand ToolsCommand { get; set; }
        /// <summary>
        /// Param is expected to be a Button that has a ContextMenu; the menu is enabled and opened
        /// directly below the button.
        /// </summary>
        public void Tools(object Param)
        {
            (Param as Button).ContextMenu.IsEnabled = true;
            (Param as Button).ContextMenu.PlacementTarget = (Param as Button);
            (Param as Button).ContextMenu.Placement = PlacementMode.Bottom;
            (Param as Button).ContextMenu.IsOpen = true;
        }

        public DelegateCommand TestConnectionCommand { get; set; }
        /// <summary>
        /// Passes the request straight to the host; Param is ignored.
        /// </summary>
        public void TestConnection(object Param)
        {
            Events.TestConnection();
        }

        public DelegateCommand TestPerformanceCommand { get; set; }
        /// <summary>
        /// Passes the request straight to the host; Param is ignored.
        /// </summary>
        public void TestPerformance(object Param)
        {
            Events.TestPerformance();
        }

        private bool _CanExecute;
        /// <summary>
        /// Only OpenProxyDialogCommand is told to re-query when this changes.
        /// </summary>
        public bool CanExecute
        {
            get
            {
                return _CanExecute;
            }

            set
            {
                _CanExecute = value;
                this.OpenProxyDialogCommand.RaiseCanExecuteChanged();
            }
        }
        public bool CanExecuteLoadDefaults()
        {
            return CanExecute;
        }

        public DelegateCommand OpenLicFileCommand { get; set; }
        /// <summary>
        /// Does nothing unless FLEX local is enabled. It uses the WinForms file dialog, and the
        /// chosen path is stored only when the user confirms with OK.
        /// </summary>
        public void OpenLicFile(object Param)
        {
            if (xmlSet.IsFlexLocalEnabled)
            {
                Window Owner = Param as Window;
                string Title = string.Empty;
                if (Owner != null)
                    Title = Owner.Title;
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.DefaultExt = ".lic";
                // Filter pairs are separated by "|": the localised label with its pattern, then
                // the pattern itself, first for .lic files and then for all files.
                dlg.Filter = Properties.Resources.ProtectionSettingsCtrl_LicFiles + " (*.lic)|*.lic|" + Properties.Resources.ProtectionSettingsCtrl_AllFiles + " (*.*)|*.*";

                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    xmlSet.flexLocal.FilePath = dlg.FileName;
                }
            }
        }

        public DelegateCommand LoadedCommand { get; set; }
        /// <summary>
        /// A non-null Param that is not a Window sets parent to null; a null Param leaves it
        /// unchanged. SetData later passes parent to XmlSettings, so this should run before
        /// SetData.
        /// </summary>
        public void Loaded(object Param)
        {
            if (Param != null)
            {
                this.parent = Param as Window;
            }
        }
        #endregion
    }
}
