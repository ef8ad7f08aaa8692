/*
 * Serializes Triangle entities for symbol data. Write stores the vertex array, normal and
 * visible-edge flag, then the shared entity data. Read rebuilds a triangle from either the legacy
 * three-point layout or the newer one, depending on the data version.
 */
using System.IO;

using devDept.Eyeshot.Entities;
using devDept.Geometry;

using devDept.Eyeshot;
using See3DBaseModel;


namespace SolneVik
{
    public class SeeTriangleWriter
    {
        public SeeTriangleWriter()
        {
        }

        public static void Write(Triangle triangle, BinaryWriter writer)
        {
            if (writer == null || triangle == null)
            {
                return;
            }

            // Vertices are generated with Regen at tolerance 0.1 when missing, so a triangle that
            // was never regenerated still writes its points.
            if (triangle.Vertices == null || triangle.Vertices.Length == 0)
            {
                triangle.Regen(0.1);
            }

            SeeEntityWriter.WriteVertices(writer, triangle.Vertices);
            SeeEntityWriter.WriteVector3D(writer, triangle.Normal);
            writer.Write(triangle.VisibleEdgeFlag);

            SeeEntityWriter.WriteCommonData(writer, triangle);

        }

        public static Triangle Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
            {
                return null;
            }

            Point3D ver1;
            Point3D ver2;
            Point3D ver3;
            Triangle triangle = null;

            // Version 40 and below held just three points; the normal and edge flag keep whatever
            // the Triangle constructor gives.
            if (dataVersion <= 40)
            {
                ver1 = SeeEntityWriter.ReadPoint3D(reader, dataVersion);
                ver2 = SeeEntityWriter.ReadPoint3D(reader, dataVersion);
                ver3 = SeeEntityWriter.ReadPoint3D(reader, dataVersion);

                triangle = new Triangle(ver1, ver2, ver3);
            }
            else
            {
                ver1 = null;
                ver2 = null;
                ver3 = null;

                // With fewer than three stored vertices the missing corners stay null; any
                // vertices beyond the third are ignored.
                Point3D[] ver = SeeEntityWriter.ReadVertices(reader, dataVersion);
                if (ver != null)
                {
                    int pCount = ver.Length;
                    if (pCount >= 1)
                    {
                        ver1 = ver[0];
                    }
                    if (pCount >= 2)
                    {
                        ver2 = ver[1];
                    }
                    if (pCount >= 3)
                    {
                        ver3 = ver[2];
                    }
                }

                triangle = new Triangle(ver1, ver2, ver3);

                // The stored normal is assigned after construction and overrides the constructor's
                // value.
                Vector3D normal = SeeEntityWriter.ReadVector3D(reader, dataVersion);
                triangle.Normal = normal;
                triangle.VisibleEdgeFlag = reader.ReadByte();
            }

            SeeEntityWriter.ReadCommonData(reader, dataVersion, triangle);

            return triangle;
        }
    }
}
