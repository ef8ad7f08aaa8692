/*
 * Serializes PlanarSurface entities as the plane, then the degree, knot vector, control point and
 * trimming data through the inherited SeeSurfaceWriter helpers, then the common entity data. Read
 * consumes the parts in that order.
 */
using devDept.Geometry;
using devDept.Eyeshot.Entities;
using System.IO;

namespace SolneVik
{
    public class SeePlanarSurfaceWriter : SeeSurfaceWriter
    {
        public SeePlanarSurfaceWriter() { }

        public static void Write(PlanarSurface surface, BinaryWriter writer)
        {
            if (writer == null || surface == null)
                return;

            SeeEntityWriter.WritePlane(writer, surface.Plane);
            WriteSurfaceData(writer, surface.DegreeU, surface.KnotVectorU,
                surface.DegreeV, surface.KnotVectorV, surface.ControlPoints, surface.Trimming);

            SeeEntityWriter.WriteCommonData(writer, surface);
        }

        public static PlanarSurface Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;
            
            Plane plane = SeeEntityWriter.ReadPlane(reader, dataVersion);

            double[] knotsU = null;
            double[] knotsV = null;
            Point4D[,] points = null;
            int degreeU = 0;
            int degreeV = 0;
            Region trimming = null;
            ReadSurfaceData(reader, dataVersion, out degreeU, out knotsU, out degreeV, out knotsV, out points, out trimming);
            // The constructor needs the plane, which is why Write stores it before the surface
            // data.
            PlanarSurface plane_surf = new PlanarSurface(degreeU, knotsU, degreeV, knotsV, points, plane);
            
            // Trimming is assigned only when present. For data version below 47 the trimmed
            // surface and the values just read are also passed to ConvertOldSurfaceData before the
            // common data is read.
            if(trimming != null)
            {
                plane_surf.Trimming = trimming;
                if (dataVersion < 47)
                    ConvertOldSurfaceData(plane_surf, degreeU, knotsU, degreeV, knotsV, points, trimming);
            }

            SeeEntityWriter.ReadCommonData(reader, dataVersion, plane_surf);
            return plane_surf;
        }
    }
}
