using System.IO;
using devDept.Eyeshot;
using devDept.Geometry;

namespace SolneVik
{
    /// <summary>
    ///     Provides support for saving <see cref="Block" /> to a persistent media using a specified file format.
    /// </summary>
    public class SeeBlockWriter
    {
        #region Write Methods

        /// <summary>
        ///     Writes a <see cref="Block" /> to a binary stream.
        /// </summary>
        /// <param name="block"> The <see cref="Block" /> to be serialized</param>
        /// <param name="writer">Binary writer object.</param>
        public static void Write(Block block, BinaryWriter writer)
        {
            // A null writer or block writes nothing.
            if (writer == null || block == null)
                return;

            // Stream order is base point, units, description, name, entity count, entities, then
            // the resolved flag.
            SeeEntityWriter.WritePoint3D(writer, block.BasePoint);
            writer.Write((byte)block.Units);
            // BinaryWriter.Write(string) throws on null, so a null description or name is stored
            // as an empty string and reads back empty.
            if (block.Description == null)
                writer.Write("");
            else
                writer.Write(block.Description);
            if (block.Name == null)
                writer.Write("");
            else
                writer.Write(block.Name);
            writer.Write(block.Entities.Count);
            foreach (var e in block.Entities)
                SeeEntityWriter.Write(writer, e);

            writer.Write(block.IsResolved);
        }

        #endregion

        #region Read Methods

        /// <summary>
        ///     Reads a binary stream to create a <see cref="Block" />.
        /// </summary>
        /// <param name="reader">Binary reader object.</param>
        /// <returns>A <see cref="Block" />.</returns>
        public static Block Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;

            var basePt = SeeEntityWriter.ReadPoint3D(reader, dataVersion);

            var b = new Block("", basePt);

            // Units are always read to keep the stream aligned, then forced to millimeters for
            // versions below 23.
            b.Units = (linearUnitsType)(int)SeeEntityWriter.ReadEnumValue(reader, dataVersion, true);
            if (dataVersion < 23) b.Units = linearUnitsType.Millimeters;
            b.Description = reader.ReadString();
            var name = "";
            // The name is stored only from version 38 onward. Older blocks keep an empty name.
            if (dataVersion > 37) name = reader.ReadString();
            b.Name = name;
            var count = reader.ReadInt32();
            for (var i = 0; i < count; i++)
            {
                var e = SeeEntityWriter.Read(reader, dataVersion);
                // Entities that read back null are dropped, so the block can hold fewer entities
                // than count.
                if (e != null)
                    b.Entities.Add(e);
            }

            // The resolved flag is stored only after version 40. Older blocks keep the default.
            if (dataVersion > 40) b.IsResolved = reader.ReadBoolean();

            return b;
        }

        /// <summary>
        ///     Clones the block by serializing it in memory
        /// </summary>
        /// <param name="blockSource">Block to clone</param>
        /// <returns>Returns a reference to the cloned block created in memory</returns>
        public static Block Clone(Block blockSource)
        {
            if (blockSource == null)
                return null;

            // clone via memory stream
            Block blockClone = null;
            using (var memStream = new MemoryStream())
            {
                using (var bw = new BinaryWriter(memStream))
                {
                    Write(blockSource, bw);
                    bw.Flush();

                    memStream.Seek(0, SeekOrigin.Begin);

                    using (var br = new BinaryReader(memStream))
                    {
                        // 52 is above every version threshold checked in this read path, so Read
                        // takes the layout that Write produced.
                        blockClone = Read(br, 52);
                        br.Close();
                    }

                    bw.Close();
                }

                memStream.Close();
            }

            return blockClone;
        }

        #endregion
    }
}
