/*
 * Tests XmlValidator on a small property card definition: it must accept a valid document, reject
 * a repeated section, an unknown element, a bad attribute value and a misspelled property element,
 * read the XSDversion attribute, and carry no report from one call into the next. The file also
 * covers the CollectionUtilities difference and union helpers on a list of sets that contains
 * null.
 */
using System.Collections.Generic;
using System.Xml;
using SeeFV_PropertyCardDefinition;
using Xunit;

namespace SeeFV_PropertyCardDefinition.Tests
{
    public class XmlValidatorTests
    {
        /// <summary>
        /// The smallest definition these tests treat as valid. Each failure case is made from it by
        /// one string replacement, so it differs in one place only.
        /// </summary>
        private const string Valid =
            "<ELVOTOR_PROPERTY_CARD_DEFINITION XSDversion=\"3.18\" Name=\"Panel\">" +
            "<MultilanguageValuesLanguageList><Language ID=\"en-GB\" /></MultilanguageValuesLanguageList>" +
            "<Messages><Message Id=\"1\"><Value LangId=\"en-GB\" Value=\"Required\" /></Message></Messages>" +
            "<Category Id=\"100\" GroupId=\"\" Name=\"General\" Visible=\"true\">" +
            "<StringProperty Id=\"1\" GroupId=\"\" Name=\"Name\" Visible=\"true\" ReadOnly=\"false\" Mandatory=\"true\" MandatoryMsgId=\"1\" />" +
            "</Category>" +
            "</ELVOTOR_PROPERTY_CARD_DEFINITION>";

        [Fact]
        public void Validate_AcceptsDefinition_AndReadsXsdVersion()
        {
            string report;
            // The report is passed as the assertion message so that a failure shows why validation
            // failed.
            Assert.True(new XmlValidator().Validate(Valid, out report), report);

            XmlDocument document = new XmlDocument();
            document.LoadXml(Valid);
            Assert.Equal("3.18", new XmlValidator().GetXsdVersion(document));
        }

        [Fact]
        public void Validate_RejectsRepeatedSection_AndUnknownElement()
        {
            // Inserts an empty second Messages element; the report must name the section by its
            // path from the root.
            string repeated = Valid.Replace("<Messages>", "<Messages></Messages><Messages>");
            string report;
            Assert.False(new XmlValidator().Validate(repeated, out report));
            Assert.Contains("/ELVOTOR_PROPERTY_CARD_DEFINITION/Messages", report);

            string unknown = Valid.Replace("<Category ", "<Unknown Id=\"9\" /><Category ");
            Assert.False(new XmlValidator().Validate(unknown, out report));

            XmlDocument noVersion = new XmlDocument();
            noVersion.LoadXml("<ELVOTOR_PROPERTY_CARD_DEFINITION />");
            // A root without the XSDversion attribute makes GetXsdVersion return null.
            Assert.Null(new XmlValidator().GetXsdVersion(noVersion));
        }

        [Fact]
        public void Validate_ChecksPropertiesInsideACategory()
        {
            string report;
            // "maybe" is not a valid value for Mandatory, and the next case adds a misspelled
            // property element, "BoolenProperty", that the validator must not know.
            Assert.False(new XmlValidator().Validate(Valid.Replace("Mandatory=\"true\"", "Mandatory=\"maybe\""), out report));
            Assert.False(new XmlValidator().Validate(Valid.Replace("</Category>", "<BoolenProperty Id=\"2\" /></Category>"), out report));
        }

        [Fact]
        public void Validate_SameValidatorAcceptsAValidDefinitionAfterAnInvalidOne()
        {
            XmlValidator validator = new XmlValidator();
            string report;
            // The same instance first fails, then must pass with the earlier report text gone, so
            // any state kept from one call must be reset before the next.
            Assert.False(validator.Validate(Valid.Replace("Mandatory=\"true\"", "Mandatory=\"maybe\""), out report));

            Assert.True(validator.Validate(Valid, out report), report);
            Assert.DoesNotContain("maybe", report);
        }

        [Fact]
        public void CollectionUtilities_DifferenceAndUnion()
        {
            // The null entry in the list is passed over by these helpers without an error, as the
            // results below show.
            var sets = new List<HashSet<int>> { new HashSet<int> { 1, 2, 3 }, null, new HashSet<int> { 3, 4 } };
            var difference = new HashSet<int>();
            // GetDifference fills the output with every value of every set except the excluded
            // ones: {1,2,3} and {3,4} without 3 give {1,2,4}. With null as the excluded list, it
            // gives the full union {1,2,3,4}.
            Assert.True(CollectionUtilities.GetDifference(sets, new[] { 3 }, difference));
            Assert.Equal(new HashSet<int> { 1, 2, 4 }, difference);

            var all = new HashSet<int>();
            Assert.True(CollectionUtilities.GetDifference(sets, null, all));
            Assert.Equal(new HashSet<int> { 1, 2, 3, 4 }, all);

            // ExceptDifference removes the given values from the sets in place and returns true,
            // so sets[0], {1,2,3} without 1 and 4, is left as {2,3}.
            Assert.True(CollectionUtilities.ExceptDifference(sets, new[] { 1, 4 }));
            Assert.Equal(new HashSet<int> { 2, 3 }, sets[0]);
            // A null list of sets makes GetAllDistinctValues return false.
            Assert.False(CollectionUtilities.GetAllDistinctValues<int>(null, all));
        }
    }
}
