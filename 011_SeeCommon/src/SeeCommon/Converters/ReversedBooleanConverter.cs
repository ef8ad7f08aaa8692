/*
 * Inverts a bool for display, and non-bool values return Binding.DoNothing so the target keeps its
 * value. Converting back throws, so the converter suits only one-way bindings.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace SeeCommon.Converters
{
   public class ReversedBooleanConverter : IValueConverter
   {
      #region IValueConverter Members

      public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
      {
         if (value is bool val)
         {
            return !val;
         }
         return Binding.DoNothing;
      }

      public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
      {
         throw new NotImplementedException();
      }

      #endregion
   }
}
