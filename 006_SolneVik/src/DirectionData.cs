/*
 * A data marker for cameras that has no fields of its own. The stream holds only the CustomData
 * header, which includes the type name and any user data. Write and ReadCustom pass straight
 * through to CustomData. Clone makes the copy by writing the object to memory and reading it back
 * with data version 51, so attached user data is copied as well.
 */
using System;
using System.Linq;
using System.IO;
using System.Windows.Forms;

namespace SolneVik
{
    /// <summary>
    /// Manage CustomData used for cameras
    /// </summary>
    [Serializable]
    public class DirectionData : CustomData
    {
        #region Constructor
        public DirectionData()
        {
        }
        #endregion

        #region ICloneable

        /// <summary>
        /// Create a copy of the instance
        /// </summary>
        public override object Clone()
        {
            DirectionData clone = null;
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(ms))
                {
                    this.Write(writer);
                    writer.Flush();

                    ms.Seek(0, System.IO.SeekOrigin.Begin);
                    using (System.IO.BinaryReader reader = new System.IO.BinaryReader(ms))
                    {
                        // CustomData.Read creates the object from the stored type name. "as" gives
                        // null if that type is not DirectionData.
                        clone = CustomData.Read(reader, 51) as DirectionData;

                        reader.Close();
                    }
                    writer.Close();
                }
                ms.Close();
            }
            return clone;
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Save data to the writer
        /// </summary>
        public override void Write(System.IO.BinaryWriter writer)
        {
            if (writer == null)
                return;
            // No fields follow the base header.
            base.Write(writer);
        }

        /// <summary>
        /// Read data from the reader
        /// </summary>
        protected override void ReadCustom(System.IO.BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return;
            // Reads nothing beyond what the base reads.
            base.ReadCustom(reader, dataVersion);
        }

        #endregion
    }
}
