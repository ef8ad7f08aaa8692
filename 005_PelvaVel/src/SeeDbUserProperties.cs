using System;
using System.IO;
using System.Collections.Specialized;
using System.Collections;

namespace PelvaVel
{
    /// <summary>
    /// contains user defined properties as name value pairs
    /// </summary>
    public class SeeDbUserProperties : SeeDbData
    {
        #region member variables
        /// <summary>
        /// StringDictionary treats keys case-insensitively and stores them lowercased, so names
        /// come back in lower case from AttributeNames and in the file.
        /// </summary>
        private StringDictionary userProperties = new StringDictionary();
        private bool modified = false;
        private bool useModifyFlag = true;
        #endregion

        #region constructor and destructor

        /// <summary>
        /// constructor
        /// </summary>
        public SeeDbUserProperties()
        {
        }
        #endregion

        #region Properties / Indexers
        public System.Boolean IsEmpty
        {
            get
            {
                if (userProperties.Count > 0)
                    return false;
                return true;
            }
        }
        
     
        public ICollection AttributeNames
        {
            get
            {
                return this.userProperties.Keys;
            }
        }


        /// <summary>
        /// A missing name returns an empty string, so here an absent property looks the same as one
        /// set to "".
        /// </summary>
        public string GetPropertyValue(string AttributeName)
        {
            if (this.userProperties.ContainsKey(AttributeName))
                return this.userProperties[AttributeName];
            return string.Empty;
        }

        public void SetPropertyValue(string AttributeName, string Value)
        {
            // A new name always marks the object modified, even with an empty value; an existing
            // name marks it only when its value changes.
            if (this.useModifyFlag)
            {
                // check if value is initialized
                if (this.userProperties.ContainsKey(AttributeName))
                {
                    if (this.userProperties[AttributeName] != Value)
                    {
                        this.modified = true;
                    }
                }
                else
                {
                    this.modified = true;
                }
                
            }
            // This adds the name if it is missing or overwrites the existing value;
            // StringDictionary throws for a null name.
            this.userProperties[AttributeName] = Value;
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

            // write count
            writer.Write(this.userProperties.Count);

            // write data
            foreach (DictionaryEntry entry in this.userProperties)
            {
                // Pairs follow the dictionary's enumeration order, which is not sorted; ReadData
                // does not depend on that order.
                writer.Write(entry.Key.ToString());
                writer.Write(entry.Value.ToString());
            }
        }

        /// <summary>
        /// read user properites from binary reader
        /// </summary>
        public void Read(BinaryReader reader, int dataVersion)
        {
            // This is the public entry point to ReadData, which is protected.
            ReadData(reader, dataVersion);
        }

        #endregion

        #region ISeeModified methods

        /// <summary>
        /// determines whether the user properties were modified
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

        #region ISeeDbData member

        /// <summary>
        /// read add instance from binary reader
        /// </summary>
        protected override void ReadData(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
            {
                return;
            }

            // clear the user properties
            userProperties.Clear();

            // deactivate modify flag
            bool orgUseModifyFlag = useModifyFlag;
            // Values go through SetPropertyValue, so flagging is off to keep loaded properties
            // unmodified. The clear above does not reset the modified flag.
            useModifyFlag = false;


            // get count
            int nCount = reader.ReadInt32();

            // read user properties
            for (int i = 0; i < nCount; i++)
            {
                // The layout is the same for every dataVersion: a count, then key and value
                // strings in pairs.
                string key = reader.ReadString();
                string value = reader.ReadString();
                SetPropertyValue(key, value);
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
            return new SeeDbUserProperties();
        }
        #endregion
    }
}
