using System;
using System.Globalization;
using System.Windows.Media;

namespace SeePropertyCard.Api.Extensions
{
    /// <summary>
    /// Colours are stored as "A, R, G, B" (decimal bytes), e.g. "255, 0, 128, 255".
    /// </summary>
    public static class ColorExtensions
    {
        public static string ToString(Color color)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}, {1}, {2}, {3}", color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// Null for null, empty or malformed text.
        /// </summary>
        public static Color? FromString(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return null;
            string[] parts = value.Split(',');
            if (parts.Length != 4)
                return null;
            byte[] bytes = new byte[4];
            for (int i = 0; i < 4; i++)
            {
                if (!byte.TryParse(parts[i].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out bytes[i]))
                    return null;
            }
            return Color.FromArgb(bytes[0], bytes[1], bytes[2], bytes[3]);
        }
    }
}
