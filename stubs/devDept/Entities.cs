// Stand-in for devDept.Eyeshot.Entities (Eyeshot's entities): each entity holds its data,
// transforms it and computes its box; drawing, tessellation and curve kernel work are plain.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using devDept.Geometry;
using devDept.Graphics;
using devDept.Eyeshot;

namespace devDept.Eyeshot.Entities
{
    public enum colorMethodType { byLayer, byEntity, byParent, byBlock }
    public enum regenType { None, RegenAndCompile, CompileOnly, RegenAndCalculateBoxMinMax }
    public enum arrowheadType { None, ClosedFilled, Closed, Open, Dot, Oblique, ArchitecturalTick, Box, BoxFilled, DotSmall, DotBlank, Integral, Origin, OpenNinety, Open30, Datum, DatumFilled, ClosedBlank, Dimension }
    public enum elementPositionType { Inside, Outside, Above, Below, Center }
    public enum linearDimensionUnitsType { Scientific, Decimal, Engineering, Architectural, Fractional }
    public enum toleranceType { None, Symmetrical, Deviation, Limits, Basic }
    public enum torusType { FullTorus, HornTorus, SpindleTorus }
    public enum sweepMethodType { FrenetSerret, RotationMinimizingFrames, Parallel }
    public enum textureMappingType { Plate, Cylindrical, Spherical, Cubic }

    public interface IEntity
    {
        Color Color { get; set; }
        colorMethodType ColorMethod { get; set; }
        string LayerName { get; set; }
        bool Visible { get; set; }
        bool Selectable { get; set; }
        bool Selected { get; set; }
        object EntityData { get; set; }
        Point3D BoxMin { get; }
        Point3D BoxMax { get; }
        void TransformBy(Transformation transform);
        object Clone();
    }

    public interface IFace { }
    public interface IText { string TextString { get; set; } double Height { get; set; } }

    public interface ICurve
    {
        Point3D StartPoint { get; }
        Point3D EndPoint { get; }
        Interval Domain { get; set; }
        double Length();
        bool IsClosed { get; }
        Point3D PointAt(double t);
        Curve GetNurbsForm();
        object Clone();
        void Reverse();
        void TransformBy(Transformation t);
        Point3D[] GetPointsByLength(double length);
        Point3D[] GetPointsByLengthPerSegment(double length);
        Vector3D StartTangent { get; }
        Vector3D EndTangent { get; }
        bool ClosestPointTo(Point3D point, out double t);
        bool SubCurve(double t0, double t1, out ICurve subCurve);
        bool SplitBy(Point3D point, out ICurve lowerCurve, out ICurve upperCurve);
        bool Trim(double t, bool trimEnd);
        Point3D[] Vertices { get; }
        Vector3D TangentAt(double t);
        bool IsInPlane(Plane plane, double tolerance);
        ICurve Offset(double amount, Vector3D planeNormal);
    }

    /// <summary>Base of every entity: common attributes, transform and box.</summary>
    [Serializable]
    public abstract class Entity : IEntity, ICloneable, IDisposable
    {
        protected Point3D boxMin, boxMax;
        private Point3D[] vertices = new Point3D[0];

        protected Entity() { }
        protected Entity(Entity another) { CopyFrom(another); }

        public Color Color { get; set; } = Color.Black;
        public colorMethodType ColorMethod { get; set; } = colorMethodType.byLayer;
        public string LayerName { get; set; } = "Default";
        public float LineWeight { get; set; } = 1;
        public colorMethodType LineWeightMethod { get; set; } = colorMethodType.byLayer;
        public string LineTypeName { get; set; }
        public colorMethodType LineTypeMethod { get; set; } = colorMethodType.byLayer;
        public float LineTypeScale { get; set; } = 1;
        public string MaterialName { get; set; }
        public bool Visible { get; set; } = true;
        public bool Selectable { get; set; } = true;
        public bool Selected { get; set; }
        public int GroupIndex { get; set; } = -1;
        public object EntityData { get; set; }
        public object XData { get; set; }
        public regenType RegenMode { get; set; } = regenType.RegenAndCompile;
        public bool Transparent { get; set; }

        public virtual Point3D[] Vertices { get { return vertices; } set { vertices = value ?? new Point3D[0]; } }
        public virtual Point3D BoxMin { get { if (boxMin == null) ComputeBox(); return boxMin; } }
        public virtual Point3D BoxMax { get { if (boxMax == null) ComputeBox(); return boxMax; } }
        public Size3D BoxSize => BoxMin == null ? new Size3D() : new Size3D(BoxMin, BoxMax);
        public virtual bool IsValid() => true;

        /// <summary>Points the box is computed from.</summary>
        protected virtual IEnumerable<Point3D> BoxPoints() => Vertices;

        protected void ComputeBox()
        {
            var pts = BoxPoints()?.Where(p => p != null).ToList();
            if (pts == null || pts.Count == 0) { boxMin = boxMax = null; return; }
            Utility.BoundingBox(pts, out var mn, out var mx);
            boxMin = mn; boxMax = mx;
        }

        public virtual void Regen(double chordalErr) { ComputeBox(); }
        public virtual void Regen(RegenParams data) { ComputeBox(); }
        /// <summary>
        /// This does nothing here, while Eyeshot builds the entity's graphics data for the viewport
        /// at this step.
        /// </summary>
        public virtual void Compile(CompileParams data) { }
        public virtual void UpdateBoundingBox(TraversalParams data) { ComputeBox(); }
        public virtual void Dispose() { }
        /// <summary>
        /// The drawing and rendering hooks have empty bodies in this stub, so nothing is drawn;
        /// Eyeshot issues the graphics calls for the entity in these methods.
        /// </summary>
        protected virtual void Draw(DrawParams data) { }
        protected virtual void DrawSelected(DrawParams data) { Draw(data); }
        protected virtual void DrawFlat(DrawParams data) { }
        protected virtual void DrawFlatSelected(DrawParams data) { DrawFlat(data); }
        protected virtual void DrawWireframe(DrawParams data) { }
        protected virtual void SetShader(DrawParams data) { }
        protected virtual void Render(RenderParams data) { }

        /// <summary>Transforms the entity's own points; derived kinds move their other data too.</summary>
        public virtual void TransformBy(Transformation transform)
        {
            if (vertices != null) for (int i = 0; i < vertices.Length; i++) if (vertices[i] != null) vertices[i] = transform * vertices[i];
            ComputeBox();
        }
        public virtual void Translate(double dx, double dy, double dz = 0) { TransformBy(new Translation(dx, dy, dz)); }
        public void Translate(Vector3D v) { Translate(v.X, v.Y, v.Z); }
        public virtual void Rotate(double angleInRadians, Vector3D axis) { TransformBy(new Rotation(angleInRadians, axis)); }
        public virtual void Rotate(double angleInRadians, Vector3D axis, Point3D center) { TransformBy(new Rotation(angleInRadians, axis, center)); }
        public virtual void Scale(double factor) { TransformBy(new Scaling(factor)); }
        public virtual void Scale(double sx, double sy, double sz) { TransformBy(new Scaling(sx, sy, sz)); }
        public virtual void Scale(Point3D fixedPoint, double factor) { TransformBy(new Scaling(fixedPoint, factor)); }
        public virtual void Scale(Point3D fixedPoint, double sx, double sy, double sz) { TransformBy(new Scaling(fixedPoint, sx, sy, sz)); }

        public void CopyAttributes(Entity another) { CopyFrom(another); }
        public virtual void Rotate(double angleInRadians, Point3D axisStart, Point3D axisEnd) { TransformBy(new Rotation(angleInRadians, new Vector3D(axisStart, axisEnd), axisStart)); }
        public virtual void CopyFrom(Entity another)
        {
            Color = another.Color; ColorMethod = another.ColorMethod; LayerName = another.LayerName;
            LineWeight = another.LineWeight; LineWeightMethod = another.LineWeightMethod; LineTypeName = another.LineTypeName;
            LineTypeMethod = another.LineTypeMethod; LineTypeScale = another.LineTypeScale; MaterialName = another.MaterialName;
            Visible = another.Visible; Selectable = another.Selectable; GroupIndex = another.GroupIndex; EntityData = another.EntityData; XData = another.XData;
        }

        /// <summary>A copy whose geometric data is copied too.</summary>
        public virtual object Clone()
        {
            var c = (Entity)MemberwiseClone();
            DeepCopy.Fields(c, typeof(Entity));
            return c;
        }

        public virtual void Reverse() { Array.Reverse(vertices); }
        public override string ToString() => GetType().Name;
    }

