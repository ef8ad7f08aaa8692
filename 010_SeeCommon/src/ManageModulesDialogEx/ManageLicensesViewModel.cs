/*
 * Drives a dialog that lists licenses and lets the user borrow or return them. Refresh asks the
 * license handler for the current state and has the request handler rebuild licenseCollection from
 * the response. The borrow and return actions turn a list of licenses into a request string
 * through the request handler and send it through the license handler. They report failures in
 * message boxes and then call Refresh so the list shows the new states. Window placement and
 * layout are read and written through the settings handler, and Closed saves it.
 */
namespace SeeCommon.ManageModulesDialogEx
{
    using System;
    using System.Collections.ObjectModel;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using DevExpress.Mvvm.POCO;
    using System.Reflection;
    using SeeCommon.Mvvm.Services;
    using SeeCommon.SeeMessageBox.Mvvm;
    using DevExpress.Mvvm.UI;
    using SeeCommon.HandlersEx;
    using System.Globalization;
    using Properties;
    using ProtectionCommon;
    using DevExpress.Xpf.Grid;

    public class ManageLicensesViewModel : ViewModelBaseEx
    {
        private ILicenseHandler licenseHandler;
        private IRequestHandler requestHandler;
        private ISettingsHandler settingsHandler;
        private ICursorHandler cursorHandler;

        /// <summary>
        /// Each service getter looks the service up again on every access, so a service can only be
        /// reached once the view has registered it.
        /// </summary>
        public virtual IUnselectService UnselectService { get { return GetService<IUnselectService>(); } }
        public virtual ISeeCurrentWindowService CurrentWindowService { get { return GetService<ISeeCurrentWindowService>(); } }
        public virtual ISeeDialogService DialogService { get { return GetService<ISeeDialogService>(); } }
        public virtual ISeeMessageBoxService MessageBoxService { get { return GetService<ISeeMessageBoxService>(); } }
        public virtual IViewLocator ViewLocator { get; set; }

        /// <summary>
        /// Holds the rows shown in the dialog; Refresh clears or refills this same instance rather
        /// than replacing it, so bindings to it stay attached.
        /// </summary>
        public virtual ObservableCollection<License> licenseCollection { get; set; }
        /// <summary>
        /// Read by BorrowLicenses, ReturnLicenses and their Can checks; nothing in this class adds
        /// to it after construction.
        /// </summary>
        public virtual List<License> selectedLicenses { get; set; }

        /// <summary>
        /// A failed Refresh sets this to true and a successful one sets it back to false; ErrorMsg
        /// then carries the refresh error text plus the handler's translated code.
        /// </summary>
        public virtual bool IsErrorMsgVisible { get; set; }
        public virtual string ErrorMsg { get; set; }

        /// <summary>
        /// Builds its own RequestHandler and CursorHandler; the other constructor takes both from
        /// the caller.
        /// </summary>
        public ManageLicensesViewModel(ILicenseHandler licenseHandler, ISettingsHandler settingsHandler)
        {
            if (licenseHandler == null)
            {
                throw new ArgumentNullException("licenseHandler");
            }

            if (settingsHandler == null)
            {
                throw new ArgumentNullException("settingsHandler");
            }

            this.licenseHandler = licenseHandler;
            this.settingsHandler = settingsHandler;
            this.requestHandler = new RequestHandler();
            this.cursorHandler = new CursorHandler();

            this.licenseCollection = new ObservableCollection<License>();
            this.selectedLicenses = new List<License>();

            IsErrorMsgVisible = false;
            ErrorMsg = Resources.ManageLicensesDlg_RefreshError;


            // Limits view lookups to the assembly that contains ChooseBorrowTimeViewModel.
            ViewLocator = new ViewLocator(
                new Assembly[]
                {
                    typeof(ChooseBorrowTimeViewModel).Assembly
                }
            );
        }

        /// <summary>
        /// Same setup as the first constructor, but every collaborator is injected and
        /// null-checked; ErrorMsg is not preset here, so it stays null until a Refresh fails.
        /// </summary>
        public ManageLicensesViewModel(ILicenseHandler licenseHandler, ISettingsHandler settingsHandler, IRequestHandler requestHandler, ICursorHandler cursorHandler)
        {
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

            this.licenseHandler = licenseHandler;
            this.settingsHandler = settingsHandler;
            this.requestHandler = requestHandler;
            this.cursorHandler = cursorHandler;

            this.licenseCollection = new ObservableCollection<License>();
            this.selectedLicenses = new List<License>();


            ViewLocator = new ViewLocator(
                new Assembly[]
                {
                    typeof(ChooseBorrowTimeViewModel).Assembly
                }
            );
        }

