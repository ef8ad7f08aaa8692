// Stand-in for devDept Eyeshot: the curve/curve intersection the viewer control (SeeXControl)
// hatches with. Curves other than lines and polylines are followed as polylines of 128 spans over
// their domain; crossing points of the spans are returned once each, in the order found.
using System.Collections.Generic;
using System.Linq;
using devDept.Eyeshot.Entities;
using devDept.Geometry;

namespace devDept.Eyeshot
{
    internal static class ViewerControlGeometry
    {
        private const int Spans = 128;
        private const double Tolerance = 1e-6;

        public static Point3D[] Intersection(ICurve a, ICurve b)
        {
            List<Point3D> pa = Polyline(a), pb = Polyline(b);
            var result = new List<Point3D>();
            for (int i = 0; i + 1 < pa.Count; ++i)
            {
                var sa = new Segment3D(pa[i], pa[i + 1]);
                for (int j = 0; j + 1 < pb.Count; ++j)
                {
                    Point3D p;
                    if (Segment3D.Intersection(sa, new Segment3D(pb[j], pb[j + 1]), Tolerance, out p) && p != null &&
                        !result.Any(q => q.DistanceTo(p) <= Tolerance))
                        result.Add(p);
                }
            }
            return result.ToArray();
        }

        private static List<Point3D> Polyline(ICurve curve)
        {
            if (curve == null)
                return new List<Point3D>();
            if (curve is Line || curve is LinearPath)
                return curve.Vertices.Where(v => v != null).ToList();
            var points = new List<Point3D>();
            Interval d = curve.Domain;
            for (int i = 0; i <= Spans; ++i)
                points.Add(curve.PointAt(d.t0 + (d.t1 - d.t0) * i / Spans));
            return points;
        }
    }
}
