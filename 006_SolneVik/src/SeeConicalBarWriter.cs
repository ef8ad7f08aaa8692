/*
 * Writes an Eyeshot ConicalBar to a binary stream and rebuilds it from one. The endpoints, both
 * radii and the slice count come first, then the entity data shared by all entities, handled by
 * SeeEntityWriter. Read must consume the fields in exactly the order Write emits them.
 */
using System.IO;

using devDept.Eyeshot.Entities;

using SolneVik;

namespace SolneVik
{
    public class SeeConicalBarWriter
    {
        public static void Write(ConicalBar _bar, BinaryWriter _writer)
        {
            if (_writer == null)
            {
                return;
            }
            if (_bar == null)
            {
                return;
            }

            SeeEntityWriter.WritePoint3D(_writer, _bar.StartPoint);
            SeeEntityWriter.WritePoint3D(_writer, _bar.EndPoint);
            _writer.Write(_bar.Radius);
            _writer.Write(_bar.TopRadius);
            _writer.Write(_bar.Slices);

            SeeEntityWriter.WriteCommonData(_writer, _bar);
        }

        public static ConicalBar Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
            {
                return null;
            }

            devDept.Geometry.Point3D startPoint = SeeEntityWriter.ReadPoint3D(reader, dataVersion);
            devDept.Geometry.Point3D endPoint = SeeEntityWriter.ReadPoint3D(reader, dataVersion);
            // The first radius in the stream is the bar's Radius. It goes to the constructor as
            // the bottom radius, with TopRadius second.
            double bottomRadius = reader.ReadDouble();
            double topRadius = reader.ReadDouble();
            int slices = reader.ReadInt32();

            ConicalBar conicalBar = new ConicalBar(startPoint, endPoint, bottomRadius, topRadius, slices);

            // Common entity data is stored last, so it is applied only after the bar is
            // constructed.
            SeeEntityWriter.ReadCommonData(reader, dataVersion, conicalBar);

            return conicalBar;
        }
    }
}
