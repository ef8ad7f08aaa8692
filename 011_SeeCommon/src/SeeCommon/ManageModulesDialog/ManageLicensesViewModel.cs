/*
 * View model for a dialog that lists licensed modules on Fixed, Flexible and Floating tabs and
 * lets the user activate, take, borrow or return their licenses, one selection at a time or all at
 * once. Each command reads the tab control view model, and its paired Can method enables it only
 * on the matching tab when at least one module is in the required state. The workflows build a
 * request with requestHandler, run the blocking license call under a waiting cursor, and report
 * errors in message boxes. Each workflow that gets past its server error check ends in Refresh,
 * which reloads every module and rebuilds the tabs. Window settings pass straight through to
 * settingsHandler and are saved when the window closes.
 */
using DevExpress.Mvvm.POCO;
using DevExpress.Mvvm.UI;
using SeeCommon.Handlers;
using SeeCommon.ManageModulesDialog.Factory;
using SeeCommon.ManageModulesDialog.Services;
using SeeCommon.Mvvm.Services;
using SeeCommon.ProtectionCommon;
using SeeCommon.Properties;
using SeeCommon.SeeMessageBox;
using SeeCommon.SeeMessageBox.Mvvm;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;

namespace SeeCommon.ManageModulesDialog
{
    public class ManageLicensesViewModel : ViewModelBaseEx
    {
        #region Members and Properties

        internal const string ModuleTypeFixed = "Fixed";
        internal const string ModuleTypeFlexible = "Flexible";
        internal const string ModuleTypeFloating = "Floating";

        /// <summary>
        /// Collaborators are injected once by the constructor and never reassigned here; the
        /// constructor rejects null for each, so the workflows call them without checks.
        /// </summary>
        private IManageModulesLicenseHandler licenseHandler;
        private IRequestHandler requestHandler;
        private IManageModulesSettings settingsHandler;
        private ICursorHandler cursorHandler;
        private IViewModelFactory viewModelFactory;
        #endregion Members and Properties

        #region Services

        /// <summary>
        /// Each service property calls GetService on every access rather than caching, so it
        /// returns whatever the view has registered at that moment.
        /// </summary>
        public virtual IUnselectService UnselectService
        {
            get { return GetService<IUnselectService>(); }
        }
 
        public virtual ISeeCurrentWindowService CurrentWindowService
        {
            get { return this.GetService<ISeeCurrentWindowService>(); }
        }

        /// <summary>
        /// Gets a dialog service.
        /// </summary>
        public virtual ISeeDialogService DialogService
        {
            get { return this.GetService<ISeeDialogService>(); }
        }

        /// <summary>
        /// Gets a message box service.
        /// </summary>
        public virtual ISeeMessageBoxService MessageBoxService
        {
            get { return this.GetService<ISeeMessageBoxService>(); }
        }

        /// <summary>
        /// Gets or sets a view locator.
        /// </summary>
        public virtual IViewLocator ViewLocator { get; set; }
        #endregion Services

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ManageLicensesViewModel"/> class.
        /// </summary>
        public ManageLicensesViewModel(IManageModulesLicenseHandler licenseHandler, IManageModulesSettings settingsHandler) :
            this(licenseHandler, settingsHandler, new RequestHandler(), new CursorHandler(), new ViewModelFactory())
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManageLicensesViewModel"/> class.
        /// </summary>
        public ManageLicensesViewModel(IManageModulesLicenseHandler licenseHandler, IManageModulesSettings settingsHandler, IRequestHandler requestHandler, ICursorHandler cursorHandler, IViewModelFactory viewModelFactory)
        {
            // Each dependency is validated before any is stored; the shorter constructor routes
            // here with new RequestHandler, CursorHandler and ViewModelFactory instances.
            if (licenseHandler == null)
            {
                throw new ArgumentNullException("licenseHandler");
            }
            if (settingsHandler == null)
            {
                throw new ArgumentNullException("settingsHandler");
            }
            if (requestHandler == null)
            {
                throw new ArgumentNullException("requestHandler");
            }
            if (cursorHandler == null)
            {
                throw new ArgumentNullException("cursorHandler");
            }
            if (viewModelFactory == null)
            {
                throw new ArgumentNullException("viewModelFactory");
            }

            this.licenseHandler = licenseHandler;
            this.settingsHandler = settingsHandler;
            this.requestHandler = requestHandler;
            this.cursorHandler = cursorHandler;
            this.viewModelFactory = viewModelFactory;

            // The banner starts hidden although ErrorMsg is pre-filled with the refresh error
            // text; a failed Refresh overwrites it with that text plus the translated server
            // message.
            IsErrorMsgVisible = false;
            this.ErrorMsg = Resources.ManageLicensesDlg_RefreshError;
            // The locator is given only the assembly that contains ChooseBorrowTimeViewModel as
            // the place to resolve view names.
            this.ViewLocator = new ViewLocator(new System.Reflection.Assembly[]
                                               {
                                                   typeof(ChooseBorrowTimeViewModel).Assembly,
                                               });

            // Every command and Can method reads SelectedTab, SelectedModules or ModulesCollection
            // from this object, most of them without a null check, so it is created before
            // anything can bind to them.
            ModulesTabControlViewModel = viewModelFactory.CreateTabControlViewModel();
        }
        #endregion Constructors

