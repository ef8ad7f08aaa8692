/*
 * A single property value identified by an id, saved to binary as the id then the value. Changing
 * Value raises a modified flag only when the text really differs, and ReadData suspends that
 * tracking so a loaded or cloned property starts unmodified.
 */
using System;
using System.IO;

namespace PelvaVel
{
    //-------------------------------------------------------------------------
    public class SeeDbProperty : SeeDbData, ISeeKeyData<string>
    {
        /// <summary>
        /// Key used by SeeDbProperties; it has no setter, so only the constructors and ReadData
        /// change it.
        /// </summary>
        private string id = "";
        private string value = "";
        private bool modified = false;
        private bool useModifyFlag = true;

        // -----------------------------------------------------------------------------------------
        public SeeDbProperty()
        {
            // A property made without an id gets a new GUID string.
            id = Guid.NewGuid().ToString();
        }
        // -----------------------------------------------------------------------------------------
        public SeeDbProperty(string _value)
        {
            id = Guid.NewGuid().ToString();
            value = _value;
        }
        // -----------------------------------------------------------------------------------------
        public SeeDbProperty(string _id, string _value)
        {
            id = _id;
            value = _value;
        }

        #region Properties

        // -----------------------------------------------------------------------------------------
        public string Id
        {
            get { return id; }
        }

        // -----------------------------------------------------------------------------------------
        public string Value
        {
            get { return value; }
            set
            {
                // Ordinal string comparison: assigning "10" when the value is already "10" leaves
                // the flag unchanged, while "10.0" sets it.
                if (this.useModifyFlag && this.value != value)
                {
                    modified = true;
                }
                this.value = value;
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

            // Order here must match ReadData: id, then value.
            writer.Write(id);
            writer.Write(value);
        }

        // -----------------------------------------------------------------------------------------
        public static SeeDbProperty Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
            {
                return null;
            }

            SeeDbProperty newData = new SeeDbProperty();
            // ReadData replaces the GUID the constructor assigned with the stored id.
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

            // The saved tracking state is put back afterwards rather than forced to true.
            bool savedUsemodifyFlag = this.useModifyFlag;
            this.useModifyFlag = false;

            this.id = reader.ReadString();
            this.value = reader.ReadString();

            this.useModifyFlag = savedUsemodifyFlag;
        }

        // -----------------------------------------------------------------------------------------
        protected override SeeDbData CreateDbData()
        {
            // Lets the base Clone create a SeeDbProperty as the copy target.
            return new SeeDbProperty();
        }

        #endregion
    }
}
