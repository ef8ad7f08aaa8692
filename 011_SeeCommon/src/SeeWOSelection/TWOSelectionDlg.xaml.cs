/*
 * Shows a modal WPF window where the user picks a work order or a product root from lists that a
 * work-order service fills. TWOSelectionStarter creates a client for the requested service version
 * and connects it, then builds the dialog, copies its own settings into it, calls Initialize and
 * shows it. Afterwards it copies the selection into fields that stay readable once the window is
 * gone. Initialize runs EQL queries and hands the raw result strings to the WOSelCtrl control,
 * whose select, promote and demote events come back to handlers here. Window state, size, position
 * and grid layouts are kept in application Settings from one opening to the next.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.ServiceModel;
using System.Security.Principal;
using SeeCommon.Properties;
using System.Windows.Media;
using SeeCommon;
using SeeCommon.SeeMessageBox;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Utils.Themes;
using System.Windows.Media.Imaging;

namespace SeeWOSelection
{
    /// <summary>
    /// Interaction logic for TWOSelectionDlg.xaml
    /// </summary>
    public partial class TWOSelectionDlg : Window
    {
        /// <summary>
        /// Maps each known work-order type to the text the query compares against; GetWOEQLQuery
        /// excludes every mapped type the caller did not request.
        /// </summary>
        private Dictionary<WOType, string> _WOTypeNames;
        /// <summary>
        /// The IDL proxy handle to the SPM-PLM ASC Service.
        /// </summary>
        internal IPlmWorkOrderService _SeeSPMPLM = null;
        /// <summary>
        /// When not None, the product query is skipped and OK on the root tab closes even with
        /// nothing selected; the value is also passed to the control's SetData and SetFocusToItem.
        /// </summary>
        Domain _ConsultationDomain = Domain.None;
        Domain _SelDomainCtx = Domain.None;
        /// <summary>
        /// Used together with _SelDomainCtx only in Window_Initialized, to put focus on a given
        /// item.
        /// </summary>
        private string _SelItemIdentifier;

        public bool WOLCMenuDisplay 
        { 
            // Forwards to the control, so it works only after InitializeComponent has created
            // WOSelCtrl, which the constructor does.
            get { return WOSelCtrl.AllowWOLCOperations; } 
            set { WOSelCtrl.AllowWOLCOperations = value; }
        }

        public bool DisplayProducts { get; set; }
        public List<WOType> WOTypes { get; set; }
        public string User { get; set; }
        public bool UsedWOAllowed { get; set; }
        string _ClientAppName = "";
        public string ClientAppName { get { return _ClientAppName; } set { _ClientAppName = value; } }
        /// <summary>
        /// Caption for message boxes: the client name when one is set, otherwise the window title;
        /// for example, an empty ClientAppName yields Title.
        /// </summary>
        private string AppName
        {
            get
            {
                if (String.IsNullOrEmpty(_ClientAppName))
                    return this.Title;
                else
                    return _ClientAppName;
            }
        }

        /// <summary>
        /// Defaults set here: products hidden, no work-order types, no user filter, and work orders
        /// in use refused.
        /// </summary>
        public TWOSelectionDlg(Domain consultationDomain, string selItemIdentifier, Domain SelDomainCtx, IPlmWorkOrderService seeSPMPLM)
        {
            DisplayProducts = false;
            WOTypes = null;
            _WOTypeNames = new Dictionary<WOType,string>();
            _WOTypeNames[WOType.Collect] = "Collect";
            _WOTypeNames[WOType.MRCollect] = "MR Collect";
            _WOTypeNames[WOType.MultiDomain] = "MultiDomain";
            _WOTypeNames[WOType.Equipment] = "Equipment";
            _WOTypeNames[WOType.WHDesign] = "WH Design";
            _WOTypeNames[WOType.LHDesign] = "LH Design";
            _WOTypeNames[WOType.SRDesign] = "SR Design";
            User = string.Empty;
            UsedWOAllowed = false;
            _ConsultationDomain = consultationDomain;
            _SelItemIdentifier = selItemIdentifier;
            _SelDomainCtx = SelDomainCtx;
            _SeeSPMPLM = seeSPMPLM;

            InitializeComponent();
        }

        public void Initialize()
        {
            // Looks up the DevExpress floating-container background for the current application
            // theme; if the theme has none, the window keeps its own background.
            System.Windows.Media.Brush theme = this.TryFindResource(new FloatingContainerThemeKeyExtension { ResourceKey = FloatingContainerThemeKey.Background, ThemeName = ApplicationThemeHelper.ApplicationThemeName }) as System.Windows.Media.Brush;
            if (theme != null)
                this.Background = theme;
            string wos = "";
            string products = "";
            // With no types the work-order query is not run and the control receives an empty
            // string.
            if (WOTypes != null && WOTypes.Count > 0) 
                wos = ReadWO();
            // Products are read only when asked for and when no consultation domain narrows the
            // dialog.
            if (DisplayProducts && (_ConsultationDomain == Domain.None))
                products = ReadProducts();
            // The control gets the query results as raw strings and does its own parsing.
            WOSelCtrl.SetData(wos, products, _ConsultationDomain);
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            // On the work-order tab, OK goes through the same in-use check as selecting directly
            // in the control.
            if (WOSelCtrl.IsWOTabActive())
            {
                if (WOSelCtrl.IsObjectSelected())
                    WOSelCtrl_SelectWorkOrder(this, WOSelCtrl.GetWOEventArgs());
                else
                    SeeMessageBoxHelper.Show(this, SeeCommon.Properties.Resources.NoSelectionMsg, SeeCommon.Properties.Resources.NoSelectionCaption, MessageBoxButton.OK, EIconType.eIconInformation);
            }
            else
            {
                // On the root tab a consultation domain lets OK close even when no row is
                // selected.
                if (WOSelCtrl.IsObjectSelected() || _ConsultationDomain != Domain.None)
                {
                    DialogResult = true;
                    Close();
                }
                else
                {
                    SeeMessageBoxHelper.Show(this, SeeCommon.Properties.Resources.NoSelectionMsg, SeeCommon.Properties.Resources.NoSelectionCaption, MessageBoxButton.OK, EIconType.eIconInformation);
                }
            }
        }

        /// <summary>
        /// Reads straight from the control, so the values are meaningful once ShowDialog has
        /// returned true.
        /// </summary>
        public bool GetSelectedWO(out string identifier, out string woName, out string coName, out string wfName)
        {
            return WOSelCtrl.GetSelectedWO(out identifier, out woName, out coName, out wfName);
        }

        public EdbWorkOrderType SelectedWOType { get { return WOSelCtrl.SelectedWOType; } }

        /// <summary>
        /// Ignores the control's return value and gives back whatever identifier the control set.
        /// </summary>
        public string SelectedWO
        {
            get
            {
                string identifier = string.Empty;
                string woName; string coName; string wfName;
                WOSelCtrl.GetSelectedWO(out identifier, out woName, out coName, out wfName);
                return identifier;
            }
        }

        public bool GetSelectedRoot(out string identifier, out string name, out string psn, out Domain domain)
        {
            return WOSelCtrl.GetSelectedRoot(out identifier, out name, out psn, out domain);
        }

        public bool IsWOTabActive()
        {
            return WOSelCtrl.IsWOTabActive();
        }

        /// <summary>
        /// When no service is set, bRC stays false, so the failure message is shown and an empty
        /// string is returned.
        /// </summary>
        private string ReadWO()
        {
            string wos = "";
            bool bRC = false;
            string EQL = GetWOEQLQuery();
            if (_SeeSPMPLM != null)
                bRC = _SeeSPMPLM.ExecuteEQLQuery(TEQLHelper.WrapEQLQuery(EQL), SeeSPMPLMDomain.ePLMDC_Systems, out wos);
            if (!bRC)
                SeeMessageBoxHelper.Show(this, SeeCommon.Properties.Resources.WOSelectDlg_RetrievingWOFailed, AppName, MessageBoxButton.OK, EIconType.eIconExclamation);

            return wos;
        }

        /// <summary>
        /// Appends to the fixed column list one exclusion for 'Not for work' and one for each
        /// mapped type missing from WOTypes. For example, with WOTypes = {Collect}, the six other
        /// mapped names each add an "and [442]&lt;&gt;'…'" clause. A requested type that has no
        /// entry in _WOTypeNames adds nothing. WOTypes must not be null, which Initialize ensures
        /// before calling ReadWO.
        /// </summary>
        private string GetWOEQLQuery()
        {
            string query = @"Select [1000],[1],[8],[98],[100],[101],[153],[169],[204],[362],[363],[364],[365],[97],[99],[215],[470],[441] from workorder";
            string woCond = " where [442]<>'Not for work'";
            foreach (WOType type in _WOTypeNames.Keys)
            {
                if (!WOTypes.Contains(type))
                    woCond = woCond + @" and [442]<>'" + _WOTypeNames[type] + "'";
            }
            query = query + woCond;
            // User is inserted between quotes with each quote doubled, so a quote in the name stays
            // part of the value.
            if ((User != string.Empty))
                query = query + @" and [101]='" + User.Replace("'", "''") + "'";

            return query;
        }

        /// <summary>
        /// Unlike ReadWO, bRC starts true here, so a missing service shows no message and returns
        /// an empty string.
        /// </summary>
        private string ReadProducts()
        {
            string roots = "";
            string EQL = "";

            bool bRC = true;
            EQL = "select [1000],[1],[8],[192],[170] from conf where [141]='1'";
            if (_SeeSPMPLM != null)
                bRC = _SeeSPMPLM.ExecuteEQLQuery(TEQLHelper.WrapEQLQuery(EQL), SeeSPMPLMDomain.ePLMDC_Systems, out roots);

            if (!bRC)
                SeeMessageBoxHelper.Show(this, SeeCommon.Properties.Resources.WOSelectDlg_RetrievingRootsFailed, AppName, MessageBoxButton.OK, EIconType.eIconExclamation);

            return roots;
        }

        /// <summary>
        /// A work order is demoted only after the service reports it is not in use. If it is in
        /// use, the in-use message is shown but bRC stays true, so the list is still reloaded. A
        /// failed in-use query or a failed demote shows the demote error instead. Without a service
        /// nothing happens.
        /// </summary>
        private void WOSelCtrl_DemoteWorkOrder(object sender, TWOSelectionCtrl.WOEventArgs e)
        {
            bool bRC = true;
            bool bInUse = false;
            if (_SeeSPMPLM != null)
            {
                bRC = _SeeSPMPLM.IsWorkOrderInUse(e.Identifier, out bInUse);
                if (bRC)
                {
                    if (!bInUse)
                        bRC = _SeeSPMPLM.DemoteWorkOrder(e.Identifier);
                    else
                    {
                        string sMsg = string.Format(SeeCommon.Properties.Resources.InUseMsg, e.WOName);
                        SeeMessageBoxHelper.Show(this, sMsg, AppName, MessageBoxButton.OK, EIconType.eIconExclamation);
                    }
                }
                // bRC is false here only if the in-use query or the demote call failed.
                if (!bRC)
                {
                    string msg = string.Format(SeeCommon.Properties.Resources.DemoteErrorMsg, e.WOName);
                    SeeMessageBoxHelper.Show(this, msg, SeeCommon.Properties.Resources.DemoteErrorTitle, MessageBoxButton.OK, EIconType.eIconExclamation);
                }
                else
                { //update WO tab
                    // The whole list is queried again so that the grid shows the server's current
                    // state after the change.
                    string wos = "";
                    wos = ReadWO();
                    WOSelCtrl.UpdateWOData(wos);
                }
            }
        }

        /// <summary>
        /// Same flow as the demote handler, with PromoteWorkOrder and the promote messages.
        /// </summary>
        private void WOSelCtrl_PromoteWorkOrder(object sender, TWOSelectionCtrl.WOEventArgs e)
        {
            bool bRC = true;
            bool bInUse = false;
            if (_SeeSPMPLM != null)
            {
                bRC = _SeeSPMPLM.IsWorkOrderInUse(e.Identifier, out bInUse);
                if (bRC)
                {
                    if (!bInUse)
                        bRC = _SeeSPMPLM.PromoteWorkOrder(e.Identifier);
                    else
                    {
                        string sMsg = string.Format(SeeCommon.Properties.Resources.InUseMsg, e.WOName);
                        SeeMessageBoxHelper.Show(this, sMsg, AppName, MessageBoxButton.OK, EIconType.eIconExclamation);
                    }
                }
                if (!bRC)
                {
                    string msg = string.Format(SeeCommon.Properties.Resources.PromoteErrorMsg, e.WOName);
                    SeeMessageBoxHelper.Show(this, msg, SeeCommon.Properties.Resources.PromoteErrorTitle, MessageBoxButton.OK, EIconType.eIconExclamation);
                }
                else
                { //update WO tab
                    string wos = "";
                    wos = ReadWO();
                    WOSelCtrl.UpdateWOData(wos);
                }
            }
        }

        /// <summary>
        /// When UsedWOAllowed is set or no service exists, the check is skipped and bInUse stays
        /// false, so the dialog closes.
        /// </summary>
        private void WOSelCtrl_SelectWorkOrder(object sender, TWOSelectionCtrl.WOEventArgs e)
        {
            bool bInUse = false;
            if (_SeeSPMPLM != null && !UsedWOAllowed)
                _SeeSPMPLM.IsWorkOrderInUse(e.Identifier, out bInUse);
            if (!bInUse)
            {
                // Setting DialogResult on the modal window ends ShowDialog with true; callers then
                // read the selection through GetSelectedWO.
                DialogResult = true;
                Close();
            }
            else
            {
                string sMsg = string.Format(SeeCommon.Properties.Resources.InUseMsg, e.WOName);
                SeeMessageBoxHelper.Show(this, sMsg, AppName, MessageBoxButton.OK, EIconType.eIconExclamation);
            }
        }

        /// <summary>
        /// A product pick closes the dialog with no further checks.
        /// </summary>
        private void WOSelCtrl_SelectProduct(object sender, TWOSelectionCtrl.ProductEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void Window_Initialized(object sender, EventArgs e)
        {
            // Creates and saves an empty settings object on first use, so the reads below need no
            // null checks.
            if (Settings.Default.WODlgSetting == null)
            {
                Settings.Default.WODlgSetting = new TWODlgSettings();
                Settings.Default.Save();
            }

            if (Settings.Default.WODlgSetting.DialogState != null)
            {
                // A saved maximized state wins; otherwise size and position are restored only when
                // both were stored.
                if (Settings.Default.WODlgSetting.DialogState == WindowState.Maximized)
                    this.WindowState = WindowState.Maximized;
                else if ((Settings.Default.WODlgSetting.DialogSize != null) && (Settings.Default.WODlgSetting.DialogPosition != null))
                {
                    this.SetSize(Settings.Default.WODlgSetting.DialogSize.Value);
                    this.Left = Settings.Default.WODlgSetting.DialogPosition.Value.X;
                    this.Top = Settings.Default.WODlgSetting.DialogPosition.Value.Y;
                }
            }

            // Grid layouts are restored even when no window state was saved.
            WOSelCtrl.SetGridLayouts(Settings.Default.WODlgSetting.WOGridLayout, Settings.Default.WODlgSetting.RootGridLayout);
            WOSelCtrl.SetFocusToItem(_ConsultationDomain, _SelItemIdentifier, _SelDomainCtx);
        }

        /// <summary>
        /// Runs on every close, including cancel, so size, position and layouts are always saved.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (Settings.Default.WODlgSetting == null)
            {
                Settings.Default.WODlgSetting = new TWODlgSettings();
                Settings.Default.Save();
            }
            string wongl = "";
            string rootngl = "";
            this.WOSelCtrl.GetGridLayouts(out wongl, out rootngl);
            // A null layout from the control leaves the previously saved layout in place.
            if (wongl != null)
                Settings.Default.WODlgSetting.WOGridLayout = wongl;
            if (rootngl != null)
                Settings.Default.WODlgSetting.RootGridLayout = rootngl;

            Settings.Default.WODlgSetting.DialogState = this.WindowState;
            Settings.Default.WODlgSetting.DialogSize = this.GetSize();
            Settings.Default.WODlgSetting.DialogPosition = new Point(Left, Top);
            Settings.Default.Save();
        }
    }

    /// <summary>
    /// Entry point for callers that have no service of their own. It connects a client itself and
    /// keeps the dialog's result in fields after the window closes.
    /// </summary>
    public class TWOSelectionStarter
    {
        /// <summary>
        /// Used as the dialog's message-box caption unless the caller sets ClientAppName.
        /// </summary>
        string _ClientAppName = Resources.InUseDlgTitle;
        string _WOIdentifier = "";
        string _WOName = "";
        string _COName = "";
        string _WFName = "";
        EdbWorkOrderType _WOType = EdbWorkOrderType.Undefined;
        string _CFGIdentifier = "";
        string _CFGName = "";
        string _CFGPSN = "";
        Domain _CFGDomain = Domain.None;

        private int _ClientAppID;
        private SeeSPMPLMVersion _SeeSPMPLMVersion;
        private string _DialogTitle;
        private ImageSource _DialogIcon;
        /// <summary>
        /// Chooses between native handles (HOwner, HIcon) and WPF objects (Owner, DialogIcon) when
        /// SetDialogProperty configures the dialog.
        /// </summary>
        private bool _CPPStyle;

        public string ClientAppName { get { return _ClientAppName; } set { _ClientAppName = value; } }
        public string DialogTitle { set { _DialogTitle = value; } }
        public System.Windows.Media.ImageSource DialogIcon { set { _DialogIcon = value; } }
        public System.Windows.Window Owner { get; set; }
        public System.IntPtr? HOwner { get; set; }
        public System.IntPtr? HIcon { get; set; }
        public bool AllowLCOperations { get; set; }
        public bool DisplayProducts { get; set; }
        public List<WOType> WOTypes { get; set; }
        public string User { get; set; }
        public bool UsedWOAllowed { get; set; }
        public Domain ConsultationDomain { get; set; }
        public string SelItemIdentifier { get; set; }
        public Domain SelDomainCtx { get; set; }

        /// <summary>
        /// Defaults differ from the dialog's own: lifecycle operations allowed and products shown.
        /// </summary>
        public TWOSelectionStarter(SeeSPMPLMVersion seeSPMPLMVersion, int clientAppID, bool cppstyle)
        {
            _ClientAppID = clientAppID;
            AllowLCOperations = true;
            DisplayProducts = true;
            WOTypes = null;
            Owner = null;
            UsedWOAllowed = false;
            HOwner = null;
            HIcon = null;
            _CPPStyle = cppstyle;
            User = string.Empty;
            ConsultationDomain = Domain.None;
            _SeeSPMPLMVersion = seeSPMPLMVersion;
            SelDomainCtx = Domain.None;
            SelItemIdentifier = "";
        }

        public SelectionStatus ShowDialog()
        {
            // Clears earlier results so that after a cancel or failure GetSelectedWO and
            // GetSelectedRoot return false.
            _WOIdentifier = "";
            _WOName = "";
            _COName = "";
            _WFName = "";
            _CFGIdentifier = "";
            _CFGName = "";
            _CFGPSN = "";
            _CFGDomain = Domain.None;
            Window mWindow = null;
            // The main window only owns the connection-failure message; it stays null when there
            // is no WPF Application.
            if(Application.Current != null)
                mWindow = Application.Current.MainWindow;
            IPlmWorkOrderService seeSPMPLM = this.CreateSPMPLMClient(_SeeSPMPLMVersion);
            // Starts true, so a null client, for which Connect is never called, reports
            // InitializationFailed; NotRegisteredComponent is returned only when Connect sets it
            // false.
            bool bActionAlreadyInitialized = true;
            if (seeSPMPLM == null || !seeSPMPLM.Connect(_ClientAppID, out bActionAlreadyInitialized))
            {
                SeeMessageBoxHelper.Show(mWindow, Resources.ASConnectionFailedMsg, Resources.ASConnectionFailedTitle, MessageBoxButton.OK, EIconType.eIconExclamation);
                if (!bActionAlreadyInitialized)
                    return SelectionStatus.NotRegisteredComponent;
                else
                    return SelectionStatus.InitializationFailed;
            }

            TWOSelectionDlg dlg = new TWOSelectionDlg(this.ConsultationDomain, this.SelItemIdentifier, this.SelDomainCtx, seeSPMPLM);
            dlg.ClientAppName = this._ClientAppName;
            this.SetDialogProperty(dlg);
            dlg.Initialize();
            bool? result = dlg.ShowDialog();
            if (result.HasValue && result.Value)
            {
                // Which result is copied depends on the tab active when the dialog closed.
                if (dlg.IsWOTabActive())
                {
                    dlg.GetSelectedWO(out _WOIdentifier, out _WOName, out _COName, out _WFName);
                    _WOType = dlg.SelectedWOType;
                    return SelectionStatus.WOSelected;
                }
                else
                {
                    dlg.GetSelectedRoot(out _CFGIdentifier, out _CFGName, out _CFGPSN, out _CFGDomain);
                    return SelectionStatus.ProductSelected;
                }
            }
            // Runs only on the path where the dialog was not accepted.
            GC.Collect();
            return SelectionStatus.Canceled;
        }

        /// <summary>
        /// Maps the version value to its client class; any unlisted value returns null, which
        /// ShowDialog treats as a connection failure.
        /// </summary>
        IPlmWorkOrderService CreateSPMPLMClient(SeeSPMPLMVersion seeSPMPLMVersion)
        {
            IPlmWorkOrderService seeSPMPLM = null;
            switch (seeSPMPLMVersion)
            {
                case SeeSPMPLMVersion.SeeSPMPLM4800:
                    seeSPMPLM = new TSeeSPMPLMClient4800();
                    break;
                case SeeSPMPLMVersion.SeeSPMPLM4700:
                    seeSPMPLM = new TSeeSPMPLMClient4700();
                    break;
                case SeeSPMPLMVersion.SeeSPMPLM4600:                
                    seeSPMPLM = new TSeeSPMPLMClient4600();
                    break;
                case SeeSPMPLMVersion.SeeSPMPLM4500:
                    seeSPMPLM = new TSeeSPMPLMClient4500();
                    break;
                case SeeSPMPLMVersion.SeeSPMPLM4400:
                    seeSPMPLM = new TSeeSPMPLMClient4400();
                    break;
                case SeeSPMPLMVersion.SeeSPMPLM4300:
                    seeSPMPLM = new TSeeSPMPLMClient4300();
                    break;
                case SeeSPMPLMVersion.SeeSPMPLM4200:
                    seeSPMPLM = new TSeeSPMPLMClient4200();
                    break;
                case SeeSPMPLMVersion.SeeSPMPLM4100:
                    seeSPMPLM = new TSeeSPMPLMClient4100();
                    break;
                case SeeSPMPLMVersion.SeeSPMPLM4000:
                    seeSPMPLM = new TSeeSPMPLMClient4000();
                    break;
            }
            return seeSPMPLM;
        }

        /// <summary>
        /// Copies the starter's settings before Initialize, which reads WOTypes and
        /// DisplayProducts; a null WOTypes makes Initialize skip the work-order query.
        /// </summary>
        private void SetDialogProperty(TWOSelectionDlg dialog)
        {
            if (dialog == null)
                return;

            // The title is replaced only when one was given, otherwise the window keeps its own.
            if (_DialogTitle != null)
                dialog.Title = _DialogTitle;
            dialog.WOLCMenuDisplay = AllowLCOperations;
            dialog.WOTypes = WOTypes;
            dialog.DisplayProducts = DisplayProducts;
            dialog.User = User;
            dialog.UsedWOAllowed = UsedWOAllowed;

            // In this mode the owner is a native window handle, set through WindowInteropHelper
            // because there is no WPF Window to assign.
            if (_CPPStyle)
            {
            if (HOwner != null)
            {
                System.Windows.Interop.WindowInteropHelper helper = new System.Windows.Interop.WindowInteropHelper(dialog);
                helper.Owner = HOwner.Value;
            }
            if (HIcon != null)
            {
                //HIcon could be huge, so we need to scale the IconSource to SystemParameters.SmallIconWidth and SystemParameters.SmallIconHeight
                BitmapSource icon = null;
                icon = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(HIcon.Value, System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                if (icon != null)
                {
                    TransformedBitmap transformedBMP = new TransformedBitmap();
                    transformedBMP.BeginInit();
                    transformedBMP.Source = icon;
                    // The guard avoids dividing by a zero size. For example, a 256×256 icon with a
                    // 16×16 small-icon size is scaled by 0.0625 on each axis.
                    if (icon.Width > 0 && icon.Height > 0)
                    {
                        transformedBMP.Transform = new ScaleTransform(SystemParameters.SmallIconWidth / icon.Width,
                                                        SystemParameters.SmallIconHeight / icon.Height);
                    }
                    transformedBMP.EndInit();
                    dialog.Icon = transformedBMP;
                }
            }
            }
            else
            {
            // In WPF mode the owner and icon are plain WPF objects, used only when set.
            if (this.Owner != null)
                dialog.Owner = this.Owner;
            if (_DialogIcon != null)
                dialog.Icon = _DialogIcon;
            }
        }

        /// <summary>
        /// Obtains general informations about the WO which was selected in the dialog
        /// </summary>
        public bool GetSelectedWO(out string identifier, out string woName, out string coName, out string wfName)
        {
            identifier = _WOIdentifier;
            woName = _WOName;
            coName = _COName;
            wfName = _WFName;
            // True only after a ShowDialog call ended with a work order selected and a non-empty
            // identifier.
            return _WOIdentifier != "";
        }

        /// <summary>
        /// Obtains the type of the WO which was selected in the dialog if WOSelected is valid on return
        /// </summary>
        public EdbWorkOrderType SelectedWOType
        {
            // ShowDialog does not reset this, so it keeps the last selected type after a cancel or
            // a product pick.
            get { return this._WOType; }
        }

        /// <summary>
        /// Obtains informations about the root which was selected in the dialog
        /// </summary>
        public bool GetSelectedRoot(out string identifier, out string name, out string psn, out Domain domain)
        {
            identifier = _CFGIdentifier;
            name = _CFGName;
            psn = _CFGPSN;
            domain = _CFGDomain;
            // True only after a ShowDialog call ended with a root selected and a non-empty
            // identifier.
            return _CFGIdentifier != "";
        }
    }
}
