/*
 * Holds one equipment record with its connections, user properties and nested sub-equipment, plus
 * a keyed list of such records that also owns a table of assemblies the records point to by
 * AssemblyId. Every setter marks the record modified only when useModifyFlag is on and the value
 * changes. ReadData turns the flag off while loading, so a record that has just been read is not
 * flagged. IsModified combines the record's own flag with those of its connections and user
 * properties. Write and ReadData must keep the same field order: ReadData skips or adds fields by
 * dataVersion, while Write always emits the full current layout. The list writes its items, prunes
 * and writes the assembly table, and offers lookups by id, external id, composed name and
 * connection text.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace PelvaVel
{
    /// <summary>
    /// Fields start as empty strings, zero and false, and the three collection fields are created
    /// with the object and have no setters, so they are never null.
    /// </summary>
    public class SeeDbEquipment : SeeDbData, ISeeKeyData<long>
    {

        private long id;
        private int sortIndex;
        private bool used;
        private double dimensionX;
        private double dimensionY;
        private double dimensionZ;
        private bool locked;
        private bool notInList;
        /// <summary>
        /// Own change flag, set by the property setters and cleared only by ResetModifiedFlag;
        /// changes inside connections or user properties are tracked by those objects.
        /// </summary>
        private bool modified;
        private bool mounted;

        private string externalId = "";
        private string externalSubId = "";
        private string function = "";
        private string location = "";
        private string product = "";
        private string componentDescription = "";
        private string componentNumberingPrefix = "";
        private string name = "";
        private string groupName = "";
        private string description = "";
        private string assemblyId = "";
        private string symbolPath = "";
        private string componentType = "";
        private SeeDbConnections connections = new SeeDbConnections();
        private SeeDbUserProperties userProperties = new SeeDbUserProperties();
        /// <summary>
        /// When false, setters assign without touching modified; only ReadData switches it off, and
        /// it restores the previous value before returning.
        /// </summary>
        private bool useModifyFlag = true;
        /// <summary>
        /// Nested equipment, serialized after AssemblyId and SortIndex; IsModified and
        /// ResetModifiedFlag do not look at it.
        /// </summary>
        private SeeDbEquipments subEquipments = new SeeDbEquipments();
        private string sortIndex3D = "";
        private string manufacturer = "";

        /// <summary>
        /// Used by Read and CreateDbData; the record is filled afterwards.
        /// </summary>
        public SeeDbEquipment() : base() { }

        /// <summary>
        /// Assigns the fields directly rather than through the setters, so a new record is not
        /// marked modified; id stays 0 and notInList stays false.
        /// </summary>
        public SeeDbEquipment(string _externalId, string _function, string _location, string _product, string _compDesc,
                               string _eqName, string _eqGroup, string _eqDesc, bool _eqUsed, double _dimensionX,
                               double _dimensionY, double _dimensionZ, string _symbolPath, string _componentType, bool _locked)
        {

            externalId = _externalId;
            function = _function;
            location = _location;
            product = _product;
            componentDescription = _compDesc;
            name = _eqName;
            groupName = _eqGroup;
            description = _eqDesc;
            used = _eqUsed;
            dimensionX = _dimensionX;
            dimensionY = _dimensionY;
            dimensionZ = _dimensionZ;
            symbolPath = _symbolPath;
            componentType = _componentType;
            locked = _locked;
        }


        /// <summary>
        /// Chains to the other constructor with an empty external id, then sets id; both
        /// assignments bypass the setters.
        /// </summary>
        public SeeDbEquipment(long _id, string _function, string _location, string _product, string _compDesc, string _eqName,
                               string _eqGroup, string _eqDesc, bool _eqUsed, double _dimensionX, double _dimensionY, double _dimensionZ,
                               string _symbolPath, string _componentType, bool _locked)
                             : this("", _function, _location, _product, _compDesc, _eqName, _eqGroup, _eqDesc, _eqUsed, _dimensionX, _dimensionY,
                                     _dimensionZ, _symbolPath, _componentType, _locked)
        {
            id = _id;
        }

        public SeeDbUserProperties UserProperties
        {
            get { return userProperties; }
        }

        public string ExternalId
        {
            get { return externalId; }
            set
            {
                // The comparison is ordinal and case-sensitive, so changing only the letter case
                // still marks the record modified.
                if (useModifyFlag)
                {
                    if (externalId != value)
                        modified = true;
                }
                externalId = value;
                // A non-empty external id clears NotInList, so NotInList stays true only while
                // ExternalId is empty; assigning empty or null leaves NotInList as it was.
                if (!string.IsNullOrEmpty(externalId))
                    notInList = false;
            }
        }

        public string ExternalSubId
        {
            get { return externalSubId; }
            set
            {
                if (useModifyFlag)
                {
                    if (externalSubId != value)
                        modified = true;
                }
                externalSubId = value;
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

        public string Location
        {
            get { return location; }
            set
            {
                if (useModifyFlag)
                {
                    if (location != value)
                        modified = true;
                }
                location = value;
            }
        }

        public string Product
        {
            get { return product; }
            set
            {
                if (useModifyFlag)
                {
                    if (product != value)
                        modified = true;
                }
                product = value;
            }
        }

        public string ComponentDescription
        {
            get { return componentDescription; }
            set
            {
                if (useModifyFlag)
                {
                    if (componentDescription != value)
                        modified = true;
                }
                componentDescription = value;
            }
        }

        public string ComponentNumberingPrefix
        {
            get { return componentNumberingPrefix; }
            set
            {
                if (useModifyFlag)
                {
                    if (componentNumberingPrefix != value)
                        modified = true;
                }
                componentNumberingPrefix = value;
            }
        }

        public long Id
        {
            get { return id; }
            set
            {
                if (useModifyFlag)
                {
                    if (id != value)
                        modified = true;
                }
                id = value;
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

        public string Name
        {
            get { return name; }
            set
            {
                if (useModifyFlag)
                {
                    if (name != value)
                        modified = true;
                }
                name = value;
            }
        }

        public string GroupName
        {
            get { return groupName; }
            set
            {
                if (useModifyFlag)
                {
                    if (groupName != value)
                        modified = true;
                }
                groupName = value;
            }
        }

        public string Description
        {
            get { return description; }
            set
            {
                if (useModifyFlag)
                {
                    if (description != value)
                        modified = true;
                }
                description = value;
            }
        }

        public double DimensionX
        {
            get { return dimensionX; }
            set
            {
                if (useModifyFlag)
                {
                    if (dimensionX != value)
                        modified = true;
                }
                dimensionX = value;
            }
        }

        public double DimensionY
        {
            get { return dimensionY; }
            set
            {
                if (useModifyFlag)
                {
                    if (dimensionY != value)
                        modified = true;
                }
                dimensionY = value;
            }
        }

        public double DimensionZ
        {
            get { return dimensionZ; }
            set
            {
                if (useModifyFlag)
                {
                    if (dimensionZ != value)
                        modified = true;
                }
                dimensionZ = value;
            }
        }


        public string SymbolPath
        {
            get { return symbolPath; }
            set
            {
                if (useModifyFlag)
                {
                    if (symbolPath != value)
                        modified = true;
                }
                symbolPath = value;
            }
        }

        public string ComponentType
        {
            get { return componentType; }
            set
            {
                if (useModifyFlag)
                {
                    if (componentType != value)
                        modified = true;
                }
                componentType = value;
            }
        }

        public bool Locked
        {
            get { return locked; }
            set
            {
                if (useModifyFlag)
                {
                    if (locked != value)
                        modified = true;
                }
                locked = value;
            }
        }

        public bool NotInList
        {
            get { return notInList; }
            set
            {
                if (useModifyFlag)
                {
                    if (notInList != value)
                        modified = true;
                }

                // Setting true is refused while ExternalId is non-empty: the flag is forced to
                // false and the method returns early. For example, with ExternalId X, assigning
                // NotInList = true leaves it false.
                if (value && !string.IsNullOrEmpty(externalId))
                {
                    notInList = false;
                    return;
                }

                notInList = value;
            }
        }

        public string AssemblyId
        {
            get { return assemblyId; }
            set
            {
                if (useModifyFlag)
                {
                    if (assemblyId != value)
                        modified = true;
                }
                assemblyId = value;
            }
        }

        public int SortIndex
        {
            get { return sortIndex; }
            set
            {
                if (useModifyFlag)
                {
                    if (sortIndex != value)
                        modified = true;
                }
                sortIndex = value;
            }
        }

        public SeeDbConnections Connections
        {
            get { return connections; }
        }

        public SeeDbEquipments SubEquipments
        {
            get { return subEquipments; }
        }

        public string SortIndex3D
        {
            get
            { return sortIndex3D; }
            set
            {
                if (useModifyFlag)
                {
                    if (sortIndex3D != value)
                        modified = true;
                }
                sortIndex3D = value;
            }
        }

        public bool Mounted
        {
            get
            { return mounted; }
            set
            {
                if (useModifyFlag)
                {
                    if (mounted != value)
                        modified = true;
                }
                mounted = value;
            }
        }

        public string Manufacturer
        {
            get
            { return manufacturer; }
            set
            {
                if (useModifyFlag)
                {
                    if (manufacturer != value)
                        modified = true;
                }
                manufacturer = value;
            }
        }

        /// <summary>
        /// Emits no version number and always writes every field, including those that older data
        /// versions lack, so ReadData must be called with the version the stream was written under.
        /// BinaryWriter rejects null strings, so no string field may be null here.
        /// </summary>
        public override void Write(BinaryWriter writer)
        {
            if (writer == null)
                return;

            // This order mirrors ReadData field for field; a change on one side needs the same
            // change on the other.
            writer.Write(externalId);
            writer.Write(function);
            writer.Write(location);
            writer.Write(product);
            writer.Write(componentDescription);

            writer.Write(id);
            writer.Write(name);
            writer.Write(groupName);
            writer.Write(description);
            writer.Write(used);
            writer.Write(dimensionX);
            writer.Write(dimensionY);
            writer.Write(dimensionZ);
            writer.Write(symbolPath);
            writer.Write(componentType);
            writer.Write(locked);
            writer.Write(externalSubId);
            writer.Write(componentNumberingPrefix);
            writer.Write(notInList);
            // The nested lists serialize themselves in place between the flat fields, so their
            // format is part of this record's layout.
            connections.Write(writer);
            UserProperties.Write(writer);

            writer.Write(assemblyId);
            writer.Write(sortIndex);
            // Sub-equipment is written as a full SeeDbEquipments, which also prunes and writes its
            // own assembly table.
            subEquipments.Write(writer);

            writer.Write(sortIndex3D);
            writer.Write(mounted);
            writer.Write(manufacturer);
        }

        /// <summary>
        /// Returns null only for a null reader; otherwise it builds a blank record and lets
        /// ReadData fill it, and loading does not set the record's own modified flag.
        /// </summary>
        public static SeeDbEquipment Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;
            SeeDbEquipment eq = new SeeDbEquipment();
            eq.ReadData(reader, dataVersion);
            return eq;
        }

        /// <summary>
        /// Appends every connection text followed by the separator, so the result keeps a trailing
        /// separator: texts A and B give A,B, and an empty list gives an empty string.
        /// </summary>
        public string GetConnectionsAsText(string separator = ",")
        {
            string connTxt = "";
            for (int i = 0; i < connections.Count; i++)
            {
                connTxt += connections[i].Text + separator;
            }
            return connTxt;
        }

        /// <summary>
        /// Delegates to the connections list, so that list's matching rule and not-found result
        /// apply.
        /// </summary>
        public SeeDbConnection FindConnection(long _connId)
        {
            return connections.FindConnection(_connId);
        }

        /// <summary>
        /// Returns false and changes nothing when no connection has the id; otherwise it sets that
        /// connection's Text and returns true.
        /// </summary>
        public bool SetConnectionText(long _connId, string _connText)
        {
            bool r = false;
            SeeDbConnection connection = FindConnection(_connId);
            if (connection != null)
            {
                connection.Text = _connText;
                r = true;
            }
            return r;
        }

        /// <summary>
        /// Matches Text ordinally and case-insensitively, and returns null rather than an empty
        /// list when nothing matches. Every connection's Text must be non-null because Equals is
        /// called on it.
        /// </summary>
        public List<SeeDbConnection> FindConnections(string connText)
        {
            List<SeeDbConnection> connList = null;
            SeeDbConnection conn = null;

            for (int i = 0; i < Connections.Count; i++)
            {
                conn = Connections[i];
                if (conn.Text.Equals(connText, StringComparison.OrdinalIgnoreCase))
                {
                    if (connList == null)
                        connList = new List<SeeDbConnection>();
                    connList.Add(conn);
                }
            }
            return connList;
        }

        /// <summary>
        /// conn is reset to null after each miss, so a loop that ends without a match returns null;
        /// the first match in list order wins.
        /// </summary>
        public SeeDbConnection FindFirstConnection(string connText)
        {
            SeeDbConnection conn = null;

            for (int i = 0; i < Connections.Count; i++)
            {
                conn = Connections[i];
                if (conn.Text.Equals(connText, StringComparison.OrdinalIgnoreCase))
                    break;
                conn = null;
            }
            return conn;
        }

        /// <summary>
        /// Joins function, location and product with no separator, giving the same string
        /// FindEquipmentByName compares against. A, B and C give ABC, and so do AB, an empty string
        /// and C.
        /// </summary>
        public string GetFullComponentName()
        {
            return function + location + product;
        }

        /// <summary>
        /// Checks its own flag first, then connections, then user properties, and stops at the
        /// first that reports a change; sub-equipment is not checked.
        /// </summary>
        public bool IsModified()
        {
            if (modified)
                return true;

            if (connections.IsModified())
                return true;
            return userProperties.IsModified();
        }

        /// <summary>
        /// Clears the same three flags that IsModified reads.
        /// </summary>
        public void ResetModifiedFlag()
        {
            modified = false;
            connections.ResetModifiedFlag();
            userProperties.ResetModifiedFlag();
        }

        /// <summary>
        /// Reads fields in Write's order and branches on dataVersion. At version 2 or lower, an
        /// extra boolean precedes Locked, and AssemblyId and SortIndex are absent. Sub-equipment is
        /// present from 19, SortIndex3D from 30, Mounted above 35 and Manufacturer above 45. Fields
        /// that a version lacks keep their current values.
        /// </summary>
        protected override void ReadData(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return;

            // Loading goes through the setters with tracking off, so stored values do not mark the
            // record modified; the saved setting is put back at the end.
            bool _modifyFlag = useModifyFlag;
            useModifyFlag = false;
            // ExternalId is read before NotInList, so the NotInList setter sees the loaded id when
            // it applies its rule.
            ExternalId = reader.ReadString();
            Function = reader.ReadString();
            Location = reader.ReadString();
            Product = reader.ReadString();
            ComponentDescription = reader.ReadString();

            Id = reader.ReadInt64();
            Name = reader.ReadString();
            GroupName = reader.ReadString();
            Description = reader.ReadString();
            Used = reader.ReadBoolean();
            DimensionX = reader.ReadDouble();
            DimensionY = reader.ReadDouble();
            DimensionZ = reader.ReadDouble();
            SymbolPath = reader.ReadString();
            ComponentType = reader.ReadString();
            // Streams of version 2 or lower carry one boolean here; it is read only to keep the
            // stream position in step.
            if (dataVersion <= 2)
                reader.ReadBoolean();
            Locked = reader.ReadBoolean();
            ExternalSubId = reader.ReadString();
            ComponentNumberingPrefix = reader.ReadString();
            NotInList = reader.ReadBoolean();

            connections.Read(reader, dataVersion);
            UserProperties.Read(reader, dataVersion);

            if (dataVersion > 2)
            {
                AssemblyId = reader.ReadString();
                SortIndex = reader.ReadInt32();
            }

            if (dataVersion >= 19)
            {
                // Cleared first so that reading into a reused record replaces the nested items
                // instead of appending to them.
                subEquipments.Clear();
                subEquipments.Read(reader, dataVersion);
            }
            // These last fields are assigned directly; with tracking off, this has the same effect
            // as using the setters.
            if (dataVersion >= 30)
                sortIndex3D = reader.ReadString();

            if (dataVersion > 35)
                mounted = reader.ReadBoolean();

            if (dataVersion > 45)
                manufacturer = reader.ReadString();

            useModifyFlag = _modifyFlag;
        }

        protected override SeeDbData CreateDbData()
        {
            return new SeeDbEquipment();
        }
    }


    /// <summary>
    /// A list of equipment, plus a table of assemblies whose string keys match ordinally and
    /// case-insensitively; items refer to table entries only through their AssemblyId string.
    /// </summary>
    public class SeeDbEquipments : SeeDictionaryList<long, SeeDbEquipment>
    {
        private SeeDbAssemblies seeAssemblyList = new SeeDbAssemblies(StringComparer.OrdinalIgnoreCase);

        public SeeDbEquipments() : base() { }

        public SeeDbAssemblies SeeAssemblyList
        {
            get { return seeAssemblyList; }
        }

        /// <summary>
        /// Writes the count, every item, then the assembly table. Pruning runs just before the
        /// table is written, so writing drops table entries that no item in this list refers to,
        /// which changes this object.
        /// </summary>
        public void Write(BinaryWriter writer)
        {
            if (writer == null)
                return;
            writer.Write(Count);
            for (int i = 0; i < Count; i++)
            {
                this[i].Write(writer);
            }
            UpdateSeeDbAssemblies();
            seeAssemblyList.Write(writer);
        }

        /// <summary>
        /// Clears the list, reads the count and that many items, then reads the assembly table from
        /// version 3 on. Versions 39 to 42 also carry a part-number list after the table, which is
        /// read only to advance the stream and then discarded. Finally it clears the inherited
        /// modified field, so a loaded list is not flagged.
        /// </summary>
        public void Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return;
            Clear();
            int nbOfEq = reader.ReadInt32();
            SeeDbEquipment eq = null;
            for (int i = 0; i < nbOfEq; i++)
            {
                eq = SeeDbEquipment.Read(reader, dataVersion);
                // SeeDbEquipment.Read returns null only for a null reader, which was ruled out
                // above, so every record read here is added.
                if (eq != null)
                    Add(eq);
            }
            if (dataVersion > 2)
                seeAssemblyList.Read(reader, dataVersion);
            if (dataVersion > 38 && dataVersion < 43)
            {
                SeeDbPartNumbers pnList = new SeeDbPartNumbers();
                pnList.Read(reader, dataVersion);
            }
            modified = false;
        }

        /// <summary>
        /// Starts from 0, so an empty list, or one whose ids are all zero or negative, gives 0; ids
        /// 3, 9 and 5 give 9. Ids of sub-equipment are not included.
        /// </summary>
        public long GetMaxId()
        {
            long _maxId = 0;
            for (int i = 0; i < Count; i++)
            {
                if (this[i].Id > _maxId)
                    _maxId = this[i].Id;
            }

            return _maxId;
        }

        public SeeDbEquipment FindEquipment(long _id)
        {
            return Find(_id);
        }

        /// <summary>
        /// Returns the first match in list order, compared ordinally and case-insensitively, or
        /// null if none matches; _externalId must not be null because Equals is called on it.
        /// </summary>
        public SeeDbEquipment FindFirstEquipment(string _externalId)
        {
            for (int i = 0; i < Count; i++)
            {
                if (_externalId.Equals(this[i].ExternalId, StringComparison.OrdinalIgnoreCase))
                    return this[i];
            }
            return null;
        }
        /// <summary>
        /// Returns a new list, possibly empty, that holds the same item objects; its assembly table
        /// starts empty.
        /// </summary>
        public SeeDbEquipments FindEquipments(string _externalId)
        {
            SeeDbEquipments equs = new SeeDbEquipments();
            for (int i = 0; i < Count; i++)
            {
                if (_externalId.Equals(this[i].ExternalId, StringComparison.OrdinalIgnoreCase))
                    equs.Add(this[i]);
            }
            return equs;
        }
        /// <summary>
        /// Returns the first item whose ExternalId matches case-insensitively and that also has a
        /// connection with the given text. found is reset on each pass and eq is set to null on a
        /// miss, so no match returns null.
        /// </summary>
        public SeeDbEquipment FindEquipment(string _externalId, string _connText)
        {
            SeeDbEquipment eq = null;
            bool found = false;

            for (int i = 0; i < Count; i++)
            {
                found = false;
                eq = this[i];
                if (eq.ExternalId.Equals(_externalId, StringComparison.OrdinalIgnoreCase))
                    if (eq.FindFirstConnection(_connText) != null)
                        found = true;
                if (found)
                    break;
                eq = null;
            }
            return eq;
        }

        /// <summary>
        /// Works like the external-id search but matches the concatenation of Function, Location
        /// and Product, the same string GetFullComponentName builds.
        /// </summary>
        public SeeDbEquipment FindEquipmentByName(string _fullName, string _connText)
        {
            SeeDbEquipment eq = null;
            bool found = false;

            for (int i = 0; i < Count; i++)
            {
                found = false;
                eq = this[i];
                if (String.Concat(eq.Function, eq.Location, eq.Product).Equals(_fullName, StringComparison.OrdinalIgnoreCase))
                    if (eq.FindFirstConnection(_connText) != null)
                        found = true;
                if (found)
                    break;
                eq = null;
            }
            return eq;
        }

        /// <summary>
        /// Ignores connections and returns the first item whose composed name matches
        /// case-insensitively, or null.
        /// </summary>
        public SeeDbEquipment FindEquipmentByName(string _fullName)
        {
            SeeDbEquipment eq = null;
            for (int i = 0; i < Count; i++)
            {
                eq = this[i];
                if (String.Concat(eq.Function, eq.Location, eq.Product).Equals(_fullName, StringComparison.OrdinalIgnoreCase))
                    break;
                eq = null;
            }
            return eq;
        }
        /// <summary>
        /// Returns null when no item has the id, when _onlyOnDrawing is set and the item's Used is
        /// false, or when none of its connections has the text; otherwise it returns that item's
        /// matching connections.
        /// </summary>
        public List<SeeDbConnection> FindConnections(long _componentId, string _connText, bool _onlyOnDrawing)
        {
            List<SeeDbConnection> connList = null;
            SeeDbEquipment eq = null;

            eq = FindEquipment(_componentId);
            if (eq != null)
            {
                if (_onlyOnDrawing)
                {
                    if (!eq.Used)
                        return null;
                }
                connList = eq.FindConnections(_connText);
            }
            return connList;
        }
        /// <summary>
        /// Applies the same filters as FindConnections but returns only the first matching
        /// connection.
        /// </summary>
        public SeeDbConnection FindFirstConnection(long _componentId, string _connText, bool _onlyOnDrawing)
        {
            SeeDbConnection conn = null;
            SeeDbEquipment eq = null;

            eq = FindEquipment(_componentId);
            if (eq != null)
            {
                if (_onlyOnDrawing)
                {
                    if (!eq.Used)
                        return null;
                }
                conn = eq.FindFirstConnection(_connText);
            }
            return conn;
        }

        /// <summary>
        /// An id of 0 is rejected before any search. Items are searched in list order, those with
        /// Used false are skipped when _onlyOnDrawing is set, and the first item holding the id
        /// supplies the result.
        /// </summary>
        public SeeDbConnection FindConnection(long _connectionId, bool _onlyOnDrawing)
        {
            SeeDbConnection conn = null;
            if (_connectionId == 0)
                return null;
            for (int i = 0; i < Count; i++)
            {
                if (_onlyOnDrawing && !this[i].Used)
                    continue;

                conn = this[i].FindConnection(_connectionId);
                if (conn != null)
                    return conn;
            }
            return null;
        }

        /// <summary>
        /// Removes the first item with the id and reports whether one was found. Used is set to
        /// false through the setter before removal, so a removed object that is still held
        /// elsewhere fails the _onlyOnDrawing filters and, if it was in use, is marked modified.
        /// </summary>
        public bool DeleteEquipment(long _id)
        {
            bool r = false;
            for (int i = 0; i < Count; i++)
            {
                if (this[i].Id == _id)
                {
                    this[i].Used = false;
                    RemoveAt(i);
                    r = true;
                    break;
                }
            }
            return r;
        }

        /// <summary>
        /// Goes through the setter, so each item whose value was not already empty is marked
        /// modified.
        /// </summary>
        public void ResetSortIndex3D()
        {
            for (int i = 0; i < Count; i++)
            {
                this[i].SortIndex3D = "";
            }
        }

        /// <summary>
        /// Moves the table entry from the old key to the new one, replacing any entry already under
        /// the new key; if the old key has no entry, it is just removed and nothing is added. Items
        /// are renamed by exact string equality whether or not a table entry existed.
        /// </summary>
        public void ChangeAssemblyId(string _oldId, string _newId)
        {
            SeeDbAssembly assembly = null;
            seeAssemblyList.TryGetValue(_oldId, out assembly);
            seeAssemblyList.Remove(_oldId);
            if (assembly != null)
                seeAssemblyList[_newId] = assembly;

            SeeDbEquipment eq = null;
            for (int i = 0; i < Count; i++)
            {
                eq = this[i];
                if (eq.AssemblyId == _oldId)
                    eq.AssemblyId = _newId;
            }
        }

        /// <summary>
        /// Drops the table entry and sets AssemblyId to empty on every item that held exactly this
        /// id.
        /// </summary>
        public void RemoveAssembly(string _assemblyId)
        {
            seeAssemblyList.Remove(_assemblyId);
            foreach (SeeDbEquipment eq in this)
            {
                if (eq.AssemblyId == _assemblyId)
                    eq.AssemblyId = "";
            }
        }

        /// <summary>
        /// Stores the assembly under its Id, replacing any entry with that key, and points each
        /// item of _equipmentsList at it. Those items are not added to this list, and _assembly
        /// must not be null.
        /// </summary>
        public void AddAssembly(SeeDbAssembly _assembly, SeeDbEquipments _equipmentsList)
        {
            seeAssemblyList[_assembly.Id] = _assembly;
            foreach (SeeDbEquipment eq in _equipmentsList)
            {
                eq.AssemblyId = _assembly.Id;
            }
        }

        /// <summary>
        /// Drops table entries that no item refers to. The set of used ids ignores case, like the
        /// table keys, so table key "a1" is kept when items refer only to "A1".
        /// </summary>
        private void UpdateSeeDbAssemblies()
        {
            // There is nothing to prune when the table is empty.
            if (seeAssemblyList.Count == 0)
                return;
            // Empty AssemblyIds are not collected, so they never keep a table entry alive; only
            // items directly in this list count, not their sub-equipment.
            Dictionary<string, bool> equAssembliesList = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
            foreach (SeeDbEquipment eq in this)
            {
                if (!string.IsNullOrEmpty(eq.AssemblyId))
                    equAssembliesList[eq.AssemblyId] = true;
            }

            // The keys are copied first because entries are removed during the loop.
            List<string> keysList = new List<string>(seeAssemblyList.Keys);
            string _key = "";
            for (int i = 0; i < keysList.Count; i++)
            {
                _key = keysList[i];
                if (!equAssembliesList.ContainsKey(_key))
                    seeAssemblyList.Remove(_key);
            }
        }
    }
}
