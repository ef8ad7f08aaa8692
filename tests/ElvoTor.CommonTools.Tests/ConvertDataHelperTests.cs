/*
 * Checks ConvertDataHelper's conversions for length, mass, volume, area, temperature and wire
 * section, its failures on unknown units, and TryParseStringToValue's reading of numbers written
 * with either decimal separator.
 */
using System;
using ElvoTor.CommonTools;
using Xunit;

namespace ElvoTor.CommonTools.Tests
{
    public class ConvertDataHelperTests
    {
        [Fact]
        public void ConvertsUnits()
        {
            // Unit names are matched without regard to case ("Feet", "MM2"), and the last argument
            // is the number of decimal places compared. Worked: 2 ft × 0.3048 = 0.6096 m, 10 lb ×
            // 453.59237 = 4535.9237 g, 2 gallons giving 7570.824 ml makes a gallon 3785.412 ml
            // here, and 212 °F is (212 − 32) × 5/9 + 273.15 = 373.15 K.
            Assert.Equal(0.6096, ConvertDataHelper.ConvertValueToLengthUnit(2, "Feet", "meter"), 10);
            Assert.Equal(4535.9237, ConvertDataHelper.ConvertValueToMassUnit(10, "pound", "gram"), 10);
            Assert.Equal(7570.824, ConvertDataHelper.ConvertValueToVolumeUnit(2, "gallon", "milliliter"), 10);
            Assert.Equal(0.0001, ConvertDataHelper.ConvertValueToAreaUnit(1, "cm2", "m2"), 12);
            Assert.Equal(373.15, ConvertDataHelper.ConvertValueToTemperatureUnit(212, "fahrenheit", "kelvin"), 10);
            // 2.5 mm² (written with a decimal comma) is a 1.784 mm wire: AWG 13.
            Assert.Equal("13", ConvertDataHelper.ConvertValueToSectionUnit("2,5", "mm2", "awg"));
            // "00" is gauge -1, a 9.27 mm wire from the table: about 67.49 mm².
            Assert.Equal(67.49, double.Parse(ConvertDataHelper.ConvertValueToSectionUnit("00", "AWG", "MM2")), 2);
        }

        [Fact]
        public void UnknownUnits_AreRefused()
        {
            // Unknown units fail in two ways: the temperature converter throws ArgumentException
            // naming the unit, the length converter a KeyNotFoundException.
            var ex = Assert.Throws<ArgumentException>(() => ConvertDataHelper.ConvertValueToTemperatureUnit(1, "celsius", "rankine"));
            Assert.Equal("Invalid temperature unit: rankine", ex.Message);
            Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => ConvertDataHelper.ConvertValueToLengthUnit(1, "meter", "parsec"));
        }

        [Fact]
        public void TryParseStringToValue_ReadsEitherDecimalSeparator()
        {
            object value;
            // A comma is read as the decimal separator: "1,5" gives 1.5.
            Assert.True(ConvertDataHelper.TryParseStringToValue(typeof(double), "1,5", out value));
            Assert.Equal(1.5, value);
            // For a nullable target the value comes back as a plain boxed decimal, 2.25m.
            Assert.True(ConvertDataHelper.TryParseStringToValue(typeof(decimal?), "2.25", out value));
            Assert.Equal(2.25m, value);

            // Both separators become ".", so a thousands separator breaks the number.
            Assert.False(ConvertDataHelper.TryParseStringToValue(typeof(double), "1,234.5", out value));
            // On failure the output holds the input string unchanged.
            Assert.Equal("1,234.5", value);
            // An integer target refuses a text with a fraction.
            Assert.False(ConvertDataHelper.TryParseStringToValue(typeof(int), "1.5", out value));
        }
    }
}
