// Stand-in for devDept.Eyeshot (Eyeshot's model control and its tables): Model is a plain
// UserControl holding entities, blocks, layers, line types and text styles; viewports,
// cameras, grids, icons and toolbars hold their values and draw nothing.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using devDept.Eyeshot.Entities;
using devDept.Geometry;
using devDept.Graphics;
using Material = devDept.Graphics.Material;

namespace devDept.Eyeshot
{
    public enum displayType { Wireframe, Shaded, Rendered, Flat, HiddenLines }
    public enum viewType { Top, Bottom, Front, Rear, Left, Right, Isometric, Trimetric, Dimetric, Other }
    public enum selectionFilterType { Entity, Vertex, Edge, Face }
    public enum actionType { None, SelectByPick, SelectByBox, SelectVisibleByPick, SelectVisibleByBox, Zoom, Pan, Rotate, ZoomWindow, SelectByPolygon, SelectVisibleByPolygon, SelectByBoxEnclosed, SelectVisibleByPickDynamic, SelectVisibleByPickLabel, SelectByPickDynamic }
    public enum silhouettesDrawingType { Never, LastFrame, Always }
    public enum mouseButtonsZPR { None, Left, Middle, Right }
    public enum modifierKeys { None, Shift, Ctrl, Alt }
    public enum coordinateSystemPositionType { TopLeft, TopRight, BottomLeft, BottomRight }
    public enum originSymbolStyleType { Ball, CoordinateSystem }
    public enum rotationType { Turntable, Trackball }
    public enum rotationCenterType { ViewportCenter, CursorLocation, Point }
    public enum zoomStyleType { AtCursorLocation, ViewportCenter }
    public enum workType { Regeneration, HiddenLines }
    public enum planarShadingModeType { None, Smooth, Flat }
    public enum colorThemeType { Auto, Light, Dark }

    public class MouseButton
    {
        public mouseButtonsZPR Button { get; set; }
        public modifierKeys ModifierKey { get; set; }
        public MouseButton() { }
        public MouseButton(mouseButtonsZPR button, modifierKeys modifier) { Button = button; ModifierKey = modifier; }
    }

    public class ButtonSettings
    {
        public int Size, Spacing, Padding; public Color Color;
        public ButtonSettings() { }
        public ButtonSettings(int size, int spacing, int padding, Color color) { Size = size; Spacing = spacing; Padding = padding; Color = color; }
    }

    // ---------------------------------------------------------------- tables
    [Serializable]
    public class Layer : ICloneable
    {
        public Layer(string name) { Name = name; }
        public Layer(string name, Color color) : this(name) { Color = color; }
        public Layer(string name, Color color, string lineTypeName) : this(name, color) { LineTypeName = lineTypeName; }
        public Layer(string name, Color color, float lineWeight) : this(name, color) { LineWeight = lineWeight; }
        public Layer(string name, Color color, bool visible) : this(name, color) { Visible = visible; }
        public Layer(string name, Color color, string lineTypeName, float lineWeight, bool visible, bool locked = false) : this(name, color, lineTypeName) { LineWeight = lineWeight; Visible = visible; Locked = locked; }
        /// <summary>
        /// The deserializing constructor reads only "Name" in this stub, so every other layer value
        /// comes back at its default, for example Color.Black and visible.
        /// </summary>
        public Layer(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) { Name = info.GetString("Name"); }
        public Layer(Layer another) { Name = another.Name; Color = another.Color; LineTypeName = another.LineTypeName; LineWeight = another.LineWeight; Visible = another.Visible; Locked = another.Locked; MaterialName = another.MaterialName; }
        public virtual string Name { get; set; }
        public virtual Color Color { get; set; } = Color.Black;
        public virtual string LineTypeName { get; set; } = "Continuous";
        public virtual float LineWeight { get; set; } = 1;
        public virtual bool Visible { get; set; } = true;
        public virtual bool Locked { get; set; }
        public virtual bool Printable { get; set; } = true;
        public virtual bool Selectable { get; set; } = true;
        public virtual bool Exportable { get; set; } = true;
        public string MaterialName { get; set; }
        public object EntityData { get; set; }
        public virtual object Clone() => MemberwiseClone();
        public override string ToString() => Name;
    }

    [Serializable]
    public class LinePattern : ICloneable
    {
        public LinePattern(string name, float[] pattern, string description = "") { Name = name; Pattern = pattern; Description = description; }
        public LinePattern(string name) : this(name, new float[0]) { }
        public virtual string Name { get; set; }
        public float[] Pattern { get; set; }
        public string Description { get; set; }
        public float Length => Pattern == null ? 0 : Pattern.Sum(Math.Abs);
        public virtual object Clone() => new LinePattern(Name, (float[])Pattern?.Clone(), Description);
        public override string ToString() => Name;
    }

    [Serializable]
    public class TextStyle : ICloneable
    {
        public TextStyle(string name, string fontFamilyName, FontStyle fontStyle = FontStyle.Regular, double widthFactor = 1.0) { Name = name; FontFamilyName = fontFamilyName; FontStyle = fontStyle; WidthFactor = widthFactor; }
        public TextStyle(string name, string fontFamilyName, float fontSize, FontStyle fontStyle) : this(name, fontFamilyName, fontStyle) { }
        public virtual string Name { get; set; }
        public string FontFamilyName { get; set; }
        public FontStyle FontStyle { get; set; }
        public FontStyle Style { get { return FontStyle; } set { FontStyle = value; } }
        public double WidthFactor { get; set; } = 1;
        public double Height { get; set; }
        public string FileName { get; set; }
        public Font Font => new Font(FontFamilyName ?? "Arial", 10, FontStyle);
        public virtual object Clone() => MemberwiseClone();
        public override string ToString() => Name;
    }

    /// <summary>A block: named entity group with a base point.</summary>
    [Serializable]
    public class Block : ICloneable
    {
        public Block() : this("") { }
        public Block(string name) : this(name, new Point3D(0, 0, 0)) { }
        public Block(string name, Point3D basePoint) : this(name, basePoint, linearUnitsType.Millimeters) { }
        public Block(string name, linearUnitsType units) : this(name, new Point3D(0, 0, 0), units) { }
        public Block(string name, Point3D basePoint, linearUnitsType units) { Name = name; BasePoint = basePoint; Units = units; }
        public virtual string Name { get; set; }
        public Point3D BasePoint { get; set; }
        public linearUnitsType Units { get; set; }
        public EntityList Entities { get; set; } = new EntityList();
        public object EntityData { get; set; }
        public string Description { get; set; }
        public bool IsDynamic { get; set; }
        public bool IsResolved { get; set; } = true;
        public void Dispose() { foreach (var e in Entities) e.Dispose(); }
        public virtual object Clone()
        {
            var b = (Block)MemberwiseClone();
            b.BasePoint = (Point3D)BasePoint?.Clone();
            b.Entities = new EntityList();
            foreach (var e in Entities) b.Entities.Add((Entity)e.Clone());
            return b;
        }
        public void GetBoundingBox(BlockKeyedCollection blocks, out Point3D min, out Point3D max)
        {
            var pts = new List<Point3D>();
            foreach (var e in Entities)
            {
                if (e is BlockReference br) br.ComputeBoundingBox(blocks); else e.Regen(0.0);
                if (e.BoxMin != null) { pts.Add(e.BoxMin); pts.Add(e.BoxMax); }
            }
            if (pts.Count == 0) { min = max = null; return; }
            Utility.BoundingBox(pts, out min, out max);
        }
        public override string ToString() => Name;
    }

