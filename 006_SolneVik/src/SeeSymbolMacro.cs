/*
 * Stores one macro of a symbol library as a tree: a reference point, translation, rotation and
 * scale, plane and snap settings, text attributes and child macros. Write and Read keep that tree
 * in a versioned binary layout, and Clone, GetBytesData, LoadFromMemory and LoadFromFile all reuse
 * that one layout. The public GenerateSymbol expands the tree into a single SeeSymbol. It does
 * this by alternating between GenerateMacro, which walks a macro's children, and the private
 * GenerateSymbol, which loads each child as a plain symbol or as a nested macro file. Each loaded
 * piece is renumbered, given attributes, transformed or snapped onto a parent plane, and merged
 * into the result. A shared component-id counter, a set of macro paths currently being expanded
 * and an optional equipment record run through the whole recursion.
 */
using devDept.Eyeshot.Entities;
using devDept.Geometry;
using PelvaVel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SolneVik
{
    /// <summary>
    /// Represents macro definition in macro symbol library (*.symbol macro file).
    /// </summary>
    [Serializable]
    public class SeeSymbolMacro
    {
        #region Properties
        /// <summary>
        /// Offsets that CalculateTransformation turns into a Translation, which is the outermost
        /// step of the macro's own transformation.
        /// </summary>
        private double translationX;
        private double translationY;
        private double translationZ;

        /// <summary>
        /// Rotation angles about the X, Y and Z axes. CalculateTransformation adds a rotation only
        /// for a non-zero angle, and each rotation is centred on the reference point passed to it.
        /// </summary>
        private double rotationX;
        private double rotationY;
        private double rotationZ;

        /// <summary>
        /// These fields start at 0.0 and do not go through their setters. So a macro read from data
        /// with version 44 or lower keeps 0.0 here, and CalculateTransformation treats 0.0 the same
        /// as 1.0, meaning no scaling.
        /// </summary>
        private double scaleX;
        private double scaleY;
        private double scaleZ;

        /// <summary>
        /// Height used by every attribute that the private GenerateSymbol creates for this macro's
        /// component. The offset is stored and serialized but is not read anywhere below.
        /// </summary>
        private double attributeHeight;
        private double attributeOffset;

        /// <summary>
        /// When true, the macro may have several children or a nested macro child, and it opens a
        /// new equipment record if none is inherited. When false, GenerateMacro accepts only one
        /// non-macro child.
        /// </summary>
        private bool createComponent;

        /// <summary>
        /// Expected to look like "database\symbol…". ReadModelFilePath uses the first two
        /// backslash-separated parts, and RenameSymbolDatabaseName rewrites the first part. An
        /// empty value makes the private GenerateSymbol build an in-memory reference component
        /// instead of reading a file.
        /// </summary>
        private string sourceDiskPath = "";
        private string fullPath = "";

        /// <summary>
        /// Origin that generation subtracts from loaded entities before the macro's transformation
        /// is applied.
        /// </summary>
        private Point3D ptRef = new Point3D(0.0, 0.0, 0.0);

        /// <summary>
        /// Tag-to-value pairs that become block attributes on the generated component. The four
        /// equipment tags also fill the SeeDbEquipment record.
        /// </summary>
        private Dictionary<string, string> attributes = new Dictionary<string, string>();

        /// <summary>
        /// Child macros, serialized recursively after the attributes and expanded in list order
        /// during generation.
        /// </summary>
        private List<SeeSymbolMacro> children = new List<SeeSymbolMacro>();

        private string planeName = "";
        private string snapIndexName = "";
        /// <summary>
        /// The value -1 means no snap point is chosen by index. SnapToPlane uses the index only
        /// when no snap name is set and the index is inside the plane's snap point list.
        /// </summary>
        private int snapIndex = -1;
        private string parentPlaneName = "";
        private string parentSnapIndexName = "";
        private int parentSnapIndex = -1;

        /// <summary>
        /// Set of SourceDiskPath values for macros on the current expansion path, used to reject a
        /// macro that contains itself. It is shared by reference through the whole recursion of one
        /// GenerateSymbol call, and it is excluded both from .NET serialization and from Write.
        /// </summary>
        [NonSerialized]
        private HashSet<string> macroNamesInProgress;

        /// <summary>
        /// Creates new empty instance of SeeSymbolMacro.
        /// </summary>
        public SeeSymbolMacro()
        {
        }

        /// <summary>
        /// Creates new empty instance of SeeSymbolMacro with provided reference point.
        /// </summary>
        /// <param name="_ptRef">Reference Point of macro.</param>
        public SeeSymbolMacro(Point3D _ptRef)
        {
            // Copies the coordinates into this instance's own point, so later changes to the
            // caller's point do not move this macro's reference point.
            this.ptRef.X = _ptRef.X;
            this.ptRef.Y = _ptRef.Y;
            this.ptRef.Z = _ptRef.Z;
        }

        /// <summary>
        /// Gets or sets SourceDiskPath of macro.
        /// </summary>
        public string SourceDiskPath
        {
            get
            {
                return sourceDiskPath;
            }
            set
            {
                sourceDiskPath = value;
            }
        }

        /// <summary>
        /// Gets or sets FullPath of macro.
        /// </summary>
        public string FullPath
        {
            get
            {
                return fullPath;
            }
            set
            {
                fullPath = value;
            }
        }

        /// <summary>
        /// Gets or sets Reference Point of macro.
        /// </summary>
        public Point3D ReferencePoint
        {
            get
            {
                return ptRef;
            }
            set
            {
                // Unlike the constructor, the setter keeps the caller's Point3D object itself, so
                // both sides share one instance.
                ptRef = value;
            }
        }

        /// <summary>
        /// Gets or sets translation of macro along Axis X.
        /// </summary>
        public double TranslationX
        {
            get
            {
                return translationX;
            }
            set
            {
                translationX = value;
            }
        }

        /// <summary>
        /// Gets or sets translation of macro along Axis Y.
        /// </summary>
        public double TranslationY
        {
            get
            {
                return translationY;
            }
            set
            {
                translationY = value;
            }
        }

        /// <summary>
        /// Gets or sets translation of macro along Axis Z.
        /// </summary>
        public double TranslationZ
        {
            get
            {
                return translationZ;
            }
            set
            {
                translationZ = value;
            }
        }

        /// <summary>
        /// Gets or sets macro rotation about Axis X.
        /// </summary>
        public double RotationX
        {
            get
            {
                return rotationX;
            }
            set
            {
                rotationX = value;
            }
        }

        /// <summary>
        /// Gets or sets macro rotation about Axis Y.
        /// </summary>
        public double RotationY
        {
            get
            {
                return rotationY;
            }
            set
            {
                rotationY = value;
            }
        }

        /// <summary>
        /// Gets or sets macro rotation about Axis Z.
        /// </summary>
        public double RotationZ
        {
            get
            {
                return rotationZ;
            }
            set
            {
                rotationZ = value;
            }
        }

        /// <summary>
        /// Gets or sets macro attributes height.
        /// </summary>
        public double AttributeHeight
        {
            get
            {
                return attributeHeight;
            }
            set
            {
                attributeHeight = value;
            }
        }

        /// <summary>
        /// Gets or sets macro attributes offset.
        /// </summary>
        public double AttributeOffset
        {
            get
            {
                return attributeOffset;
            }
            set
            {
                attributeOffset = value;
            }
        }

        /// <summary>
        /// Gets collection of macro attributes.
        /// </summary>
        public Dictionary<string, string> Attributes
        {
            // Returns the live dictionary and not a copy; Read and callers fill it through this
            // getter.
            get
            {
                return attributes;
            }
        }

        /// <summary>
        /// Gets collection of child macro symbols.
        /// </summary>
        public List<SeeSymbolMacro> Children
        {
            get
            {
                // Returns the live list; Read appends child macros to it directly.
                return children;
            }
        }

        /// <summary>
        /// Gets or sets flag which determines if new component should be created when generating macro.
        /// </summary>
        public bool CreateComponent
        {
            get
            {
                return createComponent;
            }
            set
            {
                createComponent = value;
            }
        }

        /// <summary>
        /// Gets or sets name of plane when generating macro.
        /// </summary>
        public string PlaneName
        {
            get
            {
                return planeName;
            }
            set
            {
                planeName = value;
            }
        }

        /// <summary>
        /// Gets or sets name of snap index when generating macro.
        /// </summary>
        public string SnapIndexName
        {
            get
            {
                return snapIndexName;
            }
            set
            {
                snapIndexName = value;
            }
        }

        /// <summary>
        /// Gets or sets index of snap when generating macro.
        /// </summary>
        public int SnapIndex
        {
            get
            {
                return snapIndex;
            }
            set
            {
                snapIndex = value;
            }
        }

        /// <summary>
        /// Gets or sets name of plane in reference symbol when generating macro.
        /// </summary>
        public string ParentPlaneName
        {
            get
            {
                return parentPlaneName;
            }
            set
            {
                parentPlaneName = value;
            }
        }

        /// <summary>
        /// Gets or sets name of snap index in reference symbol when generating macro.
        /// </summary>
        public string ParentSnapIndexName
        {
            get
            {
                return parentSnapIndexName;
            }
            set
            {
                parentSnapIndexName = value;
            }
        }

        /// <summary>
        /// Gets or sets index of snap in reference symbol when generating macro.
        /// </summary>
        public int ParentSnapIndex
        {
            get
            {
                return parentSnapIndex;
            }
            set
            {
                parentSnapIndex = value;
            }
        }

        /// <summary>
        /// Gets or sets scale of symbol along Axis X.
        /// </summary>
        public double ScaleX
        {
            get
            {
                return scaleX;
            }
            set
            {
                // A zero scale would flatten the geometry, so 0.0 is stored as 1.0. For example,
                // setting ScaleX to 0 makes it read back as 1.
                scaleX = value;

                if (scaleX == 0.0)
                    scaleX = 1.0;
            }
        }

        /// <summary>
        /// Gets or sets scale of symbol along Axis Y.
        /// </summary>
        public double ScaleY
        {
            get
            {
                return scaleY;
            }
            set
            {
                scaleY = value;

                if (scaleY == 0.0)
                    scaleY = 1.0;
            }
        }

        /// <summary>
        /// Gets or sets scale of symbol along Axis Z.
        /// </summary>
        public double ScaleZ
        {
            get
            {
                return scaleZ;
            }
            set
            {
                scaleZ = value;

                if (scaleZ == 0.0)
                    scaleZ = 1.0;
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Writes instance of SeeSymbolMacro into provided BinaryWriter.
        /// </summary>
        /// <param name="writer">BinaryWriter to which data will be written.</param>
        public void Write(BinaryWriter writer)
        {
            // A null writer writes nothing at all, not even the version number.
            if (writer == null)
                return;

            // The literal is an Int32. Read takes it back as `version`, and because 51 is greater
            // than 44 the scale values written below are read again.
            writer.Write(51);

            // ptRef
            SeeEntityWriter.WritePoint3D(writer, ptRef);

            // strings
            writer.Write(sourceDiskPath);
            // Both strings are written length-prefixed. Their position right after the point must
            // match the order in Read.
            writer.Write(fullPath);

            // doubles
            writer.Write(translationX);
            writer.Write(translationY);
            writer.Write(translationZ);

            writer.Write(rotationX);
            writer.Write(rotationY);
            writer.Write(rotationZ);

            // The scale values are always written. Read accepts data without them only when the
            // stored version is 44 or lower.
            writer.Write(scaleX);
            writer.Write(scaleY);
            writer.Write(scaleZ);

            // From here on, each value is written in exactly the order Read consumes it, so any
            // change to one method must be mirrored in the other.
            writer.Write(createComponent);
            writer.Write(planeName);
            writer.Write(snapIndexName);
            writer.Write(snapIndex);
            writer.Write(parentPlaneName);
            writer.Write(parentSnapIndexName);
            writer.Write(parentSnapIndex);

            // doubles
            writer.Write(attributeHeight);
            writer.Write(attributeOffset);

            // The count comes first so Read knows how many tag/value string pairs follow.
            writer.Write(attributes.Count);
            foreach (KeyValuePair<string, string> key in attributes)
            {
                writer.Write(key.Key);
                writer.Write(key.Value);
            }

            // children
            writer.Write(children.Count);
            // Each child writes its own version number and its full subtree, so the stream nests
            // depth-first. For example, a root with two children produces root fields, the count
            // 2, then child 1 in full, then child 2 in full.
            for (int ind = 0; ind < children.Count; ind++)
            {
                children[ind].Write(writer);
            }
        }

        /// <summary>
        /// Reads instance of SeeSymbolMacro from provided BinaryReader.
        /// </summary>
        /// <param name="reader">BinaryReader from which data will be read.</param>
        /// <returns>Instance of SeeSymbolMacro that contains read data.</returns>
        public static SeeSymbolMacro Read(BinaryReader reader)
        {
            if (reader == null)
                return null;

            // Each nested macro carries its own version, so children are decoded according to the
            // version they were written with.
            int version = reader.ReadInt32();

            // The version is passed on so the point reader can handle older point layouts. A new
            // instance is then built around the point.
            Point3D ptRef = SeeEntityWriter.ReadPoint3D(reader, version);
            SeeSymbolMacro elem = new SeeSymbolMacro(ptRef);

            elem.SourceDiskPath = reader.ReadString();
            elem.FullPath = reader.ReadString();

            elem.TranslationX = reader.ReadDouble();
            elem.TranslationY = reader.ReadDouble();
            elem.TranslationZ = reader.ReadDouble();

            elem.RotationX = reader.ReadDouble();
            elem.RotationY = reader.ReadDouble();
            elem.RotationZ = reader.ReadDouble();

            // Older data has no scale values. In that case the setters are skipped and the scale
            // fields stay at 0.0, which generation treats as no scaling.
            if (version > 44)
            {
                elem.ScaleX = reader.ReadDouble();
                elem.ScaleY = reader.ReadDouble();
                elem.ScaleZ = reader.ReadDouble();
            }

            elem.CreateComponent = reader.ReadBoolean();
            elem.PlaneName = reader.ReadString();
            elem.SnapIndexName = reader.ReadString();
            elem.SnapIndex = reader.ReadInt32();
            elem.ParentPlaneName = reader.ReadString();
            elem.ParentSnapIndexName = reader.ReadString();
            elem.ParentSnapIndex = reader.ReadInt32();

            // The setters used here store values unchanged, except the scale setters, which turn
            // 0.0 into 1.0.
            elem.AttributeHeight = reader.ReadDouble();
            elem.AttributeOffset = reader.ReadDouble();

            // Number of tag/value pairs that follow. A count of zero leaves Attributes empty.
            int numAttribs = reader.ReadInt32();

            string attributeTag = "";
            string attributeValue = "";

            for (int i = 0; i < numAttribs; i++)
            {
                attributeTag = reader.ReadString();
                attributeValue = reader.ReadString();

                // Assigning through the indexer means a repeated tag keeps the value read last
                // instead of throwing.
                elem.Attributes[attributeTag] = attributeValue;
            }

            SeeSymbolMacro childElem = null;
            // This local count shadows the children field. The loop below appends through the
            // Children property.
            int children = reader.ReadInt32();
            for (int i = 0; i < children; i++)
            {
                // Recursive read of a full child record, including its own version number and its
                // own children.
                childElem = Read(reader);
                if (childElem != null)
                    elem.Children.Add(childElem);
            }

            return elem;
        }

        /// <summary>
        /// Creates copy of instance of SeeSymbolMacro.
        /// </summary>
        /// <returns>Newly created(deep copy) instance of SeeSymbolMacro.</returns>
        public SeeSymbolMacro Clone()
        {
            // Makes a deep copy by writing this tree to memory and reading it back. Every field
            // that Write covers is copied, and macroNamesInProgress is not.
            SeeSymbolMacro clonedSymbol = null;
            using (MemoryStream mstream = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(mstream))
                {
                    this.Write(writer);
                    writer.Flush();
                    // The writer leaves the stream positioned at its end, so it must be moved back
                    // to the start before the reader can see the data.
                    mstream.Seek(0, SeekOrigin.Begin);
                    using (BinaryReader reader = new BinaryReader(mstream))
                    {
                        clonedSymbol = SeeSymbolMacro.Read(reader);
                        // Closing the reader also closes the shared stream. The later Close calls
                        // and the disposals that follow are then repeated closes of an already
                        // closed stream.
                        reader.Close();
                    }
                    writer.Close();
                }
                mstream.Close();
            }

            return clonedSymbol;
        }

        /// <summary>
        /// Gets array of bytes which represents serialized instance of SeeSymbolMacro.
        /// </summary>
        /// <returns>Array of bytes which represents serialized instance of SeeSymbolMacro.</returns>
        public byte[] GetBytesData()
        {
            // Produces the same byte layout that LoadFromMemory and LoadFromFile decode.
            byte[] bytes = null;
            using (MemoryStream mstream = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(mstream))
                {
                    this.Write(writer);
                    writer.Flush();
                    mstream.Seek(0, SeekOrigin.Begin);
                    // ToArray returns the whole stream content whatever the current position is,
                    // so the Seek before it does not change the result.
                    bytes = mstream.ToArray();
                    writer.Close();
                }
                mstream.Close();
            }

            return bytes;
        }

        /// <summary>
        /// Gets instance of SeeSymbolMacro from array of bytes.
        /// </summary>
        /// <param name="data">Array of bytes from which instance of SeeSymbolMacro will be reconstructed.</param>
        /// <returns>Instance of SeeSymbolMacro that contains read data.</returns>
        public static SeeSymbolMacro LoadFromMemory(byte[] data)
        {
            // Null data returns null without throwing. Malformed data is not checked here and
            // surfaces as exceptions from the reader.
            SeeSymbolMacro macro = null;
            if (data != null)
            {
                using (MemoryStream mstream = new MemoryStream(data))
                {
                    using (BinaryReader reader = new BinaryReader(mstream))
                    {
                        macro = SeeSymbolMacro.Read(reader);
                        reader.Close();
                    }
                    mstream.Close();
                }
            }
            return macro;
        }

        /// <summary>
        /// Loads instance of SeeSymbolMacro from *.symbol file.
        /// </summary>
        /// <param name="_symbolFilePath">Absolute path to source *.symbol file.</param>
        /// <param name="_errorText">If error occurs this is variable in which error text will be stored.</param>
        /// <returns>Instance of SeeSymbolMacro read from *.symbol file.</returns>
        public static SeeSymbolMacro LoadFromFile(string _symbolFilePath, out string _errorText)
        {
            // The error text is empty on success and also when the bytes load but decode to null.
            _errorText = "";

            byte[] symbolData = null;
            bool readingError = false;

            symbolData = SeeSymbolManager.ReadSymbolData(_symbolFilePath, out readingError);

            // Null data selects the Symbol_can_not_loaded text. Data that is present but flagged
            // as a reading error selects the Symbol_has_newer_version text.
            if (readingError || symbolData == null)
            {
                if (symbolData == null)
                    _errorText = Properties.SRB_Strings_Resources.Symbol_can_not_loaded;
                else
                    _errorText = Properties.SRB_Strings_Resources.Symbol_has_newer_version;

                return null;
            }

            return LoadFromMemory(symbolData);
        }

        /// <summary>
        /// Generates instance of SeeSymbol based on instance of SeeSymbolMacro that calls this method (macro root macro(SeeSymbol tree).
        /// </summary>
        /// <param name="_symbolsDirectory">Symbols directory(folder) in which macro and all child macro and symbols should be stored/saved.</param>
        /// <param name="_initSymbolFullName">FullName of symbol(macro) that should be saved as FullPath property of generated instance of SeeSymbol.</param>
        /// <param name="_errorText">If error occurs this is variable in which error text will be stored.</param>
        public SeeSymbol GenerateSymbol(string _symbolsDirectory, string _initSymbolFullName, out string _errorText)
        {
            // An empty or null name keeps the current fullPath. A non-empty one overwrites this
            // macro's fullPath permanently, not just for the output.
            if (!String.IsNullOrEmpty(_initSymbolFullName))
            {
                this.fullPath = _initSymbolFullName;
            }
            _errorText = "";

            // A macro with no children has nothing to expand, so it fails before any symbol is
            // allocated.
            if (this.children.Count == 0)
            {
                _errorText = String.Format(Properties.SRB_Strings_Resources.Macro_empty_children, this.fullPath);
                return null;
            }

            // An empty container symbol. All generated components, blocks and text styles are
            // merged into it, and the resulting FullPath is the macro's path.
            SeeSymbol seeSymbol = new SeeSymbol("", "", new Point3D(0, 0, 0), 0);
            seeSymbol.FullPath = fullPath;
            seeSymbol.IsMacro = true;

            // The root starts with no parent transformation. Each nested level multiplies its own
            // transformation onto this one.
            Transformation parentTransformation = new Identity();
            long componentId = 1;
            // Clears any leftover in-progress set from an earlier or failed run, so GenerateMacro
            // starts a fresh one.
            macroNamesInProgress = null;
            // Component ids start at 1 and increase for every component created. No parent
            // ComponentData or equipment is passed at the root.
            if (!GenerateMacro(this, seeSymbol, ref componentId, null, null, _symbolsDirectory, parentTransformation, out _errorText))
            {
                // On failure the partially built symbol is disposed, the method returns null, and
                // _errorText holds the reason.
                seeSymbol.Dispose();
                seeSymbol = null;
            }

            return seeSymbol;
        }

        /// <summary>
        /// Static method that validates structure of list of entities contains in instance of SeeSymbol.
        /// </summary>
        /// <param name="_lstEntites">Entities that should be validated.</param>
        /// <param name="_topParent">If validation is successful this is variable in which topParent will be stored.</param>
        /// <returns>True if structure is correct, false if structure is incorrect.</returns>
        public static bool ValidateSymbolStructure(List<Entity> _lstEntites, out BlockReference _topParent)
        {
            // The entities pass only if every one carries ComponentData and at most one has
            // ParentId 0. That single top-level entity is returned as _topParent.
            _topParent = null;

            if (_lstEntites == null || _lstEntites.Count == 0)
                return false;

            ComponentData elemData = null;
            foreach (Entity entity in _lstEntites)
            {
                // One entity without component data fails the whole list, so plain geometry cannot
                // sit beside components at this level.
                elemData = SeeBaseUtility.GetComponentData(entity);
                if (elemData == null)
                {
                    _topParent = null;
                    return false;
                }

                // A second entity with ParentId 0 means two top-level components, so validation
                // fails and _topParent is reset to null.
                if (elemData.ParentId == 0)
                {
                    if (_topParent != null)
                    {
                        _topParent = null;
                        return false;
                    }
                    else
                    {
                        _topParent = (BlockReference)entity;
                    }
                }
            }

            // This can return true while _topParent is still null, when no entity has ParentId 0.
            // The private GenerateSymbol treats that as an incorrect structure.
            return true;
        }

        /// <summary>
        /// Method that renames symbol database name in FullPath and SourceDiskPath properties of instance of SeeSymbolMacro and of all child (recursively) instances of SeeSymbolMacro contains in Children property.
        /// </summary>
        /// <param name="_oldDbName">Old name of database.</param>
        /// <param name="_newDbName">New name of database.</param>
        /// <returns>True if database name is changed (inside at least FullPath or SourceDiskPath property), false otherwise.</returns>
        public bool RenameSymbolDatabaseName(string _oldDbName, string _newDbName)
        {
            // If either path is empty, the method returns false at once and does not visit this
            // macro's children.
            if (String.IsNullOrEmpty(sourceDiskPath) || String.IsNullOrEmpty(fullPath))
                return false;

            bool nameChanged = false;

            // A backslash is added so only a whole first path segment matches. For example, old
            // "Lib" with new "Main" turns "LIB\Valves\V1" into "Main\Valves\V1", but leaves
            // "Library\V1" unchanged.
            string oldDbName = _oldDbName + "\\";
            string newDbName = _newDbName + "\\";
            // The match is case-insensitive and must sit at position 0, so a matching name later
            // in the path is ignored.
            if (sourceDiskPath.IndexOf(oldDbName, StringComparison.OrdinalIgnoreCase) == 0)
            {
                nameChanged = true;
                sourceDiskPath = newDbName + sourceDiskPath.Substring(oldDbName.Length, sourceDiskPath.Length - oldDbName.Length);
            }

            if (fullPath.IndexOf(oldDbName, StringComparison.OrdinalIgnoreCase) == 0)
            {
                nameChanged = true;
                fullPath = newDbName + fullPath.Substring(oldDbName.Length, fullPath.Length - oldDbName.Length);
            }

            // Recurses into every child even after a match is found, and reports true if any node
            // in the subtree was renamed.
            foreach (var c in Children)
            {
                if (c.RenameSymbolDatabaseName(_oldDbName, _newDbName))
                    nameChanged = true;
            }
            return nameChanged;
        }

        /// <summary>
        /// Method that reads path to file that contains instance of SeeSymbol or SeeSymbolMacro.
        /// </summary>
        /// <param name="_symbolsDirectory">Directory(symbol manager) in which symbol source file exists.</param>
        /// <param name="_isMacro">If symbol is macro this will be set to true, to false if symbol is symbol.</param>
        /// <returns>Absolute path to source symbol file.</returns>
        public string ReadModelFilePath(string _symbolsDirectory, out bool _isMacro)
        {
            // The out flag stays false whenever no path can be built.
            _isMacro = false;
            if (String.IsNullOrEmpty(sourceDiskPath))
                return "";

            // Split always returns an array. The check therefore rejects paths with no backslash:
            // a one-part path such as "V1" returns "".
            string[] parts = sourceDiskPath.Split('\\');
            if (parts == null || parts.Length < 2)
                return "";

            // Only the first two segments are passed on. For "Lib\Sym\extra", the lookup uses
            // "Lib" and "Sym", and the lookup also decides whether the file is a macro.
            return SeeSymbolManager.GetSymbolModelFilePath(_symbolsDirectory, parts[0], parts[1], out _isMacro);
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Private method that generates instance of SeeSymbol from instance of SeeSymbolMacro that contains children.
        /// </summary>
        /// <param name="_macro">Macro that should be generated.</param>
        /// <param name="_seeSymbol">Symbol to which generated macro should be appended.</param>
        /// <param name="_componentId">Id of next component to be created. This method updates counter on return.</param>
        /// <param name="_parentData">ComponentData of parent of current macro.</param>
        /// <param name="_macroEquipment">Instance of SeeDbEquipment object of current macro.</param>
        /// <param name="_symbolsDirectory">Directory(symbol manager) in which symbols(macros) should be read.</param>
        /// <param name="_parentTransformation">Transformation of parent.</param>
        /// <param name="_errorText">If error occurs this is variable in which error text will be stored.</param>
        private bool GenerateMacro(SeeSymbolMacro _macro, SeeSymbol _seeSymbol, ref long _componentId, ComponentData _parentData, SeeDbEquipment _macroEquipment, string _symbolsDirectory, Transformation _parentTransformation, out string _errorText)
        {
            // Expands every child of _macro into _seeSymbol after checking the macro's own rules.
            // It opens an equipment record if needed and marks _macro as in progress while its
            // children are expanded.
            _errorText = "";

            if (_macro.children.Count == 0)
            {
                _errorText = String.Format(Properties.SRB_Strings_Resources.Macro_empty_children, _macro.fullPath);
                return false;
            }

            // Without CreateComponent, only a single non-macro child is allowed. IsMacro resolves
            // the child's file to decide this, so a child macro with CreateComponent false is
            // rejected here.
            if (!_macro.CreateComponent)
            {
                if (_macro.children.Count > 1 || (_macro.Children.Count == 1 && IsMacro(_macro.Children[0], _symbolsDirectory)))
                {
                    _errorText = String.Format(Properties.SRB_Strings_Resources.Macro_wrong_create_component, _macro.fullPath);
                    return false;
                }
            }

            // Plane snapping belongs to child symbols. A macro that sets either plane name is
            // rejected here.
            if (!String.IsNullOrEmpty(_macro.PlaneName) || !String.IsNullOrEmpty(_macro.ParentPlaneName))
            {
                _errorText = String.Format(Properties.SRB_Strings_Resources.Macro_wrong_plane_definition, _macro.fullPath);
                return false;
            }

            PelvaVel.SeeDbEquipment localMacroEquipment = null;
            bool createMacroEquipment = false;
            int entitiesCountBeforeEquipment = 0;
            // Only the outermost component-creating macro opens an equipment record. Nested macros
            // receive the same record, so all their parts count toward one equipment. The entity
            // count marks where this equipment's entities begin in _seeSymbol.
            if (_macro.CreateComponent && _macroEquipment == null)
            {
                localMacroEquipment = new SeeDbEquipment();
                ReadMacroEquipmentProperties(_macro, localMacroEquipment);

                createMacroEquipment = true;
                entitiesCountBeforeEquipment = _seeSymbol.Entities.Count;
            }
            else
            {
                localMacroEquipment = _macroEquipment;
            }
            
            // collects names of alredy processed parents (to avoid infinite loop if one of children macro should already be included in macro structure - which is not allowed).
            HashSet<string> macroParentNames = macroNamesInProgress ?? new HashSet<string>();
            // The first call creates the set and stores it on this instance. Deeper calls on the
            // same instance reuse it, so all recursion levels see one shared set.
            macroNamesInProgress = macroParentNames;
            // Add returns false when the path is already present. In that case this level must not
            // remove it afterwards, because an outer level still owns that entry.
            bool macroNameAdded = macroParentNames.Add(_macro.SourceDiskPath);

            // The children share _parentData and the macro's reference point. The first failure
            // stops the loop and returns its error text.
            foreach (SeeSymbolMacro mc in _macro.children)
            {
                if (!GenerateSymbol(mc, _macro.fullPath, _seeSymbol, ref _componentId, _parentData, localMacroEquipment, _macro.ReferencePoint, _symbolsDirectory, macroParentNames, null, _macro, _parentTransformation, out _errorText))
                    return false;
            }

            // The path is removed only if this call added it, which lets sibling branches use the
            // same macro again.
            if (macroNameAdded)
                macroParentNames.Remove(_macro.SourceDiskPath);
            // After expansion, the equipment Id equals the number of parts created under it. That
            // number overwrites the "0" placeholder in $PartsCount on every entity appended since
            // this macro began. For example, three parts give each of those entities the value
            // "3".
            if (createMacroEquipment && localMacroEquipment.Id>0)
            {
                string strEquipmentPartsCount = localMacroEquipment.Id.ToString();
                for (int eqInd = entitiesCountBeforeEquipment; eqInd < _seeSymbol.Entities.Count; eqInd++)
                {
                    Entity ent = _seeSymbol.Entities[eqInd];
                    SeeBaseUtility.SetAttributeValue(ent, "$PartsCount", strEquipmentPartsCount);
                }
            }

            return true;
        }

        /// <summary>
        /// Private method that generates instance of SeeSymbol from instance of SeeSymbolMacro that doesn't contain children.
        /// </summary>
        /// <param name="_macro">Macro from which real symbol should be generated.</param>
        /// <param name="_macroFullPath">Path defined in macro from which symbol should be read.</param>
        /// <param name="_seeSymbol">Symbol to which generated macro should be appended.</param>
        /// <param name="_componentId">Id of next component to be created. This method updates counter on return.</param>
        /// <param name="_parentData">ComponentData of parent of current macro.</param>
        /// <param name="_macroEquipment">Instance of SeeDbEquipment object of current macro.</param>
        /// <param name="_refPoint">Reference point for macro transformations(i.e. for RotationX, RotationY, RotationZ, ScaleX, ScaleY or ScaleZ).</param>
        /// <param name="_symbolsDirectory">Directory(symbol manager) in which symbols(macros) should be read.</param>
        /// <param name="_errorText">If error occurs this is variable in which error text will be stored.</param>
        private bool GenerateSymbol(SeeSymbolMacro _macro, string _macroFullPath, SeeSymbol _seeSymbol, ref long _componentId, ComponentData _parentData, SeeDbEquipment _macroEquipment, Point3D _refPoint, string _symbolsDirectory, HashSet<string> _macroParentNames, BlockReference _parentComponent, SeeSymbolMacro _parentMacro, Transformation _parentTransformation, out string _errorText)
        {
            // Places one child macro entry. A nested macro file is expanded through GenerateMacro
            // and then transformed. A plain symbol is loaded, validated, renumbered, given
            // attributes, transformed or snapped, and merged, and then its own children are placed
            // under it.
            _errorText = "";
            
            bool isMacro = false;
            byte[] symbolData = null;
            SeeSymbol seeSymbol = null;
            bool refComponent = false;

            // An entry with no disk path becomes an in-memory reference component. isMacro stays
            // false, so it follows the plain-symbol branch below.
            if (String.IsNullOrEmpty(_macro.SourceDiskPath))
            {
                refComponent = true;
                seeSymbol = CreateMacroRefComponent(_macro);
                if (seeSymbol == null || seeSymbol.Entities.Count == 0)
                {
                    _errorText = String.Format(Properties.SRB_Strings_Resources.Symbol_not_loaded_name, _macro.fullPath);
                    return false;
                }
            }
            else 
            {
                // Resolves the file and learns whether it holds a macro or a symbol. An
                // unresolvable path stops generation with Macro_empty_disk_file.
                string modelPath = _macro.ReadModelFilePath(_symbolsDirectory, out isMacro);
                if (String.IsNullOrEmpty(modelPath))
                {
                    _errorText = String.Format(Properties.SRB_Strings_Resources.Macro_empty_disk_file, _macro.fullPath);
                    return false;
                }

                bool readingError = false;
                // Null data selects the Macro_not_loaded text. Data that is present but flagged as
                // a reading error selects the Macro_newer_version text.
                symbolData = SeeSymbolManager.ReadSymbolData(modelPath, out readingError);
                if (readingError || symbolData == null)
                {
                    if (symbolData == null)
                        _errorText = String.Format(Properties.SRB_Strings_Resources.Macro_not_loaded, _macro.fullPath);
                    else
                        _errorText = String.Format(Properties.SRB_Strings_Resources.Macro_newer_version, _macro.fullPath);

                    return false;
                }
            }
            
            // A nested macro file is expanded in place. Its result is then moved by this entry's
            // transformation, and this entry's own children are placed on top of it.
            if (isMacro)
            {
                // Finding this path already on the expansion path means the macro would contain
                // itself, so generation stops here instead of recursing without end.
                if (_macroParentNames.Contains(_macro.SourceDiskPath))
                {
                    _errorText = String.Format(Properties.SRB_Strings_Resources.Macro_used_parent, _macro.fullPath);
                    return false;
                }

                // The file bytes are decoded as a macro tree. This entry only points at that file;
                // its own fields supply the placement.
                SeeSymbolMacro macro = SeeSymbolMacro.LoadFromMemory(symbolData);
                if (macro == null)
                {
                    _errorText = String.Format(Properties.SRB_Strings_Resources.Macro_not_loaded, _macro.fullPath);
                    return false;
                }

                // Remembers where the nested macro's entities will start, so only those entities
                // are transformed below.
                int entitiesCountBefore = _seeSymbol.Entities.Count;

                // Marks the file as in progress while its contents are expanded, and unmarks it
                // afterwards so siblings may use it again.
                _macroParentNames.Add(_macro.SourceDiskPath);
                if (!GenerateMacro(macro, _seeSymbol, ref _componentId, _parentData, _macroEquipment, _symbolsDirectory, _parentTransformation, out _errorText))
                    return false;
                _macroParentNames.Remove(_macro.SourceDiskPath);

                // Built from this entry's translation, scale and rotation around _refPoint, then
                // combined with the parent's transformation.
                Transformation transformation = CalculateTransformation(_macro, _refPoint, _parentTransformation);

                BlockReference macroBlockReference = null;
                ComponentData macroComponentData = _parentData;

                // Nothing is transformed and no parent is found if the nested macro added no
                // entities.
                if (entitiesCountBefore < _seeSymbol.Entities.Count)
                {
                    // The first appended entity serves as the attachment component for this
                    // entry's children, unless it is not a component or is a "$Macro Reference"
                    // placeholder.
                    macroBlockReference = _seeSymbol.Entities[entitiesCountBefore] as BlockReference;
                    if (macroBlockReference != null)
                    {
                        if (!SeeBaseUtility.IsEntityComponent(macroBlockReference) || SeeBaseUtility.ComponentHasType(macroBlockReference, "$Macro Reference"))
                            macroBlockReference = null;
                    }
                    // The component data of that first entity becomes the parent data for this
                    // entry's children. This is taken even when the entity was rejected as a block
                    // reference above.
                    macroComponentData = SeeBaseUtility.GetComponentData(_seeSymbol.Entities[entitiesCountBefore]);

                    for (int i = entitiesCountBefore; i < _seeSymbol.Entities.Count; i++)
                    {
                        // Entities are first shifted by minus the sum of both reference points,
                        // then transformed. For example, a _refPoint of (10,0,0) and a macro
                        // reference point of (5,0,0) give a shift of (-15,0,0).
                        ApplyTransformation(_seeSymbol.Entities[i],
                            -_refPoint.X - macro.ReferencePoint.X,
                            -_refPoint.Y - macro.ReferencePoint.Y,
                            -_refPoint.Z - macro.ReferencePoint.Z,
                            transformation);
                    }
                }

                // Children of this entry are placed relative to the expanded macro, using its
                // first component as parent and the combined transformation as their parent
                // transformation.
                if (_macro.Children.Count > 0)
                {
                    _macroParentNames.Add(_macro.SourceDiskPath);

                    foreach (SeeSymbolMacro mc in _macro.Children)
                    {
                        if (!GenerateSymbol(mc, _macroFullPath, _seeSymbol, ref _componentId, macroComponentData, _macroEquipment, _refPoint, _symbolsDirectory, _macroParentNames, macroBlockReference, _macro, transformation, out _errorText))
                            return false;
                    }

                    _macroParentNames.Remove(_macro.SourceDiskPath);
                }
            }
            else
            {
                // Plane rules for a plain symbol: both plane names or neither, and plane names
                // only when there is a parent component to snap to.
                bool nullPlanePropert = String.IsNullOrEmpty(_macro.PlaneName);
                bool nullParentPplanePropert = String.IsNullOrEmpty(_macro.ParentPlaneName);

                // With no parent component, for example a direct child of a macro, there is
                // nothing to snap to, so any plane name is an error.
                if (_parentComponent == null)
                {
                    if (!nullPlanePropert || !nullParentPplanePropert)
                    {
                        _errorText = String.Format(Properties.SRB_Strings_Resources.Macro_wrong_symbol_plane, _macro.fullPath);
                        return false;
                    }
                }

                // Exactly one plane name set is an error in both orders, because snapping needs a
                // plane on this symbol and a plane on its parent.
                if (!nullPlanePropert && nullParentPplanePropert)
                {
                    _errorText = String.Format(Properties.SRB_Strings_Resources.Symbol_wrong_plane_definition, _macro.fullPath);
                    return false;
                }

                if (nullPlanePropert && !nullParentPplanePropert)
                {
                    _errorText = String.Format(Properties.SRB_Strings_Resources.Symbol_wrong_plane_definition, _macro.fullPath);
                    return false;
                }

                // A reference component already exists in memory. Only file-backed symbols are
                // decoded from the bytes read above.
                if (!refComponent)
                    seeSymbol = SeeSymbol.LoadFromMemory(symbolData);

                if (seeSymbol == null)
                {
                    _errorText = String.Format(Properties.SRB_Strings_Resources.Symbol_not_loaded_name, _macro.fullPath);
                    return false;
                }

                BlockReference newComponent = null;
                // The loaded symbol must hold exactly one top-level component block reference, and
                // its block must exist. Every failure here uses the
                // Symbol_incorrect_component_structure text.
                if (SeeSymbolMacro.ValidateSymbolStructure(seeSymbol.Entities, out newComponent))
                {
                    if (newComponent == null)
                    {
                        _errorText = String.Format(Properties.SRB_Strings_Resources.Symbol_incorrect_component_structure, _macro.fullPath);
                        return false;
                    }

                    // Attributes are created on this block and positioned at its base point.
                    devDept.Eyeshot.Block newBlock = seeSymbol.Blocks[newComponent.BlockName];
                    if (newBlock == null)
                    {
                        _errorText = String.Format(Properties.SRB_Strings_Resources.Symbol_incorrect_component_structure, _macro.fullPath);
                        return false;
                    }

                    ComponentData newComponentData = SeeBaseUtility.GetComponentData(newComponent);
                    if (newComponentData == null)
                    {
                        _errorText = String.Format(Properties.SRB_Strings_Resources.Symbol_incorrect_component_structure, _macro.fullPath);
                        return false;
                    }

                    // Gives the loaded components fresh ids from the shared counter, so ids stay
                    // unique across everything merged into the result.
                    RecalculateComponentIds(seeSymbol, ref _componentId);

                    // Links the new top component under the parent's component data. This step
                    // runs after renumbering, so the parent stores the new id.
                    if (_parentData != null)
                    {
                        _parentData.AddChild(newComponentData);
                    }

                    string attributeValue = "";
                    foreach (string attributeTag in _macro.Attributes.Keys)
                    {
                        if (!String.IsNullOrEmpty(attributeTag))
                        {
                            // A reference component already carries $ComponentType set to "$Macro
                            // Reference" from CreateMacroRefComponent. Skipping the tag keeps a
                            // macro attribute from overwriting that marker.
                            if (refComponent && attributeTag.Equals("$ComponentType", StringComparison.OrdinalIgnoreCase))
                                continue;

                            attributeValue = _macro.Attributes[attributeTag];
                            SeeBaseUtility.CreateAttribute(newBlock, newComponent, newBlock.BasePoint.X, newBlock.BasePoint.Y, newBlock.BasePoint.Z, attributeTag, "", attributeValue, Text.alignmentType.TopLeft, false, _macro.AttributeHeight, seeSymbol.TextStyles, true);
                        }
                    }
                    
                    // These three attributes record the outer macro's path, the entry's symbol
                    // name and its disk path on every generated component.
                    SeeBaseUtility.CreateAttribute(newBlock, newComponent, newBlock.BasePoint.X, newBlock.BasePoint.Y, newBlock.BasePoint.Z, "$MacroPath", "", _macroFullPath, Text.alignmentType.TopLeft, false, _macro.AttributeHeight, seeSymbol.TextStyles, true);
                    SeeBaseUtility.CreateAttribute(newBlock, newComponent, newBlock.BasePoint.X, newBlock.BasePoint.Y, newBlock.BasePoint.Z, "$SymbolName", "", _macro.FullPath, Text.alignmentType.TopLeft, false, _macro.AttributeHeight, seeSymbol.TextStyles, true);
                    SeeBaseUtility.CreateAttribute(newBlock, newComponent, newBlock.BasePoint.X, newBlock.BasePoint.Y, newBlock.BasePoint.Z, "$SymbolDiskName", "", _macro.SourceDiskPath, Text.alignmentType.TopLeft, false, _macro.AttributeHeight, seeSymbol.TextStyles, true);

                    // Each part under an equipment record advances the record's Id. The new value
                    // becomes this part's 1-based $PartIndex: the first part gets 1, the second
                    // gets 2.
                    if (_macroEquipment != null)
                    {
                        _macroEquipment.Id++;

                        SeeBaseUtility.CreateAttribute(newBlock, newComponent, newBlock.BasePoint.X, newBlock.BasePoint.Y, newBlock.BasePoint.Z, "$Equipment", "", _macroEquipment.Name, Text.alignmentType.TopLeft, false, _macro.AttributeHeight, seeSymbol.TextStyles, true);
                        SeeBaseUtility.CreateAttribute(newBlock, newComponent, newBlock.BasePoint.X, newBlock.BasePoint.Y, newBlock.BasePoint.Z, "$EquipmentClass", "", _macroEquipment.GroupName, Text.alignmentType.TopLeft, false, _macro.AttributeHeight, seeSymbol.TextStyles, true);
                        SeeBaseUtility.CreateAttribute(newBlock, newComponent, newBlock.BasePoint.X, newBlock.BasePoint.Y, newBlock.BasePoint.Z, "$Manufacturer", "", _macroEquipment.Manufacturer, Text.alignmentType.TopLeft, false, _macro.AttributeHeight, seeSymbol.TextStyles, true);
                        SeeBaseUtility.CreateAttribute(newBlock, newComponent, newBlock.BasePoint.X, newBlock.BasePoint.Y, newBlock.BasePoint.Z, "$Description", "", _macroEquipment.ComponentDescription, Text.alignmentType.TopLeft, false, _macro.AttributeHeight, seeSymbol.TextStyles, true);
                        SeeBaseUtility.CreateAttribute(newBlock, newComponent, newBlock.BasePoint.X, newBlock.BasePoint.Y, newBlock.BasePoint.Z, "$PartIndex", "", Convert.ToString(_macroEquipment.Id), Text.alignmentType.TopLeft, false, _macro.AttributeHeight, seeSymbol.TextStyles, true);

                        // Placeholder only. GenerateMacro overwrites $PartsCount with the final
                        // part count once the whole equipment has been expanded.
                        SeeBaseUtility.CreateAttribute(newBlock, newComponent, newBlock.BasePoint.X, newBlock.BasePoint.Y, newBlock.BasePoint.Z, "$PartsCount", "", "0", Text.alignmentType.TopLeft, false, _macro.AttributeHeight, seeSymbol.TextStyles, true);
                    }

                    // A snapped symbol passes its parent's transformation unchanged to its
                    // children. A transformed symbol passes its own combined transformation.
                    Transformation localParentTransformation = _parentTransformation;

                    // With both plane names set, the symbol is positioned by plane-to-plane
                    // snapping instead of by its translation, rotation and scale values.
                    if (!nullPlanePropert && !nullParentPplanePropert)
                    {
                        if (!SnapToPlane(_macro, _parentMacro, newComponent, _parentComponent, seeSymbol, _seeSymbol, out _errorText))
                            return false;
                    }
                    else
                    {
                        // Each entity is shifted by minus the sum of _refPoint and the symbol's
                        // reference point, then given the combined transformation, the same scheme
                        // as for nested macros.
                        localParentTransformation = CalculateTransformation(_macro, _refPoint, _parentTransformation);
                        foreach (Entity en in seeSymbol.Entities)
                        {
                            ApplyTransformation(en,
                                -_refPoint.X - seeSymbol.ReferencePoint.X,
                                -_refPoint.Y - seeSymbol.ReferencePoint.Y,
                                -_refPoint.Z - seeSymbol.ReferencePoint.Z,
                                localParentTransformation);
                        }
                    }

                    // Merging must come before the children are placed, because a child that snaps
                    // to this component reads planes from the target symbol's blocks.
                    MergeSymbols(seeSymbol, _seeSymbol);
                    // Children of a symbol entry attach to the new component and its data, and may
                    // snap to planes on it.
                    foreach (SeeSymbolMacro mc in _macro.children)
                    {
                        if (!GenerateSymbol(mc, _macroFullPath, _seeSymbol, ref _componentId, newComponentData, _macroEquipment, _refPoint, _symbolsDirectory, _macroParentNames, newComponent, _macro, localParentTransformation, out _errorText))
                            return false;
                    }
                }
                else
                {
                    // The loaded entities failed validation, meaning some entity had no component
                    // data or there were two top-level components.
                    _errorText = String.Format(Properties.SRB_Strings_Resources.Symbol_incorrect_component_structure, _macro.fullPath);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Copies the four equipment tags into the record, matched case-insensitively. Other tags
        /// and empty tags are ignored, and a missing tag leaves that property as it was.
        /// </summary>
        private void ReadMacroEquipmentProperties(SeeSymbolMacro _macro, SeeDbEquipment _macroEquipment)
        {
            foreach (string attributeTag in _macro.Attributes.Keys)
            {
                if (!String.IsNullOrEmpty(attributeTag))
                {
                    if (attributeTag.Equals("$Equipment", StringComparison.OrdinalIgnoreCase))
                    {
                        _macroEquipment.Name = _macro.Attributes[attributeTag];
                    }
                    else if (attributeTag.Equals("$EquipmentClass", StringComparison.OrdinalIgnoreCase))
                    {
                        _macroEquipment.GroupName = _macro.Attributes[attributeTag];
                    }
                    else if (attributeTag.Equals("$Manufacturer", StringComparison.OrdinalIgnoreCase))
                    {
                        _macroEquipment.Manufacturer = _macro.Attributes[attributeTag];
                    }
                    else if (attributeTag.Equals("$Description", StringComparison.OrdinalIgnoreCase))
                    {
                        _macroEquipment.ComponentDescription = _macro.Attributes[attributeTag];
                    }
                }
            }
        }
        /// <summary>
        /// Method that gets "next component id" that should use for newly generated component.
        /// </summary>
        /// <param name="_componentId">Id of next component to be created. This method updates it to id of next component that should be created.</param>
        private long GetNextComponentId(ref long _componentId)
        {
            // Post-increment: returns the current value and advances the counter. For example, a
            // counter at 5 returns 5 and leaves 6.
            long value = _componentId;
            _componentId++;
            return value;
        }

        private void MergeSymbols(SeeSymbol _source, SeeSymbol _target)
        {
            // Text styles and blocks are copied first, so the moved entities still find the
            // definitions they refer to in the target.
            SeeBaseUtility.CopyTextStyles(_source.TextStyles, _target.TextStyles, false, false);
            SeeBaseUtility.CopyBlocks(_source.Blocks, _target.Blocks, false, false, false);

            // Entities are moved by reference. The source collections are then emptied, so the
            // source symbol no longer holds them.
            _target.Entities.AddRange(_source.Entities);

            // Clearing the source leaves it empty after the merge.
            _source.Blocks.Clear();
            _source.Entities.Clear();
            _source.TextStyles.Clear();
        }

        private void ApplyTransformation(Entity _entity, double _translationX, double _translationY, double _translationZ, Transformation _transformation)
        {
            // Translation comes before the transformation, so reference-point offsets are applied
            // in the entity's original coordinates.
            _entity.Translate(_translationX, _translationY, _translationZ);
            _entity.TransformBy(_transformation);
        }

        private Transformation CalculateTransformation(SeeSymbolMacro _macro, Point3D _refPoint, Transformation _parentTransformation)
        {
            // The transformation is composed as parent × translation × scaling × rotation X ×
            // rotation Y × rotation Z. Each factor is included only when it has an effect.
            Transformation transformation = new Translation(_macro.TranslationX, _macro.TranslationY, _macro.TranslationZ);
            // Scaling is added only if some axis is neither 0 nor 1. For example, scales (1,1,2)
            // add a scaling about _refPoint, while (1,1,1), or (0,0,0) from old data, add none.
            if ((_macro.ScaleX != 0.0 && _macro.ScaleX != 1.0) || (_macro.ScaleY != 0.0 && _macro.ScaleY != 1.0) || (_macro.ScaleZ != 0.0 && _macro.ScaleZ != 1.0))
            {
                transformation = transformation * new Scaling(_refPoint, _macro.ScaleX, _macro.ScaleY, _macro.ScaleZ);
            }

            Rotation rotation = null;

            // Zero angles are skipped, so a macro without rotation adds no rotation factor.
            if (Math.Abs(_macro.RotationX) != 0.0)
            {
                rotation = new Rotation(_macro.RotationX, Vector3D.AxisX, _refPoint);
                transformation = transformation * rotation;
            }
            if (Math.Abs(_macro.RotationY) != 0.0)
            {
                rotation = new Rotation(_macro.RotationY, Vector3D.AxisY, _refPoint);
                transformation = transformation * rotation;
            }
            if (Math.Abs(_macro.RotationZ) != 0.0)
            {
                rotation = new Rotation(_macro.RotationZ, Vector3D.AxisZ, _refPoint);
                transformation = transformation * rotation;
            }

            // The parent's transformation is multiplied on the left, so nested placements
            // accumulate from the root downwards. An identity or null parent leaves the local
            // transformation as it is.
            if (_parentTransformation != null && !_parentTransformation.IsIdentity())
            {
                transformation = _parentTransformation * transformation;
            }

            return transformation;
        }

        private bool SnapToPlane(SeeSymbolMacro _sourceMacro, SeeSymbolMacro _targetMacro, BlockReference _sourceRef, BlockReference _targetRef, SeeSymbol _sourceSymbol, SeeSymbol _targetSymbol, out string _errorText)
        {
            _errorText = "";

            // Snapping needs both plane names and a parent component. Otherwise the method falls
            // through to the Symbol_wrong_plane_definition error at the end.
            if (!String.IsNullOrEmpty(_sourceMacro.PlaneName) && !String.IsNullOrEmpty(_sourceMacro.ParentPlaneName) && _targetRef != null)
            {
                // first plane definition from macro symbol
                BlockData firstBlockData = SeeBaseUtility.GetBlockData(_sourceRef);
                if (firstBlockData == null)
                {
                    _errorText = String.Format(Properties.SRB_Strings_Resources.Symbol_wrong_structure, _sourceMacro.fullPath);
                    return false;
                }
                // The source plane is looked up by PlaneName in the new component's block data.
                // The target plane is looked up by ParentPlaneName in the parent component's block
                // data.
                PlaneData firstPlaneData = firstBlockData.Planes.FindPlaneData(_sourceMacro.PlaneName);
                if (firstPlaneData == null)
                {
                    _errorText = String.Format(Properties.SRB_Strings_Resources.Symbol_plane_not_exists, _sourceMacro.fullPath, _sourceMacro.PlaneName);
                    return false;
                }

                // second plane definition - parent plane from macro symbol
                BlockData secondBlockData = SeeBaseUtility.GetBlockData(_targetRef);
                if (secondBlockData == null)
                {
                    _errorText = String.Format(Properties.SRB_Strings_Resources.Symbol_wrong_structure, _targetMacro.fullPath);
                    return false;
                }
                // Errors about the parent plane name the parent macro's path but the child's
                // ParentPlaneName.
                PlaneData secondPlaneData = secondBlockData.Planes.FindPlaneData(_sourceMacro.ParentPlaneName);
                if (secondPlaneData == null)
                {
                    _errorText = String.Format(Properties.SRB_Strings_Resources.Symbol_plane_not_exists, _targetMacro.fullPath, _sourceMacro.ParentPlaneName);
                    return false;
                }

                // Both planes are moved into the coordinates of their block references, each
                // resolved against the blocks of the symbol it belongs to.
                firstPlaneData = firstPlaneData.TransformPlaneData(_sourceRef, _sourceSymbol.Blocks);
                secondPlaneData = secondPlaneData.TransformPlaneData(_targetRef, _targetSymbol.Blocks);

                SnapPointData tmpSnapPoint = null;
                Point3D firstPoint = null;
                Point3D secondPoint = null;

                // A snap name takes precedence over the index. If a name is set but not found, no
                // index lookup is tried and the plane keeps its own origin.
                if (!String.IsNullOrEmpty(_sourceMacro.SnapIndexName))
                {
                    tmpSnapPoint = firstPlaneData.FindSnapPoint(_sourceMacro.SnapIndexName);
                    if (tmpSnapPoint != null)
                    {
                        firstPoint = tmpSnapPoint.Origin;
                    }
                }
                else if (_sourceMacro.SnapIndex != -1 && firstPlaneData.SnapPoints.Count > 0 && _sourceMacro.SnapIndex < firstPlaneData.SnapPoints.Count)
                {
                    firstPoint = firstPlaneData.SnapPoints[_sourceMacro.SnapIndex].Origin;
                }

                // The parent side follows the same rule: the name first, and the index only when
                // no name is set and it is in range.
                if (!String.IsNullOrEmpty(_sourceMacro.ParentSnapIndexName))
                {
                    tmpSnapPoint = secondPlaneData.FindSnapPoint(_sourceMacro.ParentSnapIndexName);
                    if (tmpSnapPoint != null)
                    {
                        secondPoint = tmpSnapPoint.Origin;
                    }
                }
                else if (_sourceMacro.ParentSnapIndex != -1 && secondPlaneData.SnapPoints.Count > 0 && _sourceMacro.ParentSnapIndex < secondPlaneData.SnapPoints.Count)
                {
                    secondPoint = secondPlaneData.SnapPoints[_sourceMacro.ParentSnapIndex].Origin;
                }

                Transformation transformation = new Transformation();

                // A chosen snap point replaces the plane origin while keeping its axes, so the
                // snap point becomes the point that is aligned.
                Plane firstPlane = firstPlaneData.SeePlane;
                if (firstPoint != null)
                    firstPlane = new Plane(firstPoint, firstPlane.AxisX, firstPlane.AxisY);

                Plane secondPlane = secondPlaneData.SeePlane;
                if (secondPoint != null)
                    secondPlane = new Plane(secondPoint, secondPlane.AxisX, secondPlane.AxisY);

                // The transformation is set from the two planes, which carries the source plane,
                // with its snap origin, onto the target plane.
                transformation.Rotation(firstPlane, secondPlane);

                // Every entity of the loaded symbol is moved, not just the component reference, so
                // the whole piece stays together.
                foreach (Entity el in _sourceSymbol.Entities)
                {
                    el.TransformBy(transformation);
                }

                return true;
            }

            // Reached when a plane name is missing or there is no parent component.
            _errorText = String.Format(Properties.SRB_Strings_Resources.Symbol_wrong_plane_definition, _sourceMacro.fullPath);
            return false;
        }

        private bool IsMacro(SeeSymbolMacro _macro, string _symbolsDirectory)
        {
            bool isMacro = false;

            // Only the out flag is used. An empty or one-part SourceDiskPath gives false.
            _macro.ReadModelFilePath(_symbolsDirectory, out isMacro);

            return isMacro;
        }

        private void RecalculateComponentIds(SeeSymbol _seeSymbol, ref long _componentId)
        {
            ComponentData elemData = null;
            List<ComponentData> lstCreatedComponents = new List<ComponentData>();

            Dictionary<long, long> dicUpdatedComponentIds = new Dictionary<long, long>();
            long newId = 0;
            // First pass: each entity with component data gets the next id from the shared
            // counter. Old non-zero ids are recorded so references to them can be remapped.
            foreach (Entity en in _seeSymbol.Entities)
            {
                elemData = SeeBaseUtility.GetComponentData(en);
                if (elemData != null)
                {
                    // New ids follow entity order. For example, a counter at 5 with components
                    // whose old ids are 7 and 8 gives 7→5 and 8→6, and leaves the counter at 7.
                    newId = GetNextComponentId(ref _componentId);

                    // An old id of 0 cannot be referenced, so it gets a new id but no mapping
                    // entry.
                    if (elemData.Id != 0)
                        dicUpdatedComponentIds[elemData.Id] = newId;

                    elemData.Id = newId;
                    lstCreatedComponents.Add(elemData);
                }
            }

            // Second pass: references are rewritten only after every new id is known, because a
            // parent may appear after its child in the list.
            for (int i = 0; i < lstCreatedComponents.Count; i++)
            {
                elemData = lstCreatedComponents[i];

                newId = 0;
                // A parent outside this symbol has no mapping, so the parent id becomes 0. In the
                // example, a child whose parent was 7 now points to 5.
                if (elemData.IsChild)
                {
                    if (dicUpdatedComponentIds.TryGetValue(elemData.ParentId, out newId))
                        elemData.ParentId = newId;
                    else
                        elemData.ParentId = 0;
                }

                // Iterating backwards keeps the indices valid while RemoveAt drops zero or
                // unmapped child ids.
                for (int j = elemData.Children.Count - 1; j >= 0; j--)
                {
                    newId = 0;
                    if (elemData.Children[j] != 0)
                    {
                        if (dicUpdatedComponentIds.TryGetValue(elemData.Children[j], out newId))
                            elemData.Children[j] = newId;
                        else
                            elemData.Children.RemoveAt(j);
                    }
                    else
                        elemData.Children.RemoveAt(j);
                }
            }
        }

        private SeeSymbol CreateMacroRefComponent(SeeSymbolMacro _macro)
        {
            Point3D newRefPoint = (Point3D)_macro.ReferencePoint.Clone();
            SeeSymbol newSymbol = new SeeSymbol("", "", newRefPoint, 0);

            // A new GUID as the block name keeps names from colliding when several reference
            // components are merged into one symbol.
            string newName = Guid.NewGuid().ToString();
            devDept.Eyeshot.Block newRefBlock = new devDept.Eyeshot.Block(newName, (Point3D)newRefPoint.Clone(), devDept.Geometry.linearUnitsType.Millimeters);

            // The point is the block's only geometry and takes its colour from the block
            // reference.
            devDept.Eyeshot.Entities.Point point = new devDept.Eyeshot.Entities.Point((Point3D)newRefPoint.Clone());
            point.ColorMethod = devDept.Eyeshot.Entities.colorMethodType.byParent;
            newRefBlock.Entities.Add(point);

            BlockReference newRefMacro = new BlockReference((Point3D)newRefPoint.Clone(), newName, 0);
            // Alpha 0 makes the colour fully transparent, and the colour method is then set to
            // follow the layer.
            newRefMacro.Color = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            newRefMacro.ColorMethod = devDept.Eyeshot.Entities.colorMethodType.byLayer;
            // The placeholder cannot be selected.
            newRefMacro.Selectable = false;

            newSymbol.Blocks.Add(newRefBlock);

            // The ComponentData lets ValidateSymbolStructure and the renumbering treat the
            // placeholder like any other component.
            ComponentData newRefMacroData = new ComponentData();
            newRefMacro.EntityData = newRefMacroData;

            // This type marks the placeholder. The private GenerateSymbol skips a macro's own
            // $ComponentType tag for reference components so this marker is kept, and it ignores
            // such components as snap parents.
            SeeBaseUtility.CreateAttribute(newRefBlock, newRefMacro, newRefPoint.X, newRefPoint.Y, newRefPoint.Z, "$ComponentType", "", "$Macro Reference", Text.alignmentType.TopLeft, false, _macro.AttributeHeight, newSymbol.TextStyles, true);

            // The symbol holds exactly one entity, the reference, so the emptiness check in the
            // private GenerateSymbol passes.
            newSymbol.Entities.Add(newRefMacro);

            return newSymbol;
        }
        #endregion
    }
}
