/*
 * Hosts the SeeXCtrl drawing control in a shown WinForms form and checks what it loads into its
 * Eyeshot drawing. It loads symbols from a library built by TestData, pages from a project
 * database, and a page template from a file. It also handles mark regions, added in code or drawn
 * with simulated mouse input. Each test asks TestData for a folder and opens its own form, and
 * disposing the form in the using block also disposes the control. Mouse input reaches the paper
 * through Mouse, which calls the protected Control handlers by reflection. Application.DoEvents
 * lets queued messages and events run before the assertions.
 */
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using devDept.Eyeshot;
using devDept.Eyeshot.Entities;
using SolneVik;
using Xunit;
using Point = System.Drawing.Point;

namespace SeeXControl.Tests
{
    public class SeeXCtrlTests
    {
        /// <summary>
        /// A library with two symbols in the Motors family: M1, read from the m1.xml data file, and
        /// M2, made of a single line.
        /// </summary>
        private static string Library(string folder)
        {
            return TestData.SymbolDb(folder, "lib.ses",
                "Motors", "M1", File.ReadAllText(TestData.DataFile("m1.xml")),
                "Motors", "M2", "<Symbol><Entity Type='Line' X1='0' Y1='0' X2='10' Y2='0' /></Symbol>");
        }

        private static SeeXCtrl NewControl(out Form form)
        {
            // The form is shown and pumped once so the control exists and is docked to its size
            // before anything is loaded into it.
            form = new Form { Size = new Size(400, 400) };
            var ctrl = new SeeXCtrl { Dock = DockStyle.Fill };
            form.Controls.Add(ctrl);
            form.Show();
            Application.DoEvents();
            return ctrl;
        }

        [Fact]
        public void ShowSymbolFromHostLibraryConvertsItsEntities()
        {
            string folder = TestData.NewFolder();
            string lib = Library(folder);
            Form form;
            SeeXCtrl ctrl = NewControl(out form);
            using (form)
            {
                Assert.True(ctrl.ShowSymbol(lib, "Motors", "M1"));
                // The symbol is placed as one block reference, and its own entities live in the
                // referenced block.
                BlockReference symbolRef = Assert.IsType<BlockReference>(Assert.Single(ctrl.DrawingObject.Entities));
                Block block = ctrl.DrawingObject.Blocks[symbolRef.BlockName];
                Assert.Single(block.Entities.OfType<Circle>());
                Assert.Single(block.Entities.OfType<Line>());
                Assert.Equal(2, block.Entities.Count(SeeBaseUtility.IsEntityConnection));
                // Connections are recognised through SeeBaseUtility rather than by entity type,
                // and their indices run from 0 in order.
                Assert.Equal(new[] { 0, 1 }, block.Entities.Select(SeeBaseUtility.GetConnectionData).Where(c => c != null).Select(c => c.Index));

                // the label: height scaled by 0.7, bold style, bottom-centre alignment from TA_CENTER | TA_BOTTOM
                Text label = block.Entities.OfType<Text>().Single(t => t.TextString == "M");
                Assert.Equal(7, label.Height, 6);
                Assert.Equal(Text.alignmentType.BottomCenter, label.Alignment);
                Assert.Contains("Bold", label.StyleName);
                // The bold style the label uses must also be registered among the drawing's text
                // styles.
                Assert.True(ctrl.DrawingObject.TextStyles.Contains(label.StyleName));
                // a connection number is the text child of the connection block
                BlockReference conn = block.Entities.OfType<BlockReference>().First(SeeBaseUtility.IsEntityConnection);
                Assert.Equal("1", ctrl.DrawingObject.Blocks[conn.BlockName].Entities.OfType<Text>().Single().TextString);

                long id;
                int connections;
                // The id and the connection count describe the symbol shown last; the 2 agrees
                // with the two connections counted above.
                Assert.True(ctrl.GetActiveSymbolInfo(out id, out connections));
                Assert.Equal(11100, id);
                Assert.Equal(2, connections);
            }
        }

