/*
 * Models a cable with identifying texts, source and target endpoints, size data and a set of cable
 * cores, tracks whether any of it has changed, and reads and writes it in a versioned binary
 * layout. Endpoint data is kept as six parallel lists, where position n in the name, external id
 * and component id lists describes the same component; UpdateSourceTargetFromCableCores rebuilds
 * them from the cores, and UpdateSourceName and UpdateTargetName patch names by component id. The
 * private core collection stamps this cable's id and External value onto each wire added or
 * exchanged, so it needs its Cable reference set first, which both constructors and ReadData do.
 * IsModified and ResetModifiedFlag span the cable's own flag, the six lists, the cores and the
 * user properties.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace PelvaVel
{
    public class SeeDbCable : SeeDbData, ISeeKeyData<String>
    {
        private String id = "";
        private String externalId = "";
        private String function = "";
        private String location = "";
        private String product = "";
        private String description = "";
        private String partNumberClass = "";
        private String partNumber = "";
        private SeeList<String> sourceName = new SeeList<String>();
        private SeeList<String> targetName = new SeeList<String>();
        private SeeList<String> sourceComponentExternalId = new SeeList<String>();
        private SeeList<String> targetComponentExternalId = new SeeList<String>();
        private SeeList<long> sourceComponentId = new SeeList<long>();
        private SeeList<long> targetComponentId = new SeeList<long>();
        private long sourceInterfaceId;
        private long targetInterfaceId;
        private String linkId = "";
        private String length = "";
        private double outerSize = 0;
        private double outerDiameter = 0;
        private bool used = false;
        private bool external = false;
        private bool lockRoute = false;
        private String segregationCode = "";
        private double bendRadius = 0;
        /// <summary>
        /// Its add and exchange hooks dereference its Cable, so it must point at this instance
        /// before any core is added.
        /// </summary>
        private SeeDbCableCores cableCores = new SeeDbCableCores();
        private SeeDbUserProperties userProperties = new SeeDbUserProperties();
        /// <summary>
        /// While false, setters store values without raising the modified flag; ReadData switches
        /// it off for loading.
        /// </summary>
        private bool useModifyFlag = true;
        private bool modified = false;
        /// <summary>
        /// Separator used to join endpoint names in SourceFullName and TargetFullName.
        /// </summary>
        private const char nameSeparator = ',';

        public SeeDbCable()
        {
            id = System.Guid.NewGuid().ToString();
            cableCores.Cable = this;
        }
        /// <summary>
        /// Takes the id as given instead of a new GUID; Id has no setter, so this constructor and
        /// ReadData are the only places it is set.
        /// </summary>
        public SeeDbCable(String _id)
        {
            id = _id;
            cableCores.Cable = this;
        }

        public String Id
        {
            get { return id; }
        }
        public String ExternalId
        {
            get { return externalId; }
            set
            {
                if (useModifyFlag)
                {
                    if (externalId != value) modified = true;
                }
                externalId = value;
            }
        }
        public String Function
        {
            get { return function; }
            set
            {
                if (useModifyFlag)
                {
                    if (function != value) modified = true;
                }
                function = value;
            }
        }
        public String Location
        {
            get { return location; }
            set
            {
                if (useModifyFlag)
                {
                    if (location != value) modified = true;
                }
                location = value;
            }
        }
        public String Product
        {
            get { return product; }
            set
            {
                if (useModifyFlag)
                {
                    if (product != value) modified = true;
                }
                product = value;
            }
        }
        public String Description
        {
            get { return description; }
            set
            {
                if (useModifyFlag)
                {
                    if (description != value) modified = true;
                }
                description = value;
            }
        }
        public String PartNumberClass
        {
            get { return partNumberClass; }
            set
            {
                if (useModifyFlag)
                {
                    if (partNumberClass != value) modified = true;
                }
                partNumberClass = value;
            }
        }
        public String PartNumber
        {
            get { return partNumber; }
            set
            {
                if (useModifyFlag)
                {
                    if (partNumber != value) modified = true;
                }
                partNumber = value;
            }
        }
        public SeeList<String> SourceName
        {
            get { return sourceName; }
        }
        /// <summary>
        /// Joins the non-empty source names with the separator. For ["-X1", "", "-X2"] the loop
        /// builds "-X1,-X2," and TrimEnd gives "-X1,-X2"; an empty list gives "".
        /// </summary>
        public String SourceFullName
        {
            get
            {
                String full = "";
                if (sourceName.Count > 0)
                {
                    for (int n = 0; n < sourceName.Count; n++)
                    {
                        if (!String.IsNullOrEmpty(sourceName[n]))
                            full += sourceName[n] + nameSeparator;
                    }
                    full = full.TrimEnd(nameSeparator);
                }
                return full;
            }
        }
        public SeeList<String> TargetName
        {
            get { return targetName; }
        }
        /// <summary>
        /// Same joining as SourceFullName, applied to the target names.
        /// </summary>
        public String TargetFullName
        {
            get
            {
                String full = "";
                if (targetName.Count > 0)
                {
                    for (int n = 0; n < targetName.Count; n++)
                    {
                        if (!String.IsNullOrEmpty(targetName[n]))
                            full += targetName[n] + nameSeparator;
                    }
                    full = full.TrimEnd(nameSeparator);
                }
                return full;
            }
        }
        public SeeList<String> SourceComponentExternalId
        {
            get { return sourceComponentExternalId; }
        }
        public SeeList<String> TargetComponentExternalId
        {
            get { return targetComponentExternalId; }
        }
        public SeeList<long> SourceComponentId
        {
            get { return sourceComponentId; }
        }
        public SeeList<long> TargetComponentId
        {
            get { return targetComponentId; }
        }
        public String Length
        {
            get { return length; }
            set
            {
                if (useModifyFlag)
                {
                    if (length != value) modified = true;
                }
                length = value;
            }
        }
        /// <summary>
        /// Text form of OuterSizeNumerical with at most two decimals, so an area of 12.5664 reads
        /// as "12.57". The setter parses through SeeStringUtility into size, which starts at 0.
        /// </summary>
        public String OuterSize
        {
            get { return String.Format("{0:0.##}", OuterSizeNumerical); }
            set
            {
                double size = 0;
                SeeStringUtility.StringToDouble(value, out size);
                if (useModifyFlag)
                {
                    if (outerSize != size) modified = true;
                }
                outerSize = size;
            }
        }
        /// <summary>
        /// When no size is stored but a diameter is, returns the area of a circle of that diameter:
        /// a diameter of 4 gives radius 2 and about 12.566. A stored non-zero size is returned as
        /// is.
        /// </summary>
        public double OuterSizeNumerical
        {
            get
            {
                // Data midl format V14
                if (outerSize == 0 && outerDiameter != 0)
                {
                    double radius = outerDiameter / 2;
                    return Math.PI * radius * radius;
                }
                else
                {
                    return outerSize;
                }
            }
            set
            {
                if (useModifyFlag)
                {
                    if (outerSize != value) modified = true;
                }
                outerSize = value;
            }
        }
        /// <summary>
        /// Setting the diameter also overwrites the stored size with the matching circle area, even
        /// with tracking off; a diameter of 10 stores about 78.54. Only the diameter change decides
        /// the modified flag.
        /// </summary>
        public double OuterDiameter
        {
            get { return outerDiameter; }
            set
            {
                if (useModifyFlag)
                {
                    if (outerDiameter != value) modified = true;
                }
                outerDiameter = value;
                double radius = outerDiameter / 2;
                outerSize = Math.PI * radius * radius;
            }
        }
        public bool Used
        {
            get { return used; }
            set
            {
                if (useModifyFlag)
                {
                    if (used != value) modified = true;
                }
                used = value;
            }
        }
        /// <summary>
        /// The new value is pushed to every core only when it actually changes, so assigning the
        /// current value again does not touch the cores.
        /// </summary>
        public bool External
        {
            get { return external; }
            set
            {
                if (useModifyFlag)
                {
                    if (external != value) modified = true;
                }

                bool oldExt = external;
                external = value;

                if (oldExt != external)
                {
                    foreach (SeeDbWire wire in cableCores)
                    {
                        wire.External = value;
                    }
                }
            }
        }
        public bool LockRoute
        {
            get { return lockRoute; }
            set
            {
                if (useModifyFlag)
                {
                    if (lockRoute != value) modified = true;
                }
                lockRoute = value;
            }
        }
        public String SegregationCode
        {
            get { return segregationCode; }
            set
            {
                if (useModifyFlag)
                {
                    if (segregationCode != value) modified = true;
                }
                segregationCode = value;
            }
        }
        public long SourceInterfaceId
        {
            get { return sourceInterfaceId; }
            set
            {
                if (useModifyFlag)
                {
                    if (sourceInterfaceId != value)
                    {
                        modified = true;
                    }
                }
                sourceInterfaceId = value;
            }
        }
        public long TargetInterfaceId
        {
            get { return targetInterfaceId; }
            set
            {
                if (useModifyFlag)
                {
                    if (targetInterfaceId != value)
                    {
                        modified = true;
                    }
                }
                targetInterfaceId = value;
            }
        }
        public String LinkId
        {
            get { return linkId; }
            set
            {
                if (useModifyFlag)
                {
                    if (linkId != value)
                    {
                        modified = true;
                    }
                }
                linkId = value;
            }
        }
        public double BendRadius
        {
            get { return bendRadius; }
            set
            {
                if (useModifyFlag)
                {
                    if (bendRadius != value)
                    {
                        modified = true;
                    }
                }
                bendRadius = value;
            }
        }
        public SeeDbWires CableCores
        {
            get { return cableCores; }
        }
        public SeeDbUserProperties UserProperties
        {
            get { return userProperties; }
        }
        /// <summary>
        /// The order here must match ReadData for data version 37 and above: every version-gated
        /// field is always written, the size as a double, and partNumberClass comes last rather
        /// than next to partNumber. Each list is written as a count followed by its items.
        /// </summary>
        public override void Write(BinaryWriter writer)
        {
            if (writer == null)
            {
                return;
            }

            writer.Write(id);
            writer.Write(externalId);
            writer.Write(function);
            writer.Write(location);
            writer.Write(product);
            writer.Write(description);
            writer.Write(partNumber);

            writer.Write(sourceName.Count);
            for (int n = 0; n < sourceName.Count; n++)
            {
                writer.Write(sourceName[n]);
            }

            writer.Write(targetName.Count);
            for (int n = 0; n < targetName.Count; n++)
            {
                writer.Write(targetName[n]);
            }

            writer.Write(sourceComponentExternalId.Count);
            for (int n = 0; n < sourceComponentExternalId.Count; n++)
            {
                writer.Write(sourceComponentExternalId[n]);
            }

            writer.Write(targetComponentExternalId.Count);
            for (int n = 0; n < targetComponentExternalId.Count; n++)
            {
                writer.Write(targetComponentExternalId[n]);
            }

            writer.Write(sourceComponentId.Count);
            for (int n = 0; n < sourceComponentId.Count; n++)
            {
                writer.Write(sourceComponentId[n]);
            }

            writer.Write(targetComponentId.Count);
            for (int n = 0; n < targetComponentId.Count; n++)
            {
                writer.Write(targetComponentId[n]);
            }

            writer.Write(length);
            writer.Write(outerSize);
            writer.Write(used);
            writer.Write(external);
            writer.Write(lockRoute);
            writer.Write(segregationCode);
            // Cores and user properties write themselves inline, between the segregation code and
            // the interface ids.
            cableCores.Write(writer);
            this.UserProperties.Write(writer);
            writer.Write(sourceInterfaceId);
            writer.Write(targetInterfaceId);
            writer.Write(linkId);
            writer.Write(outerDiameter);
            writer.Write(bendRadius);
            writer.Write(partNumberClass);
        }
        public static SeeDbCable Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
            {
                return null;
            }

            SeeDbCable item = new SeeDbCable();
            item.ReadData(reader, dataVersion);
            return item;
        }
        /// <summary>
        /// Checks the cable's own flag, then each endpoint list, the cores and the user properties,
        /// returning true at the first change found.
        /// </summary>
        public bool IsModified()
        {
            if (modified)
            {
                return true;
            }
            if (sourceName.IsModified())
            {
                return true;
            }
            if (targetName.IsModified())
            {
                return true;
            }
            if (sourceComponentExternalId.IsModified())
            {
                return true;
            }
            if (targetComponentExternalId.IsModified())
            {
                return true;
            }
            if (sourceComponentId.IsModified())
            {
                return true;
            }
            if (targetComponentId.IsModified())
            {
                return true;
            }
            if (cableCores.IsModified())
            {
                return true;
            }
            if (this.userProperties.IsModified())
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Clears the same set of flags that IsModified checks.
        /// </summary>
        public void ResetModifiedFlag()
        {
            modified = false;
            this.sourceName.ResetModifiedFlag();
            this.targetName.ResetModifiedFlag();
            this.sourceComponentExternalId.ResetModifiedFlag();
            this.targetComponentExternalId.ResetModifiedFlag();
            this.sourceComponentId.ResetModifiedFlag();
            this.targetComponentId.ResetModifiedFlag();
            this.cableCores.ResetModifiedFlag();
            this.userProperties.ResetModifiedFlag();
        }
        public bool HasUsedCableCores()
        {
            foreach (SeeDbWire wire in cableCores)
            {
                if (wire.Used)
                {
                    return true;
                }
            }
            return false;
        }
        public bool HasUnUsedCableCores()
        {
            foreach (SeeDbWire wire in cableCores)
            {
                if (!wire.Used)
                {
                    return true;
                }
            }
            return false;
        }
        public SeeDbWire FindCableCore(String _cableCoreId)
        {
            return cableCores.FindWire(_cableCoreId);
        }
        /// <summary>
        /// Recomputes Length from the used cores. With one core, its Length is taken only if it is
        /// used, else the result stays "". With several, the largest parsed length among used cores
        /// is kept, so used cores of "2.5" and "4" give "4", and none used gives "0". No cores
        /// leaves "". The field is written directly, so the modified flag is not raised.
        /// </summary>
        public void UpdateCableLength()
        {
            this.length = "";

            if (cableCores.Count == 1)
            {
                if (cableCores[0].Used)
                {
                    this.length = cableCores[0].Length;
                    return;
                }
            }
            else if (cableCores.Count > 0)
            {
                double len = 0;
                double parse_len = 0;
                foreach (SeeDbWire wire in cableCores)
                {
                    if (wire.Used)
                    {
                        parse_len = SeeStringUtility.StringToDouble(wire.Length);
                        if (parse_len > len)
                        {
                            len = parse_len;
                        }
                    }
                }
                this.length = String.Format("{0:0.##}", len);
            }

        }
        /// <summary>
        /// Relies on the parallel lists: every index whose component id matches gets the new name,
        /// and indices past the end of the name list are skipped.
        /// </summary>
        public void UpdateSourceName(long _componentId, String _newName)
        {
            for (int n = 0; n < sourceComponentId.Count; n++)
            {
                if (sourceComponentId[n] == _componentId)
                {
                    if (n < sourceName.Count)
                    {
                        sourceName[n] = _newName;
                    }
                }
            }
        }
        public void UpdateTargetName(long _componentId, String _newName)
        {
            for (int n = 0; n < targetComponentId.Count; n++)
            {
                if (targetComponentId[n] == _componentId)
                {
                    if (n < targetName.Count)
                    {
                        targetName[n] = _newName;
                    }
                }
            }
        }
        /// <summary>
        /// Rebuilds all six endpoint lists from the cores, adding one entry per distinct component
        /// on each side in first-seen order, with names stripped of their connection suffix by
        /// GetComponentName.
        /// </summary>
        public void UpdateSourceTargetFromCableCores()
        {
            this.sourceName.Clear();
            this.targetName.Clear();
            this.sourceComponentExternalId.Clear();
            this.targetComponentExternalId.Clear();
            this.sourceComponentId.Clear();
            this.targetComponentId.Clear();

            // The lists are already cleared, so a cable without cores ends with all six lists
            // empty.
            if (cableCores.Count == 0)
            {
                return;
            }

            String key = "";

            HashSet<String> sourceCompSet = new HashSet<String>(StringComparer.OrdinalIgnoreCase);
            HashSet<String> targetCompSet = new HashSet<String>(StringComparer.OrdinalIgnoreCase);

            foreach (SeeDbWire wire in cableCores)
            {
                // Components are told apart by component id plus external id, compared without
                // case, so id 5 with "X1" gives "5_X1" and a later core with 5 and "x1" adds
                // nothing.
                key = wire.SourceComponentId.ToString() + "_" + wire.SourceComponentExternalId;
                if (!sourceCompSet.Contains(key))
                {
                    this.sourceComponentId.Add(wire.SourceComponentId);
                    this.sourceComponentExternalId.Add(wire.SourceComponentExternalId);

                    this.sourceName.Add(GetComponentName(wire.SourceName, wire.SourceConnectionText));

                    sourceCompSet.Add(key);
                }

                key = wire.TargetComponentId.ToString() + "_" + wire.TargetComponentExternalId;
                if (!targetCompSet.Contains(key))
                {
                    this.targetComponentId.Add(wire.TargetComponentId);
                    this.targetComponentExternalId.Add(wire.TargetComponentExternalId);

                    this.targetName.Add(GetComponentName(wire.TargetName, wire.TargetConnectionText));

                    targetCompSet.Add(key);
                }
            }

        }
        /// <summary>
        /// Returns one more than the highest core number that parses as an integer; numbers that
        /// don't parse count as 0. Cores numbered "1", "3" and "A" give "4", and no cores give "1".
        /// </summary>
        public String GetNextCableCoreNumber()
        {
            int max = 0;
            int num = 0;
            for (int i = 0; i < cableCores.Count; i++)
            {
                num = 0;
                Int32.TryParse(cableCores[i].Number, out num);
                if (num > max)
                {
                    max = num;
                }
            }
            max++;
            return max.ToString();
        }
        /// <summary>
        /// Walks the cores in order and compares each with those visited before it; when
        /// FindWireWithSameSourceOrTargetComponent finds a shared component and sets swapOrder,
        /// that core's source and target are swapped in place. The first core is never swapped
        /// since nothing has been visited yet.
        /// </summary>
        public void OrderCableCoresSourceAndTarget()
        {
            if (cableCores.Count == 0)
            {
                return;
            }

            // Automatically set the sources as the destinations i.e. invert order if there is already a cable core to or from that component
            SeeDbWires orderedCableCores = new SeeDbWires();
            bool swapOrder = false;
            SeeDbWire foundWire;
            foreach (SeeDbWire wire in cableCores)
            {
                foundWire = orderedCableCores.FindWireWithSameSourceOrTargetComponent(wire.SourceComponentId, wire.TargetComponentId, out swapOrder);
                if (foundWire != null)
                {
                    if (swapOrder)
                    {
                        wire.SwapSourceWithTarget();
                    }
                }
                // The temporary collection only holds visited cores for the lookup and is cleared
                // at the end; the cable's own core order is left as it was.
                orderedCableCores.Add(wire);
            }
            orderedCableCores.Clear();
        }
        /// <summary>
        /// Removes a trailing ":" plus the connection text, compared without case, so "-X1:3" with
        /// connection "3" gives "-X1". Without that suffix or without connection text the full name
        /// is returned, and a null or empty name gives "".
        /// </summary>
        private String GetComponentName(String _fullName, String _connectionText)
        {
            if (String.IsNullOrEmpty(_fullName))
            {
                return "";
            }

            String name = "";
            if (!String.IsNullOrEmpty(_connectionText))
            {
                String connSuffix = ":" + _connectionText;
                if (_fullName.EndsWith(connSuffix, StringComparison.OrdinalIgnoreCase))
                {
                    name = _fullName.Substring(0, _fullName.Length - connSuffix.Length);
                }
                else
                {
                    name = _fullName;
                }
            }
            else
            {
                name = _fullName;
            }
            return name;
        }
        /// <summary>
        /// Reads the layout Write produces, gating on dataVersion for fields added over time.
        /// Tracking is switched off so loaded values don't flag the cable as changed, and each list
        /// is cleared, filled and has its flag reset.
        /// </summary>
        protected override void ReadData(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
            {
                return;
            }
            bool oldModifyFlag = useModifyFlag;
            useModifyFlag = false;

            // Id has no setter, so the field is set directly.
            id = reader.ReadString();
            this.ExternalId = reader.ReadString();
            this.Function = reader.ReadString();
            this.Location = reader.ReadString();
            this.Product = reader.ReadString();
            this.Description = reader.ReadString();
            this.PartNumber = reader.ReadString();

            int count = reader.ReadInt32();
            this.SourceName.Clear();
            for (int n = 0; n < count; n++)
            {
                this.SourceName.Add(reader.ReadString());
            }
            this.SourceName.ResetModifiedFlag();

            this.TargetName.Clear();
            count = reader.ReadInt32();
            for (int n = 0; n < count; n++)
            {
                this.TargetName.Add(reader.ReadString());
            }
            this.TargetName.ResetModifiedFlag();

            this.SourceComponentExternalId.Clear();
            count = reader.ReadInt32();
            for (int n = 0; n < count; n++)
            {
                this.SourceComponentExternalId.Add(reader.ReadString());
            }
            this.SourceComponentExternalId.ResetModifiedFlag();

            this.TargetComponentExternalId.Clear();
            count = reader.ReadInt32();
            for (int n = 0; n < count; n++)
            {
                this.TargetComponentExternalId.Add(reader.ReadString());
            }
            this.TargetComponentExternalId.ResetModifiedFlag();

            this.SourceComponentId.Clear();
            count = reader.ReadInt32();
            for (int n = 0; n < count; n++)
            {
                this.SourceComponentId.Add(reader.ReadInt64());
            }
            this.SourceComponentId.ResetModifiedFlag();

            this.TargetComponentId.Clear();
            count = reader.ReadInt32();
            for (int n = 0; n < count; n++)
            {
                this.TargetComponentId.Add(reader.ReadInt64());
            }
            this.TargetComponentId.ResetModifiedFlag();

            this.Length = reader.ReadString();
            if (dataVersion <= 14) // Before changed to double
            {
                // The text goes through the OuterSize setter, which parses it into the numeric
                // size.
                this.OuterSize = reader.ReadString();
            }
            else
            {
                this.OuterSizeNumerical = reader.ReadDouble();
            }
            
            this.Used = reader.ReadBoolean();
            this.External = reader.ReadBoolean();
            this.LockRoute = reader.ReadBoolean();
            this.SegregationCode = reader.ReadString();
            // Points the core collection at this cable before cores load, so any add hook fired
            // while loading copies this cable's Id and External, both already read above.
            this.cableCores.Cable = this;
            this.CableCores.Read(reader, dataVersion);

            this.UserProperties.Read(reader, dataVersion);

            if (dataVersion > 6) // DataVersion 7 and above
            {
                this.SourceInterfaceId = reader.ReadInt64();
                this.TargetInterfaceId = reader.ReadInt64();
            }
            if (dataVersion > 7) // DataVersion 8 and above
            {
                this.LinkId = reader.ReadString();
            }
            // Older data has no stored diameter, so it is derived back from the area through the
            // OuterSize text, which is rounded to two decimals: "78.54" gives 2·√(78.54/π), about
            // 10. A size of 0 gives a diameter of 0.
            if (dataVersion <= 14) // Before changed to double
            {
                double size = 0;
                SeeStringUtility.StringToDouble(this.OuterSize, out size);
                outerDiameter = 2 * Math.Sqrt(size / Math.PI);
            }
            else
            {
                outerDiameter = reader.ReadDouble();
            }

            // Older data leaves the bend radius at 0 and the part number class empty.
            if (dataVersion > 36) // DataVersion 37 and above
            {
                this.bendRadius = reader.ReadDouble();
                this.partNumberClass = reader.ReadString();
            }

            useModifyFlag = oldModifyFlag;
        }
        protected override SeeDbData CreateDbData()
        {
            return new SeeDbCable();
        }

        #region Class
        /// <summary>
        /// Core collection bound to one cable: every wire added or exchanged gets the cable's Id as
        /// CableId and its External value before the base hook runs.
        /// </summary>
        private class SeeDbCableCores : SeeDbWires
        {
            private SeeDbCable cable;
            public SeeDbCable Cable
            {
                get { return cable; }
                set { cable = value; }
            }
            protected override void OnValueAdded(SeeDbWire _wire)
            {
                _wire.CableId = cable.Id;
                _wire.External = cable.External;
                base.OnValueAdded(_wire);
            }
            protected override void OnValueExchanged(SeeDbWire _wire)
            {
                _wire.CableId = cable.Id;
                _wire.External = cable.External;
                base.OnValueExchanged(_wire);
            }
        }
        #endregion
    }
}
