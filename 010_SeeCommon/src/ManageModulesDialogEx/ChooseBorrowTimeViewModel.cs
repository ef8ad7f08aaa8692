/*
 * Backs the dialog in which the user picks the borrow time, either as days and hours from the
 * current hour or as a date and hour. The constructor rounds both bounds down to the hour and
 * derives whole-day and total-hour limits for the spin editors. The DevExpress POCO change
 * handlers OnNrOfDaysChanged and OnNrOfHoursChanged then lower each editor's maximum as the other
 * value grows. CanOK gates the OK command, and the caller reads SelectedTime after the dialog
 * returns true.
 */
using System;
using System.Windows;
using SeeCommon.Mvvm.Services;
using SeeCommon.ProtectionCommon;

namespace SeeCommon.ManageModulesDialogEx
{
    public class ChooseBorrowTimeViewModel : ViewModelBaseEx
    {
        #region ViewModelBase fields


        private int days;
        private int hours;

        #endregion

        #region Services

        public virtual ISeeCurrentWindowService CurrentWindowService
        {
            get { return GetService<ISeeCurrentWindowService>(); }
        }

        #endregion

        #region Properties

        public virtual DateTime chosenDateTime { get; set; }

        public virtual DateTime minDate { get; set; }
        public virtual DateTime maxDate { get; set; }

        public virtual int NrOfDays { get; set; }
        public void OnNrOfDaysChanged()
        {
            // Gives the hours left after the chosen days. Example: a 53-hour range with NrOfDays 1
            // gives maxNrOfHours 29.
            maxNrOfHours = hours - NrOfDays * 24;
        }
        public virtual int minNrOfDays { get; set; }
        public virtual int maxNrOfDays { get; set; }

        public virtual int NrOfHours { get; set; }
        public void OnNrOfHoursChanged()
        {
            // Counts only the whole days of the range. Example: with days 2 and NrOfHours 30, (48
            // - 30) / 24 = 0, so no extra day is allowed.
            maxNrOfDays = (days * 24 - NrOfHours) / 24;
        }
        public virtual int minNrOfHours { get; set; }
        public virtual int maxNrOfHours { get; set; }

        public virtual string dateEditMask { get; set; }

        public virtual bool isSpinEditEnabled { get; set; }
        public virtual bool isDateEditEnabled { get; set; }

        public DateTime SelectedTime
        {
            get
            {
                // Every branch truncates to the hour. Example: at 14:37 with 1 day and 3 hours,
                // the result is 17:00 on the next day. With neither editor enabled, the current
                // hour is returned.
                if (isSpinEditEnabled)
                    return new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, 0, 0).AddDays(NrOfDays).AddHours(NrOfHours);
                else
                {
                    if (isDateEditEnabled)
                        return new DateTime(chosenDateTime.Year, chosenDateTime.Month, chosenDateTime.Day, chosenDateTime.Hour, 0, 0);
                    else
                        return new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, 0, 0);
                }
            }
        }

        #endregion

        #region Constructors

        public ChooseBorrowTimeViewModel(DateTime minDate, DateTime maxDate, string dateEditMask)
        {
            isSpinEditEnabled = true;
            isDateEditEnabled = false;

            this.minDate = new DateTime(minDate.Year, minDate.Month, minDate.Day, minDate.Hour, 0, 0);
            this.maxDate = new DateTime(maxDate.Year, maxDate.Month, maxDate.Day, maxDate.Hour, 0, 0);
            this.dateEditMask = dateEditMask;

            // Example: a minimum of 10:00 and a maximum two days later at 15:00 give days 2 and
            // hours 53.
            days = (this.maxDate - this.minDate).Days;
            hours = (this.maxDate - this.minDate).Hours + days * 24;

            minNrOfDays = 0;
            minNrOfHours = 0;

            maxNrOfDays = days;
            maxNrOfHours = hours;

            NrOfDays = minNrOfDays;
            NrOfHours = minNrOfHours;

            // Raised only after the limits are computed. The date picker therefore starts one hour
            // after the current hour, while the spin limits still count from the current hour.
            this.minDate = this.minDate.AddHours(1);
            chosenDateTime = this.minDate;
        }
        #endregion

        #region Commands
        public void OK()
        {
            if (CurrentWindowService != null)
                CurrentWindowService.Close(true);
        }

        public bool CanOK()
        {
            if (isSpinEditEnabled == true)
            {
                // In spin mode, values above either maximum are rejected, and so is a zero
                // duration. In date mode CanOK always returns true.
                if (NrOfHours > maxNrOfHours || NrOfDays > maxNrOfDays || (NrOfHours == 0 && NrOfDays == 0))
                {
                    return false;
                }
            }
            return true;
        }

        #endregion
    }
}
