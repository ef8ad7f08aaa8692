/*
 * Checks unit handling for DoubleProperty. Values are stored in base units and shown in the
 * display unit the definition selects.
 */
using SeePropertyCard.Api;
using SeePropertyCard.Api.Units;
using Xunit;

namespace SeePropertyCard.Tests
{
    public class UnitTests : PropertyCardTestBase
    {
        [Fact]
        public void DoubleProperty_ShowsValueInDisplayUnit()
        {
            // 90 minutes is 5400 seconds, and 0.0254 metres is 25.4 millimetres.
            Assert.Equal(5400m, UnitConverter.ConvertToBase(90m, (int)Time.mn, EUnitType.eTime));
            Assert.Equal(25.4m, UnitConverter.FromBaseValue(0.0254m, Length.mm));

            ApiDocument document = TestSupport.LoadRunTime();
            DoubleProperty width = document.GetPropertyById<DoubleProperty>("3");
            Assert.Equal("mm", width.DisplayUnitAsString);
            Assert.Equal(600m, width.ValueInSelectedUnit);

            // Writing 800 mm stores 0.8 in the base unit, just as the shown 600 mm corresponds to
            // 0.6.
            width.ValueInSelectedUnit = 800m;
            Assert.Equal(0.8m, width.Value);

            Unit inch = Unit.Create<Length>(false);
            Assert.Equal(EUnitType.eLength, inch.UnitType);
            Assert.Equal("km", inch.DisplayUnitAsText);
        }

        [Fact]
        public void DoubleProperty_Emptied_ShowsNoNumber()
        {
            ApiDocument document = TestSupport.LoadRunTime();
            DoubleProperty width = document.GetPropertyById<DoubleProperty>("3");
            // An emptied value shows no text but reads as 0 in the display unit. Writing 0 back
            // stores 0, not null.
            width.Value = null;
            Assert.Equal(string.Empty, width.ValueAsString);
            Assert.Equal(0m, width.ValueInSelectedUnit);
            width.ValueInSelectedUnit = 0m;
            Assert.Equal(0m, width.Value);
        }
    }
}
