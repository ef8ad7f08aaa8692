using System;
using System.Windows;
using SeePropertyCard.Api.Extensions;

namespace SeePropertyCard.Api
{
    /// <summary>
    /// The <see cref="BooleanProperty"/> class.
    /// </summary>
    public class BooleanProperty : Property<bool?>
    {
        #region C'tors

        /// <summary>
        /// Initializes a new instance of the <see cref="BooleanProperty"/> class.
        /// </summary>
        /// <param name="document">For internal use only.</param>
        internal BooleanProperty(ApiDocument document)
            : base(document)
        {
            // A new boolean starts as false, not null, so the editor never shows an indeterminate
            // state.
            _Value = false;
        }
        #endregion - C'tors -

        #region Not Serialized Members

        /// <summary>
        /// Gets the type of the property.
        /// </summary>
        public override PropertyType PropertyType
        {
            get { return PropertyType.BooleanProperty; }
        }

        /// <summary>
        /// Gets or sets the binding value.
        /// </summary>
        public override object BindingProxyValue
        {
            // Throws if the value is null; the constructor and the default restore keep it
            // non-null.
            get { return Value.Value; }
            set
            {
                if (value is bool)
                {
                    Value = (bool)value;
                }
                else if (value is string)
                {
                    // String input is matched case-insensitively against the serialized true
                    // literal; any other text becomes false.
                    Value = (value as string).Equals(XmlElementExtensions.BooleanTrue, StringComparison.InvariantCultureIgnoreCase);

                }
                else
                {
                    // Any other non-null object counts as true and null counts as false.
                    Value = value != null;
                }
            }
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

        #region Overrides
        /// <summary>
        /// Called when [restore default value].
        /// </summary>
        internal protected override void OnRestoreDefaultValue()
        {
            // A missing default restores to false, keeping the value non-null.
            _Value = (DefaultValue.HasValue) ? DefaultValue : false;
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
        protected override string ConvertValueToString(bool? value)
        {
            if (value != null)
            {
                if (value == false)
                {
                    return XmlElementExtensions.BooleanFalse;
                }

                return XmlElementExtensions.BooleanTrue;
            }
            // Null serializes as false, matching how an unset value is restored.
            return XmlElementExtensions.BooleanFalse;
        }

        /// <summary>
        /// Implemented in derived classes. This function set the value that was converted from string.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        protected override bool? ConvertValueFromString(string value)
        {
            // Everything except the true literal, including null and empty strings, parses as
            // false.
            return string.Equals(value, XmlElementExtensions.BooleanTrue, StringComparison.InvariantCultureIgnoreCase);

        }
        #endregion
    }
}
