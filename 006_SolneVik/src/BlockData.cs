/*
 * Holds the per-block custom data: a list of planes, snap points, two graphic id strings and a
 * list of machining definitions. It serializes these through the Write/ReadCustom pair inherited
 * from CustomData. Write emits the fields in a fixed order, and ReadCustom reads them back in that
 * same order. ReadCustom leaves out the graphic ids for data versions up to 39 and the machining
 * list for versions up to 50. Clone makes its copy by running that same pair through a memory
 * stream, and TransformSnapPoints and GetAllPlanes return new lists without changing the stored
 * fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using devDept.Eyeshot;
using devDept.Eyeshot.Entities;
using devDept.Geometry;

namespace SolneVik
{
    [Serializable]
    public class BlockData : CustomData
    {
        PlaneDataList planes = new PlaneDataList();
        List<Point3D> snapPoints = new List<Point3D>();

        string externalGraphicId = "";
        string originalGraphicId = "";

        MachiningDefinitionDataList machiningList = new MachiningDefinitionDataList();

        public BlockData() : base()
        {
        }

        public PlaneDataList Planes { get { return this.planes; } }

        public List<Point3D> SnapPoints { get { return this.snapPoints; } }

        public string ExternalGraphicId { get { return this.externalGraphicId; } set { this.externalGraphicId = value; } }
        public string OriginalGraphicId { get { return this.originalGraphicId; } set { this.originalGraphicId = value; } }

        public MachiningDefinitionDataList MachiningList { get { return machiningList; } }

        /// <summary>
        /// Deep-copies the object by writing it to a memory stream and reading it back with
        /// CustomData.Read at data version 51. Version 51 is above both version gates in
        /// ReadCustom, so every field comes back. The result is null if what is read is not a
        /// BlockData.
        /// </summary>
        public override object Clone()
        {
            BlockData cloned = null;
            using (MemoryStream ms = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(ms))
                {
                    this.Write(writer);
                    writer.Flush();

                    ms.Seek(0, SeekOrigin.Begin);
                    using (BinaryReader reader = new BinaryReader(ms))
                    {
                        cloned = CustomData.Read(reader, 51) as BlockData;
                        reader.Close();
                    }
                    writer.Close();
                }
                ms.Close();
            }
            return cloned;
        }  

        /// <summary>
        /// The field order must match ReadCustom exactly: base data, planes, snap point count
        /// followed by each point, external id, original id, then the machining list. A null writer
        /// writes nothing.
        /// </summary>
        public override void Write(BinaryWriter writer)
        {
            if (writer == null)
            {
                return;
            }

            base.Write(writer);

            planes.Write(writer);

            // Snap Points
            writer.Write(snapPoints.Count);
            for ( int i = 0; i < snapPoints.Count; i++)
            {
                SeeEntityWriter.WritePoint3D(writer, snapPoints[i]);
            }

            writer.Write(this.externalGraphicId);
            writer.Write(this.originalGraphicId);

            machiningList.Write(writer);
        }

        /// <summary>
        /// Reads in Write's order, and a null reader reads nothing. Snap points are appended to the
        /// existing list, and a point returned as null is not added even though it counts toward
        /// the loop. Example: dataVersion 45 reads both graphic ids but not the machining list, so
        /// that list keeps its current contents.
        /// </summary>
        protected override void ReadCustom(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
            {
                return;
            }

            base.ReadCustom(reader, dataVersion);

            planes.Read(reader, dataVersion);

            // Snap Points
            int count = reader.ReadInt32();
            Point3D snapPoint = null;
            for ( int i = 0; i < count; i++)
            {
                snapPoint = SeeEntityWriter.ReadPoint3D(reader, dataVersion);
                if ( snapPoint != null)
                {
                    snapPoints.Add(snapPoint);
                }
            }

            // The two graphic ids are present in the stream only from version 40 on.
            if ( dataVersion > 39) 
            { 
                this.externalGraphicId = reader.ReadString();
                this.originalGraphicId = reader.ReadString();
            }

            if ( dataVersion > 50)
            {
                machiningList.Read(reader, dataVersion);
            }
        }

        /// <summary>
        /// Returns null rather than an empty list when there are no snap points. Each point is
        /// cloned before the block transform is applied, so the stored snap points are left
        /// unchanged.
        /// </summary>
        public List<Point3D> TransformSnapPoints(BlockReference blockReference, BlockKeyedCollection blocks)
        {
            if (snapPoints == null || snapPoints.Count == 0)
            {
                return null;
            }

            List<Point3D> transformed = new List<Point3D>();
            for (int i = 0; i < snapPoints.Count; i++)
            {
                transformed.Add((Point3D)snapPoints[i].Clone());
            }

            SeeBaseMathUtility.TransformPointsByBlock(blockReference, blocks, transformed);

            return transformed;
        }

        public List<PlaneData> GetAllPlanes()
        {
            // This local list hides the planes field, which is why the field is reached through
            // this.planes. The block's own planes come first, then the planes of each machining
            // definition whose HasPlanes is true; the result is empty if neither has any.
            List<PlaneData> planes = new List<PlaneData>();

            if (this.planes.Count > 0)
            {
                planes.AddRange(this.planes);
            }

            foreach (MachiningDefinitionData data in machiningList)
            {
                if (!data.HasPlanes) continue;

                planes.AddRange(data.Planes);
            }

            return planes;
        }
    }
}
