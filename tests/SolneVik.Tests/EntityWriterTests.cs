/*
 * Checks that SeeEntityWriter's binary Write/Read pair and its Clone reproduce Eyeshot entities.
 * Kinds supplies one instance of each entity kind to a theory. The theory sets colour, colour
 * method and layer, writes the entity to a memory stream, reads it back, clones it, and compares
 * type, colour, layer and vertices for both copies. The facts cover several entities read in turn
 * from one stream, component and cable data carried in EntityData, a block reference's
 * transformation, kept triangle lists, and a type name that matches nothing.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using devDept.Eyeshot.Entities;
using devDept.Geometry;
using Xunit;

namespace SolneVik.Tests
{
    public class EntityWriterTests
    {
        /// <summary>
        /// These three weight-1 control points are shared by the Curve and by the first column of
        /// the Surface grid.
        /// </summary>
        private static readonly Point4D[] Cps = { new Point4D(0, 0, 0, 1), new Point4D(5, 10, 0, 1), new Point4D(10, 0, 0, 1) };
        /// <summary>
        /// Degree 2 with three control points needs 3 + 2 + 1 = 6 knots, clamped at both ends.
        /// </summary>
        private static readonly double[] Knots = { 0, 0, 0, 1, 1, 1 };

        /// <summary>
        /// Each yielded array is one theory case holding a single Entity argument.
        /// </summary>
        public static IEnumerable<object[]> Kinds()
        {
            var plane = Plane.XY;
            yield return new object[] { new Line(new Point3D(1, 2, 3), new Point3D(4, 5, 6)) };
            yield return new object[] { new Circle(plane, new Point3D(1, 1, 0), 4) };
            yield return new object[] { new Arc(plane, new Point3D(0, 0, 0), 5, 0, 1.5) };
            yield return new object[] { new Ellipse(plane, new Point3D(0, 0, 0), 6, 3) };
            yield return new object[] { new EllipticalArc(plane, new Point3D(0, 0, 0), 6, 3, 0, 2) };
            yield return new object[] { new LinearPath(new Point3D(0, 0, 0), new Point3D(3, 0, 0), new Point3D(3, 4, 0)) };
            yield return new object[] { new Curve(2, Knots, Cps) };
            yield return new object[] { new Text(plane, new Point3D(2, 3, 0), "=A1+K3", 2.5, Text.alignmentType.MiddleCenter, "Default") };
            yield return new object[] { new Attribute(plane, new Point3D(1, 1, 0), "$Product", "K3", 2) };
            yield return new object[] { new devDept.Eyeshot.Entities.Point(new Point3D(7, 8, 9)) };
            // NotWelded is set here, while the unset default is covered in
            // PlainTrianglesOfMeshesAndRegionsAreKept.
            yield return new object[] { new Mesh(new[] { new Point3D(0, 0, 0), new Point3D(1, 0, 0), new Point3D(0, 1, 0) }, new[] { new IndexTriangle(0, 1, 2) }) { MeshNature = Mesh.natureType.NotWelded } };
            yield return new object[] { new Quad(new Point3D(0, 0, 0), new Point3D(2, 0, 0), new Point3D(2, 2, 0), new Point3D(0, 2, 0)) };
            yield return new object[] { new Triangle(new Point3D(0, 0, 0), new Point3D(2, 0, 0), new Point3D(0, 2, 0)) };
            yield return new object[] { new Bar(new Point3D(0, 0, 0), new Point3D(0, 0, 10), 1, 8) };
            yield return new object[] { new Joint(new Point3D(1, 1, 1), 2, 3) };
            yield return new object[] { new LinearDim(plane, new Point3D(0, 0, 0), new Point3D(10, 0, 0), new Point3D(5, 3, 0), 2) };
            yield return new object[] { new Region(new LinearPath(new Point3D(0, 0, 0), new Point3D(4, 0, 0), new Point3D(4, 4, 0), new Point3D(0, 0, 0))) };
            // The surface is degree 2 along the first direction using Knots, and degree 1 along
            // the second with four knots over a 3 by 2 grid. The second column raises each point
            // by 5 in Z.
            yield return new object[] { new Surface(2, Knots, 1, new double[] { 0, 0, 1, 1 }, new Point4D[,] { { Cps[0], new Point4D(0, 0, 5, 1) }, { Cps[1], new Point4D(5, 10, 5, 1) }, { Cps[2], new Point4D(10, 0, 5, 1) } }) };
            yield return new object[] { new MultilineText(plane, new Point3D(0, 0, 0), "two\nlines", 20, 2, 1.5) };
            yield return new object[] { new AngularDim(plane, new Point3D(10, 0, 0), new Point3D(0, 10, 0), new Point3D(7, 7, 0), 2) };
            yield return new object[] { new RadialDim(new Circle(plane, 5), new Point3D(3, 4, 0), 2) };
            yield return new object[] { new DiametricDim(new Circle(plane, 5), new Point3D(3, 4, 0), 2) };
            yield return new object[] { new OrdinateDim(plane, new Point3D(4, 0, 0), new Point3D(4, 8, 0), true, 2) };
            yield return new object[] { new Leader(plane, new[] { new Point3D(0, 0, 0), new Point3D(5, 5, 0) }) };
            yield return new object[] { new PointCloud(new[] { new Point3D(0, 0, 0), new Point3D(1, 2, 3) }) };
            yield return new object[] { new ConicalBar(new Point3D(0, 0, 0), new Point3D(0, 0, 5), 2, 1, 8) };
            yield return new object[] { new CompositeCurve(new Line(new Point3D(0, 0, 0), new Point3D(5, 0, 0)), new Line(new Point3D(5, 0, 0), new Point3D(5, 5, 0))) };
            yield return new object[] { new PlanarSurface(1, new double[] { 0, 0, 1, 1 }, 1, new double[] { 0, 0, 1, 1 }, new Point4D[,] { { new Point4D(0, 0, 0, 1), new Point4D(0, 5, 0, 1) }, { new Point4D(5, 0, 0, 1), new Point4D(5, 5, 0, 1) } }, Plane.XY) };
            // This one portion has no edges, faces or cycles, only two vertices, so the vertex
            // comparison still has points to check.
            yield return new object[] { new Solid(true, null, new[] { new Solid.Portion(new Solid.EdgeData[0], new Solid.Face[0], new Solid.Cycle[0], new[] { new Point3D(0, 0, 0), new Point3D(1, 1, 1) }, 1) }) };
            yield return new object[] { new SeePicture(plane, 40, 20, new System.Drawing.Bitmap(2, 1)) };
            yield return new object[] { TestPaper.Component("Box", 3, 0, new Point3D(10, 20, 0), "$Product", "K3") };
        }

        [Theory]
        [MemberData(nameof(Kinds))]
        public void EachKindRoundTripsThroughTheEntityWriterAndClone(Entity entity)
        {
            // The values set here differ from the defaults, so a copy that dropped them would
            // fail. The ARGB value 255, 10, 20, 30 is not a named colour.
            entity.Color = System.Drawing.Color.FromArgb(255, 10, 20, 30);
            entity.ColorMethod = colorMethodType.byEntity;
            entity.LayerName = "Cables";

            var ms = new MemoryStream();
            SeeEntityWriter.Write(new BinaryWriter(ms), entity);
            ms.Position = 0;
            var back = SeeEntityWriter.Read(new BinaryReader(ms), 51);
            // Length equal to position shows that Read consumed exactly the bytes Write produced.
            Assert.Equal(ms.Length, ms.Position);

            var clone = (Entity)SeeEntityWriter.Clone(entity);
            // The read copy and the clone must pass the same checks.
            foreach (var copy in new[] { back, clone })
            {
                Assert.IsType(entity.GetType(), copy);
                Assert.Equal(entity.Color, copy.Color);
                Assert.Equal("Cables", copy.LayerName);
                Assert.Equal(entity.Vertices.Length, copy.Vertices.Length);
                // Vertices are compared by distance, to 9 decimal places, rather than by exact
                // equality.
                for (int i = 0; i < entity.Vertices.Length; i++)
                    Assert.Equal(entity.Vertices[i].DistanceTo(copy.Vertices[i]), 0, 9);
            }
            // Clone must return a new object, not the entity it was given.
            Assert.NotSame(entity, clone);
        }

        [Fact]
        public void OleFrameAndPlainPictureAreReadBackBeforeTheNextEntity()
        {
            // Three entities share one stream. Each Read must stop at the end of its own record,
            // or the next read would start in the middle of one.
            var ms = new MemoryStream();
            var writer = new BinaryWriter(ms);
            SeeEntityWriter.Write(writer, new devDept.Eyeshot.Translators.Ole2Frame(Plane.XY, 40, 20, new System.Drawing.Bitmap(2, 1)));
            SeeEntityWriter.Write(writer, new Picture(Plane.XY, 30, 10, new System.Drawing.Bitmap(2, 1)));
            SeeEntityWriter.Write(writer, new Line(new Point3D(1, 2, 3), new Point3D(4, 5, 6)));
            ms.Position = 0;
            var reader = new BinaryReader(ms);
            // Both the Ole2Frame and the plain Picture come back as SeePicture: the first keeps
            // width 40, the second height 10.
            Assert.Equal(40, ((SeePicture)SeeEntityWriter.Read(reader, 51)).Width);
            Assert.Equal(10, ((SeePicture)SeeEntityWriter.Read(reader, 51)).Height);
            // A correct end point on the Line shows the reader was still aligned after both
            // pictures.
            Assert.Equal(new Point3D(4, 5, 6), ((Line)SeeEntityWriter.Read(reader, 51)).EndPoint);
        }

        [Fact]
        public void ComponentDataTravelsWithTheEntity()
        {
            // The distinct values 42, 7 and "=B2" make a swapped or lost id or attribute visible
            // in the asserts below.
            var reference = TestPaper.Component("Box", 42, 7, new Point3D(1, 2, 3), "$Function", "=B2");
            var copy = (Entity)SeeEntityWriter.Clone(reference);
            var data = SeeBaseUtility.GetComponentData(copy);
            Assert.Equal(42, data.Id);
            Assert.Equal(7, data.ParentId);
            Assert.Equal("=B2", SeeBaseUtility.GetAttributeValue(copy, "$Function"));
        }

        [Fact]
        public void CableProductTravelsWithTheDrawingAndClone()
        {
            var paper = new SeeBasePaper();
            paper.Entities.Add(new Line(new Point3D(0, 0, 0), new Point3D(10, 0, 0)) { EntityData = new CableData("W1") { Product = "-W1" } });
            var ms = new MemoryStream();
            // This goes through the drawing's own Write and Read rather than calling
            // SeeEntityWriter directly.
            paper.Write(new BinaryWriter(ms));
            ms.Position = 0;
            var back = new SeeBasePaper();
            back.Read(new BinaryReader(ms));
            Assert.Equal("-W1", SeeBaseUtility.GetCableData(back.Entities[0]).Product);
            // The cable data's own Clone must also keep Product.
            Assert.Equal("-W1", ((CableData)SeeBaseUtility.GetCableData(paper.Entities[0]).Clone()).Product);
        }

        [Fact]
        public void PlacedBlockReferenceKeepsItsTransformation()
        {
            // The insertion point and a quarter-turn rotation make the matrix differ from
            // identity, so comparing the row vectors checks every entry against moved and rotated
            // values.
            var reference = new BlockReference(new Point3D(200, 50, 0), "Box", System.Math.PI / 2);
            var ms = new MemoryStream();
            SeeEntityWriter.Write(new BinaryWriter(ms), reference);
            ms.Position = 0;
            var back = (BlockReference)SeeEntityWriter.Read(new BinaryReader(ms), 51);
            var clone = (BlockReference)SeeEntityWriter.Clone(reference);
            Assert.Equal(reference.Transformation.MatrixAsVectorByRow, back.Transformation.MatrixAsVectorByRow);
            Assert.Equal(reference.Transformation.MatrixAsVectorByRow, clone.Transformation.MatrixAsVectorByRow);
        }

        [Fact]
        public void PlainTrianglesOfMeshesAndRegionsAreKept()
        {
            var mesh = new Mesh(new[] { new Point3D(0, 0, 0), new Point3D(1, 0, 0), new Point3D(0, 1, 0) }, new[] { new IndexTriangle(0, 1, 2) });
            // The region's triangles are given explicitly, so the clone has a known list to keep.
            var region = new Region(new LinearPath(new Point3D(0, 0, 0), new Point3D(4, 0, 0), new Point3D(0, 4, 0), new Point3D(0, 0, 0)))
                { Triangles = new[] { new IndexTriangle(0, 1, 2) } };
            // The mesh was built without setting MeshNature, so this is the Plain case that the
            // theory's NotWelded mesh leaves out.
            Assert.Equal(Mesh.natureType.Plain, mesh.MeshNature);
            var meshBack = (Mesh)SeeEntityWriter.Clone(mesh);
            var regionBack = (Region)SeeEntityWriter.Clone(region);
            // Single throws unless exactly one triangle survives, and V3 == 2 shows its indices
            // were kept.
            Assert.Equal(2, meshBack.Triangles.Single().V3);
            Assert.Equal(2, regionBack.Triangles.Single().V3);
        }

        [Fact]
        public void UnknownTypeNameReadsAsNothing()
        {
            var ms = new MemoryStream();
            // BinaryWriter writes the string with a length prefix. The stream holds only a type
            // name that matches no type, and Read must return null for it rather than throw.
            new BinaryWriter(ms).Write("devDept.Eyeshot.Entities.NoSuchKind");
            ms.Position = 0;
            Assert.Null(SeeEntityWriter.Read(new BinaryReader(ms), 51));
        }
    }
}
