/*
 * Shows an element only on the tab whose type matches the tab name given as ConverterParameter.
 * Fixed, Flexible and Floating are recognised, so a NotAvailable tab hides all three. A missing
 * tab or an empty parameter gives Collapsed, while an unknown parameter gives Binding.DoNothing.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using SeeCommon.ManageModulesDialog.Tabs;

namespace SeeCommon.ManageModulesDialog.Converters
{
    public class ModuleTypeToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var tab = value as IModulesTabViewModel;
            var tabType = parameter as string;
            if (tab != null && !string.IsNullOrEmpty(tabType))
            {
                switch (tabType)
                {
                    case "Fixed":
                        // The negated test with swapped results gives the same outcome as the
                        // equality checks below: Visible only for a Fixed tab.
                        return tab.Type != ModuleTabType.Fixed ? Visibility.Collapsed : Visibility.Visible;
                    case "Flexible":
                        return tab.Type == ModuleTabType.Flexible ? Visibility.Visible : Visibility.Collapsed;
                    case "Floating":
                        return tab.Type == ModuleTabType.Floating ? Visibility.Visible : Visibility.Collapsed;
                    default:
                        return Binding.DoNothing;
                }
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
