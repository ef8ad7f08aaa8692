/*
 * Serializes a Solid to a binary stream and rebuilds it from one, using Eyeshot geometry types.
 * Write emits the closed flag, an optional texture-mapping block, each portion's topology arrays
 * (edge data, faces, cycles, vertices) and display settings, then the solid's smoothing angle and
 * common entity data. Read must consume the fields in exactly that order. It branches on
 * dataVersion so that streams from versions below 38, or up to 40, which lack some fields or
 * encode them differently, still load. Encoding of points, vertices, transformations and common
 * data is delegated to SeeEntityWriter.
 */
using devDept.Eyeshot;
using devDept.Eyeshot.Entities;
using devDept.Geometry;
using System;
using System.Collections.Generic;
using System.IO;

namespace SolneVik
{
    /// <summary>
    /// Provides methods to read and write <see cref="Solid"/> objects.
    /// </summary>
    public class SeeSolidWriter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SeeSolidWriter"/> class.
        /// </summary>
        public SeeSolidWriter()
        {
        }

        /// <summary>
        /// Writes this solid object.
        /// </summary>
        /// <param name="solid">The solid object.</param>
        /// <param name="writer">The writer to use.</param>
        public static void Write(Solid solid, BinaryWriter writer)
        {
            // With a null writer or solid nothing is written, not even the flags, so a reader
            // positioned here would take the next bytes as this solid's data.
            if (writer == null || solid == null)
                return;

            // write output data...
            writer.Write(solid.IsClosed);

            bool hasTextureMapping = false;
            if (solid.TextureMapping != null)
                hasTextureMapping = true;

            // Presence flag that tells Read whether the texture-mapping fields follow.
            writer.Write(hasTextureMapping);

            if (hasTextureMapping)
            {
                // The mapping mode is stored as a single byte; Read decodes it through
                // ReadEnumValue with the same dataVersion.
                writer.Write((byte)solid.TextureMapping.MappingMode);
                writer.Write(solid.TextureMapping.ScaleX);
                writer.Write(solid.TextureMapping.ScaleY);
                SeeEntityWriter.WritePoint3D(writer, solid.TextureMapping.Min);
                SeeEntityWriter.WritePoint3D(writer, solid.TextureMapping.Max);

                // A missing transformation is written as Identity, so the mapping block always
                // ends with a transformation for Read to consume when dataVersion is above 40.
                Transformation tm = solid.TextureMapping.Transformation;
                if (tm == null)
                    tm = new Identity();

                SeeEntityWriter.WriteTransformation(writer, tm);
            }

            // ===== write required portion data:
            writer.Write(solid.Portions.Count);

            // Each portion is written as its Id, the three topology arrays and the vertices, then
            // edge style, smoothing angle and LightWeight; ReadEdgeData, ReadFaces and ReadCycles
            // must be called in this same sequence.
            for (int j = 0; j < solid.Portions.Count; ++j)
            {
                Solid.Portion portion = solid.Portions[j];
                writer.Write(portion.Id);
                // --- Edge Datas
                WriteEdgeData(writer, portion.EdgeDatas);
                // --- Faces
                WriteFaces(writer, portion.Faces);
                // --- Cycles
                WriteCycles(writer, portion.Cycles);
                // --- Vertices
                SeeEntityWriter.WriteVertices(writer, portion.Vertices);

                // These three fields are always written, but Read only expects them when
                // dataVersion is above 40.
                writer.Write((byte)portion.EdgeStyle);
                writer.Write(portion.SmoothingAngle);
                writer.Write(portion.LightWeight);
            }

            // Solid-level smoothing angle follows all portions; Read picks it up only for
            // dataVersion above 40.
            writer.Write(solid.SmoothingAngle);

            SeeEntityWriter.WriteCommonData(writer, solid);
        }

        /// <summary>
        /// Reads a previously serialized solid.
        /// </summary>
        /// <param name="reader">The binary reader to use.</param>
        /// <param name="dataVersion">The previous data version.</param>
        public static Solid Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;

