/*
 * Describes a text entity that carries a formula string in a Formular attribute, on top of
 * JsonText's position and style. The constructor passes "." as the base text and stores the
 * formula separately.
 */
using System.Xml.Serialization;
using System.Drawing.Drawing2D;
using System;
using System.CodeDom;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace SEE2DCommon
{
	public class JsonTextFormular : JsonText
    {
        /// <summary>
        /// Own private copy, so the override reports TextFormular.
        /// </summary>
        private EntityType _type = EntityType.TextFormular;

        [Description("Type of Entity")]
        public override EntityType type { get { return _type; } }

        protected string _formular = "";
        [Category("Formular"), DisplayName("Formular"), Description("Text Formular"), XmlAttribute("Formular")]
        public string formular
        {
            get
            {
                return _formular;
            }
            set
            {
                _formular = value;
                setUpdateFlag();
            }
        }

        public JsonTextFormular() { }
        /// <summary>
        /// JsonText sets position, height, angle and text defaults first, and then the formula
        /// string is stored as given.
        /// </summary>
        public JsonTextFormular(double x, double y, string formular, double height = 3.5, double angle = 0) : base(x, y, ".", height, angle)
		{
            cmd = Command.Add;
            _formular = formular;
		}
    }
}
