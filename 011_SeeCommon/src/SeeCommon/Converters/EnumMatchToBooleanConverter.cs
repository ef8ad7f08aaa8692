/*
 * WPF converter that compares a value with a parameter by their text, ignoring case, so value Red
 * with parameter "red" gives true. Converting back parses the parameter into the target enum type.
 * A false or null value instead returns Binding.DoNothing, so only true writes the source.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace SeeCommon.Converters
{
   public class EnumMatchToBooleanConverter : IValueConverter
   {
      #region IValueConverter Members

      public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
      {
         if (value == null || parameter == null)
         {
            return false;
         }

         string checkValue = value.ToString();
         string targetValue = parameter.ToString();
         return checkValue.Equals(targetValue, StringComparison.InvariantCultureIgnoreCase);
      }

      public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
      {
         if (value == null || parameter == null)
         {
            return Binding.DoNothing;
         }
         string targetValue = parameter.ToString();
         if (!(bool)value)
         {
            return Binding.DoNothing;
         }
         return Enum.Parse(targetType, targetValue, true);
      }

      #endregion
   }
}
