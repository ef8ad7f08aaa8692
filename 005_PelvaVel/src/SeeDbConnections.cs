/*
 * Keyed list of SeeDbConnection objects with a long key that saves itself to a binary stream as an
 * Int32 count followed by each element in list order. Read replaces the whole content from the
 * same layout and clears the list's modified flag.
 */
using System.IO;

namespace PelvaVel
{
    //----------------------------------------------------------------------------
    public class SeeDbConnections : SeeDictionaryList<long, SeeDbConnection>
    {
        //--------------------------------------------------------
        public SeeDbConnections() : base()
        {
        }

        //--------------------------------------------------------
        public SeeDbConnections(SeeDbConnections _list) : base()
        {
            // Fills the new list from the given one through the base AddRange.
            AddRange(_list);
        }

        #region Methods

        //--------------------------------------------------------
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

        //--------------------------------------------------------
        public void Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
            {
                return;
            }

            // Existing entries are dropped first, so Read replaces the content rather than merging
            // into it.
            this.Clear();

            // read the number of elements
            int nbElements = reader.ReadInt32();
            SeeDbConnection newData = null;
            for (int i = 0; i < nbElements; i++)
            {
                newData = SeeDbConnection.Read(reader, dataVersion);
                // Elements the element reader returns as null are skipped, so Count after reading
                // can be lower than the stored count.
                if (newData != null)                
                {
                    Add(newData);
                }
            }

            // Loading is not a user change, so the list is marked unmodified after filling.
            modified = false;
        }

        /// <summary>
        /// Find the connection by id
        /// </summary>
        public SeeDbConnection FindConnection(long _id)
        {
            return Find(_id);
        }
        #endregion
    }
}
