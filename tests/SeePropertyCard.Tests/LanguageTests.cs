/*
 * Checks multilanguage behaviour on the test definition. Display names and chosen values follow
 * DisplayCultureID, and TranslateDocument rewrites only texts that lack per-culture versions. A
 * typed value on a new multilanguage string becomes a predefined entry.
 */
using System.Linq;
using SeePropertyCard.Api;
using Xunit;

namespace SeePropertyCard.Tests
{
    public class LanguageTests : PropertyCardTestBase
    {
        [Fact]
        public void DisplayCulture_TranslateDocument()
        {
            ApiDocument document = TestSupport.LoadRunTime();
            Assert.True(document.MultilanguageEnabled);
            Assert.True(document.SupportedCultures.IsSupported(CultureID.de_DE));

            document.DisplayCultureID = CultureID.de_DE;
            Assert.Equal("Bezeichnung", document.GetPropertyById("1", "").DisplayName);
            Assert.Equal("Allgemein", document.GetCategoryById("100").DisplayName);
            // Property "2" has no German text, so its display name stays "Count".
            Assert.Equal("Count", document.GetPropertyById("2", "").DisplayName);
            document.DisplayCultureID = CultureID.en_GB;
            Assert.Equal("Name", document.GetPropertyById("1", "").DisplayName);

            // Only texts without a multilanguage presentation are handed to the translator.
            document.TranslateDocument((sender, e) =>
            {
                // Only Name and Value strings are changed and marked valid. Strings of other types
                // stay as they came.
                if (e.Type == TranslationStringType.Name || e.Type == TranslationStringType.Value)
                {
                    e.Value = e.Value.ToUpperInvariant();
                    e.IsValid = true;
                }
            });
            Assert.Equal("COUNT", document.GetPropertyById("2", "").Name);
            // Property "1" has per-culture texts, so its Name never reaches the translator.
            Assert.Equal("Name", document.GetPropertyById("1", "").Name);
            Assert.Equal("PLASTIC", document.GetPropertyById<StringProperty>("5").PredefinedValues.GetById("plastic").Value);
        }

        [Fact]
        public void SelectedChoice_FollowsDisplayCulture()
        {
            ApiDocument document = TestSupport.LoadRunTime();
            StringProperty material = document.GetPropertyById<StringProperty>("5");
            document.DisplayCultureID = CultureID.de_DE;
            // The stored choice id stays "steel"; only the shown text follows the culture.
            Assert.Equal("Stahl", material.Value);
            Assert.Equal("steel", material.ValueID);
        }

        [Fact]
        public void MultilanguageString_TypedValue_IsAssigned()
        {
            ApiDocument document = new ApiDocument();
            MultilanguageStringProperty text = document.Items.AddProperty<MultilanguageStringProperty>("Colour");
            // The typed text becomes the value and a predefined entry keyed by the new ValueID.
            text.ProcessNewValue("Blue");
            Assert.Equal("Blue", text.Value);
            Assert.Equal("Blue", text.PredefinedValues[text.ValueID].Value);
        }
    }
}
