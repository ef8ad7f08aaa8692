/*
 * Serializes Eyeshot Mesh entities to a binary stream and rebuilds them. The shared
 * SeeEntityWriter helpers handle vertices, texture coordinates, vectors and the common entity
 * data. Write puts the nature and edge style first, because Read needs the nature both to build
 * the Mesh and to tell ReadTriangles which extra fields follow each triangle's three vertex
 * indices. Triangles and edges are stored as an Int32 count followed by fixed-size records, and a
 * count of zero reads back as null. The tessellation pair stores only vertices and plain index
 * triangles, with no nature, edge style or common data.
 */
using devDept.Geometry;
using devDept.Eyeshot.Entities;
using System.IO;
using System.Collections.Generic;

namespace SolneVik
{
    public class SeeMeshWriter
    {
        public SeeMeshWriter() { }

        /// <summary>
        /// The stream has no tags, so the field order here must match Read step for step; a field
        /// added or moved here needs the same change in Read.
        /// </summary>
        public static void Write(Mesh mesh, BinaryWriter writer)
        {
            if (writer == null || mesh == null)
                return;

            writer.Write((byte)mesh.MeshNature);
            writer.Write((byte)mesh.EdgeStyle);

            SeeEntityWriter.WriteVertices(writer, mesh.Vertices);
            WriteTriangles(writer, mesh.Triangles, mesh.MeshNature);
            SeeEntityWriter.WriteTextureCoords(writer, mesh.TextureCoords);
            SeeEntityWriter.WriteVectors(writer, mesh.Normals);
            WriteEdges(writer, mesh.Edges);
            writer.Write(mesh.SmoothingAngle);
            writer.Write(mesh.LightWeight);
            SeeEntityWriter.WriteCommonData(writer, mesh);
        }

        public static Mesh Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;

            Mesh.natureType mesh_nature = (Mesh.natureType)(SeeEntityWriter.ReadEnumValue(reader, dataVersion, false));
            Mesh.edgeStyleType edge_style = (Mesh.edgeStyleType)(SeeEntityWriter.ReadEnumValue(reader, dataVersion, false));

            Mesh mesh = new Mesh(mesh_nature, edge_style);
            mesh.Vertices = SeeEntityWriter.ReadVertices(reader, dataVersion);
            mesh.Triangles = ReadTriangles(reader, dataVersion, mesh_nature);
            mesh.TextureCoords = SeeEntityWriter.ReadTextureCoords(reader, dataVersion);
            
            // Streams at data version 40 or lower end after the texture coordinates, so normals,
            // edges, smoothing angle and light-weight flag keep the Mesh defaults. Write always
            // emits these four fields, so a stream from Write read as version 40 or lower would
            // misplace the common data.
            if(dataVersion > 40)
            {
                mesh.Normals = SeeEntityWriter.ReadVectors(reader, dataVersion);
                mesh.Edges = ReadEdges(reader, dataVersion);
                mesh.SmoothingAngle = reader.ReadDouble();
                mesh.LightWeight = reader.ReadBoolean();
            }
            
            SeeEntityWriter.ReadCommonData(reader, dataVersion, mesh);
            return mesh;
        }

