/*
 * Record for an external graphic file: an id, file path, visibility and use flags, a checksum and
 * a map from graphic names to symbol paths. It saves these to binary in a fixed order, with the
 * map written as an Int32 count followed by key/value string pairs, and reads them back in the
 * same order. Setters and SetGraphicNameSymbolPathMap raise a modified flag on real changes, while
 * ReadData suspends that tracking so loaded or cloned records start unmodified.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace PelvaVel
{
    //-------------------------------------------------------------------------
    public class SeeDbExternalGraphic : SeeDbData, ISeeKeyData<string>
    {
        private string id               = "";
        private bool visible            = true;
        private bool used               = false;
        private bool modified           = false;
        private string filePath         = "";
        private string checkSum         = "";
        /// <summary>
        /// Holds graphic-name to symbol-path pairs; exposed only as a read-only view and replaced
        /// as a whole through SetGraphicNameSymbolPathMap.
        /// </summary>
        private Dictionary<string, string> mapGraphicNameSymbolPath     = new Dictionary<string, string>();
        private bool useModifyFlag      = true;

        // -----------------------------------------------------------------------------------------
        public SeeDbExternalGraphic()
        {
            // A new record gets a GUID string id; unlike some other records here, Id can be
            // changed later and such a change marks the record modified.
            id  = Guid.NewGuid().ToString();
        }

        #region Properties
        // -----------------------------------------------------------------------------------------
        public string Id 
        {
            get { return id; }
            set
            {
                if (this.useModifyFlag
                    && this.id != value)
                {
                    modified = true;
                }
                this.id = value; 
            }
        }

        // -----------------------------------------------------------------------------------------
        public bool Visible 
        {
            get { return visible; }
            set
            {
                if (this.useModifyFlag
                    && this.visible != value)
                {
                    modified = true;
                }
                visible = value; 
            }
        }

        // -----------------------------------------------------------------------------------------
        public bool Used
        {
            get { return used; }
            set
            {
                if (this.useModifyFlag
                    && this.used != value)
                {
                    modified = true;
                }
                used = value;
            }
        }

        // -----------------------------------------------------------------------------------------
        public string FilePath
        {
            get { return filePath; }
            set
            {
                if (this.useModifyFlag
                    && this.filePath != value)
                {
                    modified = true;
                }
                filePath = value;
            }
        }

        // -----------------------------------------------------------------------------------------
        public string CheckSum
        {
            get { return checkSum; }
            set
            {
                if (this.useModifyFlag
                    && this.checkSum != value)
                {
                    modified = true;
                }
                checkSum = value;
            }
        }

        // -----------------------------------------------------------------------------------------
        public IReadOnlyDictionary<string, string> GraphicNameSymbolPathMap
        {
            // Returns the live dictionary behind a read-only interface, so callers see later
            // changes but the interface offers no way to edit it.
            get { return mapGraphicNameSymbolPath; }
        }
        #endregion

        #region Methods
        // -----------------------------------------------------------------------------------------
        public bool IsModified()
        {
            return modified;
        }

        // -----------------------------------------------------------------------------------------
        public void ResetModifiedFlag()
        {
            modified = false;
        }

        // -----------------------------------------------------------------------------------------
        public override void Write(BinaryWriter writer)
        {
            if (writer == null) 
            {
                return;
            }

            // Order here must match ReadData: id, file path, visible, used, checksum, then the
            // map.
            writer.Write(id);
            writer.Write(filePath);
            writer.Write(visible);
            writer.Write(used);
            writer.Write(checkSum);

            // The entry count comes first so ReadData knows how many pairs follow; e.g. 2 entries
            // give Int32 2, then key1, value1, key2, value2.
            writer.Write(mapGraphicNameSymbolPath.Count);
            foreach (KeyValuePair<string, string> kvPair in mapGraphicNameSymbolPath)
            {
                writer.Write(kvPair.Key);
                writer.Write(kvPair.Value);
            }
            
        }
        // -----------------------------------------------------------------------------------------
        public static SeeDbExternalGraphic Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null) 
            {
                return null;
            }

            // ReadData overwrites the GUID set by the constructor with the stored id.
            SeeDbExternalGraphic newData = new SeeDbExternalGraphic();
            newData.ReadData(reader, dataVersion);

            return newData;
        }

        // -----------------------------------------------------------------------------------------
        public void SetGraphicNameSymbolPathMap(Dictionary<string, string> _newGraphicNameSymbolPathMap)
        {
            // If both the current map and the new one are empty or null there is nothing to
            // change, so the method returns without marking the record modified.
            if (mapGraphicNameSymbolPath.Count == 0)
            {
                if (_newGraphicNameSymbolPathMap == null
                    || _newGraphicNameSymbolPathMap.Count == 0)
                {
                    return;
                }
            }

            // Otherwise the map is replaced: cleared, then filled from the new map, or left empty
            // when it is null.
            mapGraphicNameSymbolPath.Clear();
            if (_newGraphicNameSymbolPathMap != null)
            {
                foreach (KeyValuePair<string, string> kvPair in _newGraphicNameSymbolPathMap)
                {
                    mapGraphicNameSymbolPath[kvPair.Key] = kvPair.Value;
                }

            }

            // Any replacement counts as a change, even when the new pairs equal the old ones.
            if (useModifyFlag)
            {
                modified = true;
            }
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
            
            id          = reader.ReadString();
            filePath    = reader.ReadString();
            visible     = reader.ReadBoolean();
            used        = reader.ReadBoolean();
            checkSum    = reader.ReadString();

            // Pairs are stored with indexer assignment, so a repeated key keeps the last value
            // read.
            int nNbElems = reader.ReadInt32();
            string key = "", value = "";
            for (int i = 0; i < nNbElems; ++i)
            {
                key = reader.ReadString();
                value = reader.ReadString();
                mapGraphicNameSymbolPath[key] = value;
            }
            // Tracking is restored only after the whole record, map included, has been read.
            this.useModifyFlag = savedUsemodifyFlag;
        }

        // -----------------------------------------------------------------------------------------
        protected override SeeDbData CreateDbData()
        {
            // Lets the base Clone create a SeeDbExternalGraphic as the copy target.
            return new SeeDbExternalGraphic();
        }
        #endregion
    }
}
