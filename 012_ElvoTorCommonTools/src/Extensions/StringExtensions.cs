using System;
using System.Globalization;

namespace ElvoTor.CommonTools.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Compares two strings ignoring case; two nulls are the same.
        /// </summary>
        public static bool SameAs(this string caller, string other)
        {
            return String.Equals(caller, other, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Reads a double whichever of "," and "." is the decimal separator, as
        /// ConvertDataHelper.TryParseStringToValue does. Returns null when it can't be read.
        /// </summary>
        public static double? TryParseToDouble(this string value)
        {
            if (String.IsNullOrEmpty(value))
            {
                return null;
            }

            value = value.Replace(",", CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator);
            value = value.Replace(".", CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator);
            double result;
            if (double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }
            return null;
        }

        /// <summary>
        /// "Yes" gives true, "No" gives false (any case); anything else, null included, gives null.
        /// </summary>
        public static bool? YesNoToBoolNullable(this string value)
        {
            if (value.SameAs("Yes"))
            {
                return true;
            }
            if (value.SameAs("No"))
            {
                return false;
            }
            return null;
        }
    }
}
