/*
 * Serializes block references, including their attribute references stored as name and reference
 * pairs, to a binary stream and rebuilds them. Write emits the block name, insertion point, a
 * count of attribute pairs, each key with its reference, the transformation and the shared entity
 * data, and Read consumes them in that order. Attribute references have their own layout whose
 * line type and layer fields move depending on dataVersion. Clone round-trips a reference through
 * a MemoryStream.
 */
using System;
using System.IO;
using System.Linq;
using devDept.Eyeshot;
using devDept.Eyeshot.Entities;
using devDept.Geometry;

namespace SolneVik
{
    /// <summary>
    ///     Provides support for saving <see cref="BlockReference" /> to a persistent media using a specified file format.
    /// </summary>
    public class SeeBlockReferenceWriter
    {
        #region Write Methods

        /// <summary>
        ///     Writes a <see cref="BlockReference" /> to binary stream.
        /// </summary>
        /// <param name="reference"> The <see cref="BlockReference" /> to be serialized</param>
        /// <param name="writer">Binary writer object.</param>
        public static void Write(BlockReference reference, BinaryWriter writer)
        {
            if (writer == null || reference == null)
                return;
            writer.Write(reference.BlockName);

            SeeEntityWriter.WritePoint3D(writer, reference.InsertionPoint);

            // The count comes first so Read knows how many key and reference pairs follow.
            writer.Write(reference.Attributes.Count);
            foreach (var key in reference.Attributes.Keys)
            {
                writer.Write(key);
                WriteAttributeRef(reference.Attributes[key], writer);
            }

            SeeEntityWriter.WriteTransformation(writer, reference.Transformation);

            SeeEntityWriter.WriteCommonData(writer, reference);
        }

        #endregion

        #region Read Methods

        /// <summary>
        ///     Reads a binary stream to create <see cref="BlockReference" />.
        /// </summary>
        /// <param name="reader">Binary reader object.</param>
        /// <returns>A <see cref="BlockReference" />.</returns>
        public static BlockReference Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;

            var blockName = reader.ReadString();
            // Rotation is passed as 0.0 here; orientation is restored later from the stored
            // transformation.
            var r = new BlockReference(SeeEntityWriter.ReadPoint3D(reader, dataVersion), blockName, 0.0);

            var count = reader.ReadInt32();
            var key = "";
            AttributeReference attRef = null;
            for (var i = 0; i < count; i++)
            {
                key = reader.ReadString();
                attRef = ReadAttributeRef(reader, dataVersion);
                // Only non-null references are placed in the Attributes collection.
                if (attRef != null)
                    r.Attributes[key] = attRef;
            }

            // The transformation sits after the attribute pairs in the stream, matching its
            // position in Write.
            r.Transformation = SeeEntityWriter.ReadTransformation(reader, dataVersion);

            SeeEntityWriter.ReadCommonData(reader, dataVersion, r);

            return r;
        }

        /// <summary>
        ///     Clones the block reference by serializing it in memory
        /// </summary>
        /// <param name="refSource">Block reference to clone</param>
        /// <returns>Returns a reference to the cloned block created in memory</returns>
        public static BlockReference Clone(BlockReference refSource)
        {
            if (refSource == null)
                return null;

            // clone via memory stream
            BlockReference refClone = null;
            using (var memStream = new MemoryStream())
            {
                using (var bw = new BinaryWriter(memStream))
                {
                    Write(refSource, bw);
                    bw.Flush();

                    // Rewinding lets the reader start at the first byte that Write produced.
                    memStream.Seek(0, SeekOrigin.Begin);

                    using (var br = new BinaryReader(memStream))
                    {
                        // 52 is above every version threshold checked in this read path, so Read
                        // takes the layout that Write produced.
                        refClone = Read(br, 52);
                        br.Close();
                    }

                    bw.Close();
                }

                memStream.Close();
            }

            return refClone;
        }

