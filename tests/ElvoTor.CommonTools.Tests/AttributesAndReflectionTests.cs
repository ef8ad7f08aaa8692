/*
 * Checks two CommonTools helpers. AttributesData is filled from a typed model element through the
 * property list that XmlTypeCache keeps for ctPanel. It is then compared with SameAs against a
 * copy that is edited step by step, and written back onto a fresh ctPanel with
 * AttributesOperations.ToXmlAttributes. ReflectionEx is driven against the CommonTools assembly
 * itself, with ConvertDataHelper as the type to load and call, and each failure is reported
 * through the handler delegate passed in.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.Serialization;
using ElvoTor.CommonTools;
using ElvoTor.PanelThermalDissipation.XmlModel;
using Xunit;

namespace ElvoTor.CommonTools.Tests
{
    /// <summary>
    /// Grey carries an XmlEnum name, so the text "RAL 7035" in XML maps to Grey.
    /// </summary>
    public enum Finish
    {
        [XmlEnum("RAL 7035")] Grey,
        Blank
    }

    public class AttributesAndReflectionTests
    {
        [Fact]
        public void AttributesData_LoadsFromTypedXml_ComparesAndWritesBack()
        {
            // The attribute reads 'ral 7035' in lower case, yet AsEnum below still gives
            // Finish.Grey, so the XmlEnum name is matched without regard to case.
            var panel = (ctPanel)XElement.Parse("<Panel Width='0.8' Material='Steel' Finish='ral 7035' />");
            var attributes = new AttributesData();

            attributes.LoadAttributesFromXml(panel, XmlTypeCache<ctPanel>.Properties);

            // Known attributes come typed through the model, unknown ones as text.
            Assert.Equal(0.8, attributes["Width"]);
            Assert.Equal(Finish.Grey, attributes.AsEnum<Finish>("Finish"));

            // The copy first differs in Material only by case, and in Finish by holding the enum
            // where the original holds the loaded text. SameAs turns true once Finish matches, so
            // text is compared without regard to case, and a changed number makes it false again.
            var copy = attributes.Copy();
            copy["Material"] = "STEEL";
            copy["Finish"] = Finish.Grey;
            Assert.False(attributes.SameAs(copy));
            attributes["Finish"] = Finish.Grey;
            Assert.True(attributes.SameAs(copy));
            copy["Width"] = 1.2;
            Assert.False(attributes.SameAs(copy));

            var target = new ctPanel();
            // Width goes to the typed property, while Finish is written to the untyped element as
            // the enum member name, not its XmlEnum text.
            AttributesOperations.ToXmlAttributes(copy, target);
            Assert.Equal(1.2, target.Width);
            Assert.Equal("Grey", target.Untyped.Attribute("Finish").Value);
        }

        [Fact]
        public void ReflectionEx_LoadsATypeAndCallsAMethod()
        {
            // The type is loaded from the file of the assembly under test itself.
            string path = typeof(ReflectionEx).Assembly.Location;
            Type type = ReflectionEx.LoadTypeFromAssembly(path, "ElvoTor.CommonTools.ConvertDataHelper");

            object result;
            // The handler throws, so any reported failure fails the test; 2500 millimetres
            // converts to 2.5 metres.
            bool called = ReflectionEx.TryInvokeMethod(type, "ConvertValueToLengthUnit", null, out result,
                (message, ex) => throw new Exception(message, ex), 2500.0, "millimeter", "meter");

            Assert.True(called);
            Assert.Equal(2.5, result);
            // An unknown type name gives null rather than an exception.
            Assert.Null(ReflectionEx.LoadTypeFromAssembly(path, "ElvoTor.CommonTools.NoSuchType"));
        }

        [Fact]
        public void ReflectionEx_ReportsFailuresToTheHandler()
        {
            var messages = new List<string>();
            object result;

            Assert.False(ReflectionEx.TryInvokeMethod((Type)null, "Any", null, out result, (message, ex) => messages.Add(message)));
            // "parsec" is not a length unit, so the conversion throws inside the call; the failure
            // is reported with a message naming the method and the assembly, and false is
            // returned.
            Assert.False(ReflectionEx.TryInvokeMethod(typeof(ConvertDataHelper), "ConvertValueToLengthUnit", null, out result,
                (message, ex) => messages.Add(message), 1.0, "meter", "parsec"));

            Assert.Equal("Invalid type requested.", messages[0]);
            Assert.StartsWith("Error on invoking ConvertValueToLengthUnit from assembly ElvoTor.CommonTools", messages[1]);
            // Without a handler the failure is thrown, and Assert.Throws<Exception> requires
            // exactly System.Exception, not a derived type.
            Assert.Throws<Exception>(() => ReflectionEx.TryInvokeMethod((Type)null, "Any", null, out result, null));
        }
    }
}
