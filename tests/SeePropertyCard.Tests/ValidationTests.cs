/*
 * Checks validation on the run-time document. A mandatory name blocks accepting, with a message in
 * each culture. It also covers password length limits, a negative width raised to 0, the name's
 * mask and maximum length, and a non-editable list that keeps only its predefined values.
 */
using System.Linq;
using SeePropertyCard.Api;
using Xunit;

namespace SeePropertyCard.Tests
{
    public class ValidationTests : PropertyCardTestBase
    {
        [Fact]
        public void EmptyMandatoryField_BlocksAcceptWithItsMessage()
        {
            ApiDocument document = TestSupport.LoadRunTime();
            StringProperty name = document.GetPropertyById<StringProperty>("1");

            // The name starts empty, so accepting fails and the name gets the mandatory-field
            // status.
            Assert.Equal(EAcceptModificationStatus.eErrorsExists, document.AcceptModifications(false));
            Assert.Equal(EValidationStatus.eError_MandatoryField, name.ValidationStatus);
            // The ErrorInfo receives the message for the Value column. Reused after the culture
            // change, it holds the German text.
            var info = new DevExpress.XtraEditors.DXErrorProvider.ErrorInfo();
            name.GetPropertyError("Value", info);
            Assert.Equal("Name is required", info.ErrorText);

            document.DisplayCultureID = CultureID.de_DE;
            name.GetPropertyError("Value", info);
            Assert.Equal("Name fehlt", info.ErrorText);

            name.Value = "Main";
            Assert.Equal(EAcceptModificationStatus.eSucceeded, document.AcceptModifications(false));
        }

        [Fact]
        public void PasswordLength_MinMaxAndPredefinedValues()
        {
            ApiDocument document = TestSupport.LoadRunTime();
            PasswordProperty pin = document.GetPropertyById<PasswordProperty>("6");
            // Three and nine characters fall outside the allowed length; four lies inside.
            Assert.Equal(EValidationStatus.eError_IncorrectValue, pin.CheckValue("123", false));
            Assert.Equal(EValidationStatus.eError_IncorrectValue, pin.CheckValue("123456789", false));
            Assert.Equal(EValidationStatus.eSucceeded, pin.CheckValue("1234", false));

            DoubleProperty width = document.GetPropertyById<DoubleProperty>("3");
            width.Value = -1m;
            // -1 is below the width's minimum, so 0 is stored.
            Assert.Equal(0m, width.Value);

            StringProperty name = document.GetPropertyById<StringProperty>("1");
            Assert.Equal("[A-Z].*", name.Mask);
            Assert.Equal(20, name.MaxLength);

            // A text that is not one of the predefined values clears a non-editable list.
            StringProperty material = document.GetPropertyById<StringProperty>("5");
            Assert.True(material.IsComboBox);
            material.Value = "Wood";
            Assert.True(string.IsNullOrEmpty(material.ValueID));
            // The German text of a choice selects it. The value is then shown in the default
            // English culture.
            material.Value = "Stahl";
            Assert.Equal("steel", material.ValueID);
            Assert.Equal("Steel", material.Value);
        }
    }
}
