/*
 * Describes a path entity as a start point followed by an ordered list of segments, with pen and
 * brush settings from JsonBrush. Each JsonPathPoint in the list holds a PathType and the positions
 * that segment needs. A line has one position, an arc two positions plus a radius, a Bezier three
 * positions and a quadratic two positions. Callers build the shape by constructing it at the start
 * point and then calling the Add methods in drawing order. The list is written to XML as Points
 * with one Point element per segment.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Drawing.Drawing2D;
using System;
using System.Drawing;
using System.CodeDom;
using System.Web.Script.Serialization;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace SEE2DCommon
{
    public class JsonPath : JsonBrush
    {
        /// <summary>
        /// Own private copy per class, so the override reports Path.
        /// </summary>
        private EntityType _type = EntityType.Path;

        [Description("Type of Entity")]
        public override EntityType type { get { return _type; } }

        protected double _x;
        [Category("Start Point"), DisplayName("X"), Description("Start Point X position"), XmlAttribute("X")]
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

        protected double _y;
        [Category("Start Point"), DisplayName("Y"), Description("Start Point Y position"), XmlAttribute("Y")]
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
        /// Starts as an empty list, so the Add methods work on a new path without any setup.
        /// Replacing the whole list through the setter calls setUpdateFlag.
        /// </summary>
        protected List<JsonPathPoint> _points = new List<JsonPathPoint>();
        [DisplayName("Points"), Description("List of Point objects"), XmlArray("Points"), XmlArrayItem("Point", typeof(JsonPathPoint))]
        public List<JsonPathPoint> points
        {
            get
            {
                return _points;
            }
            set
            {
                _points = value;
                setUpdateFlag();
            }
        }

        public JsonPath() { }
        /// <summary>
        /// Assigns through the x and y setters, so unlike the other shapes this constructor calls
        /// setUpdateFlag twice. The base call passes pen and brush settings but no layer argument.
        /// </summary>
        public JsonPath(double x, double y) : base(Defaults.penWidth, Defaults.penColor, Defaults.brushColor, Defaults.penStyle, Defaults.brushStyle)
        {
            cmd = Command.Add;
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// A line segment carries a single position. The Add methods append to _points directly and
        /// do not call setUpdateFlag.
        /// </summary>
        public void AddLine(double x, double y)
        {
            _points.Add(new JsonPathPoint()
            {
                positions = new List<JsonPoint> { new JsonPoint(x, y) },
                type = PathType.Line
            });
        }

        /// <summary>
        /// An arc segment carries two positions plus a radius stored in r. The other segment types
        /// leave r unset.
        /// </summary>
        public void AddArc(double x1, double y1, double x2, double y2, double radius)
        {
            _points.Add(new JsonPathPoint()
            {
                positions = new List<JsonPoint> { new JsonPoint(x1, y1), new JsonPoint(x2, y2) },
                r = radius,
                type = PathType.Arc
            });
        }

        /// <summary>
        /// A Bezier segment carries three positions, kept in the order they are passed.
        /// </summary>
        public void AddBezier(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            _points.Add(new JsonPathPoint()
            {
                positions = new List<JsonPoint> { new JsonPoint(x1, y1), new JsonPoint(x2, y2), new JsonPoint(x3, y3) },
                type = PathType.Bezier
            });
        }

        /// <summary>
        /// A quadratic segment carries two positions and no radius.
        /// </summary>
        public void AddQuadratic(double x1, double y1, double x2, double y2)
        {
            _points.Add(new JsonPathPoint()
            {
                positions = new List<JsonPoint> { new JsonPoint(x1, y1), new JsonPoint(x2, y2) },
                type = PathType.Quadratic
            });
        }
    }
}
