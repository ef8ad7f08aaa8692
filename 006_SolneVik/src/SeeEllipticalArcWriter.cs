using System.IO;
using devDept.Eyeshot.Entities;

namespace SolneVik
{
    /// <summary>
    ///     Provides support for saving <see cref="Entity" /> objects to a persistent media using a specified file format.
    /// </summary>
    public class SeeEllipticalArcWriter
    {
        #region Write Methods

        /// <summary>
        ///     Writes a <see cref="EllipticalArc" /> to a binary stream.
        /// </summary>
        /// <param name="ellipticalArc"> <see cref="EllipticalArc" /> entity to be serialized.</param>
        /// <param name="writer">Binary writer object.</param>
        public static void Write(EllipticalArc ellipticalArc, BinaryWriter writer)
        {
            // A null writer or elliptical arc writes nothing.
            if (writer == null || ellipticalArc == null)
                return;

            // Ellipse
            SeeEntityWriter.WritePoint3D(writer, ellipticalArc.Center);
            writer.Write(ellipticalArc.RadiusX);
            writer.Write(ellipticalArc.RadiusY);

            // The domain sits between the radii and the plane. Read takes it at the same position.
            SeeEntityWriter.WriteInterval(writer, ellipticalArc.Domain);
            SeeEntityWriter.WritePlane(writer, ellipticalArc.Plane);

            // entity data
            SeeEntityWriter.WriteCommonData(writer, ellipticalArc);
        }

        #endregion

        #region Read Methods

        /// <summary>
        ///     Reads a binary stream to create a <see cref="EllipticalArc" />.
        /// </summary>
        /// <param name="reader">Binary reader object.</param>
        /// <returns>A <see cref="EllipticalArc" />.</returns>
        public static EllipticalArc Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;

            // Ellipse
            var center = SeeEntityWriter.ReadPoint3D(reader, dataVersion);
            var radiusX = reader.ReadDouble();
            var radiusY = reader.ReadDouble();
            var domain = SeeEntityWriter.ReadInterval(reader, dataVersion);

            // The plane is read here, after the domain. The domain's t0 and t1 become the start
            // and end parameters.
            var e = new EllipticalArc(SeeEntityWriter.ReadPlane(reader, dataVersion), center, radiusX, radiusY, domain.t0,
                domain.t1, false);
            SeeEntityWriter.ReadCommonData(reader, dataVersion, e);
            return e;
        }

        #endregion
    }
}