        [Fact]
        public void ShowSymbolRefusesMissingInputAndClearsOnUnknownSymbol()
        {
            string folder = TestData.NewFolder();
            string lib = Library(folder);
            Form form;
            SeeXCtrl ctrl = NewControl(out form);
            using (form)
            {
                // An empty family name and a library path that does not exist are both refused.
                Assert.False(ctrl.ShowSymbol(lib, "", "M1"));
                Assert.False(ctrl.ShowSymbol(lib + ".missing", "Motors", "M1"));
                // M2 is loaded first so that the clearing below has something to remove.
                Assert.True(ctrl.ShowSymbol(lib, "Motors", "M2"));
                Assert.Single(ctrl.DrawingObject.Entities);

                // an unknown name loads nothing: the display is cleared and no symbol is active
                Assert.False(ctrl.ShowSymbol(lib, "Motors", "Nothing"));
                Assert.Empty(ctrl.DrawingObject.Entities);
                long id;
                int connections;
                Assert.False(ctrl.GetActiveSymbolInfo(out id, out connections));
            }
        }

        [Fact]
        public void ShowPageByCounterAndByNumberFromProjectDatabase()
        {
            string folder = TestData.NewFolder();
            // The project holds two pages, labelled 1 and 2, in that order.
            string project = TestData.Project(folder, "plant.sep",
                "<Page Label='1'><Entity Type='Line' X1='0' Y1='0' X2='100' Y2='0' /></Page>",
                // a rectangle hatched horizontally: 40 x 20 gives a gap of 2
                "<Page Label='2'><Entity Type='HatchObject' BrushStyle='2' BrushHatch='0' Points='0,0 40,0 40,20 0,20' /></Page>");
            Form form;
            SeeXCtrl ctrl = NewControl(out form);
            using (form)
            {
                // With only a counter, the first page is shown with its single line.
                Assert.True(ctrl.ShowPage(project, 1));
                Assert.IsType<Line>(Assert.Single(ctrl.DrawingObject.Entities));

                // The longer overload selects the hatched second page, whose hatch becomes a block
                // of lines.
                Assert.True(ctrl.ShowPage(project, 1, "", 2, "a"));
                BlockReference hatchRef = Assert.IsType<BlockReference>(Assert.Single(ctrl.DrawingObject.Entities));
                List<Line> hatch = ctrl.DrawingObject.Blocks[hatchRef.BlockName].Entities.OfType<Line>().ToList();
                Assert.NotEmpty(hatch);
                // Every hatch line is horizontal, lies within the rectangle's height of 0 to 20,
                // and spans its full width of 40.
                Assert.All(hatch, l => { Assert.Equal(0, l.StartPoint.Y - l.EndPoint.Y, 6); Assert.InRange(l.StartPoint.Y, 0, 20); Assert.Equal(40, l.Length(), 6); });

                // a template: the transparent frame polygon becomes a closed polyline
                string template = TestData.DataFile("frame.tdw");
                Assert.True(ctrl.ShowPageTemplate(template));
                LinearPath frame = ctrl.DrawingObject.Entities.OfType<LinearPath>().Single();
                // Five vertices with the last equal to the first: the four frame corners closed
                // back to the start.
                Assert.Equal(5, frame.Vertices.Length);
                Assert.Equal(frame.Vertices[0], frame.Vertices[4]);
                Assert.Equal("Title", ctrl.DrawingObject.Entities.OfType<Text>().Single().TextString);

                // the page as an image: the paper is resized to render and put back
                Size size = ctrl.DrawingObject.Size;
                Assert.NotNull(ctrl.GetDrawingAsImage());
                // Rendering the image leaves the drawing at its earlier size.
                Assert.Equal(size, ctrl.DrawingObject.Size);

                // counter 0, drawing type 0 or another extension are refused
                Assert.False(ctrl.ShowPage(project, 0));
                Assert.False(ctrl.ShowPage(project, 0, "", 2, "a"));
                // Calling with no counter, and with counter 9 past the project's two pages, are
                // refused as well.
                Assert.False(ctrl.ShowPage(project));
                Assert.False(ctrl.ShowPage(project, 9));
            }
        }

