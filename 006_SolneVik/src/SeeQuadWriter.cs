/*
 * Saves a Quad as its vertex list, its visible-edge flag and its common entity data, and reads
 * these back in the same order.
 */
using System;
using System.IO;
using System.Linq;
using devDept.Geometry;
using devDept.Eyeshot;
using devDept.Eyeshot.Entities;

namespace SolneVik
{
    public class SeeQuadWriter
    {
        
        public SeeQuadWriter()
        {
        }

        #region "IO Methods"
        public static void Write(Quad quad, System.IO.BinaryWriter writer)
        {
            if (writer == null || quad == null) return;
            SeeEntityWriter.WriteVertices(writer, quad.Vertices);
            writer.Write(quad.VisibleEdgeFlag);
            SeeEntityWriter.WriteCommonData(writer, quad);

        }

        /// <summary>
        /// Vertices that were not stored fall back to the origin: if the array holds two points, v3
        /// and v4 stay at (0,0,0), and a null array gives a quad with all four corners at the
        /// origin.
        /// </summary>
        public static Quad Read(System.IO.BinaryReader reader, int dataVersion)
        {
            if (reader == null) return null;

            Point3D v1 = new Point3D(0, 0, 0);
            Point3D v2 = new Point3D(0, 0, 0);
            Point3D v3 = new Point3D(0, 0, 0);
            Point3D v4 = new Point3D(0, 0, 0);

            Point3D[] vertices = SeeEntityWriter.ReadVertices(reader, dataVersion);
            if (vertices != null)
            {
                int vertexCount = vertices.Count();

                if (vertexCount >= 1) v1 = vertices[0];
                if (vertexCount >= 2) v2 = vertices[1];
                if (vertexCount >= 3) v3 = vertices[2];
                if (vertexCount >= 4) v4 = vertices[3];
            }

            Quad quad = new Quad(v1, v2, v3, v4);
            // The edge flag is always written, but streams at version 40 or below lack it, so the
            // default is kept for them.
            if (dataVersion > 40)
            {
                quad.VisibleEdgeFlag = reader.ReadByte();
            }
            SeeEntityWriter.ReadCommonData(reader, dataVersion, quad);

            return quad;

        }       

        #endregion

    }

}
