/*
 * Holds the data behind plane, route and wire commands and writes it to, and reads it from, a
 * versioned binary stream. PlaneData keeps three control points, a SeePlane built from them, snap
 * points and two extra settings; whenever the points change, the plane and its grid extents are
 * rebuilt from them, and block transformations move all points together. PlaneDataList remembers
 * which plane is active and generates unique plane names. Every Clone here writes the object to a
 * memory stream and reads it back, so each Write and its ReadCustom must list fields in the same
 * order.
 */
using devDept.Eyeshot;
using devDept.Eyeshot.Entities;
using devDept.Geometry;
using PelvaVel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace SolneVik
{
    // ***********************************************************************
    // 2D 및 3D UI Command에 대한 데이터
    // Write, Read 인 경우 ReadCustom 에 읽고 쓸 내용을 추가해 주세요.
    // 임시 생성되는 Command 에서 사용 되는 데이터 이므로 트랜스포머는 따로 처리하지 않습니다.
    // 필요 시 트랜스포머는 Commnad 에서 처리해 주세요.
    // ***********************************************************************

    [Serializable]
    public class PlaneData : CustomData
    {
        /// <summary>
        /// Plane built from p1..p3; its origin, axes and grid extents are recomputed from those
        /// points by UpdatePlanePosition, so change the points rather than the plane. It is null
        /// after reading a record saved without a plane.
        /// </summary>
        private SeePlane seePlane;

        /// <summary>
        /// Control points: ResizePlane sets them to a rectangle corner, the corner along the plane
        /// X axis and the corner along its Y axis. ChangeControlPoints and the transform methods
        /// update these instances in place, so references taken from P1..P3 follow them;
        /// SetPlaneOffset replaces p1 and ReadCustom replaces all three with new objects.
        /// </summary>
        private Point3D p1 = new Point3D(0, 0, 0);
        private Point3D p2 = new Point3D(0, 0, 0);
        private Point3D p3 = new Point3D(0, 0, 0);

        /// <summary>
        /// Snap points move with the plane: each transform, offset and back-to-original step below
        /// also moves their Origin.
        /// </summary>
        private List<SnapPointData> snapPoints = new List<SnapPointData>();

        // SVGView 작업 시 사용됨
        private bool machining = true;

        private string description = "";

        public PlaneData() { }

        public PlaneData(Point3D _pt1, Point3D _pt2, Point3D _pt3, string _planeName = "Main Plane")
        {
            // Plane 에서 기본 좌표계(World) 로 변경하는 트랜스포머는 세팅 하지 않음
            // 트랜스포머는 Plane 을 바꾸는 작업 시(Workplane 대화상자, Plane 회전)마다 모델 트리에서 해당 Entity를 검색하여 인스턴싱 명령어를 수행 하면서 가지고 있습니다.

            seePlane = new SeePlane(_pt1, _pt2, _pt3);
            seePlane.Name = _planeName;

            // Values are copied rather than keeping the caller's objects, so later edits of
            // _pt1.._pt3 don't move this plane.
            p1.X = _pt1.X; p1.Y = _pt1.Y; p1.Z = _pt1.Z;
            p2.X = _pt2.X; p2.Y = _pt2.Y; p2.Z = _pt2.Z;
            p3.X = _pt3.X; p3.Y = _pt3.Y; p3.Z = _pt3.Z;

            Point2D min = null, max = null;

            // Grid extents span the three points in the plane's own 2D coordinates; the step
            // starts at 25 and only the longer constructor overrides it.
            SeeBaseMathUtility.GetMinMaxPointOnPlane(seePlane, _pt1, _pt2, _pt3, out min, out max);

            seePlane.GridMin = min;
            seePlane.GridMax = max;
            seePlane.GridStep = 25d;
        }

        /// <summary>
        /// Runs the three-point constructor first, then replaces the default grid step and sets
        /// transparency and color; TransformPlaneData uses it to carry those display settings over
        /// to the transformed copy.
        /// </summary>
        public PlaneData(Point3D _pt1, Point3D _pt2, Point3D _pt3, string _planeName, double _gridStep, int _transparency, Color _color)
            : this(_pt1, _pt2, _pt3, _planeName)
        {
            seePlane.GridStep = _gridStep;

            seePlane.Transparency = _transparency;
            seePlane.Color = _color;
        }

        public Point3D P1
        {
            get { return p1; }
        }

        public Point3D P2
        {
            get { return p2; }
        }

        public Point3D P3
        {
            get { return p3; }
        }

        public SeePlane SeePlane
        {
            get { return seePlane; }
        }

        public List<SnapPointData> SnapPoints
        {
            get { return snapPoints; }
        }

        public bool Machining
        {
            get { return machining; }
            set { machining = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// The ref parameters are never reassigned here; results reach the caller only through the
        /// Point3D objects placed in the list.
        /// </summary>
        public static void TransformPointsToOriginal(BlockReference _blockReference, BlockKeyedCollection _blocks, ref Point3D _pt1, ref Point3D _pt2, ref Point3D _pt3)
        {
            List<Point3D> points = new List<Point3D>();

            points.Add(_pt1);
            points.Add(_pt2);
            points.Add(_pt3);

            // p1, p2, p3 은 참조 형태이므로 원본 point3D 에 대해 자동 반영됨
            SeeBaseMathUtility.TransformPointsToOriginal(_blockReference, _blocks, points);
        }

        // 트랜스포메이션 된 좌표 값을 PlaneData 으로 변환
        public PlaneData TransformPlaneData(BlockReference blockReference, BlockKeyedCollection blocks)
        {
            // Returns null, leaving this instance untouched, when blockReference is null or the
            // block lookup yields null.
            PlaneData _planeData = null;

            if (blockReference != null)
            {
                Block block = blocks[blockReference.BlockName];

                if (block != null)
                {
                    // Clones of the points and snap points are transformed, so this PlaneData
                    // keeps its coordinates and only the returned copy moves.
                    Point3D pt1 = (Point3D)(p1.Clone()),
                        pt2 = (Point3D)(p2.Clone()),
                        pt3 = (Point3D)(p3.Clone());

                    List<SnapPointData> _snapPoints = new List<SnapPointData>();

                    SnapPointData _snapPointData;
                    int i;
                    for (i = 0; i < snapPoints.Count; i++)
                    {
                        _snapPointData = (SnapPointData)snapPoints[i].Clone();
                        _snapPoints.Add(_snapPointData);
                    }

                    // The combined transformation includes a shift by the negative block base
                    // point; with an identity reference transformation and base point (10,0,0), t
                    // is a translation by (-10,0,0) and point (10,5,0) becomes (0,5,0). With base
                    // point at the origin too, t is identity and the copy keeps the original
                    // coordinates.
                    Transformation t = blockReference.Transformation * new Translation(-block.BasePoint.X, -block.BasePoint.Y, -block.BasePoint.Z);

                    if (!t.IsIdentity())
                    {
                        pt1.TransformBy(t);
                        pt2.TransformBy(t);
                        pt3.TransformBy(t);

                        SeeBaseMathUtility.NormalizePoint(pt1);
                        SeeBaseMathUtility.NormalizePoint(pt2);
                        SeeBaseMathUtility.NormalizePoint(pt3);

                        for (i = 0; i < _snapPoints.Count; i++)
                        {
                            _snapPoints[i].Origin.TransformBy(t);
                            SeeBaseMathUtility.NormalizePoint(_snapPoints[i].Origin);
                        }
                    }

                    // The new instance rebuilds its plane and grid extents from the transformed
                    // points, so its axes come from the moved geometry; name, grid step,
                    // transparency and color are copied from this plane.
                    _planeData = new PlaneData(
                        pt1,
                        pt2,
                        pt3,
                        seePlane.Name,
                        seePlane.GridStep,
                        seePlane.Transparency,
                        seePlane.Color);

                    SeeBaseMathUtility.NormalizePoint(_planeData.SeePlane.Origin);
                    SeeBaseMathUtility.NormalizeVector(_planeData.SeePlane.AxisX);
                    SeeBaseMathUtility.NormalizeVector(_planeData.SeePlane.AxisY);
                    SeeBaseMathUtility.NormalizeVector(_planeData.SeePlane.AxisZ);

                    // Machining and Description are not constructor parameters, so they are copied
                    // by hand; snap points are added afterwards because the constructor starts
                    // with an empty list.
                    _planeData.Machining = machining;
                    _planeData.Description = description;

                    if (_snapPoints.Count > 0)
                    {
                        _planeData.SnapPoints.AddRange(_snapPoints);
                    }
                }
            }

            return _planeData;
        }

        // 기존 포지션에서 변환된 좌표 값을 재계산하여 planeData 좌표 값들을 Update
        public void RecalculatePlaneDataPosition(BlockReference blockReference, BlockKeyedCollection blocks)
        {
            // In-place counterpart of TransformPlaneData: it moves this object's own points and
            // snap points, so each call applies the transformation again; calling it twice with
            // the same reference moves the plane twice.
            if (blockReference != null)
            {
                Block block = blocks[blockReference.BlockName];

                if (block != null)
                {
                    Transformation t = blockReference.Transformation * new Translation(-block.BasePoint.X, -block.BasePoint.Y, -block.BasePoint.Z);
                    if (!t.IsIdentity())
                    {
                        p1.TransformBy(t); p2.TransformBy(t); p3.TransformBy(t);
                        SeeBaseMathUtility.NormalizePoint(p1);
                        SeeBaseMathUtility.NormalizePoint(p2);
                        SeeBaseMathUtility.NormalizePoint(p3);

                        for (int i = 0; i < snapPoints.Count; i++)
                        {
                            snapPoints[i].Origin.TransformBy(t);
                            SeeBaseMathUtility.NormalizePoint(snapPoints[i].Origin);
                        }

                        // The plane and grid are rebuilt only when something moved; with identity
                        // t they stay as they were.
                        UpdatePlanePosition();
                    }
                }
            }
        }

        // 현재 좌표를 원래 좌표로 Update
        public void TransformPlaneDataToOriginalPosition(BlockReference _blockReference, BlockKeyedCollection _blocks)
        {
            // Snap point origins go into the same list so they return to original coordinates
            // together with the control points; the plane and grid are then rebuilt from the
            // restored points.
            List<Point3D> points = new List<Point3D>();

            points.Add(p1);
            points.Add(p2);
            points.Add(p3);
            for (int i = 0; i < snapPoints.Count; i++)
            {
                points.Add(snapPoints[i].Origin);
            }

            SeeBaseMathUtility.TransformPointsToOriginal(_blockReference, _blocks, points);

            UpdatePlanePosition();
        }

        /// <summary>
        /// An offset within 1e-6 of zero returns early and leaves everything untouched.
        /// </summary>
        public void SetPlaneOffset(double _offset)
        {
            // 오차값 적용(Main_Plane 인 경우 Origin 위치의 좌표 필요)
            if (SeeCoreMathUtility.EqualsRound(_offset, 0, 1e-06))
                return;

            Plane _newPlane = seePlane.Offset(_offset);

            if (_newPlane != null)
            {
                // 이동행렬을 구합니다.
                Transformation _offsetTranslate = new Translation(new Vector3D(seePlane.Origin, _newPlane.Origin));

                seePlane.Origin = (Point3D)(_newPlane.Origin.Clone());

                // p1 is replaced by a clone of the new origin rather than translated, so a
                // reference taken earlier from P1 no longer follows it. Only the plane's Origin is
                // set here; UpdatePlanePosition is not called, so axes and grid extents are not
                // recomputed.
                p1 = (Point3D)(_newPlane.Origin.Clone());
                p2.TransformBy(_offsetTranslate);
                p3.TransformBy(_offsetTranslate);

                for (int i = 0; i < snapPoints.Count; i++)
                {
                    snapPoints[i].Origin.TransformBy(_offsetTranslate);
                }
            }
        }

        /// <summary>
        /// Case-insensitive name match returning the first snap point that matches, or null when
        /// none does.
        /// </summary>
        public SnapPointData FindSnapPoint(string _name)
        {
            foreach (SnapPointData aSnapPoint in snapPoints)
            {
                if (aSnapPoint.Name.Equals(_name, StringComparison.OrdinalIgnoreCase))
                {
                    return aSnapPoint;
                }
            }

            return null;
        }

        // 좌표 조절 값 변경
        public void ChangeControlPoints(Point3D _pt1, Point3D _pt2, Point3D _pt3)
        {
            // Values go into the existing point objects, then UpdatePlanePosition rebuilds the
            // plane and grid extents from them; ResizePlane relies on this to reshape its clone.
            p1.X = _pt1.X; p1.Y = _pt1.Y; p1.Z = _pt1.Z;
            p2.X = _pt2.X; p2.Y = _pt2.Y; p2.Z = _pt2.Z;
            p3.X = _pt3.X; p3.Y = _pt3.Y; p3.Z = _pt3.Z;

            UpdatePlanePosition();
        }

        public PlaneData ResizePlane(Point3D _ptMin, Point3D _ptMax, Transformation _transformation)
        {
            // Builds a resized copy whose rectangle is spanned by two corner points projected onto
            // this plane and optionally transformed; this instance stays unchanged.
            Point2D pt1 = seePlane.Project(_ptMin);
            Point2D pt2 = seePlane.Project(_ptMax);

            // Starting min at MaxValue and max at MinValue lets the first GetMinMaxPoint call take
            // its point as both bounds. Example: projections (10,5) and (2,8) give min (2,5) and
            // max (10,8).
            Point2D min = new Point2D(Double.MaxValue, Double.MaxValue);
            Point2D max = new Point2D(Double.MinValue, Double.MinValue);
            SeeBaseMathUtility.GetMinMaxPoint(pt1, ref min, ref max);
            SeeBaseMathUtility.GetMinMaxPoint(pt2, ref min, ref max);

            // In that example the new control points lie at plane coordinates (2,5), (10,5) and
            // (2,8): the corner, the corner along X and the corner along Y.
            Point3D _pt1 = seePlane.PointAt(min);
            Point3D _pt2 = seePlane.PointAt(new Point2D(max.X, min.Y));
            Point3D _pt3 = seePlane.PointAt(min.X, max.Y);

            if (_transformation != null)
            {
                _pt1.TransformBy(_transformation);
                _pt2.TransformBy(_transformation);
                _pt3.TransformBy(_transformation);

                SeeBaseMathUtility.NormalizePoint(_pt1);
                SeeBaseMathUtility.NormalizePoint(_pt2);
                SeeBaseMathUtility.NormalizePoint(_pt3);
            }

            // Clone gives a full copy including snap points, name and display settings before the
            // new corners are applied.
            PlaneData _planeData = (PlaneData)this.Clone();
            _planeData.ChangeControlPoints(_pt1, _pt2, _pt3);

            return _planeData;
        }

        /// <summary>
        /// Deep copy by serialization round trip: Write into a memory stream, rewind, then read
        /// back with version 51, which is above every version threshold checked in ReadCustom (the
        /// highest is 47), so every written field is restored. If CustomData.Read returns another
        /// type, the as cast yields null.
        /// </summary>
        public override object Clone()
        {
            PlaneData planeData = null;

            using (MemoryStream ms = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(ms))
                {
                    Write(writer);
                    writer.Flush();

                    ms.Seek(0, SeekOrigin.Begin);

                    using (BinaryReader reader = new BinaryReader(ms))
                    {
                        planeData = CustomData.Read(reader, 51) as PlaneData;
                        reader.Close();
                    }

                    writer.Close();
                }

                ms.Close();
            }

            return planeData;
        }

        /// <summary>
        /// Order here must match ReadCustom exactly: base data, the three points, a plane-present
        /// flag followed by the plane, snap-point count and items, machining, then description.
        /// </summary>
        public override void Write(BinaryWriter writer)
        {
            if (writer == null)
                return;

            base.Write(writer);

            // p1 ~ p3
            SeeEntityWriter.WritePoint3D(writer, P1);
            SeeEntityWriter.WritePoint3D(writer, P2);
            SeeEntityWriter.WritePoint3D(writer, P3);

            // The flag lets ReadCustom leave seePlane null when none was saved.
            bool isExistSeePlane = false;

            if (seePlane != null)
                isExistSeePlane = true;

            writer.Write(isExistSeePlane);

            if (isExistSeePlane)
                seePlane.Write(writer);

            writer.Write(snapPoints.Count);
            for (int i = 0; i < snapPoints.Count; i++)
            {
                snapPoints[i].Write(writer);
            }

            writer.Write(machining);

            writer.Write(description);
        }

        /// <summary>
        /// Reads fields in Write's order, gating each later field on dataVersion so older records
        /// still load; fields absent from old records keep their initial values, e.g. machining
        /// stays true at version 34 or below and description stays empty at 47 or below.
        /// </summary>
        protected override void ReadCustom(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return;

            base.ReadCustom(reader, dataVersion);

            // p1 ~ p3
            p1 = SeeEntityWriter.ReadPoint3D(reader, dataVersion);
            p2 = SeeEntityWriter.ReadPoint3D(reader, dataVersion);
            p3 = SeeEntityWriter.ReadPoint3D(reader, dataVersion);

            bool isExistSeePlane = reader.ReadBoolean();
            seePlane = null;

            if (isExistSeePlane)
                seePlane = SeePlane.Read(reader, dataVersion);

            // Snap-point format depends on version: below 27 none are stored, at exactly 27 they
            // are bare points wrapped here with an empty name, and above 27 each is a full
            // SnapPointData record. Null entries are skipped in both formats.
            if (dataVersion == 27)
            {
                Point3D point = null;

                int nCount = reader.ReadInt32();

                for (int i = 0; i < nCount; i++)
                {
                    point = SeeEntityWriter.ReadPoint3D(reader, dataVersion);

                    if (point != null)
                    {
                        snapPoints.Add(new SnapPointData(point, ""));
                    }
                }
            }
            else if (dataVersion > 27)
            {
                snapPoints.Clear();

                SnapPointData d = null;

                int nCount = reader.ReadInt32();
                for (int i = 0; i < nCount; i++)
                {
                    d = CustomData.Read(reader, dataVersion) as SnapPointData;
                    if (d != null)
                    {
                        snapPoints.Add(d);
                    }
                }
            }

            if (dataVersion > 34)
            {
                machining = reader.ReadBoolean();
            }

            if (dataVersion > 47)
            {
                description = reader.ReadString();
            }
        }


        /// <summary>
        /// Rebuilds the plane from the control points and recomputes GridMin and GridMax; GridStep,
        /// name, transparency and color are kept. Clones are passed so the plane is given objects
        /// separate from the stored control points.
        /// </summary>
        private void UpdatePlanePosition()
        {
            Point3D pt1 = (Point3D)(p1.Clone());
            Point3D pt2 = (Point3D)(p2.Clone());
            Point3D pt3 = (Point3D)(p3.Clone());

            seePlane.CreateFromPoints(pt1, pt2, pt3);

            SeeBaseMathUtility.NormalizePoint(seePlane.Origin);
            SeeBaseMathUtility.NormalizeVector(seePlane.AxisX);
            SeeBaseMathUtility.NormalizeVector(seePlane.AxisY);
            SeeBaseMathUtility.NormalizeVector(seePlane.AxisZ);

            Point2D min = null, max = null;

            SeeBaseMathUtility.GetMinMaxPointOnPlane(seePlane, pt1, pt2, pt3, out min, out max);

            seePlane.GridMin = min;
            seePlane.GridMax = max;
        }
    }

    /// <summary>
    /// List of planes with a remembered active entry; selectedIndex is -1 when none is chosen and
    /// is saved with the list.
    /// </summary>
    [Serializable]
    public class PlaneDataList : List<PlaneData>, ICloneable
    {
        private int selectedIndex = -1;
        public PlaneDataList() : base()
        { }

        public void Write(BinaryWriter writer)
        {
            if (writer == null)
                return;

            // Stream layout: selected index, item count, then each PlaneData record; Read expects
            // the same order.
            writer.Write(selectedIndex);

            writer.Write(Count);
            for (int i = 0; i < Count; i++)
            {
                this[i].Write(writer);
            }
        }

        public void Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return;

            // Read replaces the current contents; null records are skipped, which shifts later
            // entries down, and GetActivePlaneData checks the restored index against Count before
            // using it.
            Clear();

            selectedIndex = reader.ReadInt32();

            int nCount = reader.ReadInt32();
            PlaneData pd = null;

            for (int i = 0; i < nCount; i++)
            {
                pd = CustomData.Read(reader, dataVersion) as PlaneData;
                if (pd != null)
                {
                    Add(pd);
                }
            }
        }

        /// <summary>
        /// An out-of-range index, including -1, falls back to the first plane; only an empty list
        /// yields null. Example: selectedIndex 5 with three planes returns this[0].
        /// </summary>
        public PlaneData GetActivePlaneData()
        {
            if (selectedIndex >= 0 && selectedIndex < Count)
            {
                return this[selectedIndex];
            }
            else if (Count > 0)
            {
                // 만약 활성화된 평면이 없다면 기본 평면을 돌려줍니다.
                return this[0];
            }

            return null;
        }

        public void SetActivePlaneData(PlaneData planeData)
        {
            // IndexOf gives -1 for a plane not in the list, which clears the selection.
            selectedIndex = this.IndexOf(planeData);
        }

        public PlaneData FindPlaneData(string _planeName)
        {
            if (String.IsNullOrEmpty(_planeName))
                return null;

            for (int i = 0; i < Count; i++)
            {
                // Case-insensitive exact match; the first plane in list order wins.
                if (this[i].SeePlane.Name.Equals(_planeName, StringComparison.OrdinalIgnoreCase))
                {
                    return this[i];
                }
            }

            return null;
        }

        public PlaneData FindPlaneData(SeePlane _plane)
        {
            if (_plane == null)
                return null;

            for (int i = 0; i < Count; i++)
            {
                // Compares with the == operator of SeePlane and returns the first match, or null.
                if (_plane == this[i].SeePlane)
                {
                    return this[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Case-insensitive prefix match in list order: with "Plane" and a list holding "Plane#2"
        /// then "Plane", it returns "Plane#2".
        /// </summary>
        public PlaneData FindPlaneDataStartsWith(string _planeName)
        {
            if (String.IsNullOrEmpty(_planeName))
                return null;

            for (int i = 0; i < Count; i++)
            {
                string _name = this[i].SeePlane.Name;

                if (_name.StartsWith(_planeName, StringComparison.OrdinalIgnoreCase))
                {
                    return this[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Tries the exact name, then the active plane, then the first plane, else null; a null or
        /// empty name skips straight to the active plane.
        /// </summary>
        public PlaneData GetPlaneDataOrDefault(string _planeName)
        {
            PlaneData _planeData = null;

            if (!String.IsNullOrEmpty(_planeName))
            {
                _planeData = FindPlaneData(_planeName);
            }
            if (_planeData == null)
            {
                _planeData = GetActivePlaneData();
            }

            return _planeData;
        }

        public PlaneData GetPlaneDataOrDefaultStartsWith(string _planeName)
        {
            PlaneData _planeData = null;

            if (!String.IsNullOrEmpty(_planeName))
            {
                _planeData = FindPlaneDataStartsWith(_planeName);
            }
            if (_planeData == null)
            {
                _planeData = GetActivePlaneData();
            }

            return _planeData;
        }

        public void SetActivePlane(SeePlane plane)
        {
            // Reset first, so a null or unknown plane leaves no active plane.
            selectedIndex = -1;
            if (plane != null)
            {
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].SeePlane == plane)
                    {
                        selectedIndex = i;
                        return;
                    }
                }
            }
        }

        public void RemovePlane(SeePlane plane)
        {
            if (plane != null)
            {
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].SeePlane == plane)
                    {
                        RemoveAt(i);
                        // Keeps selectedIndex on the same plane: removing index 1 while 3 is
                        // selected moves it to 2, removing the selected plane clears the
                        // selection, and removing a later one leaves it. Only the first matching
                        // plane is removed.
                        if (i < selectedIndex)
                            selectedIndex--;
                        else if (i == selectedIndex)
                            selectedIndex = -1;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the name unchanged if no plane uses it, ignoring case; otherwise it appends or
        /// bumps a number after the last '#' and counts up until the name is free.
        /// </summary>
        public string GetNextAvailablePlaneName(string _planeName)
        {
            string name = _planeName;

            // Case-insensitive set, so "plane" and "Plane" count as the same name.
            HashSet<string> planeNameSet = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < Count; i++)
            {
                planeNameSet.Add(base[i].SeePlane.Name);
            }

            if (!planeNameSet.Contains(_planeName))
                return name;

            // Without a '#', a taken "Plane" gives "Plane#1", or the next free number.
            string defaultName = _planeName + "#";
            int nindex = 1;

            int sepIdx = _planeName.LastIndexOf('#');

            if (sepIdx != -1)
            {
                defaultName = _planeName.Substring(0, sepIdx);

                string strIndex = _planeName.Substring(sepIdx + 1, _planeName.Length - sepIdx - 1);

                // A fully numeric suffix keeps the base: a taken "Plane#3" gives base "Plane#" and
                // starts at 4.
                if (Int32.TryParse(strIndex, out nindex))
                {
                    defaultName += "#";
                    nindex++;
                }
                else
                {
                    // Trailing digits are collected right to left and i stops at the last
                    // non-digit: "A#b12" keeps base "A#b" and starts at 13.
                    string strNumber = "";
                    int i = 0;

                    for (i = strIndex.Length - 1; i >= 0; i--)
                    {
                        if (Char.IsDigit(strIndex[i]))
                        {
                            strNumber = strIndex[i] + strNumber;
                        }
                        else
                        {
                            break;
                        }
                    }

                    if (!String.IsNullOrEmpty(strNumber) && Int32.TryParse(strNumber, out nindex))
                    {
                        defaultName += "#" + strIndex.Substring(0, i + 1);
                        nindex++;
                    }
                    else
                    {
                        // A suffix without digits, such as "A#xy", gives base "A#xy#" with the
                        // counter still 0 from the failed parse, so the first candidate is
                        // "A#xy#0".
                        defaultName = _planeName + "#";
                    }
                }
            }

            name = defaultName + nindex;

            while (planeNameSet.Contains(name))
            {
                nindex++;
                name = defaultName + nindex;
            }

            return name;
        }

        /// <summary>
        /// Same round trip as PlaneData.Clone, including the selected index; version 51 makes each
        /// item restore every field.
        /// </summary>
        public object Clone()
        {
            PlaneDataList planeDataList = null;

            using (MemoryStream ms = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(ms))
                {
                    this.Write(writer);
                    writer.Flush();

                    ms.Seek(0, SeekOrigin.Begin);

                    using (BinaryReader reader = new BinaryReader(ms))
                    {
                        planeDataList = new PlaneDataList();
                        planeDataList.Read(reader, 51);
                        reader.Close();
                    }

                    writer.Close();
                }

                ms.Close();
            }

            return planeDataList;
        }
    }

    // ------------------------------------------------------------
    // 경로 등에 대한 데이터
    [Serializable]
    public class RoutePathData : CustomData
    {
        /// <summary>
        /// Written after the base data and read back with no version gate, so both sides must
        /// always include it.
        /// </summary>
        private string segregationCode = "";

        public RoutePathData() { }
        public RoutePathData(string _segregationCode)
        {
            segregationCode = _segregationCode;
        }

        public string SegregationCode
        {
            get { return segregationCode; }
            set { segregationCode = value; }
        }

        public override object Clone()
        {
            RoutePathData routePathData = null;

            using (MemoryStream ms = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(ms))
                {
                    Write(writer);
                    writer.Flush();

                    ms.Seek(0, SeekOrigin.Begin);

                    using (BinaryReader reader = new BinaryReader(ms))
                    {
                        routePathData = CustomData.Read(reader, 51) as RoutePathData;
                        reader.Close();
                    }

                    writer.Close();
                }

                ms.Close();
            }

            return routePathData;
        }

        public override void Write(BinaryWriter writer)
        {
            if (writer == null)
                return;

            base.Write(writer);

            writer.Write(segregationCode);
        }

        protected override void ReadCustom(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return;

            base.ReadCustom(reader, dataVersion);

            segregationCode = reader.ReadString();
        }
    }

    [Serializable]
    public class UserData : IUserData
    {
        /// <summary>
        /// Empty IUserData hooks that write and read nothing; a derived class overriding one should
        /// override the other with the same field order.
        /// </summary>
        public UserData() { }

        public virtual void WriteData(BinaryWriter writer) { }

        public virtual void ReadData(BinaryReader reader, int dataVersion) { }
    }

    // 2D 및 3D UI Command 에 대한 데이터 끝
    // -------------------------------------------
    [Serializable]
    public class WireData : CustomData
    {
        /// <summary>
        /// Each constructed instance gets a new GUID, but Clone writes and reads Id back, so a copy
        /// made by Clone carries the same id as its source.
        /// </summary>
        private string id = "";
        private long sourceId;
        private long targetId;
        private string netId = "";
        private double curveLength = 0.0d;
        private string cableId = ""; // 케이블 친구들을 연결해주는 식별자

        public WireData()
        {
            id = System.Guid.NewGuid().ToString();
        }
        public WireData(long _sourceId, long _targetId)
        {
            id = System.Guid.NewGuid().ToString();
            sourceId = _sourceId;
            targetId = _targetId;
        }
        public WireData(long _sourceId, long _targetId, string _netId)
            : this(_sourceId, _targetId)
        {
            netId = _netId;
        }

        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        public long SourceId
        {
            get { return sourceId; }
            set { sourceId = value; }
        }

        public long TargetId
        {
            get { return targetId; }
            set { targetId = value; }
        }

        public string NetId
        {
            get { return netId; }
            set { netId = value; }
        }

        public double CurveLength
        {
            get { return curveLength; }
            set { curveLength = value; }
        }

        public string CableId
        {
            get { return cableId; }
            set { cableId = value; }
        }

        /// <summary>
        /// A null or empty netId or cableId counts as absent.
        /// </summary>
        public bool IsInNet { get { return !String.IsNullOrEmpty(netId); } }
        public bool IsCableCore { get { return !String.IsNullOrEmpty(cableId); } }

        /// <summary>
        /// Swaps only the endpoint ids; net, cable, length and Id stay as they are.
        /// </summary>
        public void SwapSourceWithTarget()
        {
            long backupId = sourceId;
            sourceId = targetId;
            targetId = backupId;
        }

        // 복사 붙여넣기
        public override object Clone()
        {
            WireData wireData = null;

            using (MemoryStream ms = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(ms))
                {
                    Write(writer);
                    writer.Flush();

                    ms.Seek(0, SeekOrigin.Begin);

                    using (BinaryReader reader = new BinaryReader(ms))
                    {
                        wireData = CustomData.Read(reader, 51) as WireData;
                        reader.Close();
                    }

                    writer.Close();
                }

                ms.Close();
            }

            return wireData;
        }

        // 저장
        public override void Write(BinaryWriter writer)
        {
            if (writer == null)
                return;

            base.Write(writer);

            // Fields appear in the order ReadCustom reads them, with later additions at the end to
            // match its version gates.
            writer.Write(sourceId);
            writer.Write(targetId);
            writer.Write(netId);
            writer.Write(this.Id);
            writer.Write(curveLength);
            writer.Write(cableId);
        }

        // 읽기
        protected override void ReadCustom(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return;

            base.ReadCustom(reader, dataVersion);

            sourceId = reader.ReadInt64();
            targetId = reader.ReadInt64();
            // netId is read from version 3, Id from 6, curve length from 17 and cableId from 30;
            // fields not read keep the values the instance already held.
            if (dataVersion > 2)
            {
                netId = reader.ReadString();
            }
            if (dataVersion > 5)
            {
                this.Id = reader.ReadString();
            }
            if (dataVersion > 16)
            {
                this.CurveLength = reader.ReadDouble();
            }
            if (dataVersion > 29)
            {
                this.CableId = reader.ReadString();
            }
        }
    }
}
