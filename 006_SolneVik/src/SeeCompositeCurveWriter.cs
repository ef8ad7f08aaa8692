using System.IO;
using System.Collections.Generic;

using devDept.Eyeshot.Entities;
using devDept.Geometry;

namespace SolneVik
{
    public class SeeCompositeCurveWriter
    {
        public SeeCompositeCurveWriter()
        {
        }
        /// <summary>
        /// Write A Curve class to the given stream
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="writer"></param>
        public static void Write(CompositeCurve curve, BinaryWriter writer)
        {
            if (writer == null || curve == null)
                return;

            // Copy the curves to a list of entities
            List<Entity> curveList = null;
            int curveCount = 0;
            // Curves that are not Entity are skipped. The count written is the number actually
            // saved, so a reader stays in step. A null or empty list writes 0.
            if (curve.CurveList != null && curve.CurveList.Count > 0)
            {
                curveList = new List<Entity>();
                for (int i = 0; i < curve.CurveList.Count; i++)
                    if (curve.CurveList[i] is Entity)
                        curveList.Add(curve.CurveList[i] as Entity);
                curveCount = curveList.Count;
            }

            // Write the number of curves
            writer.Write(curveCount);

            // Write the curves
            for (int i = 0; i < curveCount; i++)
                SeeEntityWriter.Write(writer, curveList[i]);

            // Common data follows the last curve, and Read reads it only after all count entries.
            SeeEntityWriter.WriteCommonData(writer, curve);

        }

        /// <summary>
        /// Read from the stream
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="dataVersion"></param>
        /// <returns></returns>
        public static CompositeCurve Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;

            // Read the number of curves
            int count = reader.ReadInt32();

            // Read each ICurve
            List<ICurve> curveList = new List<ICurve>();

            Entity entity = null;
            for (int i = 0; i < count; i++)
            {
                // Null entities are dropped, so the composite can end up with fewer curves than
                // the stored count.
                entity = SeeEntityWriter.Read(reader, dataVersion);
                if (entity != null)
                    curveList.Add((ICurve)entity);
            }

            CompositeCurve compositeCurve = new CompositeCurve(curveList, false); 
            SeeEntityWriter.ReadCommonData(reader, dataVersion, compositeCurve);

            return compositeCurve;
        }

    } // end of SeeCompositeCurveWriter class
}  //end of namespace