    internal static class DeepCopy
    {
        /// <summary>Replaces points, planes, intervals and entity lists held in the fields of o by copies.</summary>
        public static void Fields(object o, Type stopAt)
        {
            for (var t = o.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    var v = f.GetValue(o);
                    if (v == null) continue;
                    if (v is Point2D || v is Plane || v is Interval || v is Transformation || v is Segment3D || v is IndexTriangle)
                        f.SetValue(o, ((ICloneable)v).Clone());
                    else if (v is Point2D[] pa)
                        f.SetValue(o, pa.Select(p => p == null ? null : (Point2D)p.Clone()).ToArray().CastArray(pa.GetType().GetElementType()));
                    else if (v is Entity[] ea)
                        f.SetValue(o, ea.Select(e => e == null ? null : (Entity)e.Clone()).ToArray().CastArray(ea.GetType().GetElementType()));
                    else if (v is ICurve[] ca)
                        f.SetValue(o, ca.Select(e => e == null ? null : e.Clone()).ToArray().CastArray(ca.GetType().GetElementType()));
                    else if (v is IndexTriangle[] ta)
                        f.SetValue(o, ta.Select(e => e == null ? null : e.Clone()).ToArray().CastArray(ta.GetType().GetElementType()));
                    else if (v is Entity ent && f.FieldType != typeof(object))
                        f.SetValue(o, ent.Clone());
                    else if (v is System.Collections.IList list && v.GetType().IsGenericType && !(v is Array))
                    {
                        var el = v.GetType().GetGenericArguments()[0];
                        if (typeof(Entity).IsAssignableFrom(el) || typeof(ICurve).IsAssignableFrom(el) || typeof(Point2D).IsAssignableFrom(el))
                        {
                            var copy = (System.Collections.IList)Activator.CreateInstance(v.GetType());
                            foreach (var item in list) copy.Add(item is ICloneable c ? c.Clone() : item);
                            f.SetValue(o, copy);
                        }
                    }
                }
                if (t == stopAt) { /* base fields copied as well */ }
            }
        }
        private static Array CastArray(this object[] items, Type elementType)
        {
            var a = Array.CreateInstance(elementType, items.Length);
            Array.Copy(items, a, items.Length);
            return a;
        }
    }

    // ---------------------------------------------------------------- curves
    [Serializable]
    public abstract class CurveBase : Entity, ICurve
    {
        protected CurveBase() { }
        protected CurveBase(Entity another) : base(another) { }
        public virtual Point3D StartPoint => PointAt(Domain.t0);
        public virtual Point3D EndPoint => PointAt(Domain.t1);
        public virtual Interval Domain { get; set; } = new Interval(0, 1);
        /// <summary>
        /// This stub sums 64 chords over the domain, so the length of a curved entity comes out
        /// slightly short; Eyeshot measures along the curve itself.
        /// </summary>
        public virtual double Length()
        {
            double l = 0; var pts = Sample(64);
            for (int i = 1; i < pts.Length; i++) l += pts[i - 1].DistanceTo(pts[i]);
            return l;
        }
        public virtual bool IsClosed => StartPoint != null && EndPoint != null && StartPoint.DistanceTo(EndPoint) < 1e-9;
        public abstract Point3D PointAt(double t);
        /// <summary>A degree-1 curve through sampled points (an exact NURBS form is kernel work).</summary>
        public virtual Curve GetNurbsForm() { var p = this is Line || this is LinearPath ? Vertices : Sample(64); return new Curve(1, p); }
        public virtual Vector3D TangentAt(double t)
        {
            double h = (Domain.t1 - Domain.t0) * 1e-6;
            var a = PointAt(Math.Max(Domain.Min, t - h)); var b = PointAt(Math.Min(Domain.Max, t + h));
            var v = new Vector3D(a, b); v.Normalize(); return v;
        }
        public Vector3D StartTangent => TangentAt(Domain.t0);
        public Vector3D EndTangent => TangentAt(Domain.t1);
        public virtual Point3D MidPoint => PointAt(Domain.Mid);
        protected virtual Point3D[] Sample(int n)
        {
            var r = new Point3D[n + 1];
            for (int i = 0; i <= n; i++) r[i] = PointAt(Domain.t0 + (Domain.t1 - Domain.t0) * i / n);
            return r;
        }
        protected override IEnumerable<Point3D> BoxPoints() => Sample(64);
        public virtual Point3D[] GetPointsByLength(double length)
        {
            double l = Length(); int n = length > 0 ? Math.Max(1, (int)Math.Ceiling(l / length)) : 1;
            return Sample(Math.Min(n, 100000));
        }
        public virtual Point3D[] GetPointsByLengthPerSegment(double length) => GetPointsByLength(length);
        /// <summary>
        /// This stub tests 257 evenly spaced parameters and returns the nearest one, so t lies on
        /// that grid and the result is always true; Eyeshot finds the closest point on the curve
        /// itself.
        /// </summary>
        public virtual bool ClosestPointTo(Point3D point, out double t)
        {
            int n = 256; t = Domain.t0; double best = double.MaxValue;
            for (int i = 0; i <= n; i++)
            {
                double ti = Domain.t0 + (Domain.t1 - Domain.t0) * i / n; double d = PointAt(ti).DistanceTo(point);
                if (d < best) { best = d; t = ti; }
            }
            return true;
        }
        /// <summary>
        /// This stub never splits or trims: SubCurve and SplitBy return false with null outputs,
        /// and Trim returns false. Eyeshot performs these operations on its curves.
        /// </summary>
        public virtual bool SubCurve(double t0, double t1, out ICurve subCurve) { subCurve = null; return false; }
        public virtual bool SplitBy(Point3D point, out ICurve lowerCurve, out ICurve upperCurve) { lowerCurve = upperCurve = null; return false; }
        public virtual bool Trim(double t, bool trimEnd) => false;
        public virtual bool IsInPlane(Plane plane, double tolerance) => Sample(32).All(p => Math.Abs(plane.DistanceTo(p)) <= tolerance);
        /// <summary>
        /// This stub gives null for any offset and an empty array for any intersection, while
        /// Eyeshot computes both.
        /// </summary>
        public virtual ICurve Offset(double amount, Vector3D planeNormal) => null;
        public virtual Point3D[] GetIntersection(ICurve other) => new Point3D[0];
        public Point3D[] Tessellate() => Sample(64);
    }

    [Serializable]
    public class Line : CurveBase
    {
        public Line(Point3D start, Point3D end) { Vertices = new[] { start, end }; }
        public Line(double x1, double y1, double x2, double y2) : this(new Point3D(x1, y1, 0), new Point3D(x2, y2, 0)) { }
        public Line(double x1, double y1, double z1, double x2, double y2, double z2) : this(new Point3D(x1, y1, z1), new Point3D(x2, y2, z2)) { }
        public Line(Plane plane, Point2D start, Point2D end) : this(plane.PointAt(start), plane.PointAt(end)) { }
        public Line(Segment3D s) : this(s.P0, s.P1) { }
        public Line(Line another) : base(another) { Vertices = new[] { (Point3D)another.StartPoint.Clone(), (Point3D)another.EndPoint.Clone() }; }
        public new Point3D StartPoint { get { return Vertices[0]; } set { Vertices[0] = value; ComputeBox(); } }
        public new Point3D EndPoint { get { return Vertices[1]; } set { Vertices[1] = value; ComputeBox(); } }
        public override Point3D PointAt(double t)
        {
            double u = (t - Domain.t0) / (Domain.t1 - Domain.t0);
            return new Segment3D(Vertices[0], Vertices[1]).PointAt(u);
        }
        public override double Length() => Vertices[0].DistanceTo(Vertices[1]);
        public override Point3D MidPoint => Point3D.MidPoint(Vertices[0], Vertices[1]);
        public Vector3D Direction { get { var v = new Vector3D(Vertices[0], Vertices[1]); v.Normalize(); return v; } }
        protected override IEnumerable<Point3D> BoxPoints() => Vertices;
        public override void Reverse() { Vertices = new[] { Vertices[1], Vertices[0] }; }
    }

    [Serializable]
    public class Circle : CurveBase
    {
        protected Plane plane; protected Point3D center; protected double radius;
        public Circle(Plane plane, Point3D center, double radius) { this.plane = plane; this.center = center; this.radius = radius; Domain = new Interval(0, 2 * Math.PI); }
        public Circle(Plane plane, Point2D center, double radius) : this(plane, plane.PointAt(center), radius) { }
        public Circle(Plane plane, double radius) : this(plane, plane.Origin, radius) { }
        public Circle(Point3D center, double radius) : this(new Plane(center, Vector3D.AxisZ), center, radius) { }
        public Circle(double x, double y, double z, double radius) : this(new Point3D(x, y, z), radius) { }
        public Circle(Plane plane, Point3D p1, Point3D p2, Point3D p3)
        {
            // circumcircle of three points in the plane
            var a = plane.Project(p1); var b = plane.Project(p2); var c = plane.Project(p3);
            double d = 2 * (a.X * (b.Y - c.Y) + b.X * (c.Y - a.Y) + c.X * (a.Y - b.Y));
            double ux = ((a.X * a.X + a.Y * a.Y) * (b.Y - c.Y) + (b.X * b.X + b.Y * b.Y) * (c.Y - a.Y) + (c.X * c.X + c.Y * c.Y) * (a.Y - b.Y)) / d;
            double uy = ((a.X * a.X + a.Y * a.Y) * (c.X - b.X) + (b.X * b.X + b.Y * b.Y) * (a.X - c.X) + (c.X * c.X + c.Y * c.Y) * (b.X - a.X)) / d;
            this.plane = plane; center = plane.PointAt(ux, uy); radius = center.DistanceTo(p1); Domain = new Interval(0, 2 * Math.PI);
        }
        public virtual Plane Plane { get { return plane; } set { plane = value; } }
        public virtual Point3D Center { get { return center; } set { center = value; } }
        public virtual double Radius { get { return radius; } set { radius = value; } }
        public double Diameter => 2 * radius;
        public override Point3D PointAt(double t) => center + plane.AxisX * (radius * Math.Cos(t)) + plane.AxisY * (radius * Math.Sin(t));
        public override double Length() => radius * Math.Abs(Domain.t1 - Domain.t0);
        public override void TransformBy(Transformation transform)
        {
            var onCircle = PointAt(0);
            var o = transform * center; var p = transform * onCircle;
            plane = (Plane)plane.Clone(); plane.TransformBy(transform); plane.Origin = o;
            center = o; radius = o.DistanceTo(p);
            base.TransformBy(transform);
        }
        public override bool IsClosed => Math.Abs(Domain.Length) >= 2 * Math.PI - 1e-12;
        /// <summary>Sweeping is kernel work: the mesh keeps the rail's points only.</summary>
        public Mesh SweepAsMesh(ICurve rail, double tolerance, sweepMethodType method, Mesh.natureType nature) => new Mesh(nature) { Vertices = rail.GetPointsByLength(Math.Max(rail.Length() / 32, 1e-9)) };
    }

    [Serializable]
    public class Arc : Circle
    {
        public Arc(Plane plane, Point3D center, double radius, double startAngle, double endAngle) : base(plane, center, radius) { Domain = new Interval(startAngle, endAngle); }
        public Arc(Plane plane, Point2D center, double radius, double startAngle, double endAngle) : this(plane, plane.PointAt(center), radius, startAngle, endAngle) { }
        public Arc(Point3D center, double radius, double startAngle, double endAngle) : this(new Plane(center, Vector3D.AxisZ), center, radius, startAngle, endAngle) { }
        public Arc(double x, double y, double z, double radius, double startAngle, double endAngle) : this(new Point3D(x, y, z), radius, startAngle, endAngle) { }
        public Arc(Plane plane, Point3D center, Point3D start, Point3D end) : base(plane, center, center.DistanceTo(start))
        {
            var s = plane.Project(start) - plane.Project(center); var e = plane.Project(end) - plane.Project(center);
            double a0 = Math.Atan2(s.Y, s.X), a1 = Math.Atan2(e.Y, e.X); if (a1 <= a0) a1 += 2 * Math.PI;
            Domain = new Interval(a0, a1);
        }
        public Arc(Point3D first, Point3D mid, Point3D last) : base(new Plane(first, mid, last), first, mid, last)
        {
            var s = plane.Project(first) - plane.Project(center); var e = plane.Project(last) - plane.Project(center);
            double a0 = Math.Atan2(s.Y, s.X), a1 = Math.Atan2(e.Y, e.X); if (a1 <= a0) a1 += 2 * Math.PI;
            Domain = new Interval(a0, a1);
        }
        public double AngleInRadians => Domain.t1 - Domain.t0;
        public double AngleInDegrees => Utility.RadToDeg(AngleInRadians);
        public override bool IsClosed => false;
    }

    [Serializable]
    public class Ellipse : CurveBase
    {
        protected Plane plane; protected Point3D center; protected double radiusX, radiusY;
        public Ellipse(Plane plane, Point3D center, double radiusX, double radiusY) { this.plane = plane; this.center = center; this.radiusX = radiusX; this.radiusY = radiusY; Domain = new Interval(0, 2 * Math.PI); }
        public Ellipse(Plane plane, Point2D center, double radiusX, double radiusY) : this(plane, plane.PointAt(center), radiusX, radiusY) { }
        public Ellipse(double x, double y, double z, double radiusX, double radiusY) : this(new Plane(new Point3D(x, y, z), Vector3D.AxisZ), new Point3D(x, y, z), radiusX, radiusY) { }
        public Ellipse(Point3D center, double radiusX, double radiusY) : this(new Plane(center, Vector3D.AxisZ), center, radiusX, radiusY) { }
        public Plane Plane { get { return plane; } set { plane = value; } }
        public Point3D Center { get { return center; } set { center = value; } }
        public double RadiusX { get { return radiusX; } set { radiusX = value; } }
        public double RadiusY { get { return radiusY; } set { radiusY = value; } }
        public override Point3D PointAt(double t) => center + plane.AxisX * (radiusX * Math.Cos(t)) + plane.AxisY * (radiusY * Math.Sin(t));
        public override void TransformBy(Transformation transform)
        {
            var px = transform * PointAt(0); var py = transform * PointAt(Math.PI / 2); var o = transform * center;
            plane = (Plane)plane.Clone(); plane.TransformBy(transform); plane.Origin = o;
            center = o; radiusX = o.DistanceTo(px); radiusY = o.DistanceTo(py);
            base.TransformBy(transform);
        }
    }

    [Serializable]
    public class EllipticalArc : Ellipse
    {
        /// <summary>
        /// The flip argument is ignored in this stub.
        /// </summary>
        public EllipticalArc(Plane plane, Point3D center, double radiusX, double radiusY, double startAngle, double endAngle, bool flip = false) : base(plane, center, radiusX, radiusY) { Domain = new Interval(startAngle, endAngle); }
        public EllipticalArc(double x, double y, double z, double radiusX, double radiusY, double startAngle, double endAngle, bool flip = false) : base(x, y, z, radiusX, radiusY) { Domain = new Interval(startAngle, endAngle); }
        public EllipticalArc(Plane plane, Point2D center, double radiusX, double radiusY, double startAngle, double endAngle) : base(plane, center, radiusX, radiusY) { Domain = new Interval(startAngle, endAngle); }
        public override bool IsClosed => false;
    }

    [Serializable]
    public class LinearPath : CurveBase
    {
        public LinearPath(params Point3D[] vertices) { Vertices = vertices; UpdateDomain(); }
        public LinearPath(IList<Point3D> vertices) : this(vertices.ToArray()) { }
        public LinearPath(IList<Point2D> vertices) : this(vertices.Select(p => p is Point3D p3 ? p3 : new Point3D(p.X, p.Y, 0)).ToArray()) { }
        public LinearPath(Plane plane, IList<Point2D> vertices) : this(vertices.Select(plane.PointAt).ToArray()) { }
        public LinearPath(double width, double height) : this(new Point3D(0, 0, 0), new Point3D(width, 0, 0), new Point3D(width, height, 0), new Point3D(0, height, 0), new Point3D(0, 0, 0)) { }
        public LinearPath(Point3D corner, double width, double height) : this(corner, corner + new Vector3D(width, 0, 0), corner + new Vector3D(width, height, 0), corner + new Vector3D(0, height, 0), (Point3D)corner.Clone()) { }
        public LinearPath(int n) : this(new Point3D[n]) { }
        public override Point3D[] Vertices { get { return base.Vertices; } set { base.Vertices = value; UpdateDomain(); } }
        private void UpdateDomain() { int n = base.Vertices.Length; Domain = new Interval(0, Math.Max(1, n - 1)); }
        public override Point3D StartPoint => Vertices.Length > 0 ? Vertices[0] : null;
        public override Point3D EndPoint => Vertices.Length > 0 ? Vertices[Vertices.Length - 1] : null;
        public override Point3D PointAt(double t)
        {
            var v = Vertices; if (v.Length == 0) return null; if (v.Length == 1) return v[0];
            t = Math.Max(0, Math.Min(v.Length - 1, t)); int i = Math.Min(v.Length - 2, (int)Math.Floor(t));
            return new Segment3D(v[i], v[i + 1]).PointAt(t - i);
        }
        public override double Length() { double l = 0; var v = Vertices; for (int i = 1; i < v.Length; i++) l += v[i - 1].DistanceTo(v[i]); return l; }
        protected override IEnumerable<Point3D> BoxPoints() => Vertices;
        public override Point3D[] GetPointsByLength(double length) => Vertices;
        public double GlobalWidth { get; set; }
    }

    [Serializable]
    public class CompositeCurve : CurveBase
    {
        public List<ICurve> CurveList { get; set; } = new List<ICurve>();
        public CompositeCurve() { }
        public CompositeCurve(params ICurve[] curves) { CurveList.AddRange(curves); UpdateDomain(); }
        public CompositeCurve(IList<ICurve> curves) { CurveList.AddRange(curves); UpdateDomain(); }
        /// <summary>
        /// The sort flag and, below, the tolerance are ignored here: the curves stay in the order
        /// given and are not checked for connection.
        /// </summary>
        public CompositeCurve(IList<ICurve> curves, bool sort) : this(curves) { }
        public CompositeCurve(IList<Entity> curves, bool sort = false) { CurveList.AddRange(curves.OfType<ICurve>()); UpdateDomain(); }
        public CompositeCurve(IList<Entity> curves, double tol, bool sort) : this(curves, sort) { }
        private void UpdateDomain() { Domain = new Interval(0, Math.Max(1, CurveList.Count)); }
        public override Point3D StartPoint => CurveList.Count > 0 ? CurveList[0].StartPoint : null;
        public override Point3D EndPoint => CurveList.Count > 0 ? CurveList[CurveList.Count - 1].EndPoint : null;
        public override Point3D PointAt(double t)
        {
            if (CurveList.Count == 0) return null;
            t = Math.Max(0, Math.Min(CurveList.Count, t)); int i = Math.Min(CurveList.Count - 1, (int)Math.Floor(t));
            var c = CurveList[i]; double u = t - i;
            return c.PointAt(c.Domain.t0 + (c.Domain.t1 - c.Domain.t0) * u);
        }
        public override double Length() => CurveList.Sum(c => c.Length());
        protected override IEnumerable<Point3D> BoxPoints() => CurveList.OfType<Entity>().SelectMany(e => { e.Regen(0.0); return e.BoxMin == null ? new Point3D[0] : new[] { e.BoxMin, e.BoxMax }; });
        public override void TransformBy(Transformation transform) { foreach (var c in CurveList) c.TransformBy(transform); base.TransformBy(transform); }
    }

    /// <summary>A NURBS curve: control points and knots held; points evaluated by de Boor.</summary>
    [Serializable]
    public class Curve : CurveBase
    {
        public int Degree { get; set; }
        public double[] KnotVector { get; set; }
        public Point4D[] ControlPoints { get; set; }
        public Curve() { }
        public Curve(int degree, double[] knots, Point4D[] controlPoints) { Degree = degree; KnotVector = knots; ControlPoints = controlPoints; UpdateDomain(); }
        public Curve(int degree, double[] knots, Point4D[] controlPoints, bool rational) : this(degree, knots, controlPoints) { }
        public Curve(int degree, double[] knots, Point3D[] controlPoints) : this(degree, knots, controlPoints.Select(p => new Point4D(p, 1)).ToArray()) { }
        public Curve(int degree, IList<Point3D> controlPoints) : this(degree, UniformKnots(degree, controlPoints.Count), controlPoints.ToArray()) { }
        public Curve(int degree, Point3D[] controlPoints) : this(degree, (IList<Point3D>)controlPoints) { }
        public Curve(int degree, IList<Point4D> controlPoints) : this(degree, UniformKnots(degree, controlPoints.Count), controlPoints.ToArray()) { }
        public Curve(Curve another) : base(another) { Degree = another.Degree; KnotVector = (double[])another.KnotVector?.Clone(); ControlPoints = another.ControlPoints?.Select(p => (Point4D)p.Clone()).ToArray(); UpdateDomain(); }
        public static double[] UniformKnots(int degree, int n)
        {
            var k = new double[n + degree + 1]; int inner = n - degree;
            for (int i = 0; i < k.Length; i++) k[i] = i <= degree ? 0 : i >= n ? 1 : (double)(i - degree) / inner;
            return k;
        }
        private void UpdateDomain()
        {
            if (KnotVector != null && KnotVector.Length > 2 * Degree + 1) Domain = new Interval(KnotVector[Degree], KnotVector[KnotVector.Length - Degree - 1]);
        }
        public override Point3D PointAt(double t)
        {
            if (ControlPoints == null || ControlPoints.Length == 0) return null;
            int p = Degree, n = ControlPoints.Length - 1;
            if (KnotVector == null || KnotVector.Length != n + p + 2) return ControlPoints[0];
            t = Math.Max(KnotVector[p], Math.Min(KnotVector[n + 1], t));
            int k = p; while (k < n && t >= KnotVector[k + 1]) k++;
            var d = new double[p + 1, 4];
            for (int j = 0; j <= p; j++)
            {
                var c = ControlPoints[j + k - p]; double w = c.W == 0 ? 1 : c.W;
                d[j, 0] = c.X * w; d[j, 1] = c.Y * w; d[j, 2] = c.Z * w; d[j, 3] = w;
            }
            for (int r = 1; r <= p; r++)
                for (int j = p; j >= r; j--)
                {
                    double den = KnotVector[j + 1 + k - r] - KnotVector[j + k - p];
                    double a = den == 0 ? 0 : (t - KnotVector[j + k - p]) / den;
                    for (int q = 0; q < 4; q++) d[j, q] = (1 - a) * d[j - 1, q] + a * d[j, q];
                }
            return new Point3D(d[p, 0] / d[p, 3], d[p, 1] / d[p, 3], d[p, 2] / d[p, 3]);
        }
        public override Curve GetNurbsForm() => this;
        public override void TransformBy(Transformation transform)
        {
            if (ControlPoints != null) for (int i = 0; i < ControlPoints.Length; i++) { var c = ControlPoints[i]; var p = transform * new Point3D(c.X, c.Y, c.Z); ControlPoints[i] = new Point4D(p, c.W); }
            base.TransformBy(transform);
        }
        /// <summary>
        /// This stub uses the points as control points with clamped uniform knots, so the curve
        /// passes through the first and last points but in general not through the inner ones;
        /// Eyeshot's interpolation passes through every point. The overloads below ignore the
        /// closed flag and the end tangents.
        /// </summary>
        public static Curve CubicSplineInterpolation(IList<Point3D> points) => new Curve(Math.Min(3, points.Count - 1), points);
        public static Curve CubicSplineInterpolation(IList<Point3D> points, bool closed) => CubicSplineInterpolation(points);
        public static Curve CubicSplineInterpolation(IList<Point3D> points, Vector3D startTangent, Vector3D endTangent) => CubicSplineInterpolation(points);
        public static bool Intersection(ICurve a, ICurve b, out Point3D[] points) { points = Intersection(a, b); return points.Length > 0; }
        /// <summary>Crossing points of the two curves followed as polylines (ViewerControl.cs).</summary>
        public static Point3D[] Intersection(ICurve a, ICurve b) => ViewerControlGeometry.Intersection(a, b);
        /// <summary>Joins two curves end to start; kernel work beyond control points: the points are concatenated.</summary>
        public static Curve Merge(ICurve a, ICurve b)
        {
            var ca = a?.GetNurbsForm(); var cb = b?.GetNurbsForm();
            if (ca == null || cb == null) return null;
            var pts = ca.ControlPoints.Concat(cb.ControlPoints.Skip(1)).Select(p => p.Euclid).ToList();
            return new Curve(Math.Min(ca.Degree, pts.Count - 1), pts);
        }
        /// <summary>The curve projected on the plane (2D, in plane coordinates).</summary>
        public static Curve Drop(Plane plane, ICurve curve)
        {
            var c = curve?.GetNurbsForm(); if (c == null) return null;
            return new Curve(c.Degree, c.KnotVector, c.ControlPoints.Select(p => { var q = plane.Project(p.Euclid); return new Point4D(q.X, q.Y, 0, p.W); }).ToArray());
        }
    }

    [Serializable]
    public class TrimCurve : Curve
    {
        public ICurve Edge { get; set; }
        public int Index { get; set; }
        public TrimCurve(int degree, double[] knots, Point4D[] controlPoints, ICurve edge) : base(degree, knots, controlPoints) { Edge = edge; }
    }

    // ---------------------------------------------------------------- points and point sets
    [Serializable]
    public class Point : Entity
    {
        public Point(Point3D position) { Vertices = new[] { position }; }
        public Point(double x, double y, double z = 0) : this(new Point3D(x, y, z)) { }
        public Point(Point3D position, float size) : this(position) { Size = size; }
        public Point3D Position { get { return Vertices[0]; } set { Vertices[0] = value; ComputeBox(); } }
        public float Size { get; set; } = 1;
    }

    [Serializable]
    public class PointCloud : Entity
    {
        public enum drawingStyleType { Points, Squares, Spheres }
        public PointCloud(IList<Point3D> vertices) { Vertices = vertices.ToArray(); }
        public PointCloud(IList<Point3D> vertices, float pointSize) : this(vertices) { PointSize = pointSize; }
        public float PointSize { get; set; } = 1;
        public drawingStyleType DrawingStyle { get; set; }
    }

    [Serializable]
    public class FastPointCloud : Entity
    {
        public float[] PointArray { get; set; }
        public byte[] ColorArray { get; set; }
        public FastPointCloud(float[] pointArray, byte[] colorArray = null) { PointArray = pointArray; ColorArray = colorArray; }
        public float PointSize { get; set; } = 1;
        public PointCloud.drawingStyleType DrawingStyle { get; set; }
        public int ZoomFitSpeed { get; set; }
        protected override IEnumerable<Point3D> BoxPoints()
        {
            if (PointArray == null) yield break;
            for (int i = 0; i + 2 < PointArray.Length; i += 3) yield return new Point3D(PointArray[i], PointArray[i + 1], PointArray[i + 2]);
        }
        public override void TransformBy(Transformation transform)
        {
            if (PointArray != null)
                for (int i = 0; i + 2 < PointArray.Length; i += 3)
                {
                    var p = transform * new Point3D(PointArray[i], PointArray[i + 1], PointArray[i + 2]);
                    PointArray[i] = (float)p.X; PointArray[i + 1] = (float)p.Y; PointArray[i + 2] = (float)p.Z;
                }
            base.TransformBy(transform);
        }
    }

    // ---------------------------------------------------------------- planar entities
    [Serializable]
    public class PlanarEntity : Entity
    {
        protected Plane plane = Plane.XY;
        public PlanarEntity() { }
        public PlanarEntity(Plane plane) { this.plane = plane ?? Plane.XY; }
        public PlanarEntity(Plane plane, float symbolSize) : this(plane) { SymbolSize = symbolSize; }
        public PlanarEntity(Plane plane, double symbolSize) : this(plane) { SymbolSize = (float)symbolSize; }
        protected PlanarEntity(PlanarEntity another) : base(another) { plane = (Plane)another.plane.Clone(); SymbolSize = another.SymbolSize; }
        public virtual Plane Plane { get { return plane; } set { plane = value; } }
        public float SymbolSize { get; set; }
        public override void TransformBy(Transformation transform)
        {
            plane = (Plane)plane.Clone(); plane.TransformBy(transform);
            base.TransformBy(transform);
        }
        protected override IEnumerable<Point3D> BoxPoints() => Vertices.Length > 0 ? Vertices : new[] { plane.Origin };
    }

    [Serializable]
    public class Text : PlanarEntity, IText
    {
        public enum alignmentType
        {
            BottomLeft = 0, BottomCenter = 1, BottomRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5,
            TopLeft = 6, TopCenter = 7, TopRight = 8, BaselineLeft = 9, BaselineCenter = 10, BaselineRight = 11
        }
        protected Point3D insertionPoint;
        public Text(Plane plane, Point3D insertionPoint, string textString, double height, alignmentType alignment = alignmentType.BaselineLeft, string styleName = "Default") : base(plane)
        { this.insertionPoint = insertionPoint; TextString = textString; Height = height; Alignment = alignment; StyleName = styleName; }
        public Text(Plane plane, Point2D insertionPoint, string textString, double height, alignmentType alignment = alignmentType.BaselineLeft) : this(plane, plane.PointAt(insertionPoint), textString, height, alignment) { }
        public Text(Point3D insertionPoint, string textString, double height, alignmentType alignment = alignmentType.BaselineLeft) : this(new Plane(insertionPoint, Vector3D.AxisX, Vector3D.AxisY), insertionPoint, textString, height, alignment) { }
        public Text(double x, double y, double z, string textString, double height, alignmentType alignment = alignmentType.BaselineLeft) : this(new Point3D(x, y, z), textString, height, alignment) { }
        public Text(Text another) : base(another) { insertionPoint = (Point3D)another.insertionPoint.Clone(); TextString = another.TextString; Height = another.Height; Alignment = another.Alignment; StyleName = another.StyleName; WidthFactor = another.WidthFactor; }
        public virtual Point3D InsertionPoint { get { return insertionPoint; } set { insertionPoint = value; } }
        public virtual string TextString { get; set; }
        public double Height { get; set; }
        public alignmentType Alignment { get; set; }
        public string StyleName { get; set; }
        public bool Backward { get; set; }
        public bool UpsideDown { get; set; }
        public bool Simplify { get; set; }
        public bool Billboard { get; set; }
        public double WidthFactor { get; set; } = 1;
        public double Rotation { get; set; }
        public string FontName { get; set; }
        public bool Mirrored { get; set; }
        public Color? BackgroundColor { get; set; }
        /// <summary>Width estimated from the character count: no font metrics here.</summary>
        public virtual double Width => (TextString ?? "").Length * Height * 0.6 * WidthFactor;
        protected override IEnumerable<Point3D> BoxPoints()
        {
            if (insertionPoint == null) yield break;
            var w = Width; var h = Height; var a = (int)Alignment;
            double dx = (a % 3 == 0) ? 0 : (a % 3 == 1) ? -w / 2 : -w;
            double dy = a <= 2 || a >= 9 ? 0 : a <= 5 ? -h / 2 : -h;
            var o = insertionPoint + Plane.AxisX * dx + Plane.AxisY * dy;
            yield return o; yield return o + Plane.AxisX * w; yield return o + Plane.AxisY * h; yield return o + Plane.AxisX * w + Plane.AxisY * h;
        }
        public override void TransformBy(Transformation transform)
        {
            if (insertionPoint != null)
            {
                var p1 = transform * (insertionPoint + Plane.AxisY);
                insertionPoint = transform * insertionPoint;
                var hs = insertionPoint.DistanceTo(p1); if (hs > 0 && Math.Abs(hs - 1) > 1e-12) Height *= hs;
            }
            base.TransformBy(transform);
        }
        public static System.Text.StringBuilder StringBuilder(string s) => new System.Text.StringBuilder(s);
    }

    [Serializable]
    public class MultilineText : Text
    {
        public MultilineText(Plane plane, Point3D insertionPoint, string contents, double rectWidth, double height, double lineSpaceDistance, alignmentType alignment = alignmentType.TopLeft, string styleName = "Default")
            : base(plane, insertionPoint, contents, height, alignment, styleName) { RectWidth = rectWidth; LineSpaceDistance = lineSpaceDistance; }
        public MultilineText(Point3D insertionPoint, string contents, double rectWidth, double height, double lineSpaceDistance, alignmentType alignment = alignmentType.TopLeft)
            : this(new Plane(insertionPoint, Vector3D.AxisX, Vector3D.AxisY), insertionPoint, contents, rectWidth, height, lineSpaceDistance, alignment) { }
        public double RectWidth { get; set; }
        public double RectHeight { get; set; }
        public double LineSpaceDistance { get; set; }
        public double[] WidthFactors { get; set; }
        public bool Wrap { get; set; }
        public string Contents { get { return TextString; } set { TextString = value; } }
        public override double Width => RectWidth > 0 ? RectWidth : base.Width;
    }

    [Serializable]
    public class Attribute : Text
    {
        public Attribute(Plane plane, Point3D insertionPoint, string tag, string value, double height) : base(plane, insertionPoint, tag, height) { Value = value; }
        public Attribute(Point3D insertionPoint, string tag, string value, double height) : base(insertionPoint, tag, height) { Value = value; }
        public Attribute(Attribute another) : base(another) { Value = another.Value; Prompt = another.Prompt; Invisible = another.Invisible; Constant = another.Constant; Verify = another.Verify; Preset = another.Preset; }
        public string Value { get; set; }
        public string Prompt { get; set; }
        public bool Invisible { get; set; }
        public bool Constant { get; set; }
        public bool Verify { get; set; }
        public bool Preset { get; set; }
        public string Tag => TextString;
    }

    [Serializable]
    public class AttributeReference : Attribute
    {
        public AttributeReference(string value) : base(Plane.XY, new Point3D(), "", value, 1) { TextString = value; }
        public AttributeReference(Plane plane, Point3D insertionPoint, string value, double height) : base(plane, insertionPoint, "", value, height) { TextString = value; }
        public AttributeReference(Point3D insertionPoint, string value, double height) : base(insertionPoint, "", value, height) { TextString = value; }
        public AttributeReference(Attribute attribute) : base(attribute) { TextString = attribute.Value; }
        /// <summary>Takes the definition's placement and text settings.</summary>
        public void SynchronizeAttributes(Attribute definition)
        {
            if (definition == null) return;
            Plane = (Plane)definition.Plane.Clone(); InsertionPoint = (Point3D)definition.InsertionPoint.Clone();
            Height = definition.Height; Alignment = definition.Alignment; StyleName = definition.StyleName; WidthFactor = definition.WidthFactor;
            Invisible = definition.Invisible; Constant = definition.Constant; Verify = definition.Verify; Preset = definition.Preset;
        }
    }

    [Serializable]
    public class AttributeReferenceDictionary : Dictionary<string, AttributeReference>
    {
        public AttributeReferenceDictionary() { }
        public AttributeReferenceDictionary(IDictionary<string, AttributeReference> d) : base(d) { }
    }

    [Serializable]
    public class Picture : PlanarEntity
    {
        public Picture(Plane plane, double width, double height, Image image, bool tiling = false) : base(plane) { Width = width; Height = height; Image = image; Tiling = tiling; }
        public Picture(Picture another) : base(another) { Width = another.Width; Height = another.Height; Image = another.Image; Tiling = another.Tiling; Lighted = another.Lighted; DrawEdge = another.DrawEdge; }
        public double Width { get; set; }
        public double Height { get; set; }
        public Image Image { get; set; }
        public bool Tiling { get; set; }
        public bool Lighted { get; set; }
        public bool Accelerated { get; set; }
        public bool AnisotropicFiltering { get; set; }
        public bool DrawEdge { get; set; }
        public devDept.Graphics.textureFilteringFunctionType MagnifyingFunction { get; set; }
        public devDept.Graphics.textureFilteringFunctionType MinifyingFunction { get; set; }
        /// <summary>
        /// The setter discards any value in this stub; the four corners are always rebuilt from the
        /// plane, Width and Height.
        /// </summary>
        public override Point3D[] Vertices { get { return new[] { Plane.PointAt(0, 0), Plane.PointAt(Width, 0), Plane.PointAt(Width, Height), Plane.PointAt(0, Height) }; } set { } }
        protected virtual void DrawEdges(DrawParams data) { }
    }

    [Serializable]
    public class Leader : PlanarEntity
    {
        public Leader(Plane plane, IList<Point3D> vertices) : base(plane) { Vertices = vertices.ToArray(); }
        public double ArrowheadSize { get; set; } = 1;
        public arrowheadType Arrowhead { get; set; } = arrowheadType.ClosedFilled;
        public bool ShowArrowHead { get; set; } = true;
        public new double Scale { get; set; } = 1;
    }

    // ---------------------------------------------------------------- dimensions
    [Serializable]
    public abstract class Dimension : Text
    {
        protected Dimension(Plane plane, double textHeight) : base(plane, (Point3D)plane.Origin.Clone(), "", textHeight) { }
        public double TextHeight { get { return Height; } set { Height = value; } }
        public string TextPrefix { get; set; } = "";
        public string TextSuffix { get; set; } = "";
        public string TextOverride { get; set; } = "";
        public double ArrowheadSize { get; set; } = 1;
        public elementPositionType ArrowsLocation { get; set; }
        public elementPositionType TextLocation { get; set; }
        public double ExtLineExt { get; set; }
        public double ExtLineOffset { get; set; }
        public double TextGap { get; set; }
        public int Precision { get; set; } = 2;
        public bool SuppressLeadingZeros { get; set; }
        public bool SuppressTrailingZeros { get; set; }
        public double LinearScale { get; set; } = 1;
        public double ScaleOverall { get; set; } = 1;
        public linearDimensionUnitsType LinearDimensionUnits { get; set; }
        public string DimStyle { get; set; } = "";
        public toleranceType ToleranceMode { get; set; }
        public double UpperValue { get; set; }
        public double LowerValue { get; set; }
        public double ScalingForHeight { get; set; } = 1;
        public bool ToleranceSuppressLeadingZeros { get; set; }
        public bool ToleranceSuppressTralingZeros { get; set; }
        public int TolerancePrecision { get; set; }
        public Point3D DimLinePosition { get; set; }
        public bool ShowExtLine1 { get; set; } = true;
        public bool ShowExtLine2 { get; set; } = true;
        public arrowheadType LeftArrowhead { get; set; } = arrowheadType.ClosedFilled;
        public arrowheadType RightArrowhead { get; set; } = arrowheadType.ClosedFilled;
        public override void TransformBy(Transformation transform)
        {
            if (DimLinePosition != null) DimLinePosition = transform * DimLinePosition;
            base.TransformBy(transform);
        }
        protected override IEnumerable<Point3D> BoxPoints() => Vertices.Concat(DimLinePosition == null ? new Point3D[0] : new[] { DimLinePosition });
    }

    [Serializable]
    public class LinearDim : Dimension
    {
        public LinearDim(Plane plane, Point3D extLine1, Point3D extLine2, Point3D dimLinePosition, double textHeight) : base(plane, textHeight)
        { Vertices = new[] { extLine1, extLine2 }; DimLinePosition = dimLinePosition; }
        public LinearDim(Plane plane, Point2D extLine1, Point2D extLine2, Point2D dimLinePosition, double textHeight)
            : this(plane, plane.PointAt(extLine1), plane.PointAt(extLine2), plane.PointAt(dimLinePosition), textHeight) { }
        public Point3D ExtLine1 { get { return Vertices[0]; } set { Vertices[0] = value; } }
        public Point3D ExtLine2 { get { return Vertices[1]; } set { Vertices[1] = value; } }
        public double Distance => ExtLine1.DistanceTo(ExtLine2);
    }

    [Serializable]
    public class AlignedDim : LinearDim
    {
        public AlignedDim(Plane plane, Point3D extLine1, Point3D extLine2, Point3D dimLinePosition, double textHeight) : base(plane, extLine1, extLine2, dimLinePosition, textHeight) { }
    }

    [Serializable]
    public class RadialDim : Dimension
    {
        public RadialDim(Circle circle, Point3D point, double textHeight) : base((Plane)circle.Plane.Clone(), textHeight)
        { Center = (Point3D)circle.Center.Clone(); Radius = circle.Radius; Vertices = new[] { Center, point }; DimLinePosition = point; }
        public RadialDim(Circle circle, Point2D point, double textHeight) : this(circle, circle.Plane.PointAt(point), textHeight) { }
        public Point3D Center { get; set; }
        public double Radius { get; set; }
        public arrowheadType Arrowhead { get; set; } = arrowheadType.ClosedFilled;
        public double CenterMarkSize { get; set; }
        public bool ShowCenterMark { get; set; }
        public bool TrimLeader { get; set; }
        public override void TransformBy(Transformation transform) { Center = transform * Center; base.TransformBy(transform); }
    }

    [Serializable]
    public class DiametricDim : RadialDim
    {
        public DiametricDim(Circle circle, Point3D point, double textHeight) : base(circle, point, textHeight) { }
        public DiametricDim(Circle circle, Point2D point, double textHeight) : base(circle, point, textHeight) { }
        public double Diameter => 2 * Radius;
    }

    [Serializable]
    public class AngularDim : Dimension
    {
        public AngularDim(Plane plane, Point3D extLine1, Point3D extLine2, Point3D dimLinePosition, double textHeight) : base(plane, textHeight)
        { Vertices = new[] { (Point3D)plane.Origin.Clone(), extLine1, extLine2 }; DimLinePosition = dimLinePosition; }
        public AngularDim(Plane plane, Point2D extLine1, Point2D extLine2, Point2D dimLinePosition, double textHeight)
            : this(plane, plane.PointAt(extLine1), plane.PointAt(extLine2), plane.PointAt(dimLinePosition), textHeight) { }
        public Point3D ExtLine1 => Vertices[1];
        public Point3D ExtLine2 => Vertices[2];
        public Point3D Center => Vertices[0];
    }

    [Serializable]
    public class OrdinateDim : Dimension
    {
        public OrdinateDim(Plane plane, Point3D definingPoint, Point3D leaderEndPoint, bool isVertical, double textHeight) : base(plane, textHeight)
        { Vertices = new[] { definingPoint, leaderEndPoint }; DimLinePosition = leaderEndPoint; IsVertical = isVertical; }
        public OrdinateDim(Plane plane, Point2D definingPoint, Point2D leaderEndPoint, bool isVertical, double textHeight)
            : this(plane, plane.PointAt(definingPoint), plane.PointAt(leaderEndPoint), isVertical, textHeight) { }
        public Point3D DefiningPoint => Vertices[0];
        public Point3D LeaderEndPoint => Vertices[1];
        public bool IsVertical { get; set; }
    }

    // ---------------------------------------------------------------- regions
    [Serializable]
    public class Region : Entity
    {
        public List<ICurve> ContourList { get; set; } = new List<ICurve>();
        public IndexTriangle[] Triangles { get; set; }
        public IndexLine[] Edges { get; set; }
        public Plane Plane { get; set; } = Plane.XY;
        public Region() { }
        public Region(params ICurve[] contours) { ContourList.AddRange(contours); SetPlane(); }
        public Region(IList<ICurve> contours) { ContourList.AddRange(contours); SetPlane(); }
        public Region(IList<ICurve> contours, Plane plane) { ContourList.AddRange(contours); Plane = plane; }
        public Region(ICurve contour, Plane plane) { ContourList.Add(contour); Plane = plane; }
        public Region(Region another) : base(another) { ContourList = another.ContourList.Select(c => (ICurve)c.Clone()).ToList(); Plane = (Plane)another.Plane.Clone(); }
        private void SetPlane()
        {
            var pts = ContourList.SelectMany(c => c.GetPointsByLength(Math.Max(c.Length() / 8, 1e-9))).ToList();
            for (int i = 2; i < pts.Count; i++)
            {
                var n = Vector3D.Cross(new Vector3D(pts[0], pts[1]), new Vector3D(pts[0], pts[i]));
                if (n.Length > 1e-9) { Plane = new Plane(pts[0], new Vector3D(pts[0], pts[1]), new Vector3D(pts[0], pts[i])); return; }
            }
        }
        protected override IEnumerable<Point3D> BoxPoints() => ContourList.SelectMany(c => c.GetPointsByLength(Math.Max(c.Length() / 32, 1e-9)));
        public override void TransformBy(Transformation transform)
        {
            foreach (var c in ContourList) c.TransformBy(transform);
            Plane = (Plane)Plane.Clone(); Plane.TransformBy(transform);
            base.TransformBy(transform);
        }
        public double Area
        {
            get
            {
                double a = 0;
                for (int i = 0; i < ContourList.Count; i++)
                {
                    var pts = ContourList[i].GetPointsByLength(Math.Max(ContourList[i].Length() / 128, 1e-9)).Select(p => Plane.Project(p)).ToList();
                    double s = Math.Abs(new Polygon2D(pts).Area); a += i == 0 ? s : -s;
                }
                return a;
            }
        }
        public bool IsPointInside(Point3D p) => ContourList.Count > 0 &&
            Utility.PointInPolygon(Plane.Project(p), ContourList[0].GetPointsByLength(Math.Max(ContourList[0].Length() / 128, 1e-9)).Select(q => Plane.Project(q)).ToList()) != pointStatusType.Outside;
        /// <summary>
        /// In this stub every extrusion and mesh conversion returns null, while Eyeshot builds the
        /// extruded or meshed entity.
        /// </summary>
        public Brep ExtrudeAsBrep(double amount) => null;
        public Brep ExtrudeAsBrep(Vector3D amount) => null;
        public Mesh ExtrudeAsMesh(double amount, double tol, Mesh.natureType nature) => null;
        public Mesh ExtrudeAsMesh(Vector3D amount, double tol, Mesh.natureType nature) => null;
        public Solid ExtrudeAsSolid(Vector3D amount, double tol) => null;
        public Mesh ConvertToMesh(double tol = 0) => null;
        /// <summary>
        /// These booleans compute nothing here: Union returns both inputs, Difference returns the
        /// first, and Intersection returns an empty array. Eyeshot computes the resulting regions.
        /// </summary>
        public static Region[] Union(Region a, Region b) => new[] { a, b };
        public static Region[] Difference(Region a, Region b) => new[] { a };
        public static Region[] Intersection(Region a, Region b) => new Region[0];
    }

    [Serializable]
    public class PolygonalRegion : Region
    {
        public PolygonalRegion(params Point3D[] points) : base(new LinearPath(points)) { }
        public PolygonalRegion(IList<Point3D> points) : base(new LinearPath(points)) { }
    }

    // ---------------------------------------------------------------- meshes and solids
    [Serializable]
    public class Mesh : Entity, IFace
    {
        public enum natureType { Plain, Smooth, NotWelded, ColoredFlat, ColoredSmooth, RichFlat, RichSmooth, SmoothPlusFlatLines, Multicolor, MulticolorSmooth }
            public enum edgeStyleType { None, Sharp, Smooth, Boundary, Free }
        public IndexTriangle[] Triangles { get; set; } = new IndexTriangle[0];
        public Vector3D[] Normals { get; set; }
        public natureType MeshNature { get; set; } = natureType.Plain;
        public edgeStyleType EdgeStyle { get; set; } = edgeStyleType.Sharp;
        public PointF[] TextureCoords { get; set; }
        public IndexLine[] Edges { get; set; }
        public double SmoothingAngle { get; set; }
        public bool LightWeight { get; set; }
        public Mesh() { }
        public Mesh(natureType nature) { MeshNature = nature; }
        public Mesh(natureType nature, edgeStyleType edgeStyle) { MeshNature = nature; EdgeStyle = edgeStyle; }
        public Mesh(int numVertices, int numTriangles, natureType nature) { Vertices = new Point3D[numVertices]; Triangles = new IndexTriangle[numTriangles]; MeshNature = nature; }
        public Mesh(int numVertices, int numTriangles, natureType nature, edgeStyleType edgeStyle) : this(numVertices, numTriangles, nature) { EdgeStyle = edgeStyle; }
        public Mesh(IList<Point3D> vertices, IList<IndexTriangle> triangles) { Vertices = vertices.ToArray(); Triangles = triangles.ToArray(); }
        public Mesh(Mesh another) : base(another) { Vertices = another.Vertices.Select(p => p == null ? null : (Point3D)p.Clone()).ToArray(); Triangles = another.Triangles.Select(t => t == null ? null : (IndexTriangle)t.Clone()).ToArray(); MeshNature = another.MeshNature; EdgeStyle = another.EdgeStyle; }
        public void FlipNormal() { foreach (var t in Triangles) t?.Flip(); }
        /// <summary>
        /// The weld flag is ignored in this stub: vertices are appended without merging coincident
        /// ones, and Weld below has an empty body, unlike Eyeshot, which merges shared vertices.
        /// </summary>
        public void MergeWith(Mesh other, bool weld = false)
        {
            int off = Vertices.Length;
            Vertices = Vertices.Concat(other.Vertices).ToArray();
            Triangles = Triangles.Concat(other.Triangles.Select(t => new IndexTriangle(t.V1 + off, t.V2 + off, t.V3 + off))).ToArray();
        }
        public void Weld() { }
        /// <summary>
        /// This stub only records the material name; the mapping type and the u and v values are
        /// ignored, while Eyeshot computes texture coordinates from them.
        /// </summary>
        public void ApplyMaterial(string materialName, textureMappingType mappingType, double u, double v) { MaterialName = materialName; }
        public static Mesh CreateBox(double w, double d, double h) => CreateBox(w, d, h, natureType.Plain);
        public static Mesh CreateBox(double w, double d, double h, natureType nature)
        {
            var c = Utility.GetBoundingBoxCorners(new Point3D(0, 0, 0), new Point3D(w, d, h));
            var t = new[] { new IndexTriangle(0, 2, 1), new IndexTriangle(0, 3, 2), new IndexTriangle(4, 5, 6), new IndexTriangle(4, 6, 7),
                new IndexTriangle(0, 1, 5), new IndexTriangle(0, 5, 4), new IndexTriangle(1, 2, 6), new IndexTriangle(1, 6, 5),
                new IndexTriangle(2, 3, 7), new IndexTriangle(2, 7, 6), new IndexTriangle(3, 0, 4), new IndexTriangle(3, 4, 7) };
            return new Mesh(c, t) { MeshNature = nature };
        }
    }

    /// <summary>Texture mapping of a solid: values held.</summary>

    [Serializable]
    public class Solid : Entity, IFace
    {
        [Serializable]
        public struct EdgeData { public int Type, BeginVertex, EndVertex, PreviousEdge, NextEdge, PreviousFace, NextFace; public float Angle; }
        [Serializable]
        public struct Face { public int FaceLabel, FirstContour; }
        [Serializable]
        public struct Cycle { public int FirstEdge, NextContour; }
        [Serializable]
        public class Portion
        {
            public Portion(EdgeData[] edgeDatas, Face[] faces, Cycle[] cycles, Point3D[] vertices, int id) { EdgeDatas = edgeDatas; Faces = faces; Cycles = cycles; Vertices = vertices; Id = id; }
            public int Id { get; set; }
            public EdgeData[] EdgeDatas { get; set; }
            public Face[] Faces { get; set; }
            public Cycle[] Cycles { get; set; }
            public Point3D[] Vertices { get; set; }
            public Mesh.edgeStyleType EdgeStyle { get; set; }
            public double SmoothingAngle { get; set; }
            public bool LightWeight { get; set; }
        }
        public IList<Portion> Portions { get; set; } = new List<Portion>();
        public bool IsClosed { get; set; }
        public TextureMappingData TextureMapping { get; set; }
        public double SmoothingAngle { get; set; }
        public Solid() { }
        public Solid(bool isClosed, TextureMappingData textureMapping, Portion[] portions) { IsClosed = isClosed; TextureMapping = textureMapping; Portions = new List<Portion>(portions); }
        protected override IEnumerable<Point3D> BoxPoints() => Portions.Where(p => p?.Vertices != null).SelectMany(p => p.Vertices).Concat(base.BoxPoints());
        public override void TransformBy(Transformation transform)
        {
            foreach (var p in Portions.Where(q => q?.Vertices != null))
                for (int i = 0; i < p.Vertices.Length; i++) p.Vertices[i] = transform * p.Vertices[i];
            base.TransformBy(transform);
        }
        public override object Clone()
        {
            var c = (Solid)base.Clone();
            c.Portions = Portions.Select(p => new Portion((EdgeData[])p.EdgeDatas?.Clone(), (Face[])p.Faces?.Clone(), (Cycle[])p.Cycles?.Clone(), p.Vertices?.Select(v => (Point3D)v.Clone()).ToArray(), p.Id) { EdgeStyle = p.EdgeStyle, SmoothingAngle = p.SmoothingAngle, LightWeight = p.LightWeight }).ToList();
            return c;
        }
        /// <summary>
        /// In this stub both solids hold only the eight corners of their bounding box, with no
        /// faces or edges, and the sphere's slices and stacks are ignored; Eyeshot builds the full
        /// solid.
        /// </summary>
        public static Solid CreateBox(double w, double d, double h) => new Solid(true, null, new[] { new Portion(new EdgeData[0], new Face[0], new Cycle[0], Utility.GetBoundingBoxCorners(new Point3D(), new Point3D(w, d, h)), 0) });
        public static Solid CreateSphere(double radius, int slices, int stacks) => new Solid(true, null, new[] { new Portion(new EdgeData[0], new Face[0], new Cycle[0], Utility.GetBoundingBoxCorners(new Point3D(-radius, -radius, -radius), new Point3D(radius, radius, radius)), 0) });
    }

    /// <summary>Boundary representation: vertices, edges, faces held; tessellation and booleans are kernel work, left plain.</summary>

    [Serializable]
    public class Brep : Entity, IFace
    {
        [Serializable]
        public class Vertex : Point3D
        {
            public Vertex() { }
            public Vertex(double x, double y, double z) : base(x, y, z) { }
            public int[] Parents { get; set; }
            public override object Clone() => new Vertex(X, Y, Z) { Parents = (int[])Parents?.Clone() };
        }
        [Serializable]
        public class Edge
        {
            public Edge(ICurve curve, int startPointIndex, int endPointIndex) { Curve = curve; StartPointIndex = startPointIndex; EndPointIndex = endPointIndex; }
            public ICurve Curve { get; set; }
            public int StartPointIndex { get; set; }
            public int EndPointIndex { get; set; }
            public int ShellIndex { get; set; }
            public int[] Parents { get; set; }
        }
        [Serializable]
        public class OrientedEdge
        {
            public OrientedEdge(int curveIndex, bool sense) { CurveIndex = curveIndex; Sense = sense; }
            public int CurveIndex { get; set; }
            public bool Sense { get; set; }
            public ICurve GetOrientedCurve(Edge[] edges)
            {
                var c = (ICurve)edges[CurveIndex].Curve.Clone();
                if (!Sense) c.Reverse();
                return c;
            }
        }
        [Serializable]
        public class Loop
        {
            public Loop(OrientedEdge[] segments, bool sense) { Segments = segments; Sense = sense; }
            public OrientedEdge[] Segments { get; set; }
            public bool Sense { get; set; }
        }
        [Serializable]
        public class Face
        {
            public Face(AnalyticSurf surface, Loop[] loops, bool sense) { Surface = surface; Loops = loops; Sense = sense; }
            public AnalyticSurf Surface { get; set; }
            public Loop[] Loops { get; set; }
            public bool Sense { get; set; }
            public Mesh[] Tessellation { get; set; }
            public Color? Color { get; set; }
        }
        [Serializable]
        public class TessellationMesh : Mesh
        {
            public TessellationMesh(IList<Point3D> vertices, IList<IndexTriangle> triangles) : base(vertices, triangles) { }
            public float TextureScaleU { get; set; }
            public float TextureScaleV { get; set; }
            public float TextureOffsetU { get; set; }
            public float TextureOffsetV { get; set; }
        }

        public Edge[] Edges { get; set; } = new Edge[0];
        public Face[] Faces { get; set; } = new Face[0];
        public Face[][] Inners { get; set; }
        public bool IsSolid { get; set; } = true;
        public double RebuildTolerance { get; set; }

        public Brep() { }
        public Brep(Point3D[] vertices, Edge[] edges, Face[] faces, Face[][] inners, bool isSolid, double rebuildTolerance)
        { Vertices = vertices; Edges = edges ?? new Edge[0]; Faces = faces ?? new Face[0]; Inners = inners; IsSolid = isSolid; RebuildTolerance = rebuildTolerance; }

        public static bool RecycleTessellation { get; set; }
        /// <summary>
        /// These booleans compute nothing here: Union returns both inputs and Difference returns
        /// the first, while Eyeshot computes the resulting solids.
        /// </summary>
        public static Brep[] Union(Brep a, Brep b) => new[] { a, b };
        public static Brep[] Difference(Brep a, Brep b) => new[] { a };
        public override void TransformBy(Transformation transform)
        {
            var v = Vertices;
            for (int i = 0; i < v.Length; i++) { var p = transform * v[i]; v[i] = new Vertex(p.X, p.Y, p.Z) { Parents = (v[i] as Vertex)?.Parents }; }
            foreach (var e in Edges) e?.Curve?.TransformBy(transform);
            ComputeBox();
        }
    }

    [Serializable]
    public class Solid3D : Brep
    {
        public Solid3D(Point3D[] vertices, Edge[] edges, Face[] faces, Face[][] inners, bool isSolid, double rebuildTolerance) : base(vertices, edges, faces, inners, isSolid, rebuildTolerance) { }
    }

    [Serializable]
    public class Quad : Entity
    {
        public Quad(Point3D p1, Point3D p2, Point3D p3, Point3D p4) { Vertices = new[] { p1, p2, p3, p4 }; }
        public Quad(Quad another) : base(another) { Vertices = another.Vertices.Select(p => (Point3D)p.Clone()).ToArray(); VisibleEdgeFlag = another.VisibleEdgeFlag; }
        public byte VisibleEdgeFlag { get; set; } = 15;
    }

    [Serializable]
    public class Triangle : Entity
    {
        public Triangle(Point3D p1, Point3D p2, Point3D p3) { Vertices = new[] { p1, p2, p3 }; }
        public byte VisibleEdgeFlag { get; set; } = 7;
        private Vector3D normal;
        public Vector3D Normal
        {
            get { if (normal != null) return normal; var n = Vector3D.Cross(new Vector3D(Vertices[0], Vertices[1]), new Vector3D(Vertices[0], Vertices[2])); n.Normalize(); return n; }
            set { normal = value; }
        }
    }

    [Serializable]
    public class Bar : Entity
    {
        public Bar(Point3D startPoint, Point3D endPoint, double radius, int slices) { Vertices = new[] { startPoint, endPoint }; Radius = radius; Slices = slices; }
        public Point3D StartPoint => Vertices[0];
        public Point3D EndPoint => Vertices[1];
        public double Radius { get; set; }
        public int Slices { get; set; }
        protected override IEnumerable<Point3D> BoxPoints()
        {
            foreach (var p in Vertices) { yield return p - new Vector3D(Radius, Radius, Radius); yield return p + new Vector3D(Radius, Radius, Radius); }
        }
    }

    [Serializable]
    public class ConicalBar : Entity
    {
        public ConicalBar(Point3D startPoint, Point3D endPoint, double bottomRadius, double topRadius, int slices) { Vertices = new[] { startPoint, endPoint }; Radius = bottomRadius; TopRadius = topRadius; Slices = slices; }
        public Point3D StartPoint => Vertices[0];
        public Point3D EndPoint => Vertices[1];
        public double Radius { get; set; }
        public double TopRadius { get; set; }
        public int Slices { get; set; }
    }

    [Serializable]
    public class Joint : Entity
    {
        public Joint(Point3D position, double radius, int subdivisionLevel) { Vertices = new[] { position }; Radius = radius; SubdivisionLevel = (byte)subdivisionLevel; }
        public Point3D Position => Vertices[0];
        public double Radius { get; set; }
        public byte SubdivisionLevel { get; set; }
        protected override IEnumerable<Point3D> BoxPoints() { var p = Vertices[0]; var r = new Vector3D(Radius, Radius, Radius); yield return p - r; yield return p + r; }
    }

    /// <summary>A ghost of a block: a name and nothing drawn.</summary>

    [Serializable]
    public class Ghost : Entity
    {
        public Ghost(string description) { Description = description; }
        public string Description { get; set; }
    }

    // ---------------------------------------------------------------- NURBS surfaces
    [Serializable]
    public class Surface : Entity, IFace
    {
        public int DegreeU { get; set; }
        public int DegreeV { get; set; }
        public double[] KnotVectorU { get; set; }
        public double[] KnotVectorV { get; set; }
        public Point4D[,] ControlPoints { get; set; }
        public Region Trimming { get; set; }
        public Surface() { }
        public Surface(int degreeU, double[] knotsU, int degreeV, double[] knotsV, Point4D[,] controlPoints) { DegreeU = degreeU; KnotVectorU = knotsU; DegreeV = degreeV; KnotVectorV = knotsV; ControlPoints = controlPoints; }
        protected override IEnumerable<Point3D> BoxPoints() => ControlPoints == null ? Vertices : ControlPoints.Cast<Point4D>().Where(p => p != null).Select(p => p.Euclid);
        public override void TransformBy(Transformation transform)
        {
            if (ControlPoints != null)
                for (int i = 0; i < ControlPoints.GetLength(0); i++) for (int j = 0; j < ControlPoints.GetLength(1); j++)
                    {
                        var c = ControlPoints[i, j]; if (c == null) continue;
                        ControlPoints[i, j] = new Point4D(transform * c.Euclid, c.W);
                    }
            Trimming?.TransformBy(transform);
            base.TransformBy(transform);
        }
        /// <summary>Trim-loop conversion of old files: kernel work, the trimming is taken over as it is.</summary>
        public static void AdjustTrimLoopsGenericAndRevolved(Surface source, Surface target) { if (target != null && source != null) target.Trimming = source.Trimming; }
    }

    [Serializable]
    public class PlanarSurface : Surface
    {
        public Plane Plane { get; set; }
        public PlanarSurface(int degreeU, double[] knotsU, int degreeV, double[] knotsV, Point4D[,] controlPoints, Plane plane) : base(degreeU, knotsU, degreeV, knotsV, controlPoints) { Plane = plane; }
        public override void TransformBy(Transformation transform) { Plane = (Plane)Plane?.Clone(); Plane?.TransformBy(transform); base.TransformBy(transform); }
    }

    [Serializable]
    public class CylindricalSurface : RevolvedSurface
    {
        public double Radius { get; set; }
        public CylindricalSurface(int degreeU, double[] knotsU, int degreeV, double[] knotsV, Point4D[,] controlPoints, ICurve generatrix, double radius, Plane seamPlane) : base(degreeU, knotsU, degreeV, knotsV, controlPoints, generatrix, seamPlane) { Radius = radius; }
    }

    [Serializable]
    public class RevolvedSurface : Surface
    {
        public ICurve Generatrix { get; set; }
        public Plane SeamPlane { get; set; }
        public RevolvedSurface(int degreeU, double[] knotsU, int degreeV, double[] knotsV, Point4D[,] controlPoints, ICurve generatrix, Plane seamPlane) : base(degreeU, knotsU, degreeV, knotsV, controlPoints) { Generatrix = generatrix; SeamPlane = seamPlane; }
        public override void TransformBy(Transformation transform) { Generatrix?.TransformBy(transform); SeamPlane = (Plane)SeamPlane?.Clone(); SeamPlane?.TransformBy(transform); base.TransformBy(transform); }
    }

    [Serializable]
    public class TabulatedSurface : Surface
    {
        public Vector3D Generatrix { get; set; }
        public ICurve Directrix { get; set; }
        public TabulatedSurface(int degreeU, double[] knotsU, int degreeV, double[] knotsV, Point4D[,] controlPoints, Vector3D generatrix, ICurve directrix) : base(degreeU, knotsU, degreeV, knotsV, controlPoints) { Generatrix = generatrix; Directrix = directrix; }
        public override void TransformBy(Transformation transform) { if (Generatrix != null) Generatrix = transform * Generatrix; Directrix?.TransformBy(transform); base.TransformBy(transform); }
    }

    [Serializable]
    public class ConicalSurface : RevolvedSurface
    {
        public double Radius { get; set; }
        public double HalfAngle { get; set; }
        public Point3D Tip { get; set; }
        public ConicalSurface(int degreeU, double[] knotsU, int degreeV, double[] knotsV, Point4D[,] controlPoints, ICurve generatrix, double radius, Plane seamPlane, double halfAngle, Point3D tip) : base(degreeU, knotsU, degreeV, knotsV, controlPoints, generatrix, seamPlane) { Radius = radius; HalfAngle = halfAngle; Tip = tip; }
        public override void TransformBy(Transformation transform) { if (Tip != null) Tip = transform * Tip; base.TransformBy(transform); }
    }

    [Serializable]
    public class SphericalSurface : RevolvedSurface
    {
        public double Radius { get; set; }
        public SphericalSurface(int degreeU, double[] knotsU, int degreeV, double[] knotsV, Point4D[,] controlPoints, ICurve generatrix, double radius, Plane seamPlane) : base(degreeU, knotsU, degreeV, knotsV, controlPoints, generatrix, seamPlane) { Radius = radius; }
    }

    [Serializable]
    public class ToroidalSurface : RevolvedSurface
    {
        public double MajorRadius { get; set; }
        public double MinorRadius { get; set; }
        /// <summary>Full torus when the major radius exceeds the minor one (the generating circle does not cross the axis).</summary>
        public torusType Type => MajorRadius > MinorRadius ? torusType.FullTorus : MajorRadius == MinorRadius ? torusType.HornTorus : torusType.SpindleTorus;
        public ToroidalSurface(int degreeU, double[] knotsU, int degreeV, double[] knotsV, Point4D[,] controlPoints, ICurve generatrix, double majorRadius, double minorRadius, Plane seamPlane) : base(degreeU, knotsU, degreeV, knotsV, controlPoints, generatrix, seamPlane) { MajorRadius = majorRadius; MinorRadius = minorRadius; }
    }

    // ---------------------------------------------------------------- block references
    [Serializable]
    public class BlockReference : Entity
    {
        public BlockReference(Point3D insertionPoint, string blockName, double rotationInRadians) : this(insertionPoint, blockName, 1, 1, 1, rotationInRadians) { }
        public BlockReference(double x, double y, double z, string blockName, double rotationInRadians) : this(new Point3D(x, y, z), blockName, rotationInRadians) { }
        public BlockReference(Point3D insertionPoint, string blockName, double sx, double sy, double sz, double rotationInRadians)
        {
            BlockName = blockName;
            Transformation = new Translation(insertionPoint.X, insertionPoint.Y, insertionPoint.Z) * new Rotation(rotationInRadians, Vector3D.AxisZ) * new Scaling(sx, sy, sz);
        }
        public BlockReference(Transformation transformation, string blockName) { BlockName = blockName; Transformation = transformation; }
        public BlockReference(BlockReference another) : base(another) { BlockName = another.BlockName; Transformation = (Transformation)another.Transformation.Clone(); Attributes = new AttributeReferenceDictionary(another.Attributes); }

        public string BlockName { get; set; }
        public Transformation Transformation { get; set; } = new Identity();
        public AttributeReferenceDictionary Attributes { get; set; } = new AttributeReferenceDictionary();
        public Point3D InsertionPoint
        {
            get { return new Point3D(Transformation[0, 3], Transformation[1, 3], Transformation[2, 3]); }
            set { Transformation[0, 3] = value.X; Transformation[1, 3] = value.Y; Transformation[2, 3] = value.Z; }
        }
        public double Rotation => Math.Atan2(Transformation[1, 0], Transformation[0, 0]);

        /// <summary>Places the block's entities: its base point goes to the reference's transformation origin.</summary>
        private Transformation Placement(Block block)
        {
            var bp = block.BasePoint ?? new Point3D(0, 0, 0);
            return Transformation * new Translation(-bp.X, -bp.Y, -bp.Z);
        }

        /// <summary>The referenced block's entities placed by this reference (see Placement).</summary>
        public Entity[] GetEntities(BlockKeyedCollection blocks)
        {
            if (blocks == null || BlockName == null || !blocks.Contains(BlockName)) return new Entity[0];
            var result = new List<Entity>();
            var placement = Placement(blocks[BlockName]);
            foreach (var e in blocks[BlockName].Entities)
            {
                var c = (Entity)e.Clone(); c.TransformBy(placement); result.Add(c);
            }
            return result.ToArray();
        }
        public Entity[] Explode(BlockKeyedCollection blocks) => GetEntities(blocks);

        /// <summary>Box of the referenced block placed by this reference (blocks of the model handed in; see Placement).</summary>
        public void ComputeBoundingBox(BlockKeyedCollection blocks)
        {
            if (blocks == null || BlockName == null || !blocks.Contains(BlockName)) { boxMin = boxMax = null; return; }
            var pts = new List<Point3D>();
            var placement = Placement(blocks[BlockName]);
            foreach (var e in blocks[BlockName].Entities)
            {
                if (e is BlockReference br) br.ComputeBoundingBox(blocks); else e.Regen(0.0);
                if (e.BoxMin == null) continue;
                foreach (var c in Utility.GetBoundingBoxCorners(e.BoxMin, e.BoxMax)) pts.Add(placement * c);
            }
            if (pts.Count == 0) { boxMin = boxMax = null; return; }
            Utility.BoundingBox(pts, out var mn, out var mx); boxMin = mn; boxMax = mx;
        }
        public override void Regen(RegenParams data) { ComputeBoundingBox(data?.Blocks); }
        protected override IEnumerable<Point3D> BoxPoints() => new[] { InsertionPoint };
        public override Point3D BoxMin => boxMin ?? base.BoxMin;
        public override Point3D BoxMax => boxMax ?? base.BoxMax;
        public override void TransformBy(Transformation transform)
        {
            Transformation = transform * Transformation;
            foreach (var a in Attributes.Values) a?.TransformBy(transform);
            if (boxMin != null)
            {
                var pts = Utility.GetBoundingBoxCorners(boxMin, boxMax).Select(p => transform * p).ToList();
                Utility.BoundingBox(pts, out var mn, out var mx); boxMin = mn; boxMax = mx;
            }
        }
        public override object Clone()
        {
            var c = (BlockReference)base.Clone();
            c.Transformation = (Transformation)Transformation.Clone();
            c.Attributes = new AttributeReferenceDictionary();
            foreach (var kv in Attributes) c.Attributes[kv.Key] = kv.Value == null ? null : (AttributeReference)kv.Value.Clone();
            return c;
        }
    }

    [Serializable]
    public class TextureMappingData
    {
        public TextureMappingData(textureMappingType mappingMode, double scaleX, double scaleY, Point3D min, Point3D max) { MappingMode = mappingMode; ScaleX = scaleX; ScaleY = scaleY; Min = min; Max = max; }
        public textureMappingType MappingMode { get; set; }
        public double ScaleX { get; set; }
        public double ScaleY { get; set; }
        public Point3D Min { get; set; }
        public Point3D Max { get; set; }
        public Transformation Transformation { get; set; }
    }
}
