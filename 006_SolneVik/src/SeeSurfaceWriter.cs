using devDept.Eyeshot.Entities;
using devDept.Geometry;
using System.Collections.Generic;
using System.IO;

namespace SolneVik
{
    /// <summary>
    /// Provides methods to read and write <see cref="Surface"/> objects.
    /// </summary>
    public class SeeSurfaceWriter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SeeSurfaceWriter"/> class.
        /// </summary>
        public SeeSurfaceWriter()
        {
        }

        /// <summary>
        /// Writes this surface object.
        /// </summary>
        /// <param name="surface">The surface.</param>
        /// <param name="writer">The writer to use.</param>
        public static void Write(Surface surface, BinaryWriter writer)
        {
            if (writer == null || surface == null)
                return;

            // Surface geometry and the trim region come first, then common data, mirroring Read.
            WriteSurfaceData(writer, surface.DegreeU, surface.KnotVectorU, surface.DegreeV, surface.KnotVectorV, surface.ControlPoints, surface.Trimming);
            SeeEntityWriter.WriteCommonData(writer, surface);
        }

        /// <summary>
        /// Reads a previously serialized surface.
        /// </summary>
        /// <param name="reader">The binary reader to use.</param>
        /// <param name="dataVersion">The previous data version.</param>
        public static Surface Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;

            double[] uKnotVector = null;
            double[] vKnotVector = null;
            Point4D[,] ctrlPoints = null;
            int uDegree = 0;
            int vDegree = 0;
            Region trimRegion = null;

            // The out parameters receive null for any knot vector or control grid whose stored
            // count was zero.
            ReadSurfaceData(reader, dataVersion, out uDegree, out uKnotVector, out vDegree, out vKnotVector, out ctrlPoints, out trimRegion);

            Surface newSurface = new Surface(uDegree, uKnotVector, vDegree, vKnotVector, ctrlPoints);

            // Trimming is only assigned when the stream held a trim region, so an untrimmed
            // surface keeps the constructor's value.
            if (trimRegion != null)
                newSurface.Trimming = trimRegion;

            // Common data sits after the surface geometry and trim block, so it must be read last.
            SeeEntityWriter.ReadCommonData(reader, dataVersion, newSurface);

