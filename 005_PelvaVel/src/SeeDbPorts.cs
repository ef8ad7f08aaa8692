using System;
using System.IO;

namespace PelvaVel
{
    /// <summary>
    /// Port list class.
    /// </summary>
    public class SeeDbPorts : SeeDictionaryList<string, SeeDbPort>
    {
        #region Constructor (2)

        /// <summary>
        /// Initializes a new instance of the <see cref="SeeDbPorts" /> class.
        /// </summary>
        public SeeDbPorts()
            : base()
        { 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SeeDbPorts" /> class.
        /// </summary>
        /// <param name="list">The list.</param>
        public SeeDbPorts(SeeDbPorts list)
            : base()
        {
            AddRange(list);
        }

        #endregion

        #region Methods public (3)

        /// <summary>
        /// Write the list data to a binary file.
        /// </summary>
        /// <param name="writer">Binary file to write.</param>
        public void Write(BinaryWriter writer)
        {
            // A null writer writes nothing, not even the count.
            if (writer == null)
            {
                return;
            }

            // The data format for this list contains the list count and all elements.

            writer.Write(Count);
            // The Int32 count comes first, then each port in list order, matching Read.
            for (int counter = 0; counter < Count; counter++)
            {
                this[counter].Write(writer);
            }
        }

        /// <summary>
        /// Reads the list data from a binary file.
        /// </summary>
        /// <param name="reader">Binary file to read.</param>
        /// <param name="dataVersion">The data version.</param>
        public void Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
            {
                return;
            }

            // Existing entries are dropped first, so reading replaces the list. A count of zero or
            // less reads no items.
            Clear();
            int counter = 0;
            int count = reader.ReadInt32();
            SeeDbPort item = null;
            while (counter < count)
            {
                // One port is consumed per pass. With a non-null reader this Read never returns
                // null.
                item = SeeDbPort.Read(reader, dataVersion);
                if (item != null)
                {
                    Add(item);
                }

                ++counter;
            }
            // After loading, the list reports unmodified, whatever Clear and Add did to the flag.
            modified = false;
        }

        /// <summary>
        /// Finds the specified unique port identifier.
        /// </summary>
        /// <param name="_portId">The unique port identifier.</param>
        /// <returns>The port.</returns>
        public SeeDbPort FindPort (string _portId)
        {
            // A null or empty id returns null without a lookup.
            if (string.IsNullOrEmpty(_portId) == true)
            {
                return null;
            }

            return Find(_portId);
        }
        #endregion
    }

    /// <summary>
    /// Database port class.
    /// </summary>
    public class SeeDbPort : SeeDbData, ISeeKeyData<string>
    {
        #region Fields (8)

        /// <summary>
        /// The is external.
        /// </summary>
        private bool external = false;

        /// <summary>
        /// The x pos
        /// </summary>
        private double posX = 0;

        /// <summary>
        /// The y pos
        /// </summary>
        private double posY = 0;

        /// <summary>
        /// The z pos
        /// </summary>
        private double posZ = 0;

        /// <summary>
        /// The modified
        /// </summary>
        private bool modified = false;

        /// <summary>
        /// The unique identifier.
        /// </summary>
        private string id = "";

        /// <summary>
        /// The external identifier.
        /// </summary>
        private string externalId = "";

        /// <summary>
        /// Flag for the modified handling.
        /// </summary>
        private bool useModifyFlag = true;

        #endregion

        #region Constructor (2)