            // ===== read output data

            bool _isClosed = false;

            // file version with argument...
            if (dataVersion < 38)
            {
                // Before version 38 the closed state was an Int32 where 0 means closed: a stored 0
                // yields true, and any other value, such as 1, yields false.
                if (reader.ReadInt32() == 0)
                    _isClosed = true;
                else
                    _isClosed = false;
            }
            else
            {
                // From version 38 on it is the Boolean that Write emits.
                _isClosed = reader.ReadBoolean();
            }

            bool hasTextureMapping = reader.ReadBoolean();

            TextureMappingData textureMapping = null;

            if (hasTextureMapping)
            {
                // The mapping mode byte is read through ReadEnumValue, passing the version so the
                // stored enum form is decoded correctly.
                byte _mappingMode = SeeEntityWriter.ReadEnumValue(reader, dataVersion, false);
                double _scaleX = reader.ReadDouble();
                double _scaleY = reader.ReadDouble();
                Point3D _min = SeeEntityWriter.ReadPoint3D(reader, dataVersion);
                Point3D _max = SeeEntityWriter.ReadPoint3D(reader, dataVersion);

                textureMapping = new TextureMappingData((textureMappingType)_mappingMode, _scaleX, _scaleY, _min, _max);

                // Streams at version 40 or below carry no transformation here, so the mapping
                // keeps whatever the TextureMappingData constructor gives it.
                if (dataVersion > 40)
                {
                    textureMapping.Transformation = SeeEntityWriter.ReadTransformation(reader, dataVersion);
                }
            }

            // ===== read required portion data:
            int portionCount = reader.ReadInt32();

            // Overwritten on every iteration; each portion gets the Id read for it.
            int portionID = 0;

            List<Solid.Portion> portions = new List<Solid.Portion>();

            // read portion data...
            for (int loop = 0; loop < portionCount; ++loop)
            {
                portionID = reader.ReadInt32();

                // --- Edge Datas
                Solid.EdgeData[] edgeDatas = ReadEdgeData(reader);
                // --- Faces
                Solid.Face[] faces = ReadFaces(reader);
                // --- Cycles
                Solid.Cycle[] cycles = ReadCycles(reader);
                // --- Vertices
                Point3D[] vertices = SeeEntityWriter.ReadVertices(reader, dataVersion);

                // The portion is built from the arrays in the order they were read; the indices
                // inside edge data, faces and cycles refer to positions in these arrays.
                Solid.Portion portion = new Solid.Portion(edgeDatas, faces, cycles, vertices, portionID);

                // For version 40 or below these fields are absent, so the portion keeps its
                // constructor defaults for edge style, smoothing angle and LightWeight.
                if (dataVersion > 40)
                {
                    portion.EdgeStyle = (Mesh.edgeStyleType)reader.ReadByte();
                    portion.SmoothingAngle = reader.ReadDouble();
                    portion.LightWeight = reader.ReadBoolean();
                }

                portions.Add(portion);
            }

            // ===== read end solid data...

            Solid newSolid = new Solid(_isClosed, textureMapping, portions.ToArray());

            // Must be read before the common data because Write places the solid smoothing angle
            // ahead of it.
            if (dataVersion > 40)
            {
                newSolid.SmoothingAngle = reader.ReadDouble();
            }

            // Common entity data is always last in the record, matching WriteCommonData at the end
            // of Write.
            SeeEntityWriter.ReadCommonData(reader, dataVersion, newSolid);

