/*
 * Drives the compare dialogs and the symbol preview as real forms. It reaches their private
 * controls and handlers through reflection and replays mouse input on the drawing surface. The
 * page test checks colouring of shared and differing entities, drawing of a stored remark, and
 * drawing a new remark region with two clicks. The symbol test changes colours through the
 * settings dialog and checks that they are saved and read back. The preview test checks the
 * connection marker and connection names. XDG_CONFIG_HOME points at a fresh folder, so saved
 * settings never come from an earlier run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using devDept.Eyeshot.Entities;
using SeeXControl;
using SeeXControl.Tests;
using Xunit;
using Point = System.Drawing.Point;

namespace SeeSymbolSelector.Tests
{
    public class CompareDialogsTests
    {
        /// <summary>
        /// Static field initialisers run before the static constructor, so the folder exists when
        /// the variable is set.
        /// </summary>
        private static readonly string Settings = TestData.NewFolder();

        static CompareDialogsTests()
        {
            // the dialogs keep their settings under the user's application data folder
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Settings);
        }

        /// <summary>
        /// Reads a private instance field by name. A wrong name gives a null field and a
        /// NullReferenceException.
        /// </summary>
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>
        /// Invokes a private instance method, used to fire a grid button handler without a real
        /// click.
        /// </summary>
        private static void Call(object owner, string name, params object[] args)
        {
            owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, args);
        }

        /// <summary>
        /// Calls the control's protected OnMouse* method, so its mouse handling runs as it would
        /// for real input, with a click count of 1 and a wheel delta of 0.
        /// </summary>
        private static void Mouse(Control paper, string method, Point at, MouseButtons button)
        {
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(paper, new object[] { new MouseEventArgs(button, 1, at.X, at.Y, 0) });
        }

        /// <summary>
        /// Flattens the drawing's top-level entities. A block reference is replaced by its block's
        /// entities, so symbol contents count like plain entities. Only one level is expanded.
        /// </summary>
        private static List<Entity> Leaves(SeeXCtrl ctrl)
        {
            var result = new List<Entity>();
            foreach (Entity e in ctrl.DrawingObject.Entities)
            {
                var reference = e as BlockReference;
                if (reference == null) result.Add(e);
                else result.AddRange(ctrl.DrawingObject.Blocks[reference.BlockName].Entities);
            }
            return result;
        }

        [Fact]
        public void ComparePagesDimsSharedEntitiesShowsRemarksAndMarksNewOnes()
        {
            string folder = TestData.NewFolder();
            // the lead is on both pages; the circle and the rectangle differ
            string p1 = TestData.Project(folder, "first.sep", "<Page><Entity Type='Line' X1='0' Y1='0' X2='100' Y2='0' /><Entity Type='Circle' X1='50' Y1='50' A='10' PenColor='255' /></Page>");
            string p2 = TestData.Project(folder, "second.sep", "<Page><Entity Type='Symbol' X1='0' Y1='0'><Entity Type='Line' X1='0' Y1='0' X2='100' Y2='0' /></Entity><Entity Type='PolylineObject' Points='10,10 20,10 20,20' /></Page>");
            // RegionIndex 1 ties this remark to page 1. Its region starts at (1, 2) and measures
            // 30 by 10.
            var old = new SeeRemarkInfo { Text = "lead checked", RegionIndex = 1, RegionX = 1, RegionY = 2, RegionWidth = 30, RegionHeight = 10, RegionColor = Color.Orange };
            var remarks = new List<SeeRemarkInfo> { old };

            // The dialog works on this same list, so the test reads new remarks from it.
            using (var dialog = new SeeComparePagesDialog { ProjectDbPath1 = p1, ProjectPageId1 = 1, ProjectDbPath2 = p2, ProjectPageId2 = 1, RemarksList = remarks })
            {
                dialog.Show();
                // DoEvents lets the load handlers run and the pages be drawn before their controls
                // are inspected.
                Application.DoEvents();
                SeeXCtrl page1 = Field<SeeXCtrl>(dialog, "seeXCtrl1");
                SeeXCtrl page2 = Field<SeeXCtrl>(dialog, "seeXCtrl2");
                // the remarks grid (and so its Remark column) stays inside the Remarks group
                Control remarksGrid = Field<Control>(dialog, "gridRemarks");
                Assert.True(remarksGrid.Right <= Field<Control>(dialog, "groupControlRemark").ClientSize.Width, remarksGrid.Bounds.ToString());

                Line line1 = Leaves(page1).OfType<Line>().Single();
                Line line2 = Leaves(page2).OfType<Line>().Single();
                // The line is on both pages, directly on page 1 and inside a symbol on page 2, and
                // is dimmed grey on both. Entities found on one page only keep their own colours:
                // the circle is red, and the polyline, drawn as a LinearPath, is black.
                Assert.Equal(Color.Gray, line1.Color);
                Assert.Equal(Color.Gray, line2.Color);
                Assert.Equal(Color.Red.ToArgb(), Leaves(page1).OfType<Circle>().Single().Color.ToArgb());
                Assert.Equal(Color.Black.ToArgb(), Leaves(page2).OfType<LinearPath>().Single().Color.ToArgb());

                // the stored remark is drawn on page 1
                Quad region = Assert.IsType<Quad>(((SeeXPaper)page1.DrawingObject).FindMarkRegion(old.Id));
                Assert.Equal(Color.Orange, region.Color);
                // BoxMax.X is 31: region X of 1 plus width 30, checked to 6 decimal places.
                Assert.Equal(31, region.BoxMax.X, 6);
                Assert.Equal("lead checked", dialog.FirstRemark);

                // a new remark gets its region drawn on page 2
                Field<DevExpress.XtraEditors.SimpleButton>(dialog, "btnAddRemark").PerformClick();
                Assert.Equal(2, remarks.Count);
                var grid = Field<DevExpress.XtraGrid.Views.Grid.GridView>(dialog, "gridViewRemarks");
                grid.FocusedRowHandle = 1;
                // The region button handler is invoked directly, with a null sender, for the
                // focused row 1, which holds the new remark.
                Call(dialog, "repositoryItemButtonRegion_ButtonClick", null, new DevExpress.XtraEditors.Controls.ButtonPressedEventArgs(null));
                Control paper2 = page2.DrawingObject;
                // Mouse points are in control coordinates with y pointing down, so they are placed
                // from the bottom edge. The corners (10, h-20) and (40, h-60) are 30 apart across
                // and 40 apart upward, which gives the 30 by 40 region asserted below.
                int h = paper2.Height;
                // Each corner is a move, then a press and release at the same point, as a real
                // click would send.
                Mouse(paper2, "OnMouseMove", new Point(10, h - 20), MouseButtons.None);
                Mouse(paper2, "OnMouseDown", new Point(10, h - 20), MouseButtons.Left);
                Mouse(paper2, "OnMouseUp", new Point(10, h - 20), MouseButtons.Left);
                Mouse(paper2, "OnMouseMove", new Point(40, h - 60), MouseButtons.None);
                Mouse(paper2, "OnMouseDown", new Point(40, h - 60), MouseButtons.Left);
                Mouse(paper2, "OnMouseUp", new Point(40, h - 60), MouseButtons.Left);
                Application.DoEvents();
                SeeRemarkInfo added = remarks[1];
                Assert.Equal(2, added.RegionIndex);
                Assert.Equal(30, added.RegionWidth, 6);
                Assert.Equal(40, added.RegionHeight, 6);
                Assert.NotNull(((SeeXPaper)paper2).FindMarkRegion(added.Id));
                // The new region exists on page 2 only, matching its RegionIndex of 2.
                Assert.Null(((SeeXPaper)page1.DrawingObject).FindMarkRegion(added.Id));

                // closing hands back the page images
                dialog.Close();
                // The images are read after Close but before the using block disposes the dialog.
                Assert.NotNull(dialog.FirstPageImage);
                Assert.NotNull(dialog.SecondPageImage);
            }
        }

        [Fact]
        public void CompareSymbolsUsesSettingsSavedFromTheSettingsDialog()
        {
            string folder = TestData.NewFolder();
            string lib1 = TestData.SymbolDb(folder, "one.ses", "F", "S", "<Symbol><Entity Type='Line' X1='0' Y1='0' X2='10' Y2='0' /><Entity Type='Circle' X1='5' Y1='5' A='2' /></Symbol>");
            string lib2 = TestData.SymbolDb(folder, "two.ses", "F", "S", "<Symbol><Entity Type='Line' X1='0' Y1='0' X2='10' Y2='0' /><Entity Type='Line' X1='0' Y1='0' X2='0' Y2='10' /></Symbol>");
            // A colour no default uses, so finding it proves the saved setting was applied.
            Color difference = Color.FromArgb(255, 1, 2, 3);

            using (var dialog = new SeeCompareSymbolsDialog { SymbolDbPath1 = lib1, SymbolFolder1 = "F", SymbolName1 = "S", SymbolDbPath2 = lib2, SymbolFolder2 = "F", SymbolName2 = "S" })
            {
                dialog.Show();
                Application.DoEvents();
                SeeXCtrl one = Field<SeeXCtrl>(dialog, "seeXCtrl1");
                SeeXCtrl two = Field<SeeXCtrl>(dialog, "seeXCtrl2");
                // Both symbols share the horizontal line, which is grey. The circle exists only on
                // symbol one and is black by default.
                Assert.Equal(Color.Gray, one.DrawingObject.Entities.OfType<Line>().Single().Color);
                Assert.Equal(Color.Black.ToArgb(), one.DrawingObject.Entities.OfType<Circle>().Single().Color.ToArgb());

                // the settings dialog turns the difference colour on; OK saves and reloads
                var timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    var settings = Application.OpenForms.OfType<SeeCompareSettingsDialog>().FirstOrDefault();
                    if (settings == null || !settings.Visible) return;
                    // Stopping first keeps a later tick from acting on the dialog again while it
                    // closes.
                    timer.Stop();
                    settings.UseDifferenceColor = true;
                    settings.DifferenceColor = difference;
                    Field<DevExpress.XtraEditors.SimpleButton>(settings, "okCtrl").PerformClick();
                };
                timer.Start();
                Field<DevExpress.XtraEditors.SimpleButton>(dialog, "settingsCtrl").PerformClick();
                timer.Dispose();

                Assert.Equal(difference, one.DrawingObject.Entities.OfType<Circle>().Single().Color);
                Assert.Equal(Color.Gray, one.DrawingObject.Entities.OfType<Line>().Single().Color);
                List<Line> lines2 = two.DrawingObject.Entities.OfType<Line>().ToList();
                // On symbol two the shared line stays grey. The vertical line, found only there,
                // takes the difference colour; the order follows the entity order.
                Assert.Equal(new[] { Color.Gray, difference }, lines2.Select(l => l.Color));
                // The settings file is written under the XDG_CONFIG_HOME folder, in a
                // SeeSymbolSelector subfolder.
                Assert.True(File.Exists(Path.Combine(Settings, "SeeSymbolSelector", "_SeeCompareSymbolsDialog.xmld")));
            }

            // a new dialog reads the saved colours back
            using (var dialog = new SeeCompareSymbolsDialog { SymbolDbPath1 = lib1, SymbolFolder1 = "F", SymbolName1 = "S", SymbolDbPath2 = lib2, SymbolFolder2 = "F", SymbolName2 = "S" })
            {
                dialog.Show();
                Application.DoEvents();
                // A fresh dialog shows the circle in the saved colour, so the settings were read
                // back from the file.
                Assert.Equal(difference, Field<SeeXCtrl>(dialog, "seeXCtrl1").DrawingObject.Entities.OfType<Circle>().Single().Color);
            }
        }

        [Fact]
        public void SymbolPreviewMarksTheSelectedConnectionAndNamesThem()
        {
            string data = TestData.NewFolder();
            TestData.SymbolDb(data, "motors.ses", "Motors", "M1", File.ReadAllText(TestData.DataFile("m1.xml")));
            using (var form = new Form())
            {
                // SymbolFullName joins the library file name without extension, the folder and the
                // symbol name with backslashes: motors.ses, Motors and M1 give
                // "motors\\Motors\\M1".
                var preview = new SeeSymbolPreview { Dock = DockStyle.Fill, SymbolPath = data, SymbolFullName = "motors\\Motors\\M1" };
                form.Controls.Add(preview);
                form.Show();
                preview.ShowSymbol();
                SeeXCtrl ctrl = Field<SeeXCtrl>(preview, "seeXCtrl1");
                var paper = ctrl.DrawingObject;
                // Connection names are taken as block texts under 2 units high, in block order; n
                // picks one by its index.
                Func<string, Text> connectionText = n => paper.Blocks.SelectMany(b => b.Entities).OfType<Text>().Where(t => t.Height < 2).ElementAt(int.Parse(n));
                // No names are set yet, so the first connection text is empty.
                Assert.Equal("", connectionText("0").TextString);

                // Selecting connection 1 draws one solid marker centred at (10, 5) within 3
                // decimal places. Selecting 5 leaves no marker at all.
                preview.SelectSymbolConnection(1);
                Solid marker = paper.Entities.OfType<Solid>().Single();
                Assert.Equal(10, (marker.BoxMin.X + marker.BoxMax.X) / 2, 3);
                Assert.Equal(5, (marker.BoxMin.Y + marker.BoxMax.Y) / 2, 3);
                preview.SelectSymbolConnection(5);
                Assert.Empty(paper.Entities.OfType<Solid>());

                // Names are applied in order, so the first connection gets U1 and the second keeps
                // an empty name.
                preview.UpdateSymbolConnections(new List<string> { "U1" });
                Assert.Equal("U1", connectionText("0").TextString);
                Assert.Equal("", connectionText("1").TextString);
            }
        }
    }
}
