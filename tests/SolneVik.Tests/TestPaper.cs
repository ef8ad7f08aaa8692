/*
 * Builds a shared test drawing with one coloured layer, one block definition, a line on that
 * layer, a circle, and two component references to the block. The second component names the first
 * as its parent. `Component` reads its attributes as alternating tag and value strings.
 */
using System.Drawing;
using devDept.Eyeshot;
using devDept.Eyeshot.Entities;
using devDept.Geometry;

namespace SolneVik.Tests
{
    /// <summary>Builds the drawings the tests share.</summary>
    internal static class TestPaper
    {
        /// <summary>A block "Box" (a 100 x 40 rectangle and a $ComponentType attribute definition).</summary>
        public static Block BoxBlock(string name = "Box")
        {
            var block = new Block(name, new Point3D(0, 0, 0));
            block.Entities.Add(new LinearPath(new Point3D(0, 0, 0), new Point3D(100, 0, 0), new Point3D(100, 40, 0), new Point3D(0, 40, 0), new Point3D(0, 0, 0)));
            block.Entities.Add(new Attribute(Plane.XY, new Point3D(0, 0, 0), "$ComponentType", "$Component", 2));
            return block;
        }

        /// <summary>A component reference of the block with the given id, parent and attributes.</summary>
        public static BlockReference Component(string blockName, long id, long parentId, Point3D at, params string[] tagValues)
        {
            // Rotation is 0, and `EntityData` carries the component's own id and its parent's id.
            var reference = new BlockReference(at, blockName, 0) { EntityData = new ComponentData(id, parentId) };
            // Tags and values are read in pairs, so a trailing unpaired tag is skipped: with three
            // strings, only the first two become an attribute.
            for (int i = 0; i + 1 < tagValues.Length; i += 2)
                reference.Attributes[tagValues[i]] = new AttributeReference(tagValues[i + 1]);
            return reference;
        }

        /// <summary>
        /// Returns a new paper on every call, so tests may change it freely.
        /// </summary>
        public static SeeBasePaper Paper()
        {
            var paper = new SeeBasePaper();
            paper.Layers.Add(new SeeLayer("Cables", Color.Red));
            paper.Blocks.Add(BoxBlock());
            paper.Entities.Add(new Line(new Point3D(0, 0, 0), new Point3D(10, 5, 0)) { LayerName = "Cables" });
            paper.Entities.Add(new Circle(Plane.XY, new Point3D(50, 50, 0), 7.5));
            // The first component, id 5, uses parent id 0.
            paper.Entities.Add(Component("Box", 5, 0, new Point3D(200, 0, 0), "$Function", "=A1", "$Product", "K3", "$NumberPrefix", "K"));
            // Id 6 has parent 5 and shares function "=A1" and prefix "K" with it; only the product
            // differs, K7 against K3.
            paper.Entities.Add(Component("Box", 6, 5, new Point3D(400, 0, 0), "$Function", "=A1", "$Product", "K7", "$NumberPrefix", "K"));
            return paper;
        }
    }
}
