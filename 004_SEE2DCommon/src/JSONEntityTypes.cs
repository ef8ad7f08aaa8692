/*
 * Defines the drawable entities held in symbols and blocks. A symbol owns child entities and
 * attributes, a comment box is built on the symbol, a block reference places a named block with
 * scale, rotation and pen, and a dimension spans two points. Each class exposes a get-only type
 * that reports its fixed entity kind, and because it is read-only, XmlSerializer does not write
 * it. Geometric and reference setters call setUpdateFlag, and the constructors that take
 * coordinates mark the new object as Add, while XmlSerializer relies on the parameterless
 * constructors. The XmlArrayItem lists on entities map each element name to a concrete class, so a
 * mixed entity list can be written and read back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.ComponentModel;
using Runtime = System.Runtime;
using Ser = System.Xml.Serialization;
using System.Web.Script.Serialization;

namespace SEE2DCommon
{
    /// <summary>
    /// Class for a Symbol
    /// </summary>
    public class JsonSymbol : JsonEntity
    {
        /// <summary>
        /// Center point; setting either coordinate through x or y marks the symbol for update.
        /// </summary>
        protected double _x;
        protected double _y;
        /// <summary>
        /// Child entities of the symbol; Add numbers each one from the shared counter.
        /// </summary>
        protected List<JsonEntity> _entities = new List<JsonEntity>();
        /// <summary>
        /// Name of the referenced component, empty when the symbol is tied to none.
        /// </summary>
        protected String _cmpname = String.Empty;
        protected List<JsonAttribute> _attributes = new List<JsonAttribute>();

        /// <summary>
        /// Type of Entity
        /// </summary>
        private EntityType _type = EntityType.Symbol;
        /// <summary>
        /// Get-only, so XmlSerializer skips it; the kind is fixed by the private field above.
        /// </summary>
        [Description("Type of Entity")]
        public override EntityType type { get { return _type; } }

        /// <summary>
        /// Symbol Name
        /// </summary>
        [DisplayName("Name")]
        [Description("Name of symbol")]
        [Ser.XmlAttribute("Name")]
        public String name { get; set; }

        /// <summary>
        /// List of JsonEntity objects
        /// </summary>
        [Browsable(false)]
        [Description("List of JsonEntity objects")]
        [Ser.XmlArray("Entities"), Ser.XmlArrayItem("Text", typeof(JsonText)), Ser.XmlArrayItem("Port", typeof(JsonPort)), Ser.XmlArrayItem("Line", typeof(JsonLine)),
        Ser.XmlArrayItem("BlockReference", typeof(JsonBlockReference)), Ser.XmlArrayItem("Symbol", typeof(JsonSymbol)),
        Ser.XmlArrayItem("Comment", typeof(JsonComment)), Ser.XmlArrayItem("PageReference", typeof(JsonPageReference)),
        Ser.XmlArrayItem("Circle", typeof(JsonCircle)), Ser.XmlArrayItem("Ellipse", typeof(JsonEllipse)), Ser.XmlArrayItem("Image", typeof(JsonImage)),
        Ser.XmlArrayItem("Polyline", typeof(JsonPolyline)), Ser.XmlArrayItem("Polygon", typeof(JsonPolygon)),
        Ser.XmlArrayItem("Path", typeof(JsonPath)), Ser.XmlArrayItem("Bezier", typeof(JsonBezier)),
        Ser.XmlArrayItem("Spline", typeof(JsonSpline))]
        [Ser.XmlArrayItem("TextAttribute", typeof(JsonTextAttribute)), Ser.XmlArrayItem("TextFormular", typeof(JsonTextFormular)), Ser.XmlArrayItem("TextTextScript", typeof(JsonTextScript))]
        [Ser.XmlArrayItem("Rectangle", typeof(JsonRectangle)), Ser.XmlArrayItem("Dimension", typeof(JsonDimension))]
        [Ser.XmlArrayItem("Arrow", typeof(JsonArrow))]
        public List<JsonEntity> entities { get { return _entities; } set { _entities = value; } }

        /// <summary>
        /// X position of center point
        /// </summary>
        [Category("Center Point")]
        [DisplayName("X")]
        [ReadOnly(true)]
        [Description("Center Point X position")]
        [Ser.XmlAttribute("X")]
        public double x
        {
            get
            {
                return _x;
            }
            set
            {
                _x = value;
                // Moving a new symbol keeps its Add flag; any other symbol is flagged Update.
                setUpdateFlag();
            }
        }

        /// <summary>
        /// Y position of center point
        /// </summary>
        [Category("Center Point")]
        [DisplayName("Y")]
        [ReadOnly(true)]
        [Description("Center Point Y position")]
        [Ser.XmlAttribute("Y")]
        public double y
        {
            get
            {
                return _y;
            }
            set
            {
                _y = value;
                setUpdateFlag();
            }
        }

        /// <summary>
        /// Name of referenced Component
        /// </summary>
        [DisplayName("Component Name")]
        [Description("Name of reference Component")]
        [Ser.XmlAttribute("Component")]
        [DefaultValue("")]
        public String cmpname
        {
            get
            {
                return _cmpname;
            }
            set
            {
                _cmpname = value;
                setUpdateFlag();
            }
        }

        /// <summary>
        /// List of JsonAttribute objects
        /// </summary>
        [DisplayName("Attributes")]
        [Browsable(false)]
        [Description("List of JsonAttribute objects")]
        [Ser.XmlArray("Attributes"), Ser.XmlArrayItem("Attribute", typeof(JsonAttribute))]
        public List<JsonAttribute> attributes { get { return _attributes; } set { _attributes = value; setUpdateFlag(); } }

        /// <summary>
        /// Sets nothing itself, so layer, position and command flag stay at their defaults until
        /// deserialization fills them.
        /// </summary>
        public JsonSymbol()
        {

        }

        /// <summary>
        /// Passes the default layer to JsonEntity and marks the symbol as Add; fields are written
        /// directly, so no setter runs. Example: new JsonSymbol(10, 20) gives a nameless symbol at
        /// (10, 20) with no component.
        /// </summary>
        public JsonSymbol(double x, double y, String name = "", String componentName = "")
            : base(Defaults.Layer)
        {
            cmd = Command.Add;
            this.name = name;
            this._cmpname = componentName;
            _x = x;
            _y = y;
        }

        // Methods

        public void Add(JsonEntity entity)
        {
            // Pre-increments the shared static counter and uses the new value as id, so ids keep
            // rising across every symbol and block that adds through it. With the counter at 5,
            // the entity gets id 6 and the counter stays at 6; any id the entity already had is
            // overwritten.
            entity.id = ++SEE2DData.counter;
            _entities.Add(entity);
        }

        /// <summary>
        /// Unlike the component version, "name" gets no special treatment here and is stored as an
        /// ordinary attribute. Lookup is exact and case-sensitive: the first match is updated,
        /// otherwise an attribute is appended, and the command flag is not changed.
        /// </summary>
        public void SetAttribute(String name, String value)
        {
            var at = _attributes.FirstOrDefault(a => a.name == name);
            if (at != null)
            {
                at.value = value;
            }
            else
            {
                _attributes.Add(new JsonAttribute(name, value));
            }
        }

    }

    /// <summary>
    /// Class for a Comment
    /// </summary>
    public class JsonComment : JsonSymbol
    {
        /// <summary>
        /// Box width and height start at zero; text height starts from Defaults.CommentHeight.
        /// </summary>
        protected Double _h;
        protected Double _w;
        protected Double _textHeight = Defaults.CommentHeight;
        protected ArrowPosition _arrowPosition;

        /// <summary>
        /// Type of Entity
        /// </summary>
        private EntityType _type = EntityType.Comment;
        /// <summary>
        /// Replaces the Symbol kind that JsonSymbol reports with Comment.
        /// </summary>
        [Description("Type of Entity")]
        public override EntityType type { get { return _type; } }

        /// <summary>
        /// Height of box
        /// </summary>
        [Category("Dimensions")]
        [DisplayName("Height")]
        [Description("Height of box")]
        [Ser.XmlAttribute("Height")]
        public Double h { get { return _h; } set { _h = value; setUpdateFlag(); } }

        /// <summary>
        /// Width of box
        /// </summary>
        [Category("Dimensions")]
        [DisplayName("Width")]
        [Description("Width of box")]
        [Ser.XmlAttribute("Width")]
        public Double w { get { return _w; } set { _w = value; setUpdateFlag(); } }


        /// <summary>
        /// Height of Text box
        /// </summary>
        [Category("Dimensions")]
        [DisplayName("Text Height")]
        [Description("Height of text")]
        [Ser.XmlAttribute("TextHeight")]
        public Double textHeight { get { return _textHeight; } set { _textHeight = value; setUpdateFlag(); } }

        /// <summary>
        /// Position of Arrow
        /// </summary>
        [DisplayName("Arrow Position")]
        [Description("Arrow Position")]
        [Ser.XmlAttribute("ArrowPosition")]
        public ArrowPosition arrowPosition { get { return _arrowPosition; } set { _arrowPosition = value; setUpdateFlag(); } }

        public JsonComment()
        {

        }

        /// <summary>
        /// The comment text is passed on as the symbol name, so it is stored in name and serialized
        /// as the Name attribute. The base constructor sets the default layer, the Add flag and the
        /// position, and leaves the component name empty; width and height stay zero until set.
        /// </summary>
        public JsonComment(Double x, Double y, Double textHeight, String text)
            : base(x, y, text, "")
        {
            this._textHeight = textHeight;
        }
    }

    /// <summary>
    /// Places a named block at a point with its own scale, rotation in degrees, pen and component
    /// link.
    /// </summary>
    public class JsonBlockReference : JsonEntity
    {
        protected Double _x;
        protected Double _y;
        protected String _blockname = String.Empty;
        /// <summary>
        /// Scale starts at 1 and rotation at 0, matching their DefaultValue attributes, so
        /// XmlSerializer omits these attributes while they are unchanged.
        /// </summary>
        protected Double _scaleX = 1;
        protected Double _scaleY = 1;
        protected Double _rotation = 0;
        protected Double _penWidth = Defaults.penWidth;
        /// <summary>
        /// Pen color is kept as an HTML color string; ColorTranslator.ToHtml yields a name such as
        /// "Black" for known colors and a #RRGGBB string otherwise.
        /// </summary>
        protected String _penColor = ColorTranslator.ToHtml(Defaults.penColor);
        /// <summary>
        /// Stays at the enum default after the parameterless constructor; the full constructor sets
        /// it from Defaults.penStyle.
        /// </summary>
        protected PenStyle _penStyle;
        protected String _cmpname = String.Empty;
        protected List<JsonAttribute> _attributes = new List<JsonAttribute>();

        /// <summary>
        /// Type of Entity
        /// </summary>
        private EntityType _type = EntityType.BlockReference;
        [Description("Type of Entity")]
        public override EntityType type { get { return _type; } }

        /// <summary>
        /// X position of center point
        /// </summary>
        [Category("Center Point")]
        [DisplayName("X")]
        [Description("Center Point X position")]
        [Ser.XmlAttribute("X")]
        public Double x { get { return _x; } set { _x = value; setUpdateFlag(); } }

        /// <summary>
        /// Y position of center point
        /// </summary>
        [Category("Center Point")]
        [DisplayName("Y")]
        [Description("Center Point Y position")]
        [Ser.XmlAttribute("Y")]
        public Double y { get { return _y; } set { _y = value; setUpdateFlag(); } }

        /// <summary>
        /// Block Name
        /// </summary>
        [DisplayName("Block Name")]
        [Description("Name of reference Block")]
        [Ser.XmlAttribute("Block")]
        public String blockname { get { return _blockname; } set { _blockname = value; setUpdateFlag(); } }

        /// <summary>
        /// Scale
        /// </summary>
        [Category("Scale")]
        [DisplayName("X")]
        [Description("Scale on X axis")]
        [Ser.XmlAttribute("ScaleX")]
        [DefaultValue(1)]
        public Double scaleX { get { return _scaleX; } set { _scaleX = value; setUpdateFlag(); } }

        [Category("Scale")]
        [DisplayName("Y")]
        [Description("Scale on Y axis")]
        [Ser.XmlAttribute("ScaleY")]
        [DefaultValue(1)]
        public Double scaleY { get { return _scaleY; } set { _scaleY = value; setUpdateFlag(); } }

        [DisplayName("Rotation")]
        [Description("Rotation angle(in degrees)")]
        [Ser.XmlAttribute("Rotation")]
        [DefaultValue(0)]
        public Double rotation { get { return _rotation; } set { _rotation = value; setUpdateFlag(); } }

        /// <summary>
        /// Pen
        /// </summary>
        [Category("Pen")]
        [DisplayName("Width")]
        [Description("Width of pen")]
        [Ser.XmlAttribute("PenWidth")]
        [DefaultValue(0.35)]
        public Double penWidth { get { return _penWidth; } set { _penWidth = value; setUpdateFlag(); } }

        /// <summary>
        /// Editor-facing view of the color: reading parses penColor with ColorTranslator.FromHtml
        /// on each call, and writing converts back to an HTML string and flags an update. JSON and
        /// XML carry penColor instead.
        /// </summary>
        [ScriptIgnoreAttribute]
        [Ser.XmlIgnore]
        [Category("Pen")]
        [DisplayName("Color")]
        [Description("Color of pen")]
        public Color PColor { get { return ColorTranslator.FromHtml(penColor); } set { penColor = ColorTranslator.ToHtml(value); setUpdateFlag(); } }

        /// <summary>
        /// Raw string behind PColor, serialized as PenColor; its setter does not call
        /// setUpdateFlag, so writing it directly leaves the command flag as it was.
        /// </summary>
        [Browsable(false)]
        [Ser.XmlAttribute("PenColor")]
        [DefaultValue("Black")]
        public String penColor { get { return _penColor; } set { _penColor = value; } }


        [Category("Pen")]
        [DisplayName("Style")]
        [Description("Style of pen")]
        [Ser.XmlAttribute("PenStyle")]
        [DefaultValue(PenStyle.Solid)]
        public PenStyle penStyle { get { return _penStyle; } set { _penStyle = value; setUpdateFlag(); } }

        /// <summary>
        /// Name of referenced Component
        /// </summary>
        [DisplayName("Component name")]
        [Description("Name of reference Component")]
        [Ser.XmlAttribute("Component")]
        [DefaultValue("")]
        public String cmpname
        {
            get
            {
                return _cmpname;
            }
            set
            {
                _cmpname = value;
                setUpdateFlag();
            }
        }

        /// <summary>
        /// List of JsonAttribute objects
        /// </summary>
        [DisplayName("Attributes")]
        [Browsable(false)]
        [Description("List of JsonAttribute objects")]
        [Ser.XmlArray("Attributes"), Ser.XmlArrayItem("Attribute", typeof(JsonAttribute))]
        public List<JsonAttribute> attributes { get { return _attributes; } set { _attributes = value; setUpdateFlag(); } }

        public JsonBlockReference()
        {

        }

        /// <summary>
        /// Marks the reference as Add and writes all fields directly, reapplying pen width and
        /// color from Defaults and taking pen style from Defaults.penStyle. Example: new
        /// JsonBlockReference(0, 0, "B1", 90) places block B1 at the origin, rotated 90, scale 1 by
        /// 1, with no component.
        /// </summary>
        public JsonBlockReference(Double x, Double y, string blockname, Double rotation = 0, Double scaleX = 1, Double scaleY = 1, String componentName = "")
            : base(Defaults.Layer)
        {
            cmd = Command.Add;
            _x = x;
            _y = y;
            _blockname = blockname;
            _rotation = rotation;
            _scaleX = scaleX;
            _scaleY = scaleY;
            _penWidth = Defaults.penWidth;
            _penColor = ColorTranslator.ToHtml(Defaults.penColor);
            _penStyle = Defaults.penStyle;
            this._cmpname = componentName;
        }

        // Methods

        public void SetAttribute(String name, String value)
        {
            // Exact, case-sensitive upsert: the first attribute with this name gets the new value,
            // otherwise one is appended; the command flag is not changed.
            var at = _attributes.FirstOrDefault(a => a.name == name);
            if (at != null)
            {
                at.value = value;
            }
            else
            {
                _attributes.Add(new JsonAttribute(name, value));
            }
        }
    }
    // Dimension class
    public class JsonDimension : JsonPen
    {
        /// <summary>
        /// Start (x1, y1) and end (x2, y2) of the measured segment.
        /// </summary>
        protected Double _x1;
        protected Double _y1;
        protected Double _x2;
        protected Double _y2;
        /// <summary>
        /// Starts at 1, the value its DefaultValue attribute names, so XML omits Factor until it
        /// changes.
        /// </summary>
        protected Double _factor = 1;

        /// <summary>
        /// Type of Entity
        /// </summary>
        private EntityType _type = EntityType.Dimension;
        [Description("Type of Entity")]
        public override EntityType type { get { return _type; } }

        /// <summary>
        /// Start Point
        /// </summary>
        [Category("Start Point")]
        [DisplayName("X")]
        [Description("Start Point X position")]
        [Ser.XmlAttribute("X1")]
        public Double x1 { get { return _x1; } set { _x1 = value; setUpdateFlag(); } }

        [Category("Start Point")]
        [DisplayName("Y")]
        [Description("Start Point Y position")]
        [Ser.XmlAttribute("Y1")]
        public Double y1 { get { return _y1; } set { _y1 = value; setUpdateFlag(); } }

        /// <summary>
        /// End Point
        /// </summary>
        [Category("End Point")]
        [DisplayName("X")]
        [Description("End Point X position")]
        [Ser.XmlAttribute("X2")]
        public Double x2 { get { return _x2; } set { _x2 = value; setUpdateFlag(); } }

        [Category("End Point")]
        [DisplayName("Y")]
        [Description("End Point Y position")]
        [Ser.XmlAttribute("Y2")]
        public Double y2 { get { return _y2; } set { _y2 = value; setUpdateFlag(); } }

        /// <summary>
        /// Length Factor
        /// </summary>
        [Category("Length Factor")]
        [DisplayName("Factor")]
        [Description("Length Factor")]
        [Ser.XmlAttribute("Factor")]
        [DefaultValue(1)]
        public Double factor { get { return _factor; } set { _factor = value; setUpdateFlag(); } }

        public JsonDimension()
        {

        }

        /// <summary>
        /// Pen width, color, style and layer all come from Defaults through the JsonPen
        /// constructor, and the dimension is marked Add. Example: new JsonDimension(0, 0, 30, 40)
        /// spans (0, 0) to (30, 40) with factor 1.
        /// </summary>
        public JsonDimension(Double x1, Double y1, Double x2, Double y2, Double factor = 1)
            : base(Defaults.penWidth, Defaults.penColor, Defaults.penStyle, Defaults.Layer)
        {
            cmd = Command.Add;
            _x1 = x1;
            _y1 = y1;
            _x2 = x2;
            _y2 = y2;
            _factor = factor;
        }
    }
}
