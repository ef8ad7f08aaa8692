/*
 * Represents a reusable drawing symbol as a reference point plus its own text styles, block
 * definitions and top-level entities, and moves it to and from a versioned binary stream. Write
 * emits a format version, then the point and three counted sections in a fixed order, and Read
 * consumes the same order while branching on older versions; Clone and GetBytesData reuse this
 * round trip. The LoadFromMemory overloads either parse raw bytes or fetch data by file path and
 * expand macro symbols. Every bounding-box and reference-point helper goes through one private
 * GetMinMaxBox, which treats a lone block reference specially. The Scale and Rotate methods move
 * the reference point together with the entities.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Design;
using System.ComponentModel;
using System.Drawing.Printing;

using devDept.Geometry;
using devDept.Graphics;
using devDept.Serialization;
using devDept.Eyeshot;
using devDept.Eyeshot.Entities;
using devDept.Eyeshot.Labels;
using devDept.CustomHatches;

using See3DBaseModel;
using SolneVik.Properties;

using Point = devDept.Eyeshot.Entities.Point;

namespace SolneVik
{
    /// <summary>
    /// Besides the Serializable attribute, the class has its own binary layout in Write and Read.
    /// That layout carries the reference point, text styles, blocks and entities, but none of Id,
    /// Name, Description, FullPath, DiskPath or IsMacro, so Clone restores those by hand.
    /// </summary>
    [Serializable()]
    public class SeeSymbol
        : IDisposable
    {   
        /// <summary>
        /// Stays 0 until a caller assigns it; Read always builds symbols with id 0.
        /// </summary>
        private long id = 0;
        /// <summary>
        /// Not stored by Write, so of the methods here only Clone carries it across a round trip.
        /// </summary>
        private bool isMacro = false;
        private string name = "";
        private string description = "";
        private string fullPath = "";
        private string diskPath = "";
        /// <summary>
        /// The second constructor, Scale and Rotate update X, Y and Z of this instance in place,
        /// while the ReferencePoint setter swaps in the caller's object.
        /// </summary>
        private Point3D ptRef = new Point3D(0, 0, 0);
        /// <summary>
        /// Block definitions that BlockReference entities resolve against by name, in GetMinMaxBox
        /// through TryGetValue and in CalculateReferencePoint when snap points are transformed.
        /// </summary>
        private BlockKeyedCollection blocks = new BlockKeyedCollection();
        private List<Entity> entities = new List<Entity>();
        private TextStyleKeyedCollection textStyles = new TextStyleKeyedCollection();
        
        /// <summary>
        /// Leaves id at 0, the reference point at the origin and both paths empty.
        /// </summary>
        public SeeSymbol(string symbolName, string symbolDesc)
        {
            name = symbolName;
            description = symbolDesc;
        }

        /// <summary>
        /// Copies the coordinates of symbolRef into the symbol's own point instead of keeping the
        /// object, so later changes to the argument don't move the symbol.
        /// </summary>
        public SeeSymbol(string symbolName, string symbolDesc, Point3D symbolRef, long symbolId)
        {
            this.id = symbolId;
            this.name = symbolName;
            this.fullPath = "";
            this.diskPath = "";
            this.description = symbolDesc;
            this.ptRef.X = symbolRef.X;
            this.ptRef.Y = symbolRef.Y;
            this.ptRef.Z = symbolRef.Z;
        }

        #region Getters & Setters

        public long Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public string FullPath
        {
            get { return fullPath; }
            set { fullPath = value; }
        }

        public string DiskPath
        {
            get { return diskPath; }
            set { diskPath = value; }
        }

        /// <summary>
        /// Unlike the constructor, the setter stores the given object itself, so caller and symbol
        /// share it afterwards.
        /// </summary>
        public Point3D ReferencePoint
        {
            get { return ptRef; }
            set { ptRef = value; }
        }

        /// <summary>
        /// Read-only properties hand out the live collections; callers add to or clear them
        /// directly, and Dispose empties them.
        /// </summary>
        public BlockKeyedCollection Blocks
        {
            get { return blocks; }
        }

        public List<Entity> Entities
        {
            get { return entities; }
        }

        public TextStyleKeyedCollection TextStyles
        {
            get { return textStyles; }
        }

        public bool IsMacro
        {
            get { return isMacro; }
            set { isMacro = value; }
        }
        #endregion

        /// <summary>
        /// A null writer writes nothing. Layout: Int32 format version, reference point, then text
        /// styles, blocks and entities, each preceded by its Int32 count, and Read depends on
        /// exactly this order. For example, one style, no blocks and two entities write version,
        /// point, 1, style, 0, 2, entity, entity.
        /// </summary>
        public void Write(BinaryWriter writer)
        {
            if (writer == null)
            {
                return;
            }

            // Because this version is above every threshold Read checks, Read takes its newest
            // path for this data: no symbol name strings and no per-style or per-block name
            // prefixes.
            writer.Write(52);

            SeeEntityWriter.WritePoint3D(writer, ReferencePoint);

            writer.Write(TextStyles.Count);
            foreach (TextStyle entity in TextStyles)
            {
                SeeTextStyleWriter.Write(entity, writer);
            }

            writer.Write(Blocks.Count);
            foreach (Block entity in Blocks)
            {
                SeeBlockWriter.Write(entity, writer);
            }

            writer.Write(Entities.Count);
            foreach (Entity entity in Entities)
            {
                SeeEntityWriter.Write(writer, entity);
            }
        }

        /// <summary>
        /// Returns null for a null reader. With readEntitiesData false, only the version, any
        /// legacy header strings and the reference point are consumed, leaving the reader at the
        /// text-style count.
        /// </summary>
        public static SeeSymbol Read(BinaryReader reader, bool readEntitiesData = true)
        {
            if (reader == null)
            {
                return null;
            }

            int symbolDataVersion = reader.ReadInt32();
            // For versions below 19, InitOldLineTypeList is called once here, before any point or
            // entity is decoded.
            if (symbolDataVersion < 19)
            {
                SeeEntityWriter.InitOldLineTypeList();
            }

            string _name = "";
            string _desc = "";
            string _fullPath = "";

            // Only pre-33 data carries name, description and full path in the stream; newer data
            // leaves them empty for Clone or the caller to fill.
            if (symbolDataVersion < 33)
            {
                _name = reader.ReadString();
                _desc = reader.ReadString();
                _fullPath = reader.ReadString();
            }

            Point3D _pt = SeeEntityWriter.ReadPoint3D(reader, symbolDataVersion);
            // Id is 0 here whatever the stored symbol had.
            SeeSymbol symb = new SeeSymbol(_name, _desc, _pt, 0);
            symb.FullPath = _fullPath;

            // Header-only mode: text styles, blocks and entities stay empty.
            if (!readEntitiesData)
            {
                return symb;
            }

            int dataCount = 0;

            int iEntitiesCount = reader.ReadInt32();
            for (dataCount = 0; dataCount < iEntitiesCount; ++dataCount)
            {
                // SeeTextStyleWriter.Read only reads a name from version 38 on, so for older data
                // the name comes from this prefix and is assigned after the style is built.
                if (symbolDataVersion < 38)
                {
                    _name = reader.ReadString();
                }

                TextStyle textStyle = SeeTextStyleWriter.Read(reader, symbolDataVersion);
                if (symbolDataVersion < 38)
                {
                    textStyle.Name = _name;
                }
                // AddOrReplace means a later style with the same name takes the place of an
                // earlier one.
                symb.TextStyles.AddOrReplace(textStyle);
            }

            iEntitiesCount = reader.ReadInt32();
            for (dataCount = 0; dataCount < iEntitiesCount; ++dataCount)
            {
                if (symbolDataVersion < 38)
                {
                    _name = reader.ReadString();
                }

                // A null block is skipped, but its pre-38 name prefix has already been consumed,
                // so the stream stays aligned.
                Block block = SeeBlockWriter.Read(reader, symbolDataVersion);
                if (block != null)
                {
                    if (symbolDataVersion < 34)
                    {
                        block.Description = "";  // Read block descriptions from Block library instead of symbol
                    }

                    if (symbolDataVersion < 38)
                    {
                        block.Name = _name;
                    }
                    symb.Blocks.Add(block);
                }
            }

            iEntitiesCount = reader.ReadInt32();
            for (dataCount = 0; dataCount < iEntitiesCount; ++dataCount)
            {
                // Entities that read as null are dropped, so Entities.Count can end lower than the
                // stored count.
                Entity entity = SeeEntityWriter.Read(reader, symbolDataVersion);
                if (entity != null)
                {
                    symb.Entities.Add(entity);
                }
            }

            return symb;
        }
        
        /// <summary>
        /// Uses the non-graphics per-entity box (onlyGraphics false) and discards the min and max
        /// corners.
        /// </summary>
        public Size3D GetBoundBoxSize()
        {
            Point3D min;
            Point3D max;
            Size3D size;
            GetMinMaxBox(out min, out max, out size);
            return size;
        }

        /// <summary>
        /// Graphics-only size, with excludeDataType handed to the per-entity box utility; an empty
        /// symbol yields a zero size before any box work.
        /// </summary>
        public Size3D GetGraphicsBoundBox(System.Type excludeDataType = null)
        {
            Size3D size = null;
            Point3D min = null;
            Point3D max = null;

            if (Entities.Count == 0)
            {
                size = new Size3D(0, 0, 0);
                return size;
            }

            GetMinMaxGraphicsBox(excludeDataType, out min, out max, out size);

            return size;
        }

        /// <summary>
        /// The three public box methods differ only in what they pass to the private GetMinMaxBox:
        /// whether to use the graphics-only per-entity box, and which data type to exclude.
        /// </summary>
        public void GetMinMaxBox(out Point3D min, out Point3D max, out Size3D size, List<Point3D> boxCorners = null)
        {
            GetMinMaxBox(null, false, out min, out max, out size, boxCorners);
        }

        public void GetMinMaxGraphicsBox(System.Type excludeDataType, out Point3D min, out Point3D max, out Size3D size, List<Point3D> boxCorners = null)
        {
            GetMinMaxBox(excludeDataType, true, out min, out max, out size, boxCorners);
        }

        public void GetMinMaxGraphicsBox(out Point3D min, out Point3D max, out Size3D size, List<Point3D> boxCorners = null)
        {
            GetMinMaxBox(null, true, out min, out max, out size, boxCorners);
        }
        /// <summary>
        /// When the symbol is a single block reference, the result is the first snap point from its
        /// block data, transformed into the reference's placement. Without usable snap points, it
        /// falls back to a copy of the insertion point. Any other content uses the minimum corner
        /// of the full box. Nothing is assigned to ReferencePoint.
        /// </summary>
        public Point3D CalculateReferencePoint()
        {
            Point3D calcref = null;
            if (Entities.Count == 1 && Entities[0]is BlockReference)
            {
                BlockReference bref = (BlockReference)Entities[0];
                BlockData bdata = SeeBaseUtility.GetBlockData(Entities[0]);
                if (bdata != null && bdata.SnapPoints != null && bdata.SnapPoints.Count > 0)
                {
                    List<Point3D> pts = bdata.TransformSnapPoints(bref, Blocks);                    
                    if (pts != null && pts.Count > 0)
                    {
                        calcref = pts[0];
                    }
                }

                if (calcref == null)
                {
                    // Cloned so the result can be changed without moving the block reference.
                    calcref = (Point3D)((BlockReference)Entities[0]).InsertionPoint.Clone();
                }
            }
            else
            {
                // With no entities, this min is the untouched 1E+17 start value from GetMinMaxBox.
                // It is always the world-axis minimum, never the block-space one.
                Point3D min;
                Point3D max;
                Size3D size;
                GetMinMaxBox(out min, out max, out size);
                calcref = min;
            }
            return calcref;
        }

        /// <summary>
        /// The reference point is multiplied component-wise, i.e. scaled about the origin: (2, 5,
        /// 0) with factors 3, 1, 1 becomes (6, 5, 0). If all factors are exactly 1, the method
        /// returns at once.
        /// </summary>
        public void Scale(double sx, double sy, double sz)
        {
            if (sx == 1.0 && sy == 1.0 && sz == 1.0)
            {
                return;
            }

            foreach (Entity e in Entities)
            {
                e.Scale(sx, sy, sz);
            }

            ptRef.X = ptRef.X * sx;
            ptRef.Y = ptRef.Y * sy;
            ptRef.Z = ptRef.Z * sz;
        }

        /// <summary>
        /// The reference point goes through a temporary Point entity so the same library routine
        /// scales it about refPoint as scales the entities. Only its position is kept, and the
        /// temporary is disposed.
        /// </summary>
        public void Scale(Point3D refPoint, double sx, double sy, double sz)
        {
            if (sx == 1.0 && sy == 1.0 && sz == 1.0)
            {
                return;
            }

            foreach (Entity e in Entities)
            {
                e.Scale(refPoint, sx, sy, sz);
            }

            using (Point pt = new Point(ptRef.X, ptRef.Y, ptRef.Z))
            {
                pt.Scale(refPoint, sx, sy, sz);

                ptRef.X = pt.Position.X;
                ptRef.Y = pt.Position.Y;
                ptRef.Z = pt.Position.Z;
            }
        }

        /// <summary>
        /// Uniform variant of the overload above; a factor of exactly 1.0 returns early.
        /// </summary>
        public void Scale(Point3D refPoint, double scale)
        {
            if (scale == 1.0)
            {
                return;
            }

            foreach (Entity e in Entities)
            {
                e.Scale(refPoint, scale);
            }

            using (Point pt = new Point(ptRef.X, ptRef.Y, ptRef.Z))
            {
                pt.Scale(refPoint, scale);

                ptRef.X = pt.Position.X;
                ptRef.Y = pt.Position.Y;
                ptRef.Z = pt.Position.Z;
            }
        }

        /// <summary>
        /// Always a quarter turn (π/2 radians) about the axis from AxisStart to AxisEnd. There is
        /// no angle parameter, so a half turn takes two calls.
        /// </summary>
        public void Rotate(Point3D AxisStart, Point3D AxisEnd)
        {
            foreach (Entity e in Entities)
            {
                e.Rotate(Math.PI / 2, AxisStart, AxisEnd);
            }


            using (Point pt = new Point(ptRef.X, ptRef.Y, ptRef.Z))
            {
                pt.Rotate(Math.PI / 2, AxisStart, AxisEnd);

                ptRef.X = pt.Position.X;
                ptRef.Y = pt.Position.Y;
                ptRef.Z = pt.Position.Z;
            }
        }

        /// <summary>
        /// Deep copy by writing this symbol to a memory stream and reading it back with full entity
        /// data. Write stores none of Id, Name, Description, FullPath, DiskPath or IsMacro, and
        /// Read sets Id to 0, so these are copied across afterwards. Returns null if Read does.
        /// </summary>
        public SeeSymbol Clone()
        {
            SeeSymbol newSymbol = null;
            using (MemoryStream ms = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(ms))
                {
                    Write(writer);
                    writer.Flush();
                    // Rewind so the reader starts at the version tag the writer just wrote.
                    ms.Seek(0, SeekOrigin.Begin);
                    using (BinaryReader reader = new BinaryReader(ms))
                    {
                        newSymbol = Read(reader);
                        reader.Close();
                    }
                    writer.Close();
                }
                ms.Close();
            }

            if (newSymbol != null)
            {
                newSymbol.Id = id;
                newSymbol.Name = name;
                newSymbol.Description = description;
                newSymbol.FullPath = fullPath;
                newSymbol.DiskPath = diskPath;
                newSymbol.IsMacro = isMacro;
            }

            return newSymbol;
        }

        /// <summary>
        /// Disposes blocks and top-level entities, then empties all three collections; text styles
        /// are only cleared, not disposed.
        /// </summary>
        public void Dispose()
        {
            // Dispose blocks and entities from memory
            foreach (Block block in blocks)
            {
                block.Dispose();
            }

            foreach (Entity ent in entities)
            {
                ent.Dispose();
            }

            blocks.Clear();
            Entities.Clear();
            textStyles.Clear();
        }

        /// <summary>
        /// Same byte layout as Write, which LoadFromMemory(byte[]) parses back; ToArray returns the
        /// whole stream content.
        /// </summary>
        public byte[] GetBytesData()
        {
            byte[] data = null;
            using (MemoryStream ms = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(ms))
                {
                    Write(writer);
                    writer.Flush();
                    ms.Seek(0, SeekOrigin.Begin);
                    data = ms.ToArray();
                    writer.Close();
                }
                ms.Close();
            }

            return data;
        }

        public static SeeSymbol LoadFromMemory(string _symbolFilePath, byte[] _data, out string _errorText)
        {
            return LoadFromMemory(_symbolFilePath, _data, "", out _errorText);
        }
        /// <summary>
        /// When _data is null, it is fetched from _symbolFilePath. No data, or a flag marking the
        /// file as newer, returns null with a resource error text. Given data is used as is, but
        /// _symbolFilePath still decides whether it is a macro. _errorText starts empty and is set
        /// only by the failure branches or by GenerateSymbol.
        /// </summary>
        public static SeeSymbol LoadFromMemory(string _symbolFilePath, byte[] _data, string _initSymbolFullName, out string _errorText)
        {
            _errorText = "";

            if (_data == null)
            {
                bool isNewer = false;
                _data = SeeSymbolManager.ReadSymbolData(_symbolFilePath, out isNewer);
                // A newer-version flag takes this path even when data was read.
                if (isNewer || _data == null)
                {
                    if (_data == null)
                    {
                        _errorText = SRB_Strings_Resources.Symbol_can_not_loaded;
                    }
                    else
                    {
                        _errorText = SRB_Strings_Resources.Symbol_has_newer_version;
                    }
                    return null;
                }
            }

            bool isMacro = SeeSymbolManager.IsSymbolMacro(_symbolFilePath);

            SeeSymbol mySymbol = null;

            if (isMacro)
            {
                SeeSymbolMacro mySmb = SeeSymbolMacro.LoadFromMemory(_data);
                if (mySmb != null)
                {
                    // Two directory levels above the symbol file: for Lib/Group/A.sym this gives
                    // Lib, which GenerateSymbol receives as the library path.
                    string symbLibraryPath = Path.GetDirectoryName(Path.GetDirectoryName(_symbolFilePath));
                    mySymbol = mySmb.GenerateSymbol(symbLibraryPath, _initSymbolFullName, out _errorText);
                }

                // The generic message is used only when GenerateSymbol left no text of its own.
                if (mySymbol == null && String.IsNullOrEmpty(_errorText))
                {
                    _errorText = SRB_Strings_Resources.Symbol_can_not_loaded;
                }
            }
            else
            {
                mySymbol = LoadFromMemory(_data);
                if (mySymbol == null)
                {
                    _errorText = SRB_Strings_Resources.Symbol_can_not_loaded;
                }
            }

            return mySymbol;
        }

        /// <summary>
        /// Parses bytes laid out by Write or GetBytesData; null input returns null without reading.
        /// </summary>
        public static SeeSymbol LoadFromMemory(byte[] _data)
        {
            SeeSymbol mySymbol = null;

            if (_data != null)
            {
                using (MemoryStream ms = new MemoryStream(_data))
                {
                    using (BinaryReader reader = new BinaryReader(ms))
                    {
                        mySymbol = SeeSymbol.Read(reader);
                        reader.Close();
                    }
                    ms.Close();
                }
            }

            return mySymbol;
        }


        #region Private Methods
        /// <summary>
        /// Folds each entity's box, computed against the symbol's own blocks, into one overall min
        /// and max; entities whose box comes back null are skipped. If the only entity is a block
        /// reference with a non-identity placement, size is measured in the block's own axes. In
        /// that case boxCorners, when given, gets the corners mapped forward again. The min and max
        /// outputs stay in world axes.
        /// </summary>
        private void GetMinMaxBox(System.Type excludeDataType, bool onlyGraphics, out Point3D min, out Point3D max, out Size3D size, List<Point3D> boxCorners)
        {
            // Start values lie far outside normal coordinates, so the first entity with a box
            // replaces all six. They survive unchanged only if no entity yields a box.
            min = new Point3D(1E+17, 1E+17, 1E+17);
            max = new Point3D(-1E+17, -1E+17, -1E+17);
            size = null;
            Point3D localMax;
            Point3D localMin;

            // Empty symbol: zero size, boxCorners untouched, and min and max left at the start
            // values.
            if (Entities.Count == 0)
            {
                size = new Size3D(0, 0, 0);
                return;
            }

            foreach (Entity sEnt in Entities)
            {
                if (onlyGraphics)
                {
                    SeeBaseMathUtility.GetMinMaxGraphicsBox(sEnt, blocks, true, false, excludeDataType, out localMin, out localMax);
                }
                else
                {
                    SeeBaseMathUtility.GetMinMaxBox(sEnt, blocks, true, false, excludeDataType, out localMin, out localMax);
                }
                if (localMax == null || localMin == null)
                {
                    continue;
                }
                if (localMax.X > max.X)
                {
                    max.X = localMax.X;
                }
                if (localMax.Y > max.Y)
                {
                    max.Y = localMax.Y;
                }
                if (localMax.Z > max.Z)
                {
                    max.Z = localMax.Z;
                }
                if (localMin.X < min.X)
                {
                    min.X = localMin.X;
                }
                if (localMin.Y < min.Y)
                {
                    min.Y = localMin.Y;
                }
                if (localMin.Z < min.Z)
                {
                    min.Z = localMin.Z;
                }
            }

            bool transformMax = false;
            Transformation entityTransform = new Identity();
            // Only a symbol made of a single block reference is measured in block space; with
            // several entities the box stays axis-aligned in world coordinates.
            if (Entities.Count == 1 && Entities[0] is BlockReference)
            {
                BlockReference bref = (BlockReference)Entities[0];
                Block block = null;
                blocks.TryGetValue(bref.BlockName, out block);
                if (block != null)
                {
                    // Size. If the entity is a block reference then consider block's point
                    entityTransform = bref.Transformation * new Translation(-block.BasePoint.X, -block.BasePoint.Y, -block.BasePoint.Z);
                    // Example: a reference rotated a quarter turn about Z has a non-identity
                    // transform, so its world Y extent comes back as size.X after the inverse
                    // mapping. An unrotated, unscaled reference whose placement equals the block
                    // base point stays identity and skips the mapping.
                    if (!entityTransform.IsIdentity())
                    {
                        transformMax = true;
                    }
                }
            }

            // Without a transform these are the world min and max objects themselves, not copies.
            Point3D minTr = min;
            Point3D maxTr = max;

            // Apply transformations
            if (transformMax) 
            {
                Transformation inverseTransform = (Transformation)entityTransform.Clone();
                inverseTransform.Invert();
                // All corners are transformed, not just min and max, because after rotation the
                // extremes can come from any corner.
                Point3D[] corners = Utility.GetBoundingBoxCorners(min, max);
                foreach (Point3D corner in corners)
                {
                    corner.TransformBy(inverseTransform);
                }
                Utility.BoundingBox(corners, out minTr, out maxTr);
            }

            size = new Size3D(minTr, maxTr);

            // If size is negative set it as positive
            size.X = Math.Abs(size.X);
            size.Y = Math.Abs(size.Y);
            size.Z = Math.Abs(size.Z);

            // Corners are built from the block-space box and taken back through the placement. For
            // a rotated reference they therefore outline an oriented box, not the world
            // axis-aligned one.
            if (boxCorners != null)
            {
                Point3D[] boxs = Utility.GetBoundingBoxCorners(minTr, maxTr);
                if (boxs != null && boxs.Length > 0)
                {
                    for (int i = 0; i < boxs.Length; i++)
                    {
                        if (transformMax) 
                        {
                            boxs[i].TransformBy(entityTransform);
                        }
                        boxCorners.Add(boxs[i]);
                    }
                }
            }
        }

        #endregion


        #region Override Methods
        /// <summary>
        /// Returns Name, which is empty for symbols read from version 33 or later data until Clone
        /// or a caller sets it.
        /// </summary>
        override public string ToString()
        {
            return Name;
        }
        #endregion 

    }
}
