/*
 * Tests that the settings lists and the paper's settings keep their values through their own
 * formats. Most go through binary Write and Read calls on one stream. Manufacturers go through an
 * XML file and wire end fittings through an XML string. Rewind resets a MemoryStream so that
 * reading starts from the first written byte.
 */
using System.Drawing;
using System.IO;
using System.Xml;
using Xunit;

namespace SolneVik.Tests
{
    public class SettingsListTests
    {
        private static BinaryReader Rewind(MemoryStream ms) { ms.Position = 0; return new BinaryReader(ms); }

        [Fact]
        public void LayersLineTypesWeightsAndFiltersReadBackAsWritten()
        {
            // The four lists are written one after another to a single stream and read back in the
            // same order. Each Read must consume exactly its own bytes, or every later read would
            // start in the wrong place.
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);

            var layers = new SeeLayerList();
            layers.Add(new SeeLayer("Cables", Color.Red, "Dashed", 0.5f, true, false));
            layers.Write(w);
            var lineTypes = new SeeLineTypeList();
            lineTypes.FillDefaultValues();
            lineTypes.Write(w);
            var weights = new SeeLineWeightList();
            weights.FillDefaultValues();
            // Marks weights[2] as active, so the test can check that the active weight, and not
            // just the list, is restored.
            weights.SetActiveLineWeight(weights[2]);
            weights.Write(w);
            var filters = new SeeFilterList { new SeeFilter { Name = "Relays", FilterText = "K*" } };
            filters.Write(w);

            var r = Rewind(ms);
            // Layers, line types and filters are filled in place by an instance Read, while the
            // line weights come from a static Read that returns a new list.
            var layersBack = new SeeLayerList();
            layersBack.Read(r, 51);
            Assert.Equal(Color.Red.ToArgb(), layersBack["Cables"].Color.ToArgb());
            Assert.Equal(0.5f, layersBack["Cables"].LineWeight);
            var lineTypesBack = new SeeLineTypeList();
            lineTypesBack.Read(r, 51);
            Assert.Equal(lineTypes.Count, lineTypesBack.Count);
            var weightsBack = (SeeLineWeightList)SeeLineWeightList.Read(r, 51);
            Assert.Equal(weights[2], weightsBack.GetActiveLineWeight());
            var filtersBack = new SeeFilterList();
            filtersBack.Read(r, 51);
            Assert.Equal("K*", filtersBack.FindFilter("Relays").FilterText);
        }

        [Fact]
        public void SettingsOfThePaperReadBackByKey()
        {
            var settings = new SeeSettings();
            // Values of different types are stored by key, and each is read back with the getter
            // for its type. A custom list is stored the same way.
            settings.SetProperty(SeeSettingsConstant.SheetSizeX, 4200.0);
            settings.SetProperty(SeeSettingsConstant.ShowOriginSymbol, true);
            settings.SetProperty(39u, Color.RoyalBlue);
            var weights = new SeeLineWeightList();
            weights.FillDefaultValues();
            settings.SetProperty(SeeSettingsConstant.LineWeightList, weights);
            var ms = new MemoryStream();
            settings.Write(new BinaryWriter(ms));

            var back = new SeeSettings();
            back.Read(Rewind(ms), 51);
            Assert.Equal(4200.0, back.GetPropertyDouble(SeeSettingsConstant.SheetSizeX));
            Assert.True(back.GetPropertyBoolean(SeeSettingsConstant.ShowOriginSymbol));
            Assert.Equal(Color.RoyalBlue.ToArgb(), back.GetPropertyColor(39u).ToArgb());
            Assert.Equal(weights.Count, ((SeeLineWeightList)back.GetPropertyCustom(SeeSettingsConstant.LineWeightList)).Count);
            // The key 12345u was never set, so its boolean read falls back to false.
            Assert.False(back.GetPropertyBoolean(12345u));
        }

        [Fact]
        public void ManufacturersWireColoursAndEndFittingsSurviveTheirFormats()
        {
            string path = Path.Combine(Path.GetTempPath(), "solnevik-manufacturers.xml");
            var manufacturers = new SeeManufacturerInfoList();
            manufacturers.Add(new SeeManufacturerInfo("Acme", "AcmeLib"));
            // A manufacturer whose library is a single space does not survive the XML round trip,
            // which leaves only one entry read back.
            manufacturers.Add(new SeeManufacturerInfo("NoLibrary", " "));
            Assert.True(manufacturers.WriteToXML(path));
            var manufacturersBack = new SeeManufacturerInfoList();
            Assert.True(manufacturersBack.ReadFromXML(path));
            Assert.Single(manufacturersBack);
            Assert.Equal("AcmeLib", manufacturersBack[0].SymbolLibrary);
            File.Delete(path);

            var colours = new SeeWireColorList();
            colours.InitializeWithDefaultColors();
            var ms = new MemoryStream();
            colours.Write(new BinaryWriter(ms));
            var coloursBack = (SeeWireColorList)SeeWireColorList.Read(Rewind(ms), 51);
            // The code found for Red in the written list must map back to the same ARGB value in
            // the list that was read back.
            string code = colours.GetWireColorFromColor(Color.Red);
            Assert.Equal(Color.Red.ToArgb(), coloursBack.GetColorFromWireColor(code).ToArgb());

            var fittings = new SeeWireEndFittingList();
            fittings.Add(new SeeWireEndFitting { WireSize = "1.5", Color = "RD", EndFitting = "Ferrule" });
            var xml = new StringWriter();
            // Disposing the XmlWriter flushes it, so the StringWriter holds the whole document
            // before ToString is called.
            using (var xw = XmlWriter.Create(xml)) fittings.WriteAsXML(xw);
            var reader = new XmlTextReader(new StringReader(xml.ToString()));
            reader.MoveToContent();
            var fittingsBack = SeeWireEndFittingList.ReadFromXML(reader);
            Assert.Equal("Ferrule", fittingsBack[0].EndFitting);
        }
    }
}
