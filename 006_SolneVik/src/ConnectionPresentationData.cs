/*
 * Stores just a connection index for display purposes. Write adds one Int32 after the base header,
 * and ReadCustom reads it back. Clone writes the object to memory and reads it back with data
 * version 51. The parameterless constructor is the one CustomData.Read uses when it builds the
 * object from its stored type name.
 */
using System;
using System.Linq;
using PelvaVel;

namespace SolneVik
{
    /// <summary>
    /// Manage CustomData used for collection connections or interface connections used just for presentation
    /// </summary>

    [Serializable]
    public class ConnectionPresentationData : CustomData
    {
        #region Private data members

        /// <summary>
        /// Defaults to 0 when the index constructor is not used.
        /// </summary>
        private int index = 0;

        #endregion

        #region Constructor

        public ConnectionPresentationData()
        {
        }
        public ConnectionPresentationData(int connIndex)
        {
            this.index = connIndex;
        }

        #endregion

        #region Public methods

        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        #endregion

        #region ICloneable
        /// <summary>
        /// Create a copy of the instance
        /// </summary>
        public override object Clone()
        {
            ConnectionPresentationData clone = null;
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(ms))
                {
                    this.Write(writer);
                    writer.Flush();

                    ms.Seek(0, System.IO.SeekOrigin.Begin);
                    using (System.IO.BinaryReader reader = new System.IO.BinaryReader(ms))
                    {
                        // Reads with version 51. The only field is read at any version, so the
                        // version number does not change the result here.
                        clone = CustomData.Read(reader, 51) as ConnectionPresentationData;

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
            base.Write(writer);

            // The index is the only field written after the base header.
            writer.Write(this.index);
        }

        /// <summary>
        /// Read data from the reader
        /// </summary>
        protected override void ReadCustom(System.IO.BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return;
            base.ReadCustom(reader, dataVersion);

            // Reads exactly the one Int32 that Write wrote.
            this.Index = reader.ReadInt32();
        }
        #endregion
    }
}
