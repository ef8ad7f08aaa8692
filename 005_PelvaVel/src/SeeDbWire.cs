/*
 * Holds the data of one wire: its two ends (ids, names, component ids or external ids, connection
 * texts), physical values such as size, outer area, outer diameter and bend radius, marking
 * settings, a net id, a cable id and a set of user properties. While useModifyFlag is on, each
 * setter raises a private modified flag when its value changes, and IsModified also reports
 * changes inside the user properties. Write serializes the fields in a fixed order. The static
 * Read creates an instance and ReadData reads that order back, skipping fields that older
 * dataVersion files lack and deriving the outer diameter for them. SizeToOuterDiameter estimates a
 * diameter from a size by table lookup and linear interpolation, and CreateKey builds a key that
 * is the same whichever end is the source.
 */
using System;
using System.IO;


namespace PelvaVel
{
    /// <summary>
    /// contains all wire data
    /// </summary>
    public class SeeDbWire : SeeDbData, ISeeKeyData<string>
    {
        #region member variables

        private long sourceId = 0L;
        private long targetId = 0L;
        /// <summary>
        /// Component ids of both ends; 0 means no component id, and the instance CreateKey then
        /// falls back to the matching external id.
        /// </summary>
        private long sourceComponentId = 0L;
        private long targetComponentId = 0L;
        private int bridgeID = 0;
        /// <summary>
        /// Outer area as stored and serialized; 0 means not set, and OuterSizeNumerical then
        /// derives the area from outerDiameter instead. Setting OuterDiameter overwrites it.
        /// </summary>
        private double outerSize = 0d;

        private bool locked = false;
        private bool lockRoute = false;
        private bool used = false;
        private bool external = false;
        /// <summary>
        /// Raised by the setters below and by SwapSourceWithTarget; in this class it is cleared
        /// only by ResetModifiedFlag.
        /// </summary>
        private bool modified = false;
        private bool mounted = false;
        private double outerDiameter = 0d;
        private double bendRadius = 0d;
        private double endlessDistanceBetweenText = 0d;
        /// <summary>
        /// Derived from cableId by the CableId setter and not written by Write; ReadData rebuilds
        /// it by assigning CableId. While it is true, LockRoute reads false.
        /// </summary>
        private bool cableCore = false;

        private string id = "";
        private string externalId = "";
        private string sourceName = "";
        private string targetName = "";
        private string sourceComponentExternalId = "";
        private string targetComponentExternalId = "";
        private string sourceConnectionText = "";
        private string targetConnectionText = "";
        private string partNumber = "";
        private string length = "";
        private string size = "";
        private string color = "";
        private string number = "";
        private string signal = "";
        private string potential = "";
        private string netId = "";
        /// <summary>
        /// Created with the wire and never reassigned in this class; its own modified flag is
        /// folded into IsModified and cleared by ResetModifiedFlag.
        /// </summary>
        private SeeDbUserProperties userProperties = new SeeDbUserProperties();
        /// <summary>
        /// Switched off by ReadData while it assigns through the setters, so loading a wire does
        /// not mark it modified.
        /// </summary>
        private bool useModifyFlag = true;
        private string segregationCode = "";
        private string comment = "";
        private string bundleGroup = "";

        private string markingEndlessTextFormat = "";
        /// <summary>
        /// Write stores this enum cast to a single byte; ReadData reads it back through the base
        /// class helper ReadEnumValue.
        /// </summary>
        private SeeWireMarking markingEndlessDirection = SeeWireMarking.Undefined;
        private string cableId = "";

        private string partNumberClass = "";

        #endregion

        #region constructor and destructor