    /// <summary>A list keyed by the Name of its items (case-insensitive), as Eyeshot's named tables.</summary>
    [Serializable]
    public class KeyedCollectionBase<T> : IList<T> where T : class
    {
        private readonly List<T> items = new List<T>();
        private readonly Func<T, string> key;
        public KeyedCollectionBase(Func<T, string> key) { this.key = key; }
        private int Find(string name) { for (int i = 0; i < items.Count; i++) if (string.Equals(key(items[i]), name, StringComparison.OrdinalIgnoreCase)) return i; return -1; }
        public T this[int index] { get { return items[index]; } set { items[index] = value; } }
        public T this[string name] { get { int i = Find(name); if (i < 0) throw new KeyNotFoundException(name); return items[i]; } set { int i = Find(name); if (i < 0) items.Add(value); else items[i] = value; } }
        public int Count => items.Count;
        public bool IsReadOnly => false;
        /// <summary>Adds, or replaces the item of the same name; returns its index.</summary>
        public virtual int Add(T item)
        {
            int i = Find(key(item));
            if (i >= 0) { items[i] = item; return i; }
            items.Add(item); return items.Count - 1;
        }
        void ICollection<T>.Add(T item) { Add(item); }
        public virtual void AddRange(IList<T> list) { foreach (var i in list) Add(i); }
        public void AddRange(IEnumerable<T> list) { foreach (var i in list) Add(i); }
        public bool Contains(string name) => name != null && Find(name) >= 0;
        public bool Contains(T item) => items.Contains(item);
        public bool TryGetValue(string name, out T value) { int i = name == null ? -1 : Find(name); value = i >= 0 ? items[i] : null; return i >= 0; }
        public int IndexOf(T item) => items.IndexOf(item);
        public int IndexOf(string name) => Find(name);
        public void Insert(int index, T item) { items.Insert(index, item); }
        public virtual bool Remove(T item) => items.Remove(item);
        public virtual bool Remove(string name) { int i = Find(name); if (i < 0) return false; items.RemoveAt(i); return true; }
        public void RemoveAt(int index) { items.RemoveAt(index); }
        public virtual void Clear() { items.Clear(); }
        public void CopyTo(T[] array, int arrayIndex) { items.CopyTo(array, arrayIndex); }
        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => items.GetEnumerator();
        public T[] ToArray() => items.ToArray();
        protected IList<T> Items => items;
        public void AddOrReplace(T item) { Add(item); }
    }

    [Serializable]
    public class BlockKeyedCollection : KeyedCollectionBase<Block>
    {
        public BlockKeyedCollection() : base(b => b.Name) { }
        public BlockKeyedCollection(IEnumerable<Block> blocks) : this() { AddRange(blocks); }
    }

    [Serializable]
    public class LayerKeyedCollection : KeyedCollectionBase<Layer>
    {
        public LayerKeyedCollection() : base(l => l.Name) { Add(new Layer("Default")); }
        public LayerKeyedCollection(Layer defaultLayer) : base(l => l.Name) { Add(defaultLayer); }
        /// <summary>Removes every layer, then adds the default layer (a new "Default" when none is given).</summary>
        public void Clear(Layer defaultLayer = null) { base.Clear(); Add(defaultLayer ?? new Layer("Default")); }
        /// <summary>Removes every layer; adds a "Default" one when asked.</summary>
        public void Clear(bool addDefaultLayer) { base.Clear(); if (addDefaultLayer) Add(new Layer("Default")); }
        public virtual int Add(string layerName) => Add(new Layer(layerName));
        public virtual int Add(string layerName, Color color) => Add(new Layer(layerName, color));
        public virtual int Add(string layerName, Color color, bool visible) => Add(new Layer(layerName, color) { Visible = visible });
        public virtual int Add(string layerName, Color color, string lineTypeName) => Add(new Layer(layerName, color, lineTypeName));
        public virtual int Add(string layerName, Color color, string materialName, string lineTypeName) => Add(new Layer(layerName, color, lineTypeName) { MaterialName = materialName });
        public void TurnOff(string name) { if (Contains(name)) this[name].Visible = false; }
        public void TurnOn(string name) { if (Contains(name)) this[name].Visible = true; }
    }

    [Serializable]
    public class LineTypeKeyedCollection : KeyedCollectionBase<LinePattern>
    {
        public LineTypeKeyedCollection() : base(l => l.Name) { }
        public int Add(string name, float[] pattern, string description = "") => Add(new LinePattern(name, pattern, description));
        public LineTypeKeyedCollection(IEnumerable<LinePattern> items) : this() { AddRange(items); }
    }

    [Serializable]
    public class TextStyleKeyedCollection : KeyedCollectionBase<TextStyle>
    {
        public TextStyleKeyedCollection() : base(l => l.Name) { }
        public TextStyleKeyedCollection(IEnumerable<TextStyle> items) : this() { AddRange(items); }
    }

    [Serializable]
    public class MaterialKeyedCollection : KeyedCollectionBase<Material>
    {
        public MaterialKeyedCollection() : base(l => l.Name) { }
        public int Add(string name, Image texture) => Add(new Material(name, texture));
    }

    /// <summary>A list of entities (a block's or the model's).</summary>
    [Serializable]
    public class EntityList : List<Entity>
    {
        public EntityList() { }
        public EntityList(IEnumerable<Entity> items) : base(items) { }
        public virtual void Regen() { }
        protected Point3D boxMin, boxMax;
        /// <summary>Box of the list as last computed (the origin for an empty list).</summary>
        public Point3D BoxMin { get { if (boxMin == null) ComputeBox(); return boxMin ?? new Point3D(); } protected set { boxMin = value; } }
        public Point3D BoxMax { get { if (boxMax == null) ComputeBox(); return boxMax ?? new Point3D(); } protected set { boxMax = value; } }
        protected virtual void ComputeBox()
        {
            var pts = new List<Point3D>();
            foreach (var e in this) { if (e.BoxMin != null) { pts.Add(e.BoxMin); pts.Add(e.BoxMax); } }
            if (pts.Count == 0) return;
            Utility.BoundingBox(pts, out var mn, out var mx); boxMin = mn; boxMax = mx;
        }
        public new virtual void Add(Entity e) { base.Add(e); }
        public virtual void Add(Entity e, string layerName) { e.LayerName = layerName; Add(e); }
        public virtual void Add(Entity e, string layerName, Color color) { e.Color = color; e.ColorMethod = colorMethodType.byEntity; Add(e, layerName); }
        public new virtual void AddRange(IEnumerable<Entity> items) { foreach (var e in items) Add(e); }
        public virtual void AddRange(IEnumerable<Entity> items, string layerName) { foreach (var e in items) Add(e, layerName); }
        public Entity[] ToArray() => ((List<Entity>)this).ToArray();
    }

    public class RegenParams
    {
        public double ChordalErr { get; set; }
        public double AngularTol { get; set; }
        public Model Model { get; set; }
        public BlockKeyedCollection Blocks { get; set; }
        public RegenParams() { }
        public RegenParams(double chordalErr, Environment env) { ChordalErr = chordalErr; Model = env as Model; Blocks = env?.Blocks; }
        public RegenParams(double chordalErr, BlockKeyedCollection blocks) { ChordalErr = chordalErr; Blocks = blocks; }
    }
    public class CompileParams { public Environment Environment { get; set; } public Entities.Entity Entity { get; set; } public CompileParams() { } public CompileParams(Environment env) { Environment = env; } public CompileParams(Entities.Entity entity, Environment env) { Entity = entity; Environment = env; } }
    public class TraversalParams { public Transformation Transformation { get; set; } public BlockKeyedCollection Blocks { get; set; } public TraversalParams() { } public TraversalParams(Transformation t, BlockKeyedCollection blocks) { Transformation = t; Blocks = blocks; } }
    public class ShaderParams { public bool Lighting { get; set; } = true; }
    public class DrawParams { public RenderContextBase RenderContext { get; set; } = new RenderContextBase(); public Viewport Viewport { get; set; } public bool Selected { get; set; } public Color SelectionColor { get; set; } = Color.Yellow; public ShaderParams ShaderParams { get; set; } = new ShaderParams(); public DrawParams() { } }
    public class RenderParams : DrawParams { }
    public class DrawEntityParams : DrawParams { }

