/*
 * Writes a Point entity as its 3D position followed by the common entity data, and Read consumes
 * the same two parts in that order to rebuild it.
 */
using devDept.Geometry;
using devDept.Eyeshot.Entities;
using System.IO;

namespace SolneVik
{
    public class SeePointWriter
    {
        public SeePointWriter() { }

        public static void Write(Point point, BinaryWriter writer)
        {
            if (writer == null || point == null)
                return;

            SeeEntityWriter.WritePoint3D(writer, point.Position);
            SeeEntityWriter.WriteCommonData(writer, point);
        }

        public static Point Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;

            // The position is read first because the Point constructor needs it.
            Point point = new Point(SeeEntityWriter.ReadPoint3D(reader, dataVersion));
            SeeEntityWriter.ReadCommonData(reader, dataVersion, point);
            return point;
        }
    }
}
