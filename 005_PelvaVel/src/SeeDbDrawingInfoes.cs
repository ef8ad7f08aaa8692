/*
 * Keyed list of SeeDbDrawingInfo entries, keyed by their Id, that saves to binary as an Int32
 * count followed by each entry and reloads by clearing itself and reading the same layout. Unlike
 * the other lists here, it also lets callers set its modified flag directly.
 */
using System.IO;

namespace PelvaVel
{
    //-------------------------------------------------------------------------
    /// <summary>
    /// Drawing info list where :<br />
    /// - key is SeeDbDrawingInfo.Id
    /// </summary>
    public class SeeDbDrawingInfoes : SeeDictionaryList<string, SeeDbDrawingInfo>
    {
        // -----------------------------------------------------------
        #region Constructors

        /// <summary>
        /// constructor
        /// </summary>
        public SeeDbDrawingInfoes()
        {
        }

        #endregion

        #region Methods
        // -----------------------------------------------------------
        public void Write(BinaryWriter _writer)
        {
            if (_writer == null)
            {
                return;
            }

            // write the number of elements
            _writer.Write(Count);

            // write each element
            for (int i = 0; i < Count; i++)
            {
                this[i].Write(_writer);
            }
        }

        // -----------------------------------------------------------
        public void Read(BinaryReader _reader, int _dataVersion)
        {
            if (_reader == null)
            {
                return;
            }

            // Clearing first makes Read a full replacement of the list's content.
            this.Clear();

            // read the number of elements
            int nbElements = _reader.ReadInt32();

            for (int i = 0; i < nbElements; i++)
            {
                SeeDbDrawingInfo newDbData = SeeDbDrawingInfo.Read(_reader, _dataVersion);
                // An entry is null only when the reader is null, which the guard above already
                // excludes, so every stored entry is added.
                if (newDbData != null)
                {
                    Add(newDbData);
                }
            }

            // Reading is not an edit, so the list's own flag ends cleared; the entries' flags are
            // not touched here.
            modified = false;
        }

        // -----------------------------------------------------------
        /// <summary>
        /// Find the property from his id
        /// </summary>
        public SeeDbDrawingInfo FindProperty(string _id)
        {
            return Find(_id);
        }

        // -----------------------------------------------------------
        public void SetModifiedFlag(bool _modifed)
        {
            // Sets the list-level flag to any value; it does not change the flags of the entries.
            modified = _modifed;
        }
        #endregion
    }
}
