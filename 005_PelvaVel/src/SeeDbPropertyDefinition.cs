/*
 * Definition of a property, pairing an id with a description, saved to binary as the id then the
 * description. SeeDbPartNumbers looks definitions up by id to give a property its description.
 * Changing Description raises a modified flag only on a real change, and ReadData suspends that
 * tracking while loading.
 */
using System;
using System.IO;

namespace PelvaVel
{
    //-------------------------------------------------------------------------
    public class SeeDbPropertyDefinition : SeeDbData, ISeeKeyData<string>
    {
        /// <summary>
        /// Key in SeeDbPropertyDefinitions; no setter exists, so it is fixed after construction or
        /// loading.
        /// </summary>
        private string id = "";
        private string description = "";
        private bool modified = false;
        private bool useModifyFlag = true;

        // -----------------------------------------------------------------------------------------
        public SeeDbPropertyDefinition()
        {
            // Without an explicit id, a new GUID string is used, so a definition made this way
            // gets its own key.
            id = Guid.NewGuid().ToString();
        }
        // -----------------------------------------------------------------------------------------
        public SeeDbPropertyDefinition(string _description)
        {
            id = Guid.NewGuid().ToString();
            description = _description;
        }
        // -----------------------------------------------------------------------------------------
        public SeeDbPropertyDefinition(string _id, string _description)
        {
            id = _id;
            description = _description;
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
                // Ordinal comparison, so a change of case alone, e.g. "Color" to "color", still
                // sets the flag.
                if (this.useModifyFlag && this.description != value)
                {
                    modified = true;
                }
                this.description = value;
            }
        }

        #endregion

        #region Methods
        // -----------------------------------------------------------------------------------------
        public override void Write(BinaryWriter writer)
        {
            if (writer == null)
            {
                return;
            }

            // Order must match ReadData: id, then description.
            writer.Write(id);
            writer.Write(description);
        }

        // -----------------------------------------------------------------------------------------
        public static SeeDbPropertyDefinition Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
            {
                return null;
            }

            SeeDbPropertyDefinition newData = new SeeDbPropertyDefinition();
            // ReadData overwrites the constructor's GUID with the stored id.
            newData.ReadData(reader, dataVersion);

            return newData;
        }
        // -----------------------------------------------------------------------------------------
        public bool IsModified()
        {
            return modified;
        }

        // -----------------------------------------------------------------------------------------
        public void ResetModifiedFlag()
        {
            modified = false;
        }

        // -----------------------------------------------------------------------------------------
        protected override void ReadData(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
            {
                return;
            }

            // Tracking is switched off and later restored to its saved state, not forced back on.
            bool savedUsemodifyFlag = this.useModifyFlag;
            this.useModifyFlag = false;

            id = reader.ReadString();
            description = reader.ReadString();

            this.useModifyFlag = savedUsemodifyFlag;
        }

        // -----------------------------------------------------------------------------------------
        protected override SeeDbData CreateDbData()
        {
            // Lets the base Clone create a SeeDbPropertyDefinition as the copy target.
            return new SeeDbPropertyDefinition();
        }

        #endregion
    }
}
