/*
 * Tests that components keep their parent and child links and their next free numbers through a
 * binary save and reload, that a component is selected through equipment, and that attributes are
 * read and written only where their tag exists. The links are built on the source paper first, and
 * then checked on the copy that Reloaded reads back. Reloading into a PluginPaper makes the copy's
 * ComponentManager a PluginComponentManager, whose NextNumber exposes the prefix-number table that
 * is filled on read.
 */
using System.IO;
using System.Linq;
using devDept.Eyeshot.Entities;
using devDept.Geometry;
using PelvaVel;
using Xunit;

namespace SolneVik.Tests
{
    public class ComponentTests
    {
        /// <summary>A plug-in's paper: it extends the component manager, as the 3D plug-ins do.</summary>
        private class PluginPaper : SeeBasePaper
        {
            /// <summary>
            /// This override is what makes paper.ComponentManager a PluginComponentManager, so the
            /// cast in the first test depends on it.
            /// </summary>
            protected override ComponentBaseManager CreateComponentManager() => new PluginComponentManager(this);
        }

        private class PluginComponentManager : ComponentBaseManager
        {
            public PluginComponentManager(SeeBasePaper paper) : base(paper) { }
            public int NextNumber(string function, string location, string prefix)
            {
                int next;
                // Looks up dictPrefixNumber under the key that GetKeyForNumberPrefix builds from
                // function, location and prefix, and yields 0 when no entry exists.
                return dictPrefixNumber.TryGetValue(GetKeyForNumberPrefix(function, location, prefix), out next) ? next : 0;
            }
        }

        /// <summary>
        /// Writes the source into memory and rewinds the stream to 0 before reading, because
        /// otherwise the reader would start at the end of the written bytes.
        /// </summary>
        private static PluginPaper Reloaded(SeeBasePaper source)
        {
            var ms = new MemoryStream();
            source.Write(new BinaryWriter(ms));
            ms.Position = 0;
            var paper = new PluginPaper();
            paper.Read(new BinaryReader(ms));
            return paper;
        }

        [Fact]
        public void ReadComponentsKnowTheirParentsChildrenAndNextNumbers()
        {
            var source = TestPaper.Paper();
            var parent = source.Entities.OfType<BlockReference>().First();
            var child = source.Entities.OfType<BlockReference>().Last();
            // Clears the child's ParentId so that it starts unparented. The first add then
            // succeeds, adding the same pair again is refused, and the reverse link, which would
            // make a cycle, is refused too.
            SeeBaseUtility.GetComponentData(child).ParentId = 0;
            Assert.True(source.ComponentManager.ComponentAddChild(parent, child));
            Assert.False(source.ComponentManager.ComponentAddChild(parent, child));
            Assert.False(source.ComponentManager.ComponentAddChild(child, parent));

            var paper = Reloaded(source);
            var manager = (PluginComponentManager)paper.ComponentManager;
            Assert.Equal(5, SeeBaseUtility.GetComponentData(manager.FindComponentParent(6)).Id);
            Assert.Equal(6, SeeBaseUtility.GetComponentData(manager.GetAllChildren(manager.FindComponent(5)).Single()).Id);
            Assert.True(manager.ComponentHasChild(manager.FindComponent(5), 6));
            // K3 and K7 were read under function =A1 with prefix K: the next free number is 8.
            Assert.Equal(8, manager.NextNumber("=A1", "", "K"));
            // Seeding key "=A1-K" with 5, which is lower than the 8 found on read, is expected to
            // leave the next number at 8.
            manager.InitComponentNumbering(new System.Collections.Generic.Dictionary<string, int> { { "=A1-K", 5 } });
            Assert.Equal(8, manager.NextNumber("=A1", "", "K"));
            // The prefix's digits count only at the end of the product: "AK7" gives 7, while "K7A"
            // has letters after the digits and gives -1.
            Assert.Equal(7, manager.GetNumberFromProduct("AK7", "K"));
            Assert.Equal(-1, manager.GetNumberFromProduct("K7A", "K"));
        }

        [Fact]
        public void ComponentIsMarkedThroughItsEquipment()
        {
            var paper = Reloaded(TestPaper.Paper());
            // MarkComponent finds this equipment by ExternalId and uses its Id 6 to select
            // component 6. An unknown ExternalId returns false.
            var equipment = new SeeDbEquipment { ExternalId = "EQ-7" };
            equipment.Id = 6;
            paper.EquipmentList.Add(equipment);

            Assert.True(paper.ComponentManager.MarkComponent("EQ-7"));
            Assert.True(SeeBaseUtility.IsEntitySelected(paper.ComponentManager.FindComponent(6)));
            Assert.False(paper.ComponentManager.MarkComponent("EQ-unknown"));
        }

        [Fact]
        public void AttributesAreReadAndWrittenOnlyWhereTheTagExists()
        {
            var component = TestPaper.Component("Box", 1, 0, new Point3D(0, 0, 0), "$Product", "K3", "$Visible", "True");
            bool modified;
            SeeBaseUtility.SetAttributeValue(component, "$Product", "K4", out modified);
            Assert.True(modified);
            Assert.Equal("K4", SeeBaseUtility.GetAttributeValue(component, "$Product"));
            // Setting a tag the component lacks leaves modified false, and reading a missing tag
            // yields "".
            SeeBaseUtility.SetAttributeValue(component, "$Missing", "x", out modified);
            Assert.False(modified);
            Assert.Equal("", SeeBaseUtility.GetAttributeValue(component, "$Missing"));
            Assert.True(SeeBaseUtility.GetAttributeValueAsBool(component, "$Visible"));
            // Non-boolean text such as "K4" reads as false.
            Assert.False(SeeBaseUtility.GetAttributeValueAsBool(component, "$Product"));
        }
    }
}
