/*
 * Describes whether a license module can be borrowed, as text for a binding. Convert reads the
 * module's borrow state. For a possible borrow, GetBorrowTime builds the remaining-time phrase
 * from the module's period and time unit. A non-module value returns Binding.DoNothing, and
 * ConvertBack throws because the binding is one-way.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using SeeCommon.Properties;
using SeeCommon.ProtectionCommon;

namespace SeeCommon.ManageModulesDialog.Converters
{
    public class ModuleToBorrowStateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var module = value as Module;
            if (module != null)
            {
                var result = "";
                var state = module.GetModuleBorrowState();
                switch (state)
                {
                    case EModuleBorrowState.AlreadyBorrowed:
                        var expires = "";
                        // With no usable expiry, the already-borrowed message is formatted with an
                        // empty string, so the text still appears without a date.
                        if (module.ExpirationYear > 1 && module.ExpirationMonth > 0 && module.ExpirationDay > 0)
                        {
                            expires = new DateTime(module.ExpirationYear, module.ExpirationMonth, module.ExpirationDay, module.ExpirationHour, module.ExpirationMin, 0).ToString();
                        }
                        result = string.Format(Resources.ManageLicensesDlg_BorrowingAlreadyBorrowed, expires);
                        break;
                    case EModuleBorrowState.Possible:
                        // The time phrase is built even when the period is empty, but it is only
                        // used if a period is set; otherwise the unspecified wording is shown.
                        var time = GetBorrowTime(module);
                        if (!string.IsNullOrEmpty(module.BorrowingFeaturePeriod))
                        {
                            result = string.Format(Resources.ManageLicensesDlg_BorrowingPossible, time);
                        }
                        else
                        {
                            result = Resources.ManageLicensesDlg_BorrowingPossibleUnspecified;
                        }
                        break;
                    case EModuleBorrowState.NotPossible:
                    default:
                        result = Resources.ManageLicensesDlg_BorrowingNotPossible;
                        break;
                }

                return result;
            }

            return Binding.DoNothing;
        }

        private string GetBorrowTime(Module module)
        {
            var result = "";

            // Singular wording is picked only when the period string is exactly "1", so "01" or
            // "3" use the plural. For example, Hours with period "3" formats the hours-left text
            // with 3. An unknown unit is worded as days.
            switch (module.GetModuleBorrowTimeUnit())
            {
                case EModuleBorrowTimeUnit.Minutes:
                    result = module.BorrowingFeaturePeriod == "1" ? Resources.ManageLicensesDlg_TimeMinuteLeft : Resources.ManageLicensesDlg_TimeMinutesLeft;
                    break;
                case EModuleBorrowTimeUnit.Hours:
                    result = module.BorrowingFeaturePeriod == "1" ? Resources.ManageLicensesDlg_TimeHourLeft : Resources.ManageLicensesDlg_TimeHoursLeft;
                    break;
                case EModuleBorrowTimeUnit.Days:
                default:
                    result = module.BorrowingFeaturePeriod == "1" ? Resources.ManageLicensesDlg_TimeDayLeft : Resources.ManageLicensesDlg_TimeDaysLeft;
                    break;
            }

            result = string.Format(result, module.BorrowingFeaturePeriod);

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
