using System;
using System.Windows;
using System.Windows.Data;
using SeePropertyCard.Api;

namespace SeePropertyCard.Converters
{
    /// <summary>
    /// Converts a cell alignment of a property to a WPF horizontal alignment
    /// </summary>
    [ValueConversion(typeof(HorizontalCellAlignment), typeof(HorizontalAlignment))]
    public class PropertyHorizontalCellAlignmentConverter : IValueConverter
    {
        /// <summary>
        /// Convert the cell alignment of a property to a WPF horizontal alignment
        /// </summary>
        /// <param name="value">HorizontalCellAlignment</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">Not used.</param>
        /// <param name="culture">Not used.</param>
        /// <returns>The matching HorizontalAlignment, Stretch otherwise</returns>
        public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            // Only a HorizontalAlignment target is converted; a null value or any other target
            // type falls through to Stretch.
            if (value != null && targetType == typeof(HorizontalAlignment))
            {
                // A non-null value of an unrelated type makes this unboxing throw
                // InvalidCastException.
                switch ((HorizontalCellAlignment)value)
                {
                    case HorizontalCellAlignment.Center:
                        return HorizontalAlignment.Center;
                    case HorizontalCellAlignment.Left:
                        return HorizontalAlignment.Left;
                    case HorizontalCellAlignment.Right:
                        return HorizontalAlignment.Right;
                }
            }

            // Any other HorizontalCellAlignment member also lands here, so such cells stretch.
            return HorizontalAlignment.Stretch;
        }

        /// <summary>
        /// Not Implemented
        /// </summary>
        /// <param name="value">Ignored</param>
        /// <param name="targetType">Ignored</param>
        /// <param name="parameter">Ignored</param>
        /// <param name="culture">Ignored</param>
        /// <returns>null</returns>
        public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way bindings are supported; converting back always yields null.
            return null;
        }
    }
}
