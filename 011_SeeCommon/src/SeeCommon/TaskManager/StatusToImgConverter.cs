/*
 * Turns a task status into an icon image for WPF bindings. ProvideValue returns the converter
 * itself, so XAML can use it inline as a markup extension without a resource entry. Convert picks
 * a pack URI for Failed or Succeeded and loads it into a BitmapImage. It returns null for any
 * other input or when loading fails. ConvertBack is not supported.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Media.Imaging;
using System.Windows.Markup;

namespace SeeCommon.TaskManager
{
    /// <summary>
    /// A converter converting a task status (Failed or Succeeded) to a corresponding icon bitmap
    /// </summary>
    public class StatusToImgConverter : MarkupExtension, IValueConverter
    {
        #region MarkupExtension

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        #endregion

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Check the input value
            TaskStatus? status = value as TaskStatus?;
            // The path stays null for a value that is not a TaskStatus and for statuses other than
            // Failed and Succeeded, so the binding gets no image.
            string imgResourcePath = null;
            if (status.HasValue)
            {
                switch (status.Value)
                {
                    case TaskStatus.Failed:
                        imgResourcePath = @"pack://application:,,,/SeeCommon.v6.20;component/Resources/Icons/StatusFailed.ico";
                        break;
                    case TaskStatus.Succeeded:
                        imgResourcePath = @"pack://application:,,,/SeeCommon.v6.20;component/Resources/Icons/StatusSucceeded.ico";
                        break;
                }
            }

            // Prepare the icon image
            BitmapImage bmp = null;
            if (imgResourcePath != null)
            {
                bmp = new BitmapImage();
                // Any exception while initializing the bitmap is swallowed, and the converter
                // returns null instead.
                try
                {
                    bmp.BeginInit();
                    bmp.UriSource = new Uri(imgResourcePath, UriKind.Absolute);
                    bmp.EndInit();
                }
                catch (Exception)
                {
                    bmp = null;
                }
            }

            return bmp;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Bindings that use this converter must be one-way, because a write back from the
            // target throws.
            throw new NotSupportedException();
        }

        #endregion
    } 
}