    public abstract class WorkUnit
    {
        protected virtual void WorkCompleted(Environment environment) { }
        public virtual void DoWork(System.ComponentModel.BackgroundWorker worker) { }
        public bool Cancelled { get; protected set; }
    }

    // ---------------------------------------------------------------- view settings
    public class Camera : ICloneable
    {
        public enum perspectiveFitType { Quick, Accurate, Spherical }
        public enum navigationType { Examine, Walk, Fly }
        public Camera() { }
        public Camera(Point3D target, double distance, Quaternion rotation, projectionType projectionMode, double fieldOfView, double zoomFactor, bool anaglyph = false)
        { Target = target; Distance = distance; Rotation = rotation; ProjectionMode = projectionMode; FieldOfView = fieldOfView; ZoomFactor = zoomFactor; }
        public Point3D Target { get; set; } = new Point3D();
        public double Distance { get; set; } = 100;
        public Quaternion Rotation { get; set; } = new Quaternion();
        public projectionType ProjectionMode { get; set; } = projectionType.Orthographic;
        public double FieldOfView { get; set; } = 50;
        public double ZoomFactor { get; set; } = 1;
        /// <summary>The plane through the target facing the viewer (no projection here).</summary>
        public Plane NearPlane => new Plane((Point3D)Target.Clone(), Rotation != null ? new Rotation(Rotation) * Vector3D.AxisX : Vector3D.AxisX, UpVector);
        public double FocalLength { get; set; } = 50;
        public bool Anaglyph3D { get; set; }
        public Point3D Location => Target + (Rotation != null ? new Rotation(Rotation) * (Vector3D.AxisZ * Distance) : Vector3D.AxisZ * Distance);
        public Vector3D UpVector => Rotation != null ? new Rotation(Rotation) * Vector3D.AxisY : Vector3D.AxisY;
        public bool Anaglyph { get; set; }
        public object Clone() => MemberwiseClone();
    }

    public class Grid
    {
        public Grid() { }
        /// <summary>
        /// This stub keeps only the bounds, step, plane, colours and the two auto flags; the line
        /// counts, the step factor, the optional colour and alwaysBehind are ignored.
        /// </summary>
        public Grid(Point2D min, Point2D max, double step, Plane plane, Color majorLinesColor, Color minorLinesColor, Color borderColor, bool autoSize, bool autoStep, int minNumberOfLines, int maxNumberOfLines, int autoStepFactor, Color? color = null, bool alwaysBehind = false)
        { Min = min; Max = max; Step = step; Plane = plane; MajorLinesColor = majorLinesColor; MinorLinesColor = minorLinesColor; BorderColor = borderColor; AutoSize = autoSize; AutoStep = autoStep; }
        public Grid(Point2D min, Point2D max, double step, Plane plane, Color majorLinesColor, Color minorLinesColor, Color borderColor, bool autoSize, bool autoStep, bool fill, bool lighting, int minNumberOfLines, int maxNumberOfLines, int majorLinesEvery, Color fillColor)
            : this(min, max, step, plane, majorLinesColor, minorLinesColor, borderColor, autoSize, autoStep, minNumberOfLines, maxNumberOfLines, majorLinesEvery) { MajorLinesEvery = majorLinesEvery; Lighting = lighting; }
        public Point2D Min { get; set; }
        public Point2D Max { get; set; }
        public double Step { get; set; } = 10;
        public Plane Plane { get; set; } = Plane.XY;
        public Color MajorLinesColor { get; set; }
        public Color MinorLinesColor { get; set; }
        public Color BorderColor { get; set; }
        public bool AutoSize { get; set; }
        public bool AutoStep { get; set; }
        public bool Visible { get; set; } = true;
        public int MajorLinesEvery { get; set; } = 10;
        public bool Lighting { get; set; }
        public Color ColorAxisX { get; set; }
        public Color ColorAxisY { get; set; }
        public bool FillColor { get; set; }
    }

    public class ViewportElement
    {
        public bool Visible { get; set; } = true;
        public Transformation Transformation { get; set; } = new Identity();
        public virtual void Draw(RenderParams renderParams) { }
        public virtual void Compile(CompileParams p) { }
    }

    public class CoordinateSystemIcon : ViewportElement
    {
        public CoordinateSystemIcon() { for (int i = 0; i < 6; i++) Entities.Add(new devDept.Eyeshot.Entities.Point(0, 0, 0)); }
        public CoordinateSystemIcon(CoordinateSystemIcon another) : this() { Size = another.Size; Position = another.Position; Visible = another.Visible; }
        public CoordinateSystemIcon(Color arrowColorX, Color arrowColorY, Color arrowColorZ, Color labelColor, string labelOrigin, string labelAxisX, string labelAxisY, string labelAxisZ, bool visible, coordinateSystemPositionType position, double size) : this()
        { ArrowColorX = arrowColorX; ArrowColorY = arrowColorY; ArrowColorZ = arrowColorZ; LabelColor = labelColor; LabelAxisX = labelAxisX; LabelAxisY = labelAxisY; LabelAxisZ = labelAxisZ; Visible = visible; Position = position; Size = size; }
        public CoordinateSystemIcon(Font font, Color arrowColor, Color labelColor, string labelAxisX, string labelAxisY, string labelAxisZ, bool visible, coordinateSystemPositionType position, double size, bool lighting = false) : this()
        { Font = font; LabelAxisX = labelAxisX; LabelAxisY = labelAxisY; LabelAxisZ = labelAxisZ; Visible = visible; Position = position; Size = size; }
        public List<Entity> Entities { get; } = new List<Entity>();
        public double Size { get; set; } = 80;
        public coordinateSystemPositionType Position { get; set; } = coordinateSystemPositionType.BottomLeft;
        public Font Font { get; set; }
        public string LabelAxisX { get; set; } = "X";
        public string LabelAxisY { get; set; } = "Y";
        public string LabelAxisZ { get; set; } = "Z";
        public Color ArrowColorX { get; set; } = Color.Red;
        public Color ArrowColorY { get; set; } = Color.Green;
        public Color ArrowColorZ { get; set; } = Color.Blue;
        public Color LabelColor { get; set; }
        public bool Lighting { get; set; }
        protected virtual void GetPosition(Size viewportSize, RectangleF zoomRect, out double x, out double y)
        {
            double s = Size;
            switch (Position)
            {
                case coordinateSystemPositionType.TopLeft: x = s; y = viewportSize.Height - s; break;
                case coordinateSystemPositionType.TopRight: x = viewportSize.Width - s; y = viewportSize.Height - s; break;
                case coordinateSystemPositionType.BottomRight: x = viewportSize.Width - s; y = s; break;
                default: x = s; y = s; break;
            }
        }
    }

