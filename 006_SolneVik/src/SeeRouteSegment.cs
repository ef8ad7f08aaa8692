/*
 * A route segment is a 3D segment with an optional control curve, a segregation code and a path
 * lock flag. Once it has a control curve it counts as a harness: its length follows the curve, and
 * intersections are not allowed. The two factories build segments from a Line or from a
 * SeeCurveMesh, cloning the endpoints and taking the segregation code from route path or branch
 * data when that data is attached. Clone copies the endpoints, code, lock flag, any cloneable
 * SegmentData and the control curve.
 */
using devDept.Geometry;
using devDept.Eyeshot;
using devDept.Eyeshot.Entities;
using PelvaVel;

namespace SolneVik
{
    public class SeeRouteSegment : SeeSegment3D
    {
        #region Member variables

        /// <summary>
        /// Null means a plain straight segment from P0 to P1; any non-null curve changes Length,
        /// IntersectionAllowed and IsHarness.
        /// </summary>
        private Curve controlCurve = null;
        /// <summary>
        /// Starts empty; the factories overwrite it only when path or branch data is found.
        /// </summary>
        private string segregationCode = "";
        private bool lockPath = false;

        #endregion

        #region Constructors

        public SeeRouteSegment()
        {
        }

        public SeeRouteSegment(Point3D p0, Point3D p1) : base(p0, p1)
        {
        }

        public SeeRouteSegment(double x0, double y0, double z0, double x1, double y1, double z1) : base(x0, y0, z0, x1, y1, z1)
        {
        }
        #endregion

        #region Properties
        public Curve ControlCurve
        {
            get
            {
                return controlCurve;
            }
            set
            {
                controlCurve = value;
            }
        }
        
        public string SegregationCode
        {
            get
            {
                return segregationCode;
            }
            set
            {
                segregationCode = value;
            }
        }

        /// <summary>
        /// With a control curve the length is measured along the curve instead of the straight
        /// P0–P1 distance.
        /// </summary>
        public double Length
        {
            get
            {
                if (controlCurve != null)
                {
                    return controlCurve.Length();
                }

                return base.Length;
            }
        }

        /// <summary>
        /// This is always the inverse of IsHarness, since both depend only on whether controlCurve
        /// is set.
        /// </summary>
        public bool IntersectionAllowed
        {
            get
            {
                if (controlCurve != null)
                {
                    return false;
                }
                return true;
            }
        }
        
        public bool IsHarness
        {
            get
            {
                if (controlCurve != null)
                {
                    return true;
                }
                return false;
            }
        }

        public bool LockPath
        {
            get
            {
                return lockPath;
            }
            set
            {
                lockPath = value;
            }
        }
        #endregion

        #region Public methods

        public static SeeRouteSegment CreateFromLine(Line line, bool _lockPath)
        {
            if (line == null)
            {
                return null;
            }
            SeeRouteSegment routeSegment = new SeeRouteSegment(((Point2D)line.StartPoint).Clone() as Point3D, ((Point2D)line.EndPoint).Clone() as Point3D);
            routeSegment.LockPath = _lockPath;

            // Without route path data on the line, SegregationCode stays empty.
            RoutePathData pathData = SeeBaseUtility.GetRoutePathData(line);
            if (pathData != null)
            {
                routeSegment.SegregationCode = pathData.SegregationCode;
            }

            return routeSegment;
        }

        public static SeeRouteSegment CreateFromCurveMesh(SeeCurveMesh _curveMesh)
        {
            // Returns null both for a missing mesh and for a mesh without a control curve, since
            // both endpoints and the harness curve come from that curve.
            if (_curveMesh == null || _curveMesh.ControlCurve == null)
            {
                return null;
            }
            SeeRouteSegment routeSegment = new SeeRouteSegment(((Point2D)_curveMesh.ControlCurve.StartPoint).Clone() as Point3D, ((Point2D)_curveMesh.ControlCurve.EndPoint).Clone() as Point3D);
            // The curve is cloned so the segment does not share its curve object with the mesh.
            routeSegment.ControlCurve = _curveMesh.ControlCurve.Clone() as Curve;
                        
            BranchData branchData = SeeBaseUtility.GetBranchData(_curveMesh);
            if (branchData != null)
            {
                routeSegment.SegregationCode = branchData.SegregationCode;
            }

            return routeSegment;
        }

        public object Clone()
        {
            // Only the members assigned below are carried over. SegmentData is copied only when it
            // implements ICloneable; otherwise the clone keeps its constructor value.
            SeeRouteSegment retVal = new SeeRouteSegment(((Point2D)P0).Clone() as Point3D, ((Point2D)P1).Clone() as Point3D);   
            retVal.SegregationCode = SegregationCode;
            retVal.LockPath = LockPath;
            if (SegmentData != null && SegmentData is System.ICloneable)
            {
                retVal.SegmentData = ((System.ICloneable)SegmentData).Clone();
            }
            // Curve
            if (this.ControlCurve != null)
            {
                retVal.ControlCurve = ControlCurve.Clone() as Curve;
            }
            return retVal;
        }
                 
        #endregion
            
    }
}
