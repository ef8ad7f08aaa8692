using System.IO;
using devDept.Eyeshot.Entities;
using devDept.Geometry;

namespace SolneVik
{
    /// <summary>
    ///     Provides support for saving <see cref="Entity" /> objects to a persistent media using a specified file format.
    /// </summary>
    public class SeeCurveWriter
    {
        #region Write Methods

        /// <summary>
        ///     Writes a <see cref="Curve" /> to a binary stream.
        /// </summary>
        /// <param name="curve"> <see cref="Curve" /> entity to be serialized.</param>
        /// <param name="writer">Binary writer object.</param>
        public static void Write(Curve curve, BinaryWriter writer)
        {
            // A null writer or curve writes nothing.
            if (writer == null || curve == null)
                return;

            // Stream order is degree, knot vector, control points, then common data. Read expects
            // this order.
            writer.Write(curve.Degree);
            SeeEntityWriter.WriteArray(writer, curve.KnotVector);
            SeeEntityWriter.WriteControlPoints(writer, curve.ControlPoints);

            // entity data
            SeeEntityWriter.WriteCommonData(writer, curve);
        }

        #endregion

        #region Read Methods

        /// <summary>
        ///     Reads a binary stream to create a <see cref="Curve" />.
        /// </summary>
        /// <param name="reader">Binary reader object.</param>
        /// <returns>A <see cref="Curve" />.</returns>
        public static Curve Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;

            var degree = reader.ReadInt32();
            var knots = SeeEntityWriter.ReadArrayDouble(reader, dataVersion);
            var controlPoints = SeeEntityWriter.ReadControlPoints(reader, dataVersion);
            Curve curve = null;
            // Without a stored knot vector, the curve is rebuilt from the degree and control
            // points alone. The points are cast to Point3D[] for that constructor.
            if (knots != null)
                curve = new Curve(degree, knots, controlPoints, true);
            else
                curve = new Curve(degree, (Point3D[])controlPoints);

            SeeEntityWriter.ReadCommonData(reader, dataVersion, curve);

            return curve;
        }

        #endregion
    }
}
