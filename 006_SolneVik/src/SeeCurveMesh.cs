/*
 * A mesh that carries a control curve and a radius, and is built by sweeping a circle of that
 * radius along the curve. UpdateCurve drives a rebuild: it can regenerate the curve, sweeps a
 * circle through CreateCurveMesh and, on success, takes over the resulting geometry with
 * CopyGraphicPropertiesFrom. Transform, regen, compile and dispose calls are forwarded to the
 * curve so it stays aligned with the mesh and is released with it. The binary form adds a presence
 * flag, the curve and the radius after the plain mesh data. Read also accepts an older layout for
 * versions below 22.
 */
using System;
using System.Collections.Generic;
using System.IO;
using devDept.Eyeshot;
using devDept.Eyeshot.Entities;
using devDept.Geometry;
using SolneVik;
using static devDept.Eyeshot.Entities.Mesh;

namespace SolneVik
{
    public class SeeCurveMesh : Mesh
    {
        private Curve controlCurve;
        /// <summary>
        /// Defaults to 1.0. It keeps this value after reading data older than version 22, which
        /// stores no radius.
        /// </summary>
        private double curveRadius = 1.0;

        public SeeCurveMesh()
        {
        }

        public SeeCurveMesh(Mesh another)
            : base(another)
        {
        }

        public SeeCurveMesh(natureType meshNature)
            : base(meshNature)
        {
        }

        public SeeCurveMesh(IList<Point3D> vertices, IList<IndexTriangle> triangles)
            : base(vertices, triangles)
        {
        }

        public SeeCurveMesh(natureType meshNature, edgeStyleType edgeStyle)
            : base(meshNature, edgeStyle)
        {
        }

        public SeeCurveMesh(int numVertices, int numTriangles, natureType meshNature)
            : base(numVertices, numTriangles, meshNature)
        {
        }

        #region Properties
        public double CurveRadius
        {
            get { return curveRadius; }
            set { curveRadius = value; }
        }

        public Curve ControlCurve
        {
            get { return controlCurve; }
            set { controlCurve = value; }
        }

        /// <summary>
        /// Recomputed from the curve on each call. It is 0 when no curve is set.
        /// </summary>
        public double CurveLength
        {
            get
            {
                if (controlCurve != null)
                {
                    return controlCurve.Length();
                }
                return 0.0f;
            }
        }
        #endregion

        #region Static Methods
        /// <summary>
        /// Writes only the layout for version 22 and later: mesh data, a curve flag, the curve when
        /// present, then the radius. Read must mirror this order.
        /// </summary>
        public static void Write(SeeCurveMesh mesh, BinaryWriter writer)
        {
            if (writer == null)
            {
                return;
            }
            if (mesh == null)
            {
                return;
            }

            SeeMeshWriter.Write(mesh, writer);

            bool writeCurve = false;
            if (mesh.ControlCurve != null)
            {
                writeCurve = true;
            }
            writer.Write(writeCurve);
            if (writeCurve)
            {
                SeeCurveWriter.Write(mesh.ControlCurve, writer);
            }
            writer.Write(mesh.CurveRadius);
        }

        public static SeeCurveMesh Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
            {
                return null;
            }

            // If the plain mesh cannot be read, an empty curve mesh is still created so the curve
            // fields that follow can be read into it.
            Mesh basicMesh = SeeMeshWriter.Read(reader, dataVersion);
            SeeCurveMesh curveMesh = null;
            if (basicMesh != null)
            {
                curveMesh = new SeeCurveMesh(basicMesh);
            }
            else
            {
                curveMesh = new SeeCurveMesh();
            }

            // Older layout: an integer that is passed as the first Curve constructor argument,
            // then a vertex count, then that many points.
            if (dataVersion < 22)
            {
                Int32 controlCurveEntityIndex = reader.ReadInt32();
                Point3D curvePoint = null;
                int controlCurveVertexCount = reader.ReadInt32();
                if (controlCurveVertexCount > 0)
                {
                    Point3D[] vertices = new Point3D[controlCurveVertexCount];
                    for (int i = 0; i < controlCurveVertexCount; ++i)
                    {
                        curvePoint = SeeEntityWriter.ReadPoint3D(reader, dataVersion);
                        // A null point leaves its slot null in the array handed to Curve.
                        if (curvePoint != null)
                        {
                            vertices[i] = curvePoint;
                        }
                    }
                    curveMesh.ControlCurve = new Curve(controlCurveEntityIndex, vertices);
                    // Regenerates the mesh and the curve together through the override below. With
                    // a vertex count of 0 or less, no curve is built and nothing is regenerated.
                    curveMesh.Regen(0.075);
                }
            }
            else
            {
                bool readCurve = reader.ReadBoolean();
                if (readCurve)
                {
                    curveMesh.ControlCurve = SeeCurveWriter.Read(reader, dataVersion);
                }
                curveMesh.CurveRadius = reader.ReadDouble();
            }

            return curveMesh;
        }

