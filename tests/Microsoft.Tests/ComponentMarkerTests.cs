/*
 * Calls static helpers of Module1 directly. Component type codes round-trip through their names,
 * and line styles map to small line-type numbers. Label justifications turn with an angle, and
 * text anchor points shift by the text's size. Equipment sort indexes are renumbered per assembly
 * through a dictionary shared across calls. Unknown codes, names and styles fall back to defaults,
 * and items without an assembly or without a sort index are left unchanged.
 */
using System.Collections.Generic;
using System.Drawing;
using PelvaVel;
using SetComponentMarkerModel;
using Xunit;

namespace Microsoft.Tests
{
    public class ComponentMarkerTests
    {
        /// <summary>
        /// The helper takes a whole line, so a unit line from (0,0) to (1,1) carries the style
        /// under test.
        /// </summary>
        private static short LineType(SeeLineStyle style)
        {
            return Module1.GetLineTypeByLineStyle(new See2DLine(0, 0, 1, 1, 0.25f, Color.Black, style));
        }

        private static SeeDbEquipment Part(long id, string assemblyId, int sortIndex)
        {
            SeeDbEquipment eq = new SeeDbEquipment();
            eq.Id = id;
            eq.AssemblyId = assemblyId;
            eq.SortIndex = sortIndex;
            return eq;
        }

        [Fact]
        public void MarkerHelpersConvertTypesStylesJustificationsAndSortIndexes()
        {
            // Each code, converted to its name and then back, must give the same code.
            foreach (int type in new[] { 19000, 11100, 11510, 16000, 19100, 19101, 19102 })
                Assert.Equal(type, Module1.TransComponentTypeFromChinese(Module1.GetComponentNameByComponentType(type)));
            Assert.Equal("$Cable channel", Module1.GetComponentNameByComponentType(19102));
            Assert.Equal(19101, Module1.TransComponentTypeFromChinese("$RAIL"));

            Assert.Equal(0, LineType(SeeLineStyle.Solid));
            Assert.Equal(1, LineType(SeeLineStyle.MeduimDash));
            Assert.Equal(2, LineType(SeeLineStyle.TooShortDot));
            Assert.Equal(3, LineType(SeeLineStyle.LongDashDash));
            Assert.Equal(4, LineType(SeeLineStyle.ShortDashDotDot));

            Assert.Equal(SeeTextJustification.TopCenter, Module1.GetJustificationByAngle(SeeTextJustification.BottomCenter, 0));
            Assert.Equal(SeeTextJustification.MiddleLeft, Module1.GetJustificationByAngle(SeeTextJustification.BottomCenter, 90));
            Assert.Equal(SeeTextJustification.BottomRight, Module1.GetJustificationByAngle(SeeTextJustification.TopCenter, 45));
            Assert.Equal(SeeTextJustification.TopCenter, Module1.GetJustificationByAngle(SeeTextJustification.TopCenter, 180));

            // With BottomRight the point moves back by the whole width and height: 100 − 20 = 80
            // and 50 − 10 = 40.
            WPt moved = Module1.GetPositionBySize(new WPt { x = 100, y = 50 }, 20, 10, SeeTextJustification.BottomRight);
            Assert.Equal(80, moved.x);
            Assert.Equal(40, moved.y);
            // With MiddleLeft, y moves by half the height only: 50 − 10 / 2 = 45.
            Assert.Equal(45, Module1.GetPositionByHeight(new WPt { x = 0, y = 50 }, 10, SeeTextJustification.MiddleLeft).y);

            // The dictionary is shared across calls and carries the running count per assembly id.
            Dictionary<string, int> sortIndexes = new Dictionary<string, int>();
            SeeDbEquipment[] parts = { Part(1, "ASM", 7), Part(2, "OTHER", 3), Part(3, "ASM", 9), Part(4, "ASM", 2) };
            foreach (SeeDbEquipment eq in parts)
                Module1.HandleAssemblyAndSortForEquipments(new CCAD3DCabinetDoc(), eq, sortIndexes);
            // Indexes are renumbered per assembly in call order, and the old values are ignored.
            // The ASM parts with 7, 9 and 2 get 1, 2 and 3, while OTHER starts its own count at 1.
            Assert.Equal(new[] { 1, 1, 2, 3 }, new[] { parts[0].SortIndex, parts[1].SortIndex, parts[2].SortIndex, parts[3].SortIndex });
        }

        [Fact]
        public void UnknownTypesAndStylesFallBackToTheDefaults()
        {
            // The unknown code 12345 gets the $Component name. That name, an empty string and an
            // unmatched name all map back to 19000.
            Assert.Equal("$Component", Module1.GetComponentNameByComponentType(12345));
            Assert.Equal(19000, Module1.TransComponentTypeFromChinese("$Component"));
            Assert.Equal(19000, Module1.TransComponentTypeFromChinese(""));
            Assert.Equal(19000, Module1.TransComponentTypeFromChinese("$Busbar"));
            // The line type names of SolneVik have no host line type.
            Assert.Equal(0, LineType(SeeLineStyle.LongDash));
            Assert.Equal(0, LineType(SeeLineStyle.DashShortDashShortDash));
        }

        [Fact]
        public void OnlyBottomAndTopCentreLabelsAreTurned()
        {
            // Outside the turned cases the result is MiddleCenter. BottomLeft at 90 and
            // BottomCenter at −90 both give it.
            Assert.Equal(SeeTextJustification.MiddleCenter, Module1.GetJustificationByAngle(SeeTextJustification.BottomLeft, 90));
            Assert.Equal(SeeTextJustification.MiddleCenter, Module1.GetJustificationByAngle(SeeTextJustification.BottomCenter, -90));
            // Just below a full turn, TopCenter gives BottomCenter, whereas at 180 it stayed
            // TopCenter.
            Assert.Equal(SeeTextJustification.BottomCenter, Module1.GetJustificationByAngle(SeeTextJustification.TopCenter, 359.9995));
            Assert.Equal(SeeTextJustification.TopRight, Module1.GetJustificationByAngle(SeeTextJustification.BottomCenter, 300));
        }

        [Fact]
        public void ItemsWithoutAssemblyOrSortIndexKeepTheirIndex()
        {
            Dictionary<string, int> sortIndexes = new Dictionary<string, int>();
            // An assembly id of a single space counts as no assembly, and a sort index of 0 counts
            // as unsorted. Neither item is renumbered, and neither adds a dictionary entry.
            SeeDbEquipment loose = Part(1, " ", 5);
            SeeDbEquipment unsorted = Part(2, "ASM", 0);
            Module1.HandleAssemblyAndSortForEquipments(new CCAD3DCabinetDoc(), loose, sortIndexes);
            Module1.HandleAssemblyAndSortForEquipments(new CCAD3DCabinetDoc(), unsorted, sortIndexes);
            Assert.Equal(5, loose.SortIndex);
            Assert.Equal(0, unsorted.SortIndex);
            Assert.Empty(sortIndexes);
        }
    }
}
