using System.IO;
using devDept.Eyeshot.Entities;

namespace SolneVik
{
    /// <summary>
    ///     Provides support for saving <see cref="Entity" /> objects to a persistent media using a specified file format.
    /// </summary>
    public class SeeCircleWriter
    {
        #region Write Methods

        /// <summary>
        ///     Writes a circle to a binary stream.
        /// </summary>
        /// <param name="circle"> <see cref="Circle" /> entity to be serialized.</param>
        /// <param name="writer">Binary writer object.</param>
        public static void Write(Circle circle, BinaryWriter writer)
        {
            // A null writer or circle writes nothing.
            if (writer == null || circle == null)
                return;

            // Stream order is center, radius, plane, then common data. Read must follow the same
            // order.
            SeeEntityWriter.WritePoint3D(writer, circle.Center);
            writer.Write(circle.Radius);
            SeeEntityWriter.WritePlane(writer, circle.Plane);
            // entity data
            SeeEntityWriter.WriteCommonData(writer, circle);
        }

        #endregion

        #region Read Methods

        /// <summary>
        ///     Reads a binary stream to create a <see cref="Circle" />.
        /// </summary>
        /// <param name="reader">Binary reader object.</param>
        /// <returns>A <see cref="Circle" />.</returns>
        public static Circle Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;

            var center = SeeEntityWriter.ReadPoint3D(reader, dataVersion);
            var radius = reader.ReadDouble();
            // ReadPlane runs inside the constructor call after center and radius were read, which
            // keeps the stream order.
            var c = new Circle(SeeEntityWriter.ReadPlane(reader, dataVersion), center, radius);

            SeeEntityWriter.ReadCommonData(reader, dataVersion, c);
            return c;
        }

        #endregion
    }
}
