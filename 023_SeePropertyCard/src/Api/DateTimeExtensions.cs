using System;
using System.Globalization;

namespace SeePropertyCard.Api
{
    /// <summary>
    /// Conversions between <see cref="DateTime"/> values and strings according to a <see cref="DateTimeBehaviour"/>.
    /// </summary>
    internal static class DateTimeExtensions
    {
        /// <summary>
        /// Converts the date to a string in the format of the given behaviour.
        /// </summary>
        /// <param name="self">The date.</param>
        /// <param name="behaviour">The display behaviour.</param>
        /// <param name="serialize">If set to <c>true</c> the invariant serialization format is used.</param>
        /// <returns>The formatted string.</returns>
        public static string ToString(this DateTime self, DateTimeBehaviour behaviour, bool serialize)
        {
            string format = GetFormat(behaviour, serialize);
            if (serialize)
            {
                // Serialization uses the invariant culture so stored text reads back the same on
                // any machine.
                return self.ToString(format, DateTimeFormatInfo.InvariantInfo);
            }
            return self.ToString(format);
        }

        /// <summary>
        /// Parses the string in the format of the given behaviour.
        /// </summary>
        /// <param name="self">The display behaviour.</param>
        /// <param name="value">The string to parse.</param>
        /// <param name="serialize">If set to <c>true</c> the invariant serialization format is used.</param>
        /// <returns>The parsed date or null.</returns>
        public static DateTime? FromString(this DateTimeBehaviour self, string value, bool serialize)
        {
            DateTime result;
            // Parsing always uses the invariant culture; in display mode, text formatted with a
            // non-invariant current culture may fail to parse and returns null.
            if (DateTime.TryParseExact(value, GetFormat(self, serialize), CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out result))
            {
                return result;
            }
            return null;
        }

        /// <summary>
        /// Parses the string in the format of the given behaviour, falling back to a default value.
        /// </summary>
        /// <param name="self">The display behaviour.</param>
        /// <param name="value">The string to parse.</param>
        /// <param name="result">The parsed date.</param>
        /// <param name="defaultValue">The value used when the string is empty or invalid.</param>
        /// <param name="serialize">If set to <c>true</c> the invariant serialization format is used.</param>
        public static void FromString(this DateTimeBehaviour self, string value, out DateTime result, DateTime defaultValue, bool serialize)
        {
            // Blank input gives the default without attempting a parse.
            if (string.IsNullOrWhiteSpace(value))
            {
                result = defaultValue;
                return;
            }
            if (!DateTime.TryParseExact(value, GetFormat(self, serialize), CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out result))
            {
                result = defaultValue;
            }
        }

        /// <summary>
        /// Gets the format string of the given behaviour.
        /// </summary>
        /// <param name="self">The display behaviour.</param>
        /// <param name="serialize">If set to <c>true</c> the invariant serialization format is returned.</param>
        /// <returns>The format string.</returns>
        public static string GetFormat(this DateTimeBehaviour self, bool serialize)
        {
            switch (self)
            {
                case DateTimeBehaviour.DateOnly:
                    // Fixed formats, for example 03/07/2024 14:05:09 for DateTime; display mode
                    // uses the culture's short date, long time or general pattern.
                    return serialize ? "MM/dd/yyyy" : "d";
                case DateTimeBehaviour.TimeOnly:
                    return serialize ? "HH:mm:ss" : "T";
                case DateTimeBehaviour.DateTime:
                    return serialize ? "MM/dd/yyyy HH:mm:ss" : "G";
                default:
                    // An undefined behaviour value throws here.
                    throw new ArgumentOutOfRangeException("self");
            }
        }
    }
}
