/*
 * Writes a LinearPath as its vertices, its global width and the shared entity data, and Read
 * rebuilds it in that order. Streams at version 40 or below have no width field, so those paths
 * keep the default width.
 */
using System.IO;
using devDept.Eyeshot.Entities;

namespace SolneVik
{
    public class SeeLinearPathWriter
    {
        public SeeLinearPathWriter()
        { }

        public static void Write(LinearPath path, BinaryWriter writer)
        {
            if (writer == null || path == null)
                return;

            SeeEntityWriter.WriteVertices(writer, path.Vertices);

            writer.Write(path.GlobalWidth);

            SeeEntityWriter.WriteCommonData(writer, path);
        }

        public static LinearPath Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;

            LinearPath linearPath = new LinearPath(SeeEntityWriter.ReadVertices(reader, dataVersion));

            if (dataVersion > 40)
            {
                linearPath.GlobalWidth = reader.ReadDouble();
            }

            SeeEntityWriter.ReadCommonData(reader, dataVersion, linearPath);

            return linearPath;
        }
    }
}