        /// <summary>
        /// Closes through the window service with true, and does nothing when no window service is
        /// registered.
        /// </summary>
        public void Close()
        {
            if (CurrentWindowService != null)
            {
                CurrentWindowService.Close(true);
            }
        }

        #region Menu Entries
        public void BorrowLicenses()
        {
            Borrow(selectedLicenses);
        }

        /// <summary>
        /// True when at least one selected license is in the Possible state; BorrowLicenses still
        /// passes the whole selection, including licenses in other states, to Borrow.
        /// </summary>
        public bool CanBorrowLicenses()
        {
            return (selectedLicenses.Where(x => x.ModuleBorrowState == EModuleBorrowState.Possible).Count() > 0);
        }

        public void ReturnLicenses()
        {
            Return(selectedLicenses);
        }

        public bool CanReturnLicenses()
        {
            return (selectedLicenses.Where(x => x.ModuleBorrowState == EModuleBorrowState.AlreadyBorrowed).Count() > 0);
        }

        /// <summary>
        /// Unlike BorrowLicenses, this filters the whole collection down to Possible licenses
        /// first, so the request lists only those.
        /// </summary>
        public void BorrowAllLicenses()
        {
            Borrow(licenseCollection.Where(x => x.ModuleBorrowState == EModuleBorrowState.Possible).ToList());
        }

        public bool CanBorrowAllLicenses()
        {
            return (licenseCollection.Where(x => x.ModuleBorrowState == EModuleBorrowState.Possible).Count() > 0);
        }


        /// <summary>
        /// Likewise sends only the AlreadyBorrowed licenses from the full collection.
        /// </summary>
        public void ReturnAllLicenses()
        {
            Return(licenseCollection.Where(x => x.ModuleBorrowState == EModuleBorrowState.AlreadyBorrowed).ToList());
        }

        public bool CanReturnAllLicenses()
        {
            return (licenseCollection.Where(x => x.ModuleBorrowState == EModuleBorrowState.AlreadyBorrowed).Count() > 0);
        }

        #endregion

        #region Action handling

        /// <summary>
        /// Lets the user pick a return time between now and GetLargestDate, then borrows; nothing
        /// is sent unless the dialog is confirmed.
        /// </summary>
        private void Borrow(List<License> borrowLicenses)
        {
            DateTime minDate = DateTime.Now;
            DateTime maxDate = GetLargestDate(borrowLicenses);
            // The mask appends whole hours to the culture's short date; with en-US "M/d/yyyy" it
            // becomes "M/d/yyyy   HH:00".
            ChooseBorrowTimeViewModel viewModel = ViewModelSource.Factory((DateTime min, DateTime max, string mask) => new ChooseBorrowTimeViewModel(min, max, mask))(minDate, maxDate, CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + "   HH:00");

            // okResult is nullable, and only an explicit true continues, so a cancelled or closed
            // dialog returns without sending a request.
            bool? okResult = DialogService.ShowDialog("ChooseBorrowTimeView", viewModel, Resources.ManageLicensesDlg_Title);

            if (okResult == true)
            {
                DateTime selectedDate = viewModel.SelectedTime;

                // The prepared string is XML that lists every license in borrowLicenses plus the
                // chosen time.
                string request = requestHandler.PrepareBorrowRequest(borrowLicenses, selectedDate);

                // The waiting cursor is shown only around the blocking handler call.
                cursorHandler.WaitingCursor = true;
                Dictionary<string, string> errorStates;
                int retVal = licenseHandler.BorrowLicenses(request, out errorStates);
                cursorHandler.WaitingCursor = false;

                // A nonzero code means the call failed as a whole; the code is translated to text
                // and shown, and Refresh is skipped.
                if (retVal != 0)   // ERROR
                {
                    string errorMsg = licenseHandler.TranslateErrorCode(retVal);

                    MessageBoxService.Show(errorMsg, Resources.ManageLicensesDlg_Title, MessageBoxButton.OK, SeeCommon.SeeMessageBox.EIconType.eIconExclamation);
                    return;
                }

                // Any status value other than "0" marks a partial failure; one generic message is
                // shown and the list is still refreshed.
                if (errorStates.Where(x => x.Value != "0").Count() > 0)
                {
                    MessageBoxService.Show(Resources.ManageLicensesDlg_BorrowError, Resources.ManageLicensesDlg_Title, MessageBoxButton.OK, SeeCommon.SeeMessageBox.EIconType.eIconExclamation);
                }

                Refresh();
            }
        }

