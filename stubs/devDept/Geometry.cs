// Stand-in for devDept.Geometry (Eyeshot's geometry library): points, vectors, planes,
// segments and transformations compute for real; surfaces only hold their data.
using System;
using System.Collections.Generic;
using System.Linq;

namespace devDept.Geometry
{
    /// <summary>
    /// Provides double-precision points, vectors, planes, segments, polygons and 4x4
    /// transformations whose arithmetic is actually computed, alongside triangle and line index
    /// records, surface records that only store their parameters, and static helpers for polygon
    /// tests, bounding boxes and tolerances. Vector3D derives from Point3D, which derives from
    /// Point2D, so a vector can go wherever a point is expected; multiplying a Transformation by a
    /// Point3D checks the runtime type and applies translation and the homogeneous divide only when
    /// the object is not a Vector3D. Plane keeps an origin plus an X, Y, Z frame that its
    /// non-default constructors and TransformBy rebuild through Set, which normalizes the X axis
    /// and recomputes Z and Y by cross products, while its property setters store axes unchecked.
    /// Intersection and containment tests use fixed tolerances such as 1e-9 and 1e-12 for
    /// parallelism and parameter bounds, and point equality needs the same runtime type as well as
    /// exactly equal coordinates.
    /// </summary>
    public enum linearUnitsType { Unitless, Inches, Feet, Miles, Millimeters, Centimeters, Meters, Kilometers, Microinches, Mils, Yards }
    public enum pointStatusType { Outside, Inside, OnBoundary }
    public enum lineWeightPrintingUnitsType { Pixels, MillimetersOnPaper, DrawingUnits }

    [Serializable]
    public class Point2D : IComparable<Point2D>, ICloneable
    {
        public double X, Y;
        public Point2D() { }
        public Point2D(double x, double y) { X = x; Y = y; }
        public Point2D(Point2D p) { X = p.X; Y = p.Y; }
        public static Point2D Origin => new Point2D(0, 0);
        public virtual double this[int i]
        {
            get { return i == 0 ? X : Y; }
            set { if (i == 0) X = value; else Y = value; }
        }
        public double DistanceTo(Point2D p) => Math.Sqrt((X - p.X) * (X - p.X) + (Y - p.Y) * (Y - p.Y));
        public static double Distance(Point2D a, Point2D b) => a.DistanceTo(b);
        public virtual object Clone() => new Point2D(X, Y);
        /// <summary>Foot of the perpendicular on the segment's line.</summary>
        public Point2D ProjectTo(Segment2D s)
        {
            double dx = s.P1.X - s.P0.X, dy = s.P1.Y - s.P0.Y, l2 = dx * dx + dy * dy;
            double t = l2 == 0 ? 0 : ((X - s.P0.X) * dx + (Y - s.P0.Y) * dy) / l2;
            return new Point2D(s.P0.X + dx * t, s.P0.Y + dy * t);
        }
        public double DistanceTo(Segment2D s) => s.DistanceTo(this);
        /// <summary>Issues the point as a GL vertex: nothing drawn here.</summary>
        public void DrawGL() { }
        public virtual bool IsValid() => !double.IsNaN(X) && !double.IsNaN(Y) && !double.IsInfinity(X) && !double.IsInfinity(Y);
        public virtual void TransformBy(Transformation t) { var r = t * new Point3D(X, Y, 0); X = r.X; Y = r.Y; }
        public static Point2D operator +(Point2D a, Point2D b) => new Point2D(a.X + b.X, a.Y + b.Y);
        public static Point2D operator -(Point2D a, Point2D b) => new Point2D(a.X - b.X, a.Y - b.Y);
        public static Point2D operator -(Point2D a) => new Point2D(-a.X, -a.Y);
        public static Point2D operator *(Point2D a, double d) => new Point2D(a.X * d, a.Y * d);
        public static Point2D operator *(double d, Point2D a) => new Point2D(a.X * d, a.Y * d);
        public static Point2D operator /(Point2D a, double d) => new Point2D(a.X / d, a.Y / d);
        public static Point2D MidPoint(Point2D a, Point2D b) => new Point2D((a.X + b.X) / 2, (a.Y + b.Y) / 2);
        public int CompareTo(Point2D other) { int c = X.CompareTo(other.X); return c != 0 ? c : Y.CompareTo(other.Y); }
        public override bool Equals(object obj) { var p = obj as Point2D; return p != null && p.GetType() == GetType() && EqualsCore(p); }
        protected virtual bool EqualsCore(Point2D p) => X == p.X && Y == p.Y;
        public override int GetHashCode() => X.GetHashCode() ^ (Y.GetHashCode() << 1);
        public override string ToString() => X + ", " + Y;
    }

