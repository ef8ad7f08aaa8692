/*
 * Part number record identified by its class name and name, holding a list of property values. Its
 * Id is not stored but built from the two names in lower case, so lookups through keyed lists
 * ignore case. It saves name, class name and property list to binary and reads them back in that
 * order, and reports changes of itself or of its property list.
 */
using System.IO;

namespace PelvaVel
{
    //-------------------------------------------------------------------------
    public class SeeDbPartNumber : SeeDbData, ISeeKeyData<string>
    {
        private bool modified = false;
        private string name = "";
        private string className = "";
        private SeeDbProperties propertyList = new SeeDbProperties();
        private bool useModifyFlag = true;

        // -----------------------------------------------------------------------------------------
        public SeeDbPartNumber()
        {
        }
        // -----------------------------------------------------------------------------------------
        public SeeDbPartNumber(string _name, string _className)
        {
            name = _name;
            className = _className;
        }
        #region Properties

        // -----------------------------------------------------------------------------------------
        public string Id
        {
            // Computed on each call from the current class name and name, e.g. class "Relay" and
            // name "K1" give "[relay][k1]".
            get { return GenerateId(className, name); }
        }

        // -----------------------------------------------------------------------------------------
        public string Name
        {
            get { return name; }
        }

        // -----------------------------------------------------------------------------------------
        public string ClassName
        {
            get { return className; }
        }

        // -----------------------------------------------------------------------------------------
        public SeeDbProperties PropertyList
        {
            get { return propertyList; }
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

            writer.Write(name);
            writer.Write(className);
            // Property values follow the two strings, so their layout is part of this record's
            // format.
            propertyList.Write(writer);
        }

        // -----------------------------------------------------------------------------------------
        public static SeeDbPartNumber Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
            {
                return null;
            }

            SeeDbPartNumber newData = new SeeDbPartNumber();
            newData.ReadData(reader, dataVersion);

            return newData;
        }
        // -----------------------------------------------------------------------------------------
        public bool IsModified()
        {
            // True if this record's own flag is set or its property list reports a change.
            if (modified)
            {
                return true;
            }
            return propertyList.IsModified();
        }

        // -----------------------------------------------------------------------------------------
        public void ResetModifiedFlag()
        {
            // Clears this record's flag and the property list's flag together.
            modified = false;
            propertyList.ResetModifiedFlag();
        }

        // -----------------------------------------------------------------------------------------
        internal static string GenerateId(string _className, string _partNumber)
        {
            // Lower-casing both parts makes ids equal for names differing only in case; the
            // brackets keep the two parts apart, so class "ab" with name "c" and class "a" with
            // name "bc" give different ids.
            return "[" + _className.ToLower() + "]" + "[" + _partNumber.ToLower() + "]";
        }

        // -----------------------------------------------------------------------------------------
        protected override void ReadData(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
            {
                return;
            }

            bool savedUsemodifyFlag = this.useModifyFlag;
            this.useModifyFlag = false;

            this.name = reader.ReadString();
            this.className = reader.ReadString();
            // The property list clears itself before reading, per SeeDbProperties.Read, so it ends
            // with exactly the stored values.
            this.propertyList.Read(reader, dataVersion);

            this.useModifyFlag = savedUsemodifyFlag;
        }

        // -----------------------------------------------------------------------------------------
        protected override SeeDbData CreateDbData()
        {
            // Lets the base Clone create a SeeDbPartNumber as the copy target.
            return new SeeDbPartNumber();
        }

        #endregion
    }
}
