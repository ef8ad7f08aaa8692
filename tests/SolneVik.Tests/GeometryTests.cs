/*
 * Tests the geometry helpers of SeeBaseMathUtility: segment intersection, point and polygon
 * containment, the outer hull, the centroid and the bounding box of block references. It also
 * covers drill-hole generation for a rail component and busbar drill-hole arrangements in XML and
 * binary form. Square builds the reference polygon for several of these checks. Distances are
 * compared with Assert.Equal's precision overload, which rounds both sides to 9 decimals.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using devDept.Eyeshot.Entities;
using devDept.Geometry;
using Xunit;

namespace SolneVik.Tests
{
    public class GeometryTests
    {
        /// <summary>
        /// The corners run counter-clockwise from the origin, so calling Reverse on the list gives
        /// the same square in clockwise order.
        /// </summary>
        private static List<Point2D> Square(double size) => new List<Point2D>
            { new Point2D(0, 0), new Point2D(size, 0), new Point2D(size, size), new Point2D(0, size) };

        [Fact]
        public void SegmentsIntersectOnlyWhereBothPass()
        {
            int at1, at2;
            Point3D hit;
            // The diagonals of a 10 by 10 square cross at (5,5). The lines at y 0 and y 5 are
            // parallel. The short segment from (0,0) to (1,1) would meet x+y=10 only at (5,5),
            // which lies past its end, so with the flag true it counts as no hit.
            Assert.True(SeeBaseMathUtility.GetIntersectionPoint(new Point3D(0, 0, 0), new Point3D(10, 10, 0), new Point3D(0, 10, 0), new Point3D(10, 0, 0), true, out at1, out at2, out hit));
            Assert.Equal(0, hit.DistanceTo(new Point3D(5, 5, 0)), 9);
            Assert.False(SeeBaseMathUtility.GetIntersectionPoint(new Point3D(0, 0, 0), new Point3D(10, 0, 0), new Point3D(0, 5, 0), new Point3D(10, 5, 0), true, out at1, out at2, out hit));
            Assert.False(SeeBaseMathUtility.GetIntersectionPoint(new Point3D(0, 0, 0), new Point3D(1, 1, 0), new Point3D(0, 10, 0), new Point3D(10, 0, 0), true, out at1, out at2, out hit));
        }

        [Fact]
        public void PointInPolygonHullCentroidAndBox()
        {
            Assert.True(SeeBaseMathUtility.PointInPolygon(new Point2D(5, 5), Square(10)));
            Assert.False(SeeBaseMathUtility.PointInPolygon(new Point2D(15, 5), Square(10)));

            var cloud = Square(10).Concat(new[] { new Point2D(5, 5), new Point2D(2, 7), new Point2D(5, 0) }).ToList();
            // The list is reduced in place. (5,5) and (2,7) lie inside the square and (5,0) lies
            // on its bottom edge, so only the 4 corners remain.
            SeeBaseMathUtility.CalculateOuterBoundPolygon(cloud);
            Assert.Equal(4, cloud.Count);

            var centroid = SeeBaseMathUtility.GetPolygonCentroid(Square(10));
            Assert.Equal(0, centroid.DistanceTo(new Point2D(5, 5)), 9);

            var paper = TestPaper.Paper();
            var component = paper.Entities.OfType<BlockReference>().First();
            Point3D min, max;
            // The expected corners come from the first component of TestPaper.Paper and its "Box"
            // block, which is looked up through paper.Blocks.
            SeeBaseMathUtility.GetMinMaxGraphicsBox(new List<Entity> { component }, paper.Blocks, true, true, out min, out max);
            Assert.Equal(new Point3D(200, 0, 0), min);
            Assert.Equal(new Point3D(300, 40, 0), max);
        }

        [Fact]
        public void CentroidOfClockwisePolygonIsNotNegated()
        {
            var square = Square(10);
            square.Reverse();
            // Reversing makes the square clockwise, which flips the sign of its signed area. The
            // centroid is expected to stay at (5,5) rather than move to (-5,-5).
            Assert.Equal(0, SeeBaseMathUtility.GetPolygonCentroid(square).DistanceTo(new Point2D(5, 5)), 9);
        }

        [Fact]
        public void TriangleContainsPointAndSmallerTriangle()
        {
            var triangle = new List<Point3D> { new Point3D(0, 0, 0), new Point3D(10, 0, 0), new Point3D(0, 10, 0) };
            var small = new List<Point3D> { new Point3D(1, 1, 0), new Point3D(3, 1, 0), new Point3D(1, 3, 0) };
            Assert.True(SeeBaseMathUtility.PointInsidePolygon(new Point3D(2, 2, 0), triangle));
            Assert.True(SeeBaseMathUtility.PolygonInsidePolygon(small, triangle));
        }

        [Fact]
        public void BoxOfEntitiesSkipsATextFirst()
        {
            var paper = TestPaper.Paper();
            var component = paper.Entities.OfType<BlockReference>().First();
            var text = new Text(Plane.XY, new Point3D(0, 0, 0), "K3", 2.5);
            Point3D min, max;
            // The text sits at the origin and comes first in the list. Because the expected box is
            // the same as for the component alone, the text does not pull min down to (0,0,0).
            SeeBaseMathUtility.GetMinMaxGraphicsBox(new List<Entity> { text, component }, paper.Blocks, true, true, out min, out max);
            Assert.Equal(new Point3D(200, 0, 0), min);
            Assert.Equal(new Point3D(300, 40, 0), max);
        }

        [Fact]
        public void RailComponentGetsItsDrillHoles()
        {
            var paper = TestPaper.Paper();
            var weights = new SeeLineWeightList();
            weights.FillDefaultValues();
            // The paper is given the default machining line-weight list before holes are
            // generated.
            paper.SeeSettings.SetProperty(SeeSettingsIniEnum.MachiningLineWeightIndex, weights);
            // The hole pattern comes from the attributes: start positions "10;20", a spacing of
            // 25, 3 repeats and a diameter of 5. Each circle's expected radius is therefore 5 / 2
            // = 2.5.
            var rail = TestPaper.Component("Box", 9, 0, new Point3D(0, 0, 0),
                "$DrillStartPosition", "10;20", "$DrillPatternDistance", "25", "$DrillRepeatTimes", "3", "$DrillDiameter", "5");
            paper.Entities.Add(rail);

            var holes = new List<Entity>();
            new DrillHolesManager(paper).GenerateDrillHolesRail(rail, holes);
            var circles = holes.OfType<Circle>().ToList();
            Assert.NotEmpty(circles);
            Assert.All(circles, c => Assert.Equal(2.5, c.Radius, 9));
        }

        [Fact]
        public void BusbarArrangementsSurviveXmlAndBinary()
        {
            var list = new SeeCopperBusbarDrillHoleArrangementList();
            list.InitializeWithDefaultArrangements();

            var xml = new StringWriter();
            using (var w = XmlWriter.Create(xml)) list.WriteAsXML(w);
            var reader = new XmlTextReader(new StringReader(xml.ToString()));
            // MoveToContent puts the reader on the root element before ReadFromXML starts.
            reader.MoveToContent();
            var fromXml = SeeCopperBusbarDrillHoleArrangementList.ReadFromXML(reader);
            Assert.Equal(list.List.Count, fromXml.List.Count);
            Assert.Equal(9, fromXml.FindArrangementFromConnectionAreaDimensions(20, 20).HoleDiameter);

            var ms = new MemoryStream();
            list.Write(new BinaryWriter(ms));
            ms.Position = 0;
            // The static Read returns the base property type, so the cast is needed to reach the
            // list's lookup methods.
            var fromBinary = (SeeCopperBusbarDrillHoleArrangementList)SeeCustomProperty.Read(new BinaryReader(ms), 51);
            Assert.Equal(2, fromBinary.FindArrangementFromConnectionAreaDimensions(55, 25).ShapeColumnCount);
        }
    }
}
