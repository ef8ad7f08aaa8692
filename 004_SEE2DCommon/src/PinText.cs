/*
 * Two small XML-serializable value holders: a text placement made of rotation, position, angle and
 * alignment, and a named point. Each has a parameterless constructor for deserialization alongside
 * one that fills its properties.
 */
using System.Xml.Serialization;

namespace SEE2DCommon
{
    public class JsonTextRotation
    {
        [XmlAttribute("Rotation")]
        public double rotation { get; set; }

        [XmlAttribute("X")]
        public double x { get; set; }

        [XmlAttribute("Y")]
        public double y { get; set; }

        [XmlAttribute("Angle")]
        public double angle { get; set; }

        [XmlAttribute("Alignment")]
        public TextAlign align { get; set; }

        public JsonTextRotation()
        {
        }

        public JsonTextRotation(double rotation, double x, double y, double angle, TextAlign? align)
        {
            this.rotation = rotation;
            this.x = x;
            this.y = y;
            this.angle = angle;
            // A null align leaves the property at its default, TextAlign.LeftBottom, the enum's 0
            // value.
            if (align.HasValue)
                this.align = align.Value;
        }
    }

    public class Dimension
    {
        [XmlAttribute("Name")]
        public string name { get; set; }

        [XmlAttribute("X")]
        public double x { get; set; }

        [XmlAttribute("Y")]
        public double y { get; set; }

        public Dimension()
        {
        }

        public Dimension(string Name, double X, double Y)
        {
            name = Name;
            x = X;
            y = Y;
        }
    }
}
