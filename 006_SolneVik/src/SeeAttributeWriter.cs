/*
 * Serializes text attributes to a binary stream and rebuilds them from one. Write and the current
 * Read path use the same field order: four flags, value and prompt, the basic and common text
 * properties, then the shared entity data. Read sends any stream with dataVersion 40 or lower to
 * ReadOldData, which reads a different field order. Clone writes to a MemoryStream, rewinds it and
 * reads it back with a current version number.
 */
using System;
using System.IO;
using devDept.Eyeshot.Entities;
using devDept.Geometry;
using Attribute = devDept.Eyeshot.Entities.Attribute;

namespace SolneVik
{
    /// <summary>
    ///     Writes/Reads attributes.
    /// </summary>
    public class SeeAttributeWriter
    {
        #region Write Methods

        /// <summary>
        ///     Writes an attribute to a binary stream.
        /// </summary>
        /// <param name="writer">Binary writer object.</param>
        public static void Write(Attribute attribute, BinaryWriter writer)
        {
            if (writer == null || attribute == null)
                return;

            // These four flags are read back in this same order by Read; reordering either side
            // shifts every later field.
            writer.Write(attribute.Invisible);
            writer.Write(attribute.Constant);
            writer.Write(attribute.Verify);
            writer.Write(attribute.Preset);
            // Read restores value and prompt with ReadString, so these two writes must stay in
            // step with that call.
            SeeTextWriter.WriteStringValue(writer, attribute.Value);
            SeeTextWriter.WriteStringValue(writer, attribute.Prompt);

            // Basic properties, then common properties, then entity data; Read consumes the three
            // blocks in this order.
            SeeTextWriter.WriteBasicProperties(attribute, writer);
            SeeTextWriter.WriteCommonProperties(attribute, writer);
            SeeEntityWriter.WriteCommonData(writer, attribute);
        }

        #endregion

        #region Read Methods

        /// <summary>
        ///     Reads a binary stream to create an attribute.
        /// </summary>
        /// <param name="reader">Binary reader object.</param>
        /// <returns>An <see cref="Attribute" />.</returns>
        public static Attribute Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;

            // For example, version 40 takes the old layout and version 41 takes the layout below.
            if (dataVersion <= 40)
                return ReadOldData(reader, dataVersion); // backwards compatibility with older files

            var invisible = reader.ReadBoolean();
            var constant = reader.ReadBoolean();
            var verify = reader.ReadBoolean();
            var preset = reader.ReadBoolean();
            var value = reader.ReadString();
            var prompt = reader.ReadString();

            // These starting values are all replaced by the out parameters of ReadBasicProperties.
            Plane plane = null;
            Point3D insertionPoint = null;
            var attributeName = "";
            var height = 0.0;
            var alignment = (Text.alignmentType)0;
            var style = "";

            SeeTextWriter.ReadBasicProperties(reader, dataVersion, out plane, out insertionPoint, out attributeName,
                out height, out alignment, out style);

            // The name comes from the basic properties block, but the value was read from the
            // stream before that block.
            var attribute = new Attribute(plane, insertionPoint, attributeName, value, height);
            attribute.Invisible = invisible;
            attribute.Constant = constant;
            attribute.Verify = verify;
            attribute.Preset = preset;
            attribute.Prompt = prompt;
            attribute.Alignment = alignment;
            attribute.StyleName = style;

            // Common properties are applied to the already constructed attribute, so this call has
            // to follow construction.
            SeeTextWriter.ReadCommonProperties(attribute, reader, dataVersion);
            SeeEntityWriter.ReadCommonData(reader, dataVersion, attribute);

            return attribute;
        }

        /// <summary>
        ///     Clones the attribute by serializing it in memory
        /// </summary>
        /// <param name="attributeSource">the attribute to clone</param>
        /// <returns>Returns a reference to the cloned attribute created in memory</returns>
        public static Attribute Clone(Attribute attributeSource)
        {
            if (attributeSource == null)
                return null;

            // clone via memory stream
            Attribute attributeClone = null;
            using (var memStream = new MemoryStream())
            {
                using (var bw = new BinaryWriter(memStream))
                {
                    Write(attributeSource, bw);
                    bw.Flush();

                    // Without rewinding, the reader would start at the end of what was just
                    // written.
                    memStream.Seek(0, SeekOrigin.Begin);

                    using (var br = new BinaryReader(memStream))
                    {
                        // 52 is above every version threshold checked in this read path, so Read
                        // takes the layout that Write produced.
                        attributeClone = Read(br, 52);
                        br.Close();
                    }

                    bw.Close();
                }

                memStream.Close();
            }

            return attributeClone;
        }

        /// <summary>
        /// Reads the layout used up to version 40: insertion point first, flags in a different
        /// order, Backward stored explicitly, style and plane last, and no common text properties
        /// block.
        /// </summary>
        private static Attribute ReadOldData(BinaryReader reader, int dataVersion)
        {
            var insertionPoint = SeeEntityWriter.ReadPoint3D(reader, dataVersion);
            var attributeName = reader.ReadString();
            var value = reader.ReadString();
            var height = reader.ReadDouble();
            var constant = reader.ReadBoolean();
            var invisible = reader.ReadBoolean();
            var preset = reader.ReadBoolean();
            var prompt = reader.ReadString();
            var verify = reader.ReadBoolean();
            // The Int32 is narrowed to a byte before the enum cast, so 257 would become alignment
            // value 1.
            var alignment = (Text.alignmentType)(byte)reader.ReadInt32();
            var backward = reader.ReadBoolean();
            var style = reader.ReadString();
            var plane = SeeEntityWriter.ReadPlane(reader, dataVersion);

            var attribute = new Attribute(plane, insertionPoint, attributeName, value, height);
            attribute.Constant = constant;
            attribute.Invisible = invisible;
            attribute.Preset = preset;
            attribute.Prompt = prompt;
            attribute.Verify = verify;
            attribute.Alignment = alignment;
            attribute.Backward = backward;
            attribute.StyleName = style;

            SeeEntityWriter.ReadCommonData(reader, dataVersion, attribute);
            return attribute;
        }

        #endregion
    }
}
