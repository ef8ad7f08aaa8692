/*
 * Describes an ellipse or elliptical arc entity by its center, two axis lengths, a rotation angle
 * and start and end angles, with pen and brush settings inherited from JsonBrush. Each setter
 * stores its field and then calls setUpdateFlag. The parameterized constructor fills the fields
 * directly and marks the entity for adding. The attributes give each value a property grid label
 * and an XML attribute name. The axis values appear in the grid as "X" and "Y" but are written to
 * XML as Width and Height.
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
    public class JsonEllipse : JsonBrush
    {
        /// <summary>
        /// Own private copy per class, so the override reports Ellipse.
        /// </summary>
        private EntityType _type = EntityType.Ellipse;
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

        /// <summary>
        /// In the property grid this value shows as "X" under Axes, and in XML it is the Width
        /// attribute. Code that reads either form must map it back to a.
        /// </summary>
        protected double _a; // a of ellipse
        [Category("Axes"), DisplayName("X"), Description("Width in X direction"), XmlAttribute("Width")]
        public double a
        {
            get
            {
                return _a;
            }
            set
            {
                _a = value;
                setUpdateFlag();
            }
        }

        /// <summary>
        /// In the property grid this value shows as "Y" under Axes, and in XML it is the Height
        /// attribute.
        /// </summary>
        protected double _b; // b of ellipse
        [Category("Axes"), DisplayName("Y"), Description("Height in Y direction"), XmlAttribute("Height")]
        public double b
        {
            get
            {
                return _b;
            }
            set
            {
                _b = value;
                setUpdateFlag();
            }
        }

        /// <summary>
        /// Kept apart from startangle and endangle, so setting one of them does not change this
        /// value. All three are plain doubles in degrees, with no range check.
        /// </summary>
        protected double _angle; // angle of ellipse
        [Category("Angles"), DisplayName("Angle"), Description("Angle of elliptical arc(in degrees)"), XmlAttribute("Angle")]
        [DefaultValue(0)]
        public double angle
        {
            get
            {
                return _angle;
            }
            set
            {
                _angle = value;
                setUpdateFlag();
            }
        }

        protected double _startangle; // for part of a ellipse - start angle
        [Category("Angles"), DisplayName("Start Angle"), Description("Start Angle of elliptical arc(in degrees)"), XmlAttribute("StartAngle")]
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
        /// The 360 initializer must match DefaultValue(360). XmlSerializer omits an equal value
        /// when writing and keeps the initializer when the attribute is missing.
        /// </summary>
        protected double _endangle = 360.0; // for part of a ellipse - end angle
        [Category("Angles"), DisplayName("End Angle"), Description("End Angle of elliptical arc(in degrees)"), XmlAttribute("EndAngle")]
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

        public JsonEllipse() { }
        /// <summary>
        /// Marks the entity with Command.Add and takes pen and brush settings and the layer from
        /// Defaults. With the defaults angle 0, start 0 and end 360, the entity is a whole ellipse
        /// that is not rotated.
        /// </summary>
        public JsonEllipse(double x, double y, double a, double b, double angle = 0, double startangle = 0, double endangle = 360) : base(Defaults.penWidth, Defaults.penColor, Defaults.brushColor, Defaults.Layer, Defaults.penStyle, Defaults.brushStyle)
        {
            cmd = Command.Add;
            _x = x;
            _y = y;
            _a = a;
            _b = b;
            _angle = angle;
            _startangle = startangle;
            _endangle = endangle;
        }
    }
}
