/*
 * Tests for the drawing control showing 3D content. The first test builds a SQLite symbol library
 * from scripts, fills it through SeeSymbolDb, and shows one symbol twice with ClearContent
 * between. The second writes a page with SeeBasePaper, copies it as a template, and opens both by
 * file path. The third writes a template holding a rotated block reference and checks its bounds
 * once shown. Each test docks the control in a shown form first, then checks the entities left in
 * DrawingObject.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using devDept.Eyeshot.Entities;
using devDept.Geometry;
using Mono.Data.Sqlite;
using SolneVik;
using Xunit;

namespace SeeXControl.Tests
{
    public class Drawing3DTests
    {
        /// <summary>
        /// A symbol library made with SolneVik's own SeeSymbolDb (folder, symbol file) from
        /// stubs/OleDb/symboldb.sql, shown by the control: its entities go to the Default layer
        /// without group, moved by minus the reference point; shown again after ClearContent, at the same place.
        /// </summary>
        [Fact]
        public void ShowSymbolFrom3DLibraryMadeBySolneVik()
        {
            string folder = TestData.NewFolder();
            string db = Path.Combine(folder, "parts.ses3d");
            using (var connection = new SqliteConnection("Data Source=" + db))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    // the library layout of version 210 (SolneVik.sql after symboldb.sql)
                    command.CommandText = File.ReadAllText(TestData.DataFile("symboldb.sql")) + ";" + File.ReadAllText(TestData.DataFile("SolneVik.sql")) + ";INSERT INTO Info (Version, SymbolLibrary) VALUES (210, 1)";
                    command.ExecuteNonQuery();
                }
            }

            // The symbol's reference point is (5, 5, 0); shown entities are moved by minus this
            // point.
            var symbol = new SeeSymbol("Box", "a box", new Point3D(5, 5, 0), 0);
            // The line runs from (5, 5) to (25, 5) on layer Mechanics in group 3, and all three
            // are changed on showing.
            var line = new Line(5, 5, 25, 5) { LayerName = "Mechanics", GroupIndex = 3 };
            symbol.Entities.Add(line);
            var symbolDb = new SeeSymbolDb();
            long folderId, counter, relation;
            bool edit;
            string file;
            // Creates the folder "Boxes" under parent 0 and returns its id, which the symbol's row
            // then uses.
            Assert.True(symbolDb.CreateFolder(db, "Boxes", 0, false, out folderId));
            // The symbol is stored as the bytes from GetBytesData; the out values are not checked.
            Assert.True(symbolDb.CreateSymbol(db, "Box", "a box", folderId, symbol.GetBytesData(), SeeSymbolLinkType.Normal, false, out counter, out relation, out edit, out file));

            using (var form = new Form())
            {
                var ctrl = new SeeXCtrl { Dock = DockStyle.Fill };
                form.Controls.Add(ctrl);
                form.Show();
                Assert.True(ctrl.ShowSymbol(db, "Boxes", "Box"));
                Line shown = Assert.IsType<Line>(Assert.Single(ctrl.DrawingObject.Entities));
                Assert.Equal("Default", shown.LayerName);
                Assert.Equal(-1, shown.GroupIndex);
                // After the offset, start X is 5 − 5 = 0 and end X is 25 − 5 = 20.
                Assert.Equal(0, shown.StartPoint.X, 6);
                Assert.Equal(20, shown.EndPoint.X, 6);
                ctrl.ClearContent();
                // After ClearContent, showing again gives start X 0 again, so the offset is not
                // applied twice.
                Assert.True(ctrl.ShowSymbol(db, "Boxes", "Box"));
                shown = Assert.IsType<Line>(Assert.Single(ctrl.DrawingObject.Entities));
                Assert.Equal(0, shown.StartPoint.X, 6);
            }
        }

        /// <summary>
        /// A 3D page (.see3d) or template (.tdw3d) written by SolneVik's paper opens straight into
        /// the control's paper; a cached 3D page is shown again after another symbol.
        /// </summary>
        [Fact]
        public void ShowPageOpens3DDrawingFiles()
        {
            string folder = TestData.NewFolder();
            var drawing = new SeeBasePaper();
            drawing.Entities.Add(new Line(new Point3D(0, 0, 0), new Point3D(10, 5, 0)));
            string page = Path.Combine(folder, "cabinet.see3d");
            string template = Path.Combine(folder, "frame.tdw3d");
            using (var writer = new BinaryWriter(File.Create(page)))
                drawing.Write(writer);
            // The template is a byte copy of the page, so the two files differ only by extension.
            File.Copy(page, template);

            using (var form = new Form())
            {
                var ctrl = new SeeXCtrl { Dock = DockStyle.Fill };
                form.Controls.Add(ctrl);
                form.Show();
                Assert.True(ctrl.ShowPage(page));
                Assert.Equal(10, Assert.IsType<Line>(Assert.Single(ctrl.DrawingObject.Entities)).EndPoint.X, 6);
                Assert.True(ctrl.ShowPageTemplate(template));
                // Still one entity after the template opens, so the template's content replaces
                // the page's rather than adding to it.
                Assert.Single(ctrl.DrawingObject.Entities);

                ctrl.ClearContent();
                Assert.True(ctrl.ShowPage(page));
                Assert.IsType<Line>(Assert.Single(ctrl.DrawingObject.Entities));
                // A missing file makes ShowPage return false; no exception reaches the test.
                Assert.False(ctrl.ShowPage(Path.Combine(folder, "missing.see3d")));
            }
        }

        /// <summary>
        /// A .tdw3d template's block reference, placed at (160, 50) and turned 90°, keeps its placement
        /// when read, and its block is placed by its base point (0, -12).
        /// </summary>
        [Fact]
        public void TemplateShowsPlacedBlockReference()
        {
            var drawing = new SeeBasePaper();
            // The block's base point (0, −12) is subtracted from its points when it is placed.
            var block = new devDept.Eyeshot.Block("Box", new Point3D(0, -12, 0));
            // Points (0,0), (100,0) and (100,40), which become (0,12), (100,12) and (100,52)
            // relative to the base point.
            block.Entities.Add(new LinearPath(new Point3D(0, 0, 0), new Point3D(100, 0, 0), new Point3D(100, 40, 0)));
            drawing.Blocks.Add(block);
            // Turning 90° maps (x, y) to (−y, x): (−12,0), (−12,100), (−52,100); adding (160, 50)
            // gives (148,50), (148,150), (108,150).
            drawing.Entities.Add(new BlockReference(new Point3D(160, 50, 0), "Box", System.Math.PI / 2));
            string template = Path.Combine(TestData.NewFolder(), "placed.tdw3d");
            using (var writer = new BinaryWriter(File.Create(template)))
                drawing.Write(writer);

            using (var form = new Form())
            {
                var ctrl = new SeeXCtrl { Dock = DockStyle.Fill };
                form.Controls.Add(ctrl);
                form.Show();
                Assert.True(ctrl.ShowPageTemplate(template));
                var shown = Assert.IsType<BlockReference>(Assert.Single(ctrl.DrawingObject.Entities));
                // From those three points the box spans X 108 to 148 and Y 50 to 150.
                Assert.Equal(108, shown.BoxMin.X, 6);
                Assert.Equal(50, shown.BoxMin.Y, 6);
                Assert.Equal(148, shown.BoxMax.X, 6);
                Assert.Equal(150, shown.BoxMax.Y, 6);
            }
        }
    }
}
