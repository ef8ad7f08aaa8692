/*
 * Describes a circle or circular arc entity by its center, radius and start and end angles in
 * degrees, with pen and brush settings inherited from JsonBrush. Each public setter stores its
 * backing field and then calls setUpdateFlag. The parameterized constructor writes the fields
 * directly, so building an entity that way calls no setter. Category, DisplayName and Description
 * control how a property grid shows each value, and XmlAttribute names the XML attribute it is
 * written to.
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
	public class JsonCircle : JsonBrush
    {
        /// <summary>
        /// Each entity class declares its own private _type, so this override always reports Circle
        /// whatever the base class holds.
        /// </summary>
        private EntityType _type = EntityType.Circle;

        [Description("Type of Entity")]
        public override EntityType type { get { return _type; } }

        protected double _x; // x position of center point
        [Category("Center Point"), DisplayName("X"), Description("Center Point X position"), XmlAttribute("X")]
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

        protected double _y; // y position of center point
        [Category("Center Point"), DisplayName("Y"), Description("Center Point Y position"), XmlAttribute("Y")]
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

        protected double _r; // radius
        [DisplayName("Radius"), Description("Radius of circle"), XmlAttribute("Radius")]
        public double r
        {
            get
            {
                return _r;
            }
            set
            {
                _r = value;
                setUpdateFlag();
            }
        }

        protected double _startangle; // for part of a circle - start angle
        [Category("Angles"), DisplayName("Start Angle"), Description("Start Angle of circular arc(in degrees)"), XmlAttribute("StartAngle")]
        [DefaultValue(0)]
        public double startangle
        {
            get
            {
                return _startangle;
            }
            set
            {
                _startangle = value;
                setUpdateFlag();
            }
        }

        /// <summary>
        /// XmlSerializer skips writing EndAngle when it equals the DefaultValue of 360. On reading,
        /// a missing attribute leaves this initializer in place, so the initializer and the
        /// attribute must stay equal or a round trip changes the arc.
        /// </summary>
        protected double _endangle = 360.0; // for part of a circle - end angle
        [Category("Angles"), DisplayName("End Angle"), Description("End Angle of circular arc(in degrees)"), XmlAttribute("EndAngle")]
        [DefaultValue(360)]
        public double endangle
        {
            get
            {
                return _endangle;
            }
            set
            {
                _endangle = value;
                setUpdateFlag();
            }
        }

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor; it leaves cmd and the pen and
        /// brush settings to the base class.
        /// </summary>
        public JsonCircle() { }
        /// <summary>
        /// Marks the new entity with Command.Add and takes pen width, colors, layer and styles from
        /// Defaults. With the default angles of 0 and 360 the result is a full circle.
        /// </summary>
        public JsonCircle(double x, double y, double radius, double startangle = 0, double endangle = 360) : base(Defaults.penWidth, Defaults.penColor, Defaults.brushColor, Defaults.Layer, Defaults.penStyle, Defaults.brushStyle)
        {
            cmd = Command.Add;
            _x = x;
            _y = y;
            _r = radius;
            _startangle = startangle;
            _endangle = endangle;
        }
    }
}
