/*
 * Describes an open polyline entity as an ordered list of points, with pen settings from JsonPen
 * and no brush. Points come from the constructor's list or from AddPoint, which rounds each
 * coordinate to float precision before storing it. The public points property is what the XML
 * attributes describe, and its setter calls setUpdateFlag.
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
    public class JsonPolyline : JsonPen
    {
        /// <summary>
        /// Own private copy per class, so the override reports Polyline.
        /// </summary>
        private EntityType _type = EntityType.Polyline;
        [Description("Type of Entity")]
        public override EntityType type { get { return _type; } }

        [ScriptIgnore]
        [XmlIgnore]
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

        public JsonPolyline() { }
        /// <summary>
        /// Stores the caller's list by reference, so outside changes to that list show up here.
        /// With a null list, AddPoint throws.
        /// </summary>
        public JsonPolyline(List<JsonPoint> points) : base(Defaults.penWidth, Defaults.penColor, Defaults.penStyle, Defaults.Layer)
        {
            cmd = Command.Add;
            _points = points;
        }

        /// <summary>
        /// The float cast rounds each coordinate to single precision. Appending here does not call
        /// setUpdateFlag, while replacing the whole list through points does.
        /// </summary>
        public void AddPoint(double x, double y)
        {
            _points.Add(new JsonPoint((double)(float)x, (double)(float)y));
        }
    }
}
