/*
 * Describes a port on a symbol as a point with an integer index, on a layer, with no pen or brush
 * settings. Each setter calls setUpdateFlag. The parameterized constructor fills the fields
 * directly and marks the port for adding.
 */
using System.Xml.Serialization;
using System.Drawing.Drawing2D;
using System;
using System.Drawing;
using System.CodeDom;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Drawing.Printing;

namespace SEE2DCommon
{
    public class JsonPort : JsonEntity
    {
        /// <summary>
        /// Own private copy per class, so the override reports Port.
        /// </summary>
        private EntityType _type = EntityType.Port;

        [Description("Type of Entity")]
        public override EntityType type { get { return _type; } }

        protected double _x; // x position of symbol port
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

        protected double _y; // y position of symbol port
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
        /// The index gives the port's order among the symbol's ports. Nothing here checks that the
        /// index is unique or non-negative.
        /// </summary>
        protected int _index; // order of symbol port
        [DisplayName("Index"), Description("Index of port"), XmlAttribute("Index")]
        public int index
		{
            get
            {
                return _index;
            }
            set
            {
                _index = value;
                setUpdateFlag();
            }
        }

        public JsonPort() { }
        /// <summary>
        /// When index is not given it defaults to 0. Only the layer is taken from Defaults, because
        /// ports carry no pen or brush.
        /// </summary>
        public JsonPort(double x, double y, int index = 0) : base(Defaults.Layer)
        {
            cmd = Command.Add;
            _x = x;
            _y = y;
            _index = index;
        }
    }
}