        /// <summary>
        /// Sweeps the circle along a straight-segment path through the given vertices, using
        /// rotation-minimizing frames. Any exception during the sweep yields null, which
        /// UpdateCurve treats as failure.
        /// </summary>
        public static Mesh CreateCurveMesh(Circle _circle, Point3D[] _vertices)
        {
            Mesh newMesh = null;
            try
            {
                newMesh = _circle.SweepAsMesh(new devDept.Eyeshot.Entities.LinearPath(_vertices), 0.075, sweepMethodType.RotationMinimizingFrames, natureType.MulticolorSmooth);
            }
            catch (Exception)
            {
                newMesh = null;
            }

            return newMesh;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Takes vertices, triangles and texture coordinates from the other mesh, then records the
        /// curve and the radius. Both this mesh and the curve are set to compile-only regeneration.
        /// </summary>
        public void CopyGraphicPropertiesFrom(Mesh _mesh, Curve _curve, double _curveRadius)
        {
            Vertices = _mesh.Vertices;
            Triangles = _mesh.Triangles;
            TextureCoords = _mesh.TextureCoords;
            CurveRadius = _curveRadius;
            ControlCurve = _curve;

            RegenMode = devDept.Eyeshot.Entities.regenType.CompileOnly;
            if (ControlCurve != null)
            {
                ControlCurve.RegenMode = devDept.Eyeshot.Entities.regenType.CompileOnly;
            }
        }

        /// <summary>
        /// Returns true only when the sweep succeeds. On failure the mesh, curve and radius stay as
        /// they were. A radius of 0 or less keeps the current one: with curveRadius 1.0,
        /// UpdateCurve(c) sweeps a circle of radius 1.0.
        /// </summary>
        public bool UpdateCurve(Curve _newCurve, double _newRadius = 0, bool _regenCurve = true)
        {
            bool modified = false;

            double radius = curveRadius;
            if (_newRadius > 0)
            {
                radius = _newRadius;
            }

            // Regenerating first refreshes the curve's vertices, which the sweep follows. Pass
            // false only when they are already current.
            if (_regenCurve)
            {
                _newCurve.Regen(0.075);
            }

            // The profile circle lies in a plane through the curve's start point with the start
            // tangent as its normal, so it is perpendicular to the curve there.
            Mesh newMesh = CreateCurveMesh(new Circle(new Plane(_newCurve.StartPoint, _newCurve.StartTangent), radius), _newCurve.Vertices);
            if (newMesh != null)
            {
                CopyGraphicPropertiesFrom(newMesh, _newCurve, radius);
                modified = true;
            }

            return modified;
        }

        /// <summary>
        /// Deep copy made by writing to memory and reading back. 52 selects the layout for version
        /// 22 and later, which is what Write produces.
        /// </summary>
        public override object Clone()
        {
            SeeCurveMesh mesh = null;
            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
                {
                    Write(this, binaryWriter);
                    binaryWriter.Flush();
                    memoryStream.Seek(0, SeekOrigin.Begin);
                    using (BinaryReader binaryReader = new BinaryReader(memoryStream))
                    {
                        mesh = SeeCurveMesh.Read(binaryReader, 52);
                        binaryReader.Close();
                    }
                    binaryWriter.Close();
                }
                memoryStream.Close();
            }
            return mesh;
        }

        /// <summary>
        /// Re-entry flag shared by the transform overrides. If a base call re-enters one of these
        /// overrides, the inner call moves the curve and clears the flag, so the outer call skips
        /// the curve and it moves only once.
        /// </summary>
        bool changeCurve = false;
        public override void TransformBy(devDept.Geometry.Transformation transform)
        {
            changeCurve = true;
            base.TransformBy(transform);
            if (controlCurve != null && changeCurve)
            {
                controlCurve.TransformBy(transform);
            }
            changeCurve = false;
        }

        /// <summary>
        /// Regen and Compile are forwarded so the curve's display data stays in step with the mesh.
        /// </summary>
        public override void Regen(RegenParams data)
        {
            base.Regen(data);
            if (controlCurve != null)
            {
                controlCurve.Regen(data);
            }
        }

        public override void Regen(double deviation)
        {
            base.Regen(deviation);
            if (controlCurve != null)
            {
                controlCurve.Regen(deviation);
            }
        }

        public override void Compile(CompileParams data)
        {
            base.Compile(data);
            if (controlCurve != null)
            {
                controlCurve.Compile(data);
            }
        }

        public override void Rotate(double angleInRadians, devDept.Geometry.Vector3D axis, devDept.Geometry.Point3D center)
        {
            changeCurve = true;
            base.Rotate(angleInRadians, axis, center);
            if (controlCurve != null && changeCurve)
            {
                controlCurve.Rotate(angleInRadians, axis, center);
            }
            changeCurve = false;
        }

        public override void Scale(devDept.Geometry.Point3D fixedPoint, double sx, double sy, double sz)
        {
            changeCurve = true;
            base.Scale(fixedPoint, sx, sy, sz);
            if (controlCurve != null && changeCurve)
            {
                controlCurve.Scale(fixedPoint, sx, sy, sz);
            }
            changeCurve = false;
        }

        public override void Translate(double dx, double dy, double dz)
        {
            changeCurve = true;
            base.Translate(dx, dy, dz);
            if (controlCurve != null && changeCurve)
            {
                controlCurve.Translate(dx, dy, dz);
            }
            changeCurve = false;
        }

        /// <summary>
        /// The mesh disposes its curve as well, so a curve assigned through ControlCurve should not
        /// be used elsewhere once this mesh is disposed.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            if (controlCurve != null)
            {
                controlCurve.Dispose();
            }
        }
        #endregion
    }
}
