using System;
using System.Xml;
using SeePropertyCard.Api.Extensions;
using System.Globalization;
namespace SeePropertyCard.Api
{
    /// <summary>
    /// Nullable unsigned integer; null means no value and serializes as an empty string.
    /// </summary>
    public class UnsignedIntegerProperty : Property<uint?>
    {
        internal UnsignedIntegerProperty(ApiDocument document)
            : base(document)
        {
        }

        #region class UnsignedIntegerPropertyDefinitionXML
        /// <summary>
        /// Definition of XML attributes (XML nodes)
        /// </summary>
        internal static class UnsignedIntegerPropertyDefinitionXML
        {
            public static readonly string Attribute_MinValue = "MinValue";
            public static readonly string Attribute_MaxValue = "MaxValue";
            public static readonly string Attribute_Increment = "Increment";
        }
        #endregion

        #region Properties
        private uint? _MinValue = null;
        private uint? _MaxValue = null;
        private uint? _Increment = null;

        /// <summary>
        /// Gets or sets the Min Value of this property.
        /// </summary>
        public uint? MinValue
        {
            get
            {
                return _MinValue;
            }
            set
            {
                _MinValue = value;
            }
        }
        /// <summary>
        /// Gets or sets the Max Value of this property.
        /// </summary>
        public uint? MaxValue
        {
            get
            {
                return _MaxValue;
            }
            set
            {
                _MaxValue = value;
            }
        }



        #region Step

        /// <summary>
        /// Gets or sets the size of the value increment
        /// when the user scrolls within this property.
        /// </summary>
        public uint? Increment
        {
            get
            {
                return _Increment;
            }
            set
            {
                _Increment = value;
            }
        }
        #endregion Step

        /// <summary>
        /// Gets or sets the Value of this property.
        /// </summary>
        public override uint? Value
        {
            get
            {
                return base.Value;
            }
            set
            {
                // A value equal to the current one is ignored, so no change notification is
                // raised.
                uint? v = base.Value;
                uint? tv = value;

                if (v != tv)
                {
                    // Enforce max value
                    if (tv > MaxValue)
                    {
                        base.Value = MaxValue;
                    }

                    // Enforce min value
                    else if (tv < MinValue)
                    {
                        base.Value = MinValue;
                    }
                    else
                    {
                        base.Value = value;
                    }
                }

            }
        }
        #endregion Properties

        /// <summary>
        /// Returns the type of this property as enumeration.
        /// </summary>
        public override PropertyType PropertyType
        {
            get
            {
                return PropertyType.UnsignedIntegerProperty;
            }
        }

        #region overriden methods of PropertyBase
        /// <summary>
        /// Gets or sets the Value of this property.
        /// The bound value is converted to an unsigned integer.
        /// </summary>
        public override object BindingProxyValue
        {
            set
            {
                // Convert.ToUInt32 throws for negative or out-of-range input and turns null into
                // 0, so a cleared editor yields 0 rather than null.
                Value = Convert.ToUInt32(value);
            }

            get
            {
                return Value;
            }

        }


        /// <summary>
        /// Restores the default value of this instance.
        /// </summary>
        protected internal override void OnRestoreDefaultValue()
        {
            // Base class handles persistency as well
            if (DefaultValue != null)
            {
                _Value = DefaultValue;
            }
            else
            {
                // With no default value the property resets to 0, not null; the value is set
                // directly without the Value setter's clamping.
                _Value = 0;
            }

            OnValueChanged(false, false, false, true);
        }

        /// <summary>
        /// Indicates if the content of this property can be serialized using IXmlSerializable
        /// </summary>
        internal override bool CanSerializeDefinitionSettings
        {
            get { return true; }

        }


        internal override void OnDeserializeDefinitionSettings(ref XmlElement element)
        {
            base.OnDeserializeDefinitionSettings(ref element);

            // Each limit is optional; an absent attribute leaves it null, meaning no bound or
            // increment.
            _MinValue = element.XGetAttributeOptional(UnsignedIntegerPropertyDefinitionXML.Attribute_MinValue, default(uint?));
            _MaxValue = element.XGetAttributeOptional(UnsignedIntegerPropertyDefinitionXML.Attribute_MaxValue, default(uint?));
            _Increment = element.XGetAttributeOptional(UnsignedIntegerPropertyDefinitionXML.Attribute_Increment, default(uint?));
       }

        internal override void OnSerializeDefinitionSettings(ref XmlElement element)
        {
            base.OnSerializeDefinitionSettings(ref element);

            element.XSetAttributeOptional<uint>(UnsignedIntegerPropertyDefinitionXML.Attribute_MinValue, _MinValue);
            element.XSetAttributeOptional<uint>(UnsignedIntegerPropertyDefinitionXML.Attribute_MaxValue, _MaxValue);
            element.XSetAttributeOptional<uint>(UnsignedIntegerPropertyDefinitionXML.Attribute_Increment, _Increment);
       }

        #endregion overriden methods of PropertyBase

        #region Implementation of Property<uint?>

        protected override uint? ConvertValueFromString(string value)
        {
            // Blank or whitespace text means null; any other text must be an invariant-culture
            // unsigned integer or uint.Parse throws.
            if (string.IsNullOrWhiteSpace(value))
                return null;
            else
                return uint.Parse(value, CultureInfo.InvariantCulture);
        }

        protected override string ConvertValueToString(uint? value)
        {
            if (value != null)
                return value.Value.ToString(CultureInfo.InvariantCulture);
            else
                return string.Empty;
        }

        #endregion

    }
}
