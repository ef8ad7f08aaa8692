/*
 * Drawing information entry: a keyed record holding an id, a description, a value and read-only
 * and external flags, saved to binary in that order. Setters raise a modified flag only when the
 * value really changes, and ReadData turns that tracking off while loading so a freshly read or
 * cloned entry starts unmodified. The static Read builds a new entry and fills it from the stream;
 * IsModified and ResetModifiedFlag let the owning list check and clear changes.
 */
using System;
using System.IO;

namespace PelvaVel
{
    //-------------------------------------------------------------------------
    public class SeeDbDrawingInfo : SeeDbData, ISeeKeyData<string>
    {
        /// <summary>
        /// Key of the entry in keyed lists; it has no setter, so after construction only ReadData
        /// changes it.
        /// </summary>
        private string id               = "";
        private string description      = "";
        private string value            = "";
        private bool readOnly           = false;
        private bool external           = false;
        /// <summary>
        /// Set by the property setters when a value changes; cleared through ResetModifiedFlag.
        /// </summary>
        private bool modified           = false;
        /// <summary>
        /// When false, setters assign without raising the modified flag; ReadData clears it while
        /// loading.
        /// </summary>
        private bool useModifyFlag      = true;

        // -----------------------------------------------------------------------------------------
        public SeeDbDrawingInfo()
        {
            // An entry made this way gets a new GUID string as its key.
            id = Guid.NewGuid().ToString();
        }
        // -----------------------------------------------------------------------------------------
        public SeeDbDrawingInfo(string _id)
        {
            id = _id;
        }
        // -----------------------------------------------------------------------------------------
        public SeeDbDrawingInfo(string _description, string _value)
        {
            id              = Guid.NewGuid().ToString();
            description     = _description;
            value           = _value;
        }
        // -----------------------------------------------------------------------------------------
        public SeeDbDrawingInfo(string _id, string _description, string _value, bool _readOnly)
        {
            id              = _id;
            description     = _description;
            value           = _value;
            readOnly        = _readOnly;
        }

        #region Properties

        // -----------------------------------------------------------------------------------------
        public string Id
        {
            get { return id; }
        }

        // -----------------------------------------------------------------------------------------
        public string Description
        {
            get { return description; }
            set
            {
                // Comparison is ordinal string equality, so setting the same text again leaves the
                // flag unchanged.
                if (this.useModifyFlag && this.description != value)
                {
                    modified = true;
                }
                this.description = value;
            }
        }

        // -----------------------------------------------------------------------------------------
        public string Value
        {
            get { return value; }
            set
            {
                if (this.useModifyFlag && this.value != value)
                {
                    modified = true;
                }
                this.value = value;
            }
        }

        // -----------------------------------------------------------------------------------------
        public bool ReadOnly
        {
            get { return readOnly; }
            set
            {
                // Same change check as the string setters: the flag is raised only on an actual
                // toggle.
                if (this.useModifyFlag && this.readOnly != value)
                {
                    modified = true;
                }
                this.readOnly = value;
            }
        }

        // -----------------------------------------------------------------------------------------
        public bool External
        {
            get { return external; }
            set
            {
                if (this.useModifyFlag && this.external != value)
                {
                    modified = true;
                }
                this.external = value;
            }
        }

        #endregion

        #region Methods
        // -----------------------------------------------------------------------------------------
        public override void Write(BinaryWriter _writer)
        {
            if (_writer == null)
            {
                return;
            }

            // Field order here must match ReadData exactly: three strings then two booleans.
            _writer.Write(id);
            _writer.Write(description);
            _writer.Write(value);
            _writer.Write(readOnly);
            _writer.Write(external);
        }

        // -----------------------------------------------------------------------------------------
        public static SeeDbDrawingInfo Read(BinaryReader _reader, int _dataVersion)
        {
            if (_reader == null)
            {
                return null;
            }

            // The default constructor assigns a GUID id that ReadData then replaces with the
            // stored one.
            SeeDbDrawingInfo newData = new SeeDbDrawingInfo();
            newData.ReadData(_reader, _dataVersion);

            return newData;
        }
        // -----------------------------------------------------------------------------------------
        public bool IsModified()
        {
            // Reports only this entry's own flag; it holds no nested collections to check.
            return modified;
        }

        // -----------------------------------------------------------------------------------------
        public void ResetModifiedFlag()
        {
            modified = false;
        }

        // -----------------------------------------------------------------------------------------
        protected override void ReadData(BinaryReader _reader, int _dataVersion)
        {
            if (_reader == null)
            {
                return;
            }

            // The previous tracking state is restored afterwards, so loading does not change later
            // setter behaviour.
            bool savedUsemodifyFlag = this.useModifyFlag;
            this.useModifyFlag = false;

            id              = _reader.ReadString();
            description     = _reader.ReadString();
            value           = _reader.ReadString();
            readOnly        = _reader.ReadBoolean();
            external        = _reader.ReadBoolean();
            this.useModifyFlag = savedUsemodifyFlag;
        }

        // -----------------------------------------------------------------------------------------
        protected override SeeDbData CreateDbData()
        {
            // Used by the base Clone so copies come out as SeeDbDrawingInfo rather than the base
            // type.
            return new SeeDbDrawingInfo();
        }

        #endregion
    }
}
