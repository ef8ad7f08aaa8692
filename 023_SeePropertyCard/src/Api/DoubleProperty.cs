/*
 * Holds a nullable decimal in base units together with a unit, so the value can be shown and
 * edited in a selected display unit. UpdateUnit copies the base-unit limits into the display unit,
 * and each change of value or display unit runs UpdateValue to recompute the display number and
 * text, then OnUpdateBindings to notify bound views. When the unit is convertible,
 * BindingProxyValue routes edits through ValueInSelectedUnit, which clamps in display units,
 * converts to base and assigns Value, which clamps again in base units. Limits, increment, format
 * and unit are read from and written to XML definition settings.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using SeePropertyCard.Api.Extensions;
using SeePropertyCard.Api.Units;

namespace SeePropertyCard.Api
{
    public class DoubleProperty : Property<decimal?>
    {
        private Unit _Unit = new Unit(EUnitType.eUndefined, 0, true);
        /// <summary>
        /// Copies of the base-unit limits expressed in the display unit, refreshed only by
        /// UpdateUnit; they stay null until a matching base limit exists.
        /// </summary>
        private decimal? _MinValueInSelectedUnit;
        private decimal? _MaxValueInSelectedUnit;
        private decimal? _MinValue;
        private decimal? _MaxValue;
        private decimal? _Increment;
        private string _Format;
        /// <summary>
        /// Cached display text and display-unit number, both recomputed by UpdateValue whenever the
        /// value or the unit changes.
        /// </summary>
        private string _ValueAsString;
        private decimal _ValueInSelectedUnits;

        internal DoubleProperty(ApiDocument document) : base(document)
        {
        }

        #region Descriptive
        public decimal? MinValue { get { return _MinValue; } set { _MinValue = value; } }
        public decimal? MaxValue { get { return _MaxValue; } set { _MaxValue = value; } }
        public decimal? Increment { get { return _Increment; } set { _Increment = value; } }
        public string Format { get { return _Format; } set { _Format = value; } }

        public decimal? MinValueInSelectedUnit { get { return _MinValueInSelectedUnit; } }
        public decimal? MaxValueInSelectedUnit { get { return _MaxValueInSelectedUnit; } }
        #endregion

        #region implementation
        public override PropertyType PropertyType { get { return PropertyType.DoubleProperty; } }
        public Unit Unit { get { return _Unit; } }
        #endregion

        protected override string ConvertDisplayValueToString(decimal? value)
        {
            if (!value.HasValue) return String.Empty;

            StringBuilder sb = new StringBuilder(32);
            try
            {
                // Doubling the braces yields a composite format such as "{0:F2}" when _Format is
                // "F2", so 3.14159 becomes "3.14"; a format that string.Format rejects is caught
                // and the raw decimal is appended instead.
                String formatString = String.Format("{{0:{0}}}", _Format);
                sb.Append(string.Format(formatString, value.Value));
            }
            catch
            {
                sb.Append(value.Value);
            }
            // Add unit, if possible
            if (!Unit.IsConvertible) return sb.ToString();

            sb.Append(' ');
            sb.Append(Unit.DisplayUnitAsText);
            return sb.ToString();
        }
        public override object TranslateValueForValidation(object value)
        {
            // Validation limits are in base units, so with an enabled unit the entered decimal is
            // converted to base first; any other type is passed through unchanged.
            if (Unit.IsEnabled && value is decimal)
            {
                return Unit.TryConvertToBase((decimal)value);
            }
            return value;
        }

        #region convert to display unit

        private void UpdateUnit()
        {
            // Only limits that are set are converted; when a base limit is null its display-unit
            // copy keeps its previous value.
            if (_MinValue != null)
                _MinValueInSelectedUnit = _Unit.TryConvertFromBase((decimal)_MinValue);
            if (_MaxValue != null)
                _MaxValueInSelectedUnit = _Unit.TryConvertFromBase((decimal)_MaxValue);
        }
        private void OnUpdateBindings()
        {
            RaisePropertyChanged(() => MinValueInSelectedUnit);
            RaisePropertyChanged(() => MaxValueInSelectedUnit);
            RaisePropertyChanged(() => DisplayUnit);
            RaisePropertyChanged(() => DisplayUnitAsString);
            RaisePropertyChanged(() => BindingProxyValue);
        }
        #endregion
        #region implementation

        public override String ValueAsString { get { return _ValueAsString; } }

        public override string PreviousValueAsString
        {
            get
            {
                // PreviousValue is in base units, so it is converted to the display unit first,
                // matching how ValueAsString is built.
                if (PreviousValue == null) return string.Empty;
                decimal temporaryValue = (decimal)PreviousValue;
                if (this.Unit.IsConvertible)
                    temporaryValue = this.Unit.ConvertFromBase(temporaryValue);
                return ConvertDisplayValueToString(temporaryValue);
            }
        }
        public decimal ValueInSelectedUnit
        {
            get { return _ValueInSelectedUnits; }
            set
            {
                decimal valueInSelectedUnit = value;
                // Clamping happens in display units before conversion, with the maximum checked
                // first; for example a display maximum of 10 turns an input of 12 into 10.
                if (_MaxValueInSelectedUnit != null && valueInSelectedUnit > _MaxValueInSelectedUnit)
                {
                    valueInSelectedUnit = (Decimal)_MaxValueInSelectedUnit;
                }
                else if (_MinValueInSelectedUnit != null && valueInSelectedUnit < _MinValueInSelectedUnit)
                {
                    valueInSelectedUnit = (Decimal)_MinValueInSelectedUnit;
                }
                // While Value is null the cached number is zero, its initial value and what
                // UpdateValue sets for null, so without the null check an entry of zero would be
                // skipped.
                if (_ValueInSelectedUnits != valueInSelectedUnit || base.Value == null)
                {
                    _ValueInSelectedUnits = (Decimal)valueInSelectedUnit;
                    // Assigning Value clamps again in base units and calls UpdateValue, which
                    // recomputes _ValueInSelectedUnits from the stored base value.
                    this.Value = (_Unit.TryConvertToBase(valueInSelectedUnit));
                }
            }
        }

        public override decimal? Value
        {
            get { return base.Value; }
            set
            {
                // Assigning the current value does nothing, so no notifications are raised; a null
                // value fails both lifted comparisons and is stored as is. For example with
                // MaxValue 100, assigning 150 stores 100.
                if (base.Value != value)
                {
                    if (value > _MaxValue && _MaxValue != null)
                    {
                        base.Value = _MaxValue;
                    }
                    else if (value < _MinValue && _MinValue != null)
                    {
                        base.Value = _MinValue;
                    }
                    else
                    {
                        base.Value = value;
                    }
                    UpdateValue();
                    OnUpdateBindings();
                }
            }
        }
        public override object BindingProxyValue
        {
            get
            {
                // Without a convertible unit the binding works on the base value directly; the
                // setter unboxes to decimal, so the bound value must arrive as a boxed decimal or
                // the cast throws.
                if (!Unit.IsConvertible) return Value;
                return ValueInSelectedUnit;
            }
            set
            {
                if (Unit.IsConvertible)
                {
                    ValueInSelectedUnit = (decimal)value;
                }
                else
                {
                    Value = (decimal)value;
                }
                RaisePropertyChanged(() => BindingProxyValue);
            }
        }
        public int DisplayUnit
        {
            get { return _Unit.DisplayUnit; }
            set
            {
                // Order matters: limits are converted to the new unit first, then the display
                // number and text are recomputed from the unchanged base value, then bindings are
                // notified.
                if (_Unit.DisplayUnit != value)
                {
                    _Unit.DisplayUnit = value;
                    UpdateUnit();
                    UpdateValue();
                    OnUpdateBindings();
                }
            }
        }
        public string DisplayUnitAsString
        {
            get { return _Unit.DisplayUnitAsText; }
            set
            {
                // Unlike DisplayUnit, this setter has no equality check and always recomputes
                // limits, value and bindings.
                _Unit.DisplayUnitAsText = value;
                UpdateUnit();
                UpdateValue();
                OnUpdateBindings();
            }
        }
        private void UpdateValue()
        {
            // With no value, the display value is reset to zero and the text is cleared.
            if (_Value == null)
            {
                _ValueInSelectedUnits = Decimal.Zero;
                _ValueAsString = ConvertDisplayValueToString(null);
                RaisePropertyChanged(() => ValueInSelectedUnit);
                RaisePropertyChanged(() => ValueAsString);
                RaisePropertyChanged(() => ToolTip);
                return;
            }
            // Only a convertible unit changes the number; otherwise the display number equals the
            // base value. The text is then formatted from the display number, so it shows the
            // converted figure.
            if (_Unit.IsConvertible)
            {
                _ValueInSelectedUnits = _Unit.ConvertFromBase((decimal)base.Value);
                RaisePropertyChanged(() => ValueInSelectedUnit);
            }
            else
            {
                _ValueInSelectedUnits = (decimal)_Value;
            }
            _ValueAsString = ConvertDisplayValueToString(_ValueInSelectedUnits);
            RaisePropertyChanged(() => ValueAsString);
            RaisePropertyChanged(() => ToolTip);
        }
        protected internal override void OnRestoreDefaultValue()
        {
            // Without a default the value resets to zero. UpdateUnit and UpdateValue run
            // afterwards even when the Value setter skipped an unchanged value, so limits and
            // display text are refreshed anyway.
            if (DefaultValue != null)
            {
                Value = DefaultValue;
            }
            else
            {
                Value = Decimal.Zero;
            }
            UpdateUnit();
            UpdateValue();
        }
        #endregion

        #region Xml
        internal override void OnDeserializeDefinition(ref XmlElement element)
        {
            base.OnDeserializeDefinition(ref element);
            UpdateValue();
            UpdateUnit();
        }
        internal override bool CanSerializeDefinitionSettings { get { return true; } }
        internal override void OnDeserializeDefinitionSettings(ref XmlElement element)
        {
            base.OnDeserializeDefinitionSettings(ref element);
            // Missing limit, increment or format attributes read as null.
            _MinValue = element.XGetAttributeOptional(DoublePropertyDefinitionXML.Attribute_MinValue, default(Decimal?));
            _MaxValue = element.XGetAttributeOptional(DoublePropertyDefinitionXML.Attribute_MaxValue, default(Decimal?));
            _Increment = element.XGetAttributeOptional(DoublePropertyDefinitionXML.Attribute_Increment, default(Decimal?));
            _Format = element.XGetAttributeOptional(DoublePropertyDefinitionXML.Attribute_Format, null);

            // A new unit replaces the current one and reads its own attributes from the same
            // element; the serializer writes unit attributes only when the unit is convertible.
            _Unit = new Unit(true);
            _Unit.OnDeserialize(ref element);
        }
        internal override void OnSerializeDefinitionSettings(ref XmlElement element)
        {
            base.OnSerializeDefinitionSettings(ref element);
            element.XSetAttributeOptional(DoublePropertyDefinitionXML.Attribute_MinValue, _MinValue);
            element.XSetAttributeOptional(DoublePropertyDefinitionXML.Attribute_MaxValue, _MaxValue);
            element.XSetAttributeOptional(DoublePropertyDefinitionXML.Attribute_Increment, _Increment);
            element.XSetAttributeOptional(DoublePropertyDefinitionXML.Attribute_Format, _Format);
            if (_Unit.IsConvertible)
                _Unit.OnSerialize(ref element);
        }
        internal override void OnDeserializeContent(ref XmlElement element)
        {
            base.OnDeserializeContent(ref element);
            // After the base class loads the stored value, the display number and text are rebuilt
            // before the value-changed notification is raised.
            UpdateValue();
            OnValueChanged();
        }
        #endregion
        #region Xml
        /// <summary>
        /// Attribute names shared by reading and writing the definition settings; renaming one
        /// stops existing XML from being read back into that setting.
        /// </summary>
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        internal static class DoublePropertyDefinitionXML
        {
            public static readonly string Attribute_MinValue = "MinValue";
            public static readonly string Attribute_MaxValue = "MaxValue";
            public static readonly string Attribute_Increment = "Increment";
            public static readonly string Attribute_Format = "Format";
        }
        #endregion

        protected override decimal? ConvertValueFromString(string value)
        {
            if (String.IsNullOrWhiteSpace(value))
                return null;
            // Parsing is culture-invariant with NumberStyles.Float, so "1.5e3" gives 1500 and
            // "-2.5" is accepted, while "1,5" throws FormatException.
            return Decimal.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
        }
        protected override string ConvertValueToString(decimal? value)
        {
            // Written with the invariant culture; a null value is written as "0".
            if (value != null)
                return ((decimal)value).ToString(CultureInfo.InvariantCulture);
            return Decimal.Zero.ToString(CultureInfo.InvariantCulture);
        }

    }
}