        /// <summary>
        /// Writes the count, then for each triangle V1, V2, V3 and the extra fields of the given
        /// nature: RGB for ColoredFlat, T1 to T3 for RichFlat, N1 to N3 for the smooth natures, and
        /// both groups for ColoredSmooth and RichSmooth. Every triangle must be the subclass
        /// matching nature, or the cast throws InvalidCastException. Natures not listed get only
        /// the three indices.
        /// </summary>
        public static void WriteTriangles(BinaryWriter writer, IndexTriangle[] triangles, Mesh.natureType nature)
        {
            int count = 0;
            if (triangles != null)
                count = triangles.Length;

            // The count is written even for a null or empty array, so the reader always finds it.
            writer.Write(count);
            if (count == 0)
                return;

            foreach (IndexTriangle trg in triangles)
            {
                writer.Write(trg.V1);
                writer.Write(trg.V2);
                writer.Write(trg.V3);

                switch (nature)
                {
                    case Mesh.natureType.ColoredFlat:
                        ColorTriangle colorTrg = (ColorTriangle)trg;
                        writer.Write(colorTrg.R);
                        writer.Write(colorTrg.G);
                        writer.Write(colorTrg.B);
                        break;

                    case Mesh.natureType.RichFlat:
                        RichTriangle richTrg = (RichTriangle)trg;
                        writer.Write(richTrg.T1);
                        writer.Write(richTrg.T2);
                        writer.Write(richTrg.T3);
                        break;

                    case Mesh.natureType.Smooth:
                    case Mesh.natureType.SmoothPlusFlatLines:
                        SmoothTriangle sTrg = (SmoothTriangle)(trg);
                        writer.Write(sTrg.N1);
                        writer.Write(sTrg.N2);
                        writer.Write(sTrg.N3);
                        break;

                    // Colour comes before the normal indices, and ReadTriangles reads them in that
                    // order even though the ColorSmoothTriangle constructor takes normals first.
                    case Mesh.natureType.ColoredSmooth:
                        ColorSmoothTriangle csTrg = (ColorSmoothTriangle)trg;
                        writer.Write(csTrg.R);
                        writer.Write(csTrg.G);
                        writer.Write(csTrg.B);
                        writer.Write(csTrg.N1);
                        writer.Write(csTrg.N2);
                        writer.Write(csTrg.N3);
                        break;

                    case Mesh.natureType.RichSmooth:
                        RichSmoothTriangle rsTrg = (RichSmoothTriangle)trg;
                        writer.Write(rsTrg.T1);
                        writer.Write(rsTrg.T2);
                        writer.Write(rsTrg.T3);
                        writer.Write(rsTrg.N1);
                        writer.Write(rsTrg.N2);
                        writer.Write(rsTrg.N3);
                        break;
                }
            }
        }

        /// <summary>
        /// Rebuilds one triangle subclass per record, so nature must be the value the data was
        /// written with; it alone decides how many bytes follow the indices. A ColoredFlat record
        /// consumes three Int32 and three bytes, 15 bytes, while a RichSmooth record consumes nine
        /// Int32, 36 bytes.
        /// </summary>
        public static IndexTriangle[] ReadTriangles(BinaryReader reader, int dataVersion, Mesh.natureType nature)
        {
            int count = reader.ReadInt32();
            // Zero yields null rather than an empty array, so a null and an empty triangle set
            // read back the same.
            if (count == 0)
                return null;

            List<IndexTriangle> listTrg = new List<IndexTriangle>();
            IndexTriangle trg = null;
            int v1 = 0;
            int v2 = 0;
            int v3 = 0;
            byte r = 0;
            byte g = 0;
            byte b = 0;
            int t1 = 0;
            int t2 = 0;
            int t3 = 0;
            int n1 = 0;
            int n2 = 0;
            int n3 = 0;

            for (int i = 0; i < count; i++)
            {
                // Reset per record, so for a nature missing from the switch the three indices are
                // consumed but no triangle is kept.
                trg = null;
                v1 = reader.ReadInt32();
                v2 = reader.ReadInt32();
                v3 = reader.ReadInt32();

                switch (nature)
                {
                    // Plain triangles carry no extra data either (WriteTriangles writes none for
                    // them); region triangles are written and read as Plain.
                    case Mesh.natureType.Plain:
                    case Mesh.natureType.NotWelded:
                        trg = new IndexTriangle(v1, v2, v3);
                        break;

                    case Mesh.natureType.ColoredFlat:
                        r = reader.ReadByte();
                        g = reader.ReadByte();
                        b = reader.ReadByte();
                        trg = new ColorTriangle(v1, v2, v3, r, g, b);
                        break;

                    case Mesh.natureType.RichFlat:
                        t1 = reader.ReadInt32();
                        t2 = reader.ReadInt32();
                        t3 = reader.ReadInt32();
                        trg = new RichTriangle(v1, v2, v3, t1, t2, t3);
                        break;

                    case Mesh.natureType.Smooth:
                    case Mesh.natureType.SmoothPlusFlatLines:
                        n1 = reader.ReadInt32();
                        n2 = reader.ReadInt32();
                        n3 = reader.ReadInt32();
                        trg = new SmoothTriangle(v1, v2, v3, n1, n2, n3);
                        break;

                    case Mesh.natureType.ColoredSmooth:
                        r = reader.ReadByte();
                        g = reader.ReadByte();
                        b = reader.ReadByte();
                        n1 = reader.ReadInt32();
                        n2 = reader.ReadInt32();
                        n3 = reader.ReadInt32();                    
                        trg = new ColorSmoothTriangle(v1, v2, v3, n1, n2, n3, r, g, b);
                        break;

                    case Mesh.natureType.RichSmooth:
                        t1 = reader.ReadInt32();
                        t2 = reader.ReadInt32();
                        t3 = reader.ReadInt32();
                        n1 = reader.ReadInt32();
                        n2 = reader.ReadInt32();
                        n3 = reader.ReadInt32();
                        // The constructor takes normals before texture indices, while the stream
                        // stores T1 to T3 first.
                        trg = new RichSmoothTriangle(v1, v2, v3, n1, n2, n3, t1, t2, t3);
                        break;
                }

                if (trg != null)
                    listTrg.Add(trg);
            }

            return listTrg.ToArray();
        }

