using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Xml;
using SeePropertyCard.Api.Extensions;
using SeePropertyCard.Serialization;

namespace SeePropertyCard.Api
{
    /// <summary>
    /// The <see cref="EnumerationProperty"/> class.
    /// </summary>
    public partial class EnumerationProperty : Property<Enum>
    {
        #region C'tors

        /// <summary>
        /// Initializes a new instance of the <see cref="EnumerationProperty"/> class.
        /// </summary>
        /// <param name="document">For internal use only.</param>
        protected internal EnumerationProperty(ApiDocument document)
            : base(document)
        {
            // Starts with the empty placeholder rather than null so that consumers always receive
            // an Enum instance.
            _Value = NullToEmptyValue.Instance;
        }
        #endregion
        #region Not Serialized Members

        /// <summary>
        /// Gets the type of the property.
        /// </summary>
        public override PropertyType PropertyType
        {
            get { return PropertyType.EnumerationProperty; }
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

        #region Overridden Members

        internal override void OnDeserializeContent(ref XmlElement element)
        {
            // An enumeration with no values cannot map text, so the value stays the empty
            // placeholder.
            if (Enumeration.Values.Any())
            {
                Value = element.XGetAttributeOptional(XmlValues.Attribute_Value, ((string)null), Enumeration.EnumGetValue);
            }
            else
            {
                Value = NullToEmptyValue.Instance;
            }

            base.OnDeserializeContent(ref element);
        }

        internal override void OnSerializeContent(ref XmlElement element)
        {
            if (Enumeration.Values.Any())
            {
                element.XSetAttributeOptional(XmlValues.Attribute_Value, Value, Enumeration.EnumGetValue);
            }
            else
            {
                // An empty attribute is still written so the value element is always present.
                element.XSetAttribute(XmlValues.Attribute_Value, string.Empty);    
            }
            base.OnSerializeContent(ref element);
        }
        /// <summary>
        /// Sets the string value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        /// <exception cref="System.Exception">If value is out of range.</exception>
        public override void SetStringValue(string value)
        {
            //Try to convert value to enum
            if (!string.IsNullOrEmpty(value) && value != NullToEmptyValue.Instance.AsString)
            {
                var enumeratedType = Type.GetType(Enumeration.FullName);

                object result;
                // When strict parsing fails, the type's converter is tried with the current
                // culture, then the enumeration's default value.
                if (!StringSerializer.TryParseEnum(enumeratedType, value, out result))
                {
                    var converter = TypeDescriptor.GetConverter(enumeratedType);

                    result = converter.ConvertFrom(null, CultureInfo.CurrentCulture, value);

                    if (result == null)
                    {
                        var enumType = Type.GetType(Enumeration.FullName);
                        result = Enum.Parse(enumType, Enumeration.DefaultValue);
                    }
                }

                // The placeholder string and an empty string both clear the value instead of
                // parsing.
                SetValueInternal((Enum)result, true);
            }
            else
            {
                Value = NullToEmptyValue.Instance;
            }
        }
        #endregion
    }
}
