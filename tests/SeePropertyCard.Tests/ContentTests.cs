/*
 * Tests for the property card document's value, state and layout XML, plus definition and run-time
 * value rules. Each stream is saved from one run-time document and loaded into a second document
 * built from the same definition through TestSupport.LoadRunTime. Values hold property contents,
 * state holds category expansion and the selected property, and layout holds item order and
 * visibility. A category value set in design mode goes into the definition, while a run-time edit
 * goes only into the values. Values whose root element is not the expected one are rejected with
 * XmlException.
 */
using System.Linq;
using System.Xml;
using SeePropertyCard.Api;
using Xunit;

namespace SeePropertyCard.Tests
{
    public class ContentTests : PropertyCardTestBase
    {
        [Fact]
        public void ValuesStateLayout_SaveLoadUpdate()
        {
            ApiDocument document = TestSupport.LoadRunTime();
            document.GetPropertyById<StringProperty>("1").Value = "Main panel";
            document.GetPropertyById<IntegerProperty>("2").Value = 7;
            document.GetPropertyById<StringProperty>("5").Value = "Plastic";
            string values = document.ValuesXml;

            ApiDocument other = TestSupport.LoadRunTime();
            other.LoadValues(values);
            Assert.Equal("Main panel", other.GetPropertyById<StringProperty>("1").Value);
            Assert.Equal(7, other.GetPropertyById<IntegerProperty>("2").Value);
            // The value was set as "Plastic", yet after loading, the ValueID expected is
            // "plastic".
            Assert.Equal("plastic", other.GetPropertyById<StringProperty>("5").ValueID);
            Assert.Equal("loaded", other.Description);

            // UpdateValues changes only the properties it names.
            other.UpdateValues("<ELVOTOR_PROPERTY_CARD_VALUES XSDversion=\"1.0\"><Property Id=\"2\" GroupId=\"\" Value=\"3\" /></ELVOTOR_PROPERTY_CARD_VALUES>");
            Assert.Equal(3, other.GetPropertyById<IntegerProperty>("2").Value);
            Assert.Equal("Main panel", other.GetPropertyById<StringProperty>("1").Value);

            // State: expansion and selection.
            Category extra = document.GetCategoryById("200");
            // State is changed on the first document and carried to the second only through
            // StateXml.
            extra.IsExpanded = true;
            document.SelectedProperty = document.GetPropertyById("6", "");
            string state = document.StateXml;
            other.LoadState(state);
            Assert.True(other.GetCategoryById("200").IsExpanded);
            Assert.Equal("6", other.SelectedProperty.Id);

            // Layout: order and visibility.
            document.GetCategoryById("200").Items.Move(1, 0);
            document.GetPropertyById("4", "").IsVisible = false;
            string layout = document.LayoutXml;
            other.LoadLayout(layout);
            Assert.Equal(new[] { "7", "6" }, other.GetCategoryById("200").Items.Select(p => p.Id).ToArray());
            Assert.False(other.GetPropertyById("4", "").IsVisible);
            // Property 3 was never hidden and stays visible, so the layout carries only what
            // changed.
            Assert.True(other.GetPropertyById("3", "").IsVisible);
        }

        [Fact]
        public void CategoryValue_DesignEditInDefinition_RunTimeEditInValues()
        {
            // The document is not switched to run time here, so the category value set below goes
            // into the definition.
            ApiDocument document = new ApiDocument();
            document.LoadDefinition(TestSupport.DefinitionXml);
            document.GetCategoryById("100").Value = "Design";
            string definition;
            document.SaveDefinition(out definition);

            ApiDocument run = new ApiDocument();
            run.LoadDefinition(definition);
            // The same order as LoadRunTime: the mode is entered first, then the document is
            // attached.
            run.EnterMode(DocumentMode.RunTime);
            run.OnDocumentAttached();
            Assert.Equal("Design", run.GetCategoryById("100").Value);
            run.GetCategoryById("100").Value = "Run";
            string values = run.ValuesXml;
            // Saved in run time, the definition still holds "Design" and no trace of the run-time
            // "Run", which lives only in the values.
            run.SaveDefinition(out definition);
            Assert.Contains("Value=\"Design\"", definition);
            Assert.DoesNotContain("Run", definition);

            ApiDocument other = TestSupport.LoadRunTime();
            other.LoadValues(values);
            Assert.Equal("Run", other.GetCategoryById("100").Value);
        }

        [Fact]
        public void Values_WithWrongRoot_AreRejected()
        {
            ApiDocument document = TestSupport.LoadRunTime();
            // A wrong root element throws instead of being ignored.
            Assert.Throws<XmlException>(() => document.LoadValues("<Other />"));
        }
    }
}
