/*
 * Holds one drawing layer's settings: an id, a name, show/freeze/print flags and a default pen,
 * made up of a width, an HTML color string and a style. Uses the same change tracking as entities:
 * the property setters call setUpdateFlag, which turns cmd into Update unless it is Add. The
 * parameterless constructor serves deserialization, while the full constructor draws a fresh id
 * from the shared SEE2DData.counter and marks the layer as Add.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using System.ComponentModel;

namespace SEE2DCommon
{
	/// <summary>
	/// JsonLayer object
	/// </summary>
    public class JsonLayer : IDisposable
    {
        /// <summary>
        /// Layer Id
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.Description("Layer Id")]
        [XmlAttribute("Id")]
        public int id { get; set; }
        /// <summary>
        /// Type of Entity
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.Description("Type of Entity")]
        public EntityType type { get { return EntityType.Page; } }
        /// <summary>
        /// Layer Name
        /// </summary>
        [System.ComponentModel.DisplayName("Name")]
        [System.ComponentModel.ReadOnly(true)]
        [System.ComponentModel.Description("Name of layer")]
        [XmlAttribute("Name")]
        public string name { get { return this._name; } set { this._name = value; setUpdateFlag(); } }
        /// <summary>
        /// No DefaultValue attributes are declared on the layer flags and name, so XmlSerializer
        /// always writes them.
        /// </summary>
        private string _name = "";
        /// <summary>
        /// Show layer flag
        /// </summary>
        [System.ComponentModel.DisplayName("Show")]
        [System.ComponentModel.Description("Display layer flag")]
        [XmlAttribute("Show")]
        public bool show { get { return this._show; } set { this._show = value; setUpdateFlag(); } }
        /// <summary>
        /// Layers start visible, unfrozen and printable.
        /// </summary>
        private bool _show = true;
        /// <summary>
        /// Freeze layer flag
        /// </summary>
        [System.ComponentModel.DisplayName("Freeze")]
        [System.ComponentModel.Description("Freeze layer flag")]
        [XmlAttribute("Freeze")]
        public bool freeze { get { return _freeze; } set { this._freeze = value; setUpdateFlag(); } }
        private bool _freeze = false;
		/// <summary>
		/// Print layer flag
		/// </summary>
		[System.ComponentModel.DisplayName("Print")]
		[System.ComponentModel.Description("Print layer flag")]
		[XmlAttribute("Print")]
		public bool print { get { return this._print; } set { this._print = value; setUpdateFlag(); } }
		private bool _print = true;
		/// <summary>
		/// XmlSerializer skips the Width attribute only when the value equals 0.35.
		/// </summary>
		protected double _penWidth = Defaults.penWidth;
		/// <summary>
		/// Pen width of Layer
		/// </summary>
		[System.ComponentModel.Category("Pen")]
		[System.ComponentModel.DisplayName("Width")]
		[System.ComponentModel.Description("Width of pen")]
		[XmlAttribute("Width")]
		[DefaultValue(0.35)]
		public double penWidth { get { return this._penWidth; } set { this._penWidth = value; setUpdateFlag(); } }
		/// <summary>
		/// Pen color of Layer
		/// </summary>
		[System.Web.Script.Serialization.ScriptIgnore]
		[XmlIgnore]
		[System.ComponentModel.Category("Pen")]
		[System.ComponentModel.DisplayName("Color")]
		[System.ComponentModel.Description("Color of pen")]
		public Color PColor { get { return ColorTranslator.FromHtml(this.penColor); } set { this.penColor = ColorTranslator.ToHtml(value); setUpdateFlag(); } }
		/// <summary>
		/// Only PColor flags an update; assigning penColor directly leaves cmd unchanged.
		/// </summary>
		protected string _penColor = ColorTranslator.ToHtml(Defaults.penColor);
		/// <summary>
		/// Pen color of Layer
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[XmlAttribute("PenColor")]
		public string penColor { get { return this._penColor; } set { this._penColor = value; } }
		/// <summary>
		/// Holds the enum's zero value until set; with no DefaultValue, PenStyle is always written.
		/// </summary>
		protected PenStyle _penStyle;
		/// <summary>
		/// Pen Style of Layer
		/// </summary>
		[System.ComponentModel.Category("Pen")]
		[System.ComponentModel.DisplayName("Style")]
		[System.ComponentModel.Description("Style of pen")]
		[XmlAttribute("PenStyle")]
		public PenStyle penStyle {
			get { return this._penStyle; }
			set
			{
				this._penStyle = value;
				setUpdateFlag();
			}
		}
		/// <summary>
		/// Command flag
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Description("Command flag")]
		[System.Web.Script.Serialization.ScriptIgnore]
		[XmlIgnore]
		public Command command { get { return cmd; } set { cmd = value; } }
		protected Command cmd { get; set; }
        /// <summary>
		/// JsonLayer constructor
		/// </summary>
        public JsonLayer()
        {
            // XmlSerializer assigns properties through setters after this, so a loaded layer ends
            // as Update rather than None.
            this.cmd = Command.None;
        }
        /// <summary>
		/// JsonLayer constructor
		/// </summary>
        public JsonLayer( string name, bool show, bool freeze, bool print,
				double PenWidth, Color PenColor, PenStyle PenStyle)
        {
            // Prefix increment on the counter shared by pages, groups and layers: if counter is 7,
            // this layer gets id 8 and counter becomes 8.
            this.id = ++SEE2DData.counter;
            // Set before the property assignments below, so their setUpdateFlag calls see Add and
            // leave it unchanged.
            this.cmd = Command.Add;
            this.name = name;
			this.show = show;
			this.freeze = freeze;
			this.print = print;
			// Pen values go straight to the fields, so the conversion to an HTML string happens
			// once here.
			this._penWidth = PenWidth;
			this._penColor = ColorTranslator.ToHtml(PenColor);
			this._penStyle = PenStyle;
        }
        /// <summary>
        /// set Update flag
        /// </summary>
        protected void setUpdateFlag()
        {
            // Add is kept; any other state becomes Update.
            if( this.cmd != Command.Add) this.cmd = Command.Update;
        }
		public void Dispose()
		{

		}
	}
}