    public class ViewCubeIcon : ViewportElement
    {
        public ViewCubeIcon() { }
        /// <summary>
        /// Most arguments are ignored by this stub, such as the face texts, colours, letters and
        /// images; only position, visibility, colour, ring, size and initial rotation are kept.
        /// </summary>
        public ViewCubeIcon(coordinateSystemPositionType position, bool visible, Color color, bool showRing, string frontText, string backText, string leftText, string rightText, string topText, string bottomText, Color frontColor, Color backColor, Color leftColor, Color rightColor, Color topColor, Color bottomColor, char southLetter, char northLetter, char westLetter, char eastLetter, bool highlight, Color textColor, Color outlineColor, int size, bool lighting, bool animated, Image frontImage, Image backImage, Image leftImage, Image rightImage, Image topImage, Image bottomImage, bool initialRotation)
        { Position = position; Visible = visible; Color = color; ShowRing = showRing; Size = size; InitialRotation = initialRotation; }
        /// <summary>
        /// Only position, visibility and size are kept by this stub; every other argument is
        /// ignored.
        /// </summary>
        public ViewCubeIcon(coordinateSystemPositionType position, bool visible, Color color, bool showRing, string frontText, string backText, string leftText, string rightText, string topText, string bottomText, Color frontColor, Color backColor, Color leftColor, Color rightColor, Color topColor, Color bottomColor, char northLetter, char southLetter, char eastLetter, char westLetter, bool animated, Color ringColor, double size, bool highlight = false, bool lighting = false)
        { Position = position; Visible = visible; Size = size; }
        public coordinateSystemPositionType Position { get; set; }
        public double Size { get; set; }
        public Color Color { get; set; }
        public bool ShowRing { get; set; }
        public bool InitialRotation { get; set; }
    }

    public class OriginSymbol : ViewportElement
    {
        public OriginSymbol() { }
        public OriginSymbol(int size, originSymbolStyleType style, Color color, Color colorAxisX, Color colorAxisY, Color colorAxisZ, string labelOrigin, string labelAxisX, string labelAxisY, string labelAxisZ, bool visible) { Size = size; StyleMode = style; Visible = visible; }
        public OriginSymbol(int size, originSymbolStyleType style, Font font, Color color, Color colorAxisX, Color colorAxisY, Color colorAxisZ, string labelAxisX, string labelAxisY, string labelAxisZ, bool visible, Color? backgroundColor = null, bool lighting = false)
        { Size = size; StyleMode = style; Visible = visible; }
        public int Size { get; set; }
        public originSymbolStyleType StyleMode { get; set; }
    }

    public class ToolBarButton
    {
        public enum styleType { PushButton, ToggleButton, Separator }
        public ToolBarButton() { }
        public ToolBarButton(Image image, string name, string toolTipText, styleType style, bool visible) { Image = image; Name = name; ToolTipText = toolTipText; Style = style; Visible = visible; }
        public ToolBarButton(Image image, string name, string toolTipText, styleType style, bool visible, bool pushed) : this(image, name, toolTipText, style, visible) { Pushed = pushed; }
        public ToolBarButton(Image image, string name, string toolTipText, styleType style, bool visible, bool pushed, ToolBarButton[] subItems) : this(image, name, toolTipText, style, visible, pushed) { }
        public Image Image { get; set; }
        public string Name { get; set; }
        public string ToolTipText { get; set; }
        public styleType Style { get; set; }
        public bool Visible { get; set; } = true;
        public bool Pushed { get; set; }
        public bool Enabled { get; set; } = true;
        public event EventHandler Click;
        public void PerformClick() => Click?.Invoke(this, EventArgs.Empty);
    }
    public class HomeToolBarButton : ToolBarButton { public HomeToolBarButton(string toolTipText, styleType style, bool visible, bool pushed) { ToolTipText = toolTipText; Style = style; Visible = visible; Pushed = pushed; } }
    public class MagnifyingGlassToolBarButton : HomeToolBarButton { public MagnifyingGlassToolBarButton(string t, styleType s, bool v, bool p) : base(t, s, v, p) { } }
    public class ZoomWindowToolBarButton : HomeToolBarButton { public ZoomWindowToolBarButton(string t, styleType s, bool v, bool p) : base(t, s, v, p) { } }
    public class ZoomToolBarButton : HomeToolBarButton { public ZoomToolBarButton(string t, styleType s, bool v, bool p) : base(t, s, v, p) { } }
    public class PanToolBarButton : HomeToolBarButton { public PanToolBarButton(string t, styleType s, bool v, bool p) : base(t, s, v, p) { } }
    public class RotateToolBarButton : HomeToolBarButton { public RotateToolBarButton(string t, styleType s, bool v, bool p) : base(t, s, v, p) { } }
    public class ZoomFitToolBarButton : HomeToolBarButton { public ZoomFitToolBarButton(string t, styleType s, bool v, bool p) : base(t, s, v, p) { } }

    public class ToolBar
    {
        public enum positionType { HorizontalTopLeft, HorizontalTopCenter, HorizontalTopRight, HorizontalBottomLeft, HorizontalBottomCenter, HorizontalBottomRight, VerticalTopLeft, VerticalMiddleLeft, VerticalBottomLeft, VerticalTopRight, VerticalMiddleRight, VerticalBottomRight }
        public ToolBar() { }
        public ToolBar(positionType position, bool visible, ToolBarButton[] buttons) { Position = position; Visible = visible; Buttons = new List<ToolBarButton>(buttons ?? new ToolBarButton[0]); }
        public positionType Position { get; set; }
        public bool Visible { get; set; } = true;
        /// <summary>No screen here: a point is never on the toolbar.</summary>
        public bool Contains(System.Drawing.Point p) => false;
        public List<ToolBarButton> Buttons { get; set; } = new List<ToolBarButton>();
    }

    public class NavigationSettings
    {
        public NavigationSettings() { }
        /// <summary>
        /// Both constructors keep only the mode and the mouse button in this stub; the speeds, keys
        /// and bounds are ignored.
        /// </summary>
        public NavigationSettings(Camera.navigationType mode, MouseButton mouseButton, Point3D min, Point3D max, double minTimeStep, double speed, double rotationSpeed) { Mode = mode; MouseButton = mouseButton; }
        public NavigationSettings(Camera.navigationType mode, MouseButton mouseButton, Keys forward, Keys back, Keys left, Keys right, Keys up, Keys down, double minTimeStep, double speed, double rotationSpeed)
        { Mode = mode; MouseButton = mouseButton; }
        public Camera.navigationType Mode { get; set; }
        public MouseButton MouseButton { get; set; }
    }
    public class RotateSettings
    {
        public RotateSettings() { }
        /// <summary>
        /// The step angle, sensitivity, center point and showCenter arguments are ignored in this
        /// stub.
        /// </summary>
        public RotateSettings(MouseButton mouseButton, double stepAngle, bool enabled, double rotationSensitivity, rotationType rotationMode, rotationCenterType rotationCenter, Point3D center, bool showCenter = false)
        { MouseButton = mouseButton; Enabled = enabled; RotationMode = rotationMode; RotationCenter = rotationCenter; }
        public MouseButton MouseButton { get; set; }
        public bool Enabled { get; set; } = true;
        public rotationType RotationMode { get; set; }
        public rotationCenterType RotationCenter { get; set; }
        public bool ShowCenter { get; set; }
    }
    public class ZoomSettings
    {
        public ZoomSettings() { }
        /// <summary>
        /// The dynamic, sensitivity, rectangle colour, fit type and keep-center arguments are
        /// ignored in this stub, and so is the wheel flag of the next overload.
        /// </summary>
        public ZoomSettings(MouseButton mouseButton, int factor, bool reverse, zoomStyleType style, bool dynamic, double sensitivity, Color rectColor, Camera.perspectiveFitType fitType, bool keepZoomCenter)
        { MouseButton = mouseButton; Factor = factor; Reverse = reverse; Style = style; }
        public ZoomSettings(MouseButton mouseButton, int factor, bool reverse, zoomStyleType style, bool enabled, bool keepZoomCenter = false, bool dynamic = false, bool weel = true)
        { MouseButton = mouseButton; Factor = factor; Reverse = reverse; Style = style; Enabled = enabled; }
        public MouseButton MouseButton { get; set; }
        public int Factor { get; set; }
        public bool Reverse { get; set; }
        public zoomStyleType Style { get; set; }
        public bool Enabled { get; set; } = true;
    }
    public class PanSettings
    {
        public PanSettings() { }
        public PanSettings(MouseButton mouseButton, int factor, bool enabled) { MouseButton = mouseButton; Factor = factor; Enabled = enabled; }
        public MouseButton MouseButton { get; set; }
        public int Factor { get; set; }
        public bool Enabled { get; set; } = true;
    }

