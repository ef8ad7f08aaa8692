using System.IO;
using devDept.Eyeshot.Entities;

namespace SolneVik
{
    /// <summary>
    ///     Provides support for saving <see cref="Entity" /> objects to a persistent media using a specified file format.
    /// </summary>
    class SeeEllipseWriter
    {
        #region Write Methods

        /// <summary>
        ///     Writes a <see cref="Ellipse" /> to a binary stream.
        /// </summary>
        /// <param name="ellipse"> <see cref="Ellipse" /> entity to be serialized.</param>
        /// <param name="writer">Binary writer object.</param>
        public static void Write(Ellipse ellipse, BinaryWriter writer)
        {
            // A null writer or ellipse writes nothing.
            if (writer == null || ellipse == null)
                return;

            // Stream order is center, X radius, Y radius, plane, then common data. Read must
            // follow the same order.
            SeeEntityWriter.WritePoint3D(writer, ellipse.Center);
            writer.Write(ellipse.RadiusX);
            writer.Write(ellipse.RadiusY);
            SeeEntityWriter.WritePlane(writer, ellipse.Plane);
            // entity data
            SeeEntityWriter.WriteCommonData(writer, ellipse);
        }

        #endregion

        #region Read Methods

        /// <summary>
        ///     Reads a binary stream to create a <see cref="Ellipse" />.
        /// </summary>
        /// <param name="reader">Binary reader object.</param>
        /// <returns>A <see cref="Ellipse" />.</returns>
        public static Ellipse Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;

            var center = SeeEntityWriter.ReadPoint3D(reader, dataVersion);
            var radiusX = reader.ReadDouble();
            var radiusY = reader.ReadDouble();
            // ReadPlane runs inside the constructor call after the center and both radii were
            // read, which keeps the stream order.
            var e = new Ellipse(SeeEntityWriter.ReadPlane(reader, dataVersion), center, radiusX, radiusY);
            SeeEntityWriter.ReadCommonData(reader, dataVersion, e);
            return e;
        }

        #endregion
    }
}