        #region Binding: Properties
        /// <summary>
        /// Gets or sets a view model for the tab control.
        /// </summary>
        public virtual IModulesTabControlViewModel ModulesTabControlViewModel { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Error Message at top of UI is visible.
        /// </summary>
        public virtual bool IsErrorMsgVisible { get; set; }

        /// <summary>
        /// Gets or sets the Error Message.
        /// </summary>
        public virtual string ErrorMsg { get; set; }
        #endregion Binding: Properties

        #region Binding: Commands
        public void Close()
        {
            // Without a registered window service, Close does nothing.
            if (this.CurrentWindowService != null)
            {
                   this.CurrentWindowService.Close(true);
            }
        }

        /// <summary>
        /// The selection commands pass the selection unfiltered, so every selected module goes into
        /// the request, while the matching Can method only needs one selected module in the right
        /// state.
        /// </summary>
        public void BorrowLicenses()
        {
            Borrow(this.ModulesTabControlViewModel.SelectedModules);
        }

        public void TakeModules()
        {
            Take(this.ModulesTabControlViewModel.SelectedModules);
        }

        public void ActivateModules()
        {
            Activate(this.ModulesTabControlViewModel.SelectedModules);
        }

        /// <summary>
        /// Enabled only on the Floating tab; with no tab selected the null-conditional comparison
        /// is false. Example: selecting one AlreadyBorrowed and one Possible module gives a count
        /// of 1, so borrowing is enabled.
        /// </summary>
        public bool CanBorrowLicenses()
        {
            var selectedTab = this.ModulesTabControlViewModel.SelectedTab;
            if (selectedTab?.Type == ModuleTabType.Floating)
            {
                var modules = this.ModulesTabControlViewModel.SelectedModules;
                return modules?.Where(x => x.GetModuleBorrowState() == EModuleBorrowState.Possible).Count() != 0;
            }

            return false;
        }

        /// <summary>
        /// Enabled only on the Flexible tab, when at least one selected module is Available in the
        /// flexible sense.
        /// </summary>
        public bool CanTakeModules()
        {
            var selectedTab = this.ModulesTabControlViewModel.SelectedTab;
            if (selectedTab?.Type == ModuleTabType.Flexible)
            {
                var modules = this.ModulesTabControlViewModel.SelectedModules;
                return modules?.Where(x => x.GetModuleAvailableStateFlexible() == EModuleAvailableState.Available).Count() != 0;
            }

            return false;
        }

        /// <summary>
        /// Enabled only on the Fixed tab, when at least one selected module is Available in the
        /// fixed sense.
        /// </summary>
        public bool CanActivateModules()
        {
            var selectedTab = this.ModulesTabControlViewModel.SelectedTab;
            if (selectedTab?.Type == ModuleTabType.Fixed)
            {
                var modules = this.ModulesTabControlViewModel.SelectedModules;
                return modules?.Where(x => x.GetModuleAvailableStateFixed() == EModuleAvailableState.Available).Count() != 0;
            }

            return false;
        }

        public void ReturnLicenses()
        {
            Return(this.ModulesTabControlViewModel.SelectedModules);
        }

        /// <summary>
        /// Fixed licenses can never be returned. On Flexible a selected Taken module enables the
        /// command, on Floating an AlreadyBorrowed one, and with no tab selected it stays disabled.
        /// </summary>
        public bool CanReturnLicenses()
        {
            var selectedTab = this.ModulesTabControlViewModel.SelectedTab;
            if (selectedTab?.Type == ModuleTabType.Fixed)
            {
                return false;
            }

            if (selectedTab?.Type == ModuleTabType.Flexible)
            {
                var modules = this.ModulesTabControlViewModel.SelectedModules;
                return modules?.Where(x => x.GetModuleAvailableStateFlexible() == EModuleAvailableState.Taken).Count() != 0;
            }

            if (selectedTab?.Type == ModuleTabType.Floating)
            {
                var modules = this.ModulesTabControlViewModel.SelectedModules;
                return modules?.Where(x => x.GetModuleBorrowState() == EModuleBorrowState.AlreadyBorrowed).Count() != 0;
            }

            return false;
        }

        public void BorrowAllLicenses()
        {
            // Unlike the selection variant, this filters the whole collection down to Possible
            // modules and does not check the tab itself; CanBorrowAllLicenses limits it to the
            // Floating tab.
            var borrowLicenses = this.ModulesTabControlViewModel.ModulesCollection?
                                                                .Where(x => x.GetModuleBorrowState() == EModuleBorrowState.Possible).ToList();
            Borrow(borrowLicenses);
        }

        public void TakeAllModules()
        {
            // The availability check uses the selected tab's type; SelectedTab is dereferenced
            // without a null check, so a tab must be selected.
            var takeModules = this.ModulesTabControlViewModel.ModulesCollection?.Where(x =>
                x.GetModuleAvailableState(this.ModulesTabControlViewModel.SelectedTab.Type) == EModuleAvailableState.Available).ToList();
            Take(takeModules);
        }

        public void ActivateAllModules()
        {
            // Same filter as TakeAllModules; the difference lies only in the confirmation and
            // error texts used by Activate.
            var activateModules = this.ModulesTabControlViewModel.ModulesCollection?.Where(x =>
                x.GetModuleAvailableState(this.ModulesTabControlViewModel.SelectedTab.Type) == EModuleAvailableState.Available).ToList();
            Activate(activateModules);
        }

        /// <summary>
        /// The All checks mirror the selection checks but scan ModulesCollection instead of
        /// SelectedModules.
        /// </summary>
        public bool CanBorrowAllLicenses()
        {
            var selectedTab = this.ModulesTabControlViewModel.SelectedTab;
            if (selectedTab?.Type == ModuleTabType.Floating)
            {
                var modules = this.ModulesTabControlViewModel.ModulesCollection;
                return modules?.Where(x => x.GetModuleBorrowState() == EModuleBorrowState.Possible).Count() != 0;
            }

            return false;
        }

        public bool CanTakeAllModules()
        {
            var selectedTab = this.ModulesTabControlViewModel.SelectedTab;
            if (selectedTab?.Type == ModuleTabType.Flexible)
            {
                var modules = this.ModulesTabControlViewModel.ModulesCollection;
                return modules?.Where(x => x.GetModuleAvailableStateFlexible() == EModuleAvailableState.Available).Count() != 0;
            }

            return false;
        }

        public bool CanActivateAllModules()
        {
            var selectedTab = this.ModulesTabControlViewModel.SelectedTab;
            if (selectedTab?.Type == ModuleTabType.Fixed)
            {
                var modules = this.ModulesTabControlViewModel.ModulesCollection;
                return modules?.Where(x => x.GetModuleAvailableStateFixed() == EModuleAvailableState.Available).Count() != 0;
            }

            return false;
        }

        public void ReturnAllLicenses()
        {
            // Uses the same tab-to-state mapping as CanReturnAllLicenses: Taken modules on
            // Flexible, AlreadyBorrowed ones on Floating. On the Fixed tab or with no tab selected
            // nothing is sent.
            var selectedTab = this.ModulesTabControlViewModel?.SelectedTab;
            if (selectedTab?.Type == ModuleTabType.Flexible)
            {
                var returnLicenses = this.ModulesTabControlViewModel.ModulesCollection?
                                                                    .Where(x => x.GetModuleAvailableStateFlexible() == EModuleAvailableState.Taken).ToList();
                Return(returnLicenses);
                return;
            }

            if (selectedTab?.Type == ModuleTabType.Floating)
            {
                var returnLicenses = this.ModulesTabControlViewModel.ModulesCollection?
                                                                    .Where(x => x.GetModuleBorrowState() == EModuleBorrowState.AlreadyBorrowed).ToList();
                Return(returnLicenses);
            }
        }

        public bool CanReturnAllLicenses()
        {
            // Same rules as CanReturnLicenses, applied to every module in the collection rather
            // than the selection.
            var selectedTab = this.ModulesTabControlViewModel.SelectedTab;
            if (selectedTab?.Type == ModuleTabType.Fixed)
            {
                return false;
            }

            if (selectedTab?.Type == ModuleTabType.Flexible)
            {
                var modules = this.ModulesTabControlViewModel.ModulesCollection;
                return modules?.Where(x => x.GetModuleAvailableStateFlexible() == EModuleAvailableState.Taken).Count() != 0;
            }

            if (selectedTab?.Type == ModuleTabType.Floating)
            {
                var modules = this.ModulesTabControlViewModel.ModulesCollection;
                return modules?.Where(x => x.GetModuleBorrowState() == EModuleBorrowState.AlreadyBorrowed).Count() != 0;
            }

            return false;
        }
        #endregion Binding: Commands

        #region Functions: Workflows
        /// <summary>
        /// Borrows a license for a module.
        /// </summary>
        /// <param name="borrowLicenses">List of licenses to borrow.</param>
        private void Borrow(List<Module> borrowLicenses)
        {
            // A null list, which the All variants produce when ModulesCollection is null, ends the
            // workflow before any dialog opens.
            if (borrowLicenses == null)
            {
                return;
            }

            // The dialog offers times from now up to the latest deadline any module allows. The
            // mask is the culture's short date plus a fixed hour with minutes pinned to 00, for
            // example "M/d/yyyy   HH:00" under en-US.
            var current = DateTime.Now;
            var end = GetLargestDate(borrowLicenses);
            ChooseBorrowTimeViewModel chooseBorrowTime = ViewModelSource.Factory((DateTime min, DateTime max, string mask) =>
                new ChooseBorrowTimeViewModel(min, max, mask)).Invoke(current, end, CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + "   HH:00");
            var result = DialogService.ShowDialog("ChooseBorrowTimeView", chooseBorrowTime, Resources.ManageLicensesDlg_Title);
            // Only a true dialog result continues; cancelling returns without contacting the
            // license handler.
            if (result == true)
            {
                var borrowTime = chooseBorrowTime.SelectedTime;
                var requestBody = requestHandler.PrepareBorrowRequest(borrowLicenses, borrowTime);
                // This dictionary is replaced through the out parameter and is not read before the
                // call.
                var errorCodes = new Dictionary<string, string>();
                // The waiting cursor spans only the blocking license call and is cleared before
                // any message box appears.
                cursorHandler.WaitingCursor = true;
                int errorServer = licenseHandler.BorrowLicenses(requestBody, out errorCodes);
                cursorHandler.WaitingCursor = false;
                // A non-zero return is a call-level failure: the text comes from
                // TranslateErrorCode and the method returns without refreshing.
                if (errorServer != 0)
                {
                    string errorMessage = licenseHandler.TranslateErrorCode(errorServer);
                    this.MessageBoxService.Show(errorMessage, Resources.ManageLicensesDlg_Title, MessageBoxButton.OK, EIconType.eIconExclamation);
                    return;
                }

                // Per-module results use "0" for success. Any other value gives one generic borrow
                // error, but Refresh still runs so modules that succeeded show their new state.
                // Example: {A:"0", B:"5"} shows the error and then refreshes.
                if (errorCodes.Where(x => x.Value != "0").Count() != 0)
                {
                    this.MessageBoxService.Show(Resources.ManageLicensesDlg_BorrowError, Resources.ManageLicensesDlg_Title, MessageBoxButton.OK, EIconType.eIconExclamation);
                }

                Refresh();
            }
        }

        /// <summary>
        /// Takes a license of selected module for current client.
        /// </summary>
        private void Take(List<Module> takeModules)
        {
            if (takeModules == null)
            {
                return;
            }

            // Only Yes proceeds, so No and Cancel both abort. Show returns an int, compared
            // against MessageBoxResult.Yes cast to int.
            var result = this.MessageBoxService.Show(Resources.ManageLicensesDlg_TakeConfirmation, Resources.ManageLicensesDlg_Title, MessageBoxButton.YesNoCancel, EIconType.eIconExclamation);
            if (result != (int)MessageBoxResult.Yes)
            {
                return;
            }

            // From here the steps match Borrow: build the request, call under the waiting cursor,
            // stop on a server error, warn on any non-"0" module code, then refresh.
            var requestBody = requestHandler.PrepareTakeRequest(takeModules);
            var errorCodes = new Dictionary<string, string>();
            cursorHandler.WaitingCursor = true;
            int errorServer = licenseHandler.TakeLicenses(requestBody, out errorCodes);
            cursorHandler.WaitingCursor = false;
            if (errorServer != 0)
            {
                string errorMessage = licenseHandler.TranslateErrorCode(errorServer);
                this.MessageBoxService.Show(errorMessage, Resources.ManageLicensesDlg_Title, MessageBoxButton.OK, EIconType.eIconExclamation);
                return;
            }

            if (errorCodes.Where(x => x.Value != "0").Count() != 0)
            {
                this.MessageBoxService.Show(Resources.ManageLicensesDlg_TakeError, Resources.ManageLicensesDlg_Title, MessageBoxButton.OK, EIconType.eIconExclamation);
            }

            Refresh();
        }

        /// <summary>
        /// Activates license of selected module for current client.
        /// </summary>
        private void Activate(List<Module> activateModules)
        {
            if (activateModules == null)
            {
                return;
            }

            // Activation asks its own confirmation question but otherwise follows the Take
            // sequence.
            var result = this.MessageBoxService.Show(Resources.ManageLicensesDlg_ActivateConfirmation, Resources.ManageLicensesDlg_Title, MessageBoxButton.YesNoCancel, EIconType.eIconExclamation);
            if (result != (int)MessageBoxResult.Yes)
            {
                return;
            }

            // Activation sends the same take request through TakeLicenses as Take does; only the
            // confirmation and error texts differ.
            var requestBody = requestHandler.PrepareTakeRequest(activateModules);
            var errorCodes = new Dictionary<string, string>();
            cursorHandler.WaitingCursor = true;
            int errorServer = licenseHandler.TakeLicenses(requestBody, out errorCodes);
            cursorHandler.WaitingCursor = false;
            if (errorServer != 0)
            {
                string errorMessage = licenseHandler.TranslateErrorCode(errorServer);
                this.MessageBoxService.Show(errorMessage, Resources.ManageLicensesDlg_Title, MessageBoxButton.OK, EIconType.eIconExclamation);
                return;
            }

            if (errorCodes.Where(x => x.Value != "0").Count() != 0)
            {
                this.MessageBoxService.Show(Resources.ManageLicensesDlg_ActivateError, Resources.ManageLicensesDlg_Title, MessageBoxButton.OK, EIconType.eIconExclamation);
            }

            Refresh();
        }
 
        /// <summary>
        /// Returns license of selected module for current client.
        /// </summary>
        private void Return(List<Module> returnLicenses)
        {
            if (returnLicenses == null)
            {
                return;
            }

            // Returning asks for no confirmation, unlike Take and Activate.
            var requestBody = requestHandler.PrepareReleaseRequest(returnLicenses);
            cursorHandler.WaitingCursor = true;
            var errorCodes = new Dictionary<string, string>();
            int errorServer = licenseHandler.ReturnLicenses(requestBody, out errorCodes);
            cursorHandler.WaitingCursor = false;
            if (errorServer != 0)
            {
                string errorMessage = licenseHandler.TranslateErrorCode(errorServer);
                this.MessageBoxService.Show(errorMessage, Resources.ManageLicensesDlg_Title, MessageBoxButton.OK, EIconType.eIconExclamation);
                return;
            }

            if (errorCodes.Where(x => x.Value != "0").Count() != 0)
            {
                this.MessageBoxService.Show(Resources.ManageLicensesDlg_ReturnError, Resources.ManageLicensesDlg_Title, MessageBoxButton.OK, EIconType.eIconExclamation);
            }

            Refresh();
        }

        /// <summary>
        /// Refreshes module licenses data.
        /// </summary>
        public void Refresh()
        {
            // Refresh is the single reload path, used at load time and after each workflow that
            // gets past its server error check.
            cursorHandler.WaitingCursor = true;
            string responseBody;
            int errorServer = licenseHandler.Refresh(out responseBody);
            cursorHandler.WaitingCursor = false;
            // On failure the banner shows the refresh error text and the translated code on a
            // second line, and the tabs are emptied so stale modules are not displayed.
            if (errorServer != 0)
            {
                string errorMessage = licenseHandler.TranslateErrorCode(errorServer);
                this.ErrorMsg = Resources.ManageLicensesDlg_RefreshError + "\n" + errorMessage;
                IsErrorMsgVisible = true;
                this.ModulesTabControlViewModel?.ClearCollection();
                return;
            }

            // Success hides any banner left by an earlier failed refresh.
            IsErrorMsgVisible = false;
            // A new collection is filled by HandleResponse from the response text and handed to
            // the tab control with the saved WindowLayout, instead of modifying the collection
            // already shown.
            var modulesCollection = new System.Collections.ObjectModel.ObservableCollection<Module>();
            requestHandler.HandleResponse(responseBody, modulesCollection);
            this.ModulesTabControlViewModel?.RefreshAllTabs(WindowLayout, modulesCollection);
        }

        /// <summary>
        /// Handles window loaded event.
        /// </summary>
        public void Loaded()
        {
            // Loading the window performs the first fetch; until then the tabs hold whatever the
            // factory created.
            Refresh();
        }

        /// <summary>
        /// Handles window closed event.
        /// </summary>
        public void Closed()
        {
            // WindowPlacement and WindowLayout write straight into settingsHandler; this Save call
            // is where this class has the settings persisted.
            settingsHandler.Save();
        }
        #endregion Functions: Workflows

        #region Functions
        /// <summary>
        /// Gets or sets window placement string of License Manager for saving into settings.
        /// </summary>
        public string WindowPlacement
        {
            // No local field backs this property; reads and writes go directly to the settings
            // object.
            get { return settingsHandler.ManageLicensesDialogWindowPlacement; }
            set { settingsHandler.ManageLicensesDialogWindowPlacement = value; }
        }

        /// <summary>
        /// Gets or sets window layout of License Manager for saving into settings.
        /// </summary>
        public string WindowLayout
        {
            // Refresh passes this value to RefreshAllTabs, so the layout stored in settings shapes
            // each rebuild of the tabs.
            get { return settingsHandler.ManageLicensesDialogWindowLayout; }
            set { settingsHandler.ManageLicensesDialogWindowLayout = value; }
        }

        /// <summary>
        /// Gets a datetime of the latest dateline as a current datetime plus the longest borrowing time.
        /// </summary>
        private DateTime GetLargestDate(List<Module> licenses)
        {
            // Takes the largest period per time unit and returns the latest of now plus days, now
            // plus hours and now plus minutes. Example: days "3", hours "5", no minute modules
            // gives now+3d, now+5h and now+0, so the result is now+3d.
            List<DateTime> dateTimes = new List<DateTime>();
            var current = DateTime.Now;
            int days = 0, hours = 0, minutes = 0;
            // When no module uses a unit, Max over the empty string sequence yields null, TryParse
            // fails and the value stays 0, so that unit's candidate is simply the current time.
            int.TryParse(licenses.Where(x => x.GetModuleBorrowTimeUnit() == EModuleBorrowTimeUnit.Days).Max(x => x.BorrowingFeaturePeriod), out days);
            int.TryParse(licenses.Where(x => x.GetModuleBorrowTimeUnit() == EModuleBorrowTimeUnit.Hours).Max(x => x.BorrowingFeaturePeriod), out hours);
            int.TryParse(licenses.Where(x => x.GetModuleBorrowTimeUnit() == EModuleBorrowTimeUnit.Minutes).Max(x => x.BorrowingFeaturePeriod), out minutes);
            dateTimes.Add(current.AddDays(days));
            dateTimes.Add(current.AddHours(hours));
            dateTimes.Add(current.AddMinutes(minutes));
            return dateTimes.Max();
        }
        #endregion Functions
    }
}
