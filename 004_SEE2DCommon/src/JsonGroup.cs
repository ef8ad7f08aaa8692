using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.ComponentModel;

namespace SEE2DCommon
{
	/// <summary>
	/// JsonGroup object
	/// </summary>
	public class JsonGroup : IDisposable
	{
		/// <summary>
		/// Layer Id of Group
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
		/// Name of Group
		/// </summary>
		[System.ComponentModel.DisplayName("Name")]
		[System.ComponentModel.ReadOnly(true)]
		[System.ComponentModel.Description("Name of layer")]
		[XmlAttribute("Name")]
		public string name { get { return this._name; } set { this._name = value; setUpdateFlag(); } }
		/// <summary>
		/// The group name and visibility setters mark the group as updated unless it is still new.
		/// </summary>
		private string _name = "";
		/// <summary>
		/// Visible the Group
		/// </summary>
		[System.ComponentModel.DisplayName("Show")]
		[System.ComponentModel.Description("Display layer flag")]
		[XmlAttribute("Show")]
		public bool visible { get { return this._visible; } set { this._visible = value; setUpdateFlag(); } }
		private bool _visible = true;
		/// <summary>
		/// Command flag
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Description("Command flag")]
		[System.Web.Script.Serialization.ScriptIgnore]
		[XmlIgnore]
		public Command command { get { return cmd; } set { cmd = value; } }
		/// <summary>
		/// Excluded from XML and JSON; a deserialized group starts at None.
		/// </summary>
		protected Command cmd { get; set; }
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
		/// JsonGroup constructor
		/// </summary>
		public JsonGroup()
		{
			// Used by serializers, which keep the id read from the stream.
			this.cmd = Command.None;
		}
		/// <summary>
		/// JsonGroup constructor
		/// </summary>
		public JsonGroup(string name, bool visible)
		{
			// The group id comes from the counter shared with pages, layers and entities.
			this.id = ++SEE2DData.counter;
			// Set before the setters below, so they leave it at Add.
			this.cmd = Command.Add;
			this.name = name;
			this.visible = visible;
			// Replaces the list created by the field initializer; its setter keeps Add.
			this.attributes = new List<JsonAttribute>();
		}
		/// <summary>
		/// Set attribute
		/// </summary>
		/// <param name="name">name of attribute</param>
		/// <param name="value">value of attribute</param>
		public void SetAttribute( string name, string value)
		{
			// Matches the name exactly; the first match has its value replaced.
			var attr = _attributes.FirstOrDefault(a=> a.name == name);
			if (attr != null)
			{
				// Editing an existing attribute does not mark the group as updated.
				attr.value = value;
				return;
			}
			_attributes.Add(new JsonAttribute(name,value));
		}
		/// <summary>
		/// set Update flag
		/// </summary>
		protected void setUpdateFlag()
		{
			// Add takes priority, so a new group stays marked for insertion.
			if (cmd != Command.Add) cmd = Command.Update;
		}
		public void Dispose()
		{

		}
	}
}
