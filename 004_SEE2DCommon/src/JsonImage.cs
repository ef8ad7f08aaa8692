/*
 * Describes a placed image by its center, width, height and angle, and holds the picture as a
 * base64 text string written as the element's text content. Both constructors take a top-left
 * corner and convert it to the stored center by adding half the size. One constructor stores a
 * given string as it is. The other encodes a System.Drawing.Image as PNG and prefixes it so the
 * result is a data URI. As in the other entities, setters call setUpdateFlag and constructors
 * write the fields directly.
 */
using System.Xml.Serialization;
using System.Linq;
using System.Drawing.Drawing2D;
using System;
using System.Drawing;
using System.CodeDom;
using System.Web.Script.Serialization;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.IO;

namespace SEE2DCommon
{
	public class JsonImage : JsonEntity
    {
        /// <summary>
        /// Own private copy per class, so the override reports Image.
        /// </summary>
        private EntityType _type = EntityType.Image;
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

        /// <summary>
        /// Starts as an empty string rather than null. XmlText makes it the element content rather
        /// than an attribute.
        /// </summary>
        protected string _data = "";
        [DisplayName("Data"), Description("Base64 Stream of image"), XmlText]
        public string data
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
                setUpdateFlag();
            }
        }

        public JsonImage() { }
        /// <summary>
        /// Converts the top-left corner to the center. With x = 10 and width = 20, _x becomes 10 +
        /// 20 / 2 = 20. The string is stored exactly as given, and no data URI prefix is added
        /// here.
        /// </summary>
        public JsonImage(double x, double y, double width, double height, string base64data, double angle = 0.0) : base(Defaults.Layer)
        {
            cmd = Command.Add;
            _x = x + width / 2;
            _y = y + height / 2;
            _h = height;
            _w = width;
            _a = angle;
            _data = base64data;
        }

        /// <summary>
        /// Uses the same center conversion as the string overload. image must not be null, because
        /// image.Save is called on it.
        /// </summary>
        public JsonImage(double x, double y, double width, double height, System.Drawing.Image image, double angle = 0.0) : base(Defaults.Layer)
        {
            cmd = Command.Add;
            _x = x + width / 2;
            _y = y + height / 2;
            _h = height;
            _w = width;
            _a = angle;

            // ToArray copies the encoded bytes out of the stream, so the string is built before
            // the using block disposes the stream.
            using (MemoryStream ms = new MemoryStream())
            {
                // Saves as PNG, so the bytes match the format stated in the prefix below.
                image.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                string base64data = System.Convert.ToBase64String(ms.ToArray());
                // The stored value has the form "data:image/png;base64," followed by the encoded
                // bytes.
                _data = "data:image/png;base64," + base64data;
            }
        }
    }
}
