/*
 * Loads, edits, clones, saves and parses again the typed XML model of a thermal project. Both
 * tests work through its typed properties and look at the XML beneath them through Untyped. They
 * check values in the sample file, that a clone can be changed on its own, that new children take
 * their place in schema order, and that a default value is not written out.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ElvoTor.PanelThermalDissipation.XmlModel;
using Xunit;

namespace ElvoTor.PanelThermalDissipation.Tests
{
    public class ThermalProjectXmlTests
    {
        [Fact]
        public void LoadEditSaveClone_RoundTrips()
        {
            var project = ThermalCalculationTests.LoadProject();
            // The sample file has three equipments under its first part number and two under its
            // second.
            Assert.Equal(1.00m, project.XSDversion);
            Assert.Equal(0.8, project.InputData.Panel.Width);
            Assert.Equal(-5, project.InputData.Temperature.MinOutside);
            Assert.Equal(new[] { 3, 2 }, project.InputData.Equipments.PartNumber.Select(p => p.Equipment.Count));
            Assert.Null(project.OutputData);

            // Clone returns an object, so it has to be cast back to the project type.
            var copy = (ELVOTOR_PANEL_THERMAL_DISSIPATION)project.Clone();
            copy.InputData.Panel.Width = 1.25;
            copy.InputData.Panel.Material = "Stainless Steel";
            var partNumber = new ctPartNumber { PartNumber = "PN-3", PowerDissipation = 7.5 };
            partNumber.Equipment.Add(new ctEquipment { Tag = "-F1" });
            copy.InputData.Equipments.PartNumber.Add(partNumber);
            // The first part number is removed after the new one is added, which leaves the second
            // part number first and the new one at index 1.
            copy.InputData.Equipments.PartNumber.RemoveAt(0);

            var writer = new StringWriter();
            copy.Save(writer);
            // The saved text is parsed again, so the checks below test the XML itself and not just
            // the objects in memory.
            var saved = ELVOTOR_PANEL_THERMAL_DISSIPATION.Parse(writer.ToString());

            Assert.Equal(1.25, saved.InputData.Panel.Width);
            Assert.Equal("Stainless Steel", saved.InputData.Panel.Material);
            Assert.Equal(new[] { "PN-2", "PN-3" }, saved.InputData.Equipments.PartNumber.Select(p => p.PartNumber));
            Assert.Equal("-F1", saved.InputData.Equipments.PartNumber[1].Equipment.Single().Tag);
            Assert.Equal(7.5, saved.InputData.Equipments.PartNumber[1].PowerDissipation);
            // An equipment that has only a tag is written as an empty element with just that
            // attribute.
            Assert.Contains("<Equipment Tag=\"-F1\" />", writer.ToString());
            // The clone left the loaded project as it was.
            Assert.Equal(0.8, project.InputData.Panel.Width);
            Assert.Equal(2, project.InputData.Equipments.PartNumber.Count);
        }

        [Fact]
        public void NewChildren_StandInSchemaOrder_AndDefaultsAreNotWritten()
        {
            // The input has only Panel, so the children set below are all new.
            var project = ELVOTOR_PANEL_THERMAL_DISSIPATION.Parse(
                "<ELVOTOR_PANEL_THERMAL_DISSIPATION XSDversion='1.1'><InputData><Panel Width='1' /></InputData></ELVOTOR_PANEL_THERMAL_DISSIPATION>");

            // The children are set in a different order from the one asserted below, which shows
            // that the model puts them in schema order.
            project.InputData.Temperature = new ctTemperature { MaxInside = 35 };
            project.InputData.Equipments = new ctEquipments();
            project.InputData.Busbar = new ctBusbar { PowerDissipation = 12 };

            Assert.Equal(new[] { "Equipments", "Busbar", "Panel", "Temperature" },
                project.InputData.Untyped.Elements().Select(e => e.Name.LocalName));
            // Reading ConcurrencyFactor gives the default of 80 but adds no attribute to the XML.
            Assert.Equal(80, project.InputData.Equipments.ConcurrencyFactor);
            Assert.Null(project.InputData.Equipments.Untyped.Attribute("ConcurrencyFactor"));
            // A new part number reads Modified as "No" without being set.
            Assert.Equal("No", new ctPartNumber().Modified);
            // A typed child read twice is the same object over the same XML.
            Assert.Same(project.InputData.Panel, project.InputData.Panel);
        }
    }
}
