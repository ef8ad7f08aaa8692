/*
 * Describes a text entity with position, height, width ratio, angle, font, color, alignment,
 * italic and bold flags, a fill style and the text itself. The color is held as an HTML color
 * string, and TColor converts to and from System.Drawing.Color on each access. An optional list of
 * rotation entries can be added through AddRotation, which ignores a rotation value that is
 * already present. Several derived entity classes build on this one by passing their own position
 * and height to its constructor.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;
using System.Drawing.Drawing2D;
using System;
using System.Drawing;
using System.CodeDom;
using System.Web.Script.Serialization;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Xml;

namespace SEE2DCommon
{
	public class JsonText : JsonEntity
    {
        /// <summary>
        /// Subclasses declare their own private _type and override type, so this value applies only
        /// to plain text.
        /// </summary>
        private EntityType _type = EntityType.Text;

        [Description("Type of Entity")]
        public override EntityType type { get { return _type; } }
        
        protected double _x; // x position of text
        [Category("Center Point"), DisplayName("X"), Description("Center Point X position"), XmlAttribute("X")]
		public double x
        {
            get
            {
                return _x;
            }
            set
            {
                _x = value;
                setUpdateFlag();
            }
        }

        protected double _y; // y position of text
        [Category("Center Point"), DisplayName("Y"), Description("Center Point Y position"), XmlAttribute("Y")]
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
        /// The 3.5 initializer matches DefaultValueAttribute(3.5) and the constructor's default
        /// height. XML that omits Height therefore reads back as 3.5.
        /// </summary>
        protected double _h = 3.5; // height of text
        [DisplayName("Height"), Description("Height of text"), XmlAttribute("Height")]
        [DefaultValueAttribute(3.5)]
        public double h
        {
            get
            {
                return _h;
            }
            set
            {
                _h = value;
                setUpdateFlag();
            }
        }

        /// <summary>
        /// The 1.0 initializer matches DefaultValueAttribute(1). The constructor does not set
        /// ratio, so new text keeps 1.0.
        /// </summary>
        protected double _ratio = 1.0; // ratio of text
        [DisplayName("Ratio"), Description("Ratio of text"), XmlAttribute("Ratio")]
        [DefaultValueAttribute(1)]
        public double ratio
		{
            get
            {
                return _ratio;
            }
            set
            {
                _ratio = value;
                setUpdateFlag();
            }
        }

        protected double _a; // angle of text
        [DisplayName("Angle"), Description("Angle of text(in degrees)"), XmlAttribute("Angle")]
        [DefaultValue(0)]
        public double a
        {
            get
            {
                return _a;
            }
            set
            {
                _a = value;
                setUpdateFlag();
            }
        }

        /// <summary>
        /// The parameterized constructor replaces Arial with Defaults.textFont, so Arial only
        /// applies to objects built by the parameterless constructor.
        /// </summary>
        protected TextFont _font = TextFont.Arial;
        [Category("Styles"), DisplayName("Font"), Description("Text font style"), XmlAttribute("Font")]
        [DefaultValue(TextFont.Arial)]
        public TextFont font
        {
            get
            {
                return _font;
            }
            set
            {
                _font = value;
                setUpdateFlag();
            }
        }

        protected string _text = "";
        [DisplayName("Text"), Description("Display text"), XmlText]
        public string text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
                setUpdateFlag();
            }
        }

        /// <summary>
        /// Ignored by both serializers, so only the color string is written. The getter parses the
        /// string with ColorTranslator.FromHtml on every read. The setter stores
        /// ColorTranslator.ToHtml of the value, which gives a name such as "Black" for named colors
        /// and "#" plus a hex value otherwise.
        /// </summary>
        [ScriptIgnore]
        [XmlIgnore]
        [Category("Styles"), DisplayName("Color"), Description("Text System Color object")]
        public Color TColor
        {
            get
            {
                return System.Drawing.ColorTranslator.FromHtml(color);
            }
            set
            {
                color = ColorTranslator.ToHtml(value);
                setUpdateFlag();
            }
        }

        /// <summary>
        /// Only TColor's setter calls setUpdateFlag. Assigning color directly stores the string
        /// without it. The "Black" initializer matches DefaultValue("Black").
        /// </summary>
        protected string _color = "Black";
        [Browsable(false), Description("Text Color"), XmlAttribute("Color")]
        [DefaultValue("Black")]
        public string color
        {
            get
            {
                return _color;
            }
            set
            {
                _color = value;
            }
        }

        /// <summary>
        /// The constructor copies Defaults.textAlignment, and the parameterless constructor leaves
        /// the field at the enum's zero value.
        /// </summary>
        protected TextAlign _align;
        [DisplayName("Alignment"), Description("Text Alignment"), XmlAttribute("Alignment")]
        [DefaultValue(TextAlign.LeftBottom)]
        public TextAlign align
        {
            get
            {
                return _align;
            }
            set
            {
                _align = value;
                setUpdateFlag();
            }
        }

        protected bool _italic;
        [DisplayName("Italic"), Description("Italic text flag"), XmlAttribute("Italic")]
        [DefaultValue(false)]
        public bool italic
        {
            get
            {
                return _italic;
            }
            set
            {
                _italic = value;
                setUpdateFlag();
            }
        }

        protected bool _bold;
        [DisplayName("Bold"), Description("Bold text flag"), XmlAttribute("Bold")]
        [DefaultValue(false)]
        public bool bold
        {
            get
            {
                return _bold;
            }
            set
            {
                _bold = value;
                setUpdateFlag();
            }
        }

        protected TextStyle _style;
        [DisplayName("Style"), Description("Fill text style"), XmlAttribute("Style")]
        [DefaultValue(TextStyle.None)]
        public TextStyle style
        {
            get
            {
                return _style;
            }
            set
            {
                _style = value;
                setUpdateFlag();
            }
        }

        /// <summary>
        /// Browsable(false) hides the list from the property grid. The setter replaces the list
        /// without calling setUpdateFlag. In XML, each entry is a Rotation element inside
        /// Rotations.
        /// </summary>
        protected List<JsonTextRotation> _rotations = new List<JsonTextRotation>();
        [Browsable(false), XmlArray("Rotations"), XmlArrayItem("Rotation")]
        public List<JsonTextRotation> rotations
        {
            get
            {
                return _rotations;
            }
            set
            {
                _rotations = value;
            }
        }

        public JsonText() { }
        /// <summary>
        /// Copies font, alignment, italic and bold from Defaults. The default text color is
        /// converted to an HTML string for _color. Ratio and style are not set here and keep their
        /// field values.
        /// </summary>
        public JsonText(double x, double y, string text, double height = 3.5, double angle = 0) : base(Defaults.Layer)
        {
            cmd = Command.Add;
            _x = x;
            _y = y;
            _h = height;
            _a = angle;
            _font = Defaults.textFont;
            _text = text;
            _color = ColorTranslator.ToHtml(Defaults.textColor);
            _align = Defaults.textAlignment;
            _italic = Defaults.textItalic;
            _bold = Defaults.textBold;
        }

        /// <summary>
        /// Adds an entry only when no existing entry has exactly the same rotation value, compared
        /// as doubles. A second call with rotation 90 leaves the first entry unchanged, even if x,
        /// y or angle differ. This overload passes null for the alignment. Neither overload calls
        /// setUpdateFlag.
        /// </summary>
        public void AddRotation(double rotation, double x, double y, double angle)
        {
            if (_rotations.Where(r => r.rotation == rotation).Count() == 0)
			{
                _rotations.Add(new JsonTextRotation(rotation, x, y, angle, null));
			}
        }

        /// <summary>
        /// Applies the same exact-match duplicate check as the overload above, but stores the given
        /// alignment with the entry.
        /// </summary>
        public void AddRotation(double rotation, double x, double y, double angle, TextAlign align)
        {
            if (_rotations.Where(r => r.rotation == rotation).Count() == 0)
            {
                _rotations.Add(new JsonTextRotation(rotation, x, y, angle, align));
            }
        }

    }
}
