/*
 * Holds a reusable block definition: a name, child entities, named options, a set of rotation
 * angles and name/value attributes. Add numbers each entity from the shared SEE2DData.counter.
 * AddOption and AddRotation refuse duplicates, and SetAttribute updates or appends by exact name.
 * Unlike the entity classes, a block carries no command flag, and none of its setters track
 * changes.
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
    public class JsonBlock : IDisposable
    {
        /// <summary>
        /// All four lists start empty, so adding to them never needs a null check.
        /// </summary>
        protected List<JsonEntity> _entities = new List<JsonEntity>();
        protected List<JsonOption> _options = new List<JsonOption>();
        protected List<Double> _rotations = new List<Double>();
        protected List<JsonAttribute> _attributes = new List<JsonAttribute>();

        /// <summary>
        /// Type of Entity
        /// </summary>
        [Description("Type of Entity")]
        public EntityType type { get { return EntityType.Block; } }

        /// <summary>
        /// Name of block
        /// </summary>
        [DisplayName("Name")]
        [ReadOnly(true)]
        [Description("Name of block")]
        [Ser.XmlAttribute("Name")]
        public String name { get; set; }

        /// <summary>
        /// List of JsonEntity objects
        /// </summary>
        [Browsable(false)]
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
        /// List of JsonOption objects
        /// </summary>
        [Browsable(false)]
        [Ser.XmlArray("Options"), Ser.XmlArrayItem("Option", typeof(JsonOption))]
        public List<JsonOption> options { get { return _options; } set { _options = value; } }

        /// <summary>
        /// List of Rotation Angles
        /// </summary>
        [Browsable(false)]
        [Ser.XmlArray("Rotations")]
        public List<Double> rotations { get { return _rotations; } set { _rotations = value; } }

        /// <summary>
        /// List of JsonAttribute objects
        /// </summary>
        [DisplayName("Attributes")]
        [Browsable(false)]
        [Description("List of JsonAttribute objects")]
        [Ser.XmlArray("Attributes"), Ser.XmlArrayItem("Attribute", typeof(JsonAttribute))]
        public List<JsonAttribute> attributes { get { return _attributes; } set { _attributes = value; } }


        /// <summary>
        /// Used by XmlSerializer; the name stays null until it is set.
        /// </summary>
        public JsonBlock()
        {

        }

        public JsonBlock(String name)
        {
            this.name = name;
        }

        // Methods

        public void Add(JsonEntity entity)
        {
            // Same id rule as JsonSymbol.Add: the shared counter is pre-incremented, and its new
            // value overwrites the entity's id.
            entity.id = ++SEE2DData.counter;
            _entities.Add(entity);
        }

        public JsonOption AddOption(String name)
        {
            // Rejects the name when an existing option has the same name ignoring case, or when it
            // is "no option" in any case. Example: with "Large" present, AddOption("LARGE") and
            // AddOption("No Option") both return null, while AddOption("Small") returns the new
            // option.
            if (_options.Count(x => x.name.ToLower() == name.ToLower()) == 0 && name.ToLower() != "no option")
            {
                JsonOption op = new JsonOption(name);
                _options.Add(op);
                // Returns the created option so the caller can fill it in directly.
                return op;
            }
            return null;
        }

        public void AddRotation(Double angle)
        {
            // Duplicates are found by exact double equality, so 90 is stored once, but 90.0000001
            // counts as a separate angle; angles keep the order in which they were first added.
            if (_rotations.Count(x => x == angle) == 0)
            {
                _rotations.Add(angle);
            }
        }

        public void SetAttribute(String name, String value)
        {
            // Exact, case-sensitive upsert, like the other SetAttribute methods; "name" is stored
            // as an ordinary attribute.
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

        /// <summary>
        /// No resources are held, so there is nothing to release.
        /// </summary>
        public void Dispose()
        {

        }

    }
}
