/*
 * Describes one segment of a path: its kind, an arc radius and the points it passes through,
 * serialized as Type and Radius attributes plus a Points list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Xml = System.Xml;
using Runtime = System.Runtime;
using Ser = System.Xml.Serialization;
using System.Web.Script.Serialization;
using System.Drawing;

namespace SEE2DCommon
{
    /// <summary>
    /// Class for a Path
    /// </summary>
    public class JsonPathPoint
    {
        /// <summary>
        /// The radius starts at -99999999, the same value its DefaultValue attribute names, so
        /// XmlSerializer omits Radius until another value is set.
        /// </summary>
        protected double _r = -99999999;
        protected List<JsonPoint> _points = new List<JsonPoint>();

        /// <summary>
        /// Type of Path
        /// </summary>
        [DisplayName("Path Type")]
        [Description ("PathType")]
        [Ser.XmlAttribute("Type")]
        public PathType type { get; set; }

        /// <summary>
        /// Radius of Arc
        /// </summary>
        [DisplayName("Radius")]
        [Description("Radius of Arc")]
        [Ser.XmlAttribute("Radius")]
        [DefaultValue(-99999999)]
        public double r
        {
            get
            {
                return _r;
            }
            set
            {
                _r = value;
            }
        }

        /// <summary>
        /// List of JSON Point Objects
        /// </summary>
        [DisplayName("Points")]
        [Description("List of JsonPoint objects")]
        [Ser.XmlArray("Points"), Ser.XmlArrayItem("Point", typeof(JsonPoint))]
        public List<JsonPoint> positions { get; set; }

    }

}
