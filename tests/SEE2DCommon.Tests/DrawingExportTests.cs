/*
 * Builds a small drawing in memory and saves it in two forms. One is a zip package of JSON
 * entries; the other is an XML file with a schema and a separate metadata file, which is then
 * loaded back. The constructor creates a unique temp folder, and Dispose deletes it, so each save
 * lands in an empty place. Other tests check that broken layer, block, component and part
 * references come back as one report line each while the package is still written. They also check
 * that an unwritable target yields error text, and that an arrow height and a hidden grid survive
 * the XML file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Schema;
using SEE2DCommon;
using Xunit;

namespace SEE2DCommon.Tests
{
    public class DrawingExportTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for every test, so each test gets its own folder.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "see2d-" + Guid.NewGuid().ToString("N"));

        public DrawingExportTests() { Directory.CreateDirectory(dir); }
        public void Dispose() { Directory.Delete(dir, true); }

        /// <summary>A drawing with a page, a block, a second layer, a component with its part and
        /// entities of several kinds, every reference valid.</summary>
        private static SEE2DData MakeDrawing()
        {
            SEE2DData data = new SEE2DData();
            // Index 0 stays the Default layer, so Wires becomes index 1, as the loaded layer names
            // confirm.
            data.Setlayer("Wires", true, false, true, 0.5, Color.Red, PenStyle.Dashed);
            data.SetAttribute("Project", "Plant");
            // The component refers to the part added just before it, so its part-number reference
            // is valid.
            data.AddPart("PN-100").SetAttribute("Maker", "ACME");
            data.AddComponent("-K1", "PN-100").SetAttribute("Function", "Relay");

            JsonBlock block = data.AddBlock("Coil");
            block.Add(new JsonCircle(0, 0, 5));
            block.Add(new JsonLine(-5, 0, 5, 0));
            block.Add(new JsonArrow(0, 5, 10, 2, ArrowDirection.Horizontal, ArrowHead.Single));

            JsonPage page = data.AddPage("Page 1");
            JsonLine wire = new JsonLine(0, 0, 100, 0);
            // Entities store their layer as an index into the drawing's layer list.
            wire.layer = data.GetlayerIndex("Wires");
            page.Add(wire);
            page.Add(new JsonRectangle(10, 10, 40, 20));
            page.Add(new JsonText(10, 40, "Title"));
            page.Add(new JsonDimension(0, 0, 100, 0));
            page.Add(new JsonPolyline(new List<JsonPoint> { new JsonPoint(0, 0), new JsonPoint(5, 5), new JsonPoint(10, 0) }));
            // This refers to block Coil and component -K1, and both are defined above.
            page.Add(new JsonBlockReference(50, 50, "Coil", 0, 1, 1, "-K1"));
            page.Add(new JsonSymbol(80, 80, "Relay", "-K1"));
            return data;
        }

        [Fact]
        public void DrawingIsSavedAsPackageAndXmlAndLoadsBack()
        {
            SEE2DData data = MakeDrawing();
            string name = Path.Combine(dir, "plant");
            SEE2DMetaData meta = new SEE2DMetaData();
            meta.SetAttribute("Author", "host");

            // The package is written to the given name plus .s2z. The method returns SUCCESS or a
            // text report.
            Assert.Equal("SUCCESS", data.SaveToFile(name, meta));
            using (ZipArchive zip = ZipFile.OpenRead(name + ".s2z"))
            {
                // The names are sorted, so the check does not depend on the order in which the
                // entries were written.
                Assert.Equal(new[] { "Blocks.json", "Components.json", "Drawing.json", "Layers.json", "Metadata.json", "Pages.json", "Settings.json" },
                    zip.Entries.Select(e => e.FullName).OrderBy(n => n).ToArray());
                string pages = new StreamReader(zip.GetEntry("Pages.json").Open()).ReadToEnd();
                Assert.Contains("\"blockname\":\"Coil\"", pages);
                Assert.DoesNotContain("-99999999", pages);
                string settings = new StreamReader(zip.GetEntry("Settings.json").Open()).ReadToEnd();
                // The settings hold the save name as given, with its backslashes escaped as JSON
                // requires.
                Assert.Contains("\"name\":\"" + name.Replace("\\", "\\\\") + "\"", settings);
            }

            // The XML save writes name.xml, name.xsd and "name - Metadata.xml" side by side.
            Assert.Equal("SUCCESS", data.SaveToXMLFile(name, meta));
            // The schema declares a single top-level element, Drawing.
            Assert.Equal("Drawing", new XmlSchemaSet().Add(null, name + ".xsd").Items.OfType<XmlSchemaElement>().Single().Name);
            Assert.Contains("Author", File.ReadAllText(name + " - Metadata.xml"));

            SEE2DData back = (name + ".xml").LoadFromXml<SEE2DData>();
            Assert.Equal(new[] { "Default", "Wires" }, back.layers.Select(l => l.name).ToArray());
            JsonPage page = back.pages.Single();
            // Entity kinds and their order survive the load, and the first entity still points at
            // Wires.
            Assert.Equal(data.pages[0].entities.Select(e => e.type), page.entities.Select(e => e.type));
            Assert.Equal("Wires", back.layers[page.entities[0].layer].name);
            Assert.IsType<JsonRectangle>(page.entities[1]);
            Assert.IsType<JsonDimension>(page.entities[3]);
            Assert.Equal("PN-100", back.components.Single().partnumber);
            Assert.IsType<JsonArrow>(back.blocks.Single().entities[2]);
        }

        [Fact]
        public void BrokenReferencesAreReportedAndThePackageIsStillWritten()
        {
            SEE2DData data = MakeDrawing();
            JsonPage page = data.pages[0];
            JsonEntity wire = page.entities[0];
            // Only two layers exist, so index 5 is out of range.
            wire.layer = 5;
            JsonBlockReference missingBlock = new JsonBlockReference(0, 0, "Missing");
            JsonSymbol unknownComponent = new JsonSymbol(0, 0, "Relay", "-K9");
            page.Add(missingBlock);
            page.Add(unknownComponent);
            data.blocks[0].Add(new JsonBlockReference(0, 0, "Nowhere"));
            data.AddComponent("-K2", "PN-404");

            string name = Path.Combine(dir, "broken");
            string result = data.SaveToFile(name);

            // There is one line per problem, each starting with a space and ending with a newline
            // except the last. Page entities come first by id, then references inside blocks by
            // block name, then components by name.
            Assert.Equal(" Invalid layer in Entity with Id: " + wire.id + "\n"
                + " Invalid block in Block Reference with Id: " + missingBlock.id + "\n"
                + " Invalid component in Symbol with Id: " + unknownComponent.id + "\n"
                + " Invalid block in Block Reference within Block: Coil\n"
                + " Invalid part number in Component(s) with name(s): -K2", result);
            // The problems are reported, yet the package file is still written.
            Assert.True(File.Exists(name + ".s2z"));
        }

        [Fact]
        public void SaveToFileReportsAnUnwritableTargetAsText()
        {
            // The parent folder does not exist, so the write fails. Only a non-empty text other
            // than SUCCESS is required.
            string result = MakeDrawing().SaveToFile(Path.Combine(dir, "no-such-folder", "x"));
            Assert.NotEqual("SUCCESS", result);
            Assert.False(string.IsNullOrEmpty(result));
        }

        [Fact]
        public void ArrowHeightAndHiddenGridSurviveTheXmlFile()
        {
            SEE2DData data = new SEE2DData();
            data.showGrid = false;
            data.AddBlock("Coil").Add(new JsonArrow(0, 5, 10, 3.5, ArrowDirection.Horizontal, ArrowHead.Single));
            string name = Path.Combine(dir, "arrow");
            Assert.Equal("SUCCESS", data.SaveToXMLFile(name));

            SEE2DData back = (name + ".xml").LoadFromXml<SEE2DData>();
            // The false grid flag and the non-integer arrow height 3.5 both come back from the
            // XML.
            Assert.False(back.showGrid);
            Assert.Equal(3.5, ((JsonArrow)back.blocks.Single().entities.Single()).h);
        }
    }
}
