/*
 * Drives the license management dialog. It loads license state into licenseCollection, lets the
 * user borrow or return selected or all eligible licenses, and stores window placement and layout
 * through the settings handler. Borrow and return follow the same steps. The request handler
 * builds an XML request, and the license handler sends it while a waiting cursor shows. A failing
 * error code, or any nonzero result for a single entry, is reported in a message box, and on
 * success the list is reloaded with Refresh. Refresh first runs on Loaded, and settings are saved
 * on Closed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm.POCO;
using DevExpress.Mvvm.UI;
using SeeCommon.Handlers;
using SeeCommon.ManageModulesDialogEx;
using SeeCommon.Mvvm.Services;
using SeeCommon.ProtectionCommon;
using SeeCommon.SeeMessageBox;
using SeeCommon.SeeMessageBox.Mvvm;

namespace SeeCommon.ManageModulesDialog
{
    public class ManageLicensesViewModel : ViewModelBaseEx
    {
        #region ViewModelBase fields

        /// <summary>
        /// Runs the refresh, borrow and return calls, and turns their nonzero error codes into
        /// readable text.
        /// </summary>
        private ILicenseHandler licenseHandler;
        /// <summary>
        /// Builds request XML from license lists and parses refresh responses into License objects.
        /// </summary>
        private IRequestHandler requestHandler;
        private ISettingsHandler settingsHandler;
        /// <summary>
        /// Set to true only for the duration of each license handler call.
        /// </summary>
        private ICursorHandler cursorHandler;

        #endregion

        #region Services

        /// <summary>
        /// Used after a successful Refresh, once the collection holds newly created License
        /// objects, to clear the grid selection.
        /// </summary>
        public virtual IUnselectService UnselectService
        {
            get { return GetService<IUnselectService>(); }
        }

        public virtual ISeeCurrentWindowService CurrentWindowService
        {
            get { return GetService<ISeeCurrentWindowService>(); }
        }

        public virtual ISeeDialogService DialogService
        {
            get { return GetService<ISeeDialogService>(); }
        }

        public virtual ISeeMessageBoxService MessageBoxService
        {
            get { return GetService<ISeeMessageBoxService>(); }
        }

        public virtual IViewLocator ViewLocator { get; set; }

        #endregion

        #region Properties

        /// <summary>
        /// Refresh clears and refills this collection in place rather than replacing it, and the
        /// All commands filter it by borrow state.
        /// </summary>
        public virtual ObservableCollection<License> licenseCollection { get; set; }
        /// <summary>
        /// The BorrowLicenses and ReturnLicenses commands act on this whole list.
        /// </summary>
        public virtual List<License> selectedLicenses { get; set; }

        /// <summary>
        /// Set after a failed Refresh, when ErrorMsg holds the refresh error text followed by the
        /// translated code. Cleared after a successful one.
        /// </summary>
        public virtual bool IsErrorMsgVisible { get; set; }
        public virtual string ErrorMsg { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Creates its own RequestHandler and CursorHandler. The four-argument constructor takes
        /// both from the caller instead.
        /// </summary>
        public ManageLicensesViewModel(ILicenseHandler licenseHandler, ISettingsHandler settingsHandler)
        {
            if (licenseHandler == null)
                throw new ArgumentNullException("licenseHandler");
            if (settingsHandler == null)
                throw new ArgumentNullException("settingsHandler");

            this.licenseHandler = licenseHandler;
            this.settingsHandler = settingsHandler;
            this.requestHandler = new RequestHandler();
            this.cursorHandler = new CursorHandler();
            this.licenseCollection = new ObservableCollection<License>();
            this.selectedLicenses = new List<License>();
            this.IsErrorMsgVisible = false;
            this.ErrorMsg = Properties.Resources.ManageLicensesDlg_RefreshError;
            this.ViewLocator = new ViewLocator(new[] { typeof(ChooseBorrowTimeViewModel).Assembly });
        }

        public ManageLicensesViewModel(ILicenseHandler licenseHandler, ISettingsHandler settingsHandler,
            IRequestHandler requestHandler, ICursorHandler cursorHandler)
        {
            if (licenseHandler == null)
                throw new ArgumentNullException("licenseHandler");
            if (settingsHandler == null)
                throw new ArgumentNullException("settingsHandler");
            if (requestHandler == null)
                throw new ArgumentNullException("requestHandler");
            if (cursorHandler == null)
                throw new ArgumentNullException("cursorHandler");

            this.licenseHandler = licenseHandler;
            this.settingsHandler = settingsHandler;
            this.requestHandler = requestHandler;
            this.cursorHandler = cursorHandler;
            this.licenseCollection = new ObservableCollection<License>();
            this.selectedLicenses = new List<License>();
            this.ViewLocator = new ViewLocator(new[] { typeof(ChooseBorrowTimeViewModel).Assembly });
        }

        #endregion

        #region Commands
        public void Close()
        {
            if (CurrentWindowService != null)
                CurrentWindowService.Close(true);
        }

        /// <summary>
        /// Passes the whole selection to Borrow without filtering it. CanBorrowLicenses enables the
        /// command once at least one selected license has borrow state Possible.
        /// </summary>
        public void BorrowLicenses()
        {
            Borrow(selectedLicenses);
        }

        public bool CanBorrowLicenses()
        {
            return selectedLicenses.Where(x => x.ModuleBorrowState == EModuleBorrowState.Possible).Count() > 0;
        }

        /// <summary>
        /// Like BorrowLicenses, this sends the whole selection. CanReturnLicenses requires at least
        /// one selected license in state AlreadyBorrowed.
        /// </summary>
        public void ReturnLicenses()
        {
            Return(selectedLicenses);
        }

        public bool CanReturnLicenses()
        {
            return selectedLicenses.Where(x => x.ModuleBorrowState == EModuleBorrowState.AlreadyBorrowed).Count() > 0;
        }

        /// <summary>
        /// Unlike the selection commands, the All commands filter the full collection. Only
        /// Possible licenses are borrowed, and only AlreadyBorrowed ones are returned.
        /// </summary>
        public void BorrowAllLicenses()
        {
            Borrow(licenseCollection.Where(x => x.ModuleBorrowState == EModuleBorrowState.Possible).ToList());
        }
        public bool CanBorrowAllLicenses()
        {
            return licenseCollection.Where(x => x.ModuleBorrowState == EModuleBorrowState.Possible).Count() > 0;
        }

        public void ReturnAllLicenses()
        {
            Return(licenseCollection.Where(x => x.ModuleBorrowState == EModuleBorrowState.AlreadyBorrowed).ToList());
        }
        public bool CanReturnAllLicenses()
        {
            return licenseCollection.Where(x => x.ModuleBorrowState == EModuleBorrowState.AlreadyBorrowed).Count() > 0;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The dialog's range runs from now to the latest end that any of these licenses allows
        /// (see GetLargestDate). If the dialog does not return true, no request is sent.
        /// </summary>
        private void Borrow(List<License> borrowLicenses)
        {
            DateTime minDate = DateTime.Now;
            DateTime maxDate = GetLargestDate(borrowLicenses);

            var openProcessInfoViewModel = ViewModelSource.Factory((DateTime min, DateTime max, string mask) => new ChooseBorrowTimeViewModel(min, max, mask));
            // The mask shows the culture's short date followed by the hour, with minutes fixed at
            // 00. This matches ChooseBorrowTimeViewModel, which works in whole hours.
            ChooseBorrowTimeViewModel vm = openProcessInfoViewModel(minDate, maxDate, CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + "   HH:00");

            bool? result = DialogService.ShowDialog("ChooseBorrowTimeView", vm, Properties.Resources.ManageLicensesDlg_Title);
            if (result == true)
            {
                DateTime borrowDate = vm.SelectedTime;
                string requestString = requestHandler.PrepareBorrowRequest(borrowLicenses, borrowDate);
                this.cursorHandler.WaitingCursor = true;
                Dictionary<string, string> borrowResult;
                // A nonzero return code means the whole call failed. The translated message is
                // shown and the list is not refreshed.
                int errorCode = licenseHandler.BorrowLicenses(requestString, out borrowResult);
                this.cursorHandler.WaitingCursor = false;
                if (errorCode != 0)
                {
                    string errorString = licenseHandler.TranslateErrorCode(errorCode);
                    MessageBoxService.Show(errorString, Properties.Resources.ManageLicensesDlg_Title, MessageBoxButton.OK, EIconType.eIconExclamation);
                }
                else
                {
                    // With code 0, each borrowResult value other than "0" marks an entry that
                    // failed. One generic message covers all of them, and Refresh still runs so
                    // the list shows the new states.
                    if (borrowResult.Where(x => x.Value != "0").Count() > 0)
                    {
                        MessageBoxService.Show(Properties.Resources.ManageLicensesDlg_BorrowError, Properties.Resources.ManageLicensesDlg_Title, MessageBoxButton.OK, EIconType.eIconExclamation);
                    }
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Same flow as Borrow but without the time dialog: build the request, call under the
        /// waiting cursor, report errors, and refresh only when the call returned 0.
        /// </summary>
        private void Return(List<License> returnLicenses)
        {
            string requestString = requestHandler.PrepareReleaseRequest(returnLicenses);
            this.cursorHandler.WaitingCursor = true;
            Dictionary<string, string> releaseResult;
            int errorCode = licenseHandler.ReturnLicenses(requestString, out releaseResult);
            this.cursorHandler.WaitingCursor = false;
            if (errorCode != 0)
            {
                string errorString = licenseHandler.TranslateErrorCode(errorCode);
                MessageBoxService.Show(errorString, Properties.Resources.ManageLicensesDlg_Title, MessageBoxButton.OK, EIconType.eIconExclamation);
            }
            else
            {
                if (releaseResult.Where(x => x.Value != "0").Count() > 0)
                {
                    MessageBoxService.Show(Properties.Resources.ManageLicensesDlg_ReturnError, Properties.Resources.ManageLicensesDlg_Title, MessageBoxButton.OK, EIconType.eIconExclamation);
                }
                Refresh();
            }
        }

        /// <summary>
        /// On failure it shows the error panel instead of a message box, empties the list and
        /// leaves the selection untouched. On success HandleResponse clears and refills
        /// licenseCollection, and the grid selection is then cleared.
        /// </summary>
        public void Refresh()
        {
            this.cursorHandler.WaitingCursor = true;
            string response;
            int errorCode = licenseHandler.Refresh(out response);
            this.cursorHandler.WaitingCursor = false;
            if (errorCode != 0)
            {
                string errorString = licenseHandler.TranslateErrorCode(errorCode);
                ErrorMsg = Properties.Resources.ManageLicensesDlg_RefreshError + "\n" + errorString;
                IsErrorMsgVisible = true;
                licenseCollection.Clear();
                return;
            }

            IsErrorMsgVisible = false;
            this.requestHandler.HandleResponse(response, licenseCollection);
            this.UnselectService.Unselect();
        }

        #endregion

        #region ViewModelBase EventHandles

        /// <summary>
        /// Loaded triggers the first population of the list. Closed saves the settings, including
        /// the placement and layout written through the properties below.
        /// </summary>
        public void Loaded()
        {
            Refresh();
        }

        public void Closed()
        {
            settingsHandler.Save();
        }

        #endregion

        #region Save Dialog size and position

        /// <summary>
        /// Passes straight through to the settings handler. The values are persisted only when
        /// Closed calls Save.
        /// </summary>
        public string WindowPlacement
        {
            get
            {
                return settingsHandler.ManageLicensesDialogWindowPlacement;
            }
            set
            {
                settingsHandler.ManageLicensesDialogWindowPlacement = value;
            }
        }

        public string WindowLayout
        {
            get
            {
                return settingsHandler.ManageLicensesDialogWindowLayout;
            }
            set
            {
                settingsHandler.ManageLicensesDialogWindowLayout = value;
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// For each time unit, takes the largest parsed AvailableBorrowTime among licenses of that
        /// unit, adds that amount to now, and returns the latest of the three dates. Example:
        /// periods of 3 days and 48 hours give now+3 days and now+48 hours, so now+3 days is
        /// returned. With no licenses, or only unparsable periods, all three dates equal now.
        /// </summary>
        private DateTime GetLargestDate(List<License> licenses)
        {
            List<DateTime> resultDates = new List<DateTime>();
            DateTime currentDate = DateTime.Now;

            int maxDay = licenses.Where(x => x.ModuleBorrowTimeUnit == EModuleBorrowTimeUnit.Days)
                .Select(x => ParseBorrowTime(x.AvailableBorrowTime)).DefaultIfEmpty(0).Max();

            int maxHour = licenses.Where(x => x.ModuleBorrowTimeUnit == EModuleBorrowTimeUnit.Hours)
                .Select(x => ParseBorrowTime(x.AvailableBorrowTime)).DefaultIfEmpty(0).Max();

            int maxMin = licenses.Where(x => x.ModuleBorrowTimeUnit == EModuleBorrowTimeUnit.Minutes)
                .Select(x => ParseBorrowTime(x.AvailableBorrowTime)).DefaultIfEmpty(0).Max();

            resultDates.Add(currentDate.AddDays(maxDay));
            resultDates.Add(currentDate.AddHours(maxHour));
            resultDates.Add(currentDate.AddMinutes(maxMin));

            return resultDates.Max();
        }

        /// <summary>
        /// TryParse leaves 0 for null or non-numeric text, so such a license adds nothing to the
        /// range.
        /// </summary>
        private static int ParseBorrowTime(string value)
        {
            int result;
            int.TryParse(value, out result);
            return result;
        }

        #endregion
    }
}
