using System;
using System.IO;

namespace PelvaVel
{
    /// <summary>
    /// Database connective device list class.
    /// </summary>
    public class SeeDbConnectiveDevices : SeeList<SeeDbConnectiveDevice>
    {
        #region Constructor (2)

        /// <summary>
        /// Initializes a new instance of the <see cref="SeeDbConnectiveDevices" /> class.
        /// </summary>
        public SeeDbConnectiveDevices()
            : base()
        { 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SeeDbConnectiveDevices" /> class.
        /// </summary>
        /// <param name="list">The list.</param>
        public SeeDbConnectiveDevices(SeeDbConnectiveDevices list)
            : base()
        {
            AddRange(list);
        }

        #endregion

        #region Methods public (2)

        /// <summary>
        /// Write the list data to a binary file.
        /// </summary>
        /// <param name="writer">Binary file to write.</param>
        public void Write(BinaryWriter writer)
        {
            // A null writer writes nothing, not even the count, so a reader of the same stream
            // would go out of step.
            if (writer == null)
            {
                return;
            }

            // The data format for this list contains the list count and all elements.

            writer.Write(Count);
            // The Int32 count comes first, then each device in list order; Read relies on exactly
            // this layout.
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
            SeeDbConnectiveDevice item = null;
            while (counter < count)
            {
                // Every pass consumes one device from the stream. With a non-null reader this Read
                // never returns null, so the check only guards the Add.
                item = SeeDbConnectiveDevice.Read(reader, dataVersion);
                if (item != null)
                {
                    Add(item);
                }

                ++counter;
            }
        }

        #endregion
    }

    /// <summary>
    /// Database connective device class.
    /// </summary>
    public class SeeDbConnectiveDevice : SeeDbData
    {
        #region Fields (13)

        /// <summary>
        /// The is external.
        /// </summary>
        private bool external = false;

        /// <summary>
        /// The modified flag.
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
        /// The function.
        /// </summary>
        private string function = "";

        /// <summary>
        /// The location.
        /// </summary>
        private string location = "";

        /// <summary>
        /// The product.
        /// </summary>
        private string product = "";

        /// <summary>
        /// The type of the component.
        /// </summary>
        private string componentType = "";

        /// <summary>
        /// The part number.
        /// </summary>
        private string partNumber = "";

        /// <summary>
        /// The part number class.
        /// </summary>
        private string partNumberClass = "";

        /// <summary>
        /// The ports.
        /// </summary>
        private SeeDbPorts ports = new SeeDbPorts();

        /// <summary>
        /// The user properties.
        /// </summary>
        private SeeDbUserProperties userProperties = new SeeDbUserProperties();

        /// <summary>
        /// Flag for the modified handling.
        /// </summary>
        private bool useModifyFlag = true;

        #endregion

        #region Constructor (2)

