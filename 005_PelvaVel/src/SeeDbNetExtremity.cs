using System;
using System.IO;

namespace PelvaVel
{
    /// <summary>
    /// managed list for db net extemitities
    /// </summary>
    public class SeeDbNetExtremities : SeeDictionaryList<string, SeeDbNetExtremity>
    {
        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public SeeDbNetExtremities()
        {
        }

        /// <summary>
        /// constructor
        /// </summary>
        public SeeDbNetExtremities(SeeDbNetExtremities list)
        {
            AddRange(list);
        }

        #endregion

        /// <summary>
        /// Write list to binary
        /// </summary>
        public void Write(BinaryWriter writer)
        {
            if (writer == null)
            {
                return;
            }
            // The count comes first so Read knows how many items follow; items are then written in
            // list order, which is the order Read adds them back.
            writer.Write(Count);

            for (int si = 0; si < Count; si++)
            {
                this[si].Write(writer);
            }
        }

        /// <summary>
        /// Read list from binary writer
        /// </summary>
        public void Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
            {
                return;
            }
            // Reading replaces the current contents rather than merging into them.
            Clear();

            // This must be the count written by Write, since the loop reads exactly this many
            // items.
            int nCount = reader.ReadInt32();

            for (int si = 0; si < nCount; si++)
            {
                // create new database object and read it from binary
                SeeDbNetExtremity siData = SeeDbNetExtremity.Read(reader, dataVersion);

                // SeeDbNetExtremity.Read returns null only for a null reader, which is ruled out
                // above, so every item read is added.
                if (siData != null)
                {
                    // add data to list
                    Add(siData);
                }
            }

            // Freshly loaded data counts as unmodified, so a later change check only sees edits
            // made after loading.
            modified = false;
        }

        /// <summary>
        /// Find net extremity with given id
        /// </summary>
        public SeeDbNetExtremity FindDbNetExtremity(string _extremityId)
        {
            // Null or empty ids return null without a lookup.
            if (String.IsNullOrEmpty(_extremityId))
            {
                return null;
            }
            return Find(_extremityId);
        }