        [Fact]
        public void MarkRegionsAreAddedRecolouredDeletedAndDrawnWithTheMouse()
        {
            Form form;
            SeeXCtrl ctrl = NewControl(out form);
            using (form)
            {
                var marked = new List<SeeRegionEventArgs>();
                // Collects every AfterMarkRegion event so the count and contents can be checked
                // later.
                ctrl.AfterMarkRegion += (s, e) => marked.Add(e);
                SeeXPaper paper = (SeeXPaper)ctrl.DrawingObject;

                ctrl.AddMarkRegion(10, 20, -5, 4, "r1", Color.Red);
                // This call adds no entity, so r1's quad is the only one on the paper.
                ctrl.AddMarkRegion(0, 0, 0, 4, "none", Color.Red);
                Quad quad = Assert.IsType<Quad>(Assert.Single(paper.Entities));
                // The region name is stored as the quad's EntityData.
                Assert.Equal("r1", quad.EntityData);
                Assert.Same(quad, paper.FindMarkRegion("r1"));
                ctrl.ChangeMarkRegionColor("r1", Color.Blue);
                Assert.Equal(Color.Blue, quad.Color);

                // drawing r1 again with the mouse replaces it and reports the region
                ctrl.StartMarkRegion("r1", Color.Green);
                // Starting to draw over an existing name hides its quad until the new one replaces
                // it.
                Assert.False(quad.Visible);
                Point a = new Point(100, 200), b = new Point(180, 120);
                // Each corner is a move, then a left press and release at the same point; a
                // (100,200) and b (180,120) span an 80 by 80 pixel box.
                Mouse(paper, "OnMouseMove", a, MouseButtons.None);
                Mouse(paper, "OnMouseDown", a, MouseButtons.Left);
                Mouse(paper, "OnMouseUp", a, MouseButtons.Left);
                Mouse(paper, "OnMouseMove", b, MouseButtons.None);
                Mouse(paper, "OnMouseDown", b, MouseButtons.Left);
                Mouse(paper, "OnMouseUp", b, MouseButtons.Left);
                Application.DoEvents();

                // Finishing the second corner ends the drawing tool.
                Assert.Null(paper.ActiveFunctionTool);
                SeeRegionEventArgs region = Assert.Single(marked);
                Quad drawn = Assert.IsType<Quad>(Assert.Single(paper.Entities));
                // A new quad replaces the hidden one, in the colour passed to StartMarkRegion.
                Assert.NotSame(quad, drawn);
                Assert.Equal(Color.Green, drawn.Color);
                Assert.True(region.Width > 0 && region.Height > 0);
                // The event's position and size equal the drawn quad's bounding box.
                Assert.Equal(drawn.BoxMin.X, region.X, 6);
                Assert.Equal(drawn.BoxMin.Y, region.Y, 6);
                Assert.Equal(drawn.BoxMax.X - drawn.BoxMin.X, region.Width, 6);

                // ended by the program: no event; cancelled with the right button: the event fires
                ctrl.StartMarkRegion("r2", Color.Green);
                ctrl.EndMarkRegion();
                ctrl.StartMarkRegion("r2", Color.Green);
                Mouse(paper, "OnMouseDown", a, MouseButtons.Right);
                Application.DoEvents();
                // Only the right-button cancel was reported, and its region has zero width.
                Assert.Equal(2, marked.Count);
                Assert.Equal(0, marked[1].Width);

                // Deleting r1 empties the paper, and with nothing on it GetDrawingAsImage returns
                // null.
                ctrl.DeleteMarkRegion("r1");
                Assert.Empty(paper.Entities);
                Assert.Null(paper.FindMarkRegion("r1"));
                Assert.Null(ctrl.GetDrawingAsImage());
            }
        }

        private static void Mouse(Control paper, string method, Point at, MouseButtons button)
        {
            // The mouse handlers are protected, so they are fetched as non-public instance methods
            // of Control; Invoke still dispatches to the paper's overrides.
            MethodInfo m = typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic);
            // The click count is 1 for a pressed button and 0 for a plain move, and the wheel
            // delta is 0.
            m.Invoke(paper, new object[] { new MouseEventArgs(button, button == MouseButtons.None ? 0 : 1, at.X, at.Y, 0) });
        }
    }
}
