/*
 * Describes a rectangle entity by its center, height, width and angle, on a layer from Defaults,
 * and derives from JsonEntity rather than JsonBrush or JsonPen. Each setter calls setUpdateFlag,
 * and both parameterized constructors store x and y directly as the center. Its fields match
 * JsonImage's, but it has no image data.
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
	public class JsonRectangle : JsonEntity
    {
        /// <summary>
        /// Own private copy per class, so the override reports Rectangle.
        /// </summary>
        private EntityType _type = EntityType.Rectangle;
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

        protected double _h; // height of image rectangle
        [Category("Dimensions"), DisplayName("Height"), Description("Height of image"), XmlAttribute("Height")]
		public double h
        {
            get
            {
                return _h;
            }
            set
            {
                _h = value;
                setUpdateFlag();
            }
        }

        protected double _w; // width of image rectangle
        [Category("Dimensions"), DisplayName("Width"), Description("Width of image"), XmlAttribute("Width")]
        public double w
		{
            get
            {
                return _w;
            }
            set
            {
                _w = value;
                setUpdateFlag();
            }
        }

        /// <summary>
        /// The stored angle has no default attribute or range check, so XML always carries an Angle
        /// value, even when it is 0.
        /// </summary>
        protected double _a; // angle of the image
        [DisplayName("Angle"), Description("Angle of image"), XmlAttribute("Angle")]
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

        public JsonRectangle() { }
        /// <summary>
        /// Unlike JsonImage, x and y are stored unchanged as the center. With x = 10 and width =
        /// 20, _x stays 10 rather than becoming 20, so a caller using a top-left corner must add
        /// half the size itself.
        /// </summary>
        public JsonRectangle(double x, double y, double width, double height, string base64data, double angle = 0.0) : base(Defaults.Layer)
        {
            cmd = Command.Add;
            _x = x;
            _y = y;
            _h = height;
            _w = width;
            _a = angle;
        }

        /// <summary>
        /// Uses the same field assignments as the overload above, but without a string parameter.
        /// Only the layer comes from Defaults.
        /// </summary>
        public JsonRectangle(double x, double y, double width, double height, double angle = 0.0) : base(Defaults.Layer)
        {
            cmd = Command.Add;
            _x = x;
            _y = y;
            _h = height;
            _w = width;
            _a = angle;
        }
    }
}
