/*
 * Represents one drawing page: its size, grid, pen settings for port connections, and three lists
 * of entities, attributes and port connections. XmlArrayItem attributes map each entity class to
 * its own element name, and that name selects the class when the XML is read back. Ids for the
 * page and for each entity added through Add come from the static SEE2DData.counter. Property
 * changes follow the same Add/Update rule as layers and entities. The entity list setter, Add and
 * SetAttribute do not flag an update, although replacing the attributes or port connection lists
 * does.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml.Serialization;

namespace SEE2DCommon
{
	/// <summary>
	/// JsonPage object
	/// </summary>
	public class JsonPage : IDisposable
	{
		protected SEE2DData _wd;
		/// <summary>
		/// Page Id
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Description("Page Id")]
		[XmlAttribute("Id")]
		public int id { get; set; }
		/// <summary>
		/// Type of Entity
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Description("Type of Entity")]
		public EntityType type { get { return EntityType.Page; } }
		/// <summary>
		/// Page Name
		/// </summary>
		[System.ComponentModel.DisplayName("Name")]
		[System.ComponentModel.ReadOnly(true)]
		[System.ComponentModel.Description("Name of page")]
		[XmlAttribute("Name")]
		public string name { get; set; }
		/// <summary>
		/// Both bounds default to the constructor's optional parameter values; neither carries a
		/// DefaultValue, so both are always written.
		/// </summary>
		protected double _boundX = 420d;
		/// <summary>
		/// X boundary of page
		/// </summary>
		[System.ComponentModel.Category("Bounds")]
		[System.ComponentModel.DisplayName("X")]
		[System.ComponentModel.Description("Boundary on X axis")]
		[XmlAttribute("BoundX")]
		public double boundX { get { return this._boundX; } set { this._boundX = value; setUpdateFlag(); } }
		protected double _boundY = 297d;
		/// <summary>
		/// Y boundary of page
		/// </summary>
		[System.ComponentModel.Category("Bounds")]
		[System.ComponentModel.DisplayName("Y")]
		[System.ComponentModel.Description("Boundary on Y axis")]
		[XmlAttribute("BoundY")]
		public double boundY { get { return this._boundY; } set { this._boundY = value; setUpdateFlag(); } }
		/// <summary>
		/// Grid spacing defaults to 5 on each axis, matching the constructor's optional parameters.
		/// </summary>
		protected double _gridX = 5d;
		/// <summary>
		/// X grid size
		/// </summary>
		[System.ComponentModel.Category("Grid")]
		[System.ComponentModel.DisplayName("X")]
		[System.ComponentModel.Description("Grid size on X axis")]
		[XmlAttribute("GridX")]
		public double gridX { get { return this._gridX; } set { this._gridX = value; setUpdateFlag(); } }
		protected double _gridY = 5d;
		/// <summary>
		/// Y grid size
		/// </summary>
		[System.ComponentModel.Category("Grid")]
		[System.ComponentModel.DisplayName("Y")]
		[System.ComponentModel.Description("Grid size on Y axis")]
		[XmlAttribute("GridY")]
		public double gridY { get { return this._gridY; } set { this._gridY = value; setUpdateFlag(); } }
		/// <summary>
		/// Serialized as the attributes Width, PenColor and PenStyle, so the port-connection pen
		/// uses the same attribute names as a layer's pen.
		/// </summary>
		protected double _portConnectionWidth = Defaults.penWidth;
		/// <summary>
		/// PortConnection width
		/// </summary>
		[System.ComponentModel.Category("Pen")]
		[System.ComponentModel.DisplayName("Width")]
		[System.ComponentModel.Description("Width of pen")]
		[XmlAttribute("Width")]
		public double portConnectionWidth { get { return this._portConnectionWidth; } set { this._portConnectionWidth = value; setUpdateFlag(); } }
		/// <summary>
		/// PortConnection color
		/// </summary>
		[System.Web.Script.Serialization.ScriptIgnore]
		[XmlIgnore]
		[System.ComponentModel.Category("Pen")]
		[System.ComponentModel.DisplayName("Color")]
		[System.ComponentModel.Description("Color of pen")]
		public Color PColor { get { return ColorTranslator.FromHtml(this.portConnectionColor); } set { this.portConnectionColor = ColorTranslator.ToHtml(value); setUpdateFlag(); } }
		/// <summary>
		/// A literal color name; ColorTranslator.FromHtml("Black") parses it back when PColor is
		/// read.
		/// </summary>
		protected string _portConnectionColor = "Black";
		/// <summary>
		/// PortConnection color
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[XmlAttribute("PenColor")]
		public string portConnectionColor { get { return this._portConnectionColor; } set { this._portConnectionColor = value; } }
		/// <summary>
		/// Zero enum value until assigned.
		/// </summary>
		protected PenStyle _portConnectionStyle;
		/// <summary>
		/// PortConnection Style
		/// </summary>
		[System.ComponentModel.Category("Pen")]
		[System.ComponentModel.DisplayName("Style")]
		[System.ComponentModel.Description("Style of pen")]
		[XmlAttribute("PenStyle")]
		public PenStyle portConnectionStyle { get { return _portConnectionStyle; } set { this._portConnectionStyle = value; setUpdateFlag(); } }
		/// <summary>
		/// Entities are written inside &lt;Entities&gt;, each under its mapped name, so a JsonLine
		/// becomes &lt;Line&gt; and a JsonComment becomes &lt;Comment&gt;. Replacing the list
		/// through this setter does not flag an update.
		/// </summary>
		protected List<JsonEntity> _entities = new List<JsonEntity>();
		/// <summary>
		/// List of Entities
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Description("List of JsonEntity objects")]
		[XmlArray("Entities")]
		[XmlArrayItem("Text", typeof(JsonText))]
		[XmlArrayItem("Port", typeof(JsonPort))]
		[XmlArrayItem("Line", typeof(JsonLine))]
		[XmlArrayItem("BlockReference", typeof(JsonBlockReference))]
		[XmlArrayItem("Symbol", typeof(JsonSymbol))]
		[XmlArrayItem("Comment", typeof(JsonComment))]
		[XmlArrayItem("PageReference", typeof(JsonPageReference))]
		[XmlArrayItem("Circle", typeof(JsonCircle))]
		[XmlArrayItem("Ellipse", typeof(JsonEllipse))]
		[XmlArrayItem("Image", typeof(JsonImage))]
		[XmlArrayItem("Polyline", typeof(JsonPolyline))]
		[XmlArrayItem("Polygon", typeof(JsonPolygon))]
		[XmlArrayItem("Path", typeof(JsonPath))]
		[XmlArrayItem("Bezier", typeof(JsonBezier))]
		[XmlArrayItem("Spline", typeof(JsonSpline))]
		[XmlArrayItem("TextAttribute", typeof(JsonTextAttribute))]
		[XmlArrayItem("TextFormular", typeof(JsonTextFormular))]
		[XmlArrayItem("TextScript", typeof(JsonTextScript))]
		[XmlArrayItem("Arrow", typeof(JsonArrow))]
		[XmlArrayItem("Rectangle", typeof(JsonRectangle))]
		[XmlArrayItem("Dimension", typeof(JsonDimension))]
		public List<JsonEntity> entities { get { return this._entities; } set { this._entities = value; } }
		/// <summary>
		/// Changing the list's contents through SetAttribute does not flag an update; only
		/// replacing the whole list does.
		/// </summary>
		protected List<JsonAttribute> _attributes = new List<JsonAttribute>();
		/// <summary>
		/// List of Atributes
		/// </summary>
		[System.ComponentModel.DisplayName("Attributes")]
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Description("List of JsonAttribute objects")]
		[XmlArray("Attributes")]
		[XmlArrayItem("Attribute", typeof(JsonAttribute))]
		public List<JsonAttribute> attributes { get { return this._attributes; } set { this._attributes = value; setUpdateFlag(); } }
		/// <summary>
		/// As with attributes, only assigning a new list flags an update.
		/// </summary>
		protected List<JsonPortConnection> _portConnections = new List<JsonPortConnection>();
		/// <summary>
		/// List of JsonPortConnection
		/// </summary>
		[System.ComponentModel.DisplayName("Port Connections")]
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Description("List of JsonPortConnection objects")]
		[XmlArray("PortConnections")]
		[XmlArrayItem("PortConnection", typeof(JsonPortConnection))]
		public List<JsonPortConnection> portConnections { get { return this._portConnections; } set { this._portConnections = value; setUpdateFlag(); } }
		/// <summary>
		/// Page change-tracking state, hidden from both serializers behind command.
		/// </summary>
		protected Command cmd { get; set; }
		/// <summary>
		/// Command flag
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Description("Command flag")]
		[System.Web.Script.Serialization.ScriptIgnore]
		[XmlIgnore]
		public Command command { get { return this.cmd; } set { this.cmd = value; } }
		/// <summary>
		/// Undo flag
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Description("Can Undo")]
		[System.Web.Script.Serialization.ScriptIgnore]
		[XmlIgnore]
		public bool canUndo { get { return this._canundo; } set { this._canundo = value; } }
		/// <summary>
		/// Undo and redo flags start false and are excluded from both serializers, so every loaded
		/// page starts with both false.
		/// </summary>
		private bool _canundo = false;
		/// <summary>
		/// Redo flag
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Description("Can Redo")]
		[System.Web.Script.Serialization.ScriptIgnore]
		[XmlIgnore]
		public bool canRedo { get { return this._canredo; } set { this._canredo = value; } }
		private bool _canredo = false;
		/// <summary>
		/// JsonPage constructor
		/// </summary>
		public JsonPage()
		{
			// XmlSerializer's entry point. Unlike layers, bound and grid setters called during
			// loading will move the page to Update, but name is an auto-property and does not.
			this.cmd = Command.None;
		}
		/// <summary>
		/// JsonPage constructor
		/// </summary>
		/// <param name="Name">Name of page</param>
		/// <param name="boundX">X boundary of page</param>
		/// <param name="boundY">Y boundary of page</param>
		/// <param name="gridX">X grid size</param>
		/// <param name="gridY">Y grid size</param>
		public JsonPage(string Name, double boundX = 420d, double boundY = 297d, double gridX = 5d, double gridY = 5d)
		{
			// Takes the next shared counter value, for example 12 when counter was 11.
			this.id = ++SEE2DData.counter;
			// Set before any field writes. The remaining values go to fields directly, so nothing
			// here calls setUpdateFlag.
			this.cmd = Command.Add;
			this.name = Name;
			this._boundX = boundX;
			this._boundY = boundY;
			this._gridX = gridX;
			this._gridY = gridY;
		}
		/// <summary>
		/// Set Update flag
		/// </summary>
		protected void setUpdateFlag()
		{
			// Add is kept; None, Update or any other value becomes Update.
			if (this.cmd != Command.Add) this.cmd = Command.Update;
		}
		/// <summary>
		/// Add JsonEntity object
		/// </summary>
		/// <param name="entity">JsonEntity object</param>
		public void Add(JsonEntity entity)
		{
			// Overwrites any existing id with the next counter value. Adding the same object twice
			// leaves two list entries holding the id from the second call, and a null argument
			// throws NullReferenceException here. Neither the entity's cmd nor the page's cmd
			// changes.
			entity.id = ++SEE2DData.counter;
			this._entities.Add(entity);
		}
		/// <summary>
		/// Set attribute
		/// </summary>
		/// <param name="name">name of attribute</param>
		/// <param name="value">value of attribute</param>
		public void SetAttribute( string name, string value)
		{
			// Finds the first attribute whose name is equal under ordinal, case-sensitive
			// comparison.
			var attr = _attributes.FirstOrDefault(a=> a.name == name);
			if (attr != null)
			{
				// An existing attribute is updated in place, so names stay unique when only this
				// method adds attributes.
				attr.value = value;
				return;
			}
			// An unknown name is appended at the end of the list.
			_attributes.Add(new JsonAttribute(name,value));
		}
		/// <summary>
		/// Empty; the page releases nothing it holds.
		/// </summary>
		public void Dispose()
		{

		}
	}
}
