/*
 * Holds a nullable integer with an optional minimum, maximum and increment read from and written
 * to XML definition settings. Assigned values are clamped to the limits, binding input is
 * converted to Int32, and strings use the invariant culture with blank meaning no value.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml;
using SeePropertyCard.Api.Extensions;

namespace SeePropertyCard.Api
{
    public class IntegerProperty : Property<Int32?>
    {
        private Int32? _MinValue;
        private Int32? _MaxValue;
        private Int32? _Increment;
        internal IntegerProperty(ApiDocument document) : base(document)
        {
        }

        public Int32? MinValue { get { return _MinValue; } set { _MinValue = value; } }
        public Int32? MaxValue { get { return _MaxValue; } set { _MaxValue = value; } }
        public Int32? Increment { get { return _Increment; } set { _Increment = value; } }

        public override PropertyType PropertyType { get { return PropertyType.IntegerProperty; } }

        public override Int32? Value
        {
            get { return base.Value; }
            set
            {
                // Unchanged values are skipped; otherwise the value is clamped, so MaxValue 10
                // turns 15 into 10 and MinValue 0 turns -3 into 0. A null value fails both lifted
                // comparisons and is stored as null.
                if (base.Value != value)
                {
                    if (value > _MaxValue && _MaxValue != null)
                    {
                        base.Value = (Int32)_MaxValue;
                    }
                    else if (value < _MinValue && _MinValue != null)
                    {
                        base.Value = (Int32)_MinValue;
                    }
                    else
                    {
                        base.Value = value;
                    }
                }
            }
        }

        public override object BindingProxyValue
        {
            get { return Value; }
            // Convert.ToInt32 accepts numeric strings and other numeric types; doubles round to
            // the nearest even integer, so 2.5 becomes 2 and 3.5 becomes 4, and a null binding
            // value becomes 0.
            set { Value = Convert.ToInt32(value); }
        }
        protected internal override void OnRestoreDefaultValue()
        {
            // Without a default the value resets to 0, which the Value setter still clamps to the
            // limits.
            if (DefaultValue != null)
            {
                Value = DefaultValue;
            }
            else
            {
                Value = 0;
            }
        }

        #region Xml
        internal override bool CanSerializeDefinitionSettings { get { return true; } }
        internal override void OnDeserializeDefinitionSettings(ref XmlElement element)
        {
            base.OnDeserializeDefinitionSettings(ref element);
            // Missing attributes read as null, leaving that limit or increment unset.
            _MinValue = element.XGetAttributeOptional(IntegerPropertyDefinitionXML.Attribute_MinValue, default(Int32?));
            _MaxValue = element.XGetAttributeOptional(IntegerPropertyDefinitionXML.Attribute_MaxValue, default(Int32?));
            _Increment = element.XGetAttributeOptional(IntegerPropertyDefinitionXML.Attribute_Increment, default(Int32?));
        }
        internal override void OnSerializeDefinitionSettings(ref XmlElement element)
        {
            base.OnSerializeDefinitionSettings(ref element);
            element.XSetAttributeOptional(IntegerPropertyDefinitionXML.Attribute_MinValue, _MinValue);
            element.XSetAttributeOptional(IntegerPropertyDefinitionXML.Attribute_MaxValue, _MaxValue);
            element.XSetAttributeOptional(IntegerPropertyDefinitionXML.Attribute_Increment, _Increment);
        }
        #endregion
        #region Xml
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        internal static class IntegerPropertyDefinitionXML
        {
            public static readonly string Attribute_MinValue = "MinValue";
            public static readonly string Attribute_MaxValue = "MaxValue";
            public static readonly string Attribute_Increment = "Increment";
        }
        #endregion

        protected override Int32? ConvertValueFromString(String value)
        {
            // Blank input means no value; otherwise Int32.Parse with the invariant culture accepts
            // a leading sign and surrounding whitespace, so " -42 " gives -42, while "1,000"
            // throws FormatException.
            if (String.IsNullOrWhiteSpace(value))
                return null;
            return Int32.Parse(value, CultureInfo.InvariantCulture);
        }
        protected override String ConvertValueToString(Int32? value)
        {
            // Null is written as an empty string, which the parser above turns back into null.
            if (value != null)
                return ((Int32)value).ToString(CultureInfo.InvariantCulture);
            return String.Empty;
        }
    }
}
