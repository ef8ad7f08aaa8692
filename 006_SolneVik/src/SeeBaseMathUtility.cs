using devDept.Eyeshot.Entities;
using System;
using System.Collections.Generic;
using System.Linq;


namespace SolneVik
{
    /// <summary>
	/// Static class containing useful mathematical functions.
	/// </summary>
    public class SeeBaseMathUtility : PelvaVel.SeeCoreMathUtility
    {
        /// <summary>
        /// Compares two points
        /// </summary>
        /// <param name="pt1">First 3D point</param>
        /// <param name="pt2">Second 3D point</param>
        /// <param name="rounding">Rounding value</param>
        public static bool Equals3DPoints(devDept.Geometry.Point3D pt1, devDept.Geometry.Point3D pt2, double rounding = PelvaVel.SeeGlobalDefinitions.ERROR_VALUE)
        {
            // A null point on either side gives false, even when both are null.
            if (pt1 != null && pt2 != null && EqualsRound(pt1.X, pt2.X, rounding) && EqualsRound(pt1.Y, pt2.Y, rounding) && EqualsRound(pt1.Z, pt2.Z, rounding))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Compares two points
        /// </summary>
        /// <param name="pt1">First 2D point</param>
        /// <param name="pt2">Second 2D point</param>
        public static bool Equals2DPoints(devDept.Geometry.Point2D pt1, devDept.Geometry.Point2D pt2)
        {
            // Always uses ERROR_VALUE, since there is no tolerance argument.
            if (pt1 != null && pt2 != null && EqualsRound(pt1.X, pt2.X, PelvaVel.SeeGlobalDefinitions.ERROR_VALUE) && EqualsRound(pt1.Y, pt2.Y, PelvaVel.SeeGlobalDefinitions.ERROR_VALUE))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Check if given entity is a 2D one (curve or text)
        /// </summary>
        /// <param name="_entity">Entity</param>
        /// <returns>true if 2D entity, false otherwise</returns>
        public static bool Is2DEntity(Entity _entity)
        {
            if (_entity == null)
            {
                return false;
            }

            // Curves and texts count as 2D, and every other entity does not.
            if (_entity is devDept.Eyeshot.Entities.ICurve || _entity is devDept.Eyeshot.Entities.IText)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the min / max corners from a list of entities
        /// </summary>
        /// <param name="_entities">List of entities</param>
        /// <param name="_blocks">List of blocks</param>
        /// <param name="_regen">If needed regen</param>
        /// <param name="_originalMinMax">If entities inside block</param>
        /// <param name="minBox">Output Min 3d point</param>
        /// <param name="maxBox">Output Max 3d point</param>
        public static void GetMinMaxGraphicsBox(List<Entity> _entities, devDept.Eyeshot.BlockKeyedCollection _blocks, bool _regen, bool _originalMinMax, out  devDept.Geometry.Point3D minBox, out devDept.Geometry.Point3D  maxBox)
        {
            minBox = null;
            maxBox = null;

            // A null or empty list leaves both outputs null.
            if (_entities == null || _entities.Count == 0)
            {
                return;
            }

            devDept.Geometry.Point3D TempMin = null;
            devDept.Geometry.Point3D TempMax = null;

            for (int i = 0; i < _entities.Count; i++)
            {
                // Each call creates new output points, so the first measured entity's result can
                // be grown in place as the running box.
                GetMinMaxGraphicsBox(_entities[i], _blocks, _regen, _originalMinMax, out minBox, out maxBox);
                if (minBox == null || maxBox == null)
                {
                    continue;
                }

                if (TempMin == null || TempMax == null)
                {
                    TempMin = minBox;
                    TempMax = maxBox;
                }
                else
                {
                    if (maxBox.X > TempMax.X)
                        TempMax.X = maxBox.X;
                    if (maxBox.Y > TempMax.Y)
                        TempMax.Y = maxBox.Y;
                    if (maxBox.Z > TempMax.Z)
                        TempMax.Z = maxBox.Z;


                    if (minBox.X < TempMin.X)
                        TempMin.X = minBox.X;
                    if (minBox.Y < TempMin.Y)
                        TempMin.Y = minBox.Y;
                    if (minBox.Z < TempMin.Z)
                        TempMin.Z = minBox.Z;
                }
            }

            minBox = TempMin;
            maxBox = TempMax;
        }

        /// <summary>
        /// Gets the min / max corners for an entity
        /// </summary>
        /// <param name="entity">Entity</param>
        /// <param name="blocks">List of blocks</param>
        /// <param name="regen">If needed regen</param>
        /// <param name="originalMinMax">If entities inside block</param>
        /// <param name="includeMountingSpace">Indicates if a mounting is to be included</param>
        /// <param name="minBox">Output Min 3d point</param>
        /// <param name="maxBox">Output Max 3d point</param>
        /// <param name="boxCorners">Calculated corners (optional)</param>
        public static void GetMinMaxGraphicsBox(devDept.Eyeshot.Entities.Entity entity, devDept.Eyeshot.BlockKeyedCollection blocks, bool regen, bool originalMinMax, bool includeMountingSpace, out devDept.Geometry.Point3D minBox, out devDept.Geometry.Point3D maxBox, List<devDept.Geometry.Point3D> boxCorners = null)
        {
            // It is needed because the GetBoundingBox returns infinities when text
            minBox = new devDept.Geometry.Point3D(1e17, 1e17, 1e17);
            maxBox = new devDept.Geometry.Point3D(-1e17, -1e17, -1e17);

            // onlyGraphics is passed as true, so texts are skipped and block references are always
            // measured through their contents. On failure both outputs are null, not the
            // sentinels.
            if (!GetMinMaxBox(entity, null, blocks, regen, originalMinMax, includeMountingSpace, true, null, ref minBox, ref maxBox, boxCorners))
            {
                minBox = null;
                maxBox = null;
            }
        }

        /// <summary>
        /// Gets the min / max corners for an entity
        /// </summary>
        /// <param name="entity">Entity</param>
        /// <param name="blocks">List of blocks</param>
        /// <param name="regen">If needed regen</param>
        /// <param name="originalMinMax">If entities inside block</param>
        /// <param name="minBox">Output Min 3d point</param>
        /// <param name="maxBox">Output Max 3d point</param>
        /// <param name="boxCorners">Calculated corners (optional)</param>
        public static void GetMinMaxGraphicsBox(devDept.Eyeshot.Entities.Entity entity, devDept.Eyeshot.BlockKeyedCollection blocks, bool regen, bool originalMinMax, out devDept.Geometry.Point3D minBox, out devDept.Geometry.Point3D maxBox, List<devDept.Geometry.Point3D> boxCorners = null)
        {
            // It is needed because the GetBoundingBox returns infinities when text
            minBox = new devDept.Geometry.Point3D(1e17, 1e17, 1e17);
            maxBox = new devDept.Geometry.Point3D(-1e17, -1e17, -1e17);

            // Same as the overload with includeMountingSpace, with no mounting space added.
            if (!GetMinMaxBox(entity, null, blocks, regen, originalMinMax, false, true, null, ref minBox, ref maxBox, boxCorners))
            {
                minBox = null;
                maxBox = null;
            }
        }

        /// <summary>
        /// Gets the min / max corners for an entity
        /// </summary>
        /// <param name="entity">Entity</param>
        /// <param name="blocks">List of blocks</param>
        /// <param name="regen">If needed regen</param>
        /// <param name="originalMinMax">If entities inside block</param>
        /// <param name="excludeDataType">Entity data type to exclude</param>
        /// <param name="minBox">Output Min 3d point</param>
        /// <param name="maxBox">Output Max 3d point</param>
        /// <param name="boxCorners">Calculated corners (optional)</param>
        public static void GetMinMaxGraphicsBox(devDept.Eyeshot.Entities.Entity entity, devDept.Eyeshot.BlockKeyedCollection blocks, bool regen, bool originalMinMax, System.Type excludeDataType, out devDept.Geometry.Point3D minBox, out devDept.Geometry.Point3D maxBox, List<devDept.Geometry.Point3D> boxCorners = null)
        {
            // It is needed because the GetBoundingBox returns infinities when text
            minBox = new devDept.Geometry.Point3D(1e17, 1e17, 1e17);
            maxBox = new devDept.Geometry.Point3D(-1e17, -1e17, -1e17);

            // Entities whose EntityData has exactly excludeDataType are left out, including inside
            // blocks.
            if (!GetMinMaxBox(entity, null, blocks, regen, originalMinMax, false, true, excludeDataType, ref minBox, ref maxBox, boxCorners))
            {
                minBox = null;
                maxBox = null;
            }
        }

        /// <summary>
        /// Gets the min / max corners for an entity
        /// </summary>
        /// <param name="entity">Entity</param>
        /// <param name="blocks">List of blocks</param>
        /// <param name="regen">If needed regen</param>
        /// <param name="originalMinMax">If entities inside block</param>
        /// <param name="includeMountingSpace">Indicates if a mounting is to be included</param>
        /// <param name="excludeDataType">Entity data type to exclude</param>
        /// <param name="minBox">Output Min 3d point</param>
        /// <param name="maxBox">Output Max 3d point</param>
        /// <param name="boxCorners">Calculated corners (optional)</param>
        public static void GetMinMaxGraphicsBox(devDept.Eyeshot.Entities.Entity entity, devDept.Eyeshot.BlockKeyedCollection blocks, bool regen, bool originalMinMax, bool includeMountingSpace, System.Type excludeDataType, out devDept.Geometry.Point3D minBox, out devDept.Geometry.Point3D maxBox, List<devDept.Geometry.Point3D> boxCorners = null)
        {
            // It is needed because the GetBoundingBox returns infinities when text
            minBox = new devDept.Geometry.Point3D(1e17, 1e17, 1e17);
            maxBox = new devDept.Geometry.Point3D(-1e17, -1e17, -1e17);

            // Combines mounting space and type exclusion, with onlyGraphics true.
            if (!GetMinMaxBox(entity, null, blocks, regen, originalMinMax, includeMountingSpace, true, excludeDataType, ref minBox, ref maxBox, boxCorners))
            {
                minBox = null;
                maxBox = null;
            }
        }

        /// <summary>
        /// Gets the min / max corners for an entity
        /// </summary>
        /// <param name="entity">Entity</param>
        /// <param name="blocks">List of blocks</param>
        /// <param name="regen">If needed regen</param>
        /// <param name="originalMinMax">If entities inside block</param>
        /// <param name="excludeDataType">Entity data type to exclude</param>
        /// <param name="minBox">Output Min 3d point</param>
        /// <param name="maxBox">Output Max 3d point</param>
        /// <param name="boundBox">Bounding box</param>
        /// <param name="refPoint">Reference point</param>
        /// <param name="boxCorners">Calculated corners (optional)</param>
        public static void GetMinMaxGraphicsBox(devDept.Eyeshot.Entities.Entity entity, devDept.Eyeshot.BlockKeyedCollection blocks, bool regen, bool originalMinMax, System.Type excludeDataType, out devDept.Geometry.Point3D minBox, out devDept.Geometry.Point3D maxBox, out devDept.Geometry.Size3D boundBox, out devDept.Geometry.Point3D refPoint, List<devDept.Geometry.Point3D> boxCorners = null)
        {
            boundBox = null;
            refPoint = null;

            // A private list is used when the caller passes none, because the size below is read
            // from the corners.
            List<devDept.Geometry.Point3D> tempBoxCorners = boxCorners;
            if (tempBoxCorners == null)
            {
                tempBoxCorners = new List<devDept.Geometry.Point3D>();
            }

            GetMinMaxGraphicsBox(entity, blocks, regen, originalMinMax, excludeDataType, out minBox, out maxBox, tempBoxCorners);

            if (minBox != null && maxBox != null)
            {
                // The indexes assume boxCorners was empty before the call. Corner 4 is the
                // reference point, and edges 0-1, 0-3 and 0-4 give the size along the box's own
                // axes. A turned block reference therefore still reports its own length, width and
                // height.
                if (tempBoxCorners != null && tempBoxCorners.Count >= 5)
                {
                    refPoint = tempBoxCorners[4];
                    boundBox = new devDept.Geometry.Size3D(tempBoxCorners[0].DistanceTo(tempBoxCorners[1]), tempBoxCorners[0].DistanceTo(tempBoxCorners[3]), tempBoxCorners[0].DistanceTo(tempBoxCorners[4]));
                }

                // Without corners, the size falls back to the world-axis extent of minBox/maxBox.
                if (boundBox == null)
                {
                    boundBox = new devDept.Geometry.Size3D(minBox, maxBox);
                }
            }
        }

        /// <summary>
        /// Gets the min / max corners for an entity
        /// </summary>
        /// <param name="entity">Entity</param>
        /// <param name="blocks">List of blocks</param>
        /// <param name="regen">If needed regen</param>
        /// <param name="originalMinMax">If entities inside block</param>
        /// <param name="minBox">Output Min 3d point</param>
        /// <param name="maxBox">Output Max 3d point</param>
        /// <param name="boxCorners">Calculated corners (optional)</param>
        public static void GetMinMaxBox(devDept.Eyeshot.Entities.Entity entity, devDept.Eyeshot.BlockKeyedCollection blocks, bool regen, bool originalMinMax, out devDept.Geometry.Point3D minBox, out devDept.Geometry.Point3D maxBox, List<devDept.Geometry.Point3D> boxCorners = null)
        {
            minBox = new devDept.Geometry.Point3D(1e17, 1e17, 1e17);
            maxBox = new devDept.Geometry.Point3D(-1e17, -1e17, -1e17);

            // onlyGraphics is false here, so cached entity boxes are used first, even for block
            // references, and texts are measured too.
            if (!GetMinMaxBox(entity, null, blocks, regen, originalMinMax, false, false, null, ref minBox, ref maxBox, boxCorners))
            {
                minBox = null;
                maxBox = null;
            }
        }

        /// <summary>
        /// Gets the min / max corners for an entity
        /// </summary>
        /// <param name="entity">Entity</param>
        /// <param name="blocks">List of blocks</param>
        /// <param name="regen">If needed regen</param>
        /// <param name="originalMinMax">If entities inside block</param>
        /// <param name="excludeDataType">Entity data type to exclude</param>
        /// <param name="minBox">Output Min 3d point</param>
        /// <param name="maxBox">Output Max 3d point</param>
        /// <param name="boxCorners">Calculated corners (optional)</param>
        public static void GetMinMaxBox(devDept.Eyeshot.Entities.Entity entity, devDept.Eyeshot.BlockKeyedCollection blocks, bool regen, bool originalMinMax, System.Type excludeDataType, out devDept.Geometry.Point3D minBox, out devDept.Geometry.Point3D maxBox, List<devDept.Geometry.Point3D> boxCorners = null)
        {
            minBox = new devDept.Geometry.Point3D(1e17, 1e17, 1e17);
            maxBox = new devDept.Geometry.Point3D(-1e17, -1e17, -1e17);

            // As above, with entities of excludeDataType left out.
            if (!GetMinMaxBox(entity, null, blocks, regen, originalMinMax, false, false, excludeDataType, ref minBox, ref maxBox, boxCorners))
            {
                minBox = null;
                maxBox = null;
            }
        }

        /// <summary>
        /// Gets the minimum and maximum points that appear on the plane
        /// </summary>
        /// <param name="plane">Plane</param>
        /// <param name="p1">Box point1</param>
        /// <param name="p2">Box point2</param>
        /// <param name="p3">Box point3</param>
        /// <param name="ptMin">Minimum point</param>
        /// <param name="ptMax">Maximum point</param>
        public static void GetMinMaxPointOnPlane(SeePlane plane, devDept.Geometry.Point3D p1, devDept.Geometry.Point3D p2, devDept.Geometry.Point3D p3, out devDept.Geometry.Point2D ptMin, out devDept.Geometry.Point2D ptMax)
        {
            // A line through p1 along the plane's Y axis is built, and p3 is dropped onto it to
            // get a third point. The 2D extent of p1, p2 and that point in plane coordinates is
            // returned.
            devDept.Geometry.Vector3D i = plane.AxisY.Clone() as devDept.Geometry.Vector3D;
            i.Normalize();
            // The length only places the segment's second point.
            i.Length = 10;

            devDept.Geometry.Point3D ptAux = p1.Clone() as devDept.Geometry.Point3D;
            ptAux.TransformBy(new devDept.Geometry.Translation(i));
            //projectta sobre a reta
            devDept.Geometry.Point3D yMin = p3.ProjectTo(new devDept.Geometry.Segment3D(p1, ptAux));

            //transforms points
            devDept.Geometry.Point2D minBoxTr = plane.Project(p1);
            devDept.Geometry.Point2D maxBoxTr = plane.Project(p2);
            devDept.Geometry.Point2D yMinTr = plane.Project(yMin);

            // ptMin and ptMax start as separate copies of p1's projection, so each can be adjusted
            // on its own.
            ptMin = new devDept.Geometry.Point2D(minBoxTr.X, minBoxTr.Y);
            ptMax = new devDept.Geometry.Point2D(minBoxTr.X, minBoxTr.Y);

            //adjust minimum
            if (maxBoxTr.X < ptMin.X) ptMin.X = maxBoxTr.X;
            if (yMinTr.X < ptMin.X) ptMin.X = yMinTr.X;

            //adjust ptMax
            if (maxBoxTr.X > ptMax.X) ptMax.X = maxBoxTr.X;
            if (yMinTr.X > ptMax.X) ptMax.X = yMinTr.X;

            if (maxBoxTr.Y < ptMin.Y) ptMin.Y = maxBoxTr.Y;
            if (yMinTr.Y < ptMin.Y) ptMin.Y = yMinTr.Y;

            if (maxBoxTr.Y > ptMax.Y) ptMax.Y = maxBoxTr.Y;
            if (yMinTr.Y > ptMax.Y) ptMax.Y = yMinTr.Y;
        }

        /// <summary>
        /// Calculates the six sides planes of a given box
        /// </summary>
        /// <param name="_boxCorners">List of box corners</param>
        /// <returns>List of planes in the following order: Right, left, front, back, top, and bottom views </returns>
        public static List<devDept.Geometry.Plane> GetPlanesSideForBox(List<devDept.Geometry.Point3D> _boxCorners)
        {
            if (_boxCorners == null)
            {
                return null;
            }

            if (_boxCorners.Count != 8)
            {
                return null;
            }


            //Normals point outwards from the box.

            List<devDept.Geometry.Plane> planes = new List<devDept.Geometry.Plane>();
            devDept.Geometry.Vector3D normal = null;

            // Each plane passes through one corner, with its normal along a box edge toward the
            // opposite face. A point inside therefore has no negative DistanceTo value to any of
            // the six planes, and PointInsideBox and the overlap tests rely on this. Planes come
            // in pairs on edges 0-1, 0-4 and 0-3.
            bool do01 = false;
            bool do03 = false;
            bool do04 = false;
            // A zero-length edge skips its pair of planes. A degenerate box therefore yields fewer
            // than six planes, and callers that need six reject it.
            if (!Equals3DPoints(_boxCorners[0], _boxCorners[1], PelvaVel.SeeGlobalDefinitions.ERROR_VALUE))
            {
                // Corners are cloned, so the planes share no point instances with the caller's
                // list.
                normal = new devDept.Geometry.Vector3D(_boxCorners[0].Clone() as devDept.Geometry.Point3D, _boxCorners[1].Clone() as devDept.Geometry.Point3D);
                NormalizeVector(normal);
                planes.Add(new devDept.Geometry.Plane(_boxCorners[0].Clone() as devDept.Geometry.Point3D, normal));
                normal = new devDept.Geometry.Vector3D(_boxCorners[1].Clone() as devDept.Geometry.Point3D, _boxCorners[0].Clone() as devDept.Geometry.Point3D);
                NormalizeVector(normal);
                planes.Add(new devDept.Geometry.Plane(_boxCorners[1].Clone() as devDept.Geometry.Point3D, normal));
                do01 = true;
            }

            if (!Equals3DPoints(_boxCorners[0], _boxCorners[4], PelvaVel.SeeGlobalDefinitions.ERROR_VALUE))
            {
                normal = new devDept.Geometry.Vector3D(_boxCorners[0].Clone() as devDept.Geometry.Point3D, _boxCorners[4].Clone() as devDept.Geometry.Point3D);
                NormalizeVector(normal);
                planes.Add(new devDept.Geometry.Plane(_boxCorners[0].Clone() as devDept.Geometry.Point3D, normal));
                normal = new devDept.Geometry.Vector3D(_boxCorners[4].Clone() as devDept.Geometry.Point3D, _boxCorners[0].Clone() as devDept.Geometry.Point3D);
                NormalizeVector(normal);
                planes.Add(new devDept.Geometry.Plane(_boxCorners[4].Clone() as devDept.Geometry.Point3D, normal));
                do03 = true;
            }

            if (!Equals3DPoints(_boxCorners[0], _boxCorners[3], PelvaVel.SeeGlobalDefinitions.ERROR_VALUE))
            {
                normal = new devDept.Geometry.Vector3D(_boxCorners[0].Clone() as devDept.Geometry.Point3D, _boxCorners[3].Clone() as devDept.Geometry.Point3D);
                NormalizeVector(normal);
                planes.Add(new devDept.Geometry.Plane(_boxCorners[0].Clone() as devDept.Geometry.Point3D, normal));
                normal = new devDept.Geometry.Vector3D(_boxCorners[3].Clone() as devDept.Geometry.Point3D, _boxCorners[0].Clone() as devDept.Geometry.Point3D);
                NormalizeVector(normal);
                planes.Add(new devDept.Geometry.Plane(_boxCorners[3].Clone() as devDept.Geometry.Point3D, normal));
                do04 = true;
            }

            // A box that is flat along edge 0-4 but has both other edges gets two planes lying in
            // its own face. They pass through corners 0 and 1 with opposite orientation, which
            // brings the count back to six. A point then has to lie in that face to count as
            // inside.
            if (do01 && do04 && !do03)
            {
                normal = new devDept.Geometry.Vector3D(_boxCorners[0].Clone() as devDept.Geometry.Point3D, _boxCorners[1].Clone() as devDept.Geometry.Point3D);
                NormalizeVector(normal);

                devDept.Geometry.Vector3D normalAux = new devDept.Geometry.Vector3D(_boxCorners[0].Clone() as devDept.Geometry.Point3D, _boxCorners[3].Clone() as devDept.Geometry.Point3D);
                NormalizeVector(normalAux);

                devDept.Geometry.Plane p = new devDept.Geometry.Plane(_boxCorners[0].Clone() as devDept.Geometry.Point3D, normal, normalAux);
                planes.Add(p);

                normal = new devDept.Geometry.Vector3D(_boxCorners[1].Clone() as devDept.Geometry.Point3D, _boxCorners[0].Clone() as devDept.Geometry.Point3D);
                NormalizeVector(normal);

                normalAux = new devDept.Geometry.Vector3D(_boxCorners[1].Clone() as devDept.Geometry.Point3D, _boxCorners[2].Clone() as devDept.Geometry.Point3D);
                NormalizeVector(normalAux);
                p = new devDept.Geometry.Plane(_boxCorners[1].Clone() as devDept.Geometry.Point3D, normal, normalAux);
                planes.Add(p);
            }

            return planes;
        }

        /// <summary>
        /// Normalizes in place, then sets components that EqualsRound puts at zero with ERROR_VALUE
        /// to exactly zero. The length can therefore differ from 1 by that small amount.
        /// </summary>
        public static void NormalizeVector(devDept.Geometry.Vector3D _vector)
        {
            _vector.Normalize();
            if (EqualsRound(_vector.X, 0, PelvaVel.SeeGlobalDefinitions.ERROR_VALUE))
                _vector.X = 0;
            if (EqualsRound(_vector.Y, 0, PelvaVel.SeeGlobalDefinitions.ERROR_VALUE))
                _vector.Y = 0;
            if (EqualsRound(_vector.Z, 0, PelvaVel.SeeGlobalDefinitions.ERROR_VALUE))
                _vector.Z = 0;
        }

        /// <summary>
        /// Changes the point in place, and only coordinates near zero change.
        /// </summary>
        public static void NormalizePoint(devDept.Geometry.Point3D _pt)
        {
            if (EqualsRound(_pt.X, 0, PelvaVel.SeeGlobalDefinitions.ERROR_VALUE))
                _pt.X = 0;
            if (EqualsRound(_pt.Y, 0, PelvaVel.SeeGlobalDefinitions.ERROR_VALUE))
                _pt.Y = 0;
            if (EqualsRound(_pt.Z, 0, PelvaVel.SeeGlobalDefinitions.ERROR_VALUE))
                _pt.Z = 0;
        }

        public static void NormalizePoint(devDept.Geometry.Point2D _pt)
        {
            if (EqualsRound(_pt.X, 0, PelvaVel.SeeGlobalDefinitions.ERROR_VALUE))
                _pt.X = 0;
            if (EqualsRound(_pt.Y, 0, PelvaVel.SeeGlobalDefinitions.ERROR_VALUE))
                _pt.Y = 0;
        }

        /// <summary>
        /// Checks if the point are on the segment 
        /// Note: Doesn't take users approximation error for calculation - uses ERROR_VALUE as error
        /// </summary>
        /// <param name="point">Point</param>
        /// <param name="segment">Segment</param>
        /// <returns>True if point is on segment, false otherwise</returns>
        public static bool PointOnSegment(devDept.Geometry.Point3D point, devDept.Geometry.Segment3D segment)
        {
            int position = 0;
            return PointOnSegment(point, segment, out position);
        }

        /// <summary>
        /// Checks if the point are on the segment
        /// Note: Doesn't take users approximation error for calculation - uses ERROR_VALUE as error
        /// </summary>
        /// <param name="point">Point</param>
        /// <param name="segment">Segment</param>
        /// <param name="position">Position found
        ///     -1 - not found
        ///     0 - initial point
        ///     1 - end point
        ///     2 - within segment
        /// </param>
        /// <returns>True if point is on segment, false otherwise</returns>
        public static bool PointOnSegment(devDept.Geometry.Point3D point, devDept.Geometry.Segment3D segment, out int position)
        {
            // End points are tested first, so a point at either end gets position 0 or 1 rather
            // than 2.
            position = -1;
            //The reason to get projected point is because we need to dermine the position
            if (Equals3DPoints(point, segment.P0, PelvaVel.SeeGlobalDefinitions.ERROR_VALUE))
            {
                position = 0;
                return true;
            }
            else if (Equals3DPoints(point, segment.P1, PelvaVel.SeeGlobalDefinitions.ERROR_VALUE))
            {
                position = 1;
                return true;
            }
            else
            {
                // Project gives the segment parameter, and only values in [0,1] lie between the
                // ends. The point at that parameter must then match within ERROR_VALUE.
                double length = segment.Project(point);
                if (length >= 0 && length <= 1)
                {
                    devDept.Geometry.Point3D ptSegOrig = segment.PointAt(length);
                    if (ptSegOrig != null && Equals3DPoints(ptSegOrig, point, PelvaVel.SeeGlobalDefinitions.ERROR_VALUE))
                    {
                        position = 2;
                        return true;
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// Checks if the point is on the curve
        /// </summary>
        /// <param name="point">Point</param>
        /// <param name="curve">Curve</param>
        /// <returns>True if point is on curve, false otherwise</returns>
        public static bool PointOnCurve(devDept.Geometry.Point3D point, devDept.Eyeshot.Entities.Curve curve)
        {
            if (point == null || curve == null)
            {
                return false;
            }

            bool pointOnCurve = false;
            double t = 0;
            // The closest parameter is evaluated back to a point and compared with a fixed 0.0001
            // tolerance, not ERROR_VALUE.
            curve.ClosestPointTo(point, out t);
            devDept.Geometry.Point3D ptCrv = curve.PointAt(t);
            if (ptCrv != null && Equals3DPoints(ptCrv, point, 0.0001))
            {
                pointOnCurve = true;
            }

            return pointOnCurve;
        }

        /// <summary>
        /// Checks the point is on the plane
        /// </summary>
        /// <param name="_point">Point</param>
        /// <param name="_plane">Plane</param>
        /// <returns>True if point is on the plane, false otherwise</returns>
        public static bool PointOnPlane(devDept.Geometry.Point3D _point, devDept.Geometry.Plane _plane)
        {
            // A fixed 1e-08 is used on the distance to the plane.
            if (PelvaVel.SeeCoreMathUtility.EqualsRound(_point.DistanceTo(_plane), 0, 1e-08))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks if curve lies on curve
        /// </summary>
        /// <param name="_curve1"> First curve</param>
        /// <param name="_curve2"> Second curve</param>
        /// <returns>True if curve1 lies on curve2, false otherwise</returns>
        public static bool CurveLiesOnCurve(devDept.Eyeshot.Entities.Curve _curve1, devDept.Eyeshot.Entities.Curve _curve2)
        {
            if (_curve1 == null || _curve2 == null || _curve1.ControlPoints == null)
            {
                return false;
            }

            double t = 0;
            devDept.Geometry.Point3D ptTest = null;
            devDept.Geometry.Point3D ptClosest = null;
            // Only the control points of _curve1 are tested against _curve2, each first moved to
            // its nearest point on _curve1, since control points need not lie on the curve.
            for (int i = 0; i < _curve1.ControlPoints.Length; i++)
            {
                ptTest = _curve1.ControlPoints[i];
                _curve1.ClosestPointTo(ptTest, out t);
                ptClosest = _curve1.PointAt(t);
                if (ptClosest != null)
                {
                    ptTest = ptClosest;
                }

                if (!PointOnCurve(ptTest, _curve2))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Exchanges curve segments
        /// NOTE: It deletes the lines that are to be replaced and adds their connected lines
        /// The line is verified to detect wich "side" to replace
        /// </summary>
        /// <param name="_originalCurve">Original curve</param>
        /// <param name="_lstSegments">List of segments</param>
        /// <param name="_newCurves">List of new curves</param>
        /// <param name="_lstModifiedPoints">List of modified points</param>
        /// <param name="_transformation">Transformation to be applied when the line connected is not the whole line (optional)</param>
        /// <returns>The curve with the updated segments</returns>
        public static devDept.Eyeshot.Entities.Curve ExchangeCurveSegments(devDept.Eyeshot.Entities.Curve _originalCurve, List<devDept.Geometry.Segment3D> _lstSegments, List<devDept.Eyeshot.Entities.Curve> _newCurves, List<devDept.Geometry.Point3D> _lstModifiedPoints = null, devDept.Geometry.Transformation _transformation = null)
        {
            // Segment i is replaced by _newCurves[i], so both lists must have the same length. Any
            // failed split or merge returns null, so there is never a partly updated result.
            if (_originalCurve == null || _lstSegments == null || _lstSegments.Count == 0 ||
                    _newCurves == null || _newCurves.Count == 0 || _lstSegments.Count != _newCurves.Count)
            {
                return null;
            }

            // Neighbouring pieces are adjusted only when a list of modified points and a
            // transformation are both given.
            bool transform = (_lstModifiedPoints != null && _lstModifiedPoints.Count > 0 && _transformation != null);

            Curve newCurve = null;
            Curve tempCurve = null;
            ICurve splitCurve1 = null;
            ICurve splitCurve2 = null;
            ICurve splitCurve11 = null;
            ICurve splitCurve12 = null;
            Curve modifiedCurve = _originalCurve;
            devDept.Geometry.Point3D ptSegP0 = null;
            devDept.Geometry.Point3D ptSegP1 = null;
            ICurve splitCurveToConnect = null;
            ICurve splitCurveToConnect2 = null;
            int idxP = 0;
            devDept.Geometry.Point3D newPoint = null;

            bool changedP0 = false;
            bool changedP1 = false;


            for (int i = 0; i < _newCurves.Count; i++)
            {
                newCurve = _newCurves[i];
                // Segments are located on modifiedCurve, which already carries the replacements
                // from earlier passes.
                ptSegP0 = _lstSegments[i].P0;
                ptSegP1 = _lstSegments[i].P1;

                //first test == curve was not modified nor exchanged yet
                if (Equals3DPoints(ptSegP0, _originalCurve.StartPoint) && Equals3DPoints(ptSegP1, _originalCurve.EndPoint))
                {
                    // A segment spanning the whole original curve returns a copy of its
                    // replacement at once, and any remaining pairs are ignored.
                    modifiedCurve = (Curve)newCurve.Clone();
                    return modifiedCurve;
                }

                //Split curve on starting point to be updated... 
                modifiedCurve.SplitBy(ptSegP0, out splitCurve1, out splitCurve2);
                if (splitCurve1 == null || splitCurve2 == null)
                {
                    return null;
                }

                // If P1 lies before P0 along the curve, the segment was given against the curve's
                // direction. In that case the part before P1 and the part after P0 are kept. A
                // copy of the new curve is reversed so it runs from P1 to P0 and joins both ends.
                if (PointOnCurve(ptSegP1, (Curve)splitCurve1))
                {
                    //example u want to update the segment: A-B
                    // line was given as B-A (inverted direction)
                    splitCurve1.SplitBy(ptSegP1, out splitCurve11, out splitCurve12);
                    if (splitCurve11 == null || splitCurve12 == null)
                    {
                        return null;
                    }
                    splitCurveToConnect = splitCurve11;
                    splitCurveToConnect2 = splitCurve2;

                    newCurve = (Curve)newCurve.Clone();
                    newCurve.Reverse();

                    ptSegP0 = _lstSegments[i].P1;
                    ptSegP1 = _lstSegments[i].P0;
                }
                else
                {
                    //example u want to update the segment: A-B
                    // line was given as A-B (same direction)
                    splitCurve2.SplitBy(ptSegP1, out splitCurve11, out splitCurve12);
                    if (splitCurve11 == null || splitCurve12 == null)
                    {
                        return null;
                    }

                    // Same direction: the part before P0 and the part after P1 are kept.
                    splitCurveToConnect = splitCurve1;
                    splitCurveToConnect2 = splitCurve12;
                }

                if (transform)
                {
                    changedP0 = false;
                    changedP1 = false;
                    // The test uses the possibly reversed copy, so its start point always meets
                    // splitCurveToConnect and its end point meets splitCurveToConnect2.
                    for (int ii = 0; ii < _lstModifiedPoints.Count; ii++)
                    {
                        if (!changedP0)
                        {
                            if (Equals3DPoints(_lstModifiedPoints[ii], newCurve.StartPoint))
                            {
                                changedP0 = true;
                            }
                        }

                        if (!changedP1)
                        {
                            if (Equals3DPoints(_lstModifiedPoints[ii], newCurve.EndPoint))
                            {
                                changedP1 = true;
                            }
                        }
                    }

                    //Transform the curve that we want to adjust
                    if (changedP0)
                    {
                        // The last control point of the piece before the replacement is moved by
                        // _transformation. With at least three control points, the one before it
                        // is moved as well.
                        tempCurve = (Curve)splitCurveToConnect;
                        if (tempCurve.ControlPoints.Length > 0)
                        {
                            idxP = tempCurve.ControlPoints.Length - 1;
                            newPoint = _transformation * tempCurve.ControlPoints[idxP].Euclid;
                            tempCurve.ControlPoints[idxP].Euclid = newPoint;

                            if (idxP > 1)
                            {
                                newPoint = _transformation * tempCurve.ControlPoints[idxP - 1].Euclid;
                                tempCurve.ControlPoints[idxP - 1].Euclid = newPoint;
                            }
                        }

                        splitCurveToConnect = tempCurve;
                    }
                    if (changedP1)
                    {
                        // The same step on the piece after the replacement moves its first control
                        // point, and also the second when there are at least three.
                        tempCurve = (Curve)splitCurveToConnect2;
                        if (tempCurve.ControlPoints.Length > 0)
                        {
                            idxP = 0;
                            newPoint = _transformation * tempCurve.ControlPoints[idxP].Euclid;
                            tempCurve.ControlPoints[idxP].Euclid = newPoint;

                            if (idxP < tempCurve.ControlPoints.Length - 2)
                            {
                                newPoint = _transformation * tempCurve.ControlPoints[idxP + 1].Euclid;
                                tempCurve.ControlPoints[idxP + 1].Euclid = newPoint;
                            }
                        }

                        splitCurveToConnect2 = tempCurve;
                    }
                }

                // Pieces are joined in curve order: the part before, then the replacement, then
                // the part after.
                modifiedCurve = Curve.Merge(splitCurveToConnect, newCurve);
                if (modifiedCurve == null)
                {
                    return null;
                }

                modifiedCurve = Curve.Merge(modifiedCurve, splitCurveToConnect2);
                if (modifiedCurve == null)
                {
                    return null;
                }
            }

            if (modifiedCurve != null)
            {
                // The result is regenerated with a fixed 0.075 tolerance and takes over the
                // original curve's attributes.
                modifiedCurve.Regen(0.075);
                modifiedCurve.CopyAttributes(_originalCurve);
            }

            return modifiedCurve;
        }

        /// <summary>
        /// Calculates the smallest distance from a point to a segment
        /// </summary>
        /// <param name="point">3D Point</param>
        /// <param name="segment">3D Segment</param>
        /// <returns>The smallest distance</returns>
        public static double GetDistance(devDept.Geometry.Point3D point, devDept.Geometry.Segment3D segment)
        {
            //--------------------------
            //the smallest distance is
            //dist + distance point on segment to segment's closest point
            //--------------------------
            double dist = point.DistanceTo(segment);
            devDept.Geometry.Point3D ptDist = point.ProjectTo(segment);
            if (PointOnSegment(ptDist, segment))
            {
                return dist;
            }

            // When the foot lies outside the segment, the distance from the foot to the nearer end
            // is added to dist.
            double dist1 = segment.P0.DistanceTo(ptDist);
            double dist2 = segment.P1.DistanceTo(ptDist);

            if (dist1 < dist2)
            {
                dist += dist1;
            }
            else
            {
                dist += dist2;
            }

            return dist;
        }

        /// <summary>
        /// Gets the intersection point if exists between two segments
        /// </summary>
        /// <param name="pt1">Segment 1 begin point</param>
        /// <param name="pt2">Segment 1 end point</param>
        /// <param name="pt3">Segment 2 begin point</param>
        /// <param name="pt4">Segment 2 end point</param>
        /// <param name="onlyInsideSegment">Only intersection point within segments points</param>
        /// <param name="intersect1">Segment 1 intersection type: -1 - no intersection; 0 - p0; 1 - p1; 2 - one of inner points
        /// 3 - segement start point, 4 - segment end point</param>
        /// <param name="intersect2">Segment 2 intersection type: -1 - no intersection; 0 - p0; 1 - p1; 2 - one of inner points
        /// 3 - segement start point, 4 - segment end point</param>
        /// <param name="intersectPt">Intersection point</param>
        /// <returns>True if exists the intersection point, false otherwise</returns>
        public static bool GetIntersectionPoint(devDept.Geometry.Point3D pt1, devDept.Geometry.Point3D pt2, devDept.Geometry.Point3D pt3, devDept.Geometry.Point3D pt4, bool onlyInsideSegment, out int intersect1, out int intersect2, out devDept.Geometry.Point3D intersectPt)
        {
            intersectPt = null;
            intersect1 = -1;
            intersect2 = -1;

            return GetIntersectionPoint(new devDept.Geometry.Segment3D(pt1, pt2), new devDept.Geometry.Segment3D(pt3, pt4), onlyInsideSegment, out intersect1, out intersect2, out intersectPt);
        }


        /// <summary>
        /// Gets the intersect point if exists between two segments
        /// </summary>
        /// <param name="segment1">Segment 1</param>
        /// <param name="segment2">Segment 2</param>
        /// <param name="onlyInsideSegment">Only intersection point within segments points</param>
        /// <param name="intersect1">Segment 1 intersection type: -1 - no intersection; 0 - p0; 1 - p1; 2 - one of inner points
        /// 3 - segement start point, 4 - segment end point</param>
        /// <param name="intersect2">Segment 2 intersection type: -1 - no intersection; 0 - p0; 1 - p1; 2 - one of inner points
        /// 3 - segement start point, 4 - segment end point</param>
        /// <param name="intersectPt">Intersection point</param>
        /// <returns>True if exists the intersection point, false otherwise</returns>
        public static bool GetIntersectionPoint(devDept.Geometry.Segment3D segment1, devDept.Geometry.Segment3D segment2, bool onlyInsideSegment, out int intersect1, out int intersect2, out devDept.Geometry.Point3D intersectPt)
        {
            intersectPt = null;
            intersect1 = -1;
            intersect2 = -1;

            devDept.Geometry.Point3D intersection0 = null;
            devDept.Geometry.Point3D intersection1 = null;
            if (!devDept.Geometry.Segment3D.Intersection(segment1, segment2, true, out intersection0, out intersection1))
            {
                return false;
            }

            if (intersection0 == null || intersection1 == null)
            {
                return false;
            }

            // Tested Eyeshot segment intersection with lines that are parallel and not coincident,
            // eyeshot segment intersection result was not null and points of intersection were different.
            // Add this condition to check if the two segment are coincident extending the limited segments to infinite.
            if (!Equals3DPoints(intersection0, intersection1))
            {
                return false;
            }

            // Both points are equal here, so the two tests check the same location against each
            // segment. The position codes 0, 1 or 2 come from PointOnSegment.
            bool pt1OnSeg1 = PointOnSegment(intersection0, segment1, out intersect1);
            bool pt1OnSeg2 = PointOnSegment(intersection1, segment2, out intersect2);
            if (pt1OnSeg1 && pt1OnSeg2)
            {
                intersectPt = intersection0;
                return true;
            }

            if (onlyInsideSegment)
            {
                return false;
            }

            // The meeting point lies on an extension of at least one segment. A segment that does
            // not contain it gets 3 or 4, by which end is nearer; a segment that does keeps its 0,
            // 1 or 2. Example: (0,0)-(1,0) and (2,-1)-(2,1) meet at (2,0), giving intersect1 = 4
            // and intersect2 = 2.
            intersectPt = intersection0;
            if (!pt1OnSeg1)
            {
                if (intersection0.DistanceTo(segment1.P0) < intersection0.DistanceTo(segment1.P1))
                {
                    intersect1 = 3;
                }
                else
                {
                    intersect1 = 4;
                }
            }
            if (!pt1OnSeg2)
            {
                if (intersection1.DistanceTo(segment2.P0) < intersection1.DistanceTo(segment2.P1))
                {
                    intersect2 = 3;
                }
                else
                {
                    intersect2 = 4;
                }
            }

            return true;
        }

        /// <summary>
        /// Gets the intersection point if exists two segments
        /// </summary>
        /// <param name="pt1">Segment 1 begin point</param>
        /// <param name="pt2">Segment 1 end point</param>
        /// <param name="pt3">Segment 2 begin point</param>
        /// <param name="pt4">Segment 2 end point</param>
        /// <param name="onlyInsideSegment">Only intersection point within segments points</param>
        /// <param name="intersect1">Segment 1 intersection type: -1 - no intersection; 0 - p0; 1 - p1; 2 - otherwise</param>
        /// <param name="intersect2">Segment 2 intersection type: -1 - no intersection; 0 - p0; 1 - p1; 2 - otherwise</param>
        /// <param name="intersectPt">Intersection point</param>
        /// <returns>True if exists the intersection point, false otherwise</returns>
        public static bool GetIntersectionPoint(devDept.Geometry.Point2D pt1, devDept.Geometry.Point2D pt2, devDept.Geometry.Point2D pt3, devDept.Geometry.Point2D pt4, bool onlyInsideSegment, out int intersect1, out int intersect2, out devDept.Geometry.Point2D intersectPt)
        {
            intersectPt = null;
            intersect1 = -1;
            intersect2 = -1;

            devDept.Geometry.Point3D intersectPt3 = null;
            // The points are lifted to z = 0 and the 3D segment test is reused, so codes and
            // result are the same.
            bool ok = GetIntersectionPoint(new devDept.Geometry.Point3D(pt1.X, pt1.Y, 0), new devDept.Geometry.Point3D(pt2.X, pt2.Y, 0), new devDept.Geometry.Point3D(pt3.X, pt3.Y, 0), new devDept.Geometry.Point3D(pt4.X, pt4.Y, 0), onlyInsideSegment, out intersect1, out intersect2, out intersectPt3);
            if (intersectPt3 != null)
            {
                intersectPt = new devDept.Geometry.Point2D(intersectPt3.X, intersectPt3.Y);
                return ok;
            }

            intersectPt = null;
            return ok;
        }

        /// <summary>
        /// Checks if the segments coincide
        /// </summary>
        /// <param name="segment1">Segment 1</param>
        /// <param name="segment2">Segment 2</param>
        /// <returns>True if the segments coincide, false otherwise</returns>
        public static bool SegmentsCoincide(devDept.Geometry.Segment2D segment1, devDept.Geometry.Segment2D segment2)
        {
            devDept.Geometry.Point2D intersect = null;
            // A single crossing point means the two lines differ. The line test returns false for
            // parallel directions, so only those continue.
            if (GetIntersectionPoint(segment1.P0, segment1.P1, segment2.P0, segment2.P1, out intersect))
            {
                return false;
            }

            // Passing P0 twice turns the first segment into a point, so this asks whether
            // segment1.P0 lies exactly on segment2's line. Coinciding here means lying on the same
            // infinite line; the segment extents are not compared.
            if (!GetIntersectionPoint(segment1.P0, segment1.P0, segment2.P0, segment2.P1, out intersect))
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Calculates if the directions of the segments are the same clockwise direction
        /// </summary>
        /// <param name="segment1">Segment 1</param>
        /// <param name="segment2">Segment 2</param>
        /// <returns>True if the direction of the segments are the same clockwise, false otherwise</returns>
        public static bool SegmentsClockwiseDir(devDept.Geometry.Segment2D segment1, devDept.Geometry.Segment2D segment2)
        {
            devDept.Geometry.Vector2D v1 = new devDept.Geometry.Vector2D(segment1.P1.X - segment1.P0.X, segment1.P1.Y - segment1.P0.Y);
            devDept.Geometry.Vector2D v2 = new devDept.Geometry.Vector2D(segment2.P1.X - segment2.P0.X, segment2.P1.Y - segment2.P0.Y);
            v1.Normalize();
            v2.Normalize();

            // The Z of the cross product of the unit directions is negative for a clockwise turn
            // from segment1 to segment2; (1,0) then (0,-1) gives -1. Parallel or opposite
            // directions give 0, so this method and SegmentsCounterClockwiseDir both return false.
            devDept.Geometry.Point3D pt = devDept.Geometry.Vector3D.Cross(new devDept.Geometry.Vector3D(v1.X, v1.Y, 0), new devDept.Geometry.Vector3D(v2.X, v2.Y, 0));
            return pt.Z < 0;
        }

        /// <summary>
        /// Calculates if the directions of the segments are the same counter clockwise direction
        /// </summary>
        /// <param name="segment1">Segment 1</param>
        /// <param name="segment2">Segment 2</param>
        /// <returns>True if the direction of the segments are the same counter clockwise, false otherwise</returns>
        public static bool SegmentsCounterClockwiseDir(devDept.Geometry.Segment2D segment1, devDept.Geometry.Segment2D segment2)
        {
            devDept.Geometry.Vector2D v1 = new devDept.Geometry.Vector2D(segment1.P1.X - segment1.P0.X, segment1.P1.Y - segment1.P0.Y);
            devDept.Geometry.Vector2D v2 = new devDept.Geometry.Vector2D(segment2.P1.X - segment2.P0.X, segment2.P1.Y - segment2.P0.Y);
            v1.Normalize();
            v2.Normalize();

            // Positive Z means a counterclockwise turn; (1,0) then (0,1) gives 1.
            devDept.Geometry.Point3D pt = devDept.Geometry.Vector3D.Cross(new devDept.Geometry.Vector3D(v1.X, v1.Y, 0), new devDept.Geometry.Vector3D(v2.X, v2.Y, 0));
            return pt.Z > 0;
        }

        /// <summary>
        /// Gets the intersection points if exists from two coplanar segments
        /// </summary>
        /// <param name="pt1">Begin point of first segment</param>
        /// <param name="pt2">Begin point of first segment</param>
        /// <param name="pt3">First point of second segment</param>
        /// <param name="pt4">Last point of second segment</param>
        /// <param name="intersectPt">Intersection point</param>
        /// <returns>True if intersect, false otherwise</returns>
        public static bool GetIntersectionPoint(devDept.Geometry.Point2D pt1, devDept.Geometry.Point2D pt2, devDept.Geometry.Point2D pt3, devDept.Geometry.Point2D pt4, out devDept.Geometry.Point2D intersectPt)
        {
            intersectPt = null;

            // This computes where the infinite lines through the two point pairs meet. Segment
            // extents are not checked, so the point can lie beyond either segment.
            devDept.Geometry.Vector2D v1 = new devDept.Geometry.Vector2D(pt2.X - pt1.X, pt2.Y - pt1.Y);
            devDept.Geometry.Vector2D v2 = new devDept.Geometry.Vector2D(pt4.X - pt3.X, pt4.Y - pt3.Y);
            devDept.Geometry.Point2D pt = null;
            devDept.Geometry.Point2D ptToTest = null;
            devDept.Geometry.Vector2D v = null;
            double a = 0;
            double b = 0;
            double a1 = 0;
            double b1 = 0;
            double a2 = 0;
            double b2 = 0;
            double x = 0;
            // Directions are normalized so the parallel test below can compare them directly.
            v1.Normalize();
            v2.Normalize();

            if (v1.Length == 0 && v2.Length == 0)
            {
                //the two vectors are both points
                //check if the two points are the same
                if (pt1 == pt3)
                {
                    intersectPt = new devDept.Geometry.Point2D(pt1.X, pt1.Y);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (v1 == v2 || v1 * -1 == v2)
            {
                //the two vectors are parallel
                //the two vectors are not points because of the first if
                return false;
            }
            else
            {
                //one of the lines is a vector, find the point of the vector and a direction using the other point
                if (v1.Length == 0 || v2.Length == 0)
                {
                    if (v1.Length == 0)
                    {
                        //first vector is a point
                        pt = pt1;
                        ptToTest = pt3;
                        v = v2;
                    }
                    else
                    {
                        //second vector is a point
                        pt = pt3;
                        ptToTest = pt1;
                        v = v1;
                    }
                    // find the linear formula
                    GetLineFormula(ptToTest, v, out a, out b);
                    //check if the point is in the line
                    if (PointInLine(pt, a, b))
                    {
                        intersectPt = new devDept.Geometry.Point2D(pt.X, pt.Y);
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    if (v1.X == 0)
                    {
                        //vector X of v1 == 0 = the line is in a vertical position, so we calculae linear formula of only line 2 (y=ax+b)
                        GetLineFormula(pt3, v2, out a2, out b2);
                        //using the linear formula we have only the X and we use pt1 of the vector1 as y, because x doesn't change in the vertical line
                        intersectPt = new devDept.Geometry.Point2D(pt1.X, a2 * pt1.X + b2);
                    }
                    else if (v2.X == 0)
                    {
                        //vector X of v2 == 0 = the line is in a vertical position, so we calculate linear formula of only line 1 (y=ax+b)
                        GetLineFormula(pt1, v1, out a1, out b1);
                        //using the linear formula we have only the X and we use pt3 of the vector2 as y, because x doesn't change in the vertical line
                        intersectPt = new devDept.Geometry.Point2D(pt3.X, a1 * pt3.X + b1);
                    }
                    else
                    {
                        //no vertical lines
                        //intersection of y=a1x+b1 and y=a2x+b2
                        GetLineFormula(pt1, v1, out a1, out b1);
                        GetLineFormula(pt3, v2, out a2, out b2);
                        // Example: (0,0)-(2,2) and (0,2)-(2,0) give a1 = 1, b1 = 0, a2 = -1 and b2
                        // = 2. Then x = (2 - 0) / (1 + 1) = 1, and the point is (1,1).
                        x = (b2 - b1) / (a1 - a2);

                        intersectPt = new devDept.Geometry.Point2D(x, (a1 * x) + b1);
                    }
                    // Lines that are not parallel always meet, so every branch here returns true.
                    return true;
                }
            }
        }

        /// <summary>
        /// Gets the line formula (y=ax+b), where a = vy/vx and b = ptY - a*ptX
        /// </summary>
        /// <param name="pt">Parametric line point</param>
        /// <param name="vdir">Parametric line vector direction</param>
        /// <param name="aCoefLine">a coefficient line formula</param>
        /// <param name="bPlusLine">b plus formula line</param>
        public static void GetLineFormula(devDept.Geometry.Point2D pt, devDept.Geometry.Vector2D vdir, out double aCoefLine, out double bPlusLine)
        {
            // A horizontal direction needs no division. vdir.X must not be zero while vdir.Y is
            // nonzero. Example: pt (1,3) and vdir (2,4) give a = 2 and b = 1, so y = 2x + 1.
            if (vdir.Y == 0)
            {
                //no need for calcultion
                aCoefLine = 0;
                bPlusLine = pt.Y;
            }
            else
            {
                aCoefLine = vdir.Y / vdir.X;
                bPlusLine = pt.Y - (aCoefLine * pt.X);
            }
        }

        /// <summary>
        /// Checks if point is in the line
        /// </summary>
        /// <param name="pt">Point</param>
        /// <param name="aCoefLine">a coefficient line formula</param>
        /// <param name="bPlusLine">b plus formula line</param>
        /// <returns>True if point is in the line, false otherwise</returns>
        public static bool PointInLine(devDept.Geometry.Point2D pt, double aCoefLine, double bPlusLine)
        {
            // This is an exact comparison with no tolerance, so any rounding residue counts as off
            // the line.
            if (pt.X * aCoefLine + bPlusLine - pt.Y == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Checks if two boxes touch (a corner of one box lies on a face of the other)
        /// </summary>
        /// <param name="_firstBoxCorners">List of 8 corner points defining the first box</param>
        /// <param name="_secondBoxCorners">List of 8 corner points defining the second box</param>
        /// <returns>True if they touch, false otherwise</returns>
        public static bool DoBoxTouch(List<devDept.Geometry.Point3D> _firstBoxCorners, List<devDept.Geometry.Point3D> _secondBoxCorners)
        {
            if (_firstBoxCorners == null || _secondBoxCorners == null)
            {
                return false;
            }

            if (_firstBoxCorners.Count != 8 || _secondBoxCorners.Count != 8)
            {
                return false;
            }

            devDept.Geometry.Point3D pt = null;
            // Only contact of a corner with a face is detected: a corner of one box lying on a
            // face of the other, within PointInsidePolygon's 0.1 plane allowance. Faces are quads
            // of corner indices, with 0-1-2-3 opposite 4-5-6-7. Both boxes are tested because
            // either one may supply the touching corner.
            List<devDept.Geometry.Point3D> face1 = new List<devDept.Geometry.Point3D>(4);
            List<devDept.Geometry.Point3D> face2 = new List<devDept.Geometry.Point3D>(4);
            List<devDept.Geometry.Point3D> face3 = new List<devDept.Geometry.Point3D>(4);
            List<devDept.Geometry.Point3D> face4 = new List<devDept.Geometry.Point3D>(4);
            List<devDept.Geometry.Point3D> face5 = new List<devDept.Geometry.Point3D>(4);
            List<devDept.Geometry.Point3D> face6 = new List<devDept.Geometry.Point3D>(4);

            //Faces of the second box
            face1.AddRange(new[] { _secondBoxCorners[0], _secondBoxCorners[1], _secondBoxCorners[2], _secondBoxCorners[3] });
            face2.AddRange(new[] { _secondBoxCorners[0], _secondBoxCorners[4], _secondBoxCorners[5], _secondBoxCorners[1] });
            face3.AddRange(new[] { _secondBoxCorners[4], _secondBoxCorners[5], _secondBoxCorners[6], _secondBoxCorners[7] });
            face4.AddRange(new[] { _secondBoxCorners[7], _secondBoxCorners[6], _secondBoxCorners[2], _secondBoxCorners[3] });
            face5.AddRange(new[] { _secondBoxCorners[0], _secondBoxCorners[4], _secondBoxCorners[7], _secondBoxCorners[3] });
            face6.AddRange(new[] { _secondBoxCorners[1], _secondBoxCorners[5], _secondBoxCorners[6], _secondBoxCorners[2] });

            for (int i = 0; i < _firstBoxCorners.Count; i++)
            {
                pt = _firstBoxCorners[i];
                if (PointInsidePolygon(pt, face1) || PointInsidePolygon(pt, face2) || PointInsidePolygon(pt, face3) ||
                    PointInsidePolygon(pt, face4) || PointInsidePolygon(pt, face5) || PointInsidePolygon(pt, face6))
                {
                    return true;
                }
            }

            //Faces of the first box
            face1.Clear();
            face2.Clear();
            face3.Clear();
            face4.Clear();
            face5.Clear();
            face6.Clear();
            face1.AddRange(new[] { _firstBoxCorners[0], _firstBoxCorners[1], _firstBoxCorners[2], _firstBoxCorners[3] });
            face2.AddRange(new[] { _firstBoxCorners[0], _firstBoxCorners[4], _firstBoxCorners[5], _firstBoxCorners[1] });
            face3.AddRange(new[] { _firstBoxCorners[4], _firstBoxCorners[5], _firstBoxCorners[6], _firstBoxCorners[7] });
            face4.AddRange(new[] { _firstBoxCorners[7], _firstBoxCorners[6], _firstBoxCorners[2], _firstBoxCorners[3] });
            face5.AddRange(new[] { _firstBoxCorners[0], _firstBoxCorners[4], _firstBoxCorners[7], _firstBoxCorners[3] });
            face6.AddRange(new[] { _firstBoxCorners[1], _firstBoxCorners[5], _firstBoxCorners[6], _firstBoxCorners[2] });

            for (int i = 0; i < _secondBoxCorners.Count; i++)
            {
                pt = _secondBoxCorners[i];
                if (PointInsidePolygon(pt, face1) || PointInsidePolygon(pt, face2) || PointInsidePolygon(pt, face3) ||
                    PointInsidePolygon(pt, face4) || PointInsidePolygon(pt, face5) || PointInsidePolygon(pt, face6))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks if two boxes overlap or touch
        /// </summary>
        /// <param name="_firstBoxCorners">List of 8 corner points defining the first box</param>
        /// <param name="_secondBoxCorners">List of 8 corner points defining the second box</param>
        /// <returns>True if they overlap or touch, false otherwise</returns>
        public static bool DoBoxOverlapOrTouch(List<devDept.Geometry.Point3D> _firstBoxCorners, List<devDept.Geometry.Point3D> _secondBoxCorners)
        {
            if (_firstBoxCorners == null || _secondBoxCorners == null)
            {
                return false;
            }

            if (_firstBoxCorners.Count != 8 || _secondBoxCorners.Count != 8)
            {
                return false;
            }

            // Both directions are needed. When the first box lies wholly inside the second, no
            // edge of the second box meets the first box, but the first box's edges lie inside the
            // second.
            if (DoBoxOverlapOrTouch(GetPlanesSideForBox(_firstBoxCorners), _secondBoxCorners))
            {
                return true;
            }
            if (DoBoxOverlapOrTouch(GetPlanesSideForBox(_secondBoxCorners), _firstBoxCorners))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks if two boxes overlap
        /// </summary>
        /// <param name="_firstBoxCorners">List of 8 corner points defining the first box</param>
        /// <param name="_secondBoxCorners">List of 8 corner points defining the second box</param>
        /// <returns>True if they overlap, false otherwise</returns>
        public static bool DoBoxOverlap(List<devDept.Geometry.Point3D> _firstBoxCorners, List<devDept.Geometry.Point3D> _secondBoxCorners)
        {
            if (_firstBoxCorners == null || _secondBoxCorners == null)
            {
                return false;
            }

            if (_firstBoxCorners.Count != 8 || _secondBoxCorners.Count != 8)
            {
                return false;
            }

            // Both directions are tested for the same reason as in DoBoxOverlapOrTouch.
            if (DoBoxOverlap(GetPlanesSideForBox(_firstBoxCorners), _secondBoxCorners))
            {
                return true;
            }
            if (DoBoxOverlap(GetPlanesSideForBox(_secondBoxCorners), _firstBoxCorners))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks if a segment only touches the box (one end point on the box and not crossing it)
        /// </summary>
        /// <param name="_segment">Segment</param>
        /// <param name="_boxCorners">List of 8 corner points defining the box</param>
        /// <returns>True if the segment touches the box, false otherwise</returns>
        public static bool DoSegmentBoxTouch(devDept.Geometry.Segment3D _segment, List<devDept.Geometry.Point3D> _boxCorners)
        {
            if (_boxCorners == null || _segment == null)
            {
                return false;
            }

            if (_boxCorners.Count != 8)
            {
                return false;
            }

            List<devDept.Geometry.Plane> planes = GetPlanesSideForBox(_boxCorners);
            bool p0OnBox = PointOnBox(planes, _segment.P0);
            bool p1OnBox = PointOnBox(planes, _segment.P1);
            // Exactly one end must lie on the box surface; both on it, or neither, means no touch.
            if ((!p0OnBox && !p1OnBox) || (p0OnBox && p1OnBox))
            {
                return false;
            }

            // End points on a face do not count as inside here, so a segment resting on the box
            // from outside is not taken as entering it.
            if (InsideOrCrossingBox(planes, _segment, false))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks if a 3D point lies inside (or on the border of) a planar polygon
        /// </summary>
        /// <param name="_pt">Point</param>
        /// <param name="_polygon">Polygon points</param>
        /// <returns>True if the point is inside the polygon, false otherwise</returns>
        public static bool PointInsidePolygon(devDept.Geometry.Point3D _pt, List<devDept.Geometry.Point3D> _polygon)
        {
            if (_polygon == null || _polygon.Count < 3)
            {
                return false;
            }

            // The plane is built from polygon points 0, 1 and 3 (2 for a triangle), and a point
            // farther than 0.1 from it by EqualsRound is rejected.
            devDept.Geometry.Plane plane = new devDept.Geometry.Plane(_polygon[0], _polygon[1], _polygon[_polygon.Count > 3 ? 3 : 2]);
            if (!PelvaVel.SeeCoreMathUtility.EqualsRound(_pt.DistanceTo(plane), 0, 0.1))
            {
                return false;
            }

            devDept.Geometry.Point2D ptProjected = plane.Project(_pt);
            if (ptProjected == null)
            {
                return false;
            }

            devDept.Geometry.Point2D ptAux = null;
            List<devDept.Geometry.Point2D> polygon2D = new List<devDept.Geometry.Point2D>();
            for (int i = 0; i < _polygon.Count; i++)
            {
                ptAux = plane.Project(_polygon[i]);
                if (ptAux != null)
                {
                    // A point that coincides with a vertex returns true at once.
                    if (EqualsRound(ptAux.X, ptProjected.X, PelvaVel.SeeGlobalDefinitions.ERROR_VALUE) && EqualsRound(ptAux.Y, ptProjected.Y, PelvaVel.SeeGlobalDefinitions.ERROR_VALUE))
                    {
                        return true;
                    }
                    polygon2D.Add(ptAux);
                }
            }

            // Vertices that cannot be projected are skipped. Fewer than three remaining leaves no
            // area to test.
            if (polygon2D.Count < 3)
            {
                return false;
            }

            return PointInPolygon(ptProjected, polygon2D);
        }

        /// <summary>
        /// Checks if a 2D point lies inside or on the border of a polygon
        /// </summary>
        /// <param name="_pt">Point</param>
        /// <param name="_polygon">Polygon points</param>
        /// <returns>True if the point is inside or on the border, false otherwise</returns>
        public static bool PointInPolygon(devDept.Geometry.Point2D _pt, List<devDept.Geometry.Point2D> _polygon)
        {
            if (_polygon.Count < 3)
            {
                return false;
            }

            //The polygon needs to be closed for the calculation
            bool closed = false;
            // A closing point is added to the caller's list only for the library call and removed
            // afterwards. The list comes back unchanged, but it is modified during the call.
            if (!Equals2DPoints(_polygon[0], _polygon[_polygon.Count - 1]))
            {
                _polygon.Add(_polygon[0].Clone() as devDept.Geometry.Point2D);
                closed = true;
            }

            devDept.Geometry.pointStatusType status = devDept.Geometry.Utility.PointInPolygon(_pt, _polygon, 0);

            if (closed)
            {
                _polygon.RemoveAt(_polygon.Count - 1);
            }

            // Boundary points count as inside.
            if (status == devDept.Geometry.pointStatusType.Inside || status == devDept.Geometry.pointStatusType.OnBoundary)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks if the first 3D polygon is inside the second one
        /// </summary>
        /// <param name="_polygon1">First polygon</param>
        /// <param name="_polygon2">Second polygon</param>
        /// <returns>True if the first polygon is inside the second one, false otherwise</returns>
        public static bool PolygonInsidePolygon(List<devDept.Geometry.Point3D> _polygon1, List<devDept.Geometry.Point3D> _polygon2)
        {
            if (_polygon1 == null || _polygon1.Count < 3)
            {
                return false;
            }

            if (_polygon2 == null || _polygon2.Count < 3)
            {
                return false;
            }

            // The plane of _polygon2 is built from its points 0, 1 and 3 (2 for a triangle). Every point of _polygon1
            // must lie on it within ERROR_VALUE and inside or on the border of _polygon2 in plane
            // coordinates. Only vertices are tested.
            devDept.Geometry.Plane plane = new devDept.Geometry.Plane(_polygon2[0], _polygon2[1], _polygon2[_polygon2.Count > 3 ? 3 : 2]);
            List<devDept.Geometry.Point2D> polygon2D = new List<devDept.Geometry.Point2D>();
            devDept.Geometry.Point2D ptAux = null;
            for (int i = 0; i < _polygon2.Count; i++)
            {
                ptAux = plane.Project(_polygon2[i]);
                if (ptAux != null)
                {
                    polygon2D.Add(ptAux);
                }
            }

            bool inside = false;
            devDept.Geometry.Point2D ptProjected = null;
            foreach (devDept.Geometry.Point3D pt in _polygon1)
            {
                if (!PelvaVel.SeeCoreMathUtility.EqualsRound(pt.DistanceTo(plane), 0, PelvaVel.SeeGlobalDefinitions.ERROR_VALUE))
                {
                    inside = false;
                    break;
                }

                ptProjected = plane.Project(pt);
                if (pt == null)
                {
                    inside = false;
                    break;
                }

                if (PointInPolygon(ptProjected, polygon2D))
                {
                    inside = true;
                }
                else
                {
                    inside = false;
                    break;
                }
            }

            return inside;
        }

        /// <summary>
        /// Checks if the first 2D polygon is inside the second one
        /// </summary>
        /// <param name="_polygon1">First polygon</param>
        /// <param name="_polygon2">Second polygon</param>
        /// <returns>True if the first polygon is inside the second one, false otherwise</returns>
        public static bool PolygonInsidePolygon(List<devDept.Geometry.Point2D> _polygon1, List<devDept.Geometry.Point2D> _polygon2)
        {
            if (_polygon1 == null || _polygon1.Count < 3)
            {
                return false;
            }

            if (_polygon2 == null || _polygon2.Count < 3)
            {
                return false;
            }

            bool inside = false;
            // All vertices must be inside or on the border, and the first one outside ends the
            // test.
            foreach (devDept.Geometry.Point2D pt in _polygon1)
            {
                if (PointInPolygon(pt, _polygon2))
                {
                    inside = true;
                }
                else
                {
                    inside = false;
                    break;
                }
            }

            return inside;
        }

        /// <summary>
        /// Checks if every point of the first polygon is also a point of the second one
        /// </summary>
        /// <param name="_polygon1">First polygon</param>
        /// <param name="_polygon2">Second polygon</param>
        /// <returns>True if the polygons are coincident, false otherwise</returns>
        public static bool ArePolygonsCoincident(List<devDept.Geometry.Point3D> _polygon1, List<devDept.Geometry.Point3D> _polygon2)
        {
            bool coincident = false;
            bool found = false;
            // This only checks that each point of _polygon1 has a match in _polygon2. Order and
            // extra points are ignored, so three corners of a square match the square. An empty
            // _polygon1 gives false.
            for (int i = 0; i < _polygon1.Count; i++)
            {
                found = false;
                for (int j = 0; j < _polygon2.Count; j++)
                {
                    if (Equals3DPoints(_polygon1[i], _polygon2[j], PelvaVel.SeeGlobalDefinitions.ERROR_VALUE))
                    {
                        found = true;
                        break;
                    }
                }

                if (found)
                {
                    coincident = true;
                }
                else
                {
                    coincident = false;
                    break;
                }
            }

            return coincident;
        }

        /// <summary>
        /// Checks if two polygons intersect using projections on the edge normals
        /// </summary>
        /// <param name="_polygon1">First polygon</param>
        /// <param name="_polygon2">Second polygon</param>
        /// <returns>True if the polygons intersect, false otherwise</returns>
        public static bool IsPolygonsIntersecting(List<devDept.Geometry.Point2D> _polygon1, List<devDept.Geometry.Point2D> _polygon2)
        {
            if (_polygon1 == null || _polygon1.Count == 0)
            {
                return false;
            }

            if (_polygon2 == null || _polygon2.Count == 0)
            {
                return false;
            }

            // Edges are taken from the concatenated list, which adds two bridging edges between
            // the polygons. A gap on any axis is a real separation, so these extra axes cannot
            // hide an intersection.
            List<devDept.Geometry.Point2D> allPoints = new List<devDept.Geometry.Point2D>();
            allPoints.AddRange(_polygon1);
            allPoints.AddRange(_polygon2);

            int next = 0;
            devDept.Geometry.Point2D normal = new devDept.Geometry.Point2D();
            devDept.Geometry.Point2D pt1 = null;
            devDept.Geometry.Point2D pt2 = null;
            devDept.Geometry.Point2D pt = null;
            double min1 = 0;
            double max1 = 0;
            double min2 = 0;
            double max2 = 0;
            double projection = 0;

            for (int i = 0; i < allPoints.Count; i++)
            {
                next = (i + 1) % allPoints.Count;
                pt1 = allPoints[i];
                pt2 = allPoints[next];

                // The edge normal (dy, -dx) is not normalized, because only the order of the
                // projections matters.
                normal.X = pt2.Y - pt1.Y;
                normal.Y = pt1.X - pt2.X;

                min1 = 0;
                max1 = 0;
                for (int j = 0; j < _polygon1.Count; j++)
                {
                    pt = _polygon1[j];
                    projection = normal.X * pt.X + normal.Y * pt.Y;
                    if (j == 0 || projection < min1)
                    {
                        min1 = projection;
                    }
                    if (j == 0 || projection > max1)
                    {
                        max1 = projection;
                    }
                }

                min2 = 0;
                max2 = 0;
                for (int j = 0; j < _polygon2.Count; j++)
                {
                    pt = _polygon2[j];
                    projection = normal.X * pt.X + normal.Y * pt.Y;
                    if (j == 0 || projection < min2)
                    {
                        min2 = projection;
                    }
                    if (j == 0 || projection > max2)
                    {
                        max2 = projection;
                    }
                }

                // Touching intervals (max1 == min2) are not a gap, so touching polygons count as
                // intersecting. Example: for squares [0,1]² and [2,3]², the edge (1,0)-(1,1) has
                // normal (1,0). The squares project to [0,1] and [2,3], so false is returned.
                if (max1 < min2 || max2 < min1)
                {
                    return false;
                }
            }

            // No edge normal separates the polygons. Testing only edge normals decides overlap
            // exactly for convex polygons.
            return true;
        }

        /// <summary>
        /// Transforms the points back to the block original coordinates
        /// </summary>
        /// <param name="_blockReference">Block reference</param>
        /// <param name="_blocks">Blocks</param>
        /// <param name="_pointsList">List of points to transform</param>
        public static void TransformPointsToOriginal(devDept.Eyeshot.Entities.BlockReference _blockReference, devDept.Eyeshot.BlockKeyedCollection _blocks, List<devDept.Geometry.Point3D> _pointsList)
        {
            if (_pointsList == null || _pointsList.Count == 0)
            {
                return;
            }

            if (_blockReference != null)
            {
                devDept.Eyeshot.Block block = _blocks[_blockReference.BlockName];
                if (block != null)
                {
                    // Block space maps to world by shifting the base point to the origin and then
                    // applying the reference transformation; the inverse brings points back.
                    // Points are changed in place.
                    devDept.Geometry.Transformation transf = _blockReference.Transformation * new devDept.Geometry.Translation(-block.BasePoint.X, -block.BasePoint.Y, -block.BasePoint.Z);
                    transf.Invert();
                    if (!transf.IsIdentity())
                    {
                        for (int i = 0; i < _pointsList.Count; i++)
                        {
                            _pointsList[i].TransformBy(transf);
                            NormalizePoint(_pointsList[i]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Transforms the points by the block reference transformation
        /// </summary>
        /// <param name="_blockReference">Block reference</param>
        /// <param name="_blocks">Blocks</param>
        /// <param name="_pointsList">List of points to transform</param>
        public static void TransformPointsByBlock(devDept.Eyeshot.Entities.BlockReference _blockReference, devDept.Eyeshot.BlockKeyedCollection _blocks, List<devDept.Geometry.Point3D> _pointsList)
        {
            if (_pointsList == null || _pointsList.Count == 0)
            {
                return;
            }

            if (_blockReference != null)
            {
                devDept.Eyeshot.Block block = _blocks[_blockReference.BlockName];
                if (block != null)
                {
                    // Forward counterpart of TransformPointsToOriginal. Points are changed in
                    // place and, unlike there, not snapped near zero.
                    devDept.Geometry.Transformation transf = _blockReference.Transformation * new devDept.Geometry.Translation(-block.BasePoint.X, -block.BasePoint.Y, -block.BasePoint.Z);
                    if (!transf.IsIdentity())
                    {
                        for (int i = 0; i < _pointsList.Count; i++)
                        {
                            _pointsList[i].TransformBy(transf);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks if the given point is inside of the box defined by the given corners
        /// </summary>
        /// <param name="_boxCorners">List of 8 corner points defining the box</param>
        /// <param name="_pt">Point</param>
        /// <returns>True if the point is inside of the box, false otherwise</returns>
        public static bool PointInsideBox(List<devDept.Geometry.Point3D> _boxCorners, devDept.Geometry.Point3D _pt)
        {
            if (_boxCorners == null || _pt == null)
            {
                return false;
            }

            if (_boxCorners.Count != 8)
            {
                return false;
            }

            // Corners are matched first, so a corner point counts as inside even when the box is
            // degenerate and the plane test would reject it.
            for (int i = 0; i < _boxCorners.Count; i++)
            {
                if (Equals3DPoints(_boxCorners[i], _pt, PelvaVel.SeeGlobalDefinitions.ERROR_VALUE))
                {
                    return true;
                }
            }

            return PointInsideBox(GetPlanesSideForBox(_boxCorners), _pt, true);
        }

        /// <summary>
        /// Checks if the given segment is inside or crosses the box defined by the given corners
        /// </summary>
        /// <param name="_boxCorners">List of 8 corner points defining the box</param>
        /// <param name="_segment">Segment</param>
        /// <returns>True if the segment is inside or crosses the box, false otherwise</returns>
        public static bool InsideOrCrossingBox(List<devDept.Geometry.Point3D> _boxCorners, devDept.Geometry.Segment3D _segment)
        {
            if (_boxCorners == null || _segment == null)
            {
                return false;
            }

            if (_boxCorners.Count != 8)
            {
                return false;
            }

            return InsideOrCrossingBox(GetPlanesSideForBox(_boxCorners), _segment, true);
        }

        /// <summary>
        /// Checks if a sphere is inside or crosses the box defined by the given corners
        /// </summary>
        /// <param name="_boxCorners">List of 8 corner points defining the box</param>
        /// <param name="_ptCenter">Center of the sphere</param>
        /// <param name="_radius">Radius of the sphere</param>
        /// <returns>True if the sphere is inside or crosses the box, false otherwise</returns>
        public static bool SphereInsideOrCrossingBox(List<devDept.Geometry.Point3D> _boxCorners, devDept.Geometry.Point3D _ptCenter, double _radius)
        {
            if (_boxCorners == null || _boxCorners.Count != 8)
            {
                return false;
            }

            List<devDept.Geometry.Plane> planes = GetPlanesSideForBox(_boxCorners);
            if (planes == null || planes.Count != 6)
            {
                return false;
            }

            // A centre inside the box, faces included, always counts.
            if (PointInsideBox(planes, _ptCenter, true))
            {
                return true;
            }

            bool inside = true;
            double dist = 0;
            // Otherwise the sphere is rejected only when the centre lies behind some face plane by
            // more than the radius, with each plane tested on its own. Example: with radius 1 and
            // the centre 0.5 outside one face but inside the others, true is returned.
            for (int i = 0; i < planes.Count; i++)
            {
                dist = _ptCenter.DistanceTo(planes[i]);
                if (EqualsRound(dist, 0, 1e-08))
                {
                    dist = 0;
                }

                if (dist < 0 && Math.Abs(dist) > _radius)
                {
                    inside = false;
                    break;
                }
            }

            return inside;
        }

        /// <summary>
        /// Check if the half sphere and the segment touch/cross
        /// </summary>
        /// <param name="_ptCenter">Center of the half sphere</param>
        /// <param name="_normal">Normal of the half sphere</param>
        /// <param name="_radius">Radius of the half sphere</param>
        /// <param name="_segment">Segment</param>
        /// <returns>True if inside or touch the half sphere, false otherwise</returns>
        public static bool InsideOrCrossingHalfSphere(devDept.Geometry.Point3D _ptCenter, devDept.Geometry.Vector3D _normal, double _radius, devDept.Geometry.Segment3D _segment)
        {
            #region Verify distance to box
            double dist = _ptCenter.DistanceTo(_segment);
            if (dist > _radius)
            {
                return false;
            }
            #endregion

            bool inside = false;

            // The half sphere is the part of the ball on the positive side of the plane through
            // the centre with normal _normal. Distances that EqualsRound puts at zero with 1e-08
            // count as on the plane.
            devDept.Geometry.Plane planeP0 = new devDept.Geometry.Plane(_ptCenter, _normal);
            double distPt0 = _segment.P0.DistanceTo(planeP0);
            double distPt1 = _segment.P1.DistanceTo(planeP0);
            #region Round values
            if (EqualsRound(distPt0, 0, 1e-08))
            {
                distPt0 = 0;
            }
            if (EqualsRound(distPt1, 0, 1e-08))
            {
                distPt1 = 0;
            }
            #endregion

            #region Verify the three situations: segment inside half sphere, outside, or partly
            //Segment starting inside
            if (distPt0 < 0 && distPt1 < 0)
            {
                // Both ends behind the base plane, or both farther in front than the radius, rule
                // out any contact.
                return false;
            }
            else if (distPt0 > _radius && distPt1 > _radius)
            {
                return false;
            }
            //Needs further evaluation to find the intersection points that are inside
            else
            {
                //Verify if the end points are inside
                if (distPt0 >= 0)
                {
                    // An end point in front of the plane and within the radius of the centre is
                    // inside.
                    double distPtCenter0 = _ptCenter.DistanceTo(_segment.P0);
                    if (distPtCenter0 <= _radius)
                    {
                        return true;
                    }
                }
                if (distPt1 >= 0)
                {
                    double distPtCenter1 = _ptCenter.DistanceTo(_segment.P1);
                    if (distPtCenter1 <= _radius)
                    {
                        return true;
                    }
                }

                // Both ends are in front. The segment was already found within the radius at the
                // top, so contact holds when the foot from the centre lies on the segment.
                if (distPt0 >= 0 && distPt1 >= 0)
                {
                    devDept.Geometry.Point3D ptIntersect = _ptCenter.ProjectTo(_segment);
                    if (PointOnSegment(ptIntersect, _segment))
                    {
                        return true;
                    }
                }
                else
                {
                    // One end is behind the plane. The segment then crosses the base disc when its
                    // hit with the plane is within the radius of the centre.
                    devDept.Geometry.Point3D ptIntersect = null;
                    if (_segment.IntersectWith(planeP0, out ptIntersect) && ptIntersect != null)
                    {
                        double distPtCenter = ptIntersect.DistanceTo(_ptCenter);
                        if (distPtCenter <= _radius)
                        {
                            return true;
                        }
                    }
                }

                inside = false;
            }
            #endregion

            return inside;
        }

        /// <summary>
        /// True when _pt is within _radius of the centre and not behind the plane through the
        /// centre with normal _normal. A point on that plane counts as inside.
        /// </summary>
        public static bool InsideHalfSphere(devDept.Geometry.Point3D _ptCenter, devDept.Geometry.Vector3D _normal, double _radius, devDept.Geometry.Point3D _pt)
        {
            #region Verify distance to Center
            double dist = _ptCenter.DistanceTo(_pt);
            if (dist > _radius)
            {
                return false;
            }
            #endregion

            devDept.Geometry.Plane planeP0 = new devDept.Geometry.Plane(_ptCenter, _normal);
            double distPt = _pt.DistanceTo(planeP0);
            #region Round values
            if (EqualsRound(distPt, 0, 1e-08))
            {
                distPt = 0;
            }
            #endregion

            if (distPt < 0)
            {
                return false;
            }
            else if (distPt > _radius)
            {
                return false;
            }
            else
            {
                if (distPt >= 0)
                {
                    if (dist <= _radius)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Gets the axises from a transformation
        /// </summary>
        /// <param name="transformtation">Transformation</param>
        /// <param name="axisX">Output axis X</param>
        /// <param name="axisY">Output axis Y</param>
        /// <param name="axisZ">Output axis Z</param>
        public static void GetAxisFromTransformation(devDept.Geometry.Transformation transformtation, out devDept.Geometry.Vector3D axisX, out devDept.Geometry.Vector3D axisY, out devDept.Geometry.Vector3D axisZ)
        {
            // The columns of the 3x3 part are the images of the X, Y and Z axes. They are not
            // normalized, so their lengths carry any scaling.
            axisX = new devDept.Geometry.Vector3D(transformtation.Matrix[0, 0], transformtation.Matrix[1, 0], transformtation.Matrix[2, 0]);
            axisY = new devDept.Geometry.Vector3D(transformtation.Matrix[0, 1], transformtation.Matrix[1, 1], transformtation.Matrix[2, 1]);
            axisZ = new devDept.Geometry.Vector3D(transformtation.Matrix[0, 2], transformtation.Matrix[1, 2], transformtation.Matrix[2, 2]);
        }

        /// <summary>
        /// Calculates the center of the entity axis that can be piece or frame
        /// </summary>
        /// <param name="_entity">Entity</param>
        /// <param name="_blocks">Blocks</param>
        /// <param name="_leftSide">Left side of the axis (optional parameter)</param>
        /// <param name="_rightSide">Right side of the axis (optional parameter)</param>
        /// <returns>Segment that represents the center axis</returns>
        public static devDept.Geometry.Segment3D CalculateCenterAxis(devDept.Eyeshot.Entities.Entity _entity, devDept.Eyeshot.BlockKeyedCollection _blocks, devDept.Geometry.Segment3D _leftSide = null, devDept.Geometry.Segment3D _rightSide = null)
        {
            if (_entity == null)
            {
                return null;
            }



            devDept.Geometry.Point3D bMin = null;
            devDept.Geometry.Point3D bMax = null;

            List<devDept.Geometry.Point3D> boxCorners = new List<devDept.Geometry.Point3D>();

            // Box corners follow the entity's orientation, entities with
            // ConnectionPresentationData are left out, and regen is allowed. Fewer than eight
            // corners returns null.
            GetMinMaxGraphicsBox(_entity, _blocks, true, true, typeof(ConnectionPresentationData), out bMin, out bMax, boxCorners);

            #region Verify if box has 8 corners and is valid
            if (boxCorners == null)
            {
                return null;
            }
            if (boxCorners.Count < 8)
            {
                return null;
            }
            #endregion

            devDept.Geometry.Vector3D dDeltaX = new devDept.Geometry.Vector3D(boxCorners[0].Clone() as devDept.Geometry.Point3D, boxCorners[1].Clone() as devDept.Geometry.Point3D);
            devDept.Geometry.Vector3D dDeltaY = new devDept.Geometry.Vector3D(boxCorners[0].Clone() as devDept.Geometry.Point3D, boxCorners[3].Clone() as devDept.Geometry.Point3D);
            devDept.Geometry.Vector3D dDeltaZ = new devDept.Geometry.Vector3D(boxCorners[0].Clone() as devDept.Geometry.Point3D, boxCorners[4].Clone() as devDept.Geometry.Point3D);
            dDeltaX.Normalize();
            dDeltaY.Normalize();
            dDeltaZ.Normalize();

            devDept.Geometry.Vector3D dirVector = null;
            devDept.Geometry.Vector3D dTempX = null;
            devDept.Geometry.Vector3D dTempY = null;
            devDept.Geometry.Vector3D dTempZ = null;

            // A block reference uses its own X axis as the direction. Any other entity uses box
            // edge 0-1, which always matches the first branch below.
            BlockReference entityToBlockRef = _entity as BlockReference;
            if (entityToBlockRef != null)
            {
                GetAxisFromTransformation(entityToBlockRef.Transformation, out dTempX, out dTempY, out dTempZ);
                dTempX.Normalize();

                dirVector = dTempX;
            }
            else
            {
                dirVector = dDeltaX.Clone() as devDept.Geometry.Vector3D;
            }

            // The side segments are written only when both are supplied. They are filled in place,
            // not replaced.
            bool splitBoxSides = false;
            if (_leftSide != null && _rightSide != null)
            {
                splitBoxSides = true;
            }

            #region Calculations

            devDept.Geometry.Translation transl = null;

            devDept.Geometry.Segment3D calcLine = null;
            devDept.Geometry.Segment3D facePlane1 = null;
            devDept.Geometry.Segment3D facePlane2 = null;
            devDept.Geometry.Segment3D midSegment = null;

            devDept.Geometry.Point3D centerSide1Pt1 = null;
            devDept.Geometry.Point3D centerSide1Pt2 = null;
            devDept.Geometry.Point3D centerSide2Pt1 = null;
            devDept.Geometry.Point3D centerSide2Pt2 = null;
            devDept.Geometry.Point3D centerSide3Pt1 = null;
            devDept.Geometry.Point3D centerSide3Pt2 = null;

            bool paralel = false;
            bool paralelInvert = false;

            // The box edge parallel or opposite to the direction picks the two end faces. Only
            // angles near 0 or π count, and if no edge matches, null is returned.
            double angleX = Math.Abs(devDept.Geometry.Vector3D.AngleBetween(dirVector, dDeltaX));
            paralel = EqualsRound(angleX, 0, PelvaVel.SeeGlobalDefinitions.ERROR_VALUE);
            paralelInvert = EqualsRound(angleX, Math.PI, PelvaVel.SeeGlobalDefinitions.ERROR_VALUE);

            if (paralel || paralelInvert)
            {
                // This is the centre of the end face holding corners 0, 3, 4 and 7, taken as the
                // midpoint of the midpoints of edges 0-3 and 4-7.
                facePlane1 = new devDept.Geometry.Segment3D(boxCorners[0].Clone() as devDept.Geometry.Point3D, boxCorners[3].Clone() as devDept.Geometry.Point3D);
                facePlane2 = new devDept.Geometry.Segment3D(boxCorners[4].Clone() as devDept.Geometry.Point3D, boxCorners[7].Clone() as devDept.Geometry.Point3D);

                midSegment = new devDept.Geometry.Segment3D(facePlane1.MidPoint, facePlane2.MidPoint);
                centerSide1Pt1 = midSegment.MidPoint;

                if (splitBoxSides)
                {
                    // Edge 0-3 is moved so its midpoint sits on the face centre. This gives a
                    // segment across the end face, through its centre and parallel to edge 0-3.
                    centerSide2Pt1 = facePlane1.P0.Clone() as devDept.Geometry.Point3D;
                    centerSide2Pt2 = facePlane1.P1.Clone() as devDept.Geometry.Point3D;
                    transl = new devDept.Geometry.Translation(new devDept.Geometry.Vector3D(facePlane1.MidPoint, centerSide1Pt1));
                    centerSide2Pt1.TransformBy(transl);
                    centerSide2Pt2.TransformBy(transl);
                }

                // The same construction is repeated on the opposite face, through corners 1, 2, 5
                // and 6.
                facePlane1.P0 = boxCorners[1].Clone() as devDept.Geometry.Point3D;
                facePlane1.P1 = boxCorners[2].Clone() as devDept.Geometry.Point3D;
                facePlane2.P0 = boxCorners[5].Clone() as devDept.Geometry.Point3D;
                facePlane2.P1 = boxCorners[6].Clone() as devDept.Geometry.Point3D;

                midSegment.P0 = facePlane1.MidPoint;
                midSegment.P1 = facePlane2.MidPoint;

                centerSide1Pt2 = midSegment.MidPoint;

                if (splitBoxSides)
                {
                    centerSide3Pt1 = facePlane1.P0.Clone() as devDept.Geometry.Point3D;
                    centerSide3Pt2 = facePlane1.P1.Clone() as devDept.Geometry.Point3D;
                    transl = new devDept.Geometry.Translation(new devDept.Geometry.Vector3D(facePlane1.MidPoint, centerSide1Pt2));
                    centerSide3Pt1.TransformBy(transl);
                    centerSide3Pt2.TransformBy(transl);
                }

                // The axis runs along the direction: from the face on the corner 0 side to the
                // face on the corner 1 side when parallel, and reversed when opposite. Left is the
                // side segment at the start end and right the one at the far end. Example: a box
                // from (0,0,0) with edges 10, 2 and 4 gives the axis (0,1,2)-(10,1,2) and left
                // side (0,0,2)-(0,2,2).
                if (paralel)
                {
                    calcLine = new devDept.Geometry.Segment3D(centerSide1Pt1, centerSide1Pt2);
                    if (splitBoxSides)
                    {
                        _leftSide.P0 = centerSide2Pt1;
                        _leftSide.P1 = centerSide2Pt2;
                        _rightSide.P0 = centerSide3Pt1;
                        _rightSide.P1 = centerSide3Pt2;
                    }
                }
                else
                {
                    calcLine = new devDept.Geometry.Segment3D(centerSide1Pt2, centerSide1Pt1);
                    if (splitBoxSides)
                    {
                        _leftSide.P0 = centerSide3Pt1;
                        _leftSide.P1 = centerSide3Pt2;
                        _rightSide.P0 = centerSide2Pt1;
                        _rightSide.P1 = centerSide2Pt2;
                    }
                }
            }
            else
            {
                double angleY = Math.Abs(devDept.Geometry.Vector3D.AngleBetween(dirVector, dDeltaY));
                paralel = EqualsRound(angleY, 0, PelvaVel.SeeGlobalDefinitions.ERROR_VALUE);
                paralelInvert = EqualsRound(angleY, Math.PI, PelvaVel.SeeGlobalDefinitions.ERROR_VALUE);

                if (paralel || paralelInvert)
                {
                    // Edge 0-3 lies along the direction. The end faces are 0, 1, 4, 5 and 3, 2, 7,
                    // 6, and the side segments are parallel to edge 0-4.
                    facePlane1 = new devDept.Geometry.Segment3D(boxCorners[0].Clone() as devDept.Geometry.Point3D, boxCorners[4].Clone() as devDept.Geometry.Point3D);
                    facePlane2 = new devDept.Geometry.Segment3D(boxCorners[1].Clone() as devDept.Geometry.Point3D, boxCorners[5].Clone() as devDept.Geometry.Point3D);
                    midSegment = new devDept.Geometry.Segment3D(facePlane1.MidPoint, facePlane2.MidPoint);
                    centerSide1Pt1 = midSegment.MidPoint;

                    if (splitBoxSides)
                    {
                        centerSide2Pt1 = facePlane1.P0.Clone() as devDept.Geometry.Point3D;
                        centerSide2Pt2 = facePlane1.P1.Clone() as devDept.Geometry.Point3D;
                        transl = new devDept.Geometry.Translation(new devDept.Geometry.Vector3D(facePlane1.MidPoint, centerSide1Pt1));
                        centerSide2Pt1.TransformBy(transl);
                        centerSide2Pt2.TransformBy(transl);
                    }

                    facePlane1.P0 = boxCorners[3].Clone() as devDept.Geometry.Point3D;
                    facePlane1.P1 = boxCorners[7].Clone() as devDept.Geometry.Point3D;
                    facePlane2.P0 = boxCorners[2].Clone() as devDept.Geometry.Point3D;
                    facePlane2.P1 = boxCorners[6].Clone() as devDept.Geometry.Point3D;

                    midSegment.P0 = facePlane1.MidPoint;
                    midSegment.P1 = facePlane2.MidPoint;

                    centerSide1Pt2 = midSegment.MidPoint;

                    if (splitBoxSides)
                    {
                        centerSide3Pt1 = facePlane1.P0.Clone() as devDept.Geometry.Point3D;
                        centerSide3Pt2 = facePlane1.P1.Clone() as devDept.Geometry.Point3D;
                        transl = new devDept.Geometry.Translation(new devDept.Geometry.Vector3D(facePlane1.MidPoint, centerSide1Pt2));
                        centerSide3Pt1.TransformBy(transl);
                        centerSide3Pt2.TransformBy(transl);
                    }

                    if (paralel)
                    {
                        calcLine = new devDept.Geometry.Segment3D(centerSide1Pt1, centerSide1Pt2);
                        if (splitBoxSides)
                        {
                            _leftSide.P0 = centerSide2Pt1;
                            _leftSide.P1 = centerSide2Pt2;
                            _rightSide.P0 = centerSide3Pt1;
                            _rightSide.P1 = centerSide3Pt2;
                        }
                    }
                    else
                    {
                        calcLine = new devDept.Geometry.Segment3D(centerSide1Pt2, centerSide1Pt1);
                        if (splitBoxSides)
                        {
                            _leftSide.P0 = centerSide3Pt1;
                            _leftSide.P1 = centerSide3Pt2;
                            _rightSide.P0 = centerSide2Pt1;
                            _rightSide.P1 = centerSide2Pt2;
                        }
                    }
                }
                else
                {
                    double angleZ = Math.Abs(devDept.Geometry.Vector3D.AngleBetween(dirVector, dDeltaZ));
                    paralel = EqualsRound(angleZ, 0, PelvaVel.SeeGlobalDefinitions.ERROR_VALUE);
                    paralelInvert = EqualsRound(angleZ, Math.PI, PelvaVel.SeeGlobalDefinitions.ERROR_VALUE);

                    if (paralel || paralelInvert)
                    {
                        // Edge 0-4 lies along the direction. The end faces are 0, 1, 2, 3 and 4,
                        // 5, 6, 7, and the side segments are parallel to edge 0-3.
                        facePlane1 = new devDept.Geometry.Segment3D(boxCorners[0].Clone() as devDept.Geometry.Point3D, boxCorners[3].Clone() as devDept.Geometry.Point3D);
                        facePlane2 = new devDept.Geometry.Segment3D(boxCorners[1].Clone() as devDept.Geometry.Point3D, boxCorners[2].Clone() as devDept.Geometry.Point3D);

                        midSegment = new devDept.Geometry.Segment3D(facePlane1.MidPoint, facePlane2.MidPoint);
                        centerSide1Pt1 = midSegment.MidPoint;

                        if (splitBoxSides)
                        {
                            centerSide2Pt1 = facePlane1.P0.Clone() as devDept.Geometry.Point3D;
                            centerSide2Pt2 = facePlane1.P1.Clone() as devDept.Geometry.Point3D;
                            transl = new devDept.Geometry.Translation(new devDept.Geometry.Vector3D(facePlane1.MidPoint, centerSide1Pt1));
                            centerSide2Pt1.TransformBy(transl);
                            centerSide2Pt2.TransformBy(transl);
                        }

                        facePlane1.P0 = boxCorners[4].Clone() as devDept.Geometry.Point3D;
                        facePlane1.P1 = boxCorners[7].Clone() as devDept.Geometry.Point3D;
                        facePlane2.P0 = boxCorners[5].Clone() as devDept.Geometry.Point3D;
                        facePlane2.P1 = boxCorners[6].Clone() as devDept.Geometry.Point3D;

                        midSegment.P0 = facePlane1.MidPoint;
                        midSegment.P1 = facePlane2.MidPoint;

                        centerSide1Pt2 = midSegment.MidPoint;

                        if (splitBoxSides)
                        {
                            centerSide3Pt1 = facePlane1.P0.Clone() as devDept.Geometry.Point3D;
                            centerSide3Pt2 = facePlane1.P1.Clone() as devDept.Geometry.Point3D;
                            transl = new devDept.Geometry.Translation(new devDept.Geometry.Vector3D(facePlane1.MidPoint, centerSide1Pt2));
                            centerSide3Pt1.TransformBy(transl);
                            centerSide3Pt2.TransformBy(transl);
                        }

                        if (paralel)
                        {
                            calcLine = new devDept.Geometry.Segment3D(centerSide1Pt1, centerSide1Pt2);
                            if (splitBoxSides)
                            {
                                _leftSide.P0 = centerSide2Pt1;
                                _leftSide.P1 = centerSide2Pt2;
                                _rightSide.P0 = centerSide3Pt1;
                                _rightSide.P1 = centerSide3Pt2;
                            }
                        }
                        else
                        {
                            calcLine = new devDept.Geometry.Segment3D(centerSide1Pt2, centerSide1Pt1);
                            if (splitBoxSides)
                            {
                                _leftSide.P0 = centerSide3Pt1;
                                _leftSide.P1 = centerSide3Pt2;
                                _rightSide.P0 = centerSide2Pt1;
                                _rightSide.P1 = centerSide2Pt2;
                            }
                        }
                    }
                }
            }
            #endregion

            return calcLine;
        }

        /// <summary>
        /// Calculates the bound box of an entity
        /// </summary>
        /// <param name="_entity">Entity</param>
        /// <param name="_blocks">Blocks</param>
        /// <param name="_dimX">Dimension X</param>
        /// <param name="_dimY">Dimension Y</param>
        /// <param name="_dimZ">Dimension Z</param>
        /// <returns>True if calculated, false otherwise</returns>
        public static bool CalculateBoundBoxDimensions(devDept.Eyeshot.Entities.Entity _entity, devDept.Eyeshot.BlockKeyedCollection _blocks, out double _dimX, out double _dimY, out double _dimZ)
        {
            _dimX = 0;
            _dimY = 0;
            _dimZ = 0;

            if (_entity == null)
            {
                return false;
            }

            devDept.Geometry.Point3D bMin = null;
            devDept.Geometry.Point3D bMax = null;

            List<devDept.Geometry.Point3D> boxCorners = new List<devDept.Geometry.Point3D>();

            // Regen is off here, unlike in CalculateCenterAxis. The sizes are the lengths of edges
            // 0-1, 0-3 and 0-4, so they follow a block's own axes.
            GetMinMaxGraphicsBox(_entity, _blocks, false, true, typeof(ConnectionPresentationData), out bMin, out bMax, boxCorners);

            #region Verify if box has 8 corners and is valid
            if (boxCorners == null)
            {
                return false;
            }
            if (boxCorners.Count < 8)
            {
                return false;
            }
            #endregion

            _dimX = boxCorners[0].DistanceTo(boxCorners[1]);
            _dimY = boxCorners[0].DistanceTo(boxCorners[3]);
            _dimZ = boxCorners[0].DistanceTo(boxCorners[4]);

            return true;
        }

        /// <summary>
        /// Gets the minimum and maximum points that appear on the plane
        /// </summary>
        /// <param name="plane">Plane</param>
        /// <param name="maxSizeX">Box dimension X</param>
        /// <param name="maxSizeY">Box dimension Y</param>
        /// <param name="maxSizeZ">Box dimension Z</param>
        /// <param name="p1">Box point1</param>
        /// <param name="p2">Box point2</param>
        /// <param name="p3">Box point3</param>
        /// <param name="min">Minimum point</param>
        /// <param name="max">Maximum point</param>
        public static void GetMinMaxPointOnPlane(SeePlane plane, double maxSizeX, double maxSizeY, double maxSizeZ, devDept.Geometry.Point3D p1, devDept.Geometry.Point3D p2, devDept.Geometry.Point3D p3, out devDept.Geometry.Point2D min, out devDept.Geometry.Point2D max)
        {
            // If the plane is null or nothing projects, min stays above max, at 1e17 against
            // -1e17.
            min = new devDept.Geometry.Point2D(1e17, 1e17);
            max = new devDept.Geometry.Point2D(-1e17, -1e17);

            if (plane != null)
            {
                #region Calculate the intersections with the box

                // The box runs from the origin to (maxSizeX, maxSizeY, maxSizeZ) along the world
                // axes; p1, p2 and p3 do not define it.
                double x0 = 0;
                double x = maxSizeX;
                double y0 = 0;
                double y = maxSizeY;
                double z0 = 0;
                double z = maxSizeZ;

                bool inters = false;

                devDept.Geometry.Point2D p2d = null;
                devDept.Geometry.Point3D interPoint = null;

                #region Test all the edges
                // The twelve edges are four at z = 0, four at z = maxSizeZ and four vertical ones.
                // Every hit is projected into plane coordinates and grows min/max, so the result
                // is the 2D extent of the plane's cut through the box.
                if (new devDept.Geometry.Segment3D(x0, y0, z0, x, y0, z0).IntersectWith(plane, out interPoint) && interPoint != null)
                {
                    p2d = plane.Project(interPoint);
                    SolneVik.SeeBaseMathUtility.GetMinMaxPoint(p2d, ref min, ref max);
                    inters = true;
                }
                if (new devDept.Geometry.Segment3D(x, y0, z0, x, y, z0).IntersectWith(plane, out interPoint) && interPoint != null)
                {
                    p2d = plane.Project(interPoint);
                    SolneVik.SeeBaseMathUtility.GetMinMaxPoint(p2d, ref min, ref max);
                    inters = true;
                }
                if (new devDept.Geometry.Segment3D(x, y, z0, x0, y, z0).IntersectWith(plane, out interPoint) && interPoint != null)
                {
                    p2d = plane.Project(interPoint);
                    SolneVik.SeeBaseMathUtility.GetMinMaxPoint(p2d, ref min, ref max);
                    inters = true;
                }
                if (new devDept.Geometry.Segment3D(x0, y, z0, x0, y0, z0).IntersectWith(plane, out interPoint) && interPoint != null)
                {
                    p2d = plane.Project(interPoint);
                    SolneVik.SeeBaseMathUtility.GetMinMaxPoint(p2d, ref min, ref max);
                    inters = true;
                }
                if (new devDept.Geometry.Segment3D(x0, y0, z0, x0, y0, z).IntersectWith(plane, out interPoint) && interPoint != null)
                {
                    p2d = plane.Project(interPoint);
                    SolneVik.SeeBaseMathUtility.GetMinMaxPoint(p2d, ref min, ref max);
                    inters = true;
                }
                if (new devDept.Geometry.Segment3D(x0, y0, z, x0, y, z).IntersectWith(plane, out interPoint) && interPoint != null)
                {
                    p2d = plane.Project(interPoint);
                    SolneVik.SeeBaseMathUtility.GetMinMaxPoint(p2d, ref min, ref max);
                    inters = true;
                }
                if (new devDept.Geometry.Segment3D(x0, y, z, x0, y, z0).IntersectWith(plane, out interPoint) && interPoint != null)
                {
                    p2d = plane.Project(interPoint);
                    SolneVik.SeeBaseMathUtility.GetMinMaxPoint(p2d, ref min, ref max);
                    inters = true;
                }
                if (new devDept.Geometry.Segment3D(x0, y0, z, x, y0, z).IntersectWith(plane, out interPoint) && interPoint != null)
                {
                    p2d = plane.Project(interPoint);
                    SolneVik.SeeBaseMathUtility.GetMinMaxPoint(p2d, ref min, ref max);
                    inters = true;
                }
                if (new devDept.Geometry.Segment3D(x, y0, z, x, y, z).IntersectWith(plane, out interPoint) && interPoint != null)
                {
                    p2d = plane.Project(interPoint);
                    SolneVik.SeeBaseMathUtility.GetMinMaxPoint(p2d, ref min, ref max);
                    inters = true;
                }
                if (new devDept.Geometry.Segment3D(x, y, z, x0, y, z).IntersectWith(plane, out interPoint) && interPoint != null)
                {
                    p2d = plane.Project(interPoint);
                    SolneVik.SeeBaseMathUtility.GetMinMaxPoint(p2d, ref min, ref max);
                    inters = true;
                }
                if (new devDept.Geometry.Segment3D(x, y, z, x, y, z0).IntersectWith(plane, out interPoint) && interPoint != null)
                {
                    p2d = plane.Project(interPoint);
                    SolneVik.SeeBaseMathUtility.GetMinMaxPoint(p2d, ref min, ref max);
                    inters = true;
                }
                if (new devDept.Geometry.Segment3D(x, y0, z, x, y0, z0).IntersectWith(plane, out interPoint) && interPoint != null)
                {
                    p2d = plane.Project(interPoint);
                    SolneVik.SeeBaseMathUtility.GetMinMaxPoint(p2d, ref min, ref max);
                    inters = true;
                }
                #endregion

                #region Project all the corners
                // If the plane misses every edge, the eight corners are projected instead, giving
                // the box's footprint on the plane.
                if (!inters)
                {
                    p2d = plane.Project(new devDept.Geometry.Point3D(x0, y0, z0));
                    if (p2d != null)
                    {
                        SolneVik.SeeBaseMathUtility.GetMinMaxPoint(p2d, ref min, ref max);
                        inters = true;
                    }
                    p2d = plane.Project(new devDept.Geometry.Point3D(x, y0, z0));
                    if (p2d != null)
                    {
                        SolneVik.SeeBaseMathUtility.GetMinMaxPoint(p2d, ref min, ref max);
                        inters = true;
                    }
                    p2d = plane.Project(new devDept.Geometry.Point3D(x, y, z0));
                    if (p2d != null)
                    {
                        SolneVik.SeeBaseMathUtility.GetMinMaxPoint(p2d, ref min, ref max);
                        inters = true;
                    }
                    p2d = plane.Project(new devDept.Geometry.Point3D(x0, y, z0));
                    if (p2d != null)
                    {
                        SolneVik.SeeBaseMathUtility.GetMinMaxPoint(p2d, ref min, ref max);
                        inters = true;
                    }
                    p2d = plane.Project(new devDept.Geometry.Point3D(x0, y0, z));
                    if (p2d != null)
                    {
                        SolneVik.SeeBaseMathUtility.GetMinMaxPoint(p2d, ref min, ref max);
                        inters = true;
                    }
                    p2d = plane.Project(new devDept.Geometry.Point3D(x, y0, z));
                    if (p2d != null)
                    {
                        SolneVik.SeeBaseMathUtility.GetMinMaxPoint(p2d, ref min, ref max);
                        inters = true;
                    }
                    p2d = plane.Project(new devDept.Geometry.Point3D(x, y, z));
                    if (p2d != null)
                    {
                        SolneVik.SeeBaseMathUtility.GetMinMaxPoint(p2d, ref min, ref max);
                        inters = true;
                    }
                    p2d = plane.Project(new devDept.Geometry.Point3D(x0, y, z));
                    if (p2d != null)
                    {
                        SolneVik.SeeBaseMathUtility.GetMinMaxPoint(p2d, ref min, ref max);
                        inters = true;
                    }
                }
                #endregion

                #region If none case, project connector points
                // p1, p2 and p3 supply the extent only when no corner projects.
                if (!inters)
                {
                    p2d = plane.Project(p1);
                    SolneVik.SeeBaseMathUtility.GetMinMaxPoint(p2d, ref min, ref max);
                    p2d = plane.Project(p2);
                    SolneVik.SeeBaseMathUtility.GetMinMaxPoint(p2d, ref min, ref max);
                    p2d = plane.Project(p3);
                    SolneVik.SeeBaseMathUtility.GetMinMaxPoint(p2d, ref min, ref max);
                }
                #endregion

                #endregion
            }

            return;
        }

        public static void GetMinMaxPoint(devDept.Geometry.Point2D pt, ref devDept.Geometry.Point2D min, ref devDept.Geometry.Point2D max)
        {
            // A null point is ignored. min and max are created by the caller and changed in place;
            // seeding them with ±1e17 lets the first point set both.
            if (pt == null)
            {
                return;
            }

            if (pt.X < min.X) min.X = pt.X;
            if (pt.Y < min.Y) min.Y = pt.Y;
            if (pt.X > max.X) max.X = pt.X;
            if (pt.Y > max.Y) max.Y = pt.Y;
        }

        /// <summary>
        /// Checks if two vectors are parallel
        /// </summary>
        /// <param name="_vector1">Vector 1</param>
        /// <param name="_vector2">Vector 2</param>
        public static bool VectorsAreParallel(devDept.Geometry.Vector3D _vector1, devDept.Geometry.Vector3D _vector2)
        {
            if (_vector1 == null || _vector2 == null)
            {
                return false;
            }
            return devDept.Geometry.Vector3D.AreParallel(_vector1, _vector2, PelvaVel.SeeGlobalDefinitions.ERROR_VALUE);
        }

        /// <summary>
        /// Checks if two planes are parallel
        /// </summary>
        /// <param name="_plane1">Plane 1</param>
        /// <param name="_plane2">Plane 2</param>
        public static bool PlanesAreParallel(devDept.Geometry.Plane _plane1, devDept.Geometry.Plane _plane2)
        {
            if (_plane1 == null || _plane2 == null)
            {
                return false;
            }

            // Both in-plane axes must be parallel, so two planes with the same normal but X axes
            // 45° apart give false.
            if (VectorsAreParallel(_plane1.AxisX, _plane2.AxisX) && VectorsAreParallel(_plane1.AxisY, _plane2.AxisY))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks if two planes are coincident
        /// </summary>
        /// <param name="_plane1">Plane 1</param>
        /// <param name="_plane2">Plane 2</param>
        /// <param name="_checkOriginCoincident">Indication if we should verify if origins are coincident</param>
        public static bool PlanesAreCoincident(devDept.Geometry.Plane _plane1, devDept.Geometry.Plane _plane2, bool _checkOriginCoincident)
        {
            if (_plane1 == null || _plane2 == null)
            {
                return false;
            }
            // When requested, only the origin of _plane1 is tested against _plane2. Both X and Y
            // axes are then compared with AreCoincident.
            if (_checkOriginCoincident && !PelvaVel.SeeCoreMathUtility.EqualsRound(_plane1.Origin.DistanceTo(_plane2), 0, PelvaVel.SeeGlobalDefinitions.ERROR_VALUE))
            {
                return false;
            }

            if (devDept.Geometry.Vector3D.AreCoincident(_plane1.AxisX, _plane2.AxisX, PelvaVel.SeeGlobalDefinitions.ERROR_VALUE) && devDept.Geometry.Vector3D.AreCoincident(_plane1.AxisY, _plane2.AxisY, PelvaVel.SeeGlobalDefinitions.ERROR_VALUE))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks if planes are overlaped
        /// </summary>
        /// <param name="_plane1">Plane 1</param>
        /// <param name="_plane2">Plane 2</param>
        /// <returns>True if planes are overlaped, false otherwise</returns>
        public static bool PlanesAreOverlaped(devDept.Geometry.Plane _plane1, devDept.Geometry.Plane _plane2)
        {
            if (_plane1 == null || _plane2 == null)
            {
                return false;
            }

            // The origin of _plane1 must lie in _plane2. Unlike PlanesAreCoincident, the in-plane
            // axes may differ.
            if (!PelvaVel.SeeCoreMathUtility.EqualsRound(_plane1.Origin.DistanceTo(_plane2), 0, PelvaVel.SeeGlobalDefinitions.ERROR_VALUE))
            {
                return false;
            }

            //Because plane can be flipped
            if (VectorsAreParallel(_plane1.AxisZ, _plane2.AxisZ))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks if the given curve is completely inside a plane defined by planeData
        /// </summary>
        /// <param name="_curve">The given curve</param>
        /// <param name="_planeData">The plane container</param>
        /// <returns>If the given curve is completely inside a plane defined by planeData</returns>
        public static bool CurveInsidePlane(devDept.Eyeshot.Entities.Entity _curve, PlaneData _planeData)
        {
            if (!(_curve is devDept.Eyeshot.Entities.ICurve))
            {
                return false;
            }

            // Note: Check the curve vertices to know if the curve is within the plane limits.
            devDept.Geometry.Plane plane = _planeData.SeePlane;
            // The curve must first lie in the plane; the plane's limits are checked afterwards.
            if (!((devDept.Eyeshot.Entities.ICurve)_curve).IsInPlane(plane, PelvaVel.SeeGlobalDefinitions.ERROR_VALUE))
            {
                return false;
            }

            //Min and max points for the given curve
            devDept.Geometry.Point2D min = null;
            devDept.Geometry.Point2D max = null;
            devDept.Geometry.Point2D ptAux = null;
            // The tessellated Vertices are used, so the curve needs to be regenerated. With no
            // vertices the result is false.
            if (_curve.Vertices != null)
            {
                for (int l = 0; l < _curve.Vertices.Length; ++l)
                {
                    ptAux = plane.Project(_curve.Vertices[l]);
                    if (min == null)
                    {
                        min = ptAux;
                        max = new devDept.Geometry.Point2D(min.X, min.Y);
                    }
                    else
                    {
                        if (ptAux.X < min.X) min.X = ptAux.X;
                        if (ptAux.Y < min.Y) min.Y = ptAux.Y;
                        if (ptAux.X > max.X) max.X = ptAux.X;
                        if (ptAux.Y > max.Y) max.Y = ptAux.Y;
                    }
                }
            }

            if (min == null || max == null)
            {
                return false;
            }

            //Round point coordinates, to avoid 6.37677077381872E-05 as result for PointInPolygon instead of 0 (for instance)
            RoundPointCoordinates(min);
            RoundPointCoordinates(max);

            //Create the bounding area (polygon points)
            devDept.Geometry.Point2D ptA = new devDept.Geometry.Point2D(0, 0);
            devDept.Geometry.Point2D ptB = new devDept.Geometry.Point2D(0, 0);
            devDept.Geometry.Point2D ptC = new devDept.Geometry.Point2D(0, 0);
            devDept.Geometry.Point2D ptD = new devDept.Geometry.Point2D(0, 0);

            // ptA to ptD are the corners of the curve's bounding rectangle in plane coordinates,
            // and all four must lie inside or on the region.
            if (min.X < max.X)
            {
                ptA.X = min.X;
                ptB.X = max.X;
                ptC.X = max.X;
                ptD.X = min.X;
            }
            else
            {
                ptA.X = max.X;
                ptB.X = min.X;
                ptC.X = min.X;
                ptD.X = max.X;
            }
            if (min.Y < max.Y)
            {
                ptA.Y = min.Y;
                ptB.Y = min.Y;
                ptC.Y = max.Y;
                ptD.Y = max.Y;
            }
            else
            {
                ptA.Y = max.Y;
                ptB.Y = max.Y;
                ptC.Y = min.Y;
                ptD.Y = min.Y;
            }

            //Translation from the P1-P2 line to P3
            devDept.Geometry.Translation translation = new devDept.Geometry.Translation(new devDept.Geometry.Vector3D(_planeData.P3.ProjectTo(new devDept.Geometry.Segment3D(_planeData.P1, _planeData.P2)), _planeData.P3.Clone() as devDept.Geometry.Point3D));

            // The region is P1, P2, and both points shifted by the offset from the foot of P3 on
            // line P1-P2 to P3. Example: P1 (0,0,0), P2 (4,0,0) and P3 (1,2,0) give (0,0,0),
            // (4,0,0), (4,2,0), (0,2,0).
            devDept.Geometry.Point3D pt0 = _planeData.P2.Clone() as devDept.Geometry.Point3D;
            devDept.Geometry.Point3D pt1 = _planeData.P1.Clone() as devDept.Geometry.Point3D;

            //Find the remaining corners of the plane
            pt0.TransformBy(translation);
            pt1.TransformBy(translation);

            List<devDept.Geometry.Point2D> polygon = new List<devDept.Geometry.Point2D>();
            // The region corners are rounded the same way as the rectangle, so both use the same
            // precision.
            ptAux = plane.Project(_planeData.P1);
            RoundPointCoordinates(ptAux);
            polygon.Add(ptAux);
            ptAux = plane.Project(_planeData.P2);
            RoundPointCoordinates(ptAux);
            polygon.Add(ptAux);
            ptAux = plane.Project(pt0);
            RoundPointCoordinates(ptAux);
            polygon.Add(ptAux);
            ptAux = plane.Project(pt1);
            RoundPointCoordinates(ptAux);
            polygon.Add(ptAux);

            if (!PointInPolygon(ptA, polygon))
            {
                return false;
            }
            if (!PointInPolygon(ptB, polygon))
            {
                return false;
            }
            if (!PointInPolygon(ptC, polygon))
            {
                return false;
            }
            if (!PointInPolygon(ptD, polygon))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the axises using the Y-X flip way from the points
        /// </summary>
        /// <param name="_pt1">Point 1 to get the axises</param>
        /// <param name="_pt2">Point 2 to get the axises</param>
        /// <param name="_pt3">Point 3 to get the axises</param>
        /// <param name="_axisX">Output axis X</param>
        /// <param name="_axisY">Output axis Y</param>
        public static void GetAxisFromPoints(devDept.Geometry.Point3D _pt1, devDept.Geometry.Point3D _pt2, devDept.Geometry.Point3D _pt3, out devDept.Geometry.Vector3D _axisX, out devDept.Geometry.Vector3D _axisY)
        {
            // X runs from _pt1 to _pt2. Y runs from the foot of _pt3 on that line to _pt3, so it
            // is perpendicular to X. Example: (0,0,0), (2,0,0) and (1,3,0) give X (1,0,0) and Y
            // (0,1,0). A _pt3 on the line leaves Y with zero length.
            _axisX = new devDept.Geometry.Vector3D(_pt1.Clone() as devDept.Geometry.Point3D, _pt2.Clone() as devDept.Geometry.Point3D);
            _axisX.Normalize();
            devDept.Geometry.Segment3D segAux = new devDept.Geometry.Segment3D(_pt1, _pt2);
            devDept.Geometry.Point3D ptMinYAux = _pt3.ProjectTo(segAux);
            _axisY = new devDept.Geometry.Vector3D(ptMinYAux, _pt3.Clone() as devDept.Geometry.Point3D);
            _axisY.Normalize();
        }

        /// <summary>
        /// Gets the projected bax polygon
        /// </summary>
        /// <param name="_pointsList">List of points</param>
        /// <param name="_plane">Plane</param>
        /// <returns>Calculated polygon</returns>
        public static List<devDept.Geometry.Point2D> GetProjectedBoundPolygon(List<devDept.Geometry.Point3D> _pointsList, devDept.Geometry.Plane _plane)
        {
            if (_pointsList == null || _pointsList.Count == 0)
            {
                return null;
            }

            devDept.Geometry.Point2D pt = null;
            bool found = false;
            List<devDept.Geometry.Point2D> ProjectedPolygon = new List<devDept.Geometry.Point2D>();
            for (int i = 0; i < _pointsList.Count; i++)
            {
                // Duplicates are found by comparing with points already kept using ERROR_VALUE, so
                // the first of several near-equal points survives.
                pt = _plane.Project(_pointsList[i]);

                found = false;
                for (int j = 0; j < ProjectedPolygon.Count; j++)
                {
                    if (Equals2DPoints(pt, ProjectedPolygon[j]))
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    NormalizePoint(pt);
                    ProjectedPolygon.Add(pt);
                }
            }

            // The list is replaced in place by its hull, counterclockwise in plane coordinates and
            // without collinear points.
            CalculateOuterBoundPolygon(ProjectedPolygon);

            return ProjectedPolygon;
        }

        /// <summary>
        /// Calculates the outer bound polygon of given list of points
        /// </summary>
        /// <param name="_pointsList">List of points</param>
        public static void CalculateOuterBoundPolygon(List<devDept.Geometry.Point2D> _pointsList)
        {
            //Coded following -> http://www.algorithmist.com/index.php/Monotone_Chain_Convex_Hull.cpp
            if (_pointsList == null || _pointsList.Count == 0)
            {
                return;
            }

            // Monotone chain hull. Points are sorted by X, and by Y when X values match within
            // ERROR_VALUE. The lower hull is built left to right, then the upper hull right to
            // left.
            _pointsList.Sort(new Comparison<devDept.Geometry.Point2D>(delegate(devDept.Geometry.Point2D a, devDept.Geometry.Point2D b)
            {
                return (EqualsRound(a.X, b.X, PelvaVel.SeeGlobalDefinitions.ERROR_VALUE) ? CompareRound(a.Y, b.Y, PelvaVel.SeeGlobalDefinitions.ERROR_VALUE) : (a.X > b.X) ? 1 : -1);
            })
            );

            int n = _pointsList.Count;
            // 2n slots are enough for the points of both passes.
            devDept.Geometry.Point2D[] HullPoints = new devDept.Geometry.Point2D[2 * n];

            int k = 0;
            double crossProduct = 0;

            for (int i = 0; i < n; ++i)
            {
                while (k >= 2)
                {
                    // This is the cross product of (last - second last) and (candidate - second
                    // last); a positive value is a left turn. Right turns and near-collinear
                    // points are popped, so the hull keeps no collinear points and runs
                    // counterclockwise. Example: (0,0), (1,0), (1,1) give 1, a left turn.
                    crossProduct = (HullPoints[k - 1].X - HullPoints[k - 2].X) * (_pointsList[i].Y - HullPoints[k - 2].Y) - (HullPoints[k - 1].Y - HullPoints[k - 2].Y) * (_pointsList[i].X - HullPoints[k - 2].X);
                    if ((crossProduct < 0) || (EqualsRound(crossProduct, 0, PelvaVel.SeeGlobalDefinitions.ERROR_VALUE)))
                    {
                        --k;
                    }
                    else
                    {
                        break;
                    }
                }
                HullPoints[k++] = _pointsList[i];
            }

            // Starting at t = k + 1 keeps the upper pass from popping into the finished lower
            // hull.
            for (int i = n - 2, t = k + 1; i >= 0; --i)
            {
                while (k >= t)
                {
                    crossProduct = (HullPoints[k - 1].X - HullPoints[k - 2].X) * (_pointsList[i].Y - HullPoints[k - 2].Y) - (HullPoints[k - 1].Y - HullPoints[k - 2].Y) * (_pointsList[i].X - HullPoints[k - 2].X);
                    if ((crossProduct < 0) || (EqualsRound(crossProduct, 0, PelvaVel.SeeGlobalDefinitions.ERROR_VALUE)))
                    {
                        --k;
                    }
                    else
                    {
                        break;
                    }
                }
                HullPoints[k++] = _pointsList[i];
            }

            // The upper pass ends on the first point again, and dropping it leaves each hull point
            // once. A single input point ends with k = 0, so the list is left empty. Two points
            // stay as they are.
            --k;
            _pointsList.Clear();
            for (int i = 0; i < k; ++i)
            {
                _pointsList.Add(HullPoints[i]);
            }
            HullPoints = null;
        }

        /// <summary>
        /// Calculates the outer bound polygon of given list of points
        /// </summary>
        /// <param name="_pointsList">List of points</param>
        /// <param name="_transformation">Transformation</param>
        /// <param name="_plane">Plane</param>
        /// <returns>Resulting polygon</returns>
        public static List<devDept.Geometry.Point3D> CalculateOuterBoundPolygon(List<devDept.Geometry.Point3D> _pointsList, devDept.Geometry.Transformation _transformation, devDept.Geometry.Plane _plane = null)
        {
            if (_pointsList == null || _pointsList.Count < 3)
            {
                return null;
            }

            devDept.Geometry.Plane planeAux = null;
            // Without a given plane, one is built from the first three points, and a plane that
            // IsValid rejects returns null.
            if (_plane == null)
            {
                planeAux = new devDept.Geometry.Plane(_pointsList[0].Clone() as devDept.Geometry.Point3D, _pointsList[1].Clone() as devDept.Geometry.Point3D, _pointsList[2].Clone() as devDept.Geometry.Point3D);
            }
            else
            {
                planeAux = _plane;
            }
            if (!planeAux.IsValid())
            {
                return null;
            }

            List<devDept.Geometry.Point2D> ProjectedPolygon = GetProjectedBoundPolygon(_pointsList, planeAux);
            // Fewer than three hull points, as when all points project onto one line, return null.
            if (ProjectedPolygon == null || ProjectedPolygon.Count < 3)
            {
                return null;
            }

            devDept.Geometry.Point3D ptPolyAux = null;
            List<devDept.Geometry.Point3D> _tempPoints = new List<devDept.Geometry.Point3D>();
            for (int i = 0; i < ProjectedPolygon.Count; i++)
            {
                // Hull points are mapped back onto the plane, then moved by _transformation if one
                // is given.
                ptPolyAux = planeAux.PointAt(ProjectedPolygon[i]);
                if (_transformation != null)
                {
                    ptPolyAux.TransformBy(_transformation);
                }
                _tempPoints.Add(ptPolyAux);
            }

            return _tempPoints;
        }

        /// <summary>
        /// Gets the corners points from a plane
        /// </summary>
        /// <param name="_plane">Plane</param>
        /// <param name="_pt1">First corner</param>
        /// <param name="_pt2">Second corner</param>
        /// <param name="_pt3">Third corner</param>
        /// <param name="_pt4">Fourth corner</param>
        /// <returns>True if valid plane, false otherwise</returns>
        public static bool GetPlanePoints(SeePlane _plane, out devDept.Geometry.Point3D _pt1, out devDept.Geometry.Point3D _pt2, out devDept.Geometry.Point3D _pt3, out devDept.Geometry.Point3D _pt4)
        {
            _pt1 = null;
            _pt2 = null;
            _pt3 = null;
            _pt4 = null;

            if (_plane == null)
            {
                return false;
            }

            if (!_plane.IsValid())
            {
                return false;
            }

            devDept.Geometry.Point2D ptMin = _plane.GridMin.Clone() as devDept.Geometry.Point2D;
            devDept.Geometry.Point2D ptMax = _plane.GridMax.Clone() as devDept.Geometry.Point2D;

            double temp = 0;
            // Grid limits are swapped per axis, so the corners run min, (maxX, minY), max, (minX,
            // maxY), which is counterclockwise in plane coordinates.
            if (ptMax.X < ptMin.X)
            {
                temp = ptMin.X;
                ptMin.X = ptMax.X;
                ptMax.X = temp;
            }
            if (ptMax.Y < ptMin.Y)
            {
                temp = ptMin.Y;
                ptMin.Y = ptMax.Y;
                ptMax.Y = temp;
            }

            devDept.Geometry.Point2D pt1 = new devDept.Geometry.Point2D(ptMin.X, ptMin.Y);
            devDept.Geometry.Point2D pt2 = new devDept.Geometry.Point2D(ptMax.X, ptMin.Y);
            devDept.Geometry.Point2D pt3 = new devDept.Geometry.Point2D(ptMax.X, ptMax.Y);
            devDept.Geometry.Point2D pt4 = new devDept.Geometry.Point2D(ptMin.X, ptMax.Y);

            _pt1 = _plane.PointAt(pt1);
            _pt2 = _plane.PointAt(pt2);
            _pt3 = _plane.PointAt(pt3);
            _pt4 = _plane.PointAt(pt4);

            return true;
        }

        /// <summary>
        /// Gets the corners points from a plane
        /// </summary>
        /// <param name="_planeData">Plane data</param>
        /// <returns>list of corners</returns>
        public static List<devDept.Geometry.Point3D> GetPlanePolygon(PlaneData _planeData)
        {
            //Vector from the P1-P2 line to P3
            devDept.Geometry.Vector3D i = new devDept.Geometry.Vector3D(_planeData.P3.ProjectTo(new devDept.Geometry.Segment3D(_planeData.P1, _planeData.P2)), _planeData.P3);
            // The corners P1, P2, P2 + offset and P1 + offset form a closed loop. Example: P1
            // (0,0,0), P2 (4,0,0) and P3 (1,2,0) give (4,2,0) and (0,2,0) as the last two.
            devDept.Geometry.Point3D a = _planeData.P2.Clone() as devDept.Geometry.Point3D;
            devDept.Geometry.Point3D b = _planeData.P1.Clone() as devDept.Geometry.Point3D;
            //Find the remaining corners of the plane
            devDept.Geometry.Translation transl = new devDept.Geometry.Translation(i);
            a.TransformBy(transl);
            b.TransformBy(transl);


            List<devDept.Geometry.Point3D> points = new List<devDept.Geometry.Point3D>()
            {
                _planeData.P1.Clone() as devDept.Geometry.Point3D,
                _planeData.P2.Clone() as devDept.Geometry.Point3D,
                a,
                b
            };

            return points;
        }

        /// <summary>
        /// Gets the corner points from a plane
        /// </summary>
        /// <param name="_plane">Plane</param>
        /// <returns>List of the four corners</returns>
        public static List<devDept.Geometry.Point3D> GetPlanePolygon(SeePlane _plane)
        {
            //Obtain the four corners
            devDept.Geometry.Point3D a = _plane.PointAt(_plane.GridMin);
            // The corner order matches GetPlanePoints, but GridMin and GridMax are used as they
            // are, so swapped limits reverse the loop.
            devDept.Geometry.Point3D b = _plane.PointAt(new devDept.Geometry.Point2D(_plane.GridMax.X, _plane.GridMin.Y));
            devDept.Geometry.Point3D c = _plane.PointAt(_plane.GridMax);
            devDept.Geometry.Point3D d = _plane.PointAt(new devDept.Geometry.Point2D(_plane.GridMin.X, _plane.GridMax.Y));

            List<devDept.Geometry.Point3D> points = new List<devDept.Geometry.Point3D>
            {
                a,
                b,
                c,
                d
            };

            return points;
        }

        /// <summary>
        /// Computes the union of two solids, retrying with the operands swapped if the first attempt fails
        /// </summary>
        /// <param name="_solidA">Solid A</param>
        /// <param name="_solidB">Solid B</param>
        /// <returns>Union solution</returns>
        public static devDept.Eyeshot.Entities.Brep[] BrepUnion(devDept.Eyeshot.Entities.Brep _solidA, devDept.Eyeshot.Entities.Brep _solidB)
        {
            devDept.Eyeshot.Entities.Brep[] resultBooleanOperation = devDept.Eyeshot.Entities.Brep.Union(_solidA, _solidB);

            if (resultBooleanOperation == null || resultBooleanOperation.Length == 0)
            {
                // If both orders fail, whatever the second attempt returned is passed on, null or
                // empty.
                resultBooleanOperation = devDept.Eyeshot.Entities.Brep.Union(_solidB, _solidA);
            }

            return resultBooleanOperation;
        }

        /// <summary>
        /// Computes the angle between two vectors on a plane projection in counterclockwise direction between the first and the second
        /// Example: _v1=(0,1,0), _v2=(-1,0,0), plane normal is (0,0,1) so we have the counter clockwise angle being Pi*3/2
        /// </summary>
        /// <param name="_plane">Plane</param>
        /// <param name="_v1">Starting vector</param>
        /// <param name="_v2">Ending vector</param>
        /// <returns>Returns the angle between two vectors on a plane projection in counterclockwise direction</returns>
        public static double SignedPlanarAngle(devDept.Geometry.Plane _plane, devDept.Geometry.Vector3D _v1, devDept.Geometry.Vector3D _v2)
        {
            // AngleBetween gives no direction. The sign comes from whether the cross product
            // points along the plane's Z axis, so the result lies in [-π, π]. For (0,1,0) to
            // (-1,0,0) with Z axis (0,0,1), the cross product is (0,0,1) and the result is +π/2.
            double angle = devDept.Geometry.Vector3D.AngleBetween(_v1, _v2);
            devDept.Geometry.Vector3D cross = devDept.Geometry.Vector3D.Cross(_v1, _v2);

            if (devDept.Geometry.Vector3D.Dot(_plane.AxisZ, cross) < 0)
                angle = -angle;

            return angle;
        }

        /// <summary>
        /// Checks if the box corners intercept a plane
        /// </summary>
        /// <param name="_boxCorners">Box corners</param>
        /// <param name="_plane">Plane</param>
        /// <returns>True if interception exists, false otherwise</returns>
        public static bool BoxIntersectOrTouchPlane(List<devDept.Geometry.Point3D> _boxCorners, devDept.Geometry.Plane _plane)
        {
            if (_boxCorners == null)
            {
                return false;
            }

            if (_boxCorners.Count != 8)
            {
                return false;
            }

            // All twelve edges are tested, and together they include every corner. The result is
            // true when corners lie on both sides of the plane or one lies on it.
            if (SegmentIntersectPlane(new devDept.Geometry.Segment3D(_boxCorners[0], _boxCorners[1]), _plane))
            {
                return true;
            }
            if (SegmentIntersectPlane(new devDept.Geometry.Segment3D(_boxCorners[1], _boxCorners[5]), _plane))
            {
                return true;
            }
            if (SegmentIntersectPlane(new devDept.Geometry.Segment3D(_boxCorners[5], _boxCorners[4]), _plane))
            {
                return true;
            }
            if (SegmentIntersectPlane(new devDept.Geometry.Segment3D(_boxCorners[4], _boxCorners[0]), _plane))
            {
                return true;
            }
            if (SegmentIntersectPlane(new devDept.Geometry.Segment3D(_boxCorners[3], _boxCorners[2]), _plane))
            {
                return true;
            }
            if (SegmentIntersectPlane(new devDept.Geometry.Segment3D(_boxCorners[2], _boxCorners[6]), _plane))
            {
                return true;
            }
            if (SegmentIntersectPlane(new devDept.Geometry.Segment3D(_boxCorners[6], _boxCorners[7]), _plane))
            {
                return true;
            }
            if (SegmentIntersectPlane(new devDept.Geometry.Segment3D(_boxCorners[7], _boxCorners[3]), _plane))
            {
                return true;
            }
            if (SegmentIntersectPlane(new devDept.Geometry.Segment3D(_boxCorners[0], _boxCorners[3]), _plane))
            {
                return true;
            }
            if (SegmentIntersectPlane(new devDept.Geometry.Segment3D(_boxCorners[1], _boxCorners[2]), _plane))
            {
                return true;
            }
            if (SegmentIntersectPlane(new devDept.Geometry.Segment3D(_boxCorners[5], _boxCorners[6]), _plane))
            {
                return true;
            }
            if (SegmentIntersectPlane(new devDept.Geometry.Segment3D(_boxCorners[4], _boxCorners[7]), _plane))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Calculates the polygon  centroid
        /// </summary>
        /// <param name="_pointsList">List of polygon points</param>
        /// <returns>Polygon centroid</returns>
        public static devDept.Geometry.Point2D GetPolygonCentroid(List<devDept.Geometry.Point2D> _pointsList)
        {
            if (_pointsList == null || _pointsList.Count == 0)
            {
                return null;
            }

            // One point returns a copy of itself, and two points return their midpoint.
            if (_pointsList.Count == 1)
            {
                return _pointsList[0].Clone() as devDept.Geometry.Point2D;
            }

            if (_pointsList.Count == 2)
            {
                devDept.Geometry.Segment2D seg = new devDept.Geometry.Segment2D(_pointsList[0], _pointsList[1]);
                return seg.MidPoint;
            }

            //Following: http://paulbourke.net/geometry/polygonmesh/
            //Area cannot be declared as float - or it will be zero always
            int i = 0;
            double area = 0;

            // This is the trapezoid form of the shoelace area. Its sign depends on the point order
            // and is kept for the centroid division. The square (0,0), (2,0), (2,2), (0,2) sums to
            // -4, giving area 4.
            for (int idrPt = 0; idrPt < _pointsList.Count; idrPt++)
            {
                i = (idrPt + 1) % _pointsList.Count;
                area += (_pointsList[i].X - _pointsList[idrPt].X) * (_pointsList[i].Y + _pointsList[idrPt].Y) / 2;
            }

            double signedArea = area;
            area = Math.Abs(area);

            // Collinear points have no area, so the midpoint of the first and last point is
            // returned.
            if (EqualsRound(area, 0, PelvaVel.SeeGlobalDefinitions.ERROR_VALUE))
            {
                devDept.Geometry.Segment2D seg = new devDept.Geometry.Segment2D(_pointsList[0], _pointsList[_pointsList.Count - 1]);
                return seg.MidPoint;
            }

            double x = 0;
            double y = 0;
            double temp = 0;

            // The centroid sums weight each edge by x_i*y_{i+1} - x_{i+1}*y_i. For the square
            // above, x and y both sum to 24, and 24 / (6 * 4) gives (1,1).
            for (int idd = 0; idd < _pointsList.Count; idd++)
            {
                i = (idd + 1) % _pointsList.Count;
                temp = (_pointsList[idd].X * _pointsList[i].Y) - (_pointsList[i].X * _pointsList[idd].Y);
                x += (_pointsList[idd].X + _pointsList[i].X) * temp;
                y += (_pointsList[idd].Y + _pointsList[i].Y) * temp;
            }

            x /= (-6 * signedArea);
            y /= (-6 * signedArea);

            devDept.Geometry.Point2D pt = new devDept.Geometry.Point2D(x, y);
            NormalizePoint(pt);

            return pt;
        }

        /// <summary>
        /// Gets the translation, rotation and scales from the transformation
        /// </summary>
        /// <param name="_transformation">Transformation to be analized</param>
        /// <param name="_translationX">Translation X</param>
        /// <param name="_translationY">Translation Y</param>
        /// <param name="_translationZ">Translation Z</param>
        /// <param name="_rotationX">Rotation X</param>
        /// <param name="_rotationY">Rotation Y</param>
        /// <param name="_rotationZ">Rotation Z</param>
        /// <param name="_scaleX">Scale X</param>
        /// <param name="_scaleY">Scale Y</param>
        /// <param name="_scaleZ">Scale Z</param>
        public static void GetTransformationFromMatrix(devDept.Geometry.Transformation _transformation, out double _translationX, out double _translationY, out double _translationZ, out double _rotationX, out double _rotationY, out double _rotationZ, out double _scaleX, out double _scaleY, out double _scaleZ)
        {
            _translationX = 0;
            _translationY = 0;
            _translationZ = 0;
            _rotationX = 0;
            _rotationY = 0;
            _rotationZ = 0;
            _scaleX = 0;
            _scaleY = 0;
            _scaleZ = 0;

            // Translation is the last column of the matrix.
            _translationX = _transformation.Matrix[0, 3];
            _translationY = _transformation.Matrix[1, 3];
            _translationZ = _transformation.Matrix[2, 3];

            devDept.Geometry.Vector3D xVector = new devDept.Geometry.Vector3D(_transformation.Matrix[0, 0], _transformation.Matrix[1, 0], _transformation.Matrix[2, 0]);
            devDept.Geometry.Vector3D yVector = new devDept.Geometry.Vector3D(_transformation.Matrix[0, 1], _transformation.Matrix[1, 1], _transformation.Matrix[2, 1]);
            devDept.Geometry.Vector3D zVector = new devDept.Geometry.Vector3D(_transformation.Matrix[0, 2], _transformation.Matrix[1, 2], _transformation.Matrix[2, 2]);

            // Scales are the lengths of the axis columns, the same vectors
            // GetAxisFromTransformation returns.
            _scaleX = xVector.Length;
            _scaleY = yVector.Length;
            _scaleZ = zVector.Length;

            // Angles are read from the rows, each normalized and with near-zero components snapped
            // to 0. Scales are read from the columns.
            devDept.Geometry.Vector3D xVectorAux = new devDept.Geometry.Vector3D(_transformation.Matrix[0, 0], _transformation.Matrix[0, 1], _transformation.Matrix[0, 2]);
            devDept.Geometry.Vector3D yVectorAux = new devDept.Geometry.Vector3D(_transformation.Matrix[1, 0], _transformation.Matrix[1, 1], _transformation.Matrix[1, 2]);
            devDept.Geometry.Vector3D zVectorAux = new devDept.Geometry.Vector3D(_transformation.Matrix[2, 0], _transformation.Matrix[2, 1], _transformation.Matrix[2, 2]);

            NormalizeVector(xVectorAux);
            NormalizeVector(yVectorAux);
            NormalizeVector(zVectorAux);

            // Angles are in radians, for a rotation composed as Rx * Ry * Rz acting on column
            // vectors. In that form m12 = -sin(rx)cos(ry), m22 = cos(rx)cos(ry) and m02 = sin(ry).
            // Example: a 90° turn about Z with rows (0,-1,0), (1,0,0), (0,0,1) gives rx = 0, ry =
            // 0 and rz = atan2(1, 0) = π/2.
            _rotationX = Math.Atan2(-(yVectorAux.Z), zVectorAux.Z);
            double sinAux = Math.Sin(_rotationX);
            double cosAux = Math.Cos(_rotationX);
            // The length of (m00, m01) equals |cos ry|, which keeps ry within [-π/2, π/2].
            double temp1 = Math.Sqrt(Math.Pow(xVectorAux.X, 2) + Math.Pow(xVectorAux.Y, 2));
            _rotationY = Math.Atan2(xVectorAux.Z, temp1);
            _rotationZ = Math.Atan2(cosAux * yVectorAux.X + sinAux * zVectorAux.X, cosAux * yVectorAux.Y + sinAux * zVectorAux.Y);
        }

        /// <summary>
        /// Gets the min / max corners for an entity
        /// </summary>
        /// <param name="entity">Entity</param>
        /// <param name="parent">Parent entity</param>
        /// <param name="blocks">List of blocks</param>
        /// <param name="regen">If needed regen</param>
        /// <param name="originalMinMax">If entities inside block</param>
        /// <param name="includeMountingSpace">Indicates if a mounting is to be included</param>
        /// <param name="onlyGraphics">Indicates if only want graphics</param>
        /// <param name="excludeDataType">Entity data type to exclude</param>
        /// <param name="minBox">Output Min 3d point</param>
        /// <param name="maxBox">Output Max 3d point</param>
        /// <param name="boxCorners">Calculated corners (optional)</param>
        /// <returns>True if calculated boxes, false otherwise</returns>
        private static bool GetMinMaxBox(devDept.Eyeshot.Entities.Entity entity, Entity parent, devDept.Eyeshot.BlockKeyedCollection blocks, bool regen, bool originalMinMax, bool includeMountingSpace, bool onlyGraphics, System.Type excludeDataType, ref devDept.Geometry.Point3D minBox, ref devDept.Geometry.Point3D maxBox, List<devDept.Geometry.Point3D> boxCorners)
        {
            if (entity == null)
            {
                return false;
            }

            // With onlyGraphics, texts add nothing to the box. Dimension entities pass because of
            // the second test.
            if (onlyGraphics && entity is devDept.Eyeshot.Entities.Text && !(entity is devDept.Eyeshot.Entities.Dimension))
            {
                return false;
            }

            // Exclusion compares the exact runtime type of EntityData, so data of a subclass of
            // excludeDataType is not excluded.
            if (excludeDataType != null && entity.EntityData != null && entity.EntityData.GetType() == excludeDataType)
            {
                return false;
            }

            //if entity doesn't have box && regen selected -->
            if (regen && entity.BoxMin == null && entity.BoxMax == null && !(entity is devDept.Eyeshot.Entities.BlockReference))
            {
                // - regen entity if possible
                if (entity.Vertices != null || (entity.RegenMode == devDept.Eyeshot.Entities.regenType.RegenAndCalculateBoxMinMax && !(entity is devDept.Eyeshot.Entities.Text)))
                {
                    // Regen is tried only for entities that are not block references and have no
                    // cached box. A text is regenerated only when it already has vertices. Block
                    // references take their extent from their block definition instead.
                    entity.Regen(0.1);
                }
            }

            bool flag = false;
            devDept.Geometry.Point3D entityMinBox = null;
            devDept.Geometry.Point3D entityMaxBox = null;

            bool isBlockEntity = false;

            // With onlyGraphics, a block reference is always measured through its block entities,
            // so texts and excluded data inside it are skipped too. Without onlyGraphics, the
            // cached BoxMin/BoxMax is used first, and the block is walked only when no cached box
            // exists.
            if (onlyGraphics)
            {
                if (entity is BlockReference)
                {
                    isBlockEntity = true;
                    if (GetBlockMinMaxBox((BlockReference)entity, blocks, regen, originalMinMax, includeMountingSpace, onlyGraphics, excludeDataType, out entityMinBox, out entityMaxBox))
                    {
                        flag = true;
                    }
                }
                else if (entity.BoxMin != null && entity.BoxMax != null)
                {
                    entityMinBox = entity.BoxMin.Clone() as devDept.Geometry.Point3D;
                    entityMaxBox = entity.BoxMax.Clone() as devDept.Geometry.Point3D;
                }
            }
            else
            {
                if (entity.BoxMin != null && entity.BoxMax != null)
                {
                    entityMinBox = entity.BoxMin.Clone() as devDept.Geometry.Point3D;
                    entityMaxBox = entity.BoxMax.Clone() as devDept.Geometry.Point3D;
                }
                else if (entity is BlockReference)
                {
                    isBlockEntity = true;
                    if (GetBlockMinMaxBox((BlockReference)entity, blocks, regen, originalMinMax, includeMountingSpace, onlyGraphics, excludeDataType, out entityMinBox, out entityMaxBox))
                    {
                        flag = true;
                    }
                }
            }

            // minBox and maxBox are only ever grown, never reset. Callers therefore seed them with
            // the ±1e17 sentinels, and one pair can collect a whole block's contents.
            if (entityMinBox != null && entityMaxBox != null)
            {
                NormalizePoint(entityMinBox);
                NormalizePoint(entityMaxBox);

                double entityMinBoxX = entityMinBox.X;
                double entityMinBoxY = entityMinBox.Y;
                double entityMinBoxZ = entityMinBox.Z;

                double entityMaxBoxX = entityMaxBox.X;
                double entityMaxBoxY = entityMaxBox.Y;
                double entityMaxBoxZ = entityMaxBox.Z;

                // only when keepBlocks is TRUE these points are valid - FALSE => they may be reversed.
                if (originalMinMax && isBlockEntity && parent != null)
                {
                    // Example: a nested box (0,0,0)-(2,1,1) turned 180° about Z arrives as (0,0,0)
                    // and (-2,-1,1). Sorting per axis gives (-2,-1,0) and (0,0,1).
                    entityMinBoxX = Math.Min(entityMinBox.X, entityMaxBox.X);
                    entityMinBoxY = Math.Min(entityMinBox.Y, entityMaxBox.Y);
                    entityMinBoxZ = Math.Min(entityMinBox.Z, entityMaxBox.Z);
                    entityMaxBoxX = Math.Max(entityMinBox.X, entityMaxBox.X);
                    entityMaxBoxY = Math.Max(entityMinBox.Y, entityMaxBox.Y);
                    entityMaxBoxZ = Math.Max(entityMinBox.Z, entityMaxBox.Z);
                }

                if (entityMaxBoxX > maxBox.X)
                    maxBox.X = entityMaxBoxX;
                if (entityMaxBoxY > maxBox.Y)
                    maxBox.Y = entityMaxBoxY;
                if (entityMaxBoxZ > maxBox.Z)
                    maxBox.Z = entityMaxBoxZ;


                if (entityMinBoxX < minBox.X)
                    minBox.X = entityMinBoxX;
                if (entityMinBoxY < minBox.Y)
                    minBox.Y = entityMinBoxY;
                if (entityMinBoxZ < minBox.Z)
                    minBox.Z = entityMinBoxZ;

                // Corners are built from the accumulated minBox/maxBox, not from this entity's own
                // box. They are appended to boxCorners without clearing it, and only at the top
                // level, since the block recursion passes null.
                if (boxCorners != null)
                {
                    bool transform = false;

                    devDept.Geometry.Transformation transf = new devDept.Geometry.Identity();
                    if (entity is devDept.Eyeshot.Entities.BlockReference)
                    {
                        devDept.Eyeshot.Entities.BlockReference blockRef = (devDept.Eyeshot.Entities.BlockReference)entity;

                        devDept.Eyeshot.Block entityBlock = null;
                        blocks.TryGetValue(blockRef.BlockName, out entityBlock);
                        if (entityBlock != null)
                        {
                            transf = blockRef.Transformation * new devDept.Geometry.Translation(-entityBlock.BasePoint.X, -entityBlock.BasePoint.Y, -entityBlock.BasePoint.Z);
                            if (!transf.IsIdentity())
                            {
                                transform = true;
                            }
                        }
                    }

                    devDept.Geometry.Point3D tempMin = minBox;
                    devDept.Geometry.Point3D tempMax = maxBox;
                    // For a block reference, the box is taken back into block coordinates, its
                    // eight corners are built there, and each corner is sent forward again. The
                    // corners therefore follow the block's orientation rather than the world axes.
                    // Callers read edges 0-1, 0-3 and 0-4 of this list as the box's three sides.
                    if (transform)
                    {
                        devDept.Geometry.Transformation inverseTransf = transf.Clone() as devDept.Geometry.Transformation;
                        inverseTransf.Invert();

                        tempMin = minBox.Clone() as devDept.Geometry.Point3D;
                        tempMax = maxBox.Clone() as devDept.Geometry.Point3D;

                        tempMin.TransformBy(inverseTransf);
                        tempMax.TransformBy(inverseTransf);
                    }

                    devDept.Geometry.Point3D[] tempCorners = devDept.Geometry.Utility.GetBoundingBoxCorners(tempMin, tempMax);
                    if (tempCorners != null && tempCorners.Length > 0)
                    {
                        for (int j = 0; j < tempCorners.Length; j++)
                        {
                            if (transform)
                            {
                                tempCorners[j].TransformBy(transf);
                            }

                            NormalizePoint(tempCorners[j]);
                            boxCorners.Add(tempCorners[j]);
                        }
                    }
                }

                flag = true;
            }

            return flag;
        }

        /// <summary>
        /// Gets the min / max corners for an entity that is a block
        /// </summary>
        /// <param name="blockRef">Block reference</param>
        /// <param name="blocks">List of blocks</param>
        /// <param name="regen">If needed regen</param>
        /// <param name="originalMinMax">If entities inside block</param>
        /// <param name="includeMountingSpace">Indicates if a mounting is to be included</param>
        /// <param name="onlyGraphics">Indicates if only want graphics</param>
        /// <param name="excludeDataType">Entity data type to exclude</param>
        /// <param name="minBox">Output Min 3d point</param>
        /// <param name="maxBox">Output Max 3d point</param>
        /// <returns>True if calculated boxes, false otherwise</returns>
        private static bool GetBlockMinMaxBox(devDept.Eyeshot.Entities.BlockReference blockRef, devDept.Eyeshot.BlockKeyedCollection blocks, bool regen, bool originalMinMax, bool includeMountingSpace, bool onlyGraphics, System.Type excludeDataType, out devDept.Geometry.Point3D minBox, out devDept.Geometry.Point3D maxBox)
        {
            minBox = null;
            maxBox = null;

            if (blockRef == null)
            {
                return false;
            }

            bool flag = false;

            devDept.Eyeshot.Block blockBlock = null;
            // An unknown block name leaves blockBlock null, and the result is false.
            blocks.TryGetValue(blockRef.BlockName, out blockBlock);

            if (blockBlock != null)
            {
                devDept.Geometry.Transformation transf = new devDept.Geometry.Identity();
                devDept.Geometry.Point3D tempMin = new devDept.Geometry.Point3D(1e17, 1e17, 1e17);
                devDept.Geometry.Point3D tempMax = new devDept.Geometry.Point3D(-1e17, -1e17, -1e17);

                // Block entities are measured in block coordinates with blockRef as parent. Nested
                // references are resolved by the recursion and re-sorted per axis in GetMinMaxBox.
                foreach (devDept.Eyeshot.Entities.Entity entity in blockBlock.Entities)
                {
                    if (GetMinMaxBox(entity, blockRef, blocks, regen, originalMinMax, includeMountingSpace, onlyGraphics, excludeDataType, ref tempMin, ref tempMax, null))
                    {
                        flag = true;
                    }
                }

                if (flag)
                {
                    // Mounting margins are added in block coordinates, before the reference
                    // transformation, so they turn with the component. The pairing of margins to
                    // axes follows the out arguments as written.
                    if (includeMountingSpace)
                    {
                        double leftMount = 0;
                        double bottomMount = 0;
                        double widthMount = 0;
                        double heightMount = 0;
                        double leftMin = 0;
                        double bottomMax = 0;
                        if (SolneVik.SeeBaseUtility.GetComponentMountingSpace(blockRef, out bottomMount, out leftMount, out heightMount, out widthMount, out leftMin, out bottomMax))
                        {
                            tempMin.X = tempMin.X - heightMount;
                            tempMin.Y = tempMin.Y - bottomMax;
                            tempMin.Z = tempMin.Z - leftMount;

                            tempMax.X = tempMax.X + widthMount;
                            tempMax.Y = tempMax.Y + leftMin;
                            tempMax.Z = tempMax.Z + bottomMount;
                        }
                    }

                    // Only the two extreme corners are transformed here, and under a rotation they
                    // need not stay the component-wise min and max. With the base point at the
                    // origin, (0,0,0)-(2,1,1) turned 90° about Z gives min (0,0,0) and max
                    // (-1,2,1). GetMinMaxBox re-sorts this only for nested references.
                    if (originalMinMax)
                    {
                        // The base point is shifted to the origin before the reference
                        // transformation is applied.
                        transf = blockRef.Transformation * new devDept.Geometry.Translation(-blockBlock.BasePoint.X, -blockBlock.BasePoint.Y, -blockBlock.BasePoint.Z);
                        tempMin.TransformBy(transf);
                        tempMax.TransformBy(transf);

                        minBox = tempMin;
                        maxBox = tempMax;
                    }
                    else
                    {
                        // All eight corners are transformed and their world-axis extent is taken,
                        // so the result encloses the turned box. The same (0,0,0)-(2,1,1) under a
                        // 90° turn about Z gives min (-1,0,0) and max (0,2,1).
                        devDept.Geometry.Point3D[] tempCorners = devDept.Geometry.Utility.GetBoundingBoxCorners(tempMin, tempMax);
                        if (tempCorners != null && tempCorners.Length > 0)
                        {
                            transf = blockRef.Transformation * new devDept.Geometry.Translation(-blockBlock.BasePoint.X, -blockBlock.BasePoint.Y, -blockBlock.BasePoint.Z);
                            for (int j = 0; j < tempCorners.Length; j++)
                            {
                                tempCorners[j].TransformBy(transf);

                                if (j == 0)
                                {
                                    minBox = tempCorners[j].Clone() as devDept.Geometry.Point3D;
                                    maxBox = tempCorners[j].Clone() as devDept.Geometry.Point3D;
                                }
                                else
                                {
                                    if (tempCorners[j].X > maxBox.X)
                                        maxBox.X = tempCorners[j].X;
                                    if (tempCorners[j].Y > maxBox.Y)
                                        maxBox.Y = tempCorners[j].Y;
                                    if (tempCorners[j].Z > maxBox.Z)
                                        maxBox.Z = tempCorners[j].Z;


                                    if (tempCorners[j].X < minBox.X)
                                        minBox.X = tempCorners[j].X;
                                    if (tempCorners[j].Y < minBox.Y)
                                        minBox.Y = tempCorners[j].Y;
                                    if (tempCorners[j].Z < minBox.Z)
                                        minBox.Z = tempCorners[j].Z;
                                }
                            }
                        }
                        else
                        {
                            flag = false;
                        }
                    }
                }
            }

            return flag;
        }

        /// <summary>
        /// Checks if the given point is inside of the box defined by the given _planes
        /// </summary>
        /// <param name="_planes">List of 6 planes defining the box</param>
        /// <param name="_pt">Point</param>
        /// <param name="_includeBoxSide">Indicates if we want to include the box side as belonging to the inside or not</param>
        /// <returns>True if the point is inside of the box, false otherwise</returns>
        private static bool PointInsideBox(List<devDept.Geometry.Plane> _planes, devDept.Geometry.Point3D _pt, bool _includeBoxSide = true)
        {
            if (_planes == null || _pt == null)
            {
                return false;
            }

            // Degenerate boxes, for which GetPlanesSideForBox yields fewer than six planes, are
            // rejected here.
            if (_planes.Count != 6)
            {
                return false;
            }

            // The point is inside when no DistanceTo value is below zero, which relies on the
            // inward normals built by GetPlanesSideForBox.
            bool insideBox = true;
            double dist = 0;
            for (int i = 0; i < _planes.Count; i++)
            {
                dist = _pt.DistanceTo(_planes[i]);
                // Snapping near-zero distances keeps a point lying on a face from falling outside
                // through rounding.
                if (EqualsRound(dist, 0, 1e-08))
                {
                    dist = 0;
                }

                // With _includeBoxSide false, a point on any face is outside, so only the open
                // interior counts.
                if (_includeBoxSide)
                {
                    if (dist < 0)
                    {
                        insideBox = false;
                        break;
                    }
                }
                else
                {
                    if (dist <= 0)
                    {
                        insideBox = false;
                        break;
                    }
                }
            }

            return insideBox;
        }

        /// <summary>
        /// Checks if the given point is inside of the box defined by the given _planes
        /// </summary>
        /// <param name="_planes">List of 6 planes defining the box</param>
        /// <param name="_pt">Point</param>
        /// <param name="_pointOnBoxSide">Out parameter indicating if the point is on a box side</param>
        /// <param name="_planeSides">Out dictionary containing the planes in which the point is on a side</param>
        /// <returns>True if the point is inside of the box, false otherwise</returns>
        private static bool PointInsideBox(List<devDept.Geometry.Plane> _planes, devDept.Geometry.Point3D _pt, out bool _pointOnBoxSide, out Dictionary<devDept.Geometry.Plane, int> _planeSides)
        {
            _pointOnBoxSide = false;
            _planeSides = null;

            if (_planes == null || _pt == null)
            {
                return false;
            }

            if (_planes.Count != 6)
            {
                return false;
            }

            bool insideBox = true;
            double dist = 0;
            for (int i = 0; i < _planes.Count; i++)
            {
                dist = _pt.DistanceTo(_planes[i]);
                if (EqualsRound(dist, 0, 1e-08))
                {
                    dist = 0;
                }

                // An outside plane ends the loop, so _pointOnBoxSide and _planeSides may already
                // be set when false is returned. Callers read them only after a true result.
                if (dist < 0)
                {
                    insideBox = false;
                    break;
                }
                else if (EqualsRound(dist, 0, PelvaVel.SeeGlobalDefinitions.ERROR_VALUE))
                {
                    _pointOnBoxSide = true;

                    if (_planeSides == null)
                    {
                        _planeSides = new Dictionary<devDept.Geometry.Plane, int>();
                    }

                    // Keys are the plane instances from _planes. DoBoxOverlap looks up these keys
                    // across dictionaries from different calls, and all those calls pass the same
                    // list.
                    _planeSides[_planes[i]] = 1;
                }
            }

            return insideBox;
        }

        /// <summary>
        /// Checks if the given point is on the box defined by the given _planes
        /// </summary>
        /// <param name="_planes">List of 6 planes defining the box</param>
        /// <param name="_pt">Point</param>
        /// <returns>True if the point is on the box, false otherwise</returns>
        private static bool PointOnBox(List<devDept.Geometry.Plane> _planes, devDept.Geometry.Point3D _pt)
        {
            if (_planes == null || _pt == null)
            {
                return false;
            }

            if (_planes.Count != 6)
            {
                return false;
            }

            // The result is true only when no plane has the point outside and at least one plane
            // has it on the face by EqualsRound with ERROR_VALUE.
            bool onBox = false;
            double dist = 0;
            for (int i = 0; i < _planes.Count; i++)
            {
                dist = _pt.DistanceTo(_planes[i]);
                // Distances that EqualsRound puts at zero with 1e-08 are set to exactly 0 first,
                // so the sign tests do not react to rounding noise.
                if (EqualsRound(dist, 0, 1e-08))
                {
                    dist = 0;
                }

                if (dist < 0)
                {
                    onBox = false;
                    break;
                }
                else if (EqualsRound(dist, 0, PelvaVel.SeeGlobalDefinitions.ERROR_VALUE))
                {
                    onBox = true;
                }
            }

            return onBox;
        }

        /// <summary>
        /// Checks if the given segment intercepts the box given the given _planes
        /// </summary>
        /// <param name="_planes">List of 6 planes defining the box</param>
        /// <param name="_segment">Segment</param>
        /// <param name="_intersectPoints">List of intersetction points for intersections on planes</param>
        private static void GetIntersectionPoints(List<devDept.Geometry.Plane> _planes, devDept.Geometry.Segment3D _segment, List<devDept.Geometry.Point3D> _intersectPoints)
        {
            // Points are appended to the caller's list, which is expected to be empty.
            if (_planes == null || _segment == null || _intersectPoints == null)
            {
                return;
            }

            devDept.Geometry.Point3D ptAux = null;
            devDept.Geometry.Point3D intersectPoint = null;
            double distToP0 = 0;
            double distToPOrig = 0;
            int position = 0;
            // The distance from P0 is kept for each point, so a new hit can be placed in order
            // without recomputing it.
            Dictionary<devDept.Geometry.Point3D, double> pointDistanceToP0 = new Dictionary<devDept.Geometry.Point3D, double>();
            bool first = true;
            for (int i = 0; i < _planes.Count; i++)
            {
                if (_segment.IntersectWith(_planes[i], out ptAux) && ptAux != null)
                {
                    // The end points are added only once a plane is actually hit, so a segment
                    // that hits no plane leaves the list empty. After the first hit, the list
                    // holds P0 and P1 with every hit between them.
                    if (first)
                    {
                        intersectPoint = _segment.P0.Clone() as devDept.Geometry.Point3D;
                        _intersectPoints.Add(intersectPoint);
                        pointDistanceToP0[intersectPoint] = 0;

                        intersectPoint = _segment.P1.Clone() as devDept.Geometry.Point3D;
                        _intersectPoints.Add(intersectPoint);
                        pointDistanceToP0[intersectPoint] = _segment.P0.DistanceTo(intersectPoint);

                        first = false;
                    }

                    distToP0 = _segment.P0.DistanceTo(ptAux);
                    position = -1;
                    // A hit is inserted before the first stored point that lies farther from P0.
                    // Example: with P0 at x = 0 and P1 at x = 10, a hit at x = 7 after one at x =
                    // 2 gives [0, 2, 7, 10].
                    for (int j = 0; j < _intersectPoints.Count; j++)
                    {
                        distToPOrig = 0;
                        if (pointDistanceToP0.TryGetValue(_intersectPoints[j], out distToPOrig) && distToPOrig > distToP0)
                        {
                            position = j;
                            break;
                        }
                    }

                    if (position == -1)
                    {
                        _intersectPoints.Add(ptAux);
                    }
                    else
                    {
                        _intersectPoints.Insert(position, ptAux);
                    }

                    pointDistanceToP0[ptAux] = distToP0;
                }
            }
        }

        /// <summary>
        /// Checks if the given segment is inside or crossing the box defined by the given _planes
        /// </summary>
        /// <param name="_planes">List of 6 planes defining the box</param>
        /// <param name="_segment">Segment</param>
        /// <param name="_includeBoxSide">Indicates if we want to include the box side as belonging to the inside or not</param>
        /// <returns>True if the segment is inside or crossing the box, false otherwise</returns>
        private static bool InsideOrCrossingBox(List<devDept.Geometry.Plane> _planes, devDept.Geometry.Segment3D _segment, bool _includeBoxSide = true)
        {
            if (_planes == null || _segment == null)
            {
                return false;
            }

            if (_planes.Count != 6)
            {
                return false;
            }

            // _includeBoxSide affects only the two end points. The piece midpoints below always
            // count the faces as inside, because the optional argument defaults to true.
            if (PointInsideBox(_planes, _segment.P0, _includeBoxSide))
            {
                return true;
            }
            if (PointInsideBox(_planes, _segment.P1, _includeBoxSide))
            {
                return true;
            }

            // Example: a segment from (-1,0.5,0.5) to (2,0.5,0.5) through a unit box has both ends
            // outside. The hits at x = 0 and x = 1 split it into three pieces, and the middle
            // piece's midpoint (0.5,0.5,0.5) is inside.
            List<devDept.Geometry.Point3D> _intersectPoints = new List<devDept.Geometry.Point3D>();
            GetIntersectionPoints(_planes, _segment, _intersectPoints);

            bool inside = false;
            devDept.Geometry.Segment3D newSegment = new devDept.Geometry.Segment3D();
            // With no plane hit, the list is empty and the loop does not run, so the segment is
            // reported as outside.
            for (int i = 0; i < _intersectPoints.Count - 1; i++)
            {
                newSegment.P0 = _intersectPoints[i];
                newSegment.P1 = _intersectPoints[i + 1];

                if (PointInsideBox(_planes, newSegment.MidPoint))
                {
                    inside = true;
                    break;
                }
            }

            return inside;
        }

        /// <summary>
        /// Checks if the given segment overlaps the box defined by the given _planes
        /// </summary>
        /// <param name="_planes">List of 6 planes defining the box</param>
        /// <param name="_segment">Segment</param>
        /// <param name="_intersectOnPlanes">Out dictionary of insection planes</param>
        /// <returns>True if the segment is inside of the box, false otherwise</returns>
        private static bool SegmentOverlapBox(List<devDept.Geometry.Plane> _planes, devDept.Geometry.Segment3D _segment, List<Dictionary<devDept.Geometry.Plane, int>> _intersectOnPlanes = null)
        {
            if (_planes == null || _segment == null)
            {
                return false;
            }

            if (_planes.Count != 6)
            {
                return false;
            }

            bool pointOnSide = false;
            Dictionary<devDept.Geometry.Plane, int> pointPlanes = null;
            // An end point strictly inside returns true at once. One lying on a face is not enough
            // by itself; it only adds the planes it touches to _intersectOnPlanes.
            if (PointInsideBox(_planes, _segment.P0, out pointOnSide, out pointPlanes))
            {
                if (!pointOnSide)
                {
                    return true;
                }

                if (_intersectOnPlanes != null && pointPlanes != null)
                {
                    _intersectOnPlanes.Add(pointPlanes);
                }
            }

            if (PointInsideBox(_planes, _segment.P1, out pointOnSide, out pointPlanes))
            {
                if (!pointOnSide)
                {
                    return true;
                }

                if (_intersectOnPlanes != null && pointPlanes != null)
                {
                    _intersectOnPlanes.Add(pointPlanes);
                }
            }

            // Neither end point is strictly inside. The segment is cut at its plane hits and each
            // piece is judged by its midpoint, so a segment passing through the box between two
            // faces is still found.
            List<devDept.Geometry.Point3D> _intersectPoints = new List<devDept.Geometry.Point3D>();
            GetIntersectionPoints(_planes, _segment, _intersectPoints);

            bool inside = false;
            devDept.Geometry.Segment3D newSegment = new devDept.Geometry.Segment3D();
            for (int i = 0; i < _intersectPoints.Count - 1; i++)
            {
                newSegment.P0 = _intersectPoints[i];
                newSegment.P1 = _intersectPoints[i + 1];

                // A midpoint on a face records that face and the loop continues. An edge lying
                // along a face of the first box therefore adds contacts but never returns true.
                if (PointInsideBox(_planes, newSegment.MidPoint, out pointOnSide, out pointPlanes))
                {
                    if (!pointOnSide)
                    {
                        inside = true;
                        break;
                    }

                    if (_intersectOnPlanes != null && pointPlanes != null)
                    {
                        _intersectOnPlanes.Add(pointPlanes);
                    }
                }
            }

            return inside;
        }

        /// <summary>
        /// Checks if two boxes overlap or touch
        /// </summary>
        /// <param name="_planes">List of 6 planes defining the first box</param>
        /// <param name="_boxCorners">List of 8 corner points defining the second box</param>
        /// <returns>True if they overlap, false otherwise</returns>
        private static bool DoBoxOverlapOrTouch(List<devDept.Geometry.Plane> _planes, List<devDept.Geometry.Point3D> _boxCorners)
        {
            if (_planes == null || _boxCorners == null)
            {
                return false;
            }

            if (_planes.Count != 6 || _boxCorners.Count != 8)
            {
                return false;
            }

            // Any edge of the second box with an end point, or a piece between plane hits, inside
            // the first box counts, faces included.
            devDept.Geometry.Segment3D segmentAB = new devDept.Geometry.Segment3D(_boxCorners[0], _boxCorners[1]);
            devDept.Geometry.Segment3D segmentBC = new devDept.Geometry.Segment3D(_boxCorners[1], _boxCorners[5]);
            devDept.Geometry.Segment3D segmentEF = new devDept.Geometry.Segment3D(_boxCorners[5], _boxCorners[4]);
            devDept.Geometry.Segment3D segmentEA = new devDept.Geometry.Segment3D(_boxCorners[4], _boxCorners[0]);
            devDept.Geometry.Segment3D segmentDC = new devDept.Geometry.Segment3D(_boxCorners[3], _boxCorners[2]);
            devDept.Geometry.Segment3D segmentCG = new devDept.Geometry.Segment3D(_boxCorners[2], _boxCorners[6]);
            devDept.Geometry.Segment3D segmentGH = new devDept.Geometry.Segment3D(_boxCorners[6], _boxCorners[7]);
            devDept.Geometry.Segment3D segmentHD = new devDept.Geometry.Segment3D(_boxCorners[7], _boxCorners[3]);
            devDept.Geometry.Segment3D segmentAD = new devDept.Geometry.Segment3D(_boxCorners[0], _boxCorners[3]);
            devDept.Geometry.Segment3D segmentBF = new devDept.Geometry.Segment3D(_boxCorners[1], _boxCorners[2]);
            devDept.Geometry.Segment3D segmentFG = new devDept.Geometry.Segment3D(_boxCorners[5], _boxCorners[6]);
            devDept.Geometry.Segment3D segmentEH = new devDept.Geometry.Segment3D(_boxCorners[4], _boxCorners[7]);

            if (InsideOrCrossingBox(_planes, segmentAB, true))
            {
                return true;
            }
            if (InsideOrCrossingBox(_planes, segmentBC, true))
            {
                return true;
            }
            if (InsideOrCrossingBox(_planes, segmentEF, true))
            {
                return true;
            }
            if (InsideOrCrossingBox(_planes, segmentEA, true))
            {
                return true;
            }
            if (InsideOrCrossingBox(_planes, segmentDC, true))
            {
                return true;
            }
            if (InsideOrCrossingBox(_planes, segmentCG, true))
            {
                return true;
            }
            if (InsideOrCrossingBox(_planes, segmentGH, true))
            {
                return true;
            }
            if (InsideOrCrossingBox(_planes, segmentHD, true))
            {
                return true;
            }
            if (InsideOrCrossingBox(_planes, segmentAD, true))
            {
                return true;
            }
            if (InsideOrCrossingBox(_planes, segmentBF, true))
            {
                return true;
            }
            if (InsideOrCrossingBox(_planes, segmentFG, true))
            {
                return true;
            }
            if (InsideOrCrossingBox(_planes, segmentEH, true))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks if two boxes overlap
        /// </summary>
        /// <param name="_planes">List of 6 planes defining the first box</param>
        /// <param name="_boxCorners">List of 8 corner points defining the second box</param>
        /// <returns>True if they overlap, false otherwise</returns>
        private static bool DoBoxOverlap(List<devDept.Geometry.Plane> _planes, List<devDept.Geometry.Point3D> _boxCorners)
        {
            if (_planes == null || _boxCorners == null)
            {
                return false;
            }

            if (_planes.Count != 6 || _boxCorners.Count != 8)
            {
                return false;
            }

            // The twelve edges of the second box come from corners 0-7. In this layout 0,1,2,3 and
            // 4,5,6,7 are opposite faces, and 0-1, 0-3 and 0-4 are the three edges meeting at
            // corner 0.
            devDept.Geometry.Segment3D segmentAB = new devDept.Geometry.Segment3D(_boxCorners[0], _boxCorners[1]);
            devDept.Geometry.Segment3D segmentBC = new devDept.Geometry.Segment3D(_boxCorners[1], _boxCorners[5]);
            devDept.Geometry.Segment3D segmentEF = new devDept.Geometry.Segment3D(_boxCorners[5], _boxCorners[4]);
            devDept.Geometry.Segment3D segmentEA = new devDept.Geometry.Segment3D(_boxCorners[4], _boxCorners[0]);
            devDept.Geometry.Segment3D segmentDC = new devDept.Geometry.Segment3D(_boxCorners[3], _boxCorners[2]);
            devDept.Geometry.Segment3D segmentCG = new devDept.Geometry.Segment3D(_boxCorners[2], _boxCorners[6]);
            devDept.Geometry.Segment3D segmentGH = new devDept.Geometry.Segment3D(_boxCorners[6], _boxCorners[7]);
            devDept.Geometry.Segment3D segmentHD = new devDept.Geometry.Segment3D(_boxCorners[7], _boxCorners[3]);
            devDept.Geometry.Segment3D segmentAD = new devDept.Geometry.Segment3D(_boxCorners[0], _boxCorners[3]);
            devDept.Geometry.Segment3D segmentBF = new devDept.Geometry.Segment3D(_boxCorners[1], _boxCorners[2]);
            devDept.Geometry.Segment3D segmentFG = new devDept.Geometry.Segment3D(_boxCorners[5], _boxCorners[6]);
            devDept.Geometry.Segment3D segmentEH = new devDept.Geometry.Segment3D(_boxCorners[4], _boxCorners[7]);

            // Each entry holds the face planes that one point of the second box touches without
            // entering the first box. After the edge tests, these entries are used to tell resting
            // against a face apart from overlapping.
            List<Dictionary<devDept.Geometry.Plane, int>> _intersectOnPlanes = new List<Dictionary<devDept.Geometry.Plane, int>>();
            // The first edge with a point strictly inside the first box decides the result at
            // once. Contacts collected so far are then not looked at.
            if (SegmentOverlapBox(_planes, segmentAB, _intersectOnPlanes))
            {
                return true;
            }
            if (SegmentOverlapBox(_planes, segmentBC, _intersectOnPlanes))
            {
                return true;
            }
            if (SegmentOverlapBox(_planes, segmentEF, _intersectOnPlanes))
            {
                return true;
            }
            if (SegmentOverlapBox(_planes, segmentEA, _intersectOnPlanes))
            {
                return true;
            }
            if (SegmentOverlapBox(_planes, segmentDC, _intersectOnPlanes))
            {
                return true;
            }
            if (SegmentOverlapBox(_planes, segmentCG, _intersectOnPlanes))
            {
                return true;
            }
            if (SegmentOverlapBox(_planes, segmentGH, _intersectOnPlanes))
            {
                return true;
            }
            if (SegmentOverlapBox(_planes, segmentHD, _intersectOnPlanes))
            {
                return true;
            }
            if (SegmentOverlapBox(_planes, segmentAD, _intersectOnPlanes))
            {
                return true;
            }
            if (SegmentOverlapBox(_planes, segmentBF, _intersectOnPlanes))
            {
                return true;
            }
            if (SegmentOverlapBox(_planes, segmentFG, _intersectOnPlanes))
            {
                return true;
            }
            if (SegmentOverlapBox(_planes, segmentEH, _intersectOnPlanes))
            {
                return true;
            }

            // No edge of the second box reaches the open interior. With one recorded face contact
            // or none, there is nothing left that could show overlap, so the boxes are reported as
            // not overlapping.
            if (_intersectOnPlanes.Count <= 1)
            {
                return false;
            }

            bool intersectOnPlanesBool = false;
            bool first = false;
            int resultint = 0;
            devDept.Geometry.Plane plane = null;
            // The planes of the first contact are the candidates for a face that every contact
            // shares. Its dictionary also serves as the counter: PointInsideBox stores 1 for each
            // touched face, and each later contact on the same plane adds one.
            Dictionary<devDept.Geometry.Plane, int> intersectedDictionary = _intersectOnPlanes[0];
            List<devDept.Geometry.Plane> intersectedPlanesList = new List<devDept.Geometry.Plane>(intersectedDictionary.Keys.AsEnumerable());
            Dictionary<devDept.Geometry.Plane, int> lastDictionary = null;
            for (int i = 1; i < _intersectOnPlanes.Count; i++)
            {
                first = false;
                lastDictionary = _intersectOnPlanes[i];

                for (int idxPlanes = 0; idxPlanes < intersectedPlanesList.Count; idxPlanes++)
                {
                    plane = intersectedPlanesList[idxPlanes];
                    if (lastDictionary.ContainsKey(plane))
                    {
                        first = true;
                        resultint = intersectedDictionary[plane];
                        // A count of 0 is lifted to 1 before adding, so the first contact is
                        // always counted once for the plane.
                        if (resultint == 0)
                        {
                            resultint = 1;
                        }
                        resultint++;
                        intersectedDictionary[plane] = resultint;
                    }
                }

                // A later contact that shares none of the first contact's planes touches the first
                // box on a different face, and that is taken as overlap.
                if (!first)
                {
                    intersectOnPlanesBool = true;
                    break;
                }
            }

            // Every contact shared at least one plane with the first. If one plane was touched by
            // all contacts, the second box only rests on that face and the result is false. For
            // example, when a box stands on another's top face, every contact lists the top plane.
            // Otherwise the contacts spread over several faces and overlap is reported.
            if (!intersectOnPlanesBool)
            {
                intersectOnPlanesBool = true;
                foreach (int value in intersectedDictionary.Values)
                {
                    if (value == _intersectOnPlanes.Count)
                    {
                        intersectOnPlanesBool = false;
                        break;
                    }
                }
            }

            return intersectOnPlanesBool;
        }

        /// <summary>
        /// Round a point according to our error value
        /// </summary>
        /// <param name="_pt">2D point</param>
        private static void RoundPointCoordinates(devDept.Geometry.Point2D _pt)
        {
            // Values that EqualsRound puts at zero become exactly 0, and all others are rounded to
            // 6 decimals.
            if (EqualsRound(_pt.X, 0, PelvaVel.SeeGlobalDefinitions.ERROR_VALUE))
                _pt.X = 0;
            else
                _pt.X = Math.Round(_pt.X, 6);
            if (EqualsRound(_pt.Y, 0, PelvaVel.SeeGlobalDefinitions.ERROR_VALUE))
                _pt.Y = 0;
            else
                _pt.Y = Math.Round(_pt.Y, 6);
        }

        /// <summary>
        /// Checks if the segment intercepts the plane
        /// </summary>
        /// <param name="_segment">Segment</param>
        /// <param name="_plane">Plane</param>
        /// <returns>True if intercepts, false otherwise</returns>
        private static bool SegmentIntersectPlane(devDept.Geometry.Segment3D _segment, devDept.Geometry.Plane _plane)
        {
            // End points are checked by their DistanceTo value: one put at zero by EqualsRound
            // with 1e-08, or ends on opposite sides, means the segment meets the plane.
            double distPt0 = _segment.P0.DistanceTo(_plane);
            if (EqualsRound(distPt0, 0, 1e-08))
            {
                return true;
            }
            double distPt1 = _segment.P1.DistanceTo(_plane);
            if (EqualsRound(distPt1, 0, 1e-08))
            {
                return true;
            }

            //The end points are on different sides of the plane
            if (distPt0 > 0 && distPt1 < 0)
            {
                return true;
            }
            if (distPt0 < 0 && distPt1 > 0)
            {
                return true;
            }

            return false;
        }
    }
}
