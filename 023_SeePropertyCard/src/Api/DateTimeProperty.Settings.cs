/*
 * Adds the date/time settings to DateTimeProperty: an optional minimum and maximum, a custom
 * format string and a DateTimeBehaviour that drives every string conversion. Stored values and XML
 * limits go through the behaviour's conversions with the flag true, while display text passes
 * false. Deserialization reads the behaviour before the limits because the limits are parsed with
 * it. Serialization writes the same attributes back, omitting unset limits and a null format.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using SeePropertyCard.Api.Extensions;

namespace SeePropertyCard.Api
{
    public partial class DateTimeProperty : Property<DateTime?>
    {
        private DateTime? _MinValue;
        private DateTime? _MaxValue;
        private string _Format = null;
        private DateTimeBehaviour _Behaviour;

        internal DateTimeProperty(ApiDocument document) : base (document)
        {
        }
        public DateTime? MinValue { get { return _MinValue; } set { _MinValue = value; RaisePropertyChanged(nameof(MinValue)); } }
        public DateTime? MaxValue { get { return _MaxValue; } set { _MaxValue = value; RaisePropertyChanged(nameof(MaxValue)); } }
        /// <summary>
        /// DefaultFormat is computed from the behaviour, so a behaviour change must also notify
        /// DefaultFormat for bindings to refresh it.
        /// </summary>
        public DateTimeBehaviour Behaviour { get { return _Behaviour; } set { _Behaviour = value; RaisePropertyChanged(nameof(Behaviour)); RaisePropertyChanged(() => DefaultFormat); } }
        public string Format { get { return _Format; } set { _Format = value; RaisePropertyChanged(nameof(Format)); } }
        public string DefaultFormat { get { return _Behaviour.GetFormat(false); } }

        public override PropertyType PropertyType { get { return PropertyType.DateTimeProperty; } }
        protected override DateTime? ConvertValueFromString(string value)
        {
            return this.Behaviour.FromString(value, true);
        }
        protected override string ConvertValueToString(DateTime? value)
        {
            // A missing value is stored as null, whereas the display conversion below turns it
            // into an empty string.
            if (!value.HasValue) return null;
            return value.Value.ToString(this.Behaviour, true);
        }
        protected override string ConvertDisplayValueToString(DateTime? value)
        {
            if (!value.HasValue) return string.Empty;
            return value.Value.ToString(this.Behaviour, false);
        }
        #region Xml

        internal override bool CanSerializeDefinitionSettings { get { return true; } }
        internal override void OnDeserializeDefinitionSettings(ref XmlElement element)
        {
            base.OnDeserializeDefinitionSettings(ref element);
            // An absent or unrecognized Behaviour attribute makes TryParse fail, and the behaviour
            // falls back to DateTime; it must be set here because the limits below are parsed with
            // it.
            if (Enum.TryParse(element.XGetAttribute("Behaviour", ""), out _Behaviour) == false)
            {
                _Behaviour = DateTimeBehaviour.DateTime;
            }
            String minValue = element.XGetAttributeOptional("MinValue", null);
            String maxValue = element.XGetAttributeOptional("MaxValue", null);
            String format = element.XGetAttributeOptional("Format", null);

            // Limits are only assigned when their attribute exists; otherwise the field keeps
            // whatever value it already had.
            if (minValue != null)
            {
                DateTime minDateTime;
                _Behaviour.FromString(element.XGetAttribute("MinValue"), out minDateTime, DateTime.MinValue, true);
                _MinValue = minDateTime;
            }
            if (maxValue != null)
            {
                DateTime maxDateTime;
                _Behaviour.FromString(element.XGetAttribute("MaxValue"), out maxDateTime, DateTime.MaxValue, true);
                _MaxValue = maxDateTime;
            }
            // A blank or whitespace format is normalized to null, which also keeps the serializer
            // from writing a Format attribute.
            if (String.IsNullOrWhiteSpace(format))
            {
                _Format = null;
            }
            else
            {
                _Format = format;
            }
        }
        internal override void OnSerializeDefinitionSettings(ref XmlElement element)
        {
            base.OnSerializeDefinitionSettings(ref element);
            element.XSetAttribute("Behaviour", _Behaviour.ToString());
            if (_MinValue.HasValue)
            {
                element.XSetAttribute("MinValue", _MinValue.Value.ToString(_Behaviour, true));
            }
            if (_MaxValue.HasValue)
            {
                element.XSetAttribute("MaxValue", _MaxValue.Value.ToString(_Behaviour, true));
            }
            if (_Format != null)
            {
                element.XSetAttribute("Format", _Format);
            }
        }
        #endregion
    }
}
