/*
 * Lets a user pick a borrow end time, either as days plus hours from the current hour or as a date
 * from a date editor, bounded by a minimum and a maximum date that are cut to whole hours. The
 * constructor fixes the total span in the private days and hours fields, and the two change
 * handlers use them to lower the other spinner's maximum. SelectedTime turns whichever mode is
 * enabled into a DateTime, and CanOK gates the OK command, which closes the window through the
 * window service.
 */
using SeeCommon.Mvvm.Services;
using System;

namespace SeeCommon.ManageModulesDialog
{
    public class ChooseBorrowTimeViewModel : ViewModelBaseEx
    {
        /// <summary>
        /// Whole days in the truncated min-to-max span, set once in the constructor.
        /// </summary>
        private int days;
        /// <summary>
        /// Total span in hours, days included, so a minDate at 10:30 and a maxDate two days later
        /// at 15:45 give days 2 and hours 53.
        /// </summary>
        private int hours;

        public virtual ISeeCurrentWindowService CurrentWindowService { get { return GetService<ISeeCurrentWindowService>(); } }

        public virtual DateTime chosenDateTime { get; set; }
        public virtual DateTime minDate { get; set; }
        public virtual DateTime maxDate { get; set; }
        public virtual int NrOfDays { get; set; }
        /// <summary>
        /// If the class is built as a DevExpress POCO view model, this runs after NrOfDays changes;
        /// with hours 53 and NrOfDays 1 the hour limit becomes 29.
        /// </summary>
        public void OnNrOfDaysChanged()
        {
            maxNrOfHours = hours-(NrOfDays * 24);
        }
        public virtual int minNrOfDays { get; set; }
        public virtual int maxNrOfDays { get; set; }
        public virtual int NrOfHours { get; set; }
        /// <summary>
        /// Integer division drops partial days: with days 2 and NrOfHours 10, (48 - 10) / 24 gives
        /// 1.
        /// </summary>
        public void OnNrOfHoursChanged()
        {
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
                {
                    DateTime datetime = new DateTime
                    (
                    DateTime.Now.Year,
                    DateTime.Now.Month,
                    DateTime.Now.Day,
                    DateTime.Now.Hour,
                    0,
                    0
                    );
                    // Minutes and seconds are dropped before adding, so at 14:37 with 1 day and 3
                    // hours the result is 17:00 on the next day.
                    return datetime.AddDays(NrOfDays).AddHours(NrOfHours);
                }
                else if (isDateEditEnabled)
                    return new DateTime
                    (
                    chosenDateTime.Year,
                    chosenDateTime.Month,
                    chosenDateTime.Day,
                    chosenDateTime.Hour,
                    0,
                    0
                    );
                // When neither editor is enabled, the result is the current time cut to the hour.
                return new DateTime
                    (
                    DateTime.Now.Year,
                    DateTime.Now.Month,
                    DateTime.Now.Day,
                    DateTime.Now.Hour,
                    0,
                    0
                    );
            }

        }

        public ChooseBorrowTimeViewModel(DateTime minDate, DateTime maxDate, string dateEditMask)
        {
            isSpinEditEnabled = true;
            isDateEditEnabled = false;
            this.minDate = new DateTime(minDate.Year, minDate.Month, minDate.Day, minDate.Hour, 0, 0);
            this.maxDate = new DateTime(maxDate.Year, maxDate.Month, maxDate.Day, maxDate.Hour, 0, 0);
            this.dateEditMask = dateEditMask;
            days = (this.maxDate - this.minDate).Days;
            hours = (this.maxDate - this.minDate).Hours+days*24;
            minNrOfDays = 0;
            minNrOfHours = 0;
            maxNrOfDays = days;
            maxNrOfHours = hours;
            NrOfDays = minNrOfDays;
            NrOfHours = minNrOfHours;
            // The span is computed before this shift, so the date editor's lower bound and first
            // choice sit one hour after the truncated minDate.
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
                // Rejects a spin choice over either limit and a zero-length borrow; in date mode
                // OK is always allowed.
                if (NrOfHours > maxNrOfHours || NrOfDays > maxNrOfDays || (NrOfHours == 0 && NrOfDays == 0))
                    return false;
            }
            return true;
        }
    }
}
