using System.Windows.Media;
using SeePropertyCard.Api.Extensions;
using System.Xml;

namespace SeePropertyCard.Api
{
    /// <summary>
    /// The <see cref="ColorProperty"/> class.
    /// </summary>
    public class ColorProperty : Property<Color?>
    {
        internal ColorProperty(ApiDocument document)
            : base(document)
        {

        }

        #region Not Serialized Members

        /// <summary>
        /// The palette flags are shared with the *Enabled aliases below, so both names read and
        /// write the same field.
        /// </summary>
        private bool _CustomColors = true;

        /// <summary>
        /// Gets or sets a value indicating whether the CustomColors pallet is enabled.
        /// </summary>
        /// <value></value>
        public bool CustomColors
        {
            get { return _CustomColors; }
            set { _CustomColors = value; }
        }

        private bool _SystemColors = true;

        /// <summary>
        /// Gets or sets a value indicating whether the SystemColors pallet is enabled.
        /// </summary>
        /// <value></value>
        public bool SystemColors
        {
            get { return _SystemColors; }
            set { _SystemColors = value; }
        }

        private bool _WebColors = true;

        /// <summary>
        /// Gets or sets a value indicating whether the WebColors pallet is enabled.
        /// </summary>
        /// <value></value>
        public bool WebColors
        {
            get { return _WebColors; }
            set { _WebColors = value; }
        }

        /// <summary>
        /// Gets the type of the property.
        /// </summary>
        public override PropertyType PropertyType
        {
            get { return PropertyType.ColorProperty; }
        }

        /// <summary>
        /// Gets a value, indicating if editor value changes require a commit
        /// immediately when edit value changes.
        /// </summary>
        /// <value></value>
        public override bool IsEditorValueImmediateCommitRequired
        {
            get { return true; }
        }
        #endregion

        #region Additional Prefix Tags
        // These need the additional tags

        /// <summary>
        /// Gets or sets a value indicating whether CustomColor is enabled.
        /// </summary>
        public bool CustomColorsEnabled
        {
            get { return _CustomColors; }
            set { _CustomColors = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether SystemColors is enabled.
        /// </summary>
        public bool SystemColorsEnabled
        {
            get { return _SystemColors; }
            set { _SystemColors = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether WebColors is enabled.
        /// </summary>
        public bool WebColorsEnabled
        {
            get { return _WebColors; }
            set { _WebColors = value; }
        }
        #endregion

        internal override bool CanSerializeDefinitionSettings
        {
            get
            {
                return true;
            }
        }
        #region XML Serialize / Deserialize
        internal override void OnDeserializeDefinitionSettings(ref XmlElement element)
        {
            base.OnDeserializeDefinitionSettings(ref element);

            // Each palette defaults to enabled when its attribute is missing.
            _CustomColors = element.XGetAttribute("CustomColorsEnabled", true);
            _SystemColors = element.XGetAttribute("SystemColorsEnabled", true);
            _WebColors = element.XGetAttribute("WebColorsEnabled", true);
        }

        internal override void OnSerializeDefinitionSettings(ref XmlElement element)
        {
            base.OnSerializeDefinitionSettings(ref element);

            element.XSetAttribute("CustomColorsEnabled", _CustomColors);
            element.XSetAttribute("SystemColorsEnabled", _SystemColors);
            element.XSetAttribute("WebColorsEnabled", _WebColors);
        }
        #endregion

        /// <summary>
        /// Implemented in derived classes. This function set the value that was converted from string.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        protected override Color? ConvertValueFromString(string value)
        {
            return ColorExtensions.FromString(value);
        }
        /// <summary>
        /// Implemented in derived classes. This function converts _Value into a string.
        /// </summary>
        /// <param name="value">
        /// Value to convert.
        /// </param>
        /// <returns>
        /// String representation of value.
        /// </returns>
        protected override string ConvertValueToString(Color? value)
        {
            // No colour serializes as the all-zero string rather than null, so the value always
            // has a text form.
            return value.HasValue ? ColorExtensions.ToString(value.Value) : "0, 0, 0, 0";
        }

        /// <summary>
        /// Gets or sets the Value
        /// </summary>
        public override Color? Value
        {
            get
            {
                return base.Value;
            }

            set
            {
                base.Value = value;
            }
        }
    }
}
