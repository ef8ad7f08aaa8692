/*
 * Serializes an Eyeshot Brep solid to a BinaryWriter and rebuilds it from a BinaryReader. Each
 * private Write helper is paired with a Read helper that must consume the same fields in the same
 * order. Write walks the vertices, edges, faces, inner face sets and rebuild tolerance, then
 * passes the entity's shared data to SeeEntityWriter. Read follows the same sequence and builds a
 * new Brep from the pieces. Faces refer to edges, and edges to vertices, by integer index, so
 * array order must survive the round trip. The writer always emits the full layout, while the
 * reader takes a dataVersion and skips fields that older streams lack, with cut-offs at 19 and 40.
 */
using System;
using devDept.Eyeshot.Entities;
using devDept.Eyeshot.Translators;
using devDept.Geometry;
using System.Linq;
using System.Collections.Generic;
using System.IO;

namespace SolneVik
{
    /// <summary>
    /// 压缩/解压实体数据
    /// </summary>
    public class SeeBrepWriter
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public SeeBrepWriter()
        {

        }

        /// <summary>
        /// 写Brep
        /// </summary>
        /// <param name="solid">实体</param>
        /// <param name="writer">Writer</param>
        public static void Write(Brep solid, BinaryWriter writer)
        {
            // When either argument is null nothing is written, not even a count, so the stream
            // itself carries no marker for a missing solid.
            if (writer == null || solid == null)
                return;

            // The order vertices, edges, faces, inners, tolerance, common data is the stream
            // layout. Read consumes the parts in exactly this order, so any change here must be
            // mirrored there.
            WriteVertices(writer, solid.Vertices);
            WriteEdges(writer, solid.Edges);
            WriteFaces(writer, solid.Faces);
            WriteInners(writer, solid.Inners);
            // Read only picks this double up when dataVersion is above 40; older streams fall back
            // to 0.001.
            writer.Write(solid.RebuildTolerance);

            SeeEntityWriter.WriteCommonData(writer, solid);
        }

        /// <summary>
        /// 读取Brep
        /// </summary>
        /// <param name="reader">Reader</param>
        /// <param name="dataVersion">版本号</param>
        /// <returns>实体</returns>
        public static Brep Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;

            // Edges are read before faces because ReadFaces needs them for the pre-19 outer-loop
            // repair, which turns oriented edges back into curves.
            Point3D[] vertices = ReadVertices(reader, dataVersion);
            Brep.Edge[] edges = ReadEdges(reader, dataVersion);
            Brep.Face[] faces = ReadFaces(reader, edges, dataVersion);
            Brep.Face[][] inners = null;
            // Streams at version 40 or below carry neither inner face sets nor a tolerance.
            // Example: with dataVersion 40 the faces are followed directly by the common data, and
            // the solid gets null inners and 0.001. With 41 the inner sets and a double are read
            // first.
            double ds = 0.001;
            if (dataVersion > 40)
            {
                inners = ReadInners(reader, dataVersion);
                ds = reader.ReadDouble();
            }

            Brep solid = new Brep(vertices, edges, faces, inners, false, ds);

            // The common entity data comes after all geometry, matching the final call in Write.
            SeeEntityWriter.ReadCommonData(reader, dataVersion, solid);