    [Serializable]
    public class Point3D : Point2D, IComparable<Point3D>
    {
        public double Z;
        public Point3D() { }
        public Point3D(double x, double y) : base(x, y) { }
        public Point3D(double x, double y, double z) : base(x, y) { Z = z; }
        public Point3D(double[] xyz) : base(xyz[0], xyz[1]) { if (xyz.Length > 2) Z = xyz[2]; }
        public Point3D(Point3D p) : base(p.X, p.Y) { Z = p.Z; }
        public new static Point3D Origin => new Point3D(0, 0, 0);
        public override double this[int i]
        {
            get { return i == 0 ? X : i == 1 ? Y : Z; }
            set { if (i == 0) X = value; else if (i == 1) Y = value; else Z = value; }
        }
        public double DistanceTo(Point3D p) => Math.Sqrt((X - p.X) * (X - p.X) + (Y - p.Y) * (Y - p.Y) + (Z - p.Z) * (Z - p.Z));
        public static double Distance(Point3D a, Point3D b) => a.DistanceTo(b);
        public override object Clone() => new Point3D(X, Y, Z);
        /// <summary>Foot of the perpendicular on the segment's line.</summary>
        public Point3D ProjectTo(Segment3D s) => s.PointAt(s.Project(this));
        /// <summary>Distance to the plane (unsigned).</summary>
        public double DistanceTo(Plane p) => Math.Abs(p.DistanceTo(this));
        /// <summary>Distance to the bounded segment.</summary>
        public double DistanceTo(Segment3D s) => s.DistanceTo(this);
        public void Rotate(double angleInRadians, Vector3D axis) { TransformBy(new Rotation(angleInRadians, axis)); }
        public void Rotate(double angleInRadians, Vector3D axis, Point3D center) { TransformBy(new Rotation(angleInRadians, axis, center)); }
        public void Rotate(double angleInRadians, Point3D axisStart, Point3D axisEnd) { TransformBy(new Rotation(angleInRadians, new Vector3D(axisStart, axisEnd), axisStart)); }
        public void Translate(double dx, double dy, double dz = 0) { X += dx; Y += dy; Z += dz; }
        public void Scale(double factor) { X *= factor; Y *= factor; Z *= factor; }
        public override bool IsValid() => base.IsValid() && !double.IsNaN(Z) && !double.IsInfinity(Z);
        public override void TransformBy(Transformation t) { var r = t * this; X = r.X; Y = r.Y; Z = r.Z; }
        public Point2D AsPoint2D => new Point2D(X, Y);
        public Vector3D AsVector => new Vector3D(X, Y, Z);
        public double[] ToArray() => new[] { X, Y, Z };
        public static Point3D operator +(Point3D a, Point3D b) => new Point3D(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Point3D operator +(Point3D a, Vector3D b) => new Point3D(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Point3D operator -(Point3D a, Point3D b) => new Point3D(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Point3D operator -(Point3D a, Vector3D b) => new Point3D(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Point3D operator -(Point3D a) => new Point3D(-a.X, -a.Y, -a.Z);
        public static Point3D operator *(Point3D a, double d) => new Point3D(a.X * d, a.Y * d, a.Z * d);
        public static Point3D operator *(double d, Point3D a) => new Point3D(a.X * d, a.Y * d, a.Z * d);
        public static Point3D operator /(Point3D a, double d) => new Point3D(a.X / d, a.Y / d, a.Z / d);
        public static Point3D MidPoint(Point3D a, Point3D b) => new Point3D((a.X + b.X) / 2, (a.Y + b.Y) / 2, (a.Z + b.Z) / 2);
        public int CompareTo(Point3D other) { int c = base.CompareTo(other); return c != 0 ? c : Z.CompareTo(other.Z); }
        protected override bool EqualsCore(Point2D p) => base.EqualsCore(p) && Z == ((Point3D)p).Z;
        public override int GetHashCode() => base.GetHashCode() ^ (Z.GetHashCode() << 2);
        public override string ToString() => X + ", " + Y + ", " + Z;
        public static bool AreEqual(Point3D a, Point3D b, double tol) => a.DistanceTo(b) <= tol;
    }

    [Serializable]
    public class Point4D : Point3D
    {
        public double W = 1;
        public Point4D() { }
        public Point4D(double x, double y, double z, double w) : base(x, y, z) { W = w; }
        public Point4D(Point3D p, double w) : base(p.X, p.Y, p.Z) { W = w; }
        public override object Clone() => new Point4D(X, Y, Z, W);
        /// <summary>The Euclidean point (coordinates as stored).</summary>
        public Point3D Euclid { get { return new Point3D(X, Y, Z); } set { X = value.X; Y = value.Y; Z = value.Z; } }
        protected override bool EqualsCore(Point2D p) => base.EqualsCore(p) && W == ((Point4D)p).W;
    }

    /// <summary>A tessellation vertex: position, normal and texture coordinates.</summary>
    [Serializable]
    public class PointNormalUv : Point3D
    {
        public double Nx, Ny, Nz, U, V;
        public PointNormalUv(double x, double y, double z, double nx, double ny, double nz) : base(x, y, z) { Nx = nx; Ny = ny; Nz = nz; }
        public override object Clone() => new PointNormalUv(X, Y, Z, Nx, Ny, Nz) { U = U, V = V };
    }

    [Serializable]
    public class Vector2D : Point2D
    {
        public Vector2D() { }
        public Vector2D(double x, double y) : base(x, y) { }
        public Vector2D(Point2D from, Point2D to) : base(to.X - from.X, to.Y - from.Y) { }
        public static Vector2D AxisX => new Vector2D(1, 0);
        public static Vector2D AxisY => new Vector2D(0, 1);
        public double Length { get { return Math.Sqrt(X * X + Y * Y); } set { double l = Length; if (l > 0) { X *= value / l; Y *= value / l; } } }
        public bool Normalize() { double l = Length; if (l == 0) return false; X /= l; Y /= l; return true; }
        public override object Clone() => new Vector2D(X, Y);
        public static double Dot(Vector2D a, Vector2D b) => a.X * b.X + a.Y * b.Y;
        public static double Cross(Vector2D a, Vector2D b) => a.X * b.Y - a.Y * b.X;
        public static double AngleBetween(Vector2D a, Vector2D b)
        {
            double d = a.Length * b.Length; if (d == 0) return 0;
            return Math.Acos(Math.Max(-1, Math.Min(1, Dot(a, b) / d)));
        }
        public static double SignedAngleBetween(Vector2D a, Vector2D b) => Math.Atan2(Cross(a, b), Dot(a, b));
        public static bool AreParallel(Vector2D a, Vector2D b, double tol = 1e-9) => Math.Abs(Cross(a, b)) <= tol * Math.Max(1, a.Length * b.Length);
        public Vector2D PerpendicularVector => new Vector2D(-Y, X);
        public static Vector2D operator +(Vector2D a, Vector2D b) => new Vector2D(a.X + b.X, a.Y + b.Y);
        public static Vector2D operator -(Vector2D a, Vector2D b) => new Vector2D(a.X - b.X, a.Y - b.Y);
        public static Vector2D operator -(Vector2D a) => new Vector2D(-a.X, -a.Y);
        public static Vector2D operator *(Vector2D a, double d) => new Vector2D(a.X * d, a.Y * d);
        public static Vector2D operator *(double d, Vector2D a) => new Vector2D(a.X * d, a.Y * d);
        public static Vector2D operator /(Vector2D a, double d) => new Vector2D(a.X / d, a.Y / d);
        public static Point2D operator +(Point2D p, Vector2D v) => new Point2D(p.X + v.X, p.Y + v.Y);
    }

    [Serializable]
    public class Vector3D : Point3D
    {
        public Vector3D() { }
        public Vector3D(double x, double y) : base(x, y, 0) { }
        public Vector3D(double x, double y, double z) : base(x, y, z) { }
        public Vector3D(Point3D from, Point3D to) : base(to.X - from.X, to.Y - from.Y, to.Z - from.Z) { }
        public Vector3D(Point3D p) : base(p.X, p.Y, p.Z) { }
        public static Vector3D AxisX => new Vector3D(1, 0, 0);
        public static Vector3D AxisY => new Vector3D(0, 1, 0);
        public static Vector3D AxisZ => new Vector3D(0, 0, 1);
        public static Vector3D AxisMinusX => new Vector3D(-1, 0, 0);
        public static Vector3D AxisMinusY => new Vector3D(0, -1, 0);
        public static Vector3D AxisMinusZ => new Vector3D(0, 0, -1);
        public new static Vector3D Origin => new Vector3D(0, 0, 0);
        public double Length { get { return Math.Sqrt(X * X + Y * Y + Z * Z); } set { double l = Length; if (l > 0) { X *= value / l; Y *= value / l; Z *= value / l; } } }
        public bool IsZero => X == 0 && Y == 0 && Z == 0;
        public bool Normalize() { double l = Length; if (l == 0) return false; X /= l; Y /= l; Z /= l; return true; }
        public void Negate() { X = -X; Y = -Y; Z = -Z; }
        public override object Clone() => new Vector3D(X, Y, Z);
        public static Vector3D Cross(Vector3D a, Vector3D b) => new Vector3D(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        public static double Dot(Vector3D a, Vector3D b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        public static double AngleBetween(Vector3D a, Vector3D b)
        {
            double d = a.Length * b.Length; if (d == 0) return 0;
            return Math.Acos(Math.Max(-1, Math.Min(1, Dot(a, b) / d)));
        }
        public static double AngleBetween(Vector3D a, Vector3D b, Vector3D normal)
        {
            double ang = AngleBetween(a, b);
            return Dot(Cross(a, b), normal) < 0 ? 2 * Math.PI - ang : ang;
        }
        public static double SignedAngleBetween(Vector3D a, Vector3D b, Vector3D normal)
        {
            double ang = AngleBetween(a, b);
            return Dot(Cross(a, b), normal) < 0 ? -ang : ang;
        }
        public static bool AreParallel(Vector3D a, Vector3D b) => AreParallel(a, b, 1e-9);
        public static bool AreParallel(Vector3D a, Vector3D b, double tol)
        {
            double la = a.Length, lb = b.Length; if (la == 0 || lb == 0) return true;
            return Cross(a, b).Length <= tol * la * lb;
        }
        public static bool AreOrthogonal(Vector3D a, Vector3D b) => AreOrthogonal(a, b, 1e-9);
        public static bool AreOrthogonal(Vector3D a, Vector3D b, double tol)
        {
            double la = a.Length, lb = b.Length; if (la == 0 || lb == 0) return true;
            return Math.Abs(Dot(a, b)) <= tol * la * lb;
        }
        public static bool AreCoincident(Vector3D a, Vector3D b) => AreCoincident(a, b, 1e-9);
        public static bool AreCoincident(Vector3D a, Vector3D b, double tol) => AreParallel(a, b, tol) && Dot(a, b) > 0;
        public static Vector3D Subtract(Point3D a, Point3D b) => new Vector3D(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public Vector3D PerpendicularVector
        {
            get
            {
                var v = Math.Abs(X) < 0.9 ? AxisX : AxisY;
                var c = Cross(this, v); c.Normalize(); return c;
            }
        }
        public static Vector3D operator +(Vector3D a, Vector3D b) => new Vector3D(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3D operator -(Vector3D a, Vector3D b) => new Vector3D(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3D operator -(Vector3D a) => new Vector3D(-a.X, -a.Y, -a.Z);
        public static Vector3D operator *(Vector3D a, double d) => new Vector3D(a.X * d, a.Y * d, a.Z * d);
        public static Vector3D operator *(double d, Vector3D a) => new Vector3D(a.X * d, a.Y * d, a.Z * d);
        public static Vector3D operator /(Vector3D a, double d) => new Vector3D(a.X / d, a.Y / d, a.Z / d);
        public static double operator *(Vector3D a, Vector3D b) => Dot(a, b);
    }

    [Serializable]
    public class Interval : ICloneable
    {
        public double t0, t1;
        public Interval() { }
        public Interval(double t0, double t1) { this.t0 = t0; this.t1 = t1; }
        public double Min => Math.Min(t0, t1);
        public double Max => Math.Max(t0, t1);
        public double Length => t1 - t0;
        public double Mid => (t0 + t1) / 2;
        public bool Contains(double t) => t >= Min && t <= Max;
        public object Clone() => new Interval(t0, t1);
        public override string ToString() => t0 + ", " + t1;
    }

    [Serializable]
    public class Size3D
    {
        public double X, Y, Z;
        public Size3D() { }
        public Size3D(double x, double y, double z) { X = x; Y = y; Z = z; }
        public Size3D(Point3D min, Point3D max) { X = max.X - min.X; Y = max.Y - min.Y; Z = max.Z - min.Z; }
        public double Diagonal => Math.Sqrt(X * X + Y * Y + Z * Z);
        public double Max => Math.Max(X, Math.Max(Y, Z));
    }

    [Serializable]
    public class Plane : ICloneable
    {
        private Point3D origin = new Point3D();
        private Vector3D axisX = Vector3D.AxisX, axisY = Vector3D.AxisY, axisZ = Vector3D.AxisZ;

        public Plane() { }
        public Plane(Point3D origin, Vector3D normal)
        {
            var z = (Vector3D)normal.Clone(); z.Normalize();
            Vector3D x;
            if (Math.Abs(z.X) < 1.0 / 64 && Math.Abs(z.Y) < 1.0 / 64) x = Vector3D.Cross(Vector3D.AxisY, z); // arbitrary axis rule
            else x = Vector3D.Cross(Vector3D.AxisZ, z);
            x.Normalize();
            Set(origin, x, Vector3D.Cross(z, x));
        }
        public Plane(Point3D origin, Vector3D xAxis, Vector3D yAxis) { Set(origin, xAxis, yAxis); }
        public Plane(Point3D p1, Point3D p2, Point3D p3) { Set(p1, new Vector3D(p1, p2), new Vector3D(p1, p3)); }
        public Plane(double a, double b, double c, double d)
        {
            var n = new Vector3D(a, b, c); double l2 = n.X * n.X + n.Y * n.Y + n.Z * n.Z;
            var o = new Point3D(-a * d / l2, -b * d / l2, -c * d / l2);
            var p = new Plane(o, n); Set(p.origin, p.axisX, p.axisY);
        }
        /// <summary>Sets the plane through three points (origin at the first).</summary>
        public void CreateFromPoints(Point3D p1, Point3D p2, Point3D p3) { Set(p1, new Vector3D(p1, p2), new Vector3D(p1, p3)); }
        private void Set(Point3D o, Vector3D x, Vector3D y)
        {
            origin = (Point3D)o.Clone();
            var xa = (Vector3D)x.Clone(); xa.Normalize();
            var za = Vector3D.Cross(xa, y); za.Normalize();
            var ya = Vector3D.Cross(za, xa); ya.Normalize();
            axisX = xa; axisY = ya; axisZ = za;
        }

        public static Plane XY => new Plane(new Point3D(0, 0, 0), Vector3D.AxisX, Vector3D.AxisY);
        public static Plane XZ => new Plane(new Point3D(0, 0, 0), Vector3D.AxisX, Vector3D.AxisZ);
        public static Plane YZ => new Plane(new Point3D(0, 0, 0), Vector3D.AxisY, Vector3D.AxisZ);
        public static Plane ZX => new Plane(new Point3D(0, 0, 0), Vector3D.AxisZ, Vector3D.AxisX);
        public static Plane YX => new Plane(new Point3D(0, 0, 0), Vector3D.AxisY, Vector3D.AxisX);
        public static Plane ZY => new Plane(new Point3D(0, 0, 0), Vector3D.AxisZ, Vector3D.AxisY);

        public Point3D Origin { get { return origin; } set { origin = value; } }
        public Vector3D AxisX { get { return axisX; } set { axisX = value; } }
        public Vector3D AxisY { get { return axisY; } set { axisY = value; } }
        public Vector3D AxisZ { get { return axisZ; } set { axisZ = value; } }
        public Vector3D Normal => axisZ;
        public double D => -(axisZ.X * origin.X + axisZ.Y * origin.Y + axisZ.Z * origin.Z);
        /// <summary>a, b, c, d of ax + by + cz + d = 0</summary>
        public double[] Equation => new[] { axisZ.X, axisZ.Y, axisZ.Z, D };

        public Point3D PointAt(double u, double v) => origin + axisX * u + axisY * v;
        public Point3D PointAt(Point2D p) => PointAt(p.X, p.Y);
        public Point2D Project(Point3D p)
        {
            var d = new Vector3D(origin, p);
            return new Point2D(Vector3D.Dot(d, axisX), Vector3D.Dot(d, axisY));
        }
        public Point3D ProjectPoint(Point3D p) => PointAt(Project(p));
        public double DistanceTo(Point3D p) => Vector3D.Dot(new Vector3D(origin, p), axisZ);
        /// <summary>Moves the plane along its normal; returns it.</summary>
        public Plane Offset(double amount) { origin = origin + axisZ * amount; return this; }
        public void Flip() { axisX = -axisX; axisZ = -axisZ; }
        public void Translate(double dx, double dy, double dz) { origin = new Point3D(origin.X + dx, origin.Y + dy, origin.Z + dz); }
        public void Translate(Vector3D v) { Translate(v.X, v.Y, v.Z); }
        public void Rotate(double angle, Vector3D axis) { TransformBy(new Rotation(angle, axis)); }
        public void Rotate(double angle, Vector3D axis, Point3D center) { TransformBy(new Rotation(angle, axis, center)); }
        public void TransformBy(Transformation t)
        {
            var o = t * origin; var x = t * axisX; var y = t * axisY;
            Set(o, x, y);
        }
        public bool IsValid() => axisZ.Length > 0 && origin.IsValid();
        public bool Contains(Point3D p, double tol = 1e-6) => Math.Abs(DistanceTo(p)) <= tol;
        public Segment3D IntersectWith(Plane other)
        {
            var dir = Vector3D.Cross(axisZ, other.axisZ);
            if (dir.Length < 1e-12) return null;
            // point on both planes
            var n1 = axisZ; var n2 = other.axisZ;
            double d1 = Vector3D.Dot(n1, origin.AsVector), d2 = Vector3D.Dot(n2, other.origin.AsVector);
            var p = (Vector3D.Cross(n2, dir) * d1 + Vector3D.Cross(dir, n1) * d2) / Vector3D.Dot(dir, dir);
            dir.Normalize();
            return new Segment3D(new Point3D(p.X, p.Y, p.Z), new Point3D(p.X + dir.X, p.Y + dir.Y, p.Z + dir.Z));
        }
        public object Clone() => new Plane((Point3D)origin.Clone(), (Vector3D)axisX.Clone(), (Vector3D)axisY.Clone());
        public override string ToString() => "Origin: " + origin + " AxisZ: " + axisZ;
    }

    [Serializable]
    public class Segment2D : ICloneable
    {
        public Point2D P0, P1;
        public Segment2D() { P0 = new Point2D(); P1 = new Point2D(); }
        public Segment2D(Point2D p0, Point2D p1) { P0 = p0; P1 = p1; }
        public Segment2D(double x0, double y0, double x1, double y1) { P0 = new Point2D(x0, y0); P1 = new Point2D(x1, y1); }
        public double Length => P0.DistanceTo(P1);
        public Point2D MidPoint => new Point2D((P0.X + P1.X) / 2, (P0.Y + P1.Y) / 2);
        public Vector2D Direction { get { var v = new Vector2D(P0, P1); v.Normalize(); return v; } }
        public object Clone() => new Segment2D((Point2D)P0.Clone(), (Point2D)P1.Clone());
        public Point2D PointAt(double t) => new Point2D(P0.X + (P1.X - P0.X) * t, P0.Y + (P1.Y - P0.Y) * t);
        public double DistanceTo(Point2D p)
        {
            double dx = P1.X - P0.X, dy = P1.Y - P0.Y, l2 = dx * dx + dy * dy;
            double t = l2 == 0 ? 0 : Math.Max(0, Math.Min(1, ((p.X - P0.X) * dx + (p.Y - P0.Y) * dy) / l2));
            return p.DistanceTo(PointAt(t));
        }
        public void Reverse() { var t = P0; P0 = P1; P1 = t; }

        /// <summary>Intersection of two bounded segments; false where they do not meet.</summary>
        public static bool Intersection(Segment2D a, Segment2D b, out Point2D intPoint)
        {
            intPoint = null;
            double r_x = a.P1.X - a.P0.X, r_y = a.P1.Y - a.P0.Y, s_x = b.P1.X - b.P0.X, s_y = b.P1.Y - b.P0.Y;
            double den = r_x * s_y - r_y * s_x;
            if (Math.Abs(den) < 1e-12) return false;
            double qpx = b.P0.X - a.P0.X, qpy = b.P0.Y - a.P0.Y;
            double t = (qpx * s_y - qpy * s_x) / den, u = (qpx * r_y - qpy * r_x) / den;
            const double eps = 1e-9;
            if (t < -eps || t > 1 + eps || u < -eps || u > 1 + eps) return false;
            intPoint = new Point2D(a.P0.X + t * r_x, a.P0.Y + t * r_y);
            return true;
        }
        /// <summary>Intersection of the two infinite lines.</summary>
        public static bool IntersectionLine(Segment2D a, Segment2D b, out Point2D intPoint)
        {
            intPoint = null;
            double r_x = a.P1.X - a.P0.X, r_y = a.P1.Y - a.P0.Y, s_x = b.P1.X - b.P0.X, s_y = b.P1.Y - b.P0.Y;
            double den = r_x * s_y - r_y * s_x;
            if (Math.Abs(den) < 1e-12) return false;
            double qpx = b.P0.X - a.P0.X, qpy = b.P0.Y - a.P0.Y;
            double t = (qpx * s_y - qpy * s_x) / den;
            intPoint = new Point2D(a.P0.X + t * r_x, a.P0.Y + t * r_y);
            return true;
        }
    }

    [Serializable]
    public class Segment3D : ICloneable
    {
        public Point3D P0, P1;
        public Segment3D() { P0 = new Point3D(); P1 = new Point3D(); }
        public Segment3D(Point3D p0, Point3D p1) { P0 = p0; P1 = p1; }
        public Segment3D(double x0, double y0, double z0, double x1, double y1, double z1) { P0 = new Point3D(x0, y0, z0); P1 = new Point3D(x1, y1, z1); }
        public double Length => P0.DistanceTo(P1);
        public Point3D MidPoint => Point3D.MidPoint(P0, P1);
        public Vector3D Direction { get { var v = new Vector3D(P0, P1); v.Normalize(); return v; } }
        public object Clone() => new Segment3D((Point3D)P0.Clone(), (Point3D)P1.Clone());
        public Point3D PointAt(double t) => new Point3D(P0.X + (P1.X - P0.X) * t, P0.Y + (P1.Y - P0.Y) * t, P0.Z + (P1.Z - P0.Z) * t);
        public void Reverse() { var t = P0; P0 = P1; P1 = t; }
        public void TransformBy(Transformation t) { P0 = t * P0; P1 = t * P1; }
        public Segment2D Project(Plane plane) => new Segment2D(plane.Project(P0), plane.Project(P1));
        /// <summary>Parameter (0 at P0, 1 at P1) of the point's projection on the segment's line.</summary>
        public double Project(Point3D p) => ClosestParameter(p);
        public double ClosestParameter(Point3D p)
        {
            var d = new Vector3D(P0, P1); double l2 = Vector3D.Dot(d, d);
            return l2 == 0 ? 0 : Vector3D.Dot(new Vector3D(P0, p), d) / l2;
        }
        public Point3D ClosestPointTo(Point3D p) => PointAt(Math.Max(0, Math.Min(1, ClosestParameter(p))));
        public double DistanceTo(Point3D p) => p.DistanceTo(ClosestPointTo(p));
        public bool Contains(Point3D p, double tol = 1e-6) => DistanceTo(p) <= tol;

        /// <summary>Intersection of the segment's line with a plane.</summary>
        public bool IntersectWith(Plane plane, bool segmentOnly, out Point3D intPoint)
        {
            intPoint = null;
            var d = new Vector3D(P0, P1);
            double den = Vector3D.Dot(plane.AxisZ, d);
            if (Math.Abs(den) < 1e-12) return false;
            double t = -plane.DistanceTo(P0) / den;
            if (segmentOnly && (t < -1e-9 || t > 1 + 1e-9)) return false;
            intPoint = PointAt(t);
            return true;
        }
        public bool IntersectWith(Plane plane, out Point3D intPoint) => IntersectWith(plane, true, out intPoint);

        /// <summary>Closest points of two bounded segments: true where they meet within tolerance.</summary>
        public static bool Intersection(Segment3D a, Segment3D b, out Point3D intPoint) => Intersection(a, b, 1e-6, out intPoint);
        public static bool Intersection(Segment3D a, Segment3D b, double tol, out Point3D intPoint)
        {
            intPoint = null;
            if (!ClosestPoints(a, b, true, out var pa, out var pb)) return false;
            if (pa.DistanceTo(pb) > tol) return false;
            intPoint = Point3D.MidPoint(pa, pb);
            return true;
        }
        /// <summary>Intersection of the two infinite lines.</summary>
        public static bool IntersectionLine(Segment3D a, Segment3D b, out Point3D intPoint)
        {
            intPoint = null;
            if (!ClosestPoints(a, b, false, out var pa, out var pb)) return false;
            if (pa.DistanceTo(pb) > 1e-6) return false;
            intPoint = Point3D.MidPoint(pa, pb);
            return true;
        }
        /// <summary>Closest points of the two segments' lines; false for parallel lines.</summary>
        public static bool Intersection(Segment3D a, Segment3D b, bool lines, out Point3D pointOnA, out Point3D pointOnB)
            => ClosestPoints(a, b, false, out pointOnA, out pointOnB);
        private static bool ClosestPoints(Segment3D a, Segment3D b, bool bounded, out Point3D pa, out Point3D pb)
        {
            pa = pb = null;
            var d1 = new Vector3D(a.P0, a.P1); var d2 = new Vector3D(b.P0, b.P1); var r = new Vector3D(b.P0, a.P0);
            double aa = Vector3D.Dot(d1, d1), e = Vector3D.Dot(d2, d2), f = Vector3D.Dot(d2, r);
            double c = Vector3D.Dot(d1, r), bb = Vector3D.Dot(d1, d2);
            double den = aa * e - bb * bb;
            if (aa == 0 || e == 0 || Math.Abs(den) < 1e-12 * aa * e) return false;
            double s = (bb * f - c * e) / den, t = (aa * f - bb * c) / den;
            if (bounded && (s < -1e-9 || s > 1 + 1e-9 || t < -1e-9 || t > 1 + 1e-9)) return false;
            pa = a.PointAt(s); pb = b.PointAt(t);
            return true;
        }
    }

    [Serializable]
    public class Polygon2D
    {
        public Point2D[] Points;
        public Polygon2D(IList<Point2D> points) { Points = points.ToArray(); }
        public double Area
        {
            get
            {
                double a = 0; int n = Points.Length;
                for (int i = 0; i < n; i++) { var p = Points[i]; var q = Points[(i + 1) % n]; a += p.X * q.Y - q.X * p.Y; }
                return a / 2;
            }
        }
        public bool IsOrientedClockwise => Area < 0;
        public Point2D Min { get; private set; }
        public Point2D Max { get; private set; }
        public void UpdateBoundingRect()
        {
            Min = new Point2D(Points.Min(p => p.X), Points.Min(p => p.Y));
            Max = new Point2D(Points.Max(p => p.X), Points.Max(p => p.Y));
        }
        public bool Contains(Point2D p) => Utility.PointInPolygon(p, Points) != pointStatusType.Outside;
    }

    /// <summary>A 4x4 matrix, row-major; points are transformed as columns.</summary>
    [Serializable]
    public class Transformation : ICloneable
    {
        protected double[,] m = new double[4, 4];
        public Transformation() { Identity(); }
        public Transformation(double[,] matrix) { Array.Copy(matrix, m, 16); }
        public Transformation(double[] matrix) { for (int i = 0; i < 16; i++) m[i / 4, i % 4] = matrix[i]; }
        public Transformation(Point3D origin, Vector3D xAxis, Vector3D yAxis, Vector3D zAxis)
        {
            Identity();
            m[0, 0] = xAxis.X; m[1, 0] = xAxis.Y; m[2, 0] = xAxis.Z;
            m[0, 1] = yAxis.X; m[1, 1] = yAxis.Y; m[2, 1] = yAxis.Z;
            m[0, 2] = zAxis.X; m[1, 2] = zAxis.Y; m[2, 2] = zAxis.Z;
            m[0, 3] = origin.X; m[1, 3] = origin.Y; m[2, 3] = origin.Z;
        }
        public double this[int row, int col] { get { return m[row, col]; } set { m[row, col] = value; } }
        /// <summary>The transformation's own array: writes into it change this transformation.</summary>
        public double[,] Matrix { get { return m; } set { Array.Copy(value, m, 16); } }
        public double[] MatrixAsVectorByColumn { get { var r = new double[16]; for (int c = 0; c < 4; c++) for (int rr = 0; rr < 4; rr++) r[c * 4 + rr] = m[rr, c]; return r; } }
        public double[] MatrixAsVectorByRow { get { var r = new double[16]; for (int i = 0; i < 16; i++) r[i] = m[i / 4, i % 4]; return r; } }
        public void Identity() { Array.Clear(m, 0, 16); for (int i = 0; i < 4; i++) m[i, i] = 1; }
        public bool IsIdentity() { for (int i = 0; i < 4; i++) for (int j = 0; j < 4; j++) if (Math.Abs(m[i, j] - (i == j ? 1 : 0)) > 1e-12) return false; return true; }
        public Vector3D ComponentX => new Vector3D(m[0, 0], m[1, 0], m[2, 0]);
        public Vector3D ComponentY => new Vector3D(m[0, 1], m[1, 1], m[2, 1]);
        public Vector3D ComponentZ => new Vector3D(m[0, 2], m[1, 2], m[2, 2]);
        public Vector3D Translation => new Vector3D(m[0, 3], m[1, 3], m[2, 3]);
        public void GetComponents(out Point3D origin, out Vector3D xAxis, out Vector3D yAxis, out Vector3D zAxis)
        {
            origin = new Point3D(m[0, 3], m[1, 3], m[2, 3]); xAxis = ComponentX; yAxis = ComponentY; zAxis = ComponentZ;
        }

        public void Invert()
        {
            var a = new double[4, 8];
            for (int i = 0; i < 4; i++) { for (int j = 0; j < 4; j++) a[i, j] = m[i, j]; a[i, i + 4] = 1; }
            for (int c = 0; c < 4; c++)
            {
                int piv = c; for (int r = c + 1; r < 4; r++) if (Math.Abs(a[r, c]) > Math.Abs(a[piv, c])) piv = r;
                if (Math.Abs(a[piv, c]) < 1e-300) throw new InvalidOperationException("Matrix is singular.");
                for (int j = 0; j < 8; j++) { var t = a[c, j]; a[c, j] = a[piv, j]; a[piv, j] = t; }
                double d = a[c, c]; for (int j = 0; j < 8; j++) a[c, j] /= d;
                for (int r = 0; r < 4; r++) if (r != c) { double f = a[r, c]; if (f != 0) for (int j = 0; j < 8; j++) a[r, j] -= f * a[c, j]; }
            }
            for (int i = 0; i < 4; i++) for (int j = 0; j < 4; j++) m[i, j] = a[i, j + 4];
        }
        /// <summary>Sets this to the transform that maps one plane's frame, origin included, onto the other's.</summary>
        public void Rotation(Plane from, Plane to) { Matrix = new Align3D(from, to).Matrix; }
        public Transformation Inverse() { var t = (Transformation)Clone(); t.Invert(); return t; }
        public void Transpose() { for (int i = 0; i < 4; i++) for (int j = i + 1; j < 4; j++) { var t = m[i, j]; m[i, j] = m[j, i]; m[j, i] = t; } }

        public Point3D Apply(Point3D p)
        {
            double x = m[0, 0] * p.X + m[0, 1] * p.Y + m[0, 2] * p.Z + m[0, 3];
            double y = m[1, 0] * p.X + m[1, 1] * p.Y + m[1, 2] * p.Z + m[1, 3];
            double z = m[2, 0] * p.X + m[2, 1] * p.Y + m[2, 2] * p.Z + m[2, 3];
            double w = m[3, 0] * p.X + m[3, 1] * p.Y + m[3, 2] * p.Z + m[3, 3];
            if (w != 1 && w != 0) { x /= w; y /= w; z /= w; }
            return new Point3D(x, y, z);
        }
        public Vector3D Apply(Vector3D v) => new Vector3D(
            m[0, 0] * v.X + m[0, 1] * v.Y + m[0, 2] * v.Z,
            m[1, 0] * v.X + m[1, 1] * v.Y + m[1, 2] * v.Z,
            m[2, 0] * v.X + m[2, 1] * v.Y + m[2, 2] * v.Z);
        public Point3D Multiply(Point3D p) => this * p;

        public static Transformation operator *(Transformation a, Transformation b)
        {
            var r = new double[4, 4];
            for (int i = 0; i < 4; i++) for (int j = 0; j < 4; j++) { double s = 0; for (int k = 0; k < 4; k++) s += a.m[i, k] * b.m[k, j]; r[i, j] = s; }
            return new Transformation(r);
        }
        public static Point3D operator *(Transformation t, Point3D p) => p is Vector3D v ? t.Apply(v) : t.Apply(p);
        public static Vector3D operator *(Transformation t, Vector3D v) => t.Apply(v);
        public static Point2D operator *(Transformation t, Point2D p) { var r = t.Apply(new Point3D(p.X, p.Y, 0)); return new Point2D(r.X, r.Y); }

        public virtual object Clone() => new Transformation(m);
        public override string ToString() => string.Join(" ", MatrixAsVectorByRow);
    }

    [Serializable] public class Identity : Transformation { public Identity() { } }

    [Serializable]
    public class Translation : Transformation
    {
        public Translation(double dx, double dy, double dz = 0) { m[0, 3] = dx; m[1, 3] = dy; m[2, 3] = dz; }
        public Translation(Vector3D v) : this(v.X, v.Y, v.Z) { }
        public Translation(Vector2D v) : this(v.X, v.Y, 0) { }
    }

    [Serializable]
    public class Scaling : Transformation
    {
        public Scaling(double s) : this(s, s, s) { }
        public Scaling(double sx, double sy, double sz) { m[0, 0] = sx; m[1, 1] = sy; m[2, 2] = sz; }
        public Scaling(Point3D center, double s) : this(center, s, s, s) { }
        public Scaling(Point3D center, double sx, double sy, double sz)
        {
            var t = new Translation(center.X, center.Y, center.Z) * new Scaling(sx, sy, sz) * new Translation(-center.X, -center.Y, -center.Z);
            m = t.Matrix;
        }
    }

    [Serializable]
    public class Rotation : Transformation
    {
        public Rotation() { }
        public Rotation(double angleInRadians, Vector3D axis) { SetRotation(angleInRadians, axis); }
        public Rotation(double angleInRadians, Vector3D axis, Point3D center)
        {
            SetRotation(angleInRadians, axis);
            var t = new Translation(center.X, center.Y, center.Z) * this * new Translation(-center.X, -center.Y, -center.Z);
            m = t.Matrix;
        }
        public Rotation(Quaternion q) { SetRotation(q); }
        protected void SetRotation(double a, Vector3D axis)
        {
            var u = (Vector3D)axis.Clone(); u.Normalize();
            double c = Math.Cos(a), s = Math.Sin(a), t = 1 - c, x = u.X, y = u.Y, z = u.Z;
            Identity();
            m[0, 0] = t * x * x + c; m[0, 1] = t * x * y - s * z; m[0, 2] = t * x * z + s * y;
            m[1, 0] = t * x * y + s * z; m[1, 1] = t * y * y + c; m[1, 2] = t * y * z - s * x;
            m[2, 0] = t * x * z - s * y; m[2, 1] = t * y * z + s * x; m[2, 2] = t * z * z + c;
        }
        protected void SetRotation(Quaternion q)
        {
            double x = q.X, y = q.Y, z = q.Z, w = q.W;
            Identity();
            m[0, 0] = 1 - 2 * (y * y + z * z); m[0, 1] = 2 * (x * y - z * w); m[0, 2] = 2 * (x * z + y * w);
            m[1, 0] = 2 * (x * y + z * w); m[1, 1] = 1 - 2 * (x * x + z * z); m[1, 2] = 2 * (y * z - x * w);
            m[2, 0] = 2 * (x * z - y * w); m[2, 1] = 2 * (y * z + x * w); m[2, 2] = 1 - 2 * (x * x + y * y);
        }
    }

    /// <summary>Maps one plane's frame onto another's.</summary>
    [Serializable]
    public class Align3D : Transformation
    {
        public Align3D(Plane from, Plane to)
        {
            var a = new Transformation(from.Origin, from.AxisX, from.AxisY, from.AxisZ);
            var b = new Transformation(to.Origin, to.AxisX, to.AxisY, to.AxisZ);
            a.Invert();
            m = (b * a).Matrix;
        }
    }

    [Serializable]
    public class Quaternion : ICloneable
    {
        public double X, Y, Z, W = 1;
        public Quaternion() { }
        public Quaternion(double x, double y, double z, double w) { X = x; Y = y; Z = z; W = w; }
        public Quaternion(Vector3D axis, double angleInDegrees)
        {
            var u = (Vector3D)axis.Clone(); u.Normalize(); double h = angleInDegrees * Math.PI / 360;
            X = u.X * Math.Sin(h); Y = u.Y * Math.Sin(h); Z = u.Z * Math.Sin(h); W = Math.Cos(h);
        }
        public void Normalize() { double l = Math.Sqrt(X * X + Y * Y + Z * Z + W * W); if (l > 0) { X /= l; Y /= l; Z /= l; W /= l; } }
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.W * b.X + a.X * b.W + a.Y * b.Z - a.Z * b.Y,
            a.W * b.Y - a.X * b.Z + a.Y * b.W + a.Z * b.X,
            a.W * b.Z + a.X * b.Y - a.Y * b.X + a.Z * b.W,
            a.W * b.W - a.X * b.X - a.Y * b.Y - a.Z * b.Z);
        public object Clone() => new Quaternion(X, Y, Z, W);
    }

    [Serializable]
    public class IndexTriangle : ICloneable
    {
        public int V1, V2, V3;
        public IndexTriangle() { }
        public IndexTriangle(int v1, int v2, int v3) { V1 = v1; V2 = v2; V3 = v3; }
        public int this[int i] { get { return i == 0 ? V1 : i == 1 ? V2 : V3; } set { if (i == 0) V1 = value; else if (i == 1) V2 = value; else V3 = value; } }
        public virtual object Clone() => new IndexTriangle(V1, V2, V3);
        public void Flip() { var t = V2; V2 = V3; V3 = t; }
    }

    [Serializable]
    public class ColorTriangle : IndexTriangle
    {
        public byte R, G, B;
        public ColorTriangle(int v1, int v2, int v3, byte r, byte g, byte b) : base(v1, v2, v3) { R = r; G = g; B = b; }
        public override object Clone() => new ColorTriangle(V1, V2, V3, R, G, B);
    }
    [Serializable]
    public class RichTriangle : IndexTriangle
    {
        public int T1, T2, T3;
        public RichTriangle(int v1, int v2, int v3, int t1, int t2, int t3) : base(v1, v2, v3) { T1 = t1; T2 = t2; T3 = t3; }
        public override object Clone() => new RichTriangle(V1, V2, V3, T1, T2, T3);
    }
    [Serializable]
    public class SmoothTriangle : IndexTriangle
    {
        public int N1, N2, N3;
        public SmoothTriangle(int v1, int v2, int v3, int n1, int n2, int n3) : base(v1, v2, v3) { N1 = n1; N2 = n2; N3 = n3; }
        public override object Clone() => new SmoothTriangle(V1, V2, V3, N1, N2, N3);
    }
    [Serializable]
    public class ColorSmoothTriangle : SmoothTriangle
    {
        public byte R, G, B;
        public ColorSmoothTriangle(int v1, int v2, int v3, int n1, int n2, int n3, byte r, byte g, byte b) : base(v1, v2, v3, n1, n2, n3) { R = r; G = g; B = b; }
        public override object Clone() => new ColorSmoothTriangle(V1, V2, V3, N1, N2, N3, R, G, B);
    }
    [Serializable]
    public class RichSmoothTriangle : SmoothTriangle
    {
        public int T1, T2, T3;
        public RichSmoothTriangle(int v1, int v2, int v3, int n1, int n2, int n3, int t1, int t2, int t3) : base(v1, v2, v3, n1, n2, n3) { T1 = t1; T2 = t2; T3 = t3; }
        public override object Clone() => new RichSmoothTriangle(V1, V2, V3, N1, N2, N3, T1, T2, T3);
    }

    [Serializable]
    public class IndexLine : ICloneable
    {
        public int V1, V2;
        public IndexLine() { }
        public IndexLine(int v1, int v2) { V1 = v1; V2 = v2; }
        public object Clone() => new IndexLine(V1, V2);
    }

    // --- analytic surfaces (data holders) ---
    [Serializable]
    public class Surf : ICloneable
    {
        public virtual object Clone() => MemberwiseClone();
    }
    [Serializable]
    public class NurbsSurf : AnalyticSurf
    {
        public int DegreeU, DegreeV;
        public double[] KnotVectorU, KnotVectorV;
        public Point4D[,] ControlPoints;
        public NurbsSurf() { }
        public NurbsSurf(int degreeU, double[] knotsU, int degreeV, double[] knotsV, Point4D[,] controlPoints)
        { DegreeU = degreeU; KnotVectorU = knotsU; DegreeV = degreeV; KnotVectorV = knotsV; ControlPoints = controlPoints; }
    }
    [Serializable]
    public abstract class AnalyticSurf : Surf
    {
        public Point3D Origin; public Vector3D AxisZ, AxisX; public int Index;
        protected AnalyticSurf() { }
        protected AnalyticSurf(Point3D origin, Vector3D axisZ, Vector3D axisX) { Origin = origin; AxisZ = axisZ; AxisX = axisX; }
        public Plane Plane => new Plane(Origin, AxisX, Vector3D.Cross(AxisZ, AxisX));
    }
    [Serializable] public class PlanarSurf : AnalyticSurf { public PlanarSurf(Point3D o, Vector3D z, Vector3D x) : base(o, z, x) { } }
    [Serializable] public class CylindricalSurf : AnalyticSurf { public double Radius; public CylindricalSurf(Point3D o, Vector3D z, Vector3D x, double radius) : base(o, z, x) { Radius = radius; } }
    [Serializable] public class ConicalSurf : AnalyticSurf { public double Radius, HalfAngle; public ConicalSurf(Point3D o, Vector3D z, Vector3D x, double radius, double halfAngle) : base(o, z, x) { Radius = radius; HalfAngle = halfAngle; } }
    [Serializable] public class SphericalSurf : AnalyticSurf { public double Radius; public SphericalSurf(Point3D o, Vector3D z, Vector3D x, double radius) : base(o, z, x) { Radius = radius; } }
    [Serializable] public class ToroidalSurf : AnalyticSurf { public double MajorRadius, MinorRadius; public ToroidalSurf(Point3D o, Vector3D z, Vector3D x, double majorRadius, double minorRadius) : base(o, z, x) { MajorRadius = majorRadius; MinorRadius = minorRadius; } }
    [Serializable] public class RevolvedSurf : AnalyticSurf { public devDept.Eyeshot.Entities.ICurve Generatrix; public RevolvedSurf(Point3D o, Vector3D z, Vector3D x, devDept.Eyeshot.Entities.ICurve generatrix) : base(o, z, x) { Generatrix = generatrix; } }
    [Serializable] public class TabulatedSurf : AnalyticSurf { public devDept.Eyeshot.Entities.ICurve Directrix; public Vector3D Generatrix; public TabulatedSurf(devDept.Eyeshot.Entities.ICurve directrix, Vector3D generatrix) { Directrix = directrix; Generatrix = generatrix; } }

    public static class Utility
    {
        public static double DegToRad(double deg) => deg * Math.PI / 180.0;
        public static double RadToDeg(double rad) => rad * 180.0 / Math.PI;

        /// <summary>Winding-rule test of a point against a closed polygon (the last point may repeat the first).</summary>
        public static pointStatusType PointInPolygon(Point2D p, IList<Point2D> poly)
        {
            int n = poly.Count;
            if (n > 1 && poly[0].X == poly[n - 1].X && poly[0].Y == poly[n - 1].Y) n--;
            bool inside = false;
            for (int i = 0, j = n - 1; i < n; j = i++)
            {
                var a = poly[i]; var b = poly[j];
                if (new Segment2D(a, b).DistanceTo(p) < 1e-9) return pointStatusType.OnBoundary;
                if (((a.Y > p.Y) != (b.Y > p.Y)) && (p.X < (b.X - a.X) * (p.Y - a.Y) / (b.Y - a.Y) + a.X)) inside = !inside;
            }
            return inside ? pointStatusType.Inside : pointStatusType.Outside;
        }
        public static pointStatusType PointInPolygon(Point2D p, IList<Point2D> poly, double tolerance)
        {
            if (tolerance > 0) for (int i = 0; i + 1 < poly.Count; i++) if (new Segment2D(poly[i], poly[i + 1]).DistanceTo(p) <= tolerance) return pointStatusType.OnBoundary;
            return PointInPolygon(p, poly);
        }
        public static pointStatusType PointInPolygon(Point3D p, IList<Point3D> poly) => PointInPolygon((Point2D)p, poly.Cast<Point2D>().ToList());

        /// <summary>The eight corners of an axis-aligned box: bottom face counterclockwise, then top face.</summary>
        public static Point3D[] GetBoundingBoxCorners(Point3D min, Point3D max) => new[]
        {
            new Point3D(min.X, min.Y, min.Z), new Point3D(max.X, min.Y, min.Z), new Point3D(max.X, max.Y, min.Z), new Point3D(min.X, max.Y, min.Z),
            new Point3D(min.X, min.Y, max.Z), new Point3D(max.X, min.Y, max.Z), new Point3D(max.X, max.Y, max.Z), new Point3D(min.X, max.Y, max.Z),
        };

        /// <summary>Box of a set of points.</summary>
        public static void BoundingBox(IList<Point3D> points, out Point3D min, out Point3D max)
        {
            min = new Point3D(double.MaxValue, double.MaxValue, double.MaxValue);
            max = new Point3D(double.MinValue, double.MinValue, double.MinValue);
            foreach (var p in points) UpdateBoundingBox(p, min, max);
        }
        public static void UpdateBoundingBox(Point3D p, Point3D min, Point3D max)
        {
            if (p.X < min.X) min.X = p.X; if (p.Y < min.Y) min.Y = p.Y; if (p.Z < min.Z) min.Z = p.Z;
            if (p.X > max.X) max.X = p.X; if (p.Y > max.Y) max.Y = p.Y; if (p.Z > max.Z) max.Z = p.Z;
        }

        /// <summary>Index of the loop with the largest box diagonal (the outer loop of a face).</summary>
        public static int GetOuterIndex(IList<Point3D[]> loops)
        {
            int best = 0; double bestD = -1;
            for (int i = 0; i < loops.Count; i++)
            {
                BoundingBox(loops[i], out var mn, out var mx);
                double d = mn.DistanceTo(mx); if (d > bestD) { bestD = d; best = i; }
            }
            return best;
        }
        /// <summary>Index of the polygon of largest area (the outer loop); -1 for none.</summary>
        public static int GetOuterIndex(IList<Polygon2D> polygons)
        {
            int best = -1; double bestA = -1;
            for (int i = 0; i < polygons.Count; i++) { double a = Math.Abs(polygons[i].Area); if (a > bestA) { bestA = a; best = i; } }
            return best;
        }
        public static int GetOuterIndex(IList<devDept.Eyeshot.Entities.ICurve> loops)
        {
            var pts = loops.Select(c => c.GetPointsByLength(Math.Max(c.Length() / 16, 1e-6))).ToList();
            return GetOuterIndex(pts);
        }

        /// <summary>A tolerance proportional to the size of the box.</summary>
        public static double ComputeTolerance(Point3D min, Point3D max) => Math.Max(1e-6, min.DistanceTo(max) * 1e-6);
        public static double ComputeTolerance(double size) => Math.Max(1e-6, size * 1e-6);

        public static bool IsZero(double d, double tol = 1e-12) => Math.Abs(d) <= tol;
        public static bool AreEqual(double a, double b, double tol = 1e-12) => Math.Abs(a - b) <= tol;
    }
}
