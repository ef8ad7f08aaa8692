using System;
using System.Windows;
using System.Windows.Data;

namespace SeePropertyCard.Converters
{
    /// <summary>
    /// Inverts a boolean value
    /// </summary>
    [ValueConversion(typeof(bool), typeof(bool))]
    public class InverseBooleanConverter : IValueConverter
    {

        /// <summary>
        /// Invert the boolean value
        /// </summary>
        /// <param name="value">Boolean value</param>
        /// <param name="targetType">Ignored</param>
        /// <param name="parameter">Ignored</param>
        /// <param name="culture">Ignored</param>
        /// <returns>The inverted value, true for null</returns>
        public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            // A non-null value must be a boxed bool, otherwise the unboxing throws.
            if (value != null)
            {
                return !(bool)value;
            }

            // Null counts as false, so it inverts to true.
            return true;
        }

        /// <summary>
        /// Invert the boolean value
        /// </summary>
        /// <param name="value">Boolean value</param>
        /// <param name="targetType">Ignored</param>
        /// <param name="parameter">Ignored</param>
        /// <param name="culture">Ignored</param>
        /// <returns>The inverted value, true for null</returns>
        public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            // Both directions apply the same rule, so a TwoWay binding round-trips; null again
            // maps to true.
            if (value != null)
            {
                return !(bool)value;
            }

            return true;
        }

    }
}
