/*
 * Parses numbers from text, giving default results instead of exceptions, and compares strings in
 * natural order, where digit runs are compared by numeric value.
 */
using System;
using System.Text.RegularExpressions;
using System.Globalization;


namespace PelvaVel
{
    public class SeeStringUtility
    {
        public static double StringToDouble(string _text)
        {
            double result = 0.0;
            StringToDouble(_text, out result);
            return result;
        }

        /// <summary>
        /// Commas become dots and parsing uses the invariant culture, so "1,5" and "1.5" both give
        /// 1.5; a thousands comma, as in "1,234.5", becomes a second dot and the parse fails. On
        /// null, empty or bad text the result is 0 with false.
        /// </summary>
        public static bool StringToDouble(string _text, out double _result)
        {
            bool bOk = false;
            _result = 0.0;
            if (!string.IsNullOrEmpty(_text))
            {
                _text = _text.Replace(',', '.');
                bOk = Double.TryParse(_text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite
                                             | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint
                                             | NumberStyles.AllowThousands | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out _result);
            }

            return bOk;
        }

        public static float StringToFloat(string _text)
        {
            float result = 0.0f;
            StringToFloat(_text, out result);
            return result;
        }

        /// <summary>
        /// Same rules as StringToDouble, at float precision.
        /// </summary>
        public static bool StringToFloat(string _text, out float _result)
        {
            bool bOk = false;
            _result = 0.0f;
            if (!string.IsNullOrEmpty(_text))
            {
                _text = _text.Replace(',', '.');
                bOk = float.TryParse(_text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite
                                        | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint
                                        | NumberStyles.AllowThousands | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out _result);
            }

            return bOk;
        }

        /// <summary>
        /// Parses with the current culture and returns 0 for null, empty or bad text, so a parsed 0
        /// can't be told apart from a failure.
        /// </summary>
        public static int StringToInt(string _text)
        {
            int result = 0;
            if (!string.IsNullOrEmpty(_text))
                int.TryParse(_text, out result);

            return result;
        }

        public static int AlphanumericCompare(string x, string y)
        {
            // Equal strings return 0 at once; an empty string sorts before any non-empty one.
            if (x == y)
                return 0;

            int xLen = x.Length;
            int yLen = y.Length;
            if (xLen == 0 && yLen > 0)
                return -1;
            else if (yLen == 0 && xLen > 0)
                return 1;

            // Spaces are dropped before splitting, so "a 1" and "a1" compare equal.
            x = x.Replace(" ", "");
            y = y.Replace(" ", "");

            // The capture group keeps the digit runs in the result, so "file10" splits to "file",
            // "10", "" and the parts alternate between text and digits.
            string[] xParts = Regex.Split(x, "([0-9]+)");
            string[] yParts = Regex.Split(y, "([0-9]+)");

            // The first differing part decides: "file9" against "file10" differs at "9" and "10",
            // which compare as 9 < 10, giving -1.
            for (int i = 0; i < xParts.Length && i < yParts.Length; i++)
            {
                if (xParts[i] != yParts[i])
                {
                    return PartCompare(xParts[i], yParts[i]);
                }
            }
            // When all shared parts match, the string with more parts is ranked first.
            if (yParts.Length > xParts.Length)
            {
                return 1;
            }
            if (xParts.Length > yParts.Length)
            {
                return -1;
            }

            return 0;
        }

        private static int PartCompare(string left, string right)
        {           
            int x, y;
            // Parts compare by value only when both parse as int, so "01" and "1" are equal.
            // Otherwise, for text or for digit runs too large for int, the culture-sensitive
            // string CompareTo decides.
            if (!int.TryParse(left, out x))
                return left.CompareTo(right);
            
            if (!int.TryParse(right, out y))            
                return left.CompareTo(right);

            return x.CompareTo(y);
        }

    }
}
