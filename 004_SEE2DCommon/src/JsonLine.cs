/*
 * Describes a straight line entity by its start and end points, with pen settings inherited from
 * JsonPen and no brush. Each coordinate is its own property and is written to XML as X1, Y1, X2
 * and Y2. Each setter calls setUpdateFlag after storing the value, while the parameterized
 * constructor sets the four fields directly and marks the entity for adding.
 */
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
	public class JsonLine : JsonPen
    {
        /// <summary>
        /// This field is initialized so that type returns the line-specific value.
        /// </summary>
        private EntityType _type = EntityType.Line;
        [Description("Type of Entity")]
        public override EntityType type { get { return _type; } }

        /// <summary>
        /// The start and end points are independent fields. A zero-length line, where both points
        /// are equal, is stored like any other line.
        /// </summary>
        protected double _x1; // x position start
        [Category("Start Point"), DisplayName("X"), Description("Start Point X position"), XmlAttribute("X1")]
        public double x1
        {
            get
            {
                return _x1;
            }
            set
            {
                _x1 = value;
                setUpdateFlag();
            }
        }

        protected double _y1; // y position start
        [Category("Start Point"), DisplayName("Y"), Description("Start Point Y position"), XmlAttribute("Y1")]
        public double y1
        {
            get
            {
                return _y1;
            }
            set
            {
                _y1 = value;
                setUpdateFlag();
            }
        }

        protected double _x2; // x position end
        [Category("End Point"), DisplayName("X"), Description("End Point X position"), XmlAttribute("X2")]
        public double x2
        {
            get
            {
                return _x2;
            }
            set
            {
                _x2 = value;
                setUpdateFlag();
            }
        }

        protected double _y2; // y position end
        [Category("End Point"), DisplayName("Y"), Description("End Point Y position"), XmlAttribute("Y2")]
        public double y2
        {
            get
            {
                return _y2;
            }
            set
            {
                _y2 = value;
                setUpdateFlag();
            }
        }

        public JsonLine() { }
        /// <summary>
        /// JsonPen's constructor takes the layer last, after the pen style. In the JsonBrush
        /// constructors used by JsonCircle and JsonEllipse, the layer comes before the styles, so
        /// keep each argument order as it stands when editing.
        /// </summary>
        public JsonLine(double x1, double y1, double x2, double y2) : base(Defaults.penWidth, Defaults.penColor, Defaults.penStyle, Defaults.Layer)
        {
            cmd = Command.Add;
            _x1 = x1;
            _y1 = y1;
            _x2 = x2;
            _y2 = y2;
        }
    }
}
