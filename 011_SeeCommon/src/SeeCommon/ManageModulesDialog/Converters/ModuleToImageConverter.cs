/*
 * Picks one of four icons for a license module: a bundle or a module image, each in a present and
 * a not-available variant. The images are loaded from pack URIs into a component's Resources
 * folder.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using SeeCommon.ProtectionCommon;

namespace SeeCommon.ManageModulesDialog.Converters
{
    public class ModuleToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var module = value as Module;
            if (module != null)
            {
                // Present decides between the normal and the not-available icons, and the is check
                // also counts subclasses of Bundle as bundles. Every call creates a new
                // BitmapImage.
                if (module.Present)
                {
                    if (module is Bundle)
                    {
                        return new BitmapImage(new Uri("pack://application:,,,/SeeCommon.v6.20;component/Resources/Bundle.png"));
                    }

                    return new BitmapImage(new Uri("pack://application:,,,/SeeCommon.v6.20;component/Resources/Module.png"));
                }
                else
                {
                    if (module is Bundle)
                    {
                        return new BitmapImage(new Uri("pack://application:,,,/SeeCommon.v6.20;component/Resources/bundleNA.png"));
                    }

                    return new BitmapImage(new Uri("pack://application:,,,/SeeCommon.v6.20;component/Resources/ModuleNA.png"));
                }
            }

            // Any non-module value returns Binding.DoNothing, leaving the target unchanged.
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
