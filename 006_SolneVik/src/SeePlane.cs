/*
 * Extends the geometry Plane with a name, a grid step, a 2D grid extent, a transparency value and
 * a display colour, and gives it binary persistence. Write stores origin and both axes followed by
 * the extra fields. The static Read rebuilds the plane from origin and axes, then restores the
 * rest in the same order. Clone reuses that pair through a memory stream, so any field left out of
 * Write is also lost by Clone. Equality adds the extra fields to the base comparison, and the grid
 * extent is turned into corner lists in plane coordinates or in 3D.
 */
using System;
using System.Collections.Generic;
using devDept.Geometry;
using System.IO;
using System.Drawing;

namespace SolneVik
{
    [Serializable]
    public class SeePlane : Plane
    {
        /// <summary>
        /// gridMin and gridMax bound the grid in the plane's own 2D coordinates. Both start at (0,
        /// 0), so a new plane's rectangle is degenerate. Constructors without transparency and
        /// colour keep 77 and RGB 192, 255, 192.
        /// </summary>
        double gridStep = 0;
        string name = "";
        Point2D gridMin = new Point2D(0, 0);
        Point2D gridMax = new Point2D(0, 0);
        int transparency = 77;       
        Color color = Color.FromArgb(192, 255, 192);

        public SeePlane(Point3D P, Vector3D N) : base(P, N)
        {
        }

        public SeePlane(Point3D P, Point3D Q, Point3D R) : base(P, Q, R)
        {
        }

        public SeePlane(Point3D P, Vector3D X, Vector3D Y) : base(P, X, Y)
        {
        }

        public SeePlane(Point3D P, Vector3D N, int _transparency, Color _color) : base(P, N)
        {
            transparency = _transparency;
            color = _color;
        }

        public SeePlane(Point3D P, Point3D Q, Point3D R, int _transparency, Color _color) : base(P, Q, R)
        {
            transparency = _transparency;
            color = _color;
        }

        public SeePlane(Point3D P, Vector3D X, Vector3D Y, int _transparency, Color _color) : base(P, X, Y)
        {
            transparency = _transparency;
            color = _color;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        
        public double GridStep
        {
            get { return gridStep; }
            set { gridStep = value; }
        }

        public Point2D GridMin
        {
            get { return gridMin; }
            set { gridMin = value; }
        }

        public Point2D GridMax
        {
            get { return gridMax; }
            set { gridMax = value; }
        }

        public int Transparency
        {
            get { return transparency; }
            set { transparency = value; }
        }

        /// <summary>
        /// Only the raw value is stored; SeeCoreUtility converts to and from a percentage on each
        /// access.
        /// </summary>
        public int TransparencyAsPercent
        {
            get { return PelvaVel.SeeCoreUtility.TransparencyToPercent(transparency); }
            set { transparency = PelvaVel.SeeCoreUtility.PercentToTransparency(value); }
        }
        
        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        /// <summary>
        /// Stores origin, X axis, Y axis, name, grid step, grid min and max, transparency, and
        /// colour as a 32-bit ARGB value. Name must not be null, because BinaryWriter.Write(string)
        /// throws on null.
        /// </summary>
        public void Write(BinaryWriter writer)
        {
            if (writer == null)
                return;

            SeeEntityWriter.WritePoint3D(writer, Origin);
            SeeEntityWriter.WriteVector3D(writer, AxisX);
            SeeEntityWriter.WriteVector3D(writer, AxisY);
            writer.Write(name);
            writer.Write(gridStep);
            SeeEntityWriter.WritePoint2D(writer, gridMin);
            SeeEntityWriter.WritePoint2D(writer, gridMax);
            writer.Write(transparency);
            writer.Write(color.ToArgb());
        }

        public static SeePlane Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;

            Point3D origin = SeeEntityWriter.ReadPoint3D(reader, dataVersion);
            Vector3D axisX = SeeEntityWriter.ReadVector3D(reader, dataVersion);
            Vector3D axisY = SeeEntityWriter.ReadVector3D(reader, dataVersion);
            
            SeePlane sPlane = new SeePlane(origin, axisX, axisY);
            sPlane.Name = reader.ReadString();
            sPlane.GridStep= reader.ReadDouble();
            sPlane.GridMin = SeeEntityWriter.ReadPoint2D(reader, dataVersion);
            sPlane.GridMax = SeeEntityWriter.ReadPoint2D(reader, dataVersion);
            sPlane.Transparency = reader.ReadInt32();
            // FromArgb(int) restores alpha too, so the colour returns as the same ARGB value,
            // which is what Equals compares.
            sPlane.Color = Color.FromArgb(reader.ReadInt32());
            return sPlane;
        }

