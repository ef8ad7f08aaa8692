/*
 * Describes one connection point: a numeric id, an index, a text, a segregation code, an extra
 * length, a wire limit, the connector type, the wire marking and a range of wire sizes. Write
 * always saves every field. ReadCustom reads the later fields only for data versions high enough
 * to contain them, so fields missing from older streams keep their defaults. Clone copies the
 * object by writing it to memory and reading it back.
 */
using System;
using System.Linq;
using System.ComponentModel;
using PelvaVel;

namespace SolneVik
{
    /// <summary>
    /// Manage CustomData used for collection connections or interface connections
    /// </summary>

    [Serializable]
    public class ConnectionData : CustomData
    {
        #region Private data members

        private Int64 id = 0;
        private int index = 0;
        private string text = "";
        private string segregationCode = "";
        private double extraLength = 0;
        /// <summary>
        /// -1 is the default and the value that older streams keep.
        /// </summary>
        private Int16 maxWiresNumber = -1;
        /// <summary>
        /// These are the defaults when a stream has no connector type or wire marking.
        /// </summary>
        private SeeConnectorType connectorType = SeeConnectorType.None;
        private SeeWireMarking wireMarking = SeeWireMarking.Full;
        /// <summary>
        /// Both sizes stay 0 for streams of version 46 or lower.
        /// </summary>
        private double minWireSize = 0;
        private double maxWireSize = 0;

        #endregion

        #region Constructor

        public ConnectionData()
        {
        }

        public ConnectionData(Int64 _id, int connIndex, string connText, string _segregationCode, double _extraLength)
        {
            this.id = _id;
            this.index = connIndex;
            this.text = connText;
            this.segregationCode = _segregationCode;
            this.extraLength = _extraLength;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Browsable(false) hides Id and Index from a PropertyGrid, while the other properties
        /// still show there.
        /// </summary>
        [Browsable(false)]
        public Int64 Id
        {
            get { return id; }
            set { id = value; }
        }

        [Browsable(false)]
        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public string SegregationCode
        {
            get { return segregationCode; }
            set { segregationCode = value; }
        }

        public double ExtraLength
        {
            get { return extraLength; }
            set { extraLength = value; }
        }

        public Int16 MaxWiresNumber
        {
            get { return maxWiresNumber; }
            set { maxWiresNumber = value; }
        }

        public SeeConnectorType ConnectorType
        {
            get { return connectorType; }
            set { connectorType = value; }
        }

        public SeeWireMarking WireMarking
        {
            get { return wireMarking; }
            set { wireMarking = value; }
        }

        public double MinWireSize
        {
            get { return minWireSize; }
            set { minWireSize = value; }
        }

        public double MaxWireSize
        {
            get { return maxWireSize; }
            set { maxWireSize = value; }
        }

        #endregion

        #region ICloneable
        /// <summary>
        /// Create a copy of the instance
        /// </summary>
        public override object Clone()
        {
            ConnectionData clone = null;
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(ms))
                {
                    this.Write(writer);
                    writer.Flush();

                    ms.Seek(0, System.IO.SeekOrigin.Begin);
                    using (System.IO.BinaryReader reader = new System.IO.BinaryReader(ms))
                    {
                        // Reads with version 51, which is above every version check in ReadCustom,
                        // so every field is copied.
                        clone = CustomData.Read(reader, 51) as ConnectionData;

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

            writer.Write(this.id);
            writer.Write(this.index);
            writer.Write(this.text);
            writer.Write(this.segregationCode);
            writer.Write(this.extraLength);
            writer.Write(this.maxWiresNumber); //12
            // The enum is written as a single byte and read back through
            // SeeEntityWriter.ReadEnumValue.
            writer.Write((byte)this.connectorType); //13
            writer.Write((byte)this.wireMarking); // 16
            writer.Write(this.minWireSize); // 47
            writer.Write(this.maxWireSize); // 47
        }

        /// <summary>
        /// Read data from the reader
        /// </summary>
        protected override void ReadCustom(System.IO.BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return;
            base.ReadCustom(reader, dataVersion);

            // The fixed fields come first, in the same order Write uses them.
            this.Id = reader.ReadInt64();
            this.Index = reader.ReadInt32();
            this.Text = reader.ReadString();
            this.SegregationCode = reader.ReadString();
            this.ExtraLength = reader.ReadDouble();
            // Example: a version-14 stream supplies maxWiresNumber and connectorType. wireMarking
            // stays Full, and both wire sizes stay 0.
            if (dataVersion > 11)
            {
                this.maxWiresNumber = reader.ReadInt16();
            }
            if (dataVersion > 12)
            {
                this.connectorType = (SeeConnectorType)SeeEntityWriter.ReadEnumValue(reader, dataVersion);
            }
            if (dataVersion > 15)
            {
                this.wireMarking = (SeeWireMarking)SeeEntityWriter.ReadEnumValue(reader, dataVersion);
            }
            // The two sizes are read together because Write writes them one after the other.
            if (dataVersion > 46)
            {
                this.minWireSize = reader.ReadDouble();
                this.maxWireSize = reader.ReadDouble();
            }
        }
        #endregion
    }
}