            return newSurface;
        }

        /// <summary>
        /// Writes the surface data.
        /// </summary>
        /// <param name="writer">The writer to use.</param>
        /// <param name="uDegree">The u degree.</param>
        /// <param name="uKnotVector">The u knot vector.</param>
        /// <param name="vDegree">The v degree.</param>
        /// <param name="vKnotVector">The v knot vector.</param>
        /// <param name="ctrlPoints">The ctrl points.</param>
        /// <param name="trimRegion">The trim region.</param>
        protected static void WriteSurfaceData(BinaryWriter writer, int uDegree, double[] uKnotVector, int vDegree, double[] vKnotVector, Point4D[,] ctrlPoints, Region trimRegion)
        {
            // Both degrees precede both knot vectors. ReadSurfaceData reads them in this order.
            writer.Write(uDegree);
            writer.Write(vDegree);

            int n;
            int vctrls = 0;

            // A null knot vector is written as count 0. Reading turns count 0 back into null, so
            // an empty array also comes back as null.
            n = 0;
            if (uKnotVector != null)
                n = uKnotVector.Length;

            writer.Write(n);

            for (int loop = 0; loop < n; ++loop)
                writer.Write(uKnotVector[loop]);

            n = 0;
            if (vKnotVector != null)
                n = vKnotVector.Length;

            writer.Write(n);

            for (int loop = 0; loop < n; ++loop)
                writer.Write(vKnotVector[loop]);


            // The grid is written as the first-dimension count, the second-dimension count, then
            // points with the first index outer. For example, a 4 × 3 grid writes 12 points after
            // the two counts.
            n = 0;
            vctrls = 0;
            if (ctrlPoints != null)
            {
                // The Rank checks leave a count at 0 when that dimension is missing.
                if (ctrlPoints.Rank > 0)
                    n = ctrlPoints.GetUpperBound(0) + 1;

                if (ctrlPoints.Rank > 1)
                    vctrls = ctrlPoints.GetUpperBound(1) + 1;
            }

            writer.Write(n);
            writer.Write(vctrls);

            for (int loop_u = 0; loop_u < n; ++loop_u)
                for (int loop_v = 0; loop_v < vctrls; ++loop_v)
                    SeeEntityWriter.WritePoint4D(writer, ctrlPoints[loop_u, loop_v]);

            bool hasTrimmData = false;

            if (trimRegion != null)
                hasTrimmData = true;

            // The trim flag is always written. Readers of version 5 and below do not expect it.
            writer.Write(hasTrimmData);

            if (hasTrimmData)
            {
                SeeRegionWriter.Write(trimRegion, writer);
            }
        }

        /// <summary>
        /// Reads the surface data.
        /// </summary>
        /// <param name="reader">The reader to use.</param>
        /// <param name="dataVersion">The data version.</param>
        /// <param name="uDegree">The u degree.</param>
        /// <param name="uKnotVector">The u knot vector.</param>
        /// <param name="vDegree">The v degree.</param>
        /// <param name="vKnotVector">The v knot vector.</param>
        /// <param name="ctrlPoints">The ctrl points.</param>
        /// <param name="trimRegion">The trim region.</param>
        protected static void ReadSurfaceData(BinaryReader reader, int dataVersion, out int uDegree, out double[] uKnotVector, out int vDegree, out double[] vKnotVector, out Point4D[,] ctrlPoints, out Region trimRegion)
        {
            List<double> list = new List<double>();

            uKnotVector = null;
            vKnotVector = null;
            ctrlPoints = null;
            trimRegion = null;

            uDegree = reader.ReadInt32();
            vDegree = reader.ReadInt32();

            int n = reader.ReadInt32();

            // read u knots...
            for (int loop = 0; loop < n; ++loop)
                list.Add(reader.ReadDouble());

            // A zero count leaves the vector null rather than an empty array.
            if (list.Count > 0)
                uKnotVector = list.ToArray();

            list.Clear();

            n = reader.ReadInt32();

            // read v knots...
            for (int loop = 0; loop < n; ++loop)
                list.Add(reader.ReadDouble());

            if (list.Count > 0)
                vKnotVector = list.ToArray();

            // read control points
            n = reader.ReadInt32();
            // This holds the second-dimension count of the control grid, despite its name.
            int newCtrlPointsCountU = 0;

            newCtrlPointsCountU = reader.ReadInt32();

            // When the first count is zero the grid stays null and the loops below read nothing.
            if (n > 0)
            {
                ctrlPoints = new Point4D[n, newCtrlPointsCountU];
            }

            for (int loop_u = 0; loop_u < n; ++loop_u)
                for (int loop_v = 0; loop_v < newCtrlPointsCountU; ++loop_v)
                    ctrlPoints[loop_u, loop_v] = SeeEntityWriter.ReadPoint4D(reader, dataVersion);

            // Files of version 5 and below have no trim flag, so trimRegion stays null.
            if (dataVersion > 5)
            {
                bool hasTrimmData = reader.ReadBoolean();

                if (hasTrimmData)
                {
                    trimRegion = SeeRegionWriter.Read(reader, dataVersion);
                }
            }
        }

        /// <summary>
        /// Converts the surface based on old surface data.
        /// </summary>
        /// <param name="_surfaceToConvert">The surface to convert.</param>
        /// <param name="_uDegree">The u degree.</param>
        /// <param name="_uKnotVector">The u knot vector.</param>
        /// <param name="_vDegree">The v degree.</param>
        /// <param name="_vKnotVector">The v knot vector.</param>
        /// <param name="_ctrlPoints">The ctrl points.</param>
        /// <param name="_trimRegion">The trim region.</param>
        protected static void ConvertOldSurfaceData(devDept.Eyeshot.Entities.Surface _surfaceToConvert, int _uDegree, double[] _uKnotVector, int _vDegree, double[] _vKnotVector, Point4D[,] _ctrlPoints, Region _trimRegion)
        {
            // A temporary surface is built from the stored data and its trimming, and then passed
            // together with the target surface to Surface.AdjustTrimLoopsGenericAndRevolved.
            Surface.AdjustTrimLoopsGenericAndRevolved(new Surface(_uDegree, _uKnotVector, _vDegree, _vKnotVector, _ctrlPoints) { Trimming = _trimRegion }, _surfaceToConvert);
        }
    }
}