        /// <summary>
        /// Works like Borrow without the date dialog: it builds a release request, calls
        /// ReturnLicenses, reports total or partial failure the same way and refreshes unless the
        /// whole call failed.
        /// </summary>
        private void Return(List<License> returnLicenses)
        {
            string request = requestHandler.PrepareReleaseRequest(returnLicenses);

            cursorHandler.WaitingCursor = true;
            Dictionary<string, string> errorStates;
            int retVal = licenseHandler.ReturnLicenses(request, out errorStates);
            cursorHandler.WaitingCursor = false;

            if (retVal != 0)   // ERROR
            {
                string errorMsg = licenseHandler.TranslateErrorCode(retVal);

                MessageBoxService.Show(errorMsg, Resources.ManageLicensesDlg_Title, MessageBoxButton.OK, SeeCommon.SeeMessageBox.EIconType.eIconExclamation);
                return;
            }

            if (errorStates.Where(x => x.Value != "0").Count() > 0)
            {
                MessageBoxService.Show(Resources.ManageLicensesDlg_ReturnError, Resources.ManageLicensesDlg_Title, MessageBoxButton.OK, SeeCommon.SeeMessageBox.EIconType.eIconExclamation);
            }

            Refresh();
        }

        /// <summary>
        /// Reloads the list. On failure the list is emptied and the error panel shows the refresh
        /// text with the translated code on a second line. On success the request handler rebuilds
        /// licenseCollection from the response, and the grid drops any selection of the replaced
        /// rows.
        /// </summary>
        public void Refresh()
        {
            string response;

            cursorHandler.WaitingCursor = true;
            int retVal = licenseHandler.Refresh(out response);
            cursorHandler.WaitingCursor = false;

            if (retVal != 0)
            {
                string errorMsg = licenseHandler.TranslateErrorCode(retVal);

                ErrorMsg = Resources.ManageLicensesDlg_RefreshError + "\n" + errorMsg;
                IsErrorMsgVisible = true;
                licenseCollection.Clear();
                return;
            }

            IsErrorMsgVisible = false;
            requestHandler.HandleResponse(response, licenseCollection);

            UnselectService.Unselect();
        }

        /// <summary>
        /// Fills the list when the view loads; Closed then persists settings, including the
        /// placement and layout written through the properties below.
        /// </summary>
        public void Loaded()
        {
            this.Refresh();
        }

        public void Closed()
        {
            this.settingsHandler.Save();
        }

        #endregion

        #region Window Layout

        /// <summary>
        /// Reads and writes settingsHandler directly; the values are persisted when Closed calls
        /// Save.
        /// </summary>
        public string WindowPlacement
        {
            get { return settingsHandler.ManageLicensesDialogWindowPlacement; }
            set { settingsHandler.ManageLicensesDialogWindowPlacement = value; }
        }

        public string WindowLayout
        {
            get { return settingsHandler.ManageLicensesDialogWindowLayout; }
            set { settingsHandler.ManageLicensesDialogWindowLayout = value; }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Finds the latest end time the licenses allow. It takes the largest period per unit, adds
        /// each one to now and returns the latest of the three. Example: two Days licenses with "5"
        /// and "2" and one Hours license with "48" give now+5 days, now+48 hours and now+0 minutes,
        /// so now+5 days wins. A unit with no licenses contributes now itself.
        /// </summary>
        private DateTime GetLargestDate(List<License> licenses)
        {
            List<DateTime> dates = new List<DateTime>();

            DateTime maxDate = DateTime.Now;
            int days = licenses.Where(x => x.ModuleBorrowTimeUnit == EModuleBorrowTimeUnit.Days).Select(x => ParseBorrowTime(x.AvailableBorrowTime)).DefaultIfEmpty(0).Max();

            int hours = licenses.Where(x => x.ModuleBorrowTimeUnit == EModuleBorrowTimeUnit.Hours).Select(x => ParseBorrowTime(x.AvailableBorrowTime)).DefaultIfEmpty(0).Max();

            int minutes = licenses.Where(x => x.ModuleBorrowTimeUnit == EModuleBorrowTimeUnit.Minutes).Select(x => ParseBorrowTime(x.AvailableBorrowTime)).DefaultIfEmpty(0).Max();

            dates.Add(maxDate.AddDays(days));
            dates.Add(maxDate.AddHours(hours));
            dates.Add(maxDate.AddMinutes(minutes));

            return dates.Max();
        }

        /// <summary>
        /// Empty, null or non-numeric text yields 0 because TryParse sets result to 0 on failure;
        /// "7" yields 7.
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
