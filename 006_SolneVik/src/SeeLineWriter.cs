/*
 * Writes a Line as its start and end points followed by the shared entity data, and Read rebuilds
 * it in the same order. Write does nothing when either argument is null, and Read returns null for
 * a null reader.
 */
using System.IO;
using devDept.Eyeshot.Entities;

namespace SolneVik
{
    public class SeeLineWriter
    {
        public SeeLineWriter()
        { }

        public static void Write(Line line, BinaryWriter writer)
        {
            if (writer == null || line == null)
                return;

            SeeEntityWriter.WritePoint3D(writer, line.StartPoint);
            SeeEntityWriter.WritePoint3D(writer, line.EndPoint);

            SeeEntityWriter.WriteCommonData(writer, line);
        }

        public static Line Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;

            devDept.Geometry.Point3D sp = SeeEntityWriter.ReadPoint3D(reader, dataVersion);
            devDept.Geometry.Point3D ep = SeeEntityWriter.ReadPoint3D(reader, dataVersion);

            // The line must exist before ReadCommonData can apply the shared properties to it.
            Line line = new Line(sp, ep);
            SeeEntityWriter.ReadCommonData(reader, dataVersion, line);
            return line;
        }
    }
}
