using System;
using System.ComponentModel;
using System.Globalization;

namespace SolneVik
{
    /// <summary>
    /// Shows a line weight in the property grid as millimetres and reads it back from that text.
    /// </summary>
    public class SeeLineWeightConverter : SingleConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is float)
                return ((float)value).ToString("0.00", culture) + " mm";
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text != null)
                return base.ConvertFrom(context, culture, text.Replace("mm", "").Trim());
            return base.ConvertFrom(context, culture, value);
        }
    }
}
