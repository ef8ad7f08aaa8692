/*
 * Holds a named group of drawing entities for XmlSerializer, which writes the name as a Name
 * attribute and the entities under an Entities element. Each item's element name (Text, Line,
 * Circle and so on) records its concrete JsonEntity subtype, so reading it back restores that
 * type.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.ComponentModel;
using System.Collections.Generic;

namespace SEE2DCommon {
    public class JsonOption : IDisposable {
        #region implementation properties
        [DisplayName("Name")]
        [ReadOnly(true), Description("Name of option")]
        [XmlAttribute("Name")]
        public string name { get; set; }
        /// <summary>
        /// XmlSerializer can write only the JsonEntity subtypes listed here; it throws on any other
        /// subtype in the list.
        /// </summary>
        [Browsable(false)]
        [XmlArray("Entities"), XmlArrayItem("Text", typeof(JsonText))]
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
        [XmlArrayItem("TextTextFormular", typeof(JsonTextFormular))]
        [XmlArrayItem("TextTextScript", typeof(JsonTextScript))]
        [XmlArrayItem("Rectangle", typeof(JsonRectangle))]
        [XmlArrayItem("Dimension", typeof(JsonDimension))]
        [XmlArrayItem("Arrow", typeof(JsonArrow))]
        public List<JsonEntity> entities { get { return _entities; } set { _entities = value; } }
        /// <summary>
        /// Starts empty so Add works at once; setting the property to null makes later Add calls
        /// throw.
        /// </summary>
        protected List<JsonEntity> _entities = new List<JsonEntity>();
        #endregion
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create instances while
        /// reading.
        /// </summary>
        public JsonOption() { }
        public JsonOption(string name) {
            this.name = name;
        }
        /// <summary>
        /// Appends in call order, with no null or duplicate check.
        /// </summary>
        public void Add(JsonEntity entity) {
            _entities.Add(entity);
        }
        public void Dispose() { }

    }
}
