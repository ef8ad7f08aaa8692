/*
 * Defines the abstract drawing-entity base and two stacked bases: JsonPen adds pen settings and
 * JsonBrush adds fill settings on top of JsonPen. All three are shaped for XmlSerializer and
 * JavaScriptSerializer, and the XmlInclude list lets a serializer typed to JsonEntity accept the
 * listed derived classes. Most property setters call setUpdateFlag, which moves the shared cmd
 * state to Update unless it is already Add; constructors write backing fields directly so building
 * an object does not flag it. Colors are stored as HTML strings, and the Color wrappers convert on
 * each access and are excluded from both serializers. A brush texture is stored as a base64
 * data-URI string and decoded to a new Image whenever BTexture is read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace SEE2DCommon
{
	//Multiple XmlIncludeAttributes can be applied to a single class to indicate the derived classes that should be accounted for when serializing a class.		 
	/// <summary>
	/// JsonEntity base object
	/// </summary>
	[XmlInclude(typeof(JsonText))]
	[XmlInclude(typeof(JsonPort))]
	[XmlInclude(typeof(JsonLine))]
	[XmlInclude(typeof(JsonBlockReference))]
	[XmlInclude(typeof(JsonSymbol))]
	[XmlInclude(typeof(JsonPageReference))]
	[XmlInclude(typeof(JsonCircle))]
	[XmlInclude(typeof(JsonEllipse))]
	[XmlInclude(typeof(JsonImage))]
	[XmlInclude(typeof(JsonPolyline))]
	[XmlInclude(typeof(JsonPolygon))]
	[XmlInclude(typeof(JsonPath))]
	[XmlInclude(typeof(JsonPath))]
	[XmlInclude(typeof(JsonBezier))]
	[XmlInclude(typeof(JsonSpline))]
	[XmlInclude(typeof(JsonTextAttribute))]
	[XmlInclude(typeof(JsonTextFormular))]
	[XmlInclude(typeof(JsonTextScript))]
	[XmlInclude(typeof(JsonRectangle))]
	[XmlInclude(typeof(JsonDimension))]
	[XmlInclude(typeof(JsonArrow))]
	public abstract class JsonEntity : IDisposable
	{
		/// <summary>
		/// Backing field for layer; the layer constructors assign it directly so construction does
		/// not run setUpdateFlag.
		/// </summary>
		protected int _layer;
		/// <summary>
		/// Type of entity
		/// </summary>
		[System.ComponentModel.DisplayName("Type")]
		[System.ComponentModel.ReadOnly(true)]
		[System.ComponentModel.Description("Type of Entity")]
		public abstract EntityType type { get; }
		/// <summary>
		/// JsonEntity command flag
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Description("Command flag")]
		[System.Web.Script.Serialization.ScriptIgnore]
		[XmlIgnore]
		public Command command { get { return cmd; } set { cmd = value; } }
		/// <summary>
		/// Change-tracking state read and written through command, which both serializers skip, so
		/// it never round-trips through XML or JSON.
		/// </summary>
		protected Command cmd { get; set; }
		/// <summary>
		/// Id of entity
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Description("Entity Id")]
		[XmlAttribute("Id")]
		[System.ComponentModel.DefaultValue(0)]
		public int id { get; set; }
		/// <summary>
		/// Starts true, the same value as its DefaultValue attribute, so XmlSerializer writes no
		/// Selectable attribute until the flag is cleared.
		/// </summary>
		protected bool _selectable = true;
		/// <summary>
		/// Selectable flag
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Description("Selectable flag")]
		[XmlAttribute("Selectable")]
		[System.ComponentModel.DefaultValue(true)]
		public bool selectable { get { return _selectable; } set { this._selectable = value; setUpdateFlag(); } }
		/// <summary>
		/// Starts true to match DefaultValue(true), so Visible is only written when the entity is
		/// hidden.
		/// </summary>
		protected bool _visible = true;
		/// <summary>
		/// Visible flag
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Description("Visible flag")]
		[XmlAttribute("Visible")]
		[System.ComponentModel.DefaultValue(true)]
		public bool visible { get { return _visible; } set { this._visible = value; setUpdateFlag(); } }
		/// <summary>
		/// layer index
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Description("Layer index")]
		[XmlAttribute("Layer")]
		[System.ComponentModel.DefaultValue(0)]
		public int layer { get { return _layer; } set { this._layer = value; setUpdateFlag(); } }
		/// <summary>
		/// Starts at -1, the same value as its DefaultValue attribute, so XmlSerializer omits Group
		/// until another index is assigned.
		/// </summary>
		protected int _group = -1;
		/// <summary>
		/// group index
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Description("Group index")]
		[XmlAttribute("Group")]
		[System.ComponentModel.DefaultValue(-1)]
		public int group { get { return _group; } set { this._group = value; setUpdateFlag(); } }
		/// <summary>
		/// Zorder
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Description("Z Order")]
		[XmlAttribute("Zorder")]
		[System.ComponentModel.DefaultValue(0)]
		public int zorder { get { return _zorder; } set { this._zorder = value; setUpdateFlag(); } }
		/// <summary>
		/// No initializer, so it starts at 0, matching DefaultValue(0) on zorder.
		/// </summary>
		protected int _zorder;
		/// <summary>
		/// Initial value comes from the shared Defaults class rather than a literal; XmlSerializer
		/// still compares against the false in the DefaultValue attribute when deciding whether to
		/// write it.
		/// </summary>
		private bool _fillBackground = Defaults.FillBackground ;
		/// <summary>
		/// Fill background flag
		/// </summary>
		[System.ComponentModel.DisplayName("Fill Background")]
		[System.ComponentModel.Description("Fill background flag")]
		[XmlAttribute("FillBackground")]
		[System.ComponentModel.DefaultValue(false)]
		public bool fillBackground { get { return this._fillBackground; } set { this._fillBackground = value; setUpdateFlag(); } }
		/// <summary>
		/// Starts as null, so code that reads optionnames must allow for null until a list is
		/// assigned or deserialized.
		/// </summary>
		private List<string> _optionnames;
		/// <summary>
		/// Option names
		/// </summary>
		[System.ComponentModel.DisplayName("Option names")]
		[System.ComponentModel.Description("List of Name of reference Options")]
		[XmlArray("OptionsNames")]
		[XmlArrayItem("Option")]
		public List<string> optionnames { get { return _optionnames; } set { this._optionnames = value; setUpdateFlag(); } }
		/// <summary>
		/// JsonEntity constructor
		/// </summary>
		public JsonEntity()
		{
			// Deserialized entities start as None, but XmlSerializer then assigns properties
			// through their setters, so an entity whose XML carries, say, Visible passes through
			// setUpdateFlag and ends as Update.
			cmd = Command.None;
		}
		/// <summary>
		/// JsonEntity constructor
		/// </summary>
		public JsonEntity(int layer )
		{
			// This constructor does not chain to the parameterless one, so cmd is left at the
			// enum's default value rather than assigned here.
			this._layer = layer;
		}
		/// <summary>
		/// set Update flag
		/// </summary>
		protected void setUpdateFlag()
		{
			// Add wins over later edits: an entity at Add stays at Add when its layer changes,
			// while an entity at None or any other value becomes Update on its first property
			// change.
			if( cmd != Command.Add) cmd = Command.Update;
		}
		/// <summary>
		/// Text alignment
		/// </summary>
		/// <param name="attributes">attributes</param>
		/// <returns></returns>
		protected static TextAlign GetTextJustification(int attributes)
		{
			// Keeps only bits 14 and 15 (16384 and 32768); all other bits of attributes are
			// ignored.
			int  mask	= (1<<14) | (1<<15);
			int align = attributes & mask;
			// The four possible masked values map as follows: 0 gives LeftBottom, bit 14 alone
			// gives RightBottom, bit 15 alone gives CenterBottom, and both bits (49152) fall to
			// default. Example: 0x8005 masked is 0x8000, which gives CenterBottom.
			switch (align)
			{
				case 0:
					return TextAlign.LeftBottom;
				case 1<<14:
					return TextAlign.RightBottom;
				case 1<<15:
					return TextAlign.CenterBottom;
				// Reached only when both bits are set, which resolves to the same result as 0.
				default:
					return TextAlign.LeftBottom;
			}
		}
		/// <summary>
		/// Empty; the entity holds no disposable fields, so there is nothing to release.
		/// </summary>
		public void Dispose()
		{

		}
	}
	/// <summary>
	/// Base object of JsonPen
	/// </summary>
	public abstract class JsonPen : JsonEntity
	{
		/// <summary>
		/// Type of Entity
		/// </summary>
		[System.ComponentModel.Description("Type of Entity")]
		public override EntityType type { get { return this._type; } }
		/// <summary>
		/// Separate private field from any subclass, so JsonPen reports Other unless a subclass
		/// overrides type again.
		/// </summary>
		private EntityType _type = EntityType.Other;
		/// <summary>
		/// Initial width comes from Defaults.penWidth, while XmlSerializer omits PenWidth only when
		/// the value equals 0.35.
		/// </summary>
		protected double _penWidth = Defaults.penWidth;
		/// <summary>
		/// Pen width
		/// </summary>
		[System.ComponentModel.Category("Pen")]
		[System.ComponentModel.DisplayName("Width")]
		[System.ComponentModel.Description("Width of pen")]
		[XmlAttribute("PenWidth")]
		[System.ComponentModel.DefaultValue(0.35)]
		public double penWidth { get { return this._penWidth; } set { this._penWidth = value; setUpdateFlag(); } }
		/// <summary>
		/// ColorTranslator.ToHtml gives a name for known colors (Color.Black gives "Black") and
		/// "#RRGGBB" otherwise, and it drops alpha: a color of ARGB 128,255,0,0 is stored as
		/// "#FF0000".
		/// </summary>
		protected string _penColor = ColorTranslator.ToHtml(Defaults.penColor);
		/// <summary>
		/// Pen Color
		/// </summary>
		[System.Web.Script.Serialization.ScriptIgnore]
		[XmlIgnore]
		[System.ComponentModel.Category("Pen")]
		[System.ComponentModel.DisplayName("Color")]
		[System.ComponentModel.Description("Color of pen")]
		public Color PColor { get { return ColorTranslator.FromHtml(this.penColor); } set { this.penColor = ColorTranslator.ToHtml(value); setUpdateFlag(); } }
		/// <summary>
		/// Pen Color in html
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[XmlAttribute("PenColor")]
		[System.ComponentModel.DefaultValue("Black")]
		public string penColor { get { return this._penColor; } set { this._penColor = value; } }
		/// <summary>
		/// No initializer, so it holds the enum's zero value; XmlSerializer omits PenStyle only
		/// when the value equals Solid.
		/// </summary>
		protected PenStyle _penStyle;
		/// <summary>
		/// Pen Style
		/// </summary>
		[System.ComponentModel.Category("Pen")]
		[System.ComponentModel.DisplayName("Style")]
		[System.ComponentModel.Description("Style of pen")]
		[XmlAttribute("PenStyle")]
		[System.ComponentModel.DefaultValue(PenStyle.Solid)]
		public PenStyle penStyle { get { return _penStyle; } set { _penStyle = value; setUpdateFlag(); } }
		/// <summary>
		/// This field and the two DrawBy fields below start at the enum's zero value, and each is
		/// written to XML only when it differs from Entity.
		/// </summary>
		protected DrawBy _penWidthBy;
		/// <summary>
		/// Pen width by draw type
		/// </summary>
		[System.ComponentModel.Category("Pen")]
		[System.ComponentModel.DisplayName("WidthBy")]
		[System.ComponentModel.Description("Pen Width Draw by type")]
		[XmlAttribute("PenWidthBy")]
		[System.ComponentModel.DefaultValue(DrawBy.Entity)]
		public DrawBy penWidthBy { get { return this._penWidthBy; } set { this._penWidthBy = value; setUpdateFlag(); } }
		protected DrawBy _penColorBy;
		/// <summary>
		/// Pen color by draw type
		/// </summary>
		[System.ComponentModel.Category("Pen")]
		[System.ComponentModel.DisplayName("ColorBy")]
		[System.ComponentModel.Description("Pen Color Draw by type")]
		[XmlAttribute("PenColorBy")]
		[System.ComponentModel.DefaultValue(DrawBy.Entity)]
		public DrawBy penColorBy { get { return this._penColorBy; } set { this._penColorBy = value; setUpdateFlag(); } }
		protected DrawBy _penStyleBy;
		/// <summary>
		/// Pen style by draw type
		/// </summary>
		[System.ComponentModel.Category("Pen")]
		[System.ComponentModel.DisplayName("StyleBy")]
		[System.ComponentModel.Description("Pen Style Draw by type")]
		[XmlAttribute("PenStyleBy")]
		[System.ComponentModel.DefaultValue(DrawBy.Entity)]
		public DrawBy penStyleBy { get { return this._penStyleBy; } set { this._penStyleBy = value; setUpdateFlag(); } }
		/// <summary>
		/// JsonPen constructor
		/// </summary>
		public JsonPen() : base() { }
		/// <summary>
		/// JsonPen constructor
		/// </summary>
		public JsonPen(double Width, Color Color, PenStyle Style = PenStyle.Solid)
		{
			// Having no explicit base call, this constructor runs JsonEntity() first, so cmd is
			// None; fields are written directly to keep it None.
			this._penWidth = Width;
			// The color is converted to its HTML form once here, so the same alpha loss as the
			// property setter applies.
			this._penColor = ColorTranslator.ToHtml(Color);
			this._penStyle = Style;
		}
		/// <summary>
		/// JsonPen constructor
		/// </summary>
		public JsonPen(double Width, Color Color, PenStyle Style, int layer) : this(Width, Color, Style)
		{
			// Chains through the three-argument constructor, so cmd is None, and then sets the
			// layer without flagging an update.
			_layer = layer;
		}
	}
	/// <summary>
	/// Base object of JsonBrush
	/// </summary>
	public abstract class JsonBrush : JsonPen
	{
		/// <summary>
		/// Type of Entity
		/// </summary>
		[System.ComponentModel.Description("Type of Entity")]
		public override EntityType type { get { return _type; } }
		/// <summary>
		/// JsonBrush's own private type field, distinct from JsonPen's, so JsonBrush also reports
		/// Other.
		/// </summary>
		private EntityType _type = EntityType.Other;
		/// <summary>
		/// Gradient Brush Star color
		/// </summary>
		[System.Web.Script.Serialization.ScriptIgnore]
		[XmlIgnore]
		[System.ComponentModel.Category("Brush")]
		[System.ComponentModel.DisplayName("Color")]
		[System.ComponentModel.Description("Gradient Start Color")]
		public Color BStartColor { get { return ColorTranslator.FromHtml(this.brushStartColor); } set { if (value != Color.Empty) { this.brushStartColor = ColorTranslator.ToHtml(value); } setUpdateFlag(); } }
		/// <summary>
		/// Gradient Brush Star color
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Description("Gradient Start Color")]
		[XmlAttribute("BrushStartColor")]
		[System.ComponentModel.DefaultValue("lightblue")]
		public string brushStartColor { get { return _brushStartColor; } set { this._brushStartColor = value;} }
		/// <summary>
		/// Starts from the same default as the fill color. The BStartColor setter ignores
		/// Color.Empty, leaving the string unchanged but still flagging Update.
		/// </summary>
		protected string _brushStartColor = ColorTranslator.ToHtml(Defaults.brushColor);
		/// <summary>
		/// Brush color
		/// </summary>
		[System.Web.Script.Serialization.ScriptIgnore]
		[XmlIgnore]
		[System.ComponentModel.Category("Brush")]
		[System.ComponentModel.DisplayName("Color")]
		[System.ComponentModel.Description("Fill Color")]
		public Color BColor { get { return ColorTranslator.FromHtml(this.brushColor); } set { if (value != Color.Empty) { this.brushColor = ColorTranslator.ToHtml(value); } setUpdateFlag(); } }
		/// <summary>
		/// Brush color in html
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Description("Fill Color")]
		[XmlAttribute("BrushColor")]
		[System.ComponentModel.DefaultValue("lightblue")]
		public string brushColor { get { return _brushColor; } set { this._brushColor = value; } }
		/// <summary>
		/// The BColor setter follows the same rule: assigning Color.Empty keeps the previous fill
		/// color but still moves cmd to Update.
		/// </summary>
		protected string _brushColor = ColorTranslator.ToHtml(Defaults.brushColor);
		/// <summary>
		/// Zero enum value by default; BrushStyle is written only when it differs from None.
		/// </summary>
		protected BrushStyle _brushStyle;
		/// <summary>
		/// Brush style
		/// </summary>
		[System.ComponentModel.Category("Brush")]
		[System.ComponentModel.DisplayName("Style")]
		[System.ComponentModel.Description("Fill Style")]
		[XmlAttribute("BrushStyle")]
		[System.ComponentModel.DefaultValue(BrushStyle.None)]
		public BrushStyle brushStyle { get { return this._brushStyle; } set { this._brushStyle = value; setUpdateFlag(); } }
		/// <summary>
		/// Brush Texture in string
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.DisplayName("Data")]
		[System.ComponentModel.Description("Base64 Stream of image")]
		[XmlText]
		public string brushTexture { get { return _brushTexture; } set { this._brushTexture = value; setUpdateFlag(); } }
		/// <summary>
		/// An empty string means no texture. Because of XmlText, the string becomes the element's
		/// text content rather than an attribute.
		/// </summary>
		protected string _brushTexture = "";
		/// <summary>
		/// Brush Texture in Image
		/// </summary>
		[System.ComponentModel.DisplayName("Data")]
		[System.ComponentModel.Description("Base64 Stream of image")]
		[System.Web.Script.Serialization.ScriptIgnore]
		[XmlIgnore]
		public Image BTexture
		{
			// Decodes on every read and returns a new Image each time.
			get
			{
				// A null or empty texture yields null instead of an empty image.
				if (string.IsNullOrEmpty(this._brushTexture)) return null;
				// Strips everything up to the first comma, such as the data-URI header. With no
				// comma, IndexOf returns -1, the start index becomes 0, and the whole string is
				// taken as raw base64.
				string base64String = this._brushTexture.Substring(this._brushTexture.IndexOf(',') + 1);
				// The MemoryStream is not disposed, because GDI+ needs the stream to stay open for
				// the Image's lifetime. Malformed base64 throws FormatException, and bytes that
				// are not an image make FromStream throw ArgumentException.
				return Image.FromStream(new System.IO.MemoryStream(Convert.FromBase64String(base64String)));
			}
			// Assigning null stores "", so later reads return null.
			set { this._brushTexture = SetImageData(value); setUpdateFlag(); }
		}
		/// <summary>
		/// Encodes the image in its own RawFormat, or as PNG for an in-memory bitmap, but always
		/// labels it image/png; a null image
		/// gives an empty string, which clears the texture.
		/// </summary>
		private string SetImageData(Image imgData)
		{
			string base64String;
			string linkString;
			if (imgData != null)
			{
				using (System.IO.MemoryStream m = new System.IO.MemoryStream())
				{
					 // MemoryBmp has no encoder, so in-memory bitmaps are written as PNG; other
					 // images keep their source format (a JPEG stays JPEG bytes).
					 imgData.Save(m, imgData.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.MemoryBmp) ? System.Drawing.Imaging.ImageFormat.Png : imgData.RawFormat);
					 // ToArray copies the buffer before the using block disposes the stream.
					 base64String = Convert.ToBase64String(m.ToArray());
					 // The prefix ends in a comma, which lets the BTexture getter cut off the
					 // header again.
					 linkString = "data:image/png;base64,"+base64String;
				}
			} else  return "";
			 return linkString;

		}
        /// <summary>
        /// JsonBrush constructor
        /// </summary>
        public JsonBrush() : base() { }
        /// <summary>
        /// JsonBrush constructor
        /// </summary>
        public JsonBrush(double PenWidth, Color PenColor, Color BrushColor,
			PenStyle PenStyle = PenStyle.Solid, BrushStyle BrushStyle = BrushStyle.None) : base(PenWidth, PenColor, PenStyle)
        {
            // Only the fill color is taken from the argument; the gradient start color keeps its
            // default.
            this._brushColor = ColorTranslator.ToHtml(BrushColor);
            this._brushStyle = BrushStyle;
        }
		/// <summary>
		/// JsonBrush constructor
		/// </summary>
		public JsonBrush(double PenWidth, Color PenColor, Color BrushColor, int layer,
			PenStyle PenStyle = PenStyle.Solid , BrushStyle BrushStyle = BrushStyle.None) : base(PenWidth, PenColor, PenStyle, layer)
		{
			// Chains through the JsonPen constructor that also sets the layer, so cmd is None and
			// no update is flagged.
			this._brushColor = ColorTranslator.ToHtml(BrushColor);
			this._brushStyle = BrushStyle;
		}
	}
}