        /// <summary>
        /// Passing NotWelded means only the three indices per triangle are stored, whatever the
        /// mesh's real nature.
        /// </summary>
        public static void WriteTessMesh(Mesh mesh, BinaryWriter writer)
        {
            if (writer == null || mesh == null)
                return;

            SeeEntityWriter.WriteTessVertices(writer, mesh.Vertices);
            WriteTriangles(writer, mesh.Triangles, Mesh.natureType.NotWelded);
        }

        /// <summary>
        /// The result is always a NotWelded mesh of plain IndexTriangle records, so colour, texture
        /// or normal data of the written mesh is not restored.
        /// </summary>
        public static Mesh ReadTessMesh(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;

            Mesh mesh = new Mesh(Mesh.natureType.NotWelded);
            mesh.Vertices = SeeEntityWriter.ReadTessVertices(reader, dataVersion);
            mesh.Triangles = ReadTriangles(reader, dataVersion, Mesh.natureType.NotWelded);
            return mesh;
        }

        /// <summary>
        /// Stores an Int32 count, then V1 and V2 for each edge; a null array is written as count
        /// zero.
        /// </summary>
        public static void WriteEdges(BinaryWriter _writer, IndexLine[] _edges)
        {
            int count = 0;

            if (_edges != null)
                count = _edges.Length;

            _writer.Write(count);
            if (count > 0)
            {
                foreach (IndexLine il in _edges)
                {
                    _writer.Write(il.V1);
                    _writer.Write(il.V2);
                }
            }
        }

        /// <summary>
        /// Mirrors WriteEdges; a count of zero returns null, so an empty edge array comes back as
        /// null.
        /// </summary>
        public static IndexLine[] ReadEdges(BinaryReader _reader, int _dataVersion)
        {
            int count = _reader.ReadInt32();
            if (count == 0)
                return null;

            List<IndexLine> listIL = new List<IndexLine>();
            
            int il1 = 0;
            int il2 = 0;
            for (int i = 0; i < count; i++)
            {
                il1 = _reader.ReadInt32();
                il2 = _reader.ReadInt32();
                listIL.Add(new IndexLine(il1, il2));
            }

            return listIL.ToArray();
        }
    }
}
