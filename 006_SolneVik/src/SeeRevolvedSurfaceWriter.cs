using System.IO;
using devDept.Eyeshot.Entities;
using devDept.Geometry;

namespace SolneVik
{
    /// <summary>
    ///     Writes/Reads revolved surfaces.
    /// </summary>
    public class SeeRevolvedSurfaceWriter : SeeSurfaceWriter
    {
        #region Write Methods

        /// <summary>
        ///     Writes a revolved surface to a binary stream.
        /// </summary>
        /// <param name="surface">Revolved surface to be serialized.</param>
        /// <param name="writer">Binary writer object.</param>
        public static void Write(RevolvedSurface surface, BinaryWriter writer)
        {
            // A null writer or surface writes nothing at all, not even the generatrix flag, so no
            // record is added for this entity.
            if (writer == null || surface == null)
                return;

            // Stream order is seam plane, generatrix flag and curve, surface data, then common
            // data. Read consumes the fields in exactly this order.
            SeeEntityWriter.WritePlane(writer, surface.SeamPlane);

            // generatrix curve
            var hasGeneratrix = false;
            // Only a generatrix that is also an Entity can go through the entity writer. Any other
            // curve is stored as absent and reads back as null.
            if (surface.Generatrix != null && surface.Generatrix is Entity)
                hasGeneratrix = true;
            // The flag is always written so that Read knows whether a nested entity follows.
            writer.Write(hasGeneratrix);
            if (hasGeneratrix)
                SeeEntityWriter.Write(writer, (Entity)surface.Generatrix);

            // surface data
            WriteSurfaceData(writer, surface.DegreeU, surface.KnotVectorU, surface.DegreeV, surface.KnotVectorV,
                surface.ControlPoints, surface.Trimming);

            // common data
            SeeEntityWriter.WriteCommonData(writer, surface);
        }

        #endregion

        #region Read Methods

        /// <summary>
        ///     Reads a binary stream to create a revolved surface.
        /// </summary>
        /// <param name="reader">binary reader object.</param>
        /// <returns>A revolved surface.</returns>
        public static RevolvedSurface Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;

            double[] knotsU = null, knotsV = null;
            Point4D[,] controlPoints = null; // order is: [j,i]
            int degreeU = 0, degreeV = 0;
            var generatrix = default(ICurve);
            Region trimmingRegion = null;

            // Fields are read in write order. Common data comes last, after the surface is
            // constructed.
            var plane = SeeEntityWriter.ReadPlane(reader, dataVersion);

            // generatrix curve
            if (reader.ReadBoolean())
                generatrix = (ICurve)SeeEntityWriter.Read(reader, dataVersion);

            // read main surface items
            ReadSurfaceData(reader, dataVersion, out degreeU, out knotsU, out degreeV, out knotsV,
                out controlPoints, out trimmingRegion);

            // construct surface
            var surface = new RevolvedSurface(degreeU, knotsU, degreeV, knotsV, controlPoints, generatrix, plane);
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
