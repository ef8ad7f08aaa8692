/*
 * WPF converter from a bool to a font weight: true gives Bold, while false, null and any non-bool
 * value give Normal. Converting back returns true only for Bold.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace SeeCommon.Converters
{
   public class BoolToBoldConverter : IValueConverter
   {
      #region IValueConverter Members

      public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
      {
         if (value as bool? == true)
         {
            return FontWeights.Bold;
         }

         return FontWeights.Normal;
      }

      public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
      {
         if (value as FontWeight? == FontWeights.Bold)
         {
            return true;
         }

         return false;
      }
      #endregion
   }
}
