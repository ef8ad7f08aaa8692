using System;
using System.IO;

using devDept.Eyeshot.Entities;

namespace SolneVik
{
    public class SeeTrimCurveWriter
    {
        public SeeTrimCurveWriter()
        {
        }
        /// <summary>
        /// Write
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="writer"></param>
        public static void Write(TrimCurve curve, BinaryWriter writer)
        {
            // A null curve writes nothing at all, so the stream holds no record of it.
            if (writer == null || curve == null)
                return;

            writer.Write(curve.Degree);
            SeeEntityWriter.WriteArray(writer, curve.KnotVector);
            SeeEntityWriter.WriteControlPoints(writer, curve.ControlPoints);

            // Write a boolean indicating whether to save the Edge or not
            bool saveEdge = false;
            // The edge is stored only when it is an Entity. Otherwise the flag is false and Read
            // builds the curve with a null edge.
            if (curve.Edge != null && curve.Edge is Entity)
                saveEdge = true;
            writer.Write(saveEdge);

            // Save the Edge only if needed
            if (saveEdge)
                SeeEntityWriter.Write(writer, curve.Edge as Entity);

            // Write the index
            writer.Write(curve.Index);

            // Common data is written last, after the index, which is the order Read expects.
            SeeEntityWriter.WriteCommonData(writer, curve);
        }

        /// <summary>
        /// Read
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="dataVersion"></param>
        /// <returns></returns>
        public static TrimCurve Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;

            int degree = reader.ReadInt32();
            double[] knots = SeeEntityWriter.ReadArrayDouble(reader, dataVersion);
            devDept.Geometry.Point4D[] controlPoints = SeeEntityWriter.ReadControlPoints(reader, dataVersion);

            ICurve edge = null;
            if (reader.ReadBoolean())
                edge = (ICurve)SeeEntityWriter.Read(reader, dataVersion);

            // Read the index if it has been added into the file
            int index = 0;
            // The index was added to the file format at version 19. Older files go straight to the
            // common data, and the index keeps the constructor's default.
            if (dataVersion >= 19)
                index = reader.ReadInt32();

            TrimCurve tc = new TrimCurve(degree, knots, controlPoints, edge);

            if (dataVersion >= 19)
               tc.Index = index;
            
            SeeEntityWriter.ReadCommonData(reader, dataVersion, tc);

            return tc;
        }

    } // end of SeeTrimCurveWriter class
}  //end of namespace