            return newSolid;
        }


        /// <summary>
        /// Writes edge data.
        /// </summary>
        /// <param name="writer">The binary writer.</param>
        /// <param name="edgeData">The edge datas.</param>
        private static void WriteEdgeData(BinaryWriter writer, Solid.EdgeData[] edgeData)
        {
            // A null writer writes not even the count, so the stream would lack the length prefix
            // ReadEdgeData expects.
            if (writer == null)
                return;

            // The count prefix lets ReadEdgeData know how many records follow; each record is
            // seven integers and the angle.
            writer.Write(edgeData.Length);

            foreach (Solid.EdgeData data in edgeData)
            {
                writer.Write(data.Type);
                writer.Write(data.BeginVertex);
                writer.Write(data.EndVertex);
                writer.Write(data.PreviousEdge);
                writer.Write(data.NextEdge);
                writer.Write(data.PreviousFace);
                writer.Write(data.NextFace);
                writer.Write(data.Angle);
            }
        }

        /// <summary>
        /// Reads edge data.
        /// </summary>
        /// <param name="reader">The binary reader.</param>
        private static Solid.EdgeData[] ReadEdgeData(BinaryReader reader)
        {
            // A count of 0 reads no records and yields an empty array rather than null.
            int n = reader.ReadInt32();

            List<Solid.EdgeData> edgeDatas = new List<Solid.EdgeData>();

            for (int loop = 0; loop < n; ++loop)
            {
                Solid.EdgeData data = default(Solid.EdgeData);

                // Fields are read in the exact order WriteEdgeData writes them; Angle is read as a
                // Single.
                data.Type = reader.ReadInt32();
                data.BeginVertex = reader.ReadInt32();
                data.EndVertex = reader.ReadInt32();
                data.PreviousEdge = reader.ReadInt32();
                data.NextEdge = reader.ReadInt32();
                data.PreviousFace = reader.ReadInt32();
                data.NextFace = reader.ReadInt32();
                data.Angle = reader.ReadSingle();

                edgeDatas.Add(data);
            }

            return edgeDatas.ToArray();
        }

        /// <summary>
        /// Writes the faces.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="faces">The faces.</param>
        private static void WriteFaces(BinaryWriter writer, Solid.Face[] faces)
        {
            // Count prefix, then one FaceLabel and FirstContour pair for each face.
            writer.Write(faces.Length);

            foreach (Solid.Face face in faces)
            {
                writer.Write(face.FaceLabel);
                writer.Write(face.FirstContour);
            }
        }

        /// <summary>
        /// Reads the faces.
        /// </summary>
        /// <param name="reader">The binary reader.</param>
        private static Solid.Face[] ReadFaces(BinaryReader reader)
        {
            // Reads the count and then that many FaceLabel and FirstContour pairs, in the order
            // WriteFaces wrote them.
            int count = reader.ReadInt32();

            List<Solid.Face> faces = new List<Solid.Face>();

            for (int loop = 0; loop < count; ++loop)
            {
                Solid.Face face = default(Solid.Face);

                face.FaceLabel = reader.ReadInt32();
                face.FirstContour = reader.ReadInt32();
                faces.Add(face);
            }

            return faces.ToArray();
        }

        /// <summary>
        /// Writes the cycles to a binary writer.
        /// </summary>
        /// <param name="writer">The writer to use.</param>
        /// <param name="cycles">The cycles.</param>
        private static void WriteCycles(BinaryWriter writer, Solid.Cycle[] cycles)
        {
            // Count prefix, then one FirstEdge and NextContour pair for each cycle.
            writer.Write(cycles.Length);

            foreach (Solid.Cycle c in cycles)
            {
                writer.Write(c.FirstEdge);
                writer.Write(c.NextContour);
            }
        }

        /// <summary>
        /// Reads the cycles from a binary reader.
        /// </summary>
        /// <param name="reader">The reader to use.</param>
        private static Solid.Cycle[] ReadCycles(BinaryReader reader)
        {
            // Reads the count and then that many FirstEdge and NextContour pairs; a count of 0
            // gives an empty array.
            int n = reader.ReadInt32();

            List<Solid.Cycle> cycles = new List<Solid.Cycle>();

            for (int loop = 0; loop < n; ++loop)
            {
                Solid.Cycle cycle = default(Solid.Cycle);

                cycle.FirstEdge = reader.ReadInt32();
                cycle.NextContour = reader.ReadInt32();
                cycles.Add(cycle);
            }

            return cycles.ToArray();
        }
    }
}