    /// <summary>A viewport: its camera, settings and toolbars are held; nothing is drawn.</summary>
    public class Viewport
    {
        public class SavedViewsManager
        {
            public SavedViewsManager() { }
            public SavedViewsManager(int maxCount) { MaxCount = maxCount; }
            public int MaxCount { get; set; } = 8;
        }
        public Viewport() { }
        public Viewport(System.Drawing.Point location, Size size, BackgroundSettings background, Camera camera, ToolBar[] toolBars, Legend[] legends, displayType displayMode, bool wireframe, bool showLabels, bool showVertices, bool showVertexIndices, Grid[] grids, OriginSymbol originSymbol, bool sortLabels, RotateSettings rotate, ZoomSettings zoom, PanSettings pan, NavigationSettings navigation, CoordinateSystemIcon coordinateSystemIcon, ViewCubeIcon viewCubeIcon, SavedViewsManager savedViews)
            : this(location, size, background, camera, toolBars, displayMode, showLabels, false, showVertices, showVertexIndices, grids, sortLabels, rotate, zoom, pan, navigation, savedViews, viewType.Top)
        { Legends = legends ?? new Legend[0]; if (originSymbol != null) OriginSymbol = originSymbol; if (coordinateSystemIcon != null) CoordinateSystemIcon = coordinateSystemIcon; if (viewCubeIcon != null) ViewCubeIcon = viewCubeIcon; }
        public Viewport(System.Drawing.Point location, Size size, BackgroundSettings background, Camera camera, ToolBar[] toolBars, displayType displayMode, bool showLabels, bool autoHideLabels, bool showVertices, bool showVertexIndices, Grid[] grids, bool sortLabels, RotateSettings rotate, ZoomSettings zoom, PanSettings pan, NavigationSettings navigation, SavedViewsManager savedViews, viewType initialView)
        {
            Location = location; Size = size; Background = background; Camera = camera ?? new Camera(); ToolBars = new List<ToolBar>(toolBars ?? new ToolBar[0]);
            DisplayMode = displayMode; if (grids != null) Grids = grids; Rotate = rotate ?? new RotateSettings(); Zoom = zoom ?? new ZoomSettings(); Pan = pan ?? new PanSettings();
            Navigation = navigation ?? new NavigationSettings(); SavedViews = savedViews; InitialView = initialView;
        }
        public System.Drawing.Point Location { get; set; }
        public Size Size { get; set; }
        public BackgroundSettings Background { get; set; } = new BackgroundSettings();
        public Camera Camera { get; set; } = new Camera();
        public List<ToolBar> ToolBars { get; set; } = new List<ToolBar>();
        public ToolBar ToolBar { get { return ToolBars.FirstOrDefault(); } set { ToolBars = new List<ToolBar> { value }; } }
        public displayType DisplayMode { get; set; } = displayType.Rendered;
        public Grid[] Grids { get; set; } = new[] { new Grid { Min = new Point2D(-100, -100), Max = new Point2D(100, 100) } };
        public Grid Grid { get { return Grids.FirstOrDefault(); } set { Grids = new[] { value }; } }
        public RotateSettings Rotate { get; set; } = new RotateSettings();
        public ZoomSettings Zoom { get; set; } = new ZoomSettings();
        public PanSettings Pan { get; set; } = new PanSettings();
        public NavigationSettings Navigation { get; set; } = new NavigationSettings();
        public SavedViewsManager SavedViews { get; set; }
        public viewType InitialView { get; set; }
        public CoordinateSystemIcon CoordinateSystemIcon { get; set; } = new CoordinateSystemIcon();
        public ViewCubeIcon ViewCubeIcon { get; set; } = new ViewCubeIcon();
        public OriginSymbol OriginSymbol { get; set; } = new OriginSymbol();
        public List<OriginSymbol> OriginSymbols { get; set; } = new List<OriginSymbol>();
        public Legend[] Legends { get; set; } = new Legend[0];
        public bool ShowLabels { get; set; }
        public Environment Environment { get; internal set; }
        /// <summary>
        /// Empty in this stub: the camera is left as it is, whereas Eyeshot moves the camera to fit
        /// the entities in the viewport.
        /// </summary>
        public virtual void ZoomFit() { }
        public void ZoomFit(IList<Entity> entities, bool selectedOnly, Camera.perspectiveFitType fitType, int margin = 0) { }
        /// <summary>Bitmap size for printing: the viewport's size (no graphics card limit here).</summary>
        public Size GetBitmapSizeToPrintInWorldUnits(GraphicsUnit unit, linearUnitsType units, double scale) => new Size(Math.Max(1, Size.Width), Math.Max(1, Size.Height));
        /// <summary>
        /// In this stub only InitialView is recorded and the camera does not turn, whereas Eyeshot
        /// turns the camera to the asked view.
        /// </summary>
        public void SetView(viewType view) { InitialView = view; }
        public void SetView(viewType view, bool zoomFit, bool animate) { InitialView = view; }
        public void Invalidate() { }
        public void UpdateViewportLayout() { }
        protected virtual void DrawOverlay(Environment.DrawSceneParams myParams) { }
        protected virtual void DrawViewportBackground(DrawParams data) { }
    }

    public class Legend { public bool Visible { get; set; } public string Title { get; set; } }
    public class Sheet { public string Name { get; set; } public EntityList Entities { get; set; } = new EntityList(); }
    public class Drawings : UserControl { public List<Sheet> Sheets { get; } = new List<Sheet>(); }

    public class HiddenLinesViewSettings
    {
        public HiddenLinesViewSettings() { }
        public HiddenLinesViewSettings(Viewport viewport, Environment env, double tolerance, RectangleF viewportRectangle, Pen boundaryPen, Pen visiblePen, Pen hiddenPen, bool flat, bool keepEntityColor = false, bool keepEntityLineWeight = false, bool showHiddenLines = false)
        { Viewport = viewport; Environment = env; Tolerance = tolerance; ViewportRectangle = viewportRectangle; BoundaryPen = boundaryPen; VisiblePen = visiblePen; HiddenPen = hiddenPen; Flat = flat; KeepEntityColor = keepEntityColor; KeepEntityLineWeight = keepEntityLineWeight; }
        public Viewport Viewport { get; set; }
        public Environment Environment { get; set; }
        public double Tolerance { get; set; }
        public RectangleF ViewportRectangle { get; set; }
        public Pen BoundaryPen { get; set; }
        public Pen VisiblePen { get; set; }
        public Pen HiddenPen { get; set; }
        public bool Flat { get; set; }
        public bool KeepEntityColor { get; set; }
        public bool KeepEntityLineWeight { get; set; }
        public bool IgnoreTransparency { get; set; }
        public bool FillTexts { get; set; }
        public bool TreatWhiteAsBlack { get; set; }
        /// <summary>World units per view unit: no projection here, so 1.</summary>
        public double ViewToWorldConversion() => 1.0;
    }

