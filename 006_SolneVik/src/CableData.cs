/*
 * Stores one cable: its id, the component ids at each end, the wires it carries, the interface ids
 * at each end and a product string. The cable's id is copied into each wire's CableId when a wire
 * is added, when the id changes, and when wires are read back. Write saves a type header (from
 * CustomData), then the cable's own fields, and ReadCustom reads them back in the same order.
 * ReadCustom skips fields that older data versions do not have. Clone copies the cable by writing
 * it to memory and reading it back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using devDept.Geometry;
using devDept.Graphics;
using devDept.Eyeshot;
using PelvaVel;

namespace SolneVik
{
    /// <summary>
    /// Manage wires/cable in context of its connections
    /// </summary>

    [Serializable]
    public class CableData : CustomData
    {
        #region Private data members
        /// <summary>
        /// The cable's id, which each wire records as its CableId.
        /// </summary>
        private string id = "";
        private PelvaVel.SeeList<Int64> sourceComponentId = new SeeList<Int64>();
        private PelvaVel.SeeList<Int64> targetComponentId = new SeeList<Int64>();
        private List<WireData> cableCores = new List<WireData>();
        /// <summary>
        /// Written after the wires; ReadCustom reads it only when the data version is above 6. It
        /// stays 0 otherwise.
        /// </summary>
        private Int64 sourceInterfaceId = 0;  // >=7.0
        private Int64 targetInterfaceId = 0;
        /// <summary>
        /// Written last; read only from data version 52 on.
        /// </summary>
        private string product = "";
        #endregion

        #region Constructor

        public CableData()
        {
            // CustomData.Read builds the object through this constructor, so it briefly gets a new
            // Guid. ReadCustom then replaces it with the stored id.
            this.id = Guid.NewGuid().ToString();
        }

        public CableData(string _id)
        {
            this.id = _id;
        }

        #endregion

        #region Public methods
        public string Id
        {
            get { return id; }
            // Updates every wire already in the list, so existing wires follow the new id.
            set
            {
                this.id = value;
                foreach (WireData wire in cableCores)
                {
                    wire.CableId = value;
                }
            }
        }

        public SeeList<Int64> SourceComponentId
        {
            get { return sourceComponentId; }
        }

        public SeeList<Int64> TargetComponentId
        {
            get { return targetComponentId; }
        }

        public Int64 SourceInterfaceId  // version 7
        {
            get { return sourceInterfaceId; }
            set { sourceInterfaceId = value; }
        }

        public Int64 TargetInterfaceId
        {
            get { return targetInterfaceId; }
            set { targetInterfaceId = value; }
        }
        
        /// <summary>
        /// Exposed only for enumeration. Wires should be added through AddCableCore so that their
        /// CableId gets set.
        /// </summary>
        public IEnumerable<WireData> CableCores 
        { 
            get { return cableCores; } 
        }

        public string Product
        {
            get { return product; }
            set { product = value; }
        }
        #endregion

        #region ICloneable

        /// <summary>
        /// Create a copy of the instance
        /// </summary>

        public override object Clone()
        {
            CableData clone = null;
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(ms))
                {
                    this.Write(writer);
                    writer.Flush();

                    ms.Seek(0, System.IO.SeekOrigin.Begin);
                    using (System.IO.BinaryReader reader = new System.IO.BinaryReader(ms))
                    {
                        // Reads with version 52, because ReadCustom reads the product only above
                        // version 51. A lower number would leave the copy's product empty.
                        clone = CustomData.Read(reader, 52) as CableData;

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
        public override void Write(BinaryWriter writer)
        {
            // Interface ids follow the cores and the product comes last. Streams before version 7
            // end after the cores, and before version 52 after the interface ids, so they still
            // line up with ReadCustom.
            if (writer == null)
                return;

            // The base writes the type name and any user data first. CustomData.Read consumes that
            // header before it calls ReadCustom.
            base.Write(writer);
            
            // cable info
            writer.Write(this.id);

            //source components ids
            writer.Write(this.sourceComponentId.Count);
            for (int i = 0; i < this.sourceComponentId.Count; i++)
                writer.Write(this.sourceComponentId[i]);

            //target components ids
            writer.Write(this.targetComponentId.Count);
            for (int i = 0; i < this.targetComponentId.Count; i++)
                writer.Write(this.targetComponentId[i]);

            //cable cores
            writer.Write(this.cableCores.Count);
            for (int i = 0; i < this.cableCores.Count; i++)
                cableCores[i].Write(writer);

            writer.Write(this.sourceInterfaceId);
            writer.Write(this.targetInterfaceId);
            writer.Write(this.product);

        }

        /// <summary>
        /// Read data from the reader
        /// </summary>
        protected override void ReadCustom(System.IO.BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return;

            // ReadCustom appends to the lists without clearing them, so it expects a fresh
            // instance such as the one CustomData.Read creates.
            base.ReadCustom(reader, dataVersion);
            
            // cable info
            this.id = reader.ReadString();
            
            //source components ids
            int valueCount = reader.ReadInt32();
            for (int i = 0; i < valueCount; i++)
                this.sourceComponentId.Add(reader.ReadInt64());

            //target components ids
            valueCount = reader.ReadInt32();
            for (int i = 0; i < valueCount; i++)
                this.targetComponentId.Add(reader.ReadInt64());

            //cable cores
            valueCount = reader.ReadInt32();
            for (int i = 0; i < valueCount; i++)
            {
                // A wire whose type cannot be resolved, or is not a WireData, comes back as null
                // and is dropped. It is not added to the cable.
                WireData wire = CustomData.Read(reader, dataVersion) as WireData;
                if (wire != null)
                {
                    wire.CableId = this.id;
                    cableCores.Add(wire);
                }
            }

            //interfaces
            if (dataVersion > 6)
            {
                // Example: a version-6 stream ends after the wires, so both interface ids keep
                // their default of 0.
                sourceInterfaceId = reader.ReadInt64();
                targetInterfaceId = reader.ReadInt64();
            }
            // Present only from version 52 on. Older cables keep an empty product.
            if (dataVersion > 51)
                product = reader.ReadString();
        }

        #endregion


        public void AddCableCore(WireData _cableCore)
        {
            // Null is ignored. There is no duplicate check, so the same wire can be added twice.
            if (_cableCore == null)
                return;
            _cableCore.CableId = id;
            cableCores.Add(_cableCore);
        }

        public void RemoveCableCore(WireData _cableCore)
        {
            if (_cableCore == null)
                return;
            // Removes the first matching entry. Nothing happens if the wire is not in the list.
            cableCores.Remove(_cableCore);
        }

        public void RemoveAllCableCores()
        {
            // Removes every wire from the list.
            cableCores.Clear();
        }



    }
}
