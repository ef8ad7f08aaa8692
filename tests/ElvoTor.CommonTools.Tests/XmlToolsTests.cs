/*
 * Checks the CommonTools XML helpers. XmlValidator validates from schema strings and keeps the
 * errors and their line numbers in static properties read after each call, and SchemaValidator
 * does the same work per instance. The XSL helper returns null on failure and keeps its message in
 * LastError. A reordering extension sorts an element's children into the order a schema set gives,
 * and XmlCorrector strips from an element whatever the given model type does not declare.
 */
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using ElvoTor.CommonTools.Xml;
using ElvoTor.CommonTools.Xml.XmlCorrection;
using ElvoTor.PanelThermalDissipation.XmlModel;
using Xunit;

namespace ElvoTor.CommonTools.Tests
{
    public class XmlToolsTests
    {
        /// <summary>
        /// The order schema: one integer Id, one or more string Items, then an optional Note, in
        /// that sequence.
        /// </summary>
        private const string Xsd =
            "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema'>" +
            "<xs:element name='Order'><xs:complexType><xs:sequence>" +
            "<xs:element name='Id' type='xs:int'/><xs:element name='Item' type='xs:string' maxOccurs='unbounded'/><xs:element name='Note' type='xs:string' minOccurs='0'/>" +
            "</xs:sequence></xs:complexType></xs:element></xs:schema>";

        [Fact]
        public void Validation_ListsErrorsWithLines()
        {
            Assert.True(XmlValidator.ValidateXmlStringFromSchemeStringsArray("<Order><Id>1</Id><Item>a</Item></Order>", new[] { Xsd }));
            // After a valid document the error list is empty.
            Assert.Empty(XmlValidator.LastValidationErrors);

            // "x" is not an xs:int, which gives exactly one error.
            bool valid = XmlValidator.ValidateXmlStringFromSchemeStringsArray("<Order><Id>x</Id><Item>a</Item></Order>", new[] { Xsd });

            Assert.False(valid);
            var error = Assert.Single(XmlValidator.LastValidationErrorsAndLine);
            // Lines count in the document as it is saved again: declaration, <Order>, <Id>.
            Assert.Equal(3, error.Item2);
            Assert.Contains("Id", error.Item1);
        }

        [Fact]
        public void SchemaValidator_TakesNamespacedSchema_AndForgetsEarlierErrors()
        {
            // The schema has a target namespace with qualified elements, so Id must sit in urn:o
            // to be matched.
            const string xsd = "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema' targetNamespace='urn:o' elementFormDefault='qualified'><xs:element name='Id' type='xs:int'/></xs:schema>";
            var validator = new SchemaValidator();

            // The same validator is used twice with only the value changed; the second call
            // passes, so the first call's error is not carried into it.
            Assert.False(validator.ValidateXmlDataString("<Id xmlns='urn:o'>x</Id>", new[] { xsd }));
            Assert.True(validator.ValidateXmlDataString("<Id xmlns='urn:o'>1</Id>", new[] { xsd }));
        }

        [Fact]
        public void Validation_OfMalformedXml_ThrowsXmlValidationException()
        {
            // The unclosed element is not well-formed, and the parser's XmlException comes wrapped
            // as the inner exception instead of a false result.
            var ex = Assert.Throws<XmlValidationException>(() => XmlValidator.ValidateXmlStringFromSchemeStringsArray("<Order>", new[] { Xsd }));
            Assert.IsAssignableFrom<XmlException>(ex.InnerException);
        }

        [Fact]
        public void XslTransform_GivesResultOrItsError()
        {
            // Turns each Item under Order into an Add element whose name attribute is the item's
            // text.
            const string xslt =
                "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'>" +
                "<xsl:template match='/Order'><Commands><xsl:for-each select='Item'><Add name='{.}'/></xsl:for-each></Commands></xsl:template>" +
                "</xsl:stylesheet>";
            var order = XElement.Parse("<Order><Id>1</Id><Item>a</Item><Item>b</Item></Order>");

            XElement result = XslTransformationHelper.TransformXElementToMetaCommands(order, xslt);

            // The result element comes without a declaration, its attributes written in double
            // quotes.
            Assert.Equal("<Commands><Add name=\"a\" /><Add name=\"b\" /></Commands>", result.ToString(SaveOptions.DisableFormatting));

            // An unknown xsl instruction makes the stylesheet fail; the helper then returns null
            // and keeps the message, with a fixed prefix, in LastError.
            Assert.Null(XslTransformationHelper.TransformXElementToMetaCommands(order, "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'><xsl:bogus/></xsl:stylesheet>"));
            Assert.StartsWith("XSL transformation failed: ", XslTransformationHelper.LastError);
        }

        [Fact]
        public void Reorderer_PutsChildrenInSchemaOrder()
        {
            var schemas = new XmlSchemaSet();
            schemas.Add(null, XmlReader.Create(new System.IO.StringReader(Xsd)));
            // Note comes first and the two Items are split by Id.
            var order = XElement.Parse("<Order><Note>n</Note><Item>a</Item><Id>1</Id><Item>b</Item></Order>");

            order.ReorderXElementNodesToXsd(schemas);

            // Children follow the schema's sequence, and the two Items keep their order between
            // themselves.
            Assert.Equal("<Order><Id>1</Id><Item>a</Item><Item>b</Item><Note>n</Note></Order>", order.ToString(SaveOptions.DisableFormatting));
        }

        [Fact]
        public void Corrector_RemovesWhatTheTypedModelDoesNotKnow()
        {
            // Unknown to the model are the root's Extra, PartNumber's Colour and Panel's Weight
            // attributes, and the Cable and Unknown elements.
            var xml = XElement.Parse(
                "<ELVOTOR_PANEL_THERMAL_DISSIPATION XSDversion='1.00' Extra='x'><InputData>" +
                "<Equipments ConcurrencyFactor='80'><PartNumber PartNumber='P' Colour='red'><Equipment Tag='-Q1'/><Cable/></PartNumber></Equipments>" +
                "<Panel Width='1' Weight='3'/><Unknown><Panel Width='2'/></Unknown>" +
                "</InputData></ELVOTOR_PANEL_THERMAL_DISSIPATION>");

            XmlCorrector.RemoveInvalidXmlData(xml, typeof(ELVOTOR_PANEL_THERMAL_DISSIPATION));

            // Those are removed whole, Unknown together with the Panel inside it, while known
            // attributes and elements stay in place.
            Assert.Equal(
                "<ELVOTOR_PANEL_THERMAL_DISSIPATION XSDversion=\"1.00\"><InputData>" +
                "<Equipments ConcurrencyFactor=\"80\"><PartNumber PartNumber=\"P\"><Equipment Tag=\"-Q1\" /></PartNumber></Equipments>" +
                "<Panel Width=\"1\" /></InputData></ELVOTOR_PANEL_THERMAL_DISSIPATION>",
                xml.ToString(SaveOptions.DisableFormatting));
        }
    }
}
