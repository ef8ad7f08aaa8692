/*
 * Writes an Eyeshot Leader to a binary stream and reads it back. The stream holds the plane, the
 * vertices and the arrowhead settings, then the entity data shared by all entities, from
 * SeeEntityWriter. Read follows the same order: it builds the leader from the plane and vertices,
 * then applies the rest.
 */
using System.IO;

using devDept.Eyeshot.Entities;
using devDept.Geometry;

using SolneVik;

namespace SolneVik
{
    public class SeeLeaderWriter
    {
        public static void Write(Leader _leader, BinaryWriter _writer)
        {
            if (_writer == null)
            {
                return;
            }
            if (_leader == null)
            {
                return;
            }

            SeeEntityWriter.WritePlane(_writer, _leader.Plane);
            SeeEntityWriter.WriteVertices(_writer, _leader.Vertices);
            // The arrowhead type is stored as a single byte, so its enum values must lie in 0 to
            // 255. Read casts the byte back to the enum.
            _writer.Write((byte)_leader.Arrowhead);
            _writer.Write(_leader.ArrowheadSize);
            _writer.Write(_leader.Scale);
            _writer.Write(_leader.ShowArrowHead);

            SeeEntityWriter.WriteCommonData(_writer, _leader);
        }

        public static Leader Read(BinaryReader _reader, int _dataVersion)
        {
            if (_reader == null)
            {
                return null;
            }

            Plane plane = SeeEntityWriter.ReadPlane(_reader, _dataVersion);
            Point3D[] vertices = SeeEntityWriter.ReadVertices(_reader, _dataVersion);

            Leader leader = new Leader(plane, vertices);
            leader.Arrowhead = (arrowheadType)_reader.ReadByte();
            leader.ArrowheadSize = _reader.ReadDouble();
            leader.Scale = _reader.ReadDouble();
            leader.ShowArrowHead = _reader.ReadBoolean();

            // Common entity data is stored last, so it is applied after all the leader fields.
            SeeEntityWriter.ReadCommonData(_reader, _dataVersion, leader);

            return leader;
        }
    }
}