    public class HiddenLinesView : WorkUnit
    {
        public class Segment : Segment2D { public Entities.Entity Entity { get; set; } public List<BlockReference> Parents { get; set; } = new List<BlockReference>(); public Segment(Point2D p0, Point2D p1) : base(p0, p1) { } }
        protected HiddenLinesViewSettings settings;
        public HiddenLinesView(HiddenLinesViewSettings settings) { this.settings = settings; }
        public List<Segment> Result { get; } = new List<Segment>();
        public Segment[] Segments => Result.ToArray();
        public lineWeightPrintingUnitsType LineWeightUnits { get; set; }
        /// <summary>
        /// Every edge list of this stub is empty and Result stays empty, since no hidden-line
        /// computation runs; Eyeshot fills them from the viewport's entities.
        /// </summary>
        public IList<Segment2D> GetEdges() => new List<Segment2D>();
        public IList<Segment2D> GetHiddenEdges() => new List<Segment2D>();
        public IList<Segment2D> GetSilhouettes() => new List<Segment2D>();
        public IList<Segment2D> GetHiddenSilhouettes() => new List<Segment2D>();
        public IList<Segment2D> GetWires() => new List<Segment2D>();
        public IList<Segment2D> GetHiddenWires() => new List<Segment2D>();
    }

    public class HiddenLinesViewOnPaper : HiddenLinesView
    {
        public HiddenLinesViewOnPaper(HiddenLinesViewSettings data) : base(data) { }
        public HiddenLinesViewOnPaper(HiddenLinesViewSettings data, double orthographicScale) : base(data) { OrthographicScale = orthographicScale; }
        public HiddenLinesViewOnPaper(HiddenLinesViewSettings data, double orthographicScale, RectangleF printRect) : this(data, orthographicScale) { PrintRect = printRect; }
        public double OrthographicScale { get; set; }
        public RectangleF PrintRect { get; set; }
        /// <summary>
        /// The Print overloads, PrintPreview and PageSetup are empty in this stub: nothing is
        /// printed and no dialog opens.
        /// </summary>
        public void Print(PrintPageEventArgsProxy e) { }
        public void Print(System.Drawing.Printing.PrintPageEventArgs e) { }
        public void Print(System.Drawing.Printing.PrintPageEventArgs e, Rectangle rect) { }
        public void PrintPreview(Size size) { }
        public void PageSetup() { }
    }
    public class PrintPageEventArgsProxy { }

    /// <summary>The manipulator: its picked entity and mouse handling are kept; nothing drawn.</summary>
    public class ObjectManipulator
    {
        public Entity PickedEntity { get; set; }
        public bool Visible { get; set; }
        public Color ArrowColorX { get; set; } = Color.Red;
        public Color ArrowColorY { get; set; } = Color.Green;
        public Color ArrowColorZ { get; set; } = Color.Blue;
        public Transformation Transformation { get; set; } = new Identity();
        public virtual void Draw(RenderParams renderParams) { }
        protected virtual bool OnMouseDown(MouseEventArgs e, Viewport viewport) => false;
        protected virtual bool OnMouseMove(MouseEventArgs e, Viewport viewport) => false;
        protected virtual bool OnMouseUp(MouseEventArgs e, Viewport viewport) => false;
        /// <summary>
        /// In this stub the manipulator only records the transformation and becomes visible; the
        /// center argument is ignored.
        /// </summary>
        public void Enable(Transformation t, bool center) { Transformation = t; Visible = true; }
        public void Cancel() { Visible = false; }
        /// <summary>
        /// In this stub Apply only hides the manipulator and leaves the picked entities
        /// untransformed, unlike Eyeshot, which applies the manipulator's transformation to them.
        /// </summary>
        public void Apply() { Visible = false; }
    }

    /// <summary>The base of the model control: holds tables and entities, draws nothing.</summary>
    public abstract class Environment : UserControl, System.ComponentModel.ISupportInitialize
    {
        public class DrawSceneParams : DrawParams { public Environment Env { get; set; } public DrawSceneParams() { } public DrawSceneParams(Environment env) { Env = env; } }
        public class SelectedItem
        {
            public SelectedItem(object item) { Item = item; }
            public SelectedItem(Stack<BlockReference> parents, object item) { Item = item; Parents = parents; }
            public object Item { get; }
            public Stack<BlockReference> Parents { get; } = new Stack<BlockReference>();
        }
        public class SelectionChangedEventArgs : EventArgs
        {
            public SelectionChangedEventArgs(SelectedItem[] addedItems, SelectedItem[] removedItems, Environment env)
            { AddedItems = new List<SelectedItem>(addedItems ?? new SelectedItem[0]); RemovedItems = new List<SelectedItem>(removedItems ?? new SelectedItem[0]); Environment = env; }
            public IList<SelectedItem> AddedItems { get; }
            public IList<SelectedItem> RemovedItems { get; }
            public Environment Environment { get; }
        }
        public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
        public event SelectionChangedEventHandler SelectionChanged;
        protected void RaiseSelectionChanged(SelectionChangedEventArgs e) { SelectionChanged?.Invoke(this, e); }

        protected Environment()
        {
            Entities = new EntityListForModel(this);
            Layers.Add(new Layer("Default"));
            LineTypes.Add(new LinePattern("Continuous", new float[0], "Solid line"));
            TextStyles.Add(new TextStyle("Default", "Arial"));
        }

