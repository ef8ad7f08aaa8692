using System;
using System.IO;

namespace PelvaVel
{
    /// <summary>
    /// managed list for net elements
    /// </summary>
    public class SeeDbNets : SeeDictionaryList<string, SeeDbNet>
    {
        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public SeeDbNets()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public SeeDbNets(SeeDbNets list)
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
            // The count comes first, then each net in list order; Read relies on this layout.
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
            // Reading replaces the existing nets rather than merging into them.
            Clear();

            int nCount = reader.ReadInt32();

            for (int si = 0; si < nCount; si++)
            {
                // create new database object and read it from binary
                SeeDbNet siData = SeeDbNet.Read(reader, dataVersion);

                // A null result is skipped, so the list never holds null entries.
                if (siData != null)
                {
                    // add data to list
                    Add(siData);
                }
            }

            // Loaded content counts as unmodified.
            modified = false;
        }

        /// <summary>
        /// Find database net object
        /// </summary>
        public SeeDbNet FindNet(string _netId)
        {
            // Null or empty ids return null without calling Find.
            if (String.IsNullOrEmpty(_netId))
            {
                return null;
            }
            return Find(_netId);
        }

        /// <summary>
        /// Find database net object by signal name
        /// </summary>
        public SeeDbNet FindNetBySignalName(string _signalName)
        {
            if (String.IsNullOrEmpty(_signalName))
            {
                return null;
            }

            // This is a linear scan where signal names are compared ignoring case. Duplicate
            // signal names resolve to the earliest net in the list.
            for (int index = 0; index < Count; index++)
            {
                if (_signalName.Equals(this[index].SignalName, StringComparison.OrdinalIgnoreCase))
                {
                    return this[index];
                }
            }
            return null;
        }

         /// <summary>
        /// Find database net object by external id
        /// </summary>
        public SeeDbNet FindNetByExternalId(string _externalId)
        {
            if (String.IsNullOrEmpty(_externalId))
            {
                return null;
            }

            // The same rules as the signal-name search apply: case is ignored and the first match
            // wins.
            for (int index = 0; index < Count; index++)
            {
                if (_externalId.Equals(this[index].ExternalId, StringComparison.OrdinalIgnoreCase))
                {
                    return this[index];
                }
            }
            return null;
        }
    }
}
