/*
 * Describes a text entity that also carries the integer Id of a JsonPage. Position, text and
 * styles all come from JsonText, and this class only adds pageId and reports its own entity type.
 */
using System.Xml.Serialization;
using System.Drawing.Drawing2D;
using System;
using System.CodeDom;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace SEE2DCommon
{
    public class JsonPageReference : JsonText
    {
        /// <summary>
        /// Own private copy, so the override reports PageReference instead of JsonText's Text.
        /// </summary>
        private EntityType _type = EntityType.PageReference;

        [Description("Type of Entity")]
        public override EntityType type { get { return _type; } }

        protected int _pageId;
        [DisplayName("Page Id"), Description("JsonPage object Id"), XmlAttribute("PageId")]
        public int pageId
		{
            get
            {
                return _pageId;
            }
            set
            {
                _pageId = value;
                setUpdateFlag();
            }
        }

        public JsonPageReference() { }
        /// <summary>
        /// The base constructor fills in the position, text, height, angle and text defaults first,
        /// and then the page Id is stored. Height 3.5 matches JsonText's own default.
        /// </summary>
        public JsonPageReference(double x, double y, string text, int pageid, double height = 3.5, double angle = 0) : base(x, y, text, height, angle)
		{
            cmd = Command.Add;
            _pageId = pageid;
        
		}
    }
}
