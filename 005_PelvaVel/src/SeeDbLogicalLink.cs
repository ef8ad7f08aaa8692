/*
 * Logical link record joining a source and a target interface, with an external id, source and
 * target names, an external flag and a set of user properties. It saves its fields and then the
 * user properties to binary, and reads them back in the same order. Modification tracking covers
 * both the record's own setters and the nested user properties, so IsModified and
 * ResetModifiedFlag work on both.
 */
using System;
using System.IO;

namespace PelvaVel
{
    //-------------------------------------------------------------------------
    public class SeeDbLogicalLink : SeeDbData, ISeeKeyData<string>
    {
        private string id                           = "";
        private string externalId                   = "";
        private string sourceName                   = "";
        private string targetName                   = "";
        private long sourceInterfaceId              = 0;
        private long targetInterfaceId              = 0;
        private bool external                       = false;
        private bool modified                       = false;
        /// <summary>
        /// Property set created with the link; it is serialized after the link's own fields and
        /// takes part in modification checks.
        /// </summary>
        private SeeDbUserProperties userProperties  = new SeeDbUserProperties();
        /// <summary>
        /// Suspended during ReadData so the assignments made through the setters there do not raise
        /// the modified flag.
        /// </summary>
        private bool useModifyFlag                  = true;

        // -----------------------------------------------------------------------------------------
        public SeeDbLogicalLink()
        {
            // A new link gets a GUID string id; Id has no setter, so this or the stored value read
            // later stays its key.
            id = Guid.NewGuid().ToString();
        }
        // -----------------------------------------------------------------------------------------
        public SeeDbLogicalLink(string _id)
        {
            id = _id;
        }
        #region Properties

        // -----------------------------------------------------------------------------------------
        public string Id 
        {
            get { return id; } 
        }

        // -----------------------------------------------------------------------------------------
        public string ExternalId 
        {
            get { return externalId; }
            set
            {
                if (this.useModifyFlag
                    && this.externalId != value)
                {
                    modified = true;
                }
                this.externalId = value;
            }
        }

        // -----------------------------------------------------------------------------------------
        public string SourceName 
        {
            get { return sourceName; }
            set
            {
                if (this.useModifyFlag
                    && this.sourceName != value)
                {
                    modified = true;
                }
                this.sourceName = value;
            }
        }

        // -----------------------------------------------------------------------------------------
        public string TargetName 
        {
            get { return targetName; }
            set
            {
                if (this.useModifyFlag
                   && this.targetName != value)
                {
                    modified = true;
                }
                this.targetName = value;
            }
        }

        // -----------------------------------------------------------------------------------------
        public bool External 
        {
            get { return external; } 
            set
            {
                if (this.useModifyFlag
                    && this.external != value)
                {
                    modified = true;
                }
                this.external = value;
            }
        }

        // -----------------------------------------------------------------------------------------
        public long SourceInterfaceId
        {
            get { return sourceInterfaceId; }
            set
            {
                if (this.useModifyFlag
                   && this.sourceInterfaceId != value)
                {
                    modified = true;
                }
                this.sourceInterfaceId = value;
            }
        }

        // -----------------------------------------------------------------------------------------
        public long TargetInterfaceId
        {
            get { return targetInterfaceId; }
            set
            {
                if (this.useModifyFlag
                   && this.targetInterfaceId != value)
                {
                    modified = true;
                }
                this.targetInterfaceId = value;
            }
        }

        // -----------------------------------------------------------------------------------------
        public SeeDbUserProperties UserProperties
        {
            // Only a getter: callers can edit the contained set but not replace it, so the
            // serialized and tracked set is the one made with the link.
            get { return userProperties; }        
        }

        #endregion

        #region Methods
        
        // -----------------------------------------------------------------------------------------
        public override void Write(BinaryWriter writer)
        {
            if (writer == null) 
            {
                return;
            }

            // Write order must match ReadData: id, external id, source name, target name, source
            // and target interface ids as Int64, external flag, then user properties.
            writer.Write(id);
            writer.Write(externalId);
            writer.Write(sourceName);
            writer.Write(targetName);
            writer.Write(sourceInterfaceId);
            writer.Write(targetInterfaceId);
            writer.Write(external);

            // User properties follow directly in the same stream, so their layout is part of the
            // link's format.
            this.UserProperties.Write(writer);
        }

        // -----------------------------------------------------------------------------------------
        public static SeeDbLogicalLink Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null) 
            {
                return null;
            }

            SeeDbLogicalLink newData = new SeeDbLogicalLink();
            // ReadData replaces the constructor's GUID with the stored id.
            newData.ReadData(reader, dataVersion);

            return newData;
        }
        // -----------------------------------------------------------------------------------------
        public bool IsModified()
        {
            // A link counts as modified if either its own fields changed or its user properties
            // report a change.
            if (modified)
            {
                return true;
            }
            return this.UserProperties.IsModified();
        }

        // -----------------------------------------------------------------------------------------
        public void ResetModifiedFlag()
        {
            // Both flags are cleared so a later IsModified reflects only new edits.
            this.modified = false;
            this.UserProperties.ResetModifiedFlag();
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

            // Id has no setter, so the field is assigned directly; the other fields go through
            // their setters, which stay silent because tracking is off.
            id = reader.ReadString();
            this.ExternalId = reader.ReadString();
            this.SourceName = reader.ReadString();
            this.TargetName = reader.ReadString();
            this.SourceInterfaceId = reader.ReadInt64();
            this.TargetInterfaceId = reader.ReadInt64();
            this.External = reader.ReadBoolean();
            // The user properties are read from the same stream with the same data version, right
            // after the link's own fields.
            this.UserProperties.Read(reader,dataVersion);
            // Restoring the saved state instead of forcing true keeps tracking off if it was
            // already off when ReadData began.
            this.useModifyFlag = savedUsemodifyFlag;
        }

        // -----------------------------------------------------------------------------------------
        protected override SeeDbData CreateDbData()
        {
            // Used by the base Clone to make the copy a SeeDbLogicalLink.
            return new SeeDbLogicalLink();
        }

        #endregion
    }
}
