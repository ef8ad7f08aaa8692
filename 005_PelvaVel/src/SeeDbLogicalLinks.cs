/*
 * Keyed list of SeeDbLogicalLink records with binary save and load as an Int32 count followed by
 * each link, lookup by id or by the pair of interfaces a link joins, and removal by id.
 */
using System.IO;

namespace PelvaVel
{
    //-------------------------------------------------------------------------
    public class SeeDbLogicalLinks : SeeDictionaryList<string, SeeDbLogicalLink>
    {
        // ------------------------------------------------------------
        public SeeDbLogicalLinks() : base()
        {
        }

        // ------------------------------------------------------------
        public SeeDbLogicalLinks(SeeDbLogicalLinks list) : base()
        {
            // Fills the new list from the given one through the base AddRange.
            AddRange(list);
        }

        #region Methods
        // ------------------------------------------------------------
        public void Write(BinaryWriter writer)
        {
            if (writer == null)
            {
                return;
            }

            // write the number of elements
            writer.Write(Count);

            // write each element
            for (int i = 0; i < Count; ++i)
            {
                this[i].Write(writer);
            }
        }

        // ------------------------------------------------------------
        public void Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
            {
                return;
            }

            // Read replaces the content, and the list flag is cleared once all links are loaded.
            this.Clear();

            // read the number of elements
            int nbElements = reader.ReadInt32();

            for (int i = 0; i < nbElements; i++)
            {
                SeeDbLogicalLink newDbData = SeeDbLogicalLink.Read(reader, dataVersion);
                if (newDbData != null)
                {
                    Add(newDbData);
                }
            }

            modified = false;
        }

        /// <summary>
        /// Find the link by id
        /// </summary>
        public SeeDbLogicalLink FindLink(string _linkId)
        {
            // A null or empty id gives null without a key lookup.
            if (string.IsNullOrEmpty(_linkId))
            {
                return null;
            }
            return Find(_linkId);
        }

        /// <summary>
        /// Find the link with existing source and target
        /// </summary>
        public SeeDbLogicalLink FindLink(long _sourceId, long _targetId)
        {
            SeeDbLogicalLink retLink = null;
            SeeDbLogicalLink currentLink = null;

            for(int i=0; i<Count; ++i)
            {
                currentLink = this[i];
                // Direction is ignored: a link from 5 to 9 is found both for (5, 9) and for (9,
                // 5). The first match in list order is returned, or null if none matches.
                if ((currentLink.SourceInterfaceId == _sourceId && currentLink.TargetInterfaceId == _targetId)
                    || (currentLink.SourceInterfaceId == _targetId && currentLink.TargetInterfaceId == _sourceId))
                {
                    retLink = currentLink;
                    break;
                }
            }
            return retLink;
        }

        /// <summary>
        /// Delete one link from his id
        /// </summary>
        public bool DeleteLink(string _linkId)
        {
            if(string.IsNullOrEmpty(_linkId))
            {
                return false;
            }
            // Scans by position comparing Id with ordinal equality and removes only the first
            // match; returns false for an empty id or when no link has that id.
            for (int i = 0; i < Count;++i)
            {
                if (this[i].Id == _linkId)
                {
                    RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        #endregion
    }
}
