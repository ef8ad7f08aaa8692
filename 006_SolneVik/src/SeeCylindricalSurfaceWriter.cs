using System.IO;
using devDept.Eyeshot.Entities;
using devDept.Geometry;

namespace SolneVik
{
    /// <summary>
    ///     Writes/Reads cylindrical surfaces.
    /// </summary>
    public class SeeCylindricalSurfaceWriter : SeeSurfaceWriter
    {
        #region Write Methods

        /// <summary>
        ///     Writes a cylindrical surface to a binary stream.
        /// </summary>
        /// <param name="surface">Cylindrical surface to be serialized.</param>
        /// <param name="writer">Binary writer object.</param>
        public static void Write(CylindricalSurface surface, BinaryWriter writer)
        {
            // A null writer or surface writes nothing at all, not even the generatrix flag, so no
            // record is added for this entity.
            if (writer == null || surface == null)
                return;

            // Stream order is seam plane, radius, generatrix flag and curve, surface data, then
            // common data. Read consumes the fields in exactly this order.
            SeeEntityWriter.WritePlane(writer, surface.SeamPlane);
            writer.Write(surface.Radius);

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
        ///     Reads a binary stream to create a cylindrical surface.
        /// </summary>
        /// <param name="reader">binary reader object.</param>
        /// <returns>A cylindrical surface.</returns>
        public static CylindricalSurface Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;

            double[] knotsU = null, knotsV = null;
            Point4D[,] controlPoints = null; // order is: [j,i]
            int degreeU = 0, degreeV = 0;
            var generatrix = default(ICurve);
            Region trimmingRegion = null;

            var plane = SeeEntityWriter.ReadPlane(reader, dataVersion);
            // The radius sits between the plane and the generatrix flag. Moving it on either side
            // breaks every later field.
            var radius = reader.ReadDouble();

            // generatrix curve
            if (reader.ReadBoolean())
                generatrix = (ICurve)SeeEntityWriter.Read(reader, dataVersion);

            // read main surface items
            ReadSurfaceData(reader, dataVersion, out degreeU, out knotsU, out degreeV, out knotsV,
                out controlPoints, out trimmingRegion);

            // construct surface
            var surface = new CylindricalSurface(degreeU, knotsU, degreeV, knotsV, controlPoints, generatrix, radius,
                plane);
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
