/*
 * A line segment that carries an extra user object, with helpers that build one from a Line or
 * copy an existing one.
 */
using System;
using devDept.Geometry;
using devDept.Eyeshot.Entities;

namespace SolneVik
{
    /// <summary>
    /// A Line class.
    /// </summary>
    public class SeeSegment3D : Segment3D
    {
        /// <summary>
        /// Copied only when the object implements ICloneable; otherwise a copy gets null rather
        /// than a shared reference.
        /// </summary>
        private object segmentData;

        #region "constructor"
        public SeeSegment3D()
        { }

        public SeeSegment3D(Point3D p0, Point3D p1) : base(p0, p1)
        {
        }

        public SeeSegment3D(double x0, double y0, double z0, double x1, double y1, double z1) : base(x0, y0, z0, x1, y1, z1)
        { }

        #endregion

        public object SegmentData
        {
            get
            {
                return segmentData;
            }

            set
            {
                segmentData = value;
            }
        }

        #region "methods"
        /// <summary>
        /// Clones both endpoints so the segment never shares Point3D instances with the source
        /// line, and returns null for a null line.
        /// </summary>
        public static SeeSegment3D CreateFromLine(Line line)
        {
            if (line == null) return null;

            SeeSegment3D newSegment = new SeeSegment3D((Point3D)line.StartPoint.Clone(), (Point3D)line.EndPoint.Clone());
            if (line.EntityData != null && line.EntityData is ICloneable) newSegment.SegmentData = ((ICloneable)line.EntityData).Clone();

            return newSegment;
        }

        /// <summary>
        /// Builds a new segment from cloned P0 and P1 and copies SegmentData the same way
        /// CreateFromLine copies EntityData.
        /// </summary>
        public object Clone()
        {
            SeeSegment3D newSegment = new SeeSegment3D((Point3D)this.P0.Clone(), (Point3D)this.P1.Clone());
            if (this.SegmentData != null && this.SegmentData is ICloneable) newSegment.SegmentData = ((ICloneable)this.SegmentData).Clone();

            return newSegment;
        }
        #endregion
    }

}