        /// <summary>
        /// Initializes a new instance of the <see cref="SeeDbPort" /> class.
        /// </summary>
        public SeeDbPort()
        {
            // Each new port gets a fresh GUID string; Read overwrites it with the stored id.
            id = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SeeDbPort" /> class.
        /// </summary>
        /// <param name="_id">The unique identifier.</param>
        public SeeDbPort(string _id)
        {
            // The id is taken as given and must not be null when Write runs.
            id = _id;
        }
        #endregion

        #region Accessors (6)

        /// <summary>
        /// Get the uique identifier.
        /// </summary>
        public string Id
        {
            get { return id; }
        }

        /// <summary>
        /// Get or set the external identifier.
        /// </summary>
        public string ExternalId
        {
            get { return externalId; }
            set
            {
                // Same tracking rule for every setter: the flag is set only when tracking is on
                // and the value differs.
                if (useModifyFlag == true)
                {
                    if (externalId != value)
                    {
                        modified = true;
                    }
                }
                externalId = value;
            }
        }

        /// <summary>
        /// Get or set the x position in [m].
        /// </summary>
        public double PosX
        {
            get { return posX; }
            set
            {
                if (useModifyFlag == true)
                {
                    // Positions are compared exactly, so any change sets the flag, and assigning
                    // NaN always does.
                    if (posX != value)
                    {
                        modified = true;
                    }
                }
                posX = value;
            }
        }

        /// <summary>
        /// Get or set the y position in [m].
        /// </summary>
        public double PosY
        {
            get
            {
                return posY;
            }
            set
            {
                if (useModifyFlag == true)
                {
                    if (posY != value)
                    {
                        modified = true;
                    }
                }
                posY = value;
            }
        }

        /// <summary>
        /// Get or set the z position in [m].
        /// </summary>
        public double PosZ
        {
            get
            {
                return posZ;
            }
            set
            {
                if (useModifyFlag == true)
                {
                    if (posZ != value)
                    {
                        modified = true;
                    }
                }
                posZ = value;
            }
        }

        /// <summary>
        /// Get or set the external flag.
        /// </summary>
        public bool External
        {
            get { return external; }
            set
            {
                if (useModifyFlag == true)
                {
                    if (external != value)
                    {
                        modified = true;
                    }
                }
                external = value;
            }
        }
        #endregion

        #region Methods public (4)

        /// <summary>
        /// Write the object data to a binary file.
        /// </summary>
        /// <param name="writer">Binary file to write to.</param>
        public override void Write(BinaryWriter writer)
        {
            if (writer == null)
            {
                return;
            }
            // The order must match ReadData: id, externalId, posX, posY, posZ, external. A port
            // has no nested lists.
            writer.Write(id);
            writer.Write(externalId);
            writer.Write(posX);
            writer.Write(posY);
            writer.Write(posZ);
            writer.Write(external);
        }

        /// <summary>
        /// Read the object data from binary file.
        /// </summary>
        /// <param name="reader">Binary file to read from.</param>
        /// <param name="dataVersion">The data version.</param>
        /// <returns></returns>
        public static SeeDbPort Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
            {
                return null;
            }

            // The stored id replaces the constructor's GUID in ReadData.
            SeeDbPort port = new SeeDbPort();
            port.ReadData(reader, dataVersion);
            return port;
        }

        /// <summary>
        /// Determines whether this object is modified.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this object is modified; otherwise, <c>false</c>.
        /// </returns>
        public bool IsModified()
        {
            // Only this port's fields count.
            return modified;
        }

        /// <summary>
        /// Resets the modified flag.
        /// </summary>
        public void ResetModifiedFlag()
        {
            modified = false;
        }
        #endregion

        #region Methods protected (2)

        /// <summary>
        /// Reads the object data from a binary file.
        /// </summary>
        /// <param name="reader">Binary file to read from.</param>
        /// <param name="dataVersion">The data version.</param>
        protected override void ReadData(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
            {
                return;
            }

            // Tracking is off while loading so stored values are not changes, and the saved
            // setting is restored afterwards.
            bool saveFlag = useModifyFlag;
            useModifyFlag = false;

            // Id has no setter, so the field is assigned directly.
            id = reader.ReadString();
            ExternalId = reader.ReadString();
            PosX = reader.ReadDouble();
            PosY = reader.ReadDouble();
            PosZ = reader.ReadDouble();
            External = reader.ReadBoolean();

            useModifyFlag = saveFlag;
        }

        /// <summary>
        /// Creates the object data for data exchange.
        /// </summary>
        /// <returns>Object data.</returns>
        protected override SeeDbData CreateDbData()
        {
            // The created port has a new GUID id.
            return new SeeDbPort();
        }
        #endregion
    }
}
