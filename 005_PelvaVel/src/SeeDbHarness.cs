/*
 * Holds one harness record: a string id, either generated or given, a few text fields, an external
 * flag, and owned lists of branches, port nodes, connective devices and user properties. Setters
 * mark the record modified only when tracking is on and the value changes, and ReadData turns
 * tracking off while loading. Write and ReadData use the same fixed field order with no version
 * branches of their own and pass dataVersion on to the nested lists. IsModified and
 * ResetModifiedFlag cover the record and all four nested objects.
 */
using System;
using System.IO;

namespace PelvaVel
{
    public class SeeDbHarness : SeeDbData, ISeeKeyData<string>
    {
        private bool external;
        private bool modified;

        private string id = "";
        private string externalId = "";
        private string section = "";
        private string solution = "";
        private string version = "";
        private string description = "";

        private SeeDbBranches branches = new SeeDbBranches();
        private SeeDbPortNodes portNodes = new SeeDbPortNodes();
        private SeeDbConnectiveDevices connectiveDevices = new SeeDbConnectiveDevices();

        private SeeDbUserProperties userProperties = new SeeDbUserProperties();
        private bool useModifyFlag = true;

        /// <summary>
        /// Gives a new GUID string as the id; Read uses this constructor, and ReadData then
        /// replaces that id with the stored one.
        /// </summary>
        public SeeDbHarness() : base() { id = Guid.NewGuid().ToString(); }

        /// <summary>
        /// Uses the given id as it is; no GUID is created.
        /// </summary>
        public SeeDbHarness(string _id)
        {
            id = _id;
        }

        /// <summary>
        /// Only the constructors and ReadData set the id, so it never marks the record modified.
        /// </summary>
        public string Id
        {
            get { return id; }
        }

        public string ExternalId
        {
            get { return externalId; }
            set
            {
                if (useModifyFlag)
                {
                    if (externalId != value)
                        modified = true;
                }
                externalId = value;
            }
        }

        public string Section
        {
            get { return section; }
            set
            {
                if (useModifyFlag)
                {
                    if (section != value)
                        modified = true;
                }
                section = value;
            }
        }

        public string Solution
        {
            get { return solution; }
            set
            {
                if (useModifyFlag)
                {
                    if (solution != value)
                        modified = true;
                }
                solution = value;
            }
        }

        public string Version
        {
            get { return version; }
            set
            {
                if (useModifyFlag)
                {
                    if (version != value)
                        modified = true;
                }
                version = value;
            }
        }

        public string Description
        {
            get { return description; }
            set
            {
                if (useModifyFlag)
                {
                    if (description != value)
                        modified = true;
                }
                description = value;
            }
        }

        public bool External
        {
            get { return external; }
            set
            {
                if (useModifyFlag)
                {
                    if (external != value)
                        modified = true;
                }
                external = value;
            }
        }

        public SeeDbUserProperties UserProperties
        {
            get { return userProperties; }
        }

        public SeeDbBranches Branches
        {
            get
            { return branches; }
        }

        public SeeDbPortNodes PortNodes
        {
            get
            { return portNodes; }
        }
        public SeeDbConnectiveDevices ConnectiveDevices
        {
            get
            { return connectiveDevices; }
        }

        /// <summary>
        /// The order must match ReadData: id, the five strings, External, then branches, port
        /// nodes, connective devices and user properties.
        /// </summary>
        public override void Write(BinaryWriter writer)
        {
            if (writer == null)
                return;

            writer.Write(id);
            writer.Write(externalId);
            writer.Write(section);
            writer.Write(solution);
            writer.Write(version);
            writer.Write(description);
            writer.Write(external);
            branches.Write(writer);
            portNodes.Write(writer);
            connectiveDevices.Write(writer);
            UserProperties.Write(writer);
        }

        /// <summary>
        /// Returns null only for a null reader.
        /// </summary>
        public static SeeDbHarness Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;
            SeeDbHarness ch = new SeeDbHarness();
            ch.ReadData(reader, dataVersion);
            return ch;
        }

        /// <summary>
        /// Returns true at the first of these that reports a change: its own flag, branches, port
        /// nodes, connective devices or user properties.
        /// </summary>
        public bool IsModified()
        {
            if (modified)
                return true;

            if (branches.IsModified())
                return true;
            if (portNodes.IsModified())
                return true;
            if (connectiveDevices.IsModified())
                return true;
            return userProperties.IsModified();
        }

        public void ResetModifiedFlag()
        {
            modified = false;
            branches.ResetModifiedFlag();
            portNodes.ResetModifiedFlag();
            connectiveDevices.ResetModifiedFlag();
            userProperties.ResetModifiedFlag();
        }

        protected override void ReadData(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return;

            // Tracking is off during the load so that stored values do not set modified; the
            // previous setting is restored afterwards.
            bool _modifyFlag = useModifyFlag;
            useModifyFlag = false;

            // Assigned to the field because Id has no setter; this overwrites the GUID made by the
            // default constructor.
            id = reader.ReadString();
            ExternalId = reader.ReadString();
            Section = reader.ReadString();
            Solution = reader.ReadString();
            Version = reader.ReadString();
            Description = reader.ReadString();
            External = reader.ReadBoolean();

            Branches.Read(reader, dataVersion);
            PortNodes.Read(reader, dataVersion);
            ConnectiveDevices.Read(reader, dataVersion);
            UserProperties.Read(reader, dataVersion);

            useModifyFlag = _modifyFlag;
        }

        protected override SeeDbData CreateDbData()
        {
            return new SeeDbHarness();
        }
    }
}
