/*
 * Turns a license module into the availability text shown in one of the module tabs. The binding's
 * ConverterParameter names the tab (Fixed, Flexible or Floating). That name decides which of the
 * module's state queries is read and how its states are worded. A non-module value, an empty
 * parameter or another tab name returns Binding.DoNothing, so the target keeps its current text.
 * The conversion is one-way, and ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using SeeCommon.Properties;
using SeeCommon.ProtectionCommon;

namespace SeeCommon.ManageModulesDialog.Converters
{
    public class ModuleToAvailabilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var module = value as Module;
            var tabType = parameter as string;

            if (module != null && !string.IsNullOrEmpty(tabType))
            {
                // Tab names are matched case-sensitively, so "fixed" falls to the default branch.
                switch (tabType)
                {
                    case "Fixed":
                        return ConvertFixed(module);
                    case "Flexible":
                        return ConvertFlexible(module);
                    case "Floating":
                        return ConvertFloating(module);
                    default:
                        return Binding.DoNothing;
                }
            }
            return Binding.DoNothing;
        }

        private string ConvertFixed(Module module)
        {
            var result = "";
            // Fixed tabs tell an activated module apart from one that is available but not yet
            // activated. Taken and any other state read as not available.
            switch (module.GetModuleAvailableStateFixed())
            {
                case EModuleAvailableState.Activated:
                    result = Resources.ManageLicensesDlg_StateActivated;
                    break;
                case EModuleAvailableState.Available:
                    result = Resources.ManageLicensesDlg_StateAvailableNotActivated;
                    break;
                case EModuleAvailableState.NotAvailable:
                case EModuleAvailableState.Taken:
                default:
                    result = Resources.ManageLicensesDlg_StateNotAvailable;
                    break;
            }

            return result;
        }

        private string ConvertFlexible(Module module)
        {
            var result = "";
            // Flexible tabs report Taken separately; unknown states read as not available.
            switch (module.GetModuleAvailableStateFlexible())
            {
                case EModuleAvailableState.Taken:
                    result = Resources.ManageLicensesDlg_StateTaken;
                    break;
                case EModuleAvailableState.Available:
                    result = Resources.ManageLicensesDlg_StateAvailable;
                    break;
                case EModuleAvailableState.NotAvailable:
                default:
                    result = Resources.ManageLicensesDlg_StateNotAvailable;
                    break;
            }

            return result;
        }

        private string ConvertFloating(Module module)
        {
            var result = "";
            switch (module.GetModuleAvailableStateFloating())
            {
                case EModuleAvailableState.Available:
                    // An expiry is shown only when the year exceeds 1 and both month and day are
                    // set. Otherwise, for example with year 1 or day 0, the plain Available text
                    // is used. The DateTime is built with seconds at 0 and printed in the current
                    // culture's default format. An impossible date, such as day 31 in a 30-day
                    // month, makes the constructor throw. On Floating tabs, Taken falls to the
                    // not-available text.
                    if (module.ExpirationYear > 1 && module.ExpirationMonth > 0 && module.ExpirationDay > 0)
                    {
                        var expires = new DateTime(module.ExpirationYear, module.ExpirationMonth, module.ExpirationDay, module.ExpirationHour, module.ExpirationMin, 0);
                        result = string.Format(Resources.ManageLicensesDlg_StateAvailableExpires, expires.ToString());
                    }
                    else
                    {
                        result = Resources.ManageLicensesDlg_StateAvailable;
                    }
                    break;
                case EModuleAvailableState.NotAvailable:
                default:
                    result = Resources.ManageLicensesDlg_StateNotAvailable;
                    break;
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