        /// <summary>
        /// Copies by writing to a memory stream and reading back with a fixed data version of 51.
        /// </summary>
        public object Clone()
        {
            SeePlane ret = null;
            using (System.IO.MemoryStream memStream = new System.IO.MemoryStream())
            {
                using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(memStream))
                {
                    this.Write(writer);                                        
                    // Flush moves buffered bytes into the stream, and the seek rewinds it; without
                    // both, Read would start past the written data.
                    writer.Flush();
                    memStream.Seek(0, System.IO.SeekOrigin.Begin);

                    using (System.IO.BinaryReader reader = new System.IO.BinaryReader(memStream))
                    {
                        ret = SeePlane.Read(reader, 51);
                        reader.Close();
                    }
                    writer.Close();
                }
                memStream.Close();
            }
            return ret;
        }

        /// <summary>
        /// Corners are returned in the order min-min, max-min, max-max, min-max. For gridMin (0, 0)
        /// and gridMax (10, 5) that gives (0, 0), (10, 0), (10, 5), (0, 5).
        /// </summary>
        public List<Point2D> GetBound2DRectangle()
        {
            return new List<Point2D>()
            {
                new Point2D(gridMin.X, gridMin.Y),
                new Point2D(gridMax.X, gridMin.Y),
                new Point2D(gridMax.X, gridMax.Y),
                new Point2D(gridMin.X, gridMax.Y)
            };
        }

        /// <summary>
        /// Returns the same corners in the same order, mapped to 3D by PointAt and passed through
        /// NormalizePoint. A corner for which PointAt returns null is skipped, so the list can hold
        /// fewer than four points.
        /// </summary>
        public List<Point3D> GetBoundRectangle()
        {
            List<Point3D> ret = new List<Point3D>();
            Point2D rectPoint = new Point2D(gridMin.X, gridMin.Y);

            Point3D rectVertex = PointAt(rectPoint);
            if (rectVertex != null)
            {
                SeeBaseMathUtility.NormalizePoint(rectVertex);
                ret.Add(rectVertex);
            }
           
            rectPoint.X = gridMax.X;
            rectPoint.Y = gridMin.Y;
            rectVertex = PointAt(rectPoint);
            if (rectVertex != null)
            {
                SeeBaseMathUtility.NormalizePoint(rectVertex);
                ret.Add(rectVertex);
            }

            rectPoint.X = gridMax.X;
            rectPoint.Y = gridMax.Y;
            rectVertex = PointAt(rectPoint);
            if (rectVertex != null)
            {
                SeeBaseMathUtility.NormalizePoint(rectVertex);
                ret.Add(rectVertex);
            }

            rectPoint.X = gridMin.X;
            rectPoint.Y = gridMax.Y;
            rectVertex = PointAt(rectPoint);
            if (rectVertex != null)
            {
                SeeBaseMathUtility.NormalizePoint(rectVertex);
                ret.Add(rectVertex);
            }
            
            return ret;
        }

        /// <summary>
        /// If obj is a plain Plane, only the base result counts. Two SeePlanes must also match in
        /// name, grid step, grid extent, transparency and ARGB colour.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool b = base.Equals(obj);

            if (!b)
                return false;

            if (obj is SeePlane)
            {
                SeePlane sPlane = (SeePlane)obj;
                if (sPlane != null)
                {
                    if (this.Name != sPlane.Name)
                        b = false;
                    else if (this.GridStep != sPlane.GridStep)
                        b = false;
                    else if (this.GridMin != sPlane.GridMin)
                        b = false;
                    else if (this.GridMax != sPlane.GridMax)
                        b = false;
                    else if (this.Transparency != sPlane.Transparency)
                        b = false;
                    else if (this.Color.ToArgb() != sPlane.Color.ToArgb())
                        b = false;
                }
            }

            return b;
        }

        /// <summary>
        /// Hashing on the base plane stays consistent with Equals, because SeePlanes that are equal
        /// are also equal as planes.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