        /// <summary>
        /// Initializes a new instance of the <see cref="SeeDbConnectiveDevice" /> class.
        /// </summary>
        public SeeDbConnectiveDevice()
        {
            // Each new device gets a fresh GUID string; Read overwrites it with the stored id.
            id = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SeeDbConnectiveDevice" /> class.
        /// </summary>
        /// <param name="_id">The unique identifier.</param>
        public SeeDbConnectiveDevice(string _id)
        {
            // The id is taken as given. It must not be null when Write runs, because
            // BinaryWriter.Write(string) throws on null.
            id = _id;
        }
        #endregion

        #region Accessors (11)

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
                // Tracking rule for every setter: the flag is set only when tracking is on and the
                // value differs, so assigning the same value leaves it unchanged. This class never
                // clears the flag once set.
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
        /// Get or setthe is external.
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

        /// <summary>
        /// Get or set the function.
        /// </summary>
        public string Function
        {
            get { return function; }
            set
            {
                if (useModifyFlag == true)
                {
                    if (function != value)
                    {
                        modified = true;
                    }
                }
                function = value;
            }
        }

        /// <summary>
        /// Get or set the location.
        /// </summary>
        public string Location
        {
            get { return location; }
            set
            {
                if (useModifyFlag == true)
                {
                    if (location != value)
                    {
                        modified = true;
                    }
                }
                location = value;
            }
        }

        /// <summary>
        /// Get or set the product.
        /// </summary>
        public string Product
        {
            get { return product; }
            set
            {
                if (useModifyFlag == true)
                {
                    if (product != value)
                    {
                        modified = true;
                    }
                }
                product = value;
            }
        }

        /// <summary>
        /// Get or set the type of the component.
        /// </summary>
        public string ComponentType
        {
            get { return componentType; }
            set
            {
                if (useModifyFlag == true)
                {
                    if (componentType != value)
                    {
                        modified = true;
                    }
                }
                componentType = value;
            }
        }

        /// <summary>
        /// Get or set the part number.
        /// </summary>
        public string PartNumber
        {
            get { return partNumber; }
            set
            {
                if (useModifyFlag == true)
                {
                    if (partNumber != value)
                    {
                        modified = true;
                    }
                }
                partNumber = value;
            }
        }

        /// <summary>
        /// Get or set the part number class.
        /// </summary>
        public string PartNumberClass
        {
            get { return partNumberClass; }
            set
            {
                if (useModifyFlag == true)
                {
                    if (partNumberClass != value)
                    {
                        modified = true;
                    }
                }
                partNumberClass = value;
            }
        }

        /// <summary>
        /// Get user properties (= color override).
        /// </summary>
        public SeeDbUserProperties UserProperties
        {
            get
            {
                return userProperties;
            }
        }

        /// <summary>
        /// Get the ports assigned to this object.
        /// </summary>
        public SeeDbPorts Ports
        {
            get { return ports; }
        }
        #endregion

        #region Methods public (3)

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
            // The order must match ReadData exactly: id, externalId, function, location, product,
            // componentType, partNumber, partNumberClass, external, ports, user properties.
            // Strings are length-prefixed, and none may be null.
            writer.Write(id);
            writer.Write(externalId);
            writer.Write(function);
            writer.Write(location);
            writer.Write(product);
            writer.Write(componentType);
            writer.Write(partNumber);
            writer.Write(partNumberClass);
            writer.Write(external);

            // Ports and user properties follow as nested records, with the ports carrying their
            // own count prefix.
            ports.Write(writer);
            UserProperties.Write(writer);
        }

        /// <summary>
        /// Read the object data from binary file.
        /// </summary>
        /// <param name="reader">Binary file to read from.</param>
        /// <param name="dataVersion">The data version.</param>
        /// <returns></returns>
        public static SeeDbConnectiveDevice Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
            {
                return null;
            }

            // The constructor's GUID is replaced by the stored id inside ReadData.
            SeeDbConnectiveDevice connectiveDevice = new SeeDbConnectiveDevice();
            connectiveDevice.ReadData(reader, dataVersion);
            return connectiveDevice;
        }

        /// <summary>
        /// Determines whether the connective device is modified.
        /// 
        /// This method is needed to check if the connective device has been modified
        /// (via SeeDbConnectiveDevice::Apply) after it has been written to the share memory
        /// and read back again (classification of new / modified / deleted elements).
        /// 
        /// Unfortunately after the call of Apply, the connective device becomes
        /// modified in any case and the distinction of modified / unmodified
        /// connective device is not possible anymore.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if complete data set is modified; otherwise, <c>false</c>.
        /// </returns>
        public bool IsModified()
        {
            // True if the device's own fields changed, or if the ports list or the user properties
            // report a change.
            if (modified == true)
            {
                return true;
            }

            if (ports.IsModified() == true)
            {
                return true;
            }

            return userProperties.IsModified();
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
            // Tracking is switched off while loading so stored values do not count as changes. The
            // previous setting is restored afterwards rather than forced on.
            bool saveFlag = useModifyFlag;
            useModifyFlag = false;
            // Id has no setter, so the field is assigned directly.
            id = reader.ReadString();
            ExternalId = reader.ReadString();
            Function = reader.ReadString();
            Location = reader.ReadString();
            Product = reader.ReadString();
            ComponentType = reader.ReadString();
            PartNumber = reader.ReadString();
            PartNumberClass = reader.ReadString();
            External = reader.ReadBoolean();

            // dataVersion is passed on only to ports and user properties. SeeDbPorts.Read clears
            // that list's modified flag after loading.
            Ports.Read(reader, dataVersion);
            UserProperties.Read(reader, dataVersion);

            useModifyFlag = saveFlag;
        }

        /// <summary>
        /// Creates the object data for data exchange.
        /// </summary>
        /// <returns>Object data.</returns>
        protected override SeeDbData CreateDbData()
        {
            // The created device has a new GUID id.
            return new SeeDbConnectiveDevice();
        }
        #endregion
    }
}
