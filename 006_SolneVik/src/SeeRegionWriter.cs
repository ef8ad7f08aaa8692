/*
 * Saves a Region as its plane, its contour curves, its mesh vertices, triangles and edges and its
 * common entity data, and reads them back in the same order. Contours go through the general
 * entity writer, so a contour is stored only if it is an Entity.
 */
using System.Collections.Generic;
using System.IO;
using devDept.Geometry;
using devDept.Eyeshot;
using devDept.Eyeshot.Entities;

namespace SolneVik
{
    public class SeeRegionWriter
    {
        
        public SeeRegionWriter()
        {
        }

        #region "IO Methods"
        public static void Write(Region region, System.IO.BinaryWriter writer)
        {
            if (writer == null || region == null) return;

            SeeEntityWriter.WritePlane(writer, region.Plane);

            // The count written is the number of contours that are non-null entities, not
            // ContourList.Count, so the reader reads exactly as many entities as were written.
            List<Entity> data = null;
            int dataCount = 0;

            if (region.ContourList != null && region.ContourList.Count > 0)
            {
                data = new List<Entity>();
                for (int i = 0; i < region.ContourList.Count; i++)
                {
                    ICurve item = region.ContourList[i];
                    if(item != null && item is Entity)
                    {
                        data.Add(item as Entity);
                    }
                }
                dataCount = data.Count;
            }

            writer.Write(dataCount);
            for (int i = 0; i < dataCount; i++)
            {
                SeeEntityWriter.Write(writer, data[i]);
            }

            SeeEntityWriter.WriteVertices(writer, region.Vertices);
            SeeMeshWriter.WriteTriangles(writer, region.Triangles, Mesh.natureType.Plain);
            SeeMeshWriter.WriteEdges(writer, region.Edges);
            
            SeeEntityWriter.WriteCommonData(writer, region);

        }

        public static Region Read(System.IO.BinaryReader reader, int dataVersion)
        {
            if (reader == null) return null;

            Region region = new Region();
            ReadRegion(region, reader, dataVersion);

            return region;
        }

        /// <summary>
        /// Fills an existing region instead of creating one, which lets Read reuse it. Entities
        /// that are not curves are still consumed from the stream but left out of the contour list.
        /// </summary>
        public static void ReadRegion(Region region, System.IO.BinaryReader reader, int dataVersion)
        {
            if (region == null || reader == null) return;
           
            Plane plane = SeeEntityWriter.ReadPlane(reader, dataVersion);

            int regionDataCount = reader.ReadInt32();
            List<ICurve> regionData = new List<ICurve>();
            Entity entity = null;

            for (int i = 0; i < regionDataCount; i++)
            {
                entity = SeeEntityWriter.Read(reader, dataVersion);
                if(entity != null && entity is ICurve)
                {
                    regionData.Add(entity as ICurve);
                }
            }

            region.Plane = plane;
            region.ContourList = regionData;

            // Mesh data is read only for versions above 40; for older streams reading goes
            // straight to the common data.
            if (dataVersion > 40)
            {
                region.Vertices = SeeEntityWriter.ReadVertices(reader, dataVersion);
                region.Triangles = SeeMeshWriter.ReadTriangles(reader, dataVersion, Mesh.natureType.Plain);
                region.Edges = SeeMeshWriter.ReadEdges(reader, dataVersion);
            }

            SeeEntityWriter.ReadCommonData(reader, dataVersion, region);
        }

        #endregion

    }

}
