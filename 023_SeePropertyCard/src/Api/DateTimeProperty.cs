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
        // The constructor, PropertyType, the value conversions and the settings (de)serialization
        // stand once, in their fuller form, in DateTimeProperty.Settings.cs; both parts share _Behaviour.

        #region Not Serialized Members

        /// <summary>
        /// Gets a value, indicating if editor value changes require a commit
        /// immediately when edit value changes.
        /// </summary>
        /// <value></value>
        public override bool IsEditorValueImmediateCommitRequired { get { return true; } }

        /// <summary>
        /// Gets or sets the display part of the <see cref="DateTimeProperty"/>.
        /// Note: For binary representation the entire <see cref="DateTime"/> will be used.
        /// </summary>
        /// <value></value>
        public DateTimeBehaviour DateTimeBehaviour
        {
            get { return _Behaviour; }
            set { _Behaviour = value; }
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
            get { return _Behaviour; }
            set { _Behaviour = value; }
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
            _Behaviour.FromString(value, out result, DateTime.Now, false);

            Value = result;
        }
        #endregion

    }
}
