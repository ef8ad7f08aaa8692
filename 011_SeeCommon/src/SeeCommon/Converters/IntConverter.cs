/*
 * Converts in both directions with Convert.ToInt32, ignoring target type, parameter and culture.
 * Null gives 0, and 2.5 gives 2 because halves round to even.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace SeeCommon.Converters
{
   public class IntConverter : IValueConverter
   {
      public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
      {
         return System.Convert.ToInt32(value);
      }

      public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
      {
         return System.Convert.ToInt32(value);
      }
   }
}
