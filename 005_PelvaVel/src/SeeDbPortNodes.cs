using System;
using System.IO;

namespace PelvaVel
{
    /// <summary>
    /// Database port node list class.
    /// </summary>
    public class SeeDbPortNodes : SeeDictionaryList<string, SeeDbPortNode>
    {
        #region Constructor (2)

        /// <summary>
        /// Initializes a new instance of the <see cref="SeeDbPortNodes" /> class.
        /// </summary>
        public SeeDbPortNodes()
            : base()
        { 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SeeDbPortNodes" /> class.
        /// </summary>
        /// <param name="list">The list.</param>
        public SeeDbPortNodes(SeeDbPortNodes list)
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
            // The Int32 count comes first, then each node in list order, matching Read.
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
            SeeDbPortNode item = null;
            while (counter < count)
            {
                item = SeeDbPortNode.Read(reader, dataVersion);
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
        /// Finds the port node.
        /// </summary>
        /// <param name="_portNodeId">The port node identifier.</param>
        /// <returns>SeeDbPortNode.</returns>
        public SeeDbPortNode FindPortNode(string _portNodeId)
        {
            // A null or empty id returns null without a lookup.
            if (string.IsNullOrEmpty(_portNodeId) == true)
            {
                return null;
            }

            return Find(_portNodeId);
        }
        #endregion
    }

    /// <summary>
    /// Database port node class.
    /// </summary>
    public class SeeDbPortNode : SeeDbData, ISeeKeyData<string>
    {
        #region Fields (7)

        /// <summary>
        /// The is external.
        /// </summary>
        private bool external = false;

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
        /// Type of the node.
        /// </summary>
        private SeePortNodeType nodeType = SeePortNodeType.BranchLink;

        /// <summary>
        /// The port links.
        /// </summary>
        private SeeList<string> portLinks = new SeeList<string>();

        /// <summary>
        /// Flag for the modified handling.
        /// </summary>
        private bool useModifyFlag = true;

        #endregion

        #region Constructor (2)

        /// <summary>
        /// Initializes a new instance of the <see cref="SeeDbPortNode" /> class.
        /// </summary>
        public SeeDbPortNode()
        {
            // Each new node gets a fresh GUID string; Read overwrites it with the stored id.
            id = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SeeDbPortNode" /> class.
        /// </summary>
        /// <param name="_id">The unique identifier.</param>
        public SeeDbPortNode(string _id)
        {
            // The id is taken as given and must not be null when Write runs.
            id = _id;
        }
        #endregion

        #region Accessors (5)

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
        /// Get or set the node.
        /// </summary>
        public SeePortNodeType NodeType
        {
            get
            {
                return nodeType;
            } 
            set
            {
                if (useModifyFlag == true)
                {
                    if (nodeType != value)
                    {
                        modified = true;
                    }
                }
 
                nodeType = value;
            }
        }

        /// <summary>
        /// Get or set the external.
        /// </summary>
        public bool External
        {
            get 
            { 
                return external; 
            }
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
        /// Get port links.
        /// </summary>
        public SeeList<string> PortLinks
        {
            get
            {
                return portLinks;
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
            writer.Write(id);
            writer.Write(externalId);
            // The node type is stored as one byte, so its numeric value must stay within 0 to 255.
            // ReadData reads it back through ReadEnumValue.
            writer.Write((byte)NodeType);
            writer.Write(external);
            // Links are written as an Int32 count followed by one string per link, and no link may
            // be null.
            writer.Write(portLinks.Count);
            for (int counter = 0; counter < portLinks.Count; counter++)
            {
              writer.Write(portLinks[counter]);
            }
        }

        /// <summary>
        /// Read the object data from binary file.
        /// </summary>
        /// <param name="reader">Binary file to read from.</param>
        /// <param name="dataVersion">The data version.</param>
        /// <returns></returns>
        public static SeeDbPortNode Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
            {
                return null;
            }

            // The stored id replaces the constructor's GUID in ReadData.
            SeeDbPortNode connectiveDevice = new SeeDbPortNode();
            connectiveDevice.ReadData(reader, dataVersion);
            return connectiveDevice;
        }

        /// <summary>
        /// Determines whether the port node is modified.
        /// 
        /// This method is needed to check if the portn ode has been modified
        /// (via SeeDbPortNodes::Apply) after it has been written to the share memory
        /// and read back again (classification of new / modified / deleted elements).
        /// 
        /// Unfortunately after the call of Apply, the portnode becomes
        /// modified in any case and the distinction of modified / unmodified
        /// portnode is not possible anymore.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if complete data set is modified; otherwise, <c>false</c>.
        /// </returns>
        public bool IsModified()
        {
            // True if the node's own fields or its link list changed.
            if (modified == true)
            {
                return true;
            }

            if (portLinks.IsModified() == true)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Resets the modified flag.
        /// </summary>
        public void ResetModifiedFlag()
        {
            // Clears both the node's flag and the link list's flag; a later change to either sets
            // it again.
            modified = false;
            portLinks.ResetModifiedFlag();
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
            NodeType = (SeePortNodeType)ReadEnumValue(reader, dataVersion, true);
            External = reader.ReadBoolean();

            // Old links are removed so that reading replaces them rather than appending.
            PortLinks.Clear();

            int counter = 0;
            int count = reader.ReadInt32();
            while (counter < count)
            {
              PortLinks.Add(reader.ReadString());
              ++counter;
            }

            // Link changes go through the list's own flag, which useModifyFlag does not cover, so
            // it is reset after the Clear and Adds.
            PortLinks.ResetModifiedFlag();

            useModifyFlag = saveFlag;
        }

        /// <summary>
        /// Creates the object data for data exchange.
        /// </summary>
        /// <returns>Object data.</returns>
        protected override SeeDbData CreateDbData()
        {
            // The created node has a new GUID id.
            return new SeeDbPortNode();
        }
        #endregion
    }
}
