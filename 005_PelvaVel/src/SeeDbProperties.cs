/*
 * Keyed list of SeeDbProperty values, keyed by property id, saved to binary as an Int32 count
 * followed by each property and reloaded by clearing the list and reading the same layout.
 */
using System.IO;

namespace PelvaVel
{
    //-------------------------------------------------------------------------
    /// <summary>
    /// Encoding property list where :<br />
    /// - key is SeeDbProperty.Id
    /// </summary>
    public class SeeDbProperties : SeeDictionaryList<string, SeeDbProperty>
    {
        // -----------------------------------------------------------
        #region Constructors

        /// <summary>
        /// constructor
        /// </summary>
        public SeeDbProperties()
        {
        }

        #endregion

        #region Methods

        // -----------------------------------------------------------
        public void Write(BinaryWriter writer)
        {
            if (writer == null)
            {
                return;
            }

            // write the number of elements
            writer.Write(Count);

            // write each element
            for (int i = 0; i < Count; i++)
            {
                this[i].Write(writer);
            }
        }

        // -----------------------------------------------------------
        public void Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
            {
                return;
            }

            // Clearing first makes Read a full replacement, which is how a part number's property
            // list ends up holding exactly the stored values.
            this.Clear();

            // read the number of elements
            int nbElements = reader.ReadInt32();

            for (int i = 0; i < nbElements; i++)
            {
                SeeDbProperty newDbData = SeeDbProperty.Read(reader, dataVersion);
                // The property reader returns null only for a null reader, already excluded above,
                // so each stored property is added.
                if (newDbData != null)
                {
                    Add(newDbData);
                }
            }

            // The list flag is cleared after loading, since loaded values are not edits.
            modified = false;
        }

        // -----------------------------------------------------------
        /// <summary>
        /// Find the property from his id
        /// </summary>
        public SeeDbProperty FindProperty(string _id)
        {
            // Direct key lookup by the property id.
            return Find(_id);
        }
        #endregion
    }
}
