/*
 * Holds the state of a dialog that picks an end time, either as days and hours added to the
 * current hour or as a calendar date. The constructor derives day and hour limits from the given
 * range. The two change handlers tighten each limit as the other value rises, and SelectedTime
 * converts whichever mode is enabled into a time.
 */
using SeeCommon.Mvvm.Services;
using System;

namespace SeeCommon.ManageModulesDialog
{
    public class ChooseBorrowTimeViewModel : ViewModelBaseEx
    {
        /// <summary>
        /// Whole days in the hour-truncated range; neither this nor hours changes after
        /// construction.
        /// </summary>
        private int days;
        private int hours;

        #region properties
        public virtual ISeeCurrentWindowService CurrentWindowService { get { return GetService<ISeeCurrentWindowService>(); } }

        public virtual DateTime chosenDateTime { get; set; }
        public virtual DateTime minDate { get; set; }
        public virtual DateTime maxDate { get; set; }
        public virtual int NrOfDays { get; set; }

        public void OnNrOfDaysChanged()
        {
            // Hours left after the chosen days: with hours 52 and NrOfDays 1, maxNrOfHours becomes
            // 28.
            maxNrOfHours = hours - NrOfDays * 24;
        }

        public virtual int minNrOfDays { get; set; }
        public virtual int maxNrOfDays { get; set; }

        public virtual int NrOfHours { get; set; }

        public void OnNrOfHoursChanged()
        {
            // Integer division rounds down: with days 2 and NrOfHours 30, (48 - 30) / 24 gives
            // maxNrOfDays 0.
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
                if (isSpinEditEnabled)
                    return (new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, 0, 0)).AddDays(NrOfDays).AddHours(NrOfHours);
                else if (isDateEditEnabled)
                    return new DateTime(chosenDateTime.Year, chosenDateTime.Month, chosenDateTime.Day, chosenDateTime.Hour, 0, 0);
                else
                    return new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, 0, 0);
            }
        }
        #endregion

        public ChooseBorrowTimeViewModel (DateTime minDate, DateTime maxDate, string dateEditMask)
        {
            isSpinEditEnabled = true;
            isDateEditEnabled = false;

            this.minDate = new DateTime(minDate.Year, minDate.Month, minDate.Day, minDate.Hour, 0, 0);
            this.maxDate = new DateTime(maxDate.Year, maxDate.Month, maxDate.Day, maxDate.Hour, 0, 0);

            this.dateEditMask = dateEditMask;
            // Example: min 10:20 on day 1 and max 14:50 on day 3 truncate to 10:00 and 14:00,
            // giving days 2 and hours 52.
            days = (this.maxDate - this.minDate).Days;
            hours = (this.maxDate - this.minDate).Hours + days * 24;

            minNrOfDays = 0;
            minNrOfHours = 0;
            maxNrOfDays = days;
            maxNrOfHours = hours;
            NrOfDays = minNrOfDays;
            NrOfHours = minNrOfHours;

            // Shifted after the limits are computed, so only the date picker's lower bound and
            // initial value move one hour past the truncated start.
            this.minDate = this.minDate.AddHours(1);
            chosenDateTime = this.minDate;
        }

        public void OK()
        {
            if (CurrentWindowService != null)
                CurrentWindowService.Close(true);
        }

        public bool CanOK()
        {
            if (isSpinEditEnabled)
            {
                // Spin mode needs a nonzero offset within both limits; date mode always passes.
                if ((NrOfHours > maxNrOfHours) || 
                    (NrOfDays > maxNrOfDays) ||
                    (NrOfHours == 0 && NrOfDays == 0))
                    return false;
            }

            return true;
        }
    }
}