        public EntityListForModel Entities { get; }
        public EntityList TempEntities { get; } = new EntityList();
        public List<List<int>> Groups { get; } = new List<List<int>>();
        public DisplayModeSettingsRendered Rendered { get; } = new DisplayModeSettingsRendered();
        public DisplayModeSettingsShaded Shaded { get; } = new DisplayModeSettingsShaded();
        public DisplayModeSettings HiddenLines { get; } = new DisplayModeSettings();
        public DisplayModeSettings Flat { get; } = new DisplayModeSettings();
        public DisplayModeSettings Wireframe { get; } = new DisplayModeSettings();
        public Material DefaultMaterial { get; } = new Material("Default");
        public TurboSettings Turbo { get; } = new TurboSettings();
        public bool HideSmall { get; set; }
        public bool AccurateTransparency { get; set; }
        public bool WriteDepthForTransparents { get; set; }
        public Color DefaultColor { get; set; } = Color.Gray;
        /// <summary>Takes the licence key; the stand-in holds no licence and stays unlocked-for-nothing.</summary>
        public void Unlock(string key) { }
        /// <summary>
        /// Runs the work unit at once on the calling thread, passing a null worker, so a DoWork
        /// override must accept a null BackgroundWorker; WorkCompleted is never called here.
        /// </summary>
        public void DoWork(WorkUnit work) { work?.DoWork(null); }
        protected virtual void DrawOverlay(DrawSceneParams data) { }
        protected void ProcessSelectionVisibleOnly(Rectangle selectionRectangle, bool firstOnly, bool invert, SelectionChangedEventArgs eventArgs, bool selectableOnly, bool temporary) { }
        public BlockKeyedCollection Blocks { get; set; } = new BlockKeyedCollection();
        public LayerKeyedCollection Layers { get; set; } = new LayerKeyedCollection();
        public LineTypeKeyedCollection LineTypes { get; set; } = new LineTypeKeyedCollection();
        public TextStyleKeyedCollection TextStyles { get; set; } = new TextStyleKeyedCollection();
        public MaterialKeyedCollection Materials { get; set; } = new MaterialKeyedCollection();
        public int ActiveLayerIndex { get; set; }
        public string ActiveLayerName { get; set; } = "Default";
        public actionType ActionMode { get; set; }
        public selectionFilterType SelectionFilterMode { get; set; }
        public linearUnitsType Units { get; set; } = linearUnitsType.Millimeters;
        public Color SelectionColor { get; set; } = Color.Yellow;
        public bool AntiAliasing { get; set; }
        public int AntiAliasingSamples { get; set; }
        public silhouettesDrawingType SilhouettesDrawingMode { get; set; }
        public bool ShowFps { get; set; }
        public bool ShowCurveDirection { get; set; }
        public bool ShowNormals { get; set; }
        public bool AskForAntiAliasing { get; set; }
        public bool AskForHardwareAcceleration { get; set; }
        /// <summary>
        /// Always false in this stub, because no work ever runs in the background here; in Eyeshot
        /// it reports whether the control is busy with work.
        /// </summary>
        public bool IsBusy => false;
        public ButtonSettings ButtonStyle { get; set; } = new ButtonSettings();
        public ObjectManipulator ObjectManipulator { get; set; } = new ObjectManipulator();
        public LightSettings Light1 { get; } = new LightSettings();
        public LightSettings Light2 { get; } = new LightSettings();
        public LightSettings Light3 { get; } = new LightSettings();
        public LightSettings Light4 { get; } = new LightSettings();
        public double LineWeightFactor { get; set; } = 1;
        public lineWeightPrintingUnitsType LineWeightUnits { get; set; }
        public virtual void BeginInit() { }
        public virtual void EndInit() { }
        public virtual void Invalidate(bool b = false) { base.Invalidate(); }
        public new void Invalidate() { base.Invalidate(); }
        public void Refresh2() { }
        /// <summary>
        /// Empty in this stub, like Refresh2, PaintBackBuffer and SwapBuffers, because nothing is
        /// drawn.
        /// </summary>
        public void CompileUserInterfaceElements() { }
        /// <summary>
        /// The work unit is ignored in this stub, so neither its DoWork nor its WorkCompleted runs;
        /// Eyeshot's StartWork runs the unit in the background and then completes it on the
        /// control. Call DoWork instead where the result is needed.
        /// </summary>
        public void StartWork(WorkUnit work) { }
        public void UpdateBoundingBox() { Entities.UpdateBoundingBox(); }
        public virtual void ClearSelection() { foreach (var e in Entities) e.Selected = false; }
        public void SelectAll() { foreach (var e in Entities) e.Selected = true; }
        public void Clear() { Entities.Clear(); Blocks.Clear(); }
        /// <summary>
        /// Empty in this stub: nothing is read and the model stays as it was, unlike Eyeshot, which
        /// loads the model from its own file format.
        /// </summary>
        public virtual void OpenFile(string fileName, Drawings drawings = null, devDept.Serialization.FileSerializer fileSerializer = null) { }
        /// <summary>
        /// Empty in this stub: the stream is not read.
        /// </summary>
        public virtual void OpenFile(Stream stream, Drawings drawings = null, devDept.Serialization.FileSerializer fileSerializer = null) { }
        /// <summary>
        /// Empty in this stub: no file is written, unlike Eyeshot, which saves the model in its own
        /// format.
        /// </summary>
        public virtual void SaveFile(string fileName, Drawings drawings = null, devDept.Serialization.FileSerializer fileSerializer = null) { }
    }

    public class DisplayModeSettings { public silhouettesDrawingType SilhouettesDrawingMode { get; set; } public bool ShowEdges { get; set; } = true; public bool ShowInternalWires { get; set; } }
    public class DisplayModeSettingsShaded : DisplayModeSettings { public shadowType ShadowMode { get; set; } }
    public class DisplayModeSettingsRendered : DisplayModeSettingsShaded { public bool PlanarReflections { get; set; } public realisticShadowQualityType RealisticShadowQuality { get; set; } public Image EnvironmentMappingImage { get; set; } }
    public class TurboSettings { public int MaxComplexity { get; set; } }
    public class LightSettings { public bool Active { get; set; } = true; public Color Color { get; set; } public bool Stationary { get; set; } public Vector3D Direction { get; set; } = new Vector3D(0, 0, -1); }

    /// <summary>The model's entity list: regenerates boxes against the model's blocks.</summary>
    public class EntityListForModel : EntityList
    {
        private readonly Environment env;
        public EntityListForModel(Environment env) { this.env = env; }
        public override void Regen() { UpdateBoundingBox(); }
        /// <summary>
        /// Fixed at 0.1 in this stub, while Eyeshot derives the deviation from the size of the
        /// model.
        /// </summary>
        public double GetVisualRefinementDeviation() => 0.1;
        public void RegenAllCurved(double deviation, double angularTol = 0) { UpdateBoundingBox(); }
        public void Regen(RegenParams data) { UpdateBoundingBox(); }
        protected override void ComputeBox() { UpdateBoundingBox(); }
        public void UpdateBoundingBox()
        {
            var pts = new List<Point3D>();
            foreach (var e in this)
            {
                if (e is BlockReference br) br.ComputeBoundingBox(env.Blocks); else e.Regen(0.0);
                if (e.BoxMin != null) { pts.Add(e.BoxMin); pts.Add(e.BoxMax); }
            }
            if (pts.Count == 0) { BoxMin = BoxMax = null; return; }
            Utility.BoundingBox(pts, out var mn, out var mx); BoxMin = mn; BoxMax = mx;
        }
        public int SelectedCount => this.Count(e => e.Selected);
        public void ClearSelection() { foreach (var e in this) e.Selected = false; }
        public Entity[] SelectedEntities => this.Where(e => e.Selected).ToArray();
        public void DeleteSelected() { RemoveAll(e => e.Selected); }
        public void Replace(Entity old, Entity replacement) { int i = IndexOf(old); if (i >= 0) this[i] = replacement; }
        /// <summary>
        /// Always -1 in this stub, and SetCurrent ignores its argument, so the model never enters a
        /// block reference.
        /// </summary>
        public int CurrentBlockReference => -1;
        public void SetCurrent(BlockReference br) { }
        /// <summary>
        /// Empty in this stub: the selection is not inverted.
        /// </summary>
        public void Invert() { }
    }

