using System;
using SeePropertyCard.Api.Extensions;
using System.Xml;

namespace SeePropertyCard.Api
{
    /// <summary>
    /// The <see cref="DateTimeProperty"/> class.
    /// </summary>
    public partial class DateTimeProperty : Property<DateTime?>
    {
        #region C'tors

        internal DateTimeProperty(ApiDocument document)
            : base(document)
        {

        }
        #endregion
        #region Not Serialized Members

        /// <summary>
        /// Gets the type of the property.
        /// </summary>
        public override PropertyType PropertyType
        {
            get
            {
                return PropertyType.DateTimeProperty;
            }
        }

        /// <summary>
        /// Gets a value, indicating if editor value changes require a commit
        /// immediately when edit value changes.
        /// </summary>
        /// <value></value>
        public override bool IsEditorValueImmediateCommitRequired { get { return true; } }

        private DateTimeBehaviour _DateTimeBehaviour = DateTimeBehaviour.DateTime;

        /// <summary>
        /// Gets or sets the display part of the <see cref="DateTimeProperty"/>.
        /// Note: For binary representation the entire <see cref="DateTime"/> will be used.
        /// </summary>
        /// <value></value>
        public DateTimeBehaviour DateTimeBehaviour
        {
            get { return _DateTimeBehaviour; }
            set { _DateTimeBehaviour = value; }
        }
        #endregion

        #region Additional Prefix Tags
        // These need the additional tags

        
        /// <summary>
        /// Gets or sets the DateTimeBehaviour for this instance
        /// Note: For binary representation the entire <see cref="DateTime"/> will be used.
        /// </summary>
        /// <returns></returns>
        public DateTimeBehaviour DateTimeDisplay
        {
            get { return _DateTimeBehaviour; }
            set { _DateTimeBehaviour = value; }
        }
        #endregion

        #region Overridden Members
        /// <summary>
        /// Sets the string value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <exception cref="System.Exception">If value is out of range.</exception>
        public override void SetStringValue(string value)
        {
            DateTime result;

            // Display-format input; empty or unparsable text becomes the current time rather than
            // throwing.
            _DateTimeBehaviour.FromString(value, out result, DateTime.Now, false);

            Value = result;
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

            // A missing attribute keeps the full date and time behaviour.
            _DateTimeBehaviour = element.XGetAttribute("DateTimeBehaviour", DateTimeBehaviour.DateTime);
        }

        internal override void OnSerializeDefinitionSettings(ref XmlElement element)
        {
            base.OnSerializeDefinitionSettings(ref element);

            element.XSetAttribute("DateTimeBehaviour", _DateTimeBehaviour);
        }
        #endregion
        #region Overrides
        /// <summary>
        /// Implemented in derived classes. This function set the value that was converted from string.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        protected override DateTime? ConvertValueFromString(string value)
        {
            // Stored values use the fixed invariant format; text that does not parse gives null.
            return _DateTimeBehaviour.FromString(value, true);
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
        protected override string ConvertValueToString(DateTime? value)
        {
            if (value.HasValue)
            {
                return value.Value.ToString(_DateTimeBehaviour, true);
            }
            else
            {
                return null;
            }
        }
        #endregion
    }
}
