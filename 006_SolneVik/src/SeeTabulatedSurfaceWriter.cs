using System.IO;
using devDept.Eyeshot.Entities;
using devDept.Geometry;

namespace SolneVik
{
    /// <summary>
    ///     Writes/Reads tabulated surfaces.
    /// </summary>
    public class SeeTabulatedSurfaceWriter : SeeSurfaceWriter
    {
        #region Write Methods

        /// <summary>
        ///     Writes a tabulated surface to a binary stream.
        /// </summary>
        /// <param name="surface">Tabulated surface to be serialized.</param>
        /// <param name="writer">Binary writer object.</param>
        public static void Write(TabulatedSurface surface, BinaryWriter writer)
        {
            // A null writer or surface writes nothing at all, not even the directrix flag, so no
            // record is added for this entity.
            if (writer == null || surface == null)
                return;

            // Stream order is generatrix vector, directrix flag and curve, surface data, then
            // common data. Read consumes the fields in exactly this order.
            SeeEntityWriter.WriteVector3D(writer, surface.Generatrix);

            // directrix curve
            var hasDirectrix = false;
            // Only a directrix that is also an Entity can go through the entity writer. Any other
            // curve is stored as absent and reads back as null.
            if (surface.Directrix != null && surface.Directrix is Entity)
                hasDirectrix = true;
            // The flag is always written so that Read knows whether a nested entity follows.
            writer.Write(hasDirectrix);
            if (hasDirectrix)
                SeeEntityWriter.Write(writer, (Entity)surface.Directrix);

            // surface data
            WriteSurfaceData(writer, surface.DegreeU, surface.KnotVectorU, surface.DegreeV, surface.KnotVectorV,
                surface.ControlPoints, surface.Trimming);

            // common data
            SeeEntityWriter.WriteCommonData(writer, surface);
        }

        #endregion

        #region Read Methods

        /// <summary>
        ///     Reads a binary stream to create a tabulated surface.
        /// </summary>
        /// <param name="reader">binary reader object.</param>
        /// <returns>A tabulated surface.</returns>
        public static TabulatedSurface Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;

            double[] knotsU = null, knotsV = null;
            Point4D[,] controlPoints = null; // order is: [j,i]
            int degreeU = 0, degreeV = 0;
            var directrix = default(ICurve);
            Vector3D generatrix = null;
            Region trimmingRegion = null;

            // Fields are read in write order. Common data comes last, after the surface is
            // constructed.
            generatrix = SeeEntityWriter.ReadVector3D(reader, dataVersion);

            // directrix curve
            if (reader.ReadBoolean())
                directrix = (ICurve)SeeEntityWriter.Read(reader, dataVersion);

            // read main surface items
            ReadSurfaceData(reader, dataVersion, out degreeU, out knotsU, out degreeV, out knotsV,
                out controlPoints, out trimmingRegion);

            // construct the surface
            var surface = new TabulatedSurface(degreeU, knotsU, degreeV, knotsV, controlPoints, generatrix, directrix);
            // Trimming is assigned only when the stream held one. Files older than version 47 also
            // need their surface data converted once the trimming is attached.
            if (trimmingRegion != null)
            {
                surface.Trimming = trimmingRegion;
                // convert old surface data:
                if (dataVersion < 47) ConvertOldSurfaceData(surface, degreeU, knotsU, degreeV, knotsV, controlPoints,
                    trimmingRegion);
            }

            // common data
            SeeEntityWriter.ReadCommonData(reader, dataVersion, surface);

            return surface;
        }

        #endregion
    }
}