    /// <summary>The model control: a plain UserControl; viewports hold their values, nothing is drawn.</summary>
    public class Model : Environment
    {
        public Model()
        {
            Viewports = new List<Viewport> { new Viewport() };
            foreach (var v in Viewports) v.Environment = this;
        }
        public List<Viewport> Viewports { get; set; }
        // The designer's Viewports.Add gives the model the viewport it works with; a model made in code keeps the default one.
        public Viewport ActiveViewport => Viewports.LastOrDefault();
        public Camera Camera { get { return ActiveViewport?.Camera; } set { if (ActiveViewport != null) ActiveViewport.Camera = value; } }
        public displayType DisplayMode { get { return ActiveViewport?.DisplayMode ?? displayType.Rendered; } set { if (ActiveViewport != null) ActiveViewport.DisplayMode = value; } }
        public Grid Grid { get { return ActiveViewport?.Grid; } set { if (ActiveViewport != null) ActiveViewport.Grid = value; } }
        public CoordinateSystemIcon CoordinateSystemIcon { get { return ActiveViewport?.CoordinateSystemIcon; } set { if (ActiveViewport != null) ActiveViewport.CoordinateSystemIcon = value; } }
        public ViewCubeIcon ViewCubeIcon { get { return ActiveViewport?.ViewCubeIcon; } set { if (ActiveViewport != null) ActiveViewport.ViewCubeIcon = value; } }
        public OriginSymbol OriginSymbol { get { return ActiveViewport?.OriginSymbol; } set { if (ActiveViewport != null) ActiveViewport.OriginSymbol = value; } }
        public ToolBar ToolBar { get { return ActiveViewport?.ToolBar; } set { if (ActiveViewport != null) ActiveViewport.ToolBar = value; } }
        public RotateSettings Rotate => ActiveViewport?.Rotate;
        public ZoomSettings Zoom => ActiveViewport?.Zoom;
        public PanSettings Pan => ActiveViewport?.Pan;
        public BackgroundSettings Background => ActiveViewport?.Background;
        public int ActiveViewportIndex { get; set; }
        public virtual void InitControl() { }
        public void ZoomFit() { }
        public void ZoomFit(IList<Entity> entities, bool selectedOnly) { }
        public void ZoomFit(IList<Entity> entities, bool selectedOnly, int margin) { }
        /// <summary>
        /// Empty in this stub, like the other ZoomFit overloads: the camera does not move.
        /// </summary>
        public void ZoomFitSelectedLeaves(int margin = 0) { }
        /// <summary>
        /// This overload and the next only record the view as the active viewport's InitialView;
        /// the zoomFit and animate arguments are ignored, and the camera keeps its rotation.
        /// </summary>
        public void SetView(viewType view) { ActiveViewport?.SetView(view); }
        public void SetView(viewType view, bool zoomFit, bool animate) { ActiveViewport?.SetView(view); }
        /// <summary>Looks along the plane's normal: the camera turns; nothing drawn.</summary>
        public void SetView(double[] planeEquation, Vector3D upVector, bool animate, int margin) { if (ActiveViewport != null) ActiveViewport.InitialView = viewType.Other; }
        /// <summary>No screen here: world coordinates map 1:1 onto the control (y up from the bottom).</summary>
        public Point3D WorldToScreen(Point3D p) => new Point3D(p.X, p.Y, 0);
        public Point3D WorldToScreen(double x, double y, double z) => new Point3D(x, y, 0);
        public bool ScreenToPlane(System.Drawing.Point p, Plane plane, out Point3D world) { world = plane.PointAt(p.X, Height - p.Y); return true; }
        /// <summary>
        /// This 1:1 mapping, with y flipped against the control's Height, replaces Eyeshot's
        /// projection through the camera. For a control 400 pixels high, the point (10, 30) gives
        /// the world point (10, 370, 0). ScreenToPlane uses the same flip and always returns true.
        /// </summary>
        public Point3D ScreenToWorld(System.Drawing.Point p) => new Point3D(p.X, Height - p.Y, 0);
        public System.Drawing.Point PointToScreen2(System.Drawing.Point p) => p;
        /// <summary>
        /// Always -1 in this stub, and every cursor, crossing and back-buffer query of the lines
        /// below returns an empty array, so no entity is ever picked; Eyeshot returns the indices
        /// of the entities found.
        /// </summary>
        public int GetEntityUnderMouseCursor(System.Drawing.Point p) => -1;
        public int GetEntityUnderMouseCursor(System.Drawing.Point p, bool firstOnly) => -1;
        public int[] GetAllEntitiesUnderMouseCursor(System.Drawing.Point p) => new int[0];
        public int[] GetAllEntitiesUnderMouseCursor(System.Drawing.Point p, bool selectableOnly) => new int[0];
        public int[] GetVisibleEntitiesFromBackBuffer(Viewport viewport, Rectangle rect) => new int[0];
        public int[] GetCrossingEntities(Rectangle rect, bool selectableOnly = true) => new int[0];
        public int[] GetCrossingEntities(Rectangle rect, bool selectableOnly, bool firstOnly) => new int[0];
        public int[] GetVisibleEntitiesFromBackBuffer(Rectangle rect) => new int[0];
        /// <summary>
        /// Gives a blank bitmap of the control's size times the scale, at least 1 by 1 pixel, where
        /// Eyeshot renders the scene into it. A 300 by 200 control at scale 0.5 gives a blank 150
        /// by 100 bitmap. Every other overload returns a blank bitmap of the given size.
        /// </summary>
        public Bitmap RenderToBitmap(double scale) => new Bitmap(Math.Max(1, (int)(Width * scale)), Math.Max(1, (int)(Height * scale)));
        public Bitmap RenderToBitmap(Size size) => new Bitmap(Math.Max(1, size.Width), Math.Max(1, size.Height));
        public Bitmap RenderToBitmap(Size size, bool transparent) => RenderToBitmap(size);
        public Bitmap RenderToBitmap(RectangleF rect, Size size, double lineWeightFactor) => RenderToBitmap(size);
        public Bitmap RenderToBitmap(RectangleF rect, Size size, double lineWeightFactor, bool transparent, bool b) => RenderToBitmap(size);
        public orientationType OrientationMode { get; set; } = orientationType.UpAxisY;
        public void PaintBackBuffer() { }
        public void SwapBuffers() { }
        public Bitmap RenderToBitmap(Rectangle rect, Size size, double lineWeightFactor) => RenderToBitmap(size);
        /// <summary>
        /// Empty in this stub: the clipboard is left unchanged.
        /// </summary>
        public void CopyToClipboardRaster() { }
        public void SaveView(out Camera camera) { camera = (Camera)Camera?.Clone(); }
        public void RestoreView(Camera camera) { Camera = camera; }
        /// <summary>
        /// Empty in this stub, like PrintPreview and PageSetup: nothing is printed and no dialog
        /// opens.
        /// </summary>
        public void Print() { }
        public void PrintPreview(Size size) { }
        public void PageSetup() { }
        /// <summary>
        /// Saves the blank bitmap from RenderToBitmap, so the written image has the right size but
        /// shows no model.
        /// </summary>
        public void WriteToFileRaster(double scale, string fileName, System.Drawing.Imaging.ImageFormat format) { RenderToBitmap(scale).Save(fileName, format); }
        public virtual void OnDrawViewportOverlay() { }
    }
}

namespace devDept.Eyeshot.Labels
{
    /// <summary>Labels: text held, nothing drawn.</summary>
    public class Label { public bool Visible { get; set; } = true; public string Text { get; set; } }
    public class LeaderAndText : Label { public LeaderAndText(devDept.Geometry.Point3D anchorPoint, string text, System.Drawing.Font font, System.Drawing.Color color, System.Drawing.PointF offset) { AnchorPoint = anchorPoint; Text = text; } public devDept.Geometry.Point3D AnchorPoint { get; set; } }
}

namespace devDept.Eyeshot.Translators
{
    // Imported DWG kinds stored under their base type names by the drawing writer.
    public class BlockReferenceEx : devDept.Eyeshot.Entities.BlockReference { public BlockReferenceEx(devDept.Geometry.Point3D p, string name, double rotation) : base(p, name, rotation) { } }
    public class LinearPathEx : devDept.Eyeshot.Entities.LinearPath { public LinearPathEx(params devDept.Geometry.Point3D[] v) : base(v) { } }
    public class BlockEx : devDept.Eyeshot.Block { public BlockEx(string name) : base(name) { } }
    public class Ole2Frame : devDept.Eyeshot.Entities.Picture { public Ole2Frame(devDept.Geometry.Plane plane, double width, double height, System.Drawing.Image image) : base(plane, width, height, image) { } }
}

namespace devDept.Serialization
{
    /// <summary>Eyeshot's own file format serializer: not needed by the code's own format.</summary>
    public class FileSerializer { }
}

namespace devDept.CustomHatches
{
    public class HatchPattern { public string Name { get; set; } }
}
