/*
 * Defines two XML-serializable drawing records. The first is a link between numbered ports on two
 * entities. The second is an arrow shape with a start point, size, angle, direction and head
 * style. Every public property maps to an XML attribute, and most carry DisplayName, Description
 * and sometimes Category attributes for labelled display. JsonArrow builds on JsonBrush: each of
 * its geometry setters stores the value and then calls setUpdateFlag, while its full constructor
 * writes the backing fields directly and sets cmd to Command.Add.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace SEE2DCommon
{
    /// <summary>
    /// Plain holder with no update tracking: setters store values as given with no range checks, so
    /// negative indices or ids pass through unchanged.
    /// </summary>
    public class JsonPortConnection
    {
        [ DisplayName("Start Port Index")]
        [Description("Index of start port")]
        [XmlAttribute("StartPortIndex")]
        public int startportindex { get { return _startportindex; }
            set { _startportindex = value; } }
        protected int _startportindex = 0;

        [ DisplayName("Start Port Entity Id")]
        [Description("Id of start port containing entity")]
        [XmlAttribute("StartPortEntityId")]
        public int startportentityid { get { return _startportentityid; }
            set { _startportentityid = value; } }
        protected int _startportentityid = 0;

        [ DisplayName("Index")]
        [Description("Index of end port")]
        [XmlAttribute("EndPortIndex")]
        public int endportindex { get { return _endportindex; }
            set { _endportindex = value; } }
        protected int _endportindex = 0;

        [ DisplayName("End Port Entity Id")]
        [Description("Id of end port containing entity")]
        [XmlAttribute("EndPortEntityId")]
        public int endportentityid { get { return _endportentityid; } 
            set { _endportentityid = value; } }
        protected int _endportentityid = 0;

        [ DisplayName("No of Connections")]
        [Description("Number of Connections between ports")]
        [XmlAttribute("NoOfConnections")]
        public int connectioncount { get { return _connectioncount; } 
            set { _connectioncount = value; } }
        /// <summary>
        /// Starts at 1 rather than 0, so an instance made by the parameterless constructor, which
        /// XML deserialization uses, counts one connection unless a NoOfConnections attribute
        /// overrides it.
        /// </summary>
        protected int _connectioncount = 1;

        public JsonPortConnection()
        {
        }

        /// <summary>
        /// Entity ids come first and are required, while port indices and the count are optional;
        /// for example new JsonPortConnection(5, 9) links port 0 of entity 5 to port 0 of entity 9
        /// with one connection.
        /// </summary>
        public JsonPortConnection(int StartPortEntityId, int EndPortEntityId, int StartPortIndex = 0, int EndPortIndex = 0, int Connections = 1)
        {
            _startportentityid = StartPortEntityId;
            _startportindex = StartPortIndex;
            _endportentityid = EndPortEntityId;
            _endportindex = EndPortIndex;
            _connectioncount = Connections;
        }
    }

    public class JsonArrow : JsonBrush
    {
        [ XmlAttribute("X")]
        [DisplayName("X")]
        [Description("Start Point X position")]
        [Category("Start Point")]
        public double x { get { return _x; }
            // Each setter stores first and then calls setUpdateFlag, so the flag call happens on
            // every assignment, even when the new value equals the old one.
            set { _x = value; setUpdateFlag(); } }
        protected double _x = 0;

        [ XmlAttribute("Y")]
        [DisplayName("Y")]
        [Description("Start Point Y position")]
        [Category("Start Point")]
        public double y { get { return _y; }
            set { _y = value; setUpdateFlag(); } }
        protected double _y = 0;

        /// <summary>
        /// DefaultValue(0.0) matches the field's 0: the XML serializer omits the attribute
        /// only when the value is 0, and a missing attribute then reads back as 0.
        /// </summary>
        [ XmlAttribute("Height")]
        [DefaultValue(0.0)]
        [DisplayName("Height")]
        [Description("Height of arrow")]
        [Category("Dimensions")]
        public double h { get { return _h; }
            set { _h = value; setUpdateFlag(); } }
        protected double _h = 0;

        [XmlAttribute("Width")]
        [DisplayName("Width")]
        [Description("Width of arrow")]
        [Category("Dimensions")]
        public double w { get { return _w; }
            set { _w = value; setUpdateFlag(); } }
        /// <summary>
        /// Width has no DefaultValue, so unlike Height it is written to XML even when it is 0.
        /// </summary>
        protected double _w = 0;

        [XmlAttribute("Angle")]
        [DisplayName("Angle")]
        [Description("Angle of arrow")]
        public double a { get { return _a; }
            set { _a = value; setUpdateFlag(); } }
        protected double _a = 0;

        [ XmlAttribute("Direction")]
        [DisplayName("Direction")]
        [Description("Direction of arrow")]
        public ArrowDirection direction { get { return _direction; }
            set { _direction = value; setUpdateFlag(); } }
        /// <summary>
        /// Direction starts as Horizontal and head as Single, the first member of each enum.
        /// </summary>
        protected ArrowDirection _direction = ArrowDirection.Horizontal;

        [ XmlAttribute("Head")]
        [DisplayName("Head")]
        [Description("Head of arrow")]
        public ArrowHead head { get { return _head; }
            set { _head = value; setUpdateFlag(); } }
        protected ArrowHead _head = ArrowHead.Single;

        [Description("Type of Entity")]
        public override EntityType type { get { return _type; } }
        EntityType _type = EntityType.Arrow;

        public JsonArrow()
        {
        }

        /// <summary>
        /// Parameters take width before height, while the fields are assigned h before w; pen,
        /// brush and layer settings come from Defaults through the base constructor.
        /// </summary>
        public JsonArrow(double x, double y, double width, double height, ArrowDirection direction, ArrowHead head, double angle = 0)
            : base(Defaults.penWidth, Defaults.penColor, Defaults.brushColor, Defaults.Layer, Defaults.penStyle, Defaults.brushStyle)
        {
            // Marks the new arrow as an addition. The fields below are set directly rather than
            // through the properties, so setUpdateFlag is not called during construction.
            cmd = Command.Add;
            _x = x;
            _y = y;
            _h = height;
            _w = width;
            _direction = direction;
            _head = head;
            _a = angle;
        }
    }
}
