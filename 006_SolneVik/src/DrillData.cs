/*
 * A BlockData subclass that adds no fields, so its stream is BlockData's content under this type's
 * name. Write and ReadCustom only call the base. Clone copies the object by writing it to memory
 * and reading it back with data version 51.
 */
using System;
using System.Linq;
using System.IO;
using System.Windows.Forms;

namespace SolneVik
{
    [Serializable]
    public class DrillData : BlockData
    {

        public DrillData()
        { }

        /// <summary>
        /// Create a copy of the instance
        /// </summary>
        public override object Clone()
        {
            DrillData clone = null;
            using (MemoryStream ms = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(ms))
                {
                    this.Write(writer);
                    writer.Flush();

                    ms.Seek(0, SeekOrigin.Begin);
                    using (BinaryReader reader = new BinaryReader(ms))
                    {
                        // Rebuilt through CustomData.Read from the type name. "as" gives null if
                        // the type does not match.
                        clone = CustomData.Read(reader, 51) as DrillData;
                        reader.Close();
                    }
                    writer.Close();
                }
                ms.Close();
            }
            return clone;
        }

        #region Serialization
        /// <summary>
        /// Save data to the writer
        /// </summary>
        public override void Write(BinaryWriter _writer)
        {
            if (_writer == null) return;
            // Adds nothing after BlockData's fields.
            base.Write(_writer);
        }

        /// <summary>
        /// Read data from the reader
        /// </summary>
        protected override void ReadCustom(BinaryReader _reader, int _dataVersion)
        {
            if (_reader == null) return;
            base.ReadCustom(_reader, _dataVersion);
        }
        #endregion
    }
}
