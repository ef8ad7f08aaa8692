/*
 * Holds one net record: a string id, signal and wire attributes, a list of extremities and user
 * properties, plus an outer diameter and an area derived from it. Setters mark the record modified
 * only when tracking is on and the value changes. ReadData turns tracking off while loading and
 * reads fields in Write's order, skipping GroupId up to version 14 and the two size values up to
 * version 17. GetExtremitiesUniqueName builds a text key from the extremities that does not depend
 * on their order, so two nets with the same ends give the same string.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace PelvaVel
{
    public class SeeDbNet : SeeDbData, ISeeKeyData<string>
    {
        private bool used;
        private bool external;
        /// <summary>
        /// Diameter; setting it through OuterDiameter also recomputes outerSize.
        /// </summary>
        private double outerDiameter;
        /// <summary>
        /// Area, either derived from outerDiameter as pi times the radius squared or set directly;
        /// both values are stored and written.
        /// </summary>
        private double outerSize;
        private bool modified;

        private string id = "";
        private string externalId = "";
        private string signalName = "";
        private string segregationCode = "";
        private string series = "";
        private string crossSection = "";
        private bool automaticLoop;
        private string voltage = "";
        private string function = "";
        private string partNumberClass = "";
        private string partNumber = "";
        private string color = "";
        private double bendRadius;
        private string signalType = "";
        private string groupId = "";
        private SeeDbNetExtremities extremitiesList = new SeeDbNetExtremities();
        private SeeDbUserProperties userProperties = new SeeDbUserProperties();
        private bool useModifyFlag = true;

        /// <summary>
        /// Gets a new GUID string as the id; Read relies on this constructor, and ReadData then
        /// overwrites the id.
        /// </summary>
        public SeeDbNet() : base() { id = Guid.NewGuid().ToString(); }

        /// <summary>
        /// Uses the given id and external id as they are; no GUID is made.
        /// </summary>
        public SeeDbNet(string _id, string _externalId)
        {
            id = _id;
            externalId = _externalId;
        }

        /// <summary>
        /// Generates a new GUID id and assigns fields directly, so a new net is not marked
        /// modified; fields not listed keep their defaults.
        /// </summary>
        public SeeDbNet(string _signalName, string _partNumber, string _crossSection, string _color, string _signalType, bool _used, bool _external)
        {
            id = Guid.NewGuid().ToString();
            signalName = _signalName;
            partNumber = _partNumber;
            crossSection = _crossSection;
            color = _color;
            signalType = _signalType;
            used = _used;
            external = _external;
        }

        /// <summary>
        /// Also generates a GUID id and bypasses the setters; the outer size values stay 0.
        /// </summary>
        public SeeDbNet(string _signalName, string _segregationCode, string _series, string _crossSection, bool _automaticLoop,
            string _voltage, string _function, string _partNumberClass, string _partNumber, string _color, double _bendRadius,
            string _signalType) : base()
        {
            id = Guid.NewGuid().ToString();
            signalName = _signalName;
            segregationCode = _segregationCode;
            series = _series;
            crossSection = _crossSection;
            automaticLoop = _automaticLoop;
            voltage = _voltage;
            function = _function;
            partNumberClass = _partNumberClass;
            partNumber = _partNumber;
            color = _color;
            bendRadius = _bendRadius;
            signalType = _signalType;
        }

        /// <summary>
        /// Runs the GUID-generating constructor first, then sets the external id directly.
        /// </summary>
        public SeeDbNet(string _externalId, string _signalName, string _segregationCode, string _series, string _crossSection, bool _automaticLoop,
            string _voltage, string _function, string _partNumberClass, string _partNumber, string _color, double _bendRadius,
            string _signalType) : this(_signalName, _segregationCode, _series, _crossSection, _automaticLoop,
                    _voltage, _function, _partNumberClass, _partNumber, _color, _bendRadius, _signalType)
        {
            externalId = _externalId;
        }

        /// <summary>
        /// Only the constructors and ReadData change the id.
        /// </summary>
        public string Id
        {
            get { return id; }
        }

        public string ExternalId
        {
            get { return externalId; }
            set
            {
                if (useModifyFlag)
                {
                    if (externalId != value)
                        modified = true;
                }
                externalId = value;
            }
        }

        public string SignalName
        {
            get { return signalName; }
            set
            {
                if (useModifyFlag)
                {
                    if (signalName != value)
                        modified = true;
                }
                signalName = value;
            }
        }

        public string SegregationCode
        {
            get { return segregationCode; }
            set
            {
                if (useModifyFlag)
                {
                    if (segregationCode != value)
                        modified = true;
                }
                segregationCode = value;
            }
        }

        public string Series
        {
            get { return series; }
            set
            {
                if (useModifyFlag)
                {
                    if (series != value)
                        modified = true;
                }
                series = value;
            }
        }

        public string CrossSection
        {
            get { return crossSection; }
            set
            {
                if (useModifyFlag)
                {
                    if (crossSection != value)
                        modified = true;
                }
                crossSection = value;
            }
        }

        public bool AutomaticLoop
        {
            get
            { return automaticLoop; }
            set
            {
                if (useModifyFlag)
                {
                    if (automaticLoop != value)
                        modified = true;
                }
                automaticLoop = value;
            }
        }

        public string Voltage
        {
            get { return voltage; }
            set
            {
                if (useModifyFlag)
                {
                    if (voltage != value)
                        modified = true;
                }
                voltage = value;
            }
        }

        public string Function
        {
            get { return function; }
            set
            {
                if (useModifyFlag)
                {
                    if (function != value)
                        modified = true;
                }
                function = value;
            }
        }

        public string PartNumberClass
        {
            get { return partNumberClass; }
            set
            {
                if (useModifyFlag)
                {
                    if (partNumberClass != value)
                        modified = true;
                }
                partNumberClass = value;
            }
        }

        public string PartNumber
        {
            get { return partNumber; }
            set
            {
                if (useModifyFlag)
                {
                    if (partNumber != value)
                        modified = true;
                }
                partNumber = value;
            }
        }

        public string Color
        {
            get { return color; }
            set
            {
                if (useModifyFlag)
                {
                    if (color != value)
                        modified = true;
                }
                color = value;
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
                        modified = true;
                }
                bendRadius = value;
            }
        }

        public string SignalType
        {
            get { return signalType; }
            set
            {
                if (useModifyFlag)
                {
                    if (signalType != value)
                        modified = true;
                }
                signalType = value;
            }
        }


        public bool Used
        {
            get { return used; }
            set
            {
                if (useModifyFlag)
                {
                    if (used != value)
                        modified = true;
                }
                used = value;
            }
        }

        public bool External
        {
            get { return external; }
            set
            {
                if (useModifyFlag)
                {
                    if (external != value)
                        modified = true;
                }
                external = value;
            }
        }

        public string GroupId
        {
            get { return groupId; }
            set
            {
                if (useModifyFlag)
                {
                    if (groupId != value)
                        modified = true;
                }
                groupId = value;
            }
        }

        public SeeDbUserProperties UserProperties
        {
            get { return userProperties; }
        }

        public SeeDbNetExtremities ExtremitiesList
        {
            get { return extremitiesList; }
        }

        public double OuterDiameter
        {
            get { return outerDiameter; }
            set
            {
                if (useModifyFlag)
                {
                    if (outerDiameter != value)
                        modified = true;
                }
                outerDiameter = value;
                // The area follows the new diameter: d = 2 gives radius 1 and an area of pi, about
                // 3.1416, and d = 0 gives 0. Any area set earlier through OuterSize is
                // overwritten.
                double _innerSize = outerDiameter / 2;
                outerSize = Math.PI * _innerSize * _innerSize;
            }
        }

        public double OuterSize
        {
            get
            {
                // A stored area of 0 with a non-zero diameter is treated as not yet computed, so
                // the area is derived on the fly without being stored; d = 4 returns about 12.566.
                if (outerSize == 0 && outerDiameter != 0)
                {
                    double _innerSize = outerDiameter / 2;
                    return Math.PI * _innerSize * _innerSize;
                }
                return outerSize;
            }
            set
            {
                if (useModifyFlag)
                {
                    if (outerSize != value)
                        modified = true;
                }
                // When set on its own, the area can disagree with OuterDiameter until the diameter
                // is set again.
                outerSize = value;
            }
        }

        /// <summary>
        /// The field order must match ReadData. The two sizes come last, after extremities and user
        /// properties, and are always written even though streams up to version 17 lack them.
        /// </summary>
        public override void Write(BinaryWriter writer)
        {
            if (writer == null)
                return;

            writer.Write(id);
            writer.Write(externalId);
            writer.Write(signalName);
            writer.Write(segregationCode);
            writer.Write(series);
            writer.Write(crossSection);
            writer.Write(automaticLoop);
            writer.Write(voltage);
            writer.Write(function);
            writer.Write(partNumberClass);
            writer.Write(partNumber);
            writer.Write(color);
            writer.Write(bendRadius);
            writer.Write(signalType);
            writer.Write(used);
            writer.Write(external);
            writer.Write(groupId);
            extremitiesList.Write(writer);
            UserProperties.Write(writer);
            // Both raw fields are written, so a stored area of 0 stays 0 in the stream even when
            // OuterSize would report a derived value.
            writer.Write(outerDiameter);
            writer.Write(outerSize);
        }

        public static SeeDbNet Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;
            SeeDbNet sg = new SeeDbNet();
            sg.ReadData(reader, dataVersion);
            return sg;
        }

        /// <summary>
        /// Checks its own flag first, then extremities, then user properties.
        /// </summary>
        public bool IsModified()
        {
            if (modified)
                return true;
            if (extremitiesList.IsModified())
                return true;
            return userProperties.IsModified();
        }

        public void ResetModifiedFlag()
        {
            modified = false;
            extremitiesList.ResetModifiedFlag();
            userProperties.ResetModifiedFlag();
        }

        /// <summary>
        /// Returns an empty string when there are no extremities. Each extremity becomes
        /// ComponentExternalId_ConnectionText when External is set, otherwise
        /// ComponentId_ConnectionText. The entries are kept sorted, so the result does not depend
        /// on extremity order, and duplicates are kept.
        /// </summary>
        public string GetExtremitiesUniqueName()
        {
            string _name = "";
            if (ExtremitiesList.Count == 0)
                return "";

            SeeDbNetExtremity extremity = null;

            string txtEx = "";
            List<string> extList = new List<string>();
            int index = -1;

            for (int i = 0; i < ExtremitiesList.Count; i++)
            {
                extremity = ExtremitiesList[i];

                if (external)
                {
                    txtEx = extremity.ComponentExternalId + "_" + extremity.ConnectionText;
                }
                else
                {
                    txtEx = extremity.ComponentId + "_" + extremity.ConnectionText;
                }
                index = -1;

                // Insertion sort: the new entry goes before the first existing entry that compares
                // greater, ignoring case under current-culture rules, or at the end if none does.
                // An equal entry lands after its match, so equal entries keep their input order.
                for (int j = 0; j < extList.Count; j++)
                {
                    if (string.Compare(extList[j], txtEx, true) > 0)
                    {
                        index = j;
                        break;
                    }
                }
                if (index == -1)
                    extList.Add(txtEx);
                else
                    extList.Insert(index, txtEx);
            }
            // Every entry is followed by a semicolon, including the last: entries 7_B and 3_A give
            // 3_A;7_B;.
            for (int i = 0; i < extList.Count; i++)
            {
                _name = _name + extList[i] + ";";
            }

            return _name;
        }

        protected override void ReadData(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return;

            // Tracking is off during the load and restored at the end, so stored values do not set
            // modified.
            bool _modifyFlag = useModifyFlag;
            useModifyFlag = false;

            // Assigned to the field because Id has no setter.
            id = reader.ReadString();
            ExternalId = reader.ReadString();
            SignalName = reader.ReadString();
            SegregationCode = reader.ReadString();
            Series = reader.ReadString();
            CrossSection = reader.ReadString();
            AutomaticLoop = reader.ReadBoolean();
            Voltage = reader.ReadString();
            Function = reader.ReadString();
            PartNumberClass = reader.ReadString();
            PartNumber = reader.ReadString();
            Color = reader.ReadString();
            BendRadius = reader.ReadDouble();
            SignalType = reader.ReadString();
            Used = reader.ReadBoolean();
            External = reader.ReadBoolean();
            // Streams up to version 14 have no group id, so GroupId keeps its current value, empty
            // on a new net.
            if (dataVersion > 14)
                GroupId = reader.ReadString();
            extremitiesList.Read(reader, dataVersion);
            UserProperties.Read(reader, dataVersion);

            // Read straight into the fields, so the stored area is kept rather than recomputed
            // from the diameter. Older streams leave both fields 0, and OuterSize then also reads
            // 0.
            if (dataVersion > 17)
            {
                outerDiameter = reader.ReadDouble();
                outerSize = reader.ReadDouble();
            }

            useModifyFlag = _modifyFlag;
        }

        protected override SeeDbData CreateDbData()
        {
            return new SeeDbNet();
        }
    }
}
