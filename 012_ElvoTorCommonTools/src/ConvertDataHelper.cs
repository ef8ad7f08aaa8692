/*
 * Converts between bytes and text, parses strings into typed values, and converts numbers between
 * units of length, mass, volume, area, temperature and wire cross-section. Most unit conversions
 * are two steps through a base unit: millimeter, kilogram, liter or Celsius. The tables for the
 * first three are keyed by lowercase names, because every converter lowercases its unit names
 * first. Area reuses the length tables, squaring their factors, through a map from square-unit
 * codes to length names. Section conversion goes through a diameter in millimeters, using the
 * standard AWG diameter formula and a small table for the multi-zero gauges. The static tables are
 * set when the type loads and are only read here.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using ElvoTor.CommonTools.Extensions;

namespace ElvoTor.CommonTools
{
    /// <summary>
    /// Convert data same as Stream in binary format to text format and vice-versa.
    /// </summary>
    public static class ConvertDataHelper
    {
        /// <summary>
        /// Read data (binary) from stream and convert it to text format.
        /// </summary>
        /// <param name="bytes">content as bytes</param>
        /// <param name="encoding">The encoding.</param>
        /// <returns>the text all data read from stream.</returns>
        public static String ConvertToString(this Byte[] bytes,Encoding encoding=null)
        {
            // A null array gives an empty string rather than an exception; an empty array also
            // reads back as an empty string.
            if (bytes == null)
            {
                return String.Empty;
            }
            // Without an encoding the bytes are read as UTF-16 little-endian, the same default
            // ConvertToBytes uses, so the two round-trip: "AB" becomes four bytes and back.
            if (encoding == null)
            {
                encoding = new UnicodeEncoding();
            }
            String result;

            // This StreamReader constructor also checks for a byte order mark, so bytes that begin
            // with a UTF-8 or UTF-16 mark are decoded by that mark and the mark is left out of the
            // result. Disposing the reader also disposes the MemoryStream.
            using (StreamReader stm = new StreamReader(new MemoryStream(bytes), encoding))
            {
                result = stm.ReadToEnd();
            }
           
            return result;
        }

        /// <summary>
        /// Encode the text to an array of bytes.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="encoding">The encoding.</param>
        /// <returns></returns>
        public static Byte[] ConvertToBytes(this String text,Encoding encoding=null)
        {
            // Null and empty text both give a zero-length array, so converting the result back
            // yields an empty string, not null.
            if (String.IsNullOrEmpty(text))
            {
                return new Byte[0];
            }

            if(encoding==null)
            {
                encoding = new UnicodeEncoding();
            }
            // GetBytes writes no byte order mark, so "AB" with the default encoding gives exactly
            // four bytes.
            return encoding.GetBytes(text);

        }

        /// <summary>
        /// Tries the type of the parse string to value from.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="stringValue">The string value.</param>
        /// <param name="baseValue">The base value.</param>
        /// <returns></returns>
        public static Boolean TryParseStringToValue(Type type, string stringValue, out object baseValue)
        {
            // Nullable targets are unwrapped first, so int? is parsed exactly like int.
            Type baseType = GetBaseType(type);
            // The out value starts as the original string, so on every false return the caller
            // still holds the raw text. For types with no branch below, such as string, bool or
            // DateTime, the method falls through and returns true with the text unchanged.
            baseValue = stringValue;
            // Null or empty text returns false, with baseValue left as that same null or empty
            // string.
            if (String.IsNullOrEmpty(stringValue))
                return false;

            if (baseType == typeof(int))
            {
                int intValue;
                // Integers parse with the current culture and the default integer style, so "1.0"
                // or "1,000" return false.
                if (int.TryParse(stringValue,out intValue))
                {
                    baseValue = intValue;
                    return true;
                }
                else
                    return false;
            }
            else if (baseType == typeof(double))
            {
                // Both separators are turned into the invariant ".", so "1,5" and "1.5" both parse
                // to 1.5. Text that holds both, such as "1,234.5", becomes "1.234.5" and fails
                // even though thousands separators are allowed.
                stringValue = stringValue.Replace(",", CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator);
                stringValue = stringValue.Replace(".", CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator);
                double doubleValue;
                if (double.TryParse(stringValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out doubleValue))
                {
                    baseValue = doubleValue;
                    return true;
                }
                else
                    return false;
            }
            else if (baseType == typeof(float))
            {
                // Same separator handling as for double, parsed into a single-precision float.
                stringValue = stringValue.Replace(",", CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator);
                stringValue = stringValue.Replace(".", CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator);
                float floatValue;
                if (float.TryParse(stringValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out floatValue))
                {
                    baseValue = floatValue;
                    return true;
                }
                else
                    return false;
            }
            else if (baseType == typeof(decimal))
            {
                stringValue = stringValue.Replace(",", CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator);
                stringValue = stringValue.Replace(".", CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator);
                decimal dValue;
                // NumberStyles.Number allows a sign, thousands separators and a decimal point but
                // not an exponent. So "1e3" fails here while the double and float branches accept
                // it.
                if (decimal.TryParse(stringValue, NumberStyles.Number, CultureInfo.InvariantCulture, out dValue))
                {
                    baseValue = dValue;
                    return true;
                }
                else
                    return false;
            }

            // Reached only for types without a branch; it reports success with baseValue still
            // holding the string.
            return true;
        }

        /// <summary>
        /// Unwraps Nullable&lt;T&gt; to T, so Nullable&lt;double&gt; gives double; any other type
        /// is returned as it is.
        /// </summary>
        private static Type GetBaseType(Type type)
        {
            var result = type.UnderlyingSystemType;
            if (result.IsGenericType && (result.GetGenericTypeDefinition() == typeof(Nullable<>)))
            {
                result = Nullable.GetUnderlyingType(result);
            }
            return result;
        }

        /// <summary>
        /// Converts the value to another length unit.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="fromUnit">From unit.</param>
        /// <param name="toUnit">To unit.</param>
        /// <returns></returns>
        public static double ConvertValueToLengthUnit(double value, string fromUnit, string toUnit)
        {
            double convertedValue = value;

            // A null unit returns the value unchanged. This first check is case-sensitive: "Meter"
            // to "meter" gets past it, but after lowercasing the second check sees equal names and
            // the value is returned untouched.
            if (fromUnit == null || toUnit == null || fromUnit == toUnit)
            {
                return convertedValue;
            }

            fromUnit = fromUnit.ToLower();
            toUnit = toUnit.ToLower();
            
            // Conversion to value in millimeters and then to another units.
            if (fromUnit != toUnit)
            {
                // The value is first converted to millimeters, then to the target. For 2 feet to
                // inch: 2 × 304.8 = 609.6 mm, then × 0.0393700787401575 ≈ 24. A name missing from
                // either table throws KeyNotFoundException from the dictionary indexer.
                convertedValue = value * tableConvertingFromLengthUnitToMillimeter[fromUnit];
                convertedValue *= tableConvertingFromMillimeterToLengthUnit[toUnit];
            }

            return convertedValue;
        }

        /// <summary>
        /// Converts the value from one mass unit to another.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="fromUnit">From unit.</param>
        /// <param name="toUnit">To unit.</param>
        /// <returns></returns>
        public static double ConvertValueToMassUnit(double value, string fromUnit, string toUnit)
        {
            double convertedValue = value;

            if (fromUnit == null || toUnit == null || fromUnit == toUnit)
            {
                return convertedValue;
            }

            fromUnit = fromUnit.ToLower();
            toUnit = toUnit.ToLower();

            // Conversion to value in kilograms and then to another units.
            if (fromUnit != toUnit)
            {
                // For 1 pound to gram: 0.45359237 kg × 1000 = 453.59237. Unknown names throw
                // KeyNotFoundException.
                convertedValue = value * tableConvertingFromMassUnitToKilograms[fromUnit];
                convertedValue *= tableConvertingFromKilogramsToMassUnit[toUnit];
            }

            return convertedValue;
        }

        /// <summary>
        /// Converts the value from one volume unit to another.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="fromUnit">From unit.</param>
        /// <param name="toUnit">To unit.</param>
        /// <returns></returns>
        public static double ConvertValueToVolumeUnit(double value, string fromUnit, string toUnit)
        {
            double convertedValue = value;

            if (fromUnit == null || toUnit == null || fromUnit == toUnit)
            {
                return convertedValue;
            }

            fromUnit = fromUnit.ToLower();
            toUnit = toUnit.ToLower();

            // Conversion to value in liters and then to another units.
            if (fromUnit != toUnit)
            {
                // For 2 gallon to liter: 2 × 3.785412 = 7.570824. Here "ounce" means the volume
                // entry of these tables, separate from the mass ounce.
                convertedValue = value * tableConvertingFromVolumeUnitToLiter[fromUnit];
                convertedValue *= tableConvertingFromLiterToVolumeUnit[toUnit];
            }

            return convertedValue;
        }

        /// <summary>
        /// Convert AWG string representation to its double representation.
        /// </summary>
        /// <param name="awg">A valid AWG string representation</param>
        /// <returns>a double correspodend to the AWG representation</returns>
        public static double? ConvertAWGStringToDoubleRepresentation(string awg)
        {
            double? result = null;

            // Text made only of zeros is the multi-zero gauge form, stored as a negative count:
            // "0" gives 0, "00" gives -1 and "000" gives -2. An empty string also satisfies All
            // and gives -(0 - 1) = 1, while a null argument throws from the LINQ call.
            if (awg.All(a => a == '0'))
            {
                int firstAugthCount = awg.Count();
                result = -(firstAugthCount - 1);
            }
            else
            {
                double output;
                // Any other text parses with the current culture; text that is not a number gives
                // null.
                if (double.TryParse(awg, out output))
                {
                    result = output;
                }                
            }
            
            return result;
        }

        /// <summary>
        /// Converts the AWG double representation to the string representation.
        /// </summary>
        /// <param name="awg">A valid AWG double representation</param>
        /// <returns>The AWG string representation(s) based on AWG double representation</returns>
        public static string ConvertAWGDoubleRepresentationToString(double awg)
        {
            string result = "0";
            // Reverses the zero notation: -2 truncates to two extra zeros, and "0".PadRight(3,
            // '0') gives "000"; -1.6 truncates to 1 and gives "00". Non-negative values round with
            // Math.Round's to-even default, so 12.5 gives "12" and 11.18 gives "11".
            if (awg < 0)
            {
                int numAugths = (int)Math.Abs(awg);
                result = result.PadRight(numAugths + 1,'0');
            }
            else
                result = Math.Round(awg, 0).ToString();

            return result;
        }

        /// <summary>
        /// Converts the actual value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="fromUnit">From unit(MM2, AWG, etc).</param>
        /// <param name="toUnit">To unit(MM2, AWG, etc).</param>
        /// <returns>double representation of value in toUnit</returns>
        public static string ConvertValueToSectionUnit(string value, string fromUnit, string toUnit)
        { 
            string convertedValue = "";
            // A missing value or unit gives an empty string rather than an exception.
            if (String.IsNullOrEmpty(value) || String.IsNullOrEmpty(fromUnit) || String.IsNullOrEmpty(toUnit))
                return convertedValue;

            fromUnit = fromUnit.ToLower();
            toUnit = toUnit.ToLower();

            double valueToConvert = 0;
            // An unknown source unit leaves valueToConvert at 0, and a value that cannot be parsed
            // as AWG or mm2 also falls back to 0.
            switch (fromUnit)
            {
                case "awg":
                    {
                        double? tmd = ConvertAWGStringToDoubleRepresentation(value);
                        valueToConvert = tmd.HasValue ? tmd.Value : 0;
                    } break;
                case "mm2":
                    {
                        double? tmd = value.TryParseToDouble();

                        valueToConvert = tmd.HasValue ? tmd.Value : 0;
                    } break;
            }

            
            // Diameter conversion (in AWG -> mm2)
            Func<double, double> fromAWGToMM2 = awg =>
                {
                    // Gauges -1 to -6 (the "00" to "0000000" forms) take their diameter in
                    // millimeters from the table. Every other gauge uses d = 0.127 × 92^((36 −
                    // n)/39); for example gauge 36 gives 0.127.
                    if(_AughtsAWGToMM.Any(e => e.Item1 == awg))
                        return _AughtsAWGToMM.First(e => e.Item1 == awg).Item2;
                    
                        return 0.127*Math.Pow(92, (36 - awg)/39);
                };

            // Diameter conversion (in mm2 -> AWG)
            Func<double, double> fromMM2ToAWG = (diameter) =>
                {
                    // The reverse lookup compares the diameter, rounded to two decimals, with the
                    // table, so 9.27 mm maps back to exactly -1. Otherwise the formula is
                    // inverted, which gives a fractional gauge that the formatting step rounds.
                    var diameterWithPrecision2 = Math.Round(diameter, 2);
                    if (_AughtsAWGToMM.Any(e => e.Item2 == diameterWithPrecision2))
                        return _AughtsAWGToMM.First(e => e.Item2 == diameterWithPrecision2).Item1;

                        return -(Math.Log(diameter/0.127)/Math.Log(92)*39 - 36);
                };

            // Diameter in millimeters is the common form: an AWG value converts to a diameter
            // directly, and an mm2 area converts to one through d = 2√(A/π).
            double convertedInBaseForm = valueToConvert;

            // When both units are the same, the parsed value goes straight to formatting, so "000"
            // AWG to AWG comes back as "000". Any exception in the conversion is written to the
            // console and swallowed, and convertedInBaseForm keeps its last assigned value.
            try
            {
                // Conversion to value and then to another units.
                if (fromUnit != toUnit)
                {
                    switch (fromUnit)
                    {
                        case "awg":
                            convertedInBaseForm = fromAWGToMM2(valueToConvert);
                            break;
                        case "mm2":
                            // Example: 4 mm2 gives 2 × √(4/π) ≈ 2.257 mm, which the reverse
                            // formula turns into about 11.18, formatted as "11".
                            convertedInBaseForm = 2 * Math.Sqrt(valueToConvert / Math.PI);
                            break;
                    }

                    switch (toUnit)
                    {
                        case "awg":
                            convertedInBaseForm = fromMM2ToAWG(convertedInBaseForm);
                            break;
                        case "mm2":
                            // Example: AWG "00" is -1, the table gives 9.27 mm, and π × 9.27² / 4
                            // ≈ 67.49 mm2.
                            convertedInBaseForm = Math.PI * (Math.Pow(convertedInBaseForm, 2d) / 4);
                            break;
                    }
                }
            }
            catch (Exception e)
            { Console.WriteLine("Exception detected in CommonTools.ConvertDataHelper.ConvertValueToSectionUnit: {0}", e.Message); }

            // An unknown target unit leaves the result as the empty string. The mm2 output is
            // formatted with the current culture.
            switch (toUnit)
            {
                case "awg":
                    convertedValue = ConvertAWGDoubleRepresentationToString(convertedInBaseForm);
                    break;
                case "mm2":
                    convertedValue = convertedInBaseForm.ToString();
                    break;
            }
            return convertedValue;       
        }

        
        /// <summary>
        /// Converts the value from one area unit to another.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="fromUnit">From unit.</param>
        /// <param name="toUnit">To unit.</param>
        /// <returns></returns>
        public static double ConvertValueToAreaUnit(double value, string fromUnit, string toUnit)
        {
            double convertedValue = value;

            if (fromUnit == null || toUnit == null || fromUnit == toUnit)
            {
                return convertedValue;
            }

            fromUnit = fromUnit.ToLower();
            toUnit = toUnit.ToLower();

            // Conversion to value in milimeters(based on millimeter) to square and then to another units.
            if (fromUnit != toUnit)
            {
                // Square-unit codes such as "cm2" map to a length name whose factor is squared.
                // For cm2 to mm2: 1 × 10² × 1² = 100. Only these codes are accepted; a length name
                // such as "meter" throws KeyNotFoundException.
                string lengthUnitForFrom = tableLengthUnitCorrespondingToSquareUnit[fromUnit];                
                convertedValue = value * Math.Pow(tableConvertingFromLengthUnitToMillimeter[lengthUnitForFrom], 2);

                string lengthUnitForTo = tableLengthUnitCorrespondingToSquareUnit[toUnit];
                convertedValue *= Math.Pow(tableConvertingFromMillimeterToLengthUnit[lengthUnitForTo], 2);
            }

            return convertedValue;
        }

        /// <summary>
        /// Converts the value from one temperature unit to another.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="fromUnit">From unit.</param>
        /// <param name="toUnit">To unit.</param>
        /// <returns>the converted value</returns>
        public static double ConvertValueToTemperatureUnit(double value, string fromUnit, string toUnit)
        {
            double convertedValue = value;

            if (fromUnit == null || toUnit == null || fromUnit == toUnit)
            {
                return convertedValue;
            }

            fromUnit = fromUnit.ToLower();
            toUnit = toUnit.ToLower();
            if (fromUnit != toUnit)
            {
                // Celsius is the pivot: 300 kelvin becomes 26.85 Celsius and then 26.85 × 1.8 + 32
                // = 80.33 fahrenheit.
                convertedValue = ConvertValueToCelsius(value, fromUnit);
                convertedValue = ConvertValueFromCelsiusToTemperatureUnit(convertedValue, toUnit);
            }

            return convertedValue;
        }

        private static double ConvertValueToCelsius(double value, string fromUnit)
        {            
            switch (fromUnit)
            {
                case "celsius":
                    return value;

                case "fahrenheit":
                    // Example: 212 fahrenheit gives (212 − 32) / 1.8 = 100.
                    return (value - 32) / 1.8;

                case "kelvin":
                    return value - 273.15;

                default:
                    // Any name other than the three lowercase ones throws ArgumentException, its
                    // text being the resource message formatted with the unit.
                    throw new ArgumentException(String.Format(Properties.Resources.InvalidTemperatureUnitMessage, fromUnit));
            }
        }

        private static double ConvertValueFromCelsiusToTemperatureUnit(double value, string toUnit)
        {
            switch (toUnit)
            {
                case "celsius":
                    return value;

                case "fahrenheit":
                    return (value * 1.8) + 32;

                case "kelvin":
                    return value + 273.15;

                default:
                    throw new ArgumentException(String.Format(Properties.Resources.InvalidTemperatureUnitMessage, toUnit));
            }
        }

        /// <summary>
        /// Each factor here must stay the reciprocal of the same key's entry in the
        /// millimeter-to-unit table, or a round trip drifts; a new unit needs an entry in both
        /// tables.
        /// </summary>
        private static Dictionary<string, double> tableConvertingFromLengthUnitToMillimeter = new Dictionary<string, double>() 
        {
            { "millimeter", 1 }, 
            { "centimeter", 10 },
            { "decimeter", 100 },
            { "meter", 1000 },
            { "kilometer", 1000000 },
            { "feet", 304.8 },
            { "inch", 25.4 },
            { "yard", 914.4 },                        
            { "mile", 1609344 },
        };
        
        /// <summary>
        /// Used directly by length conversion and, squared, by area conversion for the target unit.
        /// </summary>
        private static Dictionary<string, double> tableConvertingFromMillimeterToLengthUnit = new Dictionary<string, double>() 
        {
            { "millimeter", 1 }, 
            { "centimeter", 0.1 },
            { "decimeter", 0.01 },
            { "meter", 0.001 },
            { "kilometer", 0.000001 },
            { "feet", 0.0032808398950131 },
            { "inch", 0.0393700787401575 },
            { "yard", 0.0010936132983377 },
            { "mile", 0.0000006213711922 },
        };
        
        /// <summary>
        /// Paired with the kilogram-to-unit table below; a unit present in only one of them
        /// converts in one direction and throws KeyNotFoundException in the other.
        /// </summary>
        private static Dictionary<string, double> tableConvertingFromMassUnitToKilograms = new Dictionary<string, double>() 
        {
            { "kilogram", 1 }, 
            { "gram", 0.001 },
            { "milligram", 0.000001 },
            { "pound", 0.45359237 },            
            { "ounce", 0.02834952 },            
        };
        
        /// <summary>
        /// Entries are the reciprocals of the table above, so kilogram to pound and back returns
        /// close to the starting value.
        /// </summary>
        private static Dictionary<string, double> tableConvertingFromKilogramsToMassUnit = new Dictionary<string, double>() 
        {
            { "kilogram", 1 }, 
            { "gram", 1000 },
            { "milligram", 1000000 },
            { "pound", 2.20462262 },
            { "ounce", 35.2739619 },                        
        };
        
        /// <summary>
        /// Paired with the liter-to-unit table below under the same keys; these factors multiply a
        /// value into liters.
        /// </summary>
        private static Dictionary<string, double> tableConvertingFromVolumeUnitToLiter = new Dictionary<string, double>() 
        {
            { "liter", 1 },
            { "deciliter", 0.1 },
            { "centiliter", 0.01 },
            { "milliliter", 0.001 },
            { "gallon", 3.785412 },
            { "ounce", 0.029574 },                        
            { "pint", 0.473176 },
            { "quart", 0.946353 },
            { "cubicinch", 0.016387064 },            
        };
        
        /// <summary>
        /// Factors multiply a value in liters; each should be the reciprocal of the same key's
        /// entry above.
        /// </summary>
        private static Dictionary<string, double> tableConvertingFromLiterToVolumeUnit = new Dictionary<string, double>() 
        {
            { "liter", 1 },
            { "deciliter", 10 },
            { "centiliter", 100 },
            { "milliliter", 1000 },
            { "gallon", 0.264172 },
            { "ounce", 33.81402 },                        
            { "pint", 2.1133764 },
            { "quart", 1.056688 },
            { "cubicinch", 61.023744 },                        
        };

        /// <summary>
        /// Each tuple is (gauge as stored by ConvertAWGStringToDoubleRepresentation, diameter in
        /// millimeters). Both conversion lambdas match entries by exact double equality.
        /// </summary>
        private static List<Tuple<double, double>> _AughtsAWGToMM =
            new List<Tuple<double, double>>()
                {
                    new Tuple<double, double>(-1, 9.27),
                    new Tuple<double, double>(-2, 10.4),
                    new Tuple<double, double>(-3, 11.68),
                    new Tuple<double, double>(-4, 13.12),
                    new Tuple<double, double>(-5, 14.73),
                    new Tuple<double, double>(-6, 16.54),
                };
        
        /// <summary>
        /// Maps square-unit codes to names of the length tables. Every name on the right must exist
        /// in both length tables, or area conversion throws KeyNotFoundException.
        /// </summary>
        private static Dictionary<string, string> tableLengthUnitCorrespondingToSquareUnit = new Dictionary<string, string>() 
        {
            { "m2", "meter" }, 
            { "dm2", "decimeter" },
            { "cm2", "centimeter" },
            { "mm2", "millimeter" },
            { "in2", "inch" },
            { "ft2", "feet" },
            { "yd2", "yard" },
            { "km2", "kilometer" },
            { "mi2", "mile" },                        
        };
    }
}
