using System.IO;

namespace PelvaVel
{
    /// <summary>
    /// Database harness list class.
    /// </summary>
    public class SeeDbHarnesses : SeeDictionaryList<string, SeeDbHarness>
    {
        #region Constructor (2)

        /// <summary>
        /// Initializes a new instance of the <see cref="SeeDbHarnesses" /> class.
        /// </summary>
        public SeeDbHarnesses()
            : base()
        { 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SeeDbHarnesses" /> class.
        /// </summary>
        /// <param name="list">The list.</param>
        public SeeDbHarnesses(SeeDbHarnesses list)
            : base()
        {
            AddRange(list);
        }

        #endregion

        #region Methods public (3)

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
            // The Int32 count comes first, then each harness in list order, matching Read.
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
            SeeDbHarness item = null;
            while (counter < count)
            {
                item = SeeDbHarness.Read(reader, dataVersion);
                if (item != null)
                {
                    Add(item);
                }

                ++counter;
            }
            // After loading, the list reports unmodified, whatever Clear and Add did to the flag.
            modified = false;
        }

        /// <summary>
        /// Finds the specified unique harness identifier.
        /// </summary>
        /// <param name="_harnessId">The unique harness identifier.</param>
        /// <returns>SeeDbHarness.</returns>
        public SeeDbHarness FindHarness(string _harnessId)
        {
            // A null or empty id returns null without a lookup.
            if (string.IsNullOrEmpty(_harnessId) == true)
            {
                return null;
            }

            return Find(_harnessId);
        }
        #endregion
    }
}
