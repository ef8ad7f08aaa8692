/*
 * Describes a closed polygon entity as an ordered list of points, with pen and brush settings from
 * JsonBrush. The points can be given all at once to the constructor or appended one at a time with
 * AddPoint. AddPoint rounds each coordinate to float precision before storing it.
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
	public class JsonPolygon : JsonBrush
    {
        /// <summary>
        /// Own private copy per class, so the override reports Polygon.
        /// </summary>
        private EntityType _type = EntityType.Polygon;
        [Description("Type of Entity")]
        public override EntityType type { get { return _type; } }

        protected List<JsonPoint> _points = new List<JsonPoint>();
        [DisplayName("Points"), Description("List of JsonPoint objects"), XmlArray("Points"), XmlArrayItem("Point", typeof(JsonPoint))]
		public List<JsonPoint> points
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

        public JsonPolygon() { }
        /// <summary>
        /// Keeps a reference to the caller's list rather than a copy, so later AddPoint calls also
        /// change that list. If null is passed, AddPoint throws.
        /// </summary>
        public JsonPolygon(List<JsonPoint> points) : base(Defaults.penWidth, Defaults.penColor, Defaults.brushColor, Defaults.penStyle, Defaults.brushStyle)
        {
            cmd = Command.Add;
            _points = points;
        }

        /// <summary>
        /// The float cast rounds each coordinate to single precision. For example, 0.1 is stored as
        /// 0.100000001490116..., so a value read back may differ slightly from the one passed in.
        /// </summary>
        public void AddPoint(double x, double y)
        {
            _points.Add(new JsonPoint((double)(float)x,(double)(float)y));
        }
    }
}
