using System.IO;
using devDept.Eyeshot.Entities;

namespace SolneVik
{
    /// <summary>
    ///     Writes/Reads arcs.
    /// </summary>
    public class SeeArcWriter
    {
        #region Write Methods

        /// <summary>
        ///     Writes an arc to a binary stream.
        /// </summary>
        /// <param name="arc">Arc to be serialized.</param>
        /// <param name="writer">Binary writer object.</param>
        public static void Write(Arc arc, BinaryWriter writer)
        {
            // A null writer or arc writes nothing.
            if (writer == null || arc == null)
                return;

            // Stream order is center, radius, domain, plane, then common data. Read must follow
            // the same order.
            SeeEntityWriter.WritePoint3D(writer, arc.Center);
            writer.Write(arc.Radius);
            SeeEntityWriter.WriteInterval(writer, arc.Domain);
            SeeEntityWriter.WritePlane(writer, arc.Plane);

            // common data
            SeeEntityWriter.WriteCommonData(writer, arc);
        }

        #endregion

        #region Read Methods

        /// <summary>
        ///     Reads a binary stream to create an arc.
        /// </summary>
        /// <param name="reader">Binary reader object.</param>
        /// <returns>An arc.</returns>
        public static Arc Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;

            var center = SeeEntityWriter.ReadPoint3D(reader, dataVersion);
            var radius = reader.ReadDouble();
            var domain = SeeEntityWriter.ReadInterval(reader, dataVersion);
            var plane = SeeEntityWriter.ReadPlane(reader, dataVersion);

            // The plane is read last but passed first. The stored domain supplies the start and
            // end parameters.
            var arc = new Arc(plane, center, radius, domain.t0, domain.t1);
            SeeEntityWriter.ReadCommonData(reader, dataVersion, arc);
            return arc;
        }

        #endregion
    }
}
