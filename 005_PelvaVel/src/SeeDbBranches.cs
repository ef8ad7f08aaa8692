using System;
using System.IO;

namespace PelvaVel
{
    /// <summary>
    /// Database branch list class.
    /// </summary>
    public class SeeDbBranches : SeeList<SeeDbBranch>
    {
        #region Constructor (2)

        /// <summary>
        /// Initializes a new instance of the <see cref="SeeDbBranches" /> class.
        /// </summary>
        public SeeDbBranches()
            : base()
        { 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SeeDbBranches" /> class.
        /// </summary>
        /// <param name="list">The list.</param>
        public SeeDbBranches(SeeDbBranches list)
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
            // A null writer writes nothing, not even the count.
            if (writer == null)
            {
                return;
            }

            // The data format for this list contains the list count and all elements.

            writer.Write(Count);
            // The Int32 count comes first, then each branch in list order, matching Read.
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
            SeeDbBranch item = null;
            while (counter < count)
            {
                // One branch, with all its ports and segments, is consumed per pass. With a
                // non-null reader this Read never returns null.
                item = SeeDbBranch.Read(reader, dataVersion);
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
    /// Database branch class.
    /// </summary>
    public class SeeDbBranch : SeeDbData
    {
        #region Fields (13)

        /// <summary>
        /// Indicator for the external state of the branch.
        /// </summary>
        private bool external = false;

        /// <summary>
        /// The physical length of the branch from port to port.
        /// </summary>
        private double length = 0.0;

        /// <summary>
        /// The cutting length of one branch.
        /// This length is used for the bill of material calculation.
        /// Typically this cutting length is equal to the physical length.
        /// </summary>
        private double cuttingLength = 0.0;

        /// <summary>
        /// The modified flag.
        /// </summary>
        private bool modified = false;

        /// <summary>
        /// The unique identifier.
        /// </summary>
        private string id = "";

        /// <summary>
        /// The unique external identifier.
        /// </summary>
        private string externalId = "";

        /// <summary>
        /// The segregation code.
        /// </summary>
        private string segregationCode = "";

        /// <summary>
        /// The unique identifier (external identifier) of the source port.
        /// </summary>
        private string sourcePortNode = "";

        /// <summary>
        /// The unique identifier (external identifier) of the target port.
        /// </summary>
        private string targetPortNode = "";

        /// <summary>
        /// The ports.
        /// </summary>
        private SeeDbPorts ports = new SeeDbPorts();

        /// <summary>
        /// The segments.
        /// Each branch can be split up into many segments.
        /// </summary>
        private SeeDbBranchSegments segments = new SeeDbBranchSegments();

        /// <summary>
        /// The property store of the branch.
        /// </summary>
        private SeeDbUserProperties userProperties = new SeeDbUserProperties();

        /// <summary>
        /// Flag for the modified handling.
        /// </summary>
        private bool useModifyFlag = true;

        #endregion

        #region Constructor (2)

        /// <summary>
        /// Initializes a new instance of the <see cref="SeeDbBranch" /> class.
        /// </summary>
        public SeeDbBranch() 
        {
            // Each new branch gets a fresh GUID string; Read overwrites it with the stored id.
            id = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SeeDbBranch" /> class.
        /// </summary>
        /// <param name="_id">The unique identifier.</param>
        public SeeDbBranch(string _id)
        {
            // The id is taken as given and must not be null when Write runs.
            id = _id;
        }
        #endregion

        #region Accessors (11)

        /// <summary>
        /// Get the unique identifier.
        /// </summary>
        public string Id
        {
            get { return id; }
        }

        /// <summary>
        /// Get or set the unique external identifier.
        /// </summary>
        public string ExternalId
        {
            get { return externalId; }
            set
            {
                // Same tracking rule for every setter: the flag is set only when tracking is on
                // and the value differs. This class never clears it once set.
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
        /// Get or set the length.
        /// </summary>
        public double Length
        {
            get { return length; }
            set
            {
                if (useModifyFlag == true)
                {
                    // Doubles are compared exactly, so any change sets the flag, and assigning NaN
                    // always does.
                    if (length != value)
                    {
                        modified = true;
                    }
                }
                length = value;
            }
        }

        /// <summary>
        /// Get or set the cutting length.
        /// </summary>
        public double CuttingLength
        {
            get { return cuttingLength; }
            set
            {
                if (useModifyFlag == true)
                {
                    // No code here keeps CuttingLength equal to Length; the two are set, compared
                    // and stored independently.
                    if (cuttingLength != value)
                    {
                        modified = true;
                    }
                }
                cuttingLength = value;
            }
        }

        /// <summary>
        /// Get or set the segregation code.
        /// </summary>
        public string SegregationCode
        {
            get { return segregationCode; }
            set
            {
                if (useModifyFlag == true)
                {
                    if (segregationCode != value)
                    {
                        modified = true;
                    }
                }
                segregationCode = value;
            }
        }

        /// <summary>
        /// Get or set the source port node.
        /// </summary>
        public string SourcePortNode
        {
            get { return sourcePortNode; }
            set
            {
                if (useModifyFlag == true)
                {
                    if (sourcePortNode != value)
                    {
                        modified = true;
                    }
                }
                sourcePortNode = value;
            }
        }

        /// <summary>
        /// Get or set the target port node.
        /// </summary>
        public string TargetPortNode
        {
            get { return targetPortNode; }
            set
            {
                if (useModifyFlag == true)
                {
                    if (targetPortNode != value)
                    {
                        modified = true;
                    }
                }
                targetPortNode = value;
            }
        }

        /// <summary>
        /// Get or set the external state.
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

        /// <summary>
        /// Get the segments assigned to this object.
        /// </summary>
        public SeeDbBranchSegments Segments
        {
            get { return segments; }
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
            // The order must match ReadData: id, externalId, length, cuttingLength,
            // segregationCode, sourcePortNode, targetPortNode, external, then ports, segments and
            // user properties. No string may be null.
            writer.Write(id);
            writer.Write(externalId);
            writer.Write(length);
            writer.Write(cuttingLength);
            writer.Write(segregationCode);
            writer.Write(sourcePortNode);
            writer.Write(targetPortNode);
            writer.Write(external);
            // Each nested list writes its own count, so a branch without ports still writes a zero
            // count.
            ports.Write(writer);
            segments.Write(writer);
            UserProperties.Write(writer);
        }

        /// <summary>
        /// Read the object data from binary file.
        /// </summary>
        /// <param name="reader">Binary file to read from.</param>
        /// <param name="dataVersion">The data version.</param>
        /// <returns></returns>
        public static SeeDbBranch Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
            {
                return null;
            }

            // The stored id replaces the constructor's GUID in ReadData.
            SeeDbBranch branch = new SeeDbBranch();
            branch.ReadData(reader, dataVersion);
            return branch;
        }

        /// <summary>
        /// Determines whether the complete branch data set is modified.
        /// 
        /// This method is needed to check if the branch has been modified
        /// (via SeeDbApplication::AddBranchSegments) after it has been written to the share memory
        /// and read back again (classification of new / modified / deleted elements).
        /// 
        /// Unfortunately after the call of Apply, the branch becomes
        /// modified in any case and the distinction of modified / unmodified
        /// branch is not possible anymore.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if complete data set is modified; otherwise, <c>false</c>.
        /// </returns>
        public bool IsModified()
        {
            // True if the branch's own fields changed, or if the ports list, the segments list or
            // the user properties report a change.
            if (modified == true)
            {
                return true;
            }

            if (ports.IsModified() == true)
            {
                return true;
            }

            if (segments.IsModified() == true)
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
            // Tracking is off while loading so stored values are not changes, and the saved
            // setting is restored afterwards.
            bool saveFlag = useModifyFlag;
            useModifyFlag = false;
            // Id has no setter, so the field is assigned directly.
            id = reader.ReadString();
            ExternalId = reader.ReadString();
            Length = reader.ReadDouble();
            CuttingLength = reader.ReadDouble();
            SegregationCode = reader.ReadString();
            SourcePortNode = reader.ReadString();
            TargetPortNode = reader.ReadString();
            External = reader.ReadBoolean();

            // dataVersion is passed on unchanged to the nested lists and user properties.
            Ports.Read(reader, dataVersion);
            // Segments are read after ports, matching the write order.
            Segments.Read(reader, dataVersion);

            UserProperties.Read(reader, dataVersion);

            useModifyFlag = saveFlag;
        }

        /// <summary>
        /// Creates the object data for data exchange.
        /// </summary>
        /// <returns>Object data.</returns>
        protected override SeeDbData CreateDbData()
        {
            // The created branch has a new GUID id.
            return new SeeDbBranch();
        }
        #endregion
    }
}