        private static void WriteAttributeRef(AttributeReference attrRef, BinaryWriter writer)
        {
            if (attrRef == null || writer == null)
                return;

            // This field order is mirrored by ReadAttributeRef; layer name precedes line type name
            // and scale, matching the read order used from version 38 on.
            SeeTextWriter.WriteStringValue(writer, attrRef.Value);
            SeeEntityWriter.WritePlane(writer, attrRef.Plane);
            writer.Write(attrRef.Height);

            writer.Write(attrRef.Constant);
            writer.Write(attrRef.Invisible);
            writer.Write(attrRef.Preset);
            writer.Write(attrRef.Verify);
            writer.Write(attrRef.Visible);
            writer.Write((byte)attrRef.Alignment);
            writer.Write(attrRef.Backward);
            SeeTextWriter.WriteStringValue(writer, attrRef.StyleName);
            writer.Write(attrRef.UpsideDown);
            writer.Write(attrRef.WidthFactor);
            writer.Write((byte)attrRef.ColorMethod);
            // Color is stored as one 32-bit ARGB integer and restored with Color.FromArgb.
            writer.Write(attrRef.Color.ToArgb());
            writer.Write((byte)attrRef.LineWeightMethod);
            writer.Write(attrRef.LineWeight);
            writer.Write((byte)attrRef.LineTypeMethod);
            writer.Write(attrRef.LayerName);
            SeeTextWriter.WriteStringValue(writer, attrRef.LineTypeName);
            writer.Write(attrRef.LineTypeScale);
        }

        private static AttributeReference ReadAttributeRef(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;

            var value = reader.ReadString();
            var plane = SeeEntityWriter.ReadPlane(reader, dataVersion);
            var height = reader.ReadDouble();

            // The insertion point is not stored, so it is taken from a clone of the plane origin,
            // which keeps the plane and the insertion point from sharing one object.
            var ar = new AttributeReference(plane, (Point3D)plane.Origin.Clone(), value, height);
            ar.Constant = reader.ReadBoolean();
            ar.Invisible = reader.ReadBoolean();
            ar.Preset = reader.ReadBoolean();
            ar.Verify = reader.ReadBoolean();
            ar.Visible = reader.ReadBoolean();
            ar.Alignment = (Text.alignmentType)(int)SeeEntityWriter.ReadEnumValue(reader, dataVersion, false);
            ar.Backward = reader.ReadBoolean();
            ar.StyleName = reader.ReadString();
            ar.UpsideDown = reader.ReadBoolean();
            ar.WidthFactor = reader.ReadDouble();
            ar.ColorMethod = (colorMethodType)(int)SeeEntityWriter.ReadEnumValue(reader, dataVersion, false);
            ar.Color = System.Drawing.Color.FromArgb(reader.ReadInt32());
            ar.LineWeightMethod = (colorMethodType)(int)SeeEntityWriter.ReadEnumValue(reader, dataVersion, false);
            ar.LineWeight = reader.ReadSingle();
            ar.LineTypeMethod = (colorMethodType)(int)SeeEntityWriter.ReadEnumValue(reader, dataVersion, false);

            // Before version 19 the line type name and scale come before the layer, so version 18
            // reads old line type then an integer layer, versions 19 to 37 an integer layer then
            // name and scale, and 38 onward a string layer then name and scale.
            if (dataVersion < 19)
            {
                var scale = 1.0f;
                var ltName = "";
                SeeEntityWriter.ReadOldLineType(reader, out scale, out ltName);
                ar.LineTypeName = ltName;
                ar.LineTypeScale = scale;
            }

            // Before version 38 the layer is stored as an Int32 that ReadOldLayerName converts to
            // a name.
            if (dataVersion < 38)
                ar.LayerName = SeeEntityWriter.ReadOldLayerName(reader.ReadInt32());
            else
                ar.LayerName = reader.ReadString();
            if (dataVersion >= 19)
            {
                ar.LineTypeName = reader.ReadString();
                ar.LineTypeScale = reader.ReadSingle();
            }

            // A missing or empty line type name falls back to the ByLayer line style name.
            if (string.IsNullOrEmpty(ar.LineTypeName))
                ar.LineTypeName = SeeLineTypeList.GetLineStyleName(PelvaVel.SeeLineStyle.ByLayer);

            return ar;
        }

        #endregion
    }
}