            return solid;
        }

        /// <summary>
        /// 写边
        /// </summary>
        /// <param name="writer">Writer</param>
        /// <param name="edges">边</param>
        private static void WriteEdges(BinaryWriter writer, Brep.Edge[] edges)
        {
            if (writer == null)
                return;

            // Null and empty arrays both produce a count of 0 and nothing else. ReadEdges turns a
            // count of 0 back into null, so an empty array returns as null.
            int length = 0;
            if (edges != null && edges.Length != 0)
                length = edges.Length;
            writer.Write(length);

            if (length == 0)
                return;

            foreach (Brep.Edge edge in edges)
            {
                // Layout per edge: start vertex index, end vertex index, curve (flag plus entity),
                // shell index, parent array. ReadEdges reads the last two only for dataVersion
                // above 40.
                writer.Write(edge.StartPointIndex);
                writer.Write(edge.EndPointIndex);
                WriteEdge(writer, edge.Curve);
                writer.Write(edge.ShellIndex);
                SeeEntityWriter.WriteArray(writer, edge.Parents);
            }

        }

        /// <summary>
        /// 读取边
        /// </summary>
        /// <param name="reader">Reader</param>
        /// <param name="dataVersion">版本号</param>
        /// <returns>边</returns>
        private static Brep.Edge[] ReadEdges(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;

            Brep.Edge[] edges = null;
            int length = reader.ReadInt32();

            // A count of zero or less leaves the result null and reads nothing further.
            if (length > 0)
            {
                // Every edge takes at least one byte, so a count larger than the bytes left cannot
                // be valid. Checking before allocating keeps a corrupt count from creating a huge
                // array.
                CheckCount(reader, length);
                edges = new Brep.Edge[length];

                int startPointIndex = 0;
                int endPointIndex = 0;
                Brep.Edge edge = null;
                for (int n = 0; n < length; n++)
                {
                    startPointIndex = reader.ReadInt32();
                    endPointIndex = reader.ReadInt32();
                    // The curve is read between the two vertex indices and the shell index,
                    // matching where WriteEdge is called in WriteEdges.
                    edge = new Brep.Edge(ReadEdge(reader, dataVersion), startPointIndex, endPointIndex);
                    // Streams at version 40 or below have no shell index or parents. These
                    // properties then keep whatever the Edge constructor gave them.
                    if (dataVersion > 40)
                    {
                        edge.ShellIndex = reader.ReadInt32();
                        edge.Parents = SeeEntityWriter.ReadArrayInt(reader, dataVersion);
                    }

                    edges[n] = edge;
                }

            }

            return edges;
        }

        /// <summary>
        /// 写面
        /// </summary>
        /// <param name="writer">Writer</param>
        /// <param name="faces">面</param>
        private static void WriteFaces(BinaryWriter writer, Brep.Face[] faces)
        {
            if (writer == null)
                return;

            int length = 0;
            if (faces != null && faces.Length != 0)
                length = faces.Length;
            writer.Write(length);

            if (length == 0)
                return;

            foreach (Brep.Face face in faces)
            {
                // Layout per face: sense, surface, loops, tessellation count, each mesh followed
                // by four texture floats, then a colour flag and an optional ARGB int. ReadFaces
                // reads the tessellation from version 19 on, and the texture floats and colour
                // only above 40.
                writer.Write(face.Sense);
                WriteSurface(writer, face.Surface);
                WriteLoops(writer, face.Loops);

                // The outer length variable is reused here for the tessellation count. This is
                // safe because the foreach already holds the face array.
                length = 0;
                if (face.Tessellation != null)
                    length = face.Tessellation.Length;
                writer.Write(length);

                for (int n = 0; n < length; n++)
                {
                    // Each entry is cast to Brep.TessellationMesh to reach its texture scale and
                    // offset, which are stored as four floats right after the mesh data.
                    Brep.TessellationMesh meshTess = (Brep.TessellationMesh)face.Tessellation[n];
                    SeeMeshWriter.WriteTessMesh(meshTess, writer);
                    writer.Write(meshTess.TextureScaleU);
                    writer.Write(meshTess.TextureScaleV);
                    writer.Write(meshTess.TextureOffsetU);
                    writer.Write(meshTess.TextureOffsetV);
                }

                // Color is nullable. A bool flag records whether a 32-bit ARGB value follows, so
                // an uncoloured face costs one byte here.
                bool bHas = false;
                if (face.Color != null)
                    bHas = true;
                writer.Write(bHas);
                if (bHas)
                {
                    writer.Write(face.Color.Value.ToArgb());
                }


            }

        }

        /// <summary>
        /// 读取面
        /// </summary>
        /// <param name="reader">Reader</param>
        /// <param name="edges">边</param>
        /// <param name="dataVersion">版本号</param>
        /// <returns>面</returns>
        private static Brep.Face[] ReadFaces(BinaryReader reader, Brep.Edge[] edges, int dataVersion)
        {
            if (reader == null)
                return null;

            Brep.Face[] faces = null;
            int length = reader.ReadInt32();

            // A count of zero or less returns null, and nothing further is read for faces.
            if (length > 0)
            {
                bool sense = false;
                AnalyticSurf surface = null;
                Brep.Loop[] loops = null;
                Brep.Face face = null;

                CheckCount(reader, length);
                faces = new Brep.Face[length];


                for (int n = 0; n < length; n++)
                {
                    sense = reader.ReadBoolean();
                    surface = ReadSurface(reader, dataVersion);
                    loops = ReadLoops(reader, dataVersion);

                    // The face is created first, and the tessellation and colour read below are
                    // then assigned to it.
                    face = new Brep.Face(surface, loops, sense);

                    // outer loop first version compatibility
                    if (dataVersion < 19 && surface is PlanarSurf && loops.Length > 1)
                    {
                        PlanarSurf planarSurface = (PlanarSurf)surface;
                        List<Polygon2D> poly2Ds = new List<Polygon2D>();
                        foreach (Brep.Loop l in loops)
                        {
                            List<Point2D> points = new List<Point2D>();

                            foreach (Brep.OrientedEdge oe in l.Segments)
                            {
                                // Each oriented edge resolves its curve through the edges array
                                // read earlier. Curve.Drop projects that curve onto the face
                                // plane, and the projected control points become polygon vertices.
                                // Curved edges therefore contribute their control polygons, not
                                // sampled points.
                                ICurve curve2D = oe.GetOrientedCurve(edges);

                                foreach (Point4D point in Curve.Drop(planarSurface.Plane, curve2D).ControlPoints)
                                    points.Add(point.Euclid);
                            }

                            // Reversing the points for a false Sense makes the polygon's winding
                            // follow the loop rather than the stored curve direction.
                            if (!l.Sense)
                                points.Reverse();

                            Polygon2D poly2D = new Polygon2D(points);
                            poly2D.UpdateBoundingRect();
                            poly2Ds.Add(poly2D);
                        }

                        // find the loop that should become the outer loop
                        int index = devDept.Geometry.Utility.GetOuterIndex(poly2Ds);

                        // A result of -1 means no outer loop was identified, and the order is left
                        // as read. Example: with three loops and a result of 2, loops[0] and
                        // loops[2] trade places while loops[1] stays put.
                        if (index != -1)
                        {
                            // swap loops having index 0 and index
                            Brep.Loop swap = loops[0];
                            loops[0] = loops[index];
                            loops[index] = swap;
                        }
                    }

                    // Streams older than 19 have no tessellation count at all, so nothing is read
                    // here for them.
                    if (dataVersion >= 19)
                    {
                        //tessellation
                        int meshLength = reader.ReadInt32();
                        // A count of 0 leaves face.Tessellation unassigned.
                        if (meshLength > 0)
                        {
                            List<devDept.Eyeshot.Entities.Mesh> tessMeshes = new List<devDept.Eyeshot.Entities.Mesh>();
                            float textureScaleU = 0.0f;
                            float textureScaleV = 0.0f;
                            float textureOffsetU = 0.0f;
                            float textureOffsetV = 0.0f;

                            for (int m = 0; m < meshLength; m++)
                            {
                                devDept.Eyeshot.Entities.Mesh tessMesh = SeeMeshWriter.ReadTessMesh(reader, dataVersion);

                                // The four texture floats are read for every mesh above version
                                // 40, even a mesh dropped below, so the reader stays aligned with
                                // the stream.
                                if (dataVersion > 40)
                                {
                                    textureScaleU = reader.ReadSingle();
                                    textureScaleV = reader.ReadSingle();
                                    textureOffsetU = reader.ReadSingle();
                                    textureOffsetV = reader.ReadSingle();
                                }

                                // A mesh whose Vertices is null is dropped, so the resulting array
                                // can be shorter than meshLength. Example: meshLength 3 with a
                                // null second mesh yields two entries.
                                if (tessMesh.Vertices != null)
                                {
                                    Brep.TessellationMesh meshTess = new Brep.TessellationMesh(
                                    tessMesh.Vertices,
                                    tessMesh.Triangles);
                                    if (dataVersion > 40)
                                    {
                                        meshTess.TextureScaleU = textureScaleU;
                                        meshTess.TextureScaleV = textureScaleV;
                                        meshTess.TextureOffsetU = textureOffsetU;
                                        meshTess.TextureOffsetV = textureOffsetV;
                                    }
                                    tessMeshes.Add(meshTess);
                                }
                            }

                            face.Tessellation = tessMeshes.ToArray();
                        }

                    }

                    // The colour flag exists only above version 40. Older faces keep the Face
                    // constructor's default colour.
                    if (dataVersion > 40)
                    {
                        bool hasC = reader.ReadBoolean();
                        if (hasC)
                        {
                            face.Color = System.Drawing.Color.FromArgb(reader.ReadInt32());
                        }
                    }



                    faces[n] = face;
                }

            }

            return faces;
        }

        /// <summary>
        /// 写封闭边界环
        /// </summary>
        /// <param name="writer">Writer</param>
        /// <param name="loops">封闭边界环</param>
        private static void WriteLoops(BinaryWriter writer, Brep.Loop[] loops)
        {
            if (writer == null)
                return;

            // Layout per loop: sense, segment count, then an edge index and a sense for each
            // segment. A loop with null or empty Segments still writes its sense and a count of 0.
            int length = 0;
            if (loops != null && loops.Length != 0)
                length = loops.Length;
            writer.Write(length);

            if (length == 0)
                return;

            foreach (Brep.Loop loop in loops)
            {
                writer.Write(loop.Sense);
                length = 0;
                if (loop.Segments != null && loop.Segments.Length != 0)
                    length = loop.Segments.Length;
                writer.Write(length);
                if (length > 0)
                {
                    foreach (Brep.OrientedEdge oe in loop.Segments)
                    {
                        // CurveIndex points into the Brep's edge array, which is one reason edges
                        // precede faces in the stream.
                        writer.Write(oe.CurveIndex);
                        writer.Write(oe.Sense);
                    }
                }
            }

        }

        /// <summary>
        /// 读取封闭边界环
        /// </summary>
        /// <param name="reader">Reader</param>
        /// <param name="dataVersion">版本</param>
        /// <returns>封闭边界环</returns>
        private static Brep.Loop[] ReadLoops(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;

            Brep.Loop[] loops = null;
            int length = reader.ReadInt32();

            if (length > 0)
            {
                bool sense = false;
                int loopLength = 0;
                int curveIndex = 0;
                bool curveISen = false;

                Brep.OrientedEdge[] segments = null;

                // Loops and segments are each checked against the remaining bytes before their
                // arrays are allocated.
                CheckCount(reader, length);
                loops = new Brep.Loop[length];

                for (int n = 0; n < length; n++)
                {
                    sense = reader.ReadBoolean();

                    loopLength = reader.ReadInt32();
                    // The variable is reset for each loop, so a loop with zero segments gets null
                    // rather than the previous loop's array.
                    segments = null;

                    if (loopLength > 0)
                    {
                        CheckCount(reader, loopLength);
                        segments = new Brep.OrientedEdge[loopLength];

                        for (int m = 0; m < loopLength; m++)
                        {
                            curveIndex = reader.ReadInt32();
                            curveISen = reader.ReadBoolean();
                            segments[m] = new Brep.OrientedEdge(curveIndex, curveISen);
                        }
                    }

                    loops[n] = new Brep.Loop(segments, sense);
                }

            }

            return loops;
        }

        /// <summary>
        /// 写曲面
        /// </summary>
        /// <param name="writer">Writer</param>
        /// <param name="surface">曲面</param>
        private static void WriteSurface(BinaryWriter writer, AnalyticSurf surface)
        {
            if (writer == null)
                return;

            // A leading flag lets a face without a surface round-trip as null, with nothing else
            // written for it.
            bool hasSurface = false;
            if (surface != null)
                hasSurface = true;
            writer.Write(hasSurface);

            if (!hasSurface)
                return;

            // The full CLR type name is the tag, written as a length-prefixed string. ReadSurface
            // switches on the same literals, so renaming a case on one side stops that type from
            // being read. A type not listed here writes its name but no body.
            string sffName = surface.GetType().FullName;
            writer.Write(sffName);
            switch (sffName)
            {
                case "devDept.Geometry.PlanarSurf":
                    WritePlanarSurface(writer, (PlanarSurf)surface);
                    break;
                case "devDept.Geometry.CylindricalSurf":
                    WriteCylindricalSurface(writer, (CylindricalSurf)surface);
                    break;
                case "devDept.Geometry.ConicalSurf":
                    WriteConicalSurface(writer, (ConicalSurf)surface);
                    break;
                case "devDept.Geometry.SphericalSurf":
                    WriteSphericalSurface(writer, (SphericalSurf)surface);
                    break;
                case "devDept.Geometry.TabulatedSurf":
                    WriteTabulatedSurface(writer, (TabulatedSurf)surface);
                    break;
                case "devDept.Geometry.NurbsSurf":
                    WriteNurbsSurface(writer, (NurbsSurf)surface);
                    break;
                case "devDept.Geometry.RevolvedSurf":
                    WriteRevolvedSurface(writer, (RevolvedSurf)surface);
                    break;
                case "devDept.Geometry.ToroidalSurf":
                    WriteToroidalSurface(writer, (ToroidalSurf)surface);
                    break;
            }

            // Index is written for every surface, but ReadSurface reads it back only above version
            // 40.
            writer.Write(surface.Index);

        }

        /// <summary>
        /// 读取曲面
        /// </summary>
        /// <param name="reader">Reader</param>
        /// <param name="dataVersion">版本</param>
        /// <returns>曲面</returns>
        private static AnalyticSurf ReadSurface(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;

            bool hasSurface = reader.ReadBoolean();

            if (!hasSurface)
                return null;

            string sffName = reader.ReadString();

            AnalyticSurf surface = null;

            // An unrecognised tag matches no case and leaves surface null. Since the writer
            // emitted no body for it, the next field is already the index.
            switch (sffName)
            {
                case "devDept.Geometry.PlanarSurf":
                    surface = ReadPlanarSurface(reader, dataVersion);
                    break;
                case "devDept.Geometry.CylindricalSurf":
                    surface = ReadCylindricalSurface(reader, dataVersion);
                    break;
                case "devDept.Geometry.ConicalSurf":
                    surface = ReadConicalSurface(reader, dataVersion);
                    break;
                case "devDept.Geometry.SphericalSurf":
                    surface = ReadSphericalSurface(reader, dataVersion);
                    break;
                case "devDept.Geometry.TabulatedSurf":
                    surface = ReadTabulatedSurface(reader, dataVersion);
                    break;
                case "devDept.Geometry.NurbsSurf":
                    surface = ReadNurbsSurface(reader, dataVersion);
                    break;
                case "devDept.Geometry.RevolvedSurf":
                    surface = ReadRevolvedSurface(reader, dataVersion);
                    break;
                case "devDept.Geometry.ToroidalSurf":
                    surface = ReadToroidalSurface(reader, dataVersion);
                    break;
            }


            // The index is consumed even when surface is null, so the reader stays aligned for the
            // loops that follow.
            if (dataVersion > 40)
            {
                int Index = reader.ReadInt32();

                if (surface != null)
                {
                    surface.Index = Index;
                }
            }

            return surface;
        }

        /// <summary>
        /// 写平面
        /// </summary>
        /// <param name="writer">Writer</param>
        /// <param name="surface">平面</param>
        private static void WritePlanarSurface(BinaryWriter writer, PlanarSurf surface)
        {
            if (writer == null || surface == null)
                return;

            // A planar surface is stored as its plane alone. The readers rebuild every plane-based
            // surface from the plane's Origin, AxisZ and AxisX.
            SeeEntityWriter.WritePlane(writer, surface.Plane);
        }

        /// <summary>
        /// 读取平面
        /// </summary>
        /// <param name="reader">Reader</param>
        /// <param name="dataVersion">版本</param>
        /// <returns>平面</returns>
        private static PlanarSurf ReadPlanarSurface(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;

            PlanarSurf surface = null;
            // A null plane yields a null surface, although the plane's bytes have already been
            // consumed.
            Plane plane = SeeEntityWriter.ReadPlane(reader, dataVersion);
            if (plane != null)
                surface = new PlanarSurf(plane.Origin, plane.AxisZ, plane.AxisX);

            return surface;
        }

        /// <summary>
        /// 写柱面
        /// </summary>
        /// <param name="writer">Writer</param>
        /// <param name="surface">柱面</param>
        private static void WriteCylindricalSurface(BinaryWriter writer, CylindricalSurf surface)
        {
            if (writer == null || surface == null)
                return;

            // The radius comes before the plane, which is the order ReadCylindricalSurface reads
            // them in.
            writer.Write(surface.Radius);
            SeeEntityWriter.WritePlane(writer, surface.Plane);
        }

        /// <summary>
        /// 读取柱面
        /// </summary>
        /// <param name="reader">Reader</param>
        /// <param name="dataVersion">版本</param>
        /// <returns>柱面</returns>
        private static CylindricalSurf ReadCylindricalSurface(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;

            CylindricalSurf surface = null;
            double radius = reader.ReadDouble();
            Plane plane = SeeEntityWriter.ReadPlane(reader, dataVersion);
            if (plane != null)
                surface = new CylindricalSurf(plane.Origin, plane.AxisZ, plane.AxisX, radius);

            return surface;
        }

        /// <summary>
        /// 写椎面
        /// </summary>
        /// <param name="writer">Writer</param>
        /// <param name="surface">椎面</param>
        private static void WriteConicalSurface(BinaryWriter writer, ConicalSurf surface)
        {
            if (writer == null || surface == null)
                return;

            // Radius, half angle, then plane. ReadConicalSurface reads the same order and passes
            // the two doubles to the constructor in that order.
            writer.Write(surface.Radius);
            writer.Write(surface.HalfAngle);
            SeeEntityWriter.WritePlane(writer, surface.Plane);
        }

        /// <summary>
        /// 读取椎面
        /// </summary>
        /// <param name="reader">Reader</param>
        /// <param name="dataVersion">版本</param>
        /// <returns>椎面</returns>
        private static ConicalSurf ReadConicalSurface(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;

            ConicalSurf surface = null;
            double radius = reader.ReadDouble();
            double halfAngle = reader.ReadDouble();
            Plane plane = SeeEntityWriter.ReadPlane(reader, dataVersion);
            if (plane != null)
                surface = new ConicalSurf(plane.Origin, plane.AxisZ, plane.AxisX, radius, halfAngle);

            return surface;
        }

        /// <summary>
        /// 写球面
        /// </summary>
        /// <param name="writer">Writer</param>
        /// <param name="surface">球面</param>
        private static void WriteSphericalSurface(BinaryWriter writer, SphericalSurf surface)
        {
            if (writer == null || surface == null)
                return;

            // The radius comes before the plane, as in the cylindrical case.
            writer.Write(surface.Radius);
            SeeEntityWriter.WritePlane(writer, surface.Plane);
        }

        /// <summary>
        /// 读取球面
        /// </summary>
        /// <param name="reader">Reader</param>
        /// <param name="dataVersion">版本</param>
        /// <returns>球面</returns>
        private static SphericalSurf ReadSphericalSurface(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;

            SphericalSurf surface = null;
            double radius = reader.ReadDouble();
            Plane plane = SeeEntityWriter.ReadPlane(reader, dataVersion);
            if (plane != null)
                surface = new SphericalSurf(plane.Origin, plane.AxisZ, plane.AxisX, radius);

            return surface;
        }

        /// <summary>
        /// 写条带面
        /// </summary>
        /// <param name="writer">Writer</param>
        /// <param name="surface">条带面</param>
        private static void WriteTabulatedSurface(BinaryWriter writer, TabulatedSurf surface)
        {
            if (writer == null || surface == null)
                return;

            // The directrix uses the same flag-plus-entity encoding as edge curves, and is
            // followed by the generatrix vector.
            WriteEdge(writer, surface.Directrix);
            SeeEntityWriter.WriteVector3D(writer, surface.Generatrix);
        }

        /// <summary>
        /// 读取条带面
        /// </summary>
        /// <param name="reader">Reader</param>
        /// <param name="dataVersion">版本</param>
        /// <returns>条带面</returns>
        private static TabulatedSurf ReadTabulatedSurface(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;

            TabulatedSurf surface = null;
            ICurve edgeD = ReadEdge(reader, dataVersion);
            Vector3D vectorG = SeeEntityWriter.ReadVector3D(reader, dataVersion);
            // Unlike the plane-based readers, this always constructs a surface, even when the
            // directrix was read back as null.
            surface = new TabulatedSurf(edgeD, vectorG);

            return surface;
        }

        /// <summary>
        /// 写Nurbs面
        /// </summary>
        /// <param name="writer">Writer</param>
        /// <param name="surface">Nurbs面</param>
        private static void WriteNurbsSurface(BinaryWriter writer, NurbsSurf surface)
        {
            if (writer == null || surface == null)
                return;

            // Layout: both degrees, the U knots with their count, the V knots with their count,
            // two control-point dimensions, then the points with the first index in the outer
            // loop.
            writer.Write(surface.DegreeU);
            writer.Write(surface.DegreeV);
            int length = 0;
            if (surface.KnotVectorU != null)
                length = surface.KnotVectorU.Length;
            writer.Write(length);
            for (int i = 0; i < length; ++i)
                writer.Write(surface.KnotVectorU[i]);

            length = 0;
            if (surface.KnotVectorV != null)
                length = surface.KnotVectorV.Length;
            writer.Write(length);
            for (int i = 0; i < length; ++i)
                writer.Write(surface.KnotVectorV[i]);

            length = 0;
            int length2 = 0;
            if (surface.ControlPoints != null)
            {
                // The dimensions come from GetUpperBound, so a null ControlPoints array writes 0
                // and 0 and no points.
                if (surface.ControlPoints.Rank > 0)
                    length = surface.ControlPoints.GetUpperBound(0) + 1;
                if (surface.ControlPoints.Rank > 1)
                    length2 = surface.ControlPoints.GetUpperBound(1) + 1;
            }

            writer.Write(length);
            writer.Write(length2);

            for (int i = 0; i < length; ++i)
            {
                for (int j = 0; j < length2; ++j)
                {
                    SeeEntityWriter.WritePoint4D(writer, surface.ControlPoints[i, j]);
                }
            }

        }

        /// <summary>
        /// 读取Nurbs面
        /// </summary>
        /// <param name="reader">Reader</param>
        /// <param name="dataVersion">版本</param>
        /// <returns>Nurbs面</returns>
        private static NurbsSurf ReadNurbsSurface(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;

            // One list is reused for both knot vectors and cleared between them. A count of 0
            // leaves that knot vector null.
            List<double> knotsU = new List<double>();
            double[] knotVectorU = null;
            double[] knotVectorV = null;
            Point4D[,] controlPoints = null;


            int degreeU = reader.ReadInt32();
            int degreeV = reader.ReadInt32();


            int length = reader.ReadInt32();
            for (int i = 0; i < length; ++i)
                knotsU.Add(reader.ReadDouble());
            if (knotsU.Count > 0)
                knotVectorU = knotsU.ToArray();

            knotsU.Clear();
            length = reader.ReadInt32();
            for (int i = 0; i < length; ++i)
                knotsU.Add(reader.ReadDouble());
            if (knotsU.Count > 0)
                knotVectorV = knotsU.ToArray();

            length = reader.ReadInt32();
            int length2 = reader.ReadInt32();
            // The product is formed as a long so large dimensions cannot overflow int, and a
            // negative second dimension counts as 0. Example: 3 × 4 control points checks 12
            // against the bytes left.
            if (length > 0)
            {
                CheckCount(reader, (long)length * Math.Max(length2, 0));
                controlPoints = new Point4D[length, length2];
            }

            // When the first dimension is zero or less, controlPoints stays null and these loops
            // do not run, so the NurbsSurf receives null points.
            for (int i = 0; i < length; ++i)
            {
                for (int j = 0; j < length2; ++j)
                {
                    controlPoints[i, j] = SeeEntityWriter.ReadPoint4D(reader, dataVersion);
                }
            }

            return new NurbsSurf(degreeU, knotVectorU, degreeV, knotVectorV, controlPoints);
        }

        /// <summary>
        /// 写旋面
        /// </summary>
        /// <param name="writer">Writer</param>
        /// <param name="surface">旋面</param>
        private static void WriteRevolvedSurface(BinaryWriter writer, RevolvedSurf surface)
        {
            if (writer == null || surface == null)
                return;

            // The generatrix curve comes before the plane, and ReadRevolvedSurface reads them in
            // this order.
            WriteEdge(writer, surface.Generatrix);
            SeeEntityWriter.WritePlane(writer, surface.Plane);
        }

        /// <summary>
        /// 读取旋面
        /// </summary>
        /// <param name="reader">Reader</param>
        /// <param name="dataVersion">版本</param>
        /// <returns>旋面</returns>
        private static RevolvedSurf ReadRevolvedSurface(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;

            RevolvedSurf surface = null;
            ICurve generatrix = ReadEdge(reader, dataVersion);
            Plane plane = SeeEntityWriter.ReadPlane(reader, dataVersion);
            if (plane != null)
                surface = new RevolvedSurf(plane.Origin, plane.AxisZ, plane.AxisX, generatrix);

            return surface;
        }

        /// <summary>
        /// 写环面
        /// </summary>
        /// <param name="writer">Writer</param>
        /// <param name="surface">环面</param>
        private static void WriteToroidalSurface(BinaryWriter writer, ToroidalSurf surface)
        {
            if (writer == null || surface == null)
                return;

            // Major radius, minor radius, then plane. ReadToroidalSurface reads the same order and
            // passes the two radii to the constructor in that order.
            writer.Write(surface.MajorRadius);
            writer.Write(surface.MinorRadius);
            SeeEntityWriter.WritePlane(writer, surface.Plane);
        }

        /// <summary>
        /// 读取环面
        /// </summary>
        /// <param name="reader">Reader</param>
        /// <param name="dataVersion">版本</param>
        /// <returns>环面</returns>
        private static ToroidalSurf ReadToroidalSurface(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;

            ToroidalSurf surface = null;
            double majorRadius = reader.ReadDouble();
            double minorRadius = reader.ReadDouble();
            Plane plane = SeeEntityWriter.ReadPlane(reader, dataVersion);
            if (plane != null)
                surface = new ToroidalSurf(plane.Origin, plane.AxisZ, plane.AxisX, majorRadius, minorRadius);

            return surface;
        }

        /// <summary>
        /// 写边
        /// </summary>
        /// <param name="writer">Writer</param>
        /// <param name="edge">边</param>
        private static void WriteEdge(BinaryWriter writer, ICurve edge)
        {
            if (writer == null)
                return;

            Entity en = null;
            bool hasEn = false;
            // Only a curve that is also an Entity is stored. Any other ICurve, like null, writes a
            // false flag and reads back as null.
            if (edge != null && edge is Entity)
                en = (Entity)edge;
            if (en != null)
                hasEn = true;
            writer.Write(hasEn);

            // The entity body is written by SeeEntityWriter.Write and read back in ReadEdge by
            // SeeEntityWriter.Read.
            if (hasEn)
                SeeEntityWriter.Write(writer, en);
        }

        /// <summary>
        /// 读取边
        /// </summary>
        /// <param name="reader">Reader</param>
        /// <param name="dataVersion">版本</param>
        /// <returns>边</returns>
        private static ICurve ReadEdge(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;

            Entity edge = null;
            bool hasEn = reader.ReadBoolean();
            if (hasEn)
            {
                edge = SeeEntityWriter.Read(reader, dataVersion);
            }

            // A false flag leaves edge null, and the cast passes null through unchanged.
            return (ICurve)edge;
        }

        /// <summary>
        /// 写顶点
        /// </summary>
        /// <param name="writer">Writer</param>
        /// <param name="vertices">顶点</param>
        public static void WriteVertices(BinaryWriter writer, Point3D[] vertices)
        {
            // Unlike the private writers, this public method has no null check on writer.
            int length = 0;
            if (vertices != null)
                length = vertices.Length;
            writer.Write(length);

            Brep.Vertex v = null;
            for (int i = 0; i < length; ++i)
            {
                // Each element is cast to Brep.Vertex to reach Parents. The coordinates are
                // written first, then the parent array that ReadVertices reads only above version
                // 40.
                v = (Brep.Vertex)vertices[i];
                SeeEntityWriter.WritePoint3D(writer, v);
                SeeEntityWriter.WriteArray(writer, v.Parents);
            }

        }

        /// <summary>
        /// 读取顶点
        /// </summary>
        /// <param name="reader">Reader</param>
        /// <param name="dataVersion">版本</param>
        private static Point3D[] ReadVertices(BinaryReader reader, int dataVersion)
        {
            int length = reader.ReadInt32();

            // A count of zero or less returns null, so an empty vertex array does not survive a
            // round trip as empty.
            if (length > 0)
            {

                List<Brep.Vertex> vertices = new List<Brep.Vertex>();
                Point3D p = null;
                Brep.Vertex v = null;


                for (int i = 0; i < length; ++i)
                {
                    p = SeeEntityWriter.ReadPoint3D(reader, dataVersion);
                    // Only the coordinates are taken from the point read, and a fresh Brep.Vertex
                    // is built from them.
                    v = new Brep.Vertex(p.X, p.Y, p.Z);

                    if (dataVersion > 40)
                    {
                        v.Parents = SeeEntityWriter.ReadArrayInt(reader, dataVersion);
                    }

                    vertices.Add(v);
                }

                return vertices.ToArray();
            }
            return null;
        }

        /// <summary>
        /// 写内面
        /// </summary>
        /// <param name="_writer">Writer</param>
        /// <param name="_inners">内面</param>
        private static void WriteInners(BinaryWriter _writer, Brep.Face[][] _inners)
        {
            // An outer count of sets comes first, then each set as a complete WriteFaces block
            // with its own face count. A null set therefore writes a count of 0.
            int length = 0;
            if (_inners != null)
                length = _inners.Length;

            _writer.Write(length);
            for (int i = 0; i < length; ++i)
            {
                WriteFaces(_writer, _inners[i]);
            }
        }

        /// <summary>
        /// 读取内面
        /// </summary>
        /// <param name="_reader">Reader</param>
        /// <param name="_dataVersion">版本</param>
        /// <returns>内面</returns>
        private static Brep.Face[][] ReadInners(BinaryReader _reader, int _dataVersion)
        {
            int length = _reader.ReadInt32();
            Brep.Face[][] _inners = null;
            if (length > 0)
            {
                // The number of sets is bounded by the remaining bytes before the jagged array is
                // allocated.
                CheckCount(_reader, length);
                _inners = new Brep.Face[length][];
                for (int i = 0; i < length; ++i)
                {
                    // Null is passed for the edges. ReadInners runs only above version 40, so the
                    // pre-19 branch in ReadFaces that needs edges is never reached from here.
                    _inners[i] = ReadFaces(_reader, null, _dataVersion);
                }
            }
            return _inners;
        }

        /// <summary>
        /// 检查元素个数不超过剩余数据长度
        /// </summary>
        /// <param name="reader">Reader</param>
        /// <param name="count">元素个数</param>
        private static void CheckCount(BinaryReader reader, long count)
        {
            // The check runs only on seekable streams. It compares an element count with the bytes
            // left, treating one byte as the least an element can take. Example: a count of 1000
            // with 200 bytes remaining throws EndOfStreamException before anything is allocated.
            Stream stream = reader.BaseStream;
            if (stream != null && stream.CanSeek && count > stream.Length - stream.Position)
                throw new EndOfStreamException();
        }



    }
}