        /// <summary>
        /// constructor
        /// </summary>
        public SeeDbWire()
        {
            // A new wire gets a fresh GUID string as its id; ReadData replaces it when a wire is
            // loaded.
            id = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// consturctor
        /// </summary>
        public SeeDbWire(string _id)
        {
            // Takes the id as given, without a null or empty check; all other fields keep their
            // defaults.
            id = _id;
        }


        /// <summary>
        /// constructor
        /// </summary>
        public SeeDbWire(long _sourceId, long _targetId,
                         string _sourceName, string _targetName,
                         string _sourceComponentExternalId, string _targetComponentExternalId,
                         long _sourceComponentId, long _targetComponentId,
                         string _sourceConnectionText, string _targetConnectionText,
                         int _bridgeID, string _partNumber, string _length, string _size, string _color, string _number,
                         bool _locked, bool _lockRoute, string _signal, string _potential, bool _used, bool _external,
                         string _segregationCode = "")
        {
            // Fields are assigned directly rather than through the setters, so a newly built wire
            // starts unmodified; external id, net id, sizes, diameter and marking values keep
            // their defaults.
            id = Guid.NewGuid().ToString();
            sourceId = _sourceId;
            targetId = _targetId;

            sourceName = _sourceName;
            targetName = _targetName;

            sourceComponentExternalId = _sourceComponentExternalId;
            targetComponentExternalId = _targetComponentExternalId;

            sourceComponentId = _sourceComponentId;
            targetComponentId = _targetComponentId;

            sourceConnectionText = _sourceConnectionText;
            targetConnectionText = _targetConnectionText;

            bridgeID = _bridgeID;
            partNumber = _partNumber;
            length = _length;
            size = _size;
            color = _color;
            number = _number;
            locked = _locked;
            lockRoute = _lockRoute;
            signal = _signal;
            potential = _potential;
            used = _used;
            external = _external;
            segregationCode = _segregationCode;
        }


        /// <summary>
        /// constructor
        /// </summary>
        public SeeDbWire(string _id, long _sourceId, long _targetId,
                         string _sourceName, string _targetName,
                         string _sourceComponentExternalId, string _targetComponentExternalId,
                         long _sourceComponentId, long _targetComponentId,
                         string _sourceConnectionText, string _targetConnectionText,
                         int _bridgeID, string _partNumber, string _length, string _size, string _color, string _number,
                         bool _locked, bool _lockRoute, string _signal, string _potential, bool _used, bool _external,
                         string _segregationCode = "")
            : this(_sourceId, _targetId, _sourceName, _targetName, _sourceComponentExternalId, _targetComponentExternalId, _sourceComponentId, _targetComponentId,
                    _sourceConnectionText, _targetConnectionText, _bridgeID, _partNumber, _length, _size, _color, _number, _locked, _lockRoute, _signal, _potential, _used, _external,
                    _segregationCode)
        {
            // The chained constructor has already generated a GUID; it is replaced here by the
            // caller's id.
            id = _id;
        }


        #endregion

        #region Properties

        /// <summary>
        /// Id of the wire
        /// </summary>
        public string Id
        {
            get
            {
                return id;
            }
            set
            {
                // The setters in this class share this pattern: the flag is raised only when
                // useModifyFlag is on and the new value differs, and the value is stored either
                // way, so assigning an equal value leaves the wire unmodified.
                if (useModifyFlag &&
                   this.id != value)
                {
                    modified = true;
                }

                this.id = value;
            }
        }

        /// <summary>
        /// returns and sets external id if the wire
        /// </summary>
        public string ExternalId
        {
            get
            {
                return externalId;
            }
            set
            {
                if (useModifyFlag &&
                   this.externalId != value)
                {
                    modified = true;
                }

                this.externalId = value;
            }
        }

        /// <summary>
        /// Id of the source
        /// </summary>
        public long SourceId
        {
            get
            {
                return sourceId;
            }
            set
            {
                if (useModifyFlag &&
                   this.sourceId != value)
                {
                    modified = true;
                }

                this.sourceId = value;
            }
        }

        /// <summary>
        /// Id of the target
        /// </summary>
        public long TargetId
        {
            get
            {
                return targetId;
            }
            set
            {
                if (useModifyFlag &&
                   this.targetId != value)
                {
                    modified = true;
                }

                this.targetId = value;
            }
        }

        /// <summary>
        /// returns the source name
        /// </summary>
        public string SourceName
        {
            get
            {
                return sourceName;
            }
            set
            {
                if (useModifyFlag &&
                   this.sourceName != value)
                {
                    modified = true;
                }

                this.sourceName = value;
            }
        }

        /// <summary>
        /// returns the target name
        /// </summary>
        public string TargetName
        {
            get
            {
                return targetName;
            }
            set
            {
                if (useModifyFlag &&
                   this.targetName != value)
                {
                    modified = true;
                }

                this.targetName = value;
            }
        }


        /// <summary>
        /// Id of the source component
        /// </summary>
        public string SourceComponentExternalId
        {
            get
            {
                return sourceComponentExternalId;
            }
            set
            {
                if (useModifyFlag &&
                   this.sourceComponentExternalId != value)
                {
                    modified = true;
                }

                this.sourceComponentExternalId = value;
            }
        }


        /// <summary>
        /// Id of the target component
        /// </summary>
        public string TargetComponentExternalId
        {
            get
            {
                return targetComponentExternalId;
            }
            set
            {
                if (useModifyFlag &&
                   this.targetComponentExternalId != value)
                {
                    modified = true;
                }

                this.targetComponentExternalId = value;
            }
        }

        /// <summary>
        /// Id of the source component
        /// </summary>
        public long SourceComponentId
        {
            get
            {
                return sourceComponentId;
            }
            set
            {
                if (useModifyFlag &&
                   this.sourceComponentId != value)
                {
                    modified = true;
                }
                this.sourceComponentId = value;
            }
        }


        /// <summary>
        /// Id of the target component
        /// </summary>
        public long TargetComponentId
        {
            get
            {
                return targetComponentId;
            }
            set
            {
                if (useModifyFlag &&
                   this.targetComponentId != value)
                {
                    modified = true;
                }
                this.targetComponentId = value;
            }
        }


        /// <summary>
        /// Source connection text
        /// </summary>
        public string SourceConnectionText
        {
            get
            {
                return sourceConnectionText;
            }
            set
            {
                if (useModifyFlag &&
                   this.sourceConnectionText != value)
                {
                    modified = true;
                }

                this.sourceConnectionText = value;
            }
        }


        /// <summary>
        /// Target connection text
        /// </summary>
        public string TargetConnectionText
        {
            get
            {
                return targetConnectionText;
            }
            set
            {
                if (useModifyFlag &&
                   this.targetConnectionText != value)
                {
                    modified = true;
                }

                this.targetConnectionText = value;
            }
        }

        /// <summary>
        /// the ID of the bridge
        /// </summary>
        public int BridgeID
        {
            get
            {
                return bridgeID;
            }
            set
            {
                if (useModifyFlag &&
                   this.bridgeID != value)
                {
                    modified = true;
                }
                this.bridgeID = value;
            }
        }

        /// <summary>
        /// the wire type
        /// </summary>
        [Obsolete("WireType is deprecated, please use the property PartNumber instead.")]
        public string WireType
        {
            get
            {
                // Alias for PartNumber: both read and write the same partNumber field, so they
                // always agree.
                return partNumber;
            }
            set
            {
                if (useModifyFlag &&
                   this.partNumber != value)
                {
                    modified = true;
                }
                this.partNumber = value;
            }
        }

        /// <summary>
        /// the length of the wire
        /// </summary>
        public string Length
        {
            get
            {
                return length;
            }
            set
            {
                if (useModifyFlag &&
                   this.length != value)
                {
                    modified = true;
                }

                this.length = value;
            }
        }

        /// <summary>
        /// the size of the wire
        /// </summary>
        public string Size
        {
            get
            {
                return size;
            }
            set
            {
                if (useModifyFlag &&
                   this.size != value)
                {
                    modified = true;
                }
                this.size = value;
            }
        }

        /// <summary>
        /// the outer size in mm²
        /// </summary>
        public string OuterSize
        {
            get
            {
                // Formats the numeric area, including one derived from the diameter, with at most
                // two decimals in the current culture; e.g. 7.0686 gives 7.07 and 0 gives 0.
                return String.Format("{0:0.##}", OuterSizeNumerical);
            }
            set
            {
                double numSize;
                // The text is parsed first and the parsed number is what gets compared and stored,
                // so the flag reacts to a change of value, not of spelling.
                SeeStringUtility.StringToDouble(value, out numSize);

                if (useModifyFlag &&
                   this.outerSize != numSize)
                {
                    modified = true;
                }
                this.outerSize = numSize;
            } 
        }

        /// <summary>
        /// the outer size in mm² (numerical)
        /// </summary>
        public double OuterSizeNumerical
        {
            get
            {
                // An unset area (0) with a known diameter yields the circle area π·(d/2)²; e.g.
                // diameter 3.0 gives r 1.5 and an area of about 7.07. A stored non-zero area
                // always wins over the diameter.
                if (outerSize == 0 &&
                    outerDiameter != 0 )
                {
                    double r = outerDiameter / 2;
                    return Math.PI * r * r;
                }
                else
                {
                    return outerSize;
                }
            }
            set
            {
                // Stores the area directly; unlike the OuterDiameter setter it leaves the diameter
                // alone, so the two values are not kept in step here.
                if (useModifyFlag &&
                   this.outerSize != value)
                {
                    modified = true;
                }
                this.outerSize = value;
            }
        }

        /// <summary>
        /// the color of the wire
        /// </summary>
        public string Color
        {
            get
            {
                return color;
            }
            set
            {
                if (useModifyFlag &&
                   this.color != value)
                {
                    modified = true;
                }
                this.color = value;
            }
        }
  
        /// <summary>
        /// the number of the wire
        /// </summary>
        public string Number
        {
            get
            {
                return number;
            }
            set
            {
                if (useModifyFlag &&
                   this.number != value)
                {
                    modified = true;
                }
                this.number = value;
            }
        }

        /// <summary>
        /// determines whether the wire is locked
        /// </summary>
        public bool Locked
        {
            get
            {
                return locked;
            }
            set
            {
                if (useModifyFlag &&
                   this.locked != value)
                {
                    modified = true;
                }
                this.locked = value;
            }
        }

        /// <summary>
        /// determines whether the wire route is locked
        /// </summary>
        public bool LockRoute
        {
            get
            {
                // Cable cores report no route lock whatever lockRoute holds; Write still stores
                // the raw field, so the stored value survives a save and load and shows again once
                // CableId is cleared.
                if (cableCore)
                    return false;
                return lockRoute;
            }
            set
            {
                if (useModifyFlag &&
                   this.lockRoute != value)
                {
                    modified = true;
                }
                this.lockRoute = value;
            }
        }

        /// <summary>
        /// the signal of the wire
        /// </summary>
        public string Signal
        {
            get
            {
                return signal;
            }
            set
            {
                if (useModifyFlag &&
                   this.signal != value)
                {
                    modified = true;
                }
                this.signal = value;
            }
        }

        /// <summary>
        /// the potential of the wire
        /// </summary>
        public string Potential
        {
            get
            {
                return potential;
            }
            set
            {
                if (useModifyFlag &&
                   this.potential != value)
                {
                    modified = true;
                }
                this.potential = value;
            }
        }

        /// <summary>
        /// determines whether a wire connects two components
        /// </summary>
        public bool Used
        {
            get
            {
                return used;
            }
            set
            {
                if (useModifyFlag &&
                   this.used != value)
                {
                    modified = true;
                }
                this.used = value;
            }
        }

        /// <summary>
        /// determines whether the wire is an external wire
        /// </summary>
        public bool External
        {
            get
            {
                return external;
            }
            set
            {
                if (useModifyFlag &&
                   this.external != value)
                {
                    modified = true;
                }
                this.external = value;
            }
        }

        /// <summary>
        /// returns the net id to which the wire is assigned
        /// </summary>
        public string NetId
        {
            get
            {
                return netId;
            }
            set
            {
                if (useModifyFlag &&
                   this.netId != value)
                {
                    modified = true;
                }
                this.netId = value;
            }
        }


        /// <summary>
        /// get true if the wire is in a net
        /// </summary>
        public bool IsInNet
        {
            get
            {
                // Null and empty net ids both count as not in a net.
                if (string.IsNullOrEmpty(netId))
                    return false;
                return true;
            }
        }


        /// <summary>
        /// returns the user properties of this wire
        /// </summary>
        public SeeDbUserProperties UserProperties
        {
            get
            {
                // Returns the owned instance itself, so callers edit it in place and their changes
                // show up in IsModified of the wire.
                return userProperties;
            }
        }

        /// <summary>
        /// the segregation code of the wire
        /// </summary>
        public string SegregationCode
        {
            get
            {
                return segregationCode;
            }
            set
            {
                if (useModifyFlag &&
                   this.segregationCode != value)
                {
                    modified = true;
                }
                this.segregationCode = value;
            }
        }

        /// <summary>
        /// determines whether the wire is mounted
        /// </summary>
        public bool Mounted
        {
            get
            {
                return mounted;
            }
            set
            {
                if (useModifyFlag &&
                   this.mounted != value)
                {
                    modified = true;
                }
                this.mounted = value;
            }
        }

        /// <summary>
        /// the comment of the wire
        /// </summary>
        public string Comment
        {
            get
            {
                return comment;
            }
            set
            {
                if (useModifyFlag &&
                   this.comment != value)
                {
                    modified = true;
                }
                this.comment = value;
            }
        }

        /// <summary>
        /// the outer diameter in mm
        /// </summary>
        public double OuterDiameter
        {
            get
            {
                return outerDiameter;
            }
            set
            {
                if (useModifyFlag &&
                   this.outerDiameter != value)
                {
                    modified = true;
                }
                outerDiameter = value;

                // The area is recomputed from the diameter on every assignment, even an unchanged
                // one and even while useModifyFlag is off, replacing any separately set area; e.g.
                // 3.2 gives r 1.6 and an area of about 8.04.
                double r = outerDiameter / 2;
                outerSize = Math.PI * r * r;
            }
        }

        /// <summary>
        /// the bend radius of the wire
        /// </summary>
        public double BendRadius
        {
            get
            {
                return bendRadius;
            }
            set
            {
                if (useModifyFlag &&
                   this.bendRadius != value)
                {
                    modified = true;
                }
                bendRadius = value;
            }
        }

        /// <summary>
        /// Name of the bundle group in which the wire is
        /// </summary>
        public string BundleGroup
        {
            get
            {
                return bundleGroup;
            }
            set
            {
                if (useModifyFlag &&
                   this.bundleGroup != value)
                {
                    modified = true;
                }
                bundleGroup = value;
            }
        }

        /// <summary>
        /// returns and sets the endless text format which is printed to endless text
        /// </summary>
        public string MarkingEndlessTextFormat
        {
            get { return this.markingEndlessTextFormat; }
            set
            {
                if (useModifyFlag && this.markingEndlessTextFormat != value)
                    modified = true;
                this.markingEndlessTextFormat = value;
            }
        }

        /// <summary>
        /// returns the endless text created by endless text format
        /// </summary>
        public string MarkingEndlessText
        {
            get
            {
                if (string.IsNullOrEmpty(markingEndlessTextFormat))
                    return "";
                // Each placeholder is replaced case-sensitively by the current property value;
                // e.g. the format "[Number] [From]-[To]" with Number W1, SourceName K1 and
                // TargetName K2 gives "W1 K1-K2". A null or empty format gives an empty string.
                return markingEndlessTextFormat.Replace("[Number]", Number)
                                               .Replace("[From]", SourceName)
                                               .Replace("[To]", TargetName)
                                               .Replace("[Signal]", Signal)
                                               .Replace("[Comment]", Comment);
            }
        }

        /// <summary>
        /// returns and sets the distance between endless text
        /// </summary>
        public double EndlessDistanceBetweenText
        {
            get { return this.endlessDistanceBetweenText; }
            set
            {
                if (useModifyFlag && endlessDistanceBetweenText != value)
                    modified = true;
                this.endlessDistanceBetweenText = value;
            }
        }

        /// <summary>
        /// returns and sets the direction in which the wire is marked
        /// </summary>
        public SeeWireMarking MarkingEndlessDirection
        {
            get { return this.markingEndlessDirection; }
            set
            {
                if (useModifyFlag && this.markingEndlessDirection != value)
                    modified = true;
                this.markingEndlessDirection = value;
            }
        }

        /// <summary>
        /// the id of the cable if the wire is a cable core
        /// </summary>
        public string CableId
        {
            get {
                return cableId;
            }
            set {
                // cableCore is cleared first and set again only for a non-blank id, so assigning
                // null, empty or whitespace turns the wire back into a normal wire. This happens
                // regardless of useModifyFlag.
                cableCore = false;
                if (useModifyFlag &&
                   this.cableId != value)
                {
                    modified = true;
                }
                cableId = value;
                if (!string.IsNullOrWhiteSpace(cableId))
                    cableCore = true;
            }
        }

        /// <summary>
        /// returns whether the wire is a cable core
        /// </summary>
        public bool IsCableCore
        {
            // Read-only; it changes only through the CableId setter.
            get { return cableCore; }
        }

        /// <summary>
        /// Independent of partNumber; Write emits it last and ReadData reads it only when
        /// dataVersion is above 36.
        /// </summary>
        public string PartNumberClass
        {
            get
            {
                return partNumberClass;
            }
            set
            {
                if (useModifyFlag &&
                    this.partNumberClass != value)
                {
                    modified = true;
                }
                partNumberClass = value;
            }
        }

        /// <summary>
        /// the part number of the wire
        /// </summary>
        public string PartNumber
        {
            get
            {
                return partNumber;
            }
            set
            {
                if (useModifyFlag &&
                   this.partNumber != value)
                {
                    modified = true;
                }
                this.partNumber = value;
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// write to binary writer
        /// </summary>
        public override void Write(BinaryWriter writer)
        {
            if (writer == null)
            {
                return;
            }

            // This order defines the binary layout and must match ReadData field for field. Write
            // has no version branches and always emits the newest layout, so a new field must be
            // written here and read at the same position in ReadData behind a version check.
            writer.Write(id);
            writer.Write(sourceId);
            writer.Write(targetId);

            writer.Write(sourceName);
            writer.Write(targetName);

            writer.Write(sourceComponentExternalId);
            writer.Write(targetComponentExternalId);
            writer.Write(sourceComponentId);
            writer.Write(targetComponentId);

            writer.Write(sourceConnectionText);
            writer.Write(targetConnectionText);

            writer.Write(bridgeID);
            writer.Write(partNumber);
            writer.Write(length);
            writer.Write(size);
            writer.Write(color);
            writer.Write(number);
            writer.Write(locked);
            writer.Write(lockRoute);
            writer.Write(signal);
            writer.Write(potential);
            writer.Write(used);
            writer.Write(external);
            writer.Write(externalId);
            // The raw stored area is written, not OuterSizeNumerical, so an area that is only
            // derived from the diameter is saved as 0; the diameter itself is written further
            // down.
            writer.Write(outerSize);
            writer.Write(netId);
            // User properties are written inline as a count followed by key and value string
            // pairs.
            UserProperties.Write(writer);

            writer.Write(segregationCode);
            writer.Write(mounted);
            writer.Write(comment);

   
            writer.Write(outerDiameter);
            writer.Write(bendRadius);

            writer.Write(bundleGroup);
            writer.Write(markingEndlessTextFormat);
            writer.Write(endlessDistanceBetweenText);
            writer.Write((byte)this.markingEndlessDirection);

            writer.Write(cableId);

            writer.Write(partNumberClass);
        }

        /// <summary>
        /// Read from binary to create a new SeeDbWire instance
        /// </summary>
        public static SeeDbWire Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
            {
                return null;
            }

            // A fresh instance is filled by ReadData; the GUID its constructor made is replaced by
            // the stored id.
            SeeDbWire page = new SeeDbWire();
            page.ReadData(reader, dataVersion);
            return page;
        }

        #endregion

        #region ISeeModified member

        /// <summary>
        /// determines whether the wire was modified
        /// </summary>
        public bool IsModified()
        {
            if (modified)
                return true;

            // A wire counts as modified when either its own flag or the flag of its user
            // properties is set.
            return userProperties.IsModified();
        }

        /// <summary>
        /// Reset the modified flag
        /// </summary>
        public void ResetModifiedFlag()
        {
            modified = false;

            // Both flags are cleared, matching the two checked by IsModified.
            userProperties.ResetModifiedFlag();
        } 

        #endregion

        #region ISeeDbData member

        /// <summary>
        /// read add instance from binary reader
        /// </summary>
        protected override void ReadData(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
            {
                return;
            }

            // deactivate modify flag
            bool orgUseModifyFlag = useModifyFlag;
            // With tracking off, the setters below store values without raising the flag, so a
            // freshly loaded wire reports unmodified. If a read throws, e.g. at end of stream, the
            // restore at the end of this method is not reached.
            useModifyFlag = false;


            id = reader.ReadString();
            SourceId = reader.ReadInt64();
            TargetId = reader.ReadInt64();

            SourceName = reader.ReadString();
            TargetName = reader.ReadString();

            SourceComponentExternalId = reader.ReadString();
            TargetComponentExternalId = reader.ReadString();
            SourceComponentId = reader.ReadInt64();
            TargetComponentId = reader.ReadInt64();

            SourceConnectionText = reader.ReadString();
            TargetConnectionText = reader.ReadString();

            BridgeID = reader.ReadInt32();
            PartNumber = reader.ReadString();
            Length = reader.ReadString();
            Size = reader.ReadString();
            Color = reader.ReadString();
            Number = reader.ReadString();
            Locked = reader.ReadBoolean();
            LockRoute = reader.ReadBoolean();
            Signal = reader.ReadString();
            Potential = reader.ReadString();
            Used = reader.ReadBoolean();
            External = reader.ReadBoolean();
            ExternalId = reader.ReadString();
            // Files up to dataVersion 14 hold the outer area as text, parsed by the OuterSize
            // setter; from version 15 it is a double.
            if (dataVersion <= 14)
            {
                OuterSize = reader.ReadString();
            }
            else
            { 
                OuterSizeNumerical = reader.ReadDouble();
            }
            NetId = reader.ReadString();
            // The user properties block sits between the net id and the version-dependent tail, at
            // the same place Write puts it.
            UserProperties.Read(reader, dataVersion);

            // The segregation code is present from dataVersion 4 onward.
            if (dataVersion > 3)
            {
                SegregationCode = reader.ReadString();
            }

            // For files of dataVersion 5 or below with a non-empty Size, a diameter is estimated
            // from the size table; the OuterDiameter setter also rewrites the area from it.
            if (dataVersion <= 5 &&
                string.IsNullOrEmpty(OuterSize) &&
                !string.IsNullOrEmpty(Size))
            {
                double sizeNum = 0d;
                SeeStringUtility.StringToDouble(Size, out sizeNum);
                OuterDiameter = SizeToOuterDiameter(sizeNum);
            }

            // Mounted and Comment are present from dataVersion 14 onward.
            if (dataVersion > 13)
            {
                Mounted = reader.ReadBoolean();
                Comment = reader.ReadString();
            }

            // Up to dataVersion 14 no diameter is stored, so it is derived here from either the
            // size or the area.
            if (dataVersion <= 14)
            {
                // With no area, the size table is used: Size 1.5 gives 3.2 mm and, through the
                // setter, an area of about 8.04.
                if (this.outerSize == 0d)
                {
                    double sizeNum = 0d;
                    SeeStringUtility.StringToDouble(Size, out sizeNum);
                    OuterDiameter = SizeToOuterDiameter(sizeNum);
                }
                else
                {
                    double outerSize = 0d;
                    SeeStringUtility.StringToDouble(OuterSize, out outerSize);
                    // The local outerSize shadows the field and is reparsed from the two-decimal
                    // OuterSize text; the diameter follows from d = 2·√(A/π), e.g. 7.07 gives
                    // about 3.0. The field is assigned directly so the area just read is kept.
                    outerDiameter = 2 * Math.Sqrt(outerSize / Math.PI);
                }
            }
            else
            {
                // From dataVersion 15 the diameter is read straight into the field, bypassing the
                // setter so the stored area is not recomputed.
                outerDiameter = reader.ReadDouble();
            }


            // The bend radius is present from dataVersion 18 onward.
            if (dataVersion > 17)
            {
                bendRadius = reader.ReadDouble();
            }

            // The bundle group is present from dataVersion 23 onward.
            if (dataVersion > 22)
            {
                bundleGroup = reader.ReadString();
            }

            // The endless marking format, distance and direction are present from dataVersion 29
            // onward.
            if (dataVersion > 28)
            {
                this.markingEndlessTextFormat = reader.ReadString();
                this.endlessDistanceBetweenText = reader.ReadDouble();
                this.markingEndlessDirection = (SeeWireMarking)ReadEnumValue(reader, dataVersion, true);
            }

            if (dataVersion > 29)
            {
                // The cable id is present from dataVersion 30 and is assigned through the setter
                // so that cableCore is rebuilt; in older files the wire stays a normal wire.
                CableId = reader.ReadString();
            }

            if (dataVersion > 36)
            {
                // The part number class is present from dataVersion 37 and is the last field Write
                // emits.
                partNumberClass = reader.ReadString();
            }

            // activate modify flag
            useModifyFlag = orgUseModifyFlag;

            return;
        }

        /// <summary>
        /// create a new empty instance
        /// </summary>
        protected override SeeDbData CreateDbData()
        {
            // Gives the base class an empty wire with a fresh GUID id.
            return new SeeDbWire();
        }
        #endregion

        #region Helper

        /// <summary>
        /// estimates the outer diameter in mm from the wire size
        /// </summary>
        public static double SizeToOuterDiameter(double _size)
        {
            // Sizes below 0.5 follow the line through (0, 0) and (0.5, 2.5), so size 0 gives 0 and
            // negative sizes give negative diameters.
            double outerDiameter = 0d;
            // Sizes matching a table entry within 1e-6 return that entry's fixed diameter; sizes
            // strictly between two entries are interpolated on the straight line between them.
            if (EqualsRound(_size, 0.5))
            {
                outerDiameter = 2.5;
            }
            else if (EqualsRound(_size, 0.8))
            {
                outerDiameter = 2.7;
            }
            else if (EqualsRound(_size, 1.0))
            {
                outerDiameter = 3.0;
            }
            else if (EqualsRound(_size, 1.5))
            {
                outerDiameter = 3.2;
            }
            else if (EqualsRound(_size, 2.5))
            {
                outerDiameter = 3.7;
            }
            else if (EqualsRound(_size, 4))
            {
                outerDiameter = 4.2;
            }
            else if (EqualsRound(_size, 6))
            {
                outerDiameter = 4.7;
            }
            else if (EqualsRound(_size, 10))
            {
                outerDiameter = 6.5;
            }
            else if (EqualsRound(_size, 16))
            {
                outerDiameter = 8.0;
            }
            else if (EqualsRound(_size, 25))
            {
                outerDiameter = 9.4;
            }
            else if (EqualsRound(_size, 35))
            {
                outerDiameter = 10.6;
            }
            else if (EqualsRound(_size, 50))
            {
                outerDiameter = 12.9;
            }
            else if (EqualsRound(_size, 70))
            {
                outerDiameter = 14.6;
            }
            else if (EqualsRound(_size, 95))
            {
                outerDiameter = 16.1;
            }
            else if (_size < 0.5)
            {
                // y=mx+b which y is the resulting outer diameter an x is the size
                outerDiameter = CalculateLinearValue(0, 0, 0.5, 2.5, _size);
            }
            else if (_size > 0.5 &&
                    _size < 0.8)
            {
                // E.g. 0.65 lies halfway between 0.5 and 0.8 and gives 2.6.
                outerDiameter = CalculateLinearValue(0.5, 2.5, 0.8, 2.7, _size);
            }
            else if (_size > 0.8 &&
                    _size < 1.0)
            {
                outerDiameter = CalculateLinearValue(0.8, 2.7, 1.0, 3.0, _size);
            }
            else if (_size > 1.0 &&
                    _size < 1.5)
            {
                outerDiameter = CalculateLinearValue(1.0, 3.0, 1.5, 3.2, _size);
            }
            else if (_size > 1.5 &&
                    _size < 2.5)
            {
                // E.g. 2.0 gives slope 0.5 and intercept 2.45, hence 3.45.
                outerDiameter = CalculateLinearValue(1.5, 3.2, 2.5, 3.7, _size);
            }
            else if (_size > 2.5 &&
                    _size < 4)
            {
                outerDiameter = CalculateLinearValue(2.5, 3.7, 4, 4.2, _size);
            }
            else if (_size > 4 &&
                    _size < 6)
            {
                outerDiameter = CalculateLinearValue(4, 4.2, 6, 4.7, _size);
            }
            else if (_size > 6 &&
                    _size < 10)
            {
                outerDiameter = CalculateLinearValue(6, 4.7, 10, 6.5, _size);
            }
            else if (_size > 10 &&
                    _size < 16)
            {
                outerDiameter = CalculateLinearValue(10, 6.5, 16, 8.0, _size);
            }
            else if (_size > 16 &&
                    _size < 25)
            {
                outerDiameter = CalculateLinearValue(16, 8.0, 25, 9.4, _size);
            }
            else if (_size > 25 &&
                    _size < 35)
            {
                outerDiameter = CalculateLinearValue(25, 9.4, 35, 10.6, _size);
            }
            else if (_size > 35 &&
                    _size < 50)
            {
                outerDiameter = CalculateLinearValue(35, 10.6, 50, 12.9, _size);
            }
            else if (_size > 50 &&
                    _size < 70)
            {
                outerDiameter = CalculateLinearValue(50, 12.9, 70, 14.6, _size);
            }
            else if (_size > 70 &&
                    _size < 95)
            {
                outerDiameter = CalculateLinearValue(70, 14.6, 95, 16.1, _size);
            }
            else
            {
                // Sizes above 95 are scaled by a fixed factor, e.g. 120 gives 20.34; NaN fails
                // every comparison, ends up here and stays NaN.
                outerDiameter = _size*0.1695d;
            }

            return outerDiameter;
        }

        #endregion

        #region Math helper

        /// <summary>
        /// true if to doubles are equal with a certain rounding
        /// </summary>
        static private bool EqualsRound(double d1, double d2, double rounding = 0.000001)
        {
            // Absolute tolerance, 1e-6 by default; the difference must be strictly below it.
            return Math.Abs(d2 - d1) < rounding;
        }

        /// <summary>
        /// calculates y from x with formula y=mx+b
        /// </summary>
        static private double CalculateLinearValue(double x1, double y1, double x2, double y2, double x)
        {
            // calculate slope m
            double m = (y2 - y1)/(x2 - x1);

            // calculate intercept b
            double b = y1 - m*x1;

            // Each caller in this class passes distinct x1 and x2, so the slope never divides by
            // zero; e.g. points (1.5, 3.2) and (2.5, 3.7) give m 0.5 and b 2.45, and x 2.0 yields
            // 3.45.
            return m*x + b;
        }
        #endregion

        #region static helper
        /// <summary>
        /// creates a unique key from the given source and target id
        /// </summary>
        static public string CreateKey(long _sourceId, long _targetId)
        {
            string key = "";
            // The smaller id comes first, so CreateKey(7, 3) and CreateKey(3, 7) both give "3_7";
            // equal ids give e.g. "5_5".
            if (_sourceId < _targetId)
            {
                key = String.Format("{0:d}_{1:d}", _sourceId, _targetId);
            }
            else
            {
                key = String.Format("{0:d}_{1:d}", _targetId, _sourceId);
            }

            return key;
        }

        /// <summary>
        /// creates a unique key which can be used for wires
        /// </summary>
        public string CreateKey()
        {
            string key = "";

            // both wires are connected
            if (SourceComponentId != 0 && TargetComponentId != 0)
            {
                // With both component ids set, the end with the lower id comes first: source 12
                // "A1" and target 5 "X2" give "5_X2_12_A1", the same key as after
                // SwapSourceWithTarget.
                if (SourceComponentId < TargetComponentId)
                {
                    key = string.Format("{0:d}_{1}_{2:d}_{3}",
                        SourceComponentId, SourceConnectionText,
                        TargetComponentId, TargetConnectionText);
                }
                else
                {
                    key = string.Format("{0:d}_{1}_{2:d}_{3}",
                        TargetComponentId, TargetConnectionText,
                        SourceComponentId, SourceConnectionText);
                }
            }
            else
            {
                // extract external or internal id from source
                string sourceId = SourceComponentId.ToString();
                // A zero component id is replaced by the external id when one is set; otherwise
                // the text "0" stays in the key.
                if (SourceComponentId == 0 &&
                    !String.IsNullOrEmpty(SourceComponentExternalId))
                {
                    sourceId = SourceComponentExternalId;
                }

                // extract external or internal id from target
                string targetId = TargetComponentId.ToString();
                if (TargetComponentId == 0 &&
                    !String.IsNullOrEmpty(TargetComponentExternalId))
                {
                    targetId = TargetComponentExternalId;
                }


                // Ends are ordered with SeeStringUtility.AlphanumericCompare, so the key again
                // does not depend on which end is the source; when the compare does not return a
                // negative value, the target comes first.
                if (SeeStringUtility.AlphanumericCompare(sourceId, targetId) < 0)
                {
                    key = string.Format("{0}_{1}_{2}_{3}",
                        sourceId, SourceConnectionText,
                        targetId, TargetConnectionText);
                }
                else
                {
                    key = string.Format("{0}_{1}_{2}_{3}",
                        targetId, TargetConnectionText,
                        sourceId, SourceConnectionText);
                }
            }

            return key;
        }

        /// <summary>
        /// swaps the source with targets 
        /// </summary>
        public void SwapSourceWithTarget()
        {
            // swap source and target
            long orgSourceId = sourceId;
            // Only the five end-related pairs are swapped, directly in the fields and bypassing
            // the setters. Afterwards modified is raised unconditionally, even with useModifyFlag
            // off or identical ends.
            sourceId = targetId;
            targetId = orgSourceId;

            // swap component ids
            long keySourceId = sourceComponentId;
            sourceComponentId = targetComponentId;
            targetComponentId = keySourceId;

            string orgSourceName = sourceName;
            sourceName = targetName;
            targetName = orgSourceName;

            string orgSourceExternalId = sourceComponentExternalId;
            sourceComponentExternalId = targetComponentExternalId;
            targetComponentExternalId = orgSourceExternalId;

            string orgSourceConnectionText = sourceConnectionText;
            sourceConnectionText = targetConnectionText;
            targetConnectionText = orgSourceConnectionText;

            modified = true;
        }

        #endregion
    }
}
