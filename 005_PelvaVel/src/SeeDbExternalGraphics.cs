/*
 * Keyed list of SeeDbExternalGraphic records with binary save and load as an Int32 count followed
 * by each record, plus lookups by id through the key and by file path through a linear scan.
 */
using System;
using System.IO;

namespace PelvaVel
{
    //-------------------------------------------------------------------------
    /// <summary>
    /// Define a list of external graphics
    /// </summary>
    public class SeeDbExternalGraphics : SeeDictionaryList<string, SeeDbExternalGraphic>
    {
        // -----------------------------------------------------------
        /// <summary>
        /// constructor
        /// </summary>
        public SeeDbExternalGraphics() : base()
        { }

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

            // Read replaces the content; old records are dropped before loading.
            this.Clear();

            // read the number of elements
            int nbElements = reader.ReadInt32();

            for (int i = 0; i < nbElements; i++)
            {
                SeeDbExternalGraphic newData = SeeDbExternalGraphic.Read(reader, dataVersion);
                if (newData != null)
                {
                    Add(newData);
                }
            }

            // The list-level flag is cleared after loading since the content came from storage.
            modified = false;
        }

        // -----------------------------------------------------------
        /// <summary>
        /// Find external graphic by  Id
        /// </summary>
        public SeeDbExternalGraphic FindExternalGraphic(string _id)
        {
            // A null or empty id returns null without a key lookup.
            if (string.IsNullOrEmpty(_id))
            {
                return null;
            }

            return this.Find(_id);
        }

        // -----------------------------------------------------------
        /// <summary>
        /// Find external graphic by file path
        /// </summary>
        public SeeDbExternalGraphic FindFilePath(string _filePath)
        {
            if (string.IsNullOrEmpty(_filePath))
            {
                return null;
            }

            // Scans records in list order and returns the first whose path matches ignoring case,
            // e.g. "Logo.DXF" matches "logo.dxf"; paths that differ in separators or in relative
            // versus full form do not match.
            foreach (var extGraph in this)
            {
                if (extGraph.FilePath.Equals(_filePath, StringComparison.OrdinalIgnoreCase))
                {
                    return extGraph;
                }
            }

            // No match, including an empty list, gives null.
            return null;
        }
        #endregion

    }
}
