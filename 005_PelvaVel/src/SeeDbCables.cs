using System;
using System.Collections.Generic;
using System.IO;

namespace PelvaVel
{
    /// <summary>
    /// Database cable list class.
    /// </summary>
    public class SeeDbCables : SeeDictionaryList<string, SeeDbCable>
    {
        #region Constructor (2)

        /// <summary>
        /// Initializes a new instance of the <see cref="SeeDbCables" /> class.
        /// </summary>
        public SeeDbCables()
            : base()
        { 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SeeDbCables" /> class.
        /// </summary>
        /// <param name="list">The list.</param>
        public SeeDbCables(SeeDbCables list)
            : base()
        {
            AddRange(list);
        }

        #endregion

        #region Methods public (6)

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
            // The Int32 count comes first, then each cable in list order, matching Read.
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
            SeeDbCable item = null;
            while (counter < count)
            {
                item = SeeDbCable.Read(reader, dataVersion);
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
        /// Finds the specified unique cable identifier.
        /// </summary>
        /// <param name="_cableId">The unique cable identifier.</param>
        /// <returns>SeeDbCable.</returns>
        public SeeDbCable FindCable(string _cableId)
        {
            // A null or empty id returns null without a lookup.
            if (string.IsNullOrEmpty(_cableId) == true)
            {
                return null;
            }

            return Find(_cableId);
        }

        /// <summary>
        /// Finds the specified unique external cable identifier.
        /// </summary>
        /// <param name="_externalId">The unique external cable identifier.</param>
        /// <returns></returns>
        public SeeDbCable FindCableFromExternalId(string _externalId)
        {
            if (string.IsNullOrEmpty(_externalId) == true)
            {
                return null;
            }

            SeeDbCable cable = null;
            // Linear scan that returns the first match, ignoring case. Each cable's ExternalId
            // must be non-null.
            for (int counter = 0; counter < Count; counter++)
            {
                cable = this[counter];
                if (cable.ExternalId.Equals(_externalId, StringComparison.OrdinalIgnoreCase) == true)
                {
                    return cable;
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the first not used cable.
        /// </summary>
        /// <param name="_sourceComponentId">The source component identifier.</param>
        /// <param name="_targetComponentId">The target component identifier.</param>
        /// <param name="switched">if set to <c>true</c> [switched].</param>
        /// <returns>SeeDbCable.</returns>
        public SeeDbCable FindFirstNotUsedCable(long _sourceComponentId, long _targetComponentId, out bool switched )
        {
          switched = false;
          // A zero id on either side returns null, with switched set to false.
          if (_sourceComponentId == 0 || _targetComponentId == 0)
          {
            return null;
          }

          SeeDbCable foundCable = null;
          SeeDbCable cable = null;
            
          // Find the first unused cable matching source and target in either direction.
          for (int counter = 0; counter < Count; counter++)
          {
            cable = this[counter];
            // Cables already marked as used are never matched.
            if (cable.Used == true)
            {
              continue;
            }
          
            // Only use the virtual id of the cable (=must be equal, because the parametric component had only one termination)
            if ( (cable.SourceComponentId.IndexOf (_sourceComponentId) != -1 ) &&
                 (cable.TargetComponentId.IndexOf (_targetComponentId) != -1 ) )
            {
              // For each cable the direct direction is tested before the reversed one, so a cable
              // matching both ways comes back with switched false.
              foundCable = cable;
              break;
            }
            else if ( (cable.SourceComponentId.IndexOf (_targetComponentId) != -1 ) &&
                      (cable.TargetComponentId.IndexOf (_sourceComponentId) != -1 ) )
            {
              // switched true means the cable's source list holds _targetComponentId and its
              // target list holds _sourceComponentId.
              switched = true;
              foundCable = cable;
              break;
            }
          }

          return foundCable;
        }

        /// <summary>
        /// Gets all cables for link.
        /// </summary>
        /// <param name="_linkId">The link identifier.</param>
        /// <returns>List{SeeDbCable}.</returns>
        public SeeDbCables GetAllCablesForLink(string _linkId)
        {
            // An empty link id returns null.
            if (string.IsNullOrEmpty(_linkId) == true)
            {
                return null;
            }

            // Stays null when no cable matches, so callers get null rather than an empty list.
            SeeDbCables foundCables = null;
            SeeDbCable cable = null;
            for (int counter = 0; counter < Count; counter++)
            {
                cable = this[counter];
                // The comparison is ordinal and case-sensitive, unlike the external id lookup.
                if (cable.LinkId == _linkId)
                {
                    if (foundCables == null)
                    {
                        foundCables = new SeeDbCables();
                    }

                    foundCables.Add(cable);
                }
            }

            return foundCables;
        }
        #endregion
    }
}
