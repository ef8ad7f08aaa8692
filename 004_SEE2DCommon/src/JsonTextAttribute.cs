/*
 * Describes a text entity that refers to an attribute by type and name, and inherits all text
 * position and style settings from JsonText. The constructor passes "." as the base text and keeps
 * the attribute type and name in fields of their own. Both setters call setUpdateFlag.
 */
using System.Xml.Serialization;
using System.Drawing.Drawing2D;
using System;
using System.CodeDom;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace SEE2DCommon
{
    public class JsonTextAttribute : JsonText
    {
        /// <summary>
        /// Own private copy, so the override reports TextAttribute.
        /// </summary>
        private EntityType _type = EntityType.TextAttribute;

        [Description("Type of Entity")]
        public override EntityType type { get { return _type; } }

        /// <summary>
        /// Private rather than protected like the other backing fields, so subclasses can only
        /// reach it through attType.
        /// </summary>
        private AttType _attType;
        [Category("Attribute"), DisplayName("Type"), Description("Type of attribute reference"), XmlAttribute("AttributeType")]
        public AttType attType
		{
            get
            {
                return _attType;
            }
            set
            {
                _attType = value;
                setUpdateFlag();
            }
        }

        protected string _attName = "";
        [Category("Attribute"), DisplayName("Name"), Description("Name of attribute"), XmlAttribute("AttributeName")]
        public string attName
		{
            get
            {
                return _attName;
            }
            set
            {
                _attName = value;
                setUpdateFlag();
            }
        }

        public JsonTextAttribute() { }
        /// <summary>
        /// The base text is set to a single period, and the attribute name and type are stored
        /// separately after JsonText has applied its defaults.
        /// </summary>
        public JsonTextAttribute(double x, double y, AttType attType, string attName, double height = 3.5, double angle = 0) : base(x, y, ".", height, angle)
		{
            cmd = Command.Add;
            _attName = attName;
            _attType = attType;
		}
    }
}