        /// <summary>
        /// determines whether a net extremity with specified component and connection text is in the list
        /// </summary>
        public SeeDbNetExtremity FindDbNetExtremity(long _componentId, string _connectionText, bool _onlyEmptyConnectionId = false)
        {
            // This is a linear scan where the first match in list order wins and the connection
            // text is compared ignoring case. _connectionText must not be null because Equals is
            // called on it, while a null ConnectionText on an item simply does not match.
            for (int index = 0; index < Count; index++)
            {
                if (_onlyEmptyConnectionId)
                {
                    // With _onlyEmptyConnectionId set, only extremities whose ConnectionId is
                    // still 0 qualify.
                    if (this[index].ConnectionId== 0 &&
                        this[index].ComponentId == _componentId &&
                        _connectionText.Equals(this[index].ConnectionText, StringComparison.OrdinalIgnoreCase))
                    {
                        return this[index];
                    }
                }
                else
                {
                    if (this[index].ComponentId == _componentId &&
                        _connectionText.Equals(this[index].ConnectionText, StringComparison.OrdinalIgnoreCase))
                    {
                        return this[index];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// determines whether a net extremity with specified component and connection text is in the list
        /// </summary>
        public SeeDbNetExtremity FindDbNetExtremity(string _componentExternalId, string _connectionText)
        {
            // Both arguments must be non-null because Equals is called on them. Both texts are
            // compared ignoring case, and the first hit wins.
            for (int index = 0; index < Count; index++)
            {
                if (_componentExternalId.Equals(this[index].ComponentExternalId, StringComparison.OrdinalIgnoreCase) &&
                    _connectionText.Equals(this[index].ConnectionText, StringComparison.OrdinalIgnoreCase))
                {
                    return this[index];
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Contains data to net extremity element
    /// </summary>
    public class SeeDbNetExtremity : SeeDbData, ISeeKeyData<string>
    {
        #region member variables

        private long connectionId = 0L;
        private long componentId = 0L;

        private bool modified = false;

        private string id = "";
        private string name = "";
        private string componentExternalId = "";
        private string connectionText = "";
        private string groupId = "";

        /// <summary>
        /// This is turned off while loading so the setters assign values without raising the
        /// modified flag.
        /// </summary>
        private bool useModifyFlag = true;


        #endregion

        #region Constructor

        /// <summary>
        /// default constructor
        /// </summary>
        public SeeDbNetExtremity()
        {
            // Each new extremity gets a fresh GUID string as id; ReadData later overwrites it with
            // the stored id.
            id = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// constructor
        /// </summary>
        public SeeDbNetExtremity(string _name, long _connectionId, long _componentId, string _connectionText)
            : this(_name, _connectionId, "", _componentId, _connectionText)
        {
        }

        /// <summary>
        /// constructor
        /// </summary>
        public SeeDbNetExtremity(string _name, long _connectionId, string _componentExternalId, long _componentId, string _connectionText)
        {
            // Fields are set directly, so a newly built extremity starts unmodified.
            id = Guid.NewGuid().ToString();
            name = _name;
            connectionId = _connectionId;
            componentExternalId = _componentExternalId;
            componentId = _componentId;
            connectionText = _connectionText;
        }

        #endregion

        #region Properties

        /// <summary>
        /// returns id
        /// </summary>
        public string Id
        {
            // The id has no setter; it only changes in the constructors and in ReadData.
            get { return id; }
        }


        /// <summary>
        /// returns and sets name
        /// </summary>
        public string Name
        {
            get { return name; }
            set 
            {
                // A change is flagged only when flagging is on and the value actually differs, so
                // assigning the same value keeps the item unmodified. The other setters follow the
                // same rule.
                if (useModifyFlag &&
                    name != value)
                {
                    modified = true;
                }
                name = value; 
            }
        }


        /// <summary>
        /// returns and sets connection id
        /// </summary>
        public long ConnectionId
        {
            get { return connectionId; }
            set 
            {
                if (useModifyFlag &&
                   connectionId != value)
                {
                    modified = true;
                }
                connectionId = value; 
            }
        }


        /// <summary>
        /// returns and sets component external id
        /// </summary>
        public string ComponentExternalId
        {
            get { return componentExternalId; }
            set 
            {
                if (useModifyFlag &&
                   componentExternalId != value)
                {
                    modified = true;
                }
                componentExternalId = value;
            }
        }

        /// <summary>
        /// returns and sets component id
        /// </summary>
        public long ComponentId
        {
            get 
            { 
                return componentId; 
            }
            set 
            {
                if (useModifyFlag &&
                   componentId != value)
                {
                    modified = true;
                }
                componentId = value;
            }
        }

        /// <summary>
        /// returns and sets connection text
        /// </summary>
        public string ConnectionText
        {
            get { return connectionText; }
            set 
            {
                if (useModifyFlag &&
                   connectionText != value)
                {
                    modified = true;
                }
                connectionText = value; 
            }
        }

        /// <summary>
        /// returns and sets group id
        /// </summary>
        public string GroupId
        {
            get { return groupId; }
            set 
            {
                if (useModifyFlag &&
                   groupId != value)
                {
                    modified = true;
                }
                groupId = value; 
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// write to binary writer
        /// </summary>
        public override void Write(BinaryWriter writer)
        {
            if (writer == null)
            {
                return;
            }

            // The field order here is the file layout and must stay in step with ReadData.
            writer.Write(id);
            writer.Write(name);
            writer.Write(connectionId);
            writer.Write(componentExternalId);
            writer.Write(componentId);
            writer.Write(connectionText);
            // The group id is always written, but ReadData only reads it for data versions above
            // 36.
            writer.Write(groupId);
        }

        /// <summary>
        /// Read from binary to create a new SeeDbNetExtremity instance
        /// </summary>
        public static SeeDbNetExtremity Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
            {
                return null;
            }

            // The GUID made by the constructor is replaced by the stored id during ReadData.
            SeeDbNetExtremity netExtremity = new SeeDbNetExtremity();
            netExtremity.ReadData(reader, dataVersion);
            return netExtremity;
        }

        /// <summary>
        /// returns a name built from component id and connection text
        /// </summary>
        public string GetUniqueName()
        {
            string name = "";

            // The external id wins over the numeric component id when it is set. For example, id
            // 42 with text "A1" gives "42_A1", and external id "X7" with "A1" gives "X7_A1".
            if (string.IsNullOrEmpty(componentExternalId))
            {
                name = componentId.ToString() + "_" + connectionText;
            }
            else
            {
                name = componentExternalId + "_" + connectionText;
            }

            return name;
        }

        #endregion

        #region ISeeModified member

        /// <summary>
        /// determines whether the net was modified
        /// </summary>
        public bool IsModified()
        {
            return modified;
        }

        /// <summary>
        /// Reset the modified flag
        /// </summary>
        public void ResetModifiedFlag()
        {
            modified = false;
        } 

        #endregion

        #region ISeeDbData memeber

        /// <summary>
        /// read add instance from binary reader
        /// </summary>
        protected override void ReadData(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
            {
                return;
            }

            // deactivate modify flag
            bool orgUseModifyFlag = useModifyFlag;
            // Loading goes through the property setters, so flagging is turned off to keep a
            // loaded item unmodified. The previous setting is restored afterwards rather than
            // being forced to true.
            useModifyFlag = false;

            // Id has no setter, so the field is assigned directly.
            id = reader.ReadString();
            Name = reader.ReadString();
            ConnectionId = reader.ReadInt64();
            ComponentExternalId = reader.ReadString();
            ComponentId = reader.ReadInt64();
            ConnectionText = reader.ReadString();

            // Files of version 36 or lower hold no group id, so GroupId keeps its empty default.
            if (dataVersion > 36)
            {
                GroupId = reader.ReadString();
            }

            // activate modify flag
            useModifyFlag = orgUseModifyFlag;
            return;
        }

        /// <summary>
        /// create a new empty instance
        /// </summary>
        protected override SeeDbData CreateDbData()
        {
            return new SeeDbNetExtremity();
        }

        #endregion
    }
}
