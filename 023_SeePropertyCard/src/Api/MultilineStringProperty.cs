using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using SeePropertyCard.Api.Extensions;
using SeePropertyCard.Api.Scripts;

namespace SeePropertyCard.Api
{
    /// <summary>
    /// Represents the multiline string property.
    /// </summary>
    public class MultilineStringProperty : Property<string>
    {
        #region XML attribute definitions

        /// <summary>
        /// Contains XML helpers, used during property serialization and deserialization
        /// </summary>
        internal static class MultilineStringPropertyDefinitionXml
        {
            /// <summary>
            /// Height, in lines (i.e. how many lines must the property text field occupy)
            /// </summary>
            public static readonly string AttributeHeight = "Height";
        }

        #endregion

        /// <summary>
        /// Height, in pixels (how many pixels must the property text field occupy), default is one line
        /// </summary>
        private double heightInPixels = Properties.Settings.Default.MultilineStringProperty_FirstLineHeight;

        /// <summary>
        /// Creates new property instance.
        /// </summary>
        internal MultilineStringProperty(ApiDocument document)
            : base(document)
        {
        }

        /// <summary>
        /// Gets property type.
        /// </summary>
        public override PropertyType PropertyType
        {
            get
            {
                return PropertyType.MultilineStringProperty;
            }
        }

        /// <summary>
        /// The default value of the control height, in lines
        /// </summary>
        public static int DefaultHeightInLines
        {
            get
            {
                return Properties.Settings.Default.MultilineStringProperty_DefaultRowLinesNumber;
            }
        }

        /// <summary>
        /// Height, in lines (how many lines must the property text field occupy)
        /// </summary>
        public int Height
        {
            // A pixel height equal to the first-line height counts as unset and reports
            // DefaultHeightInLines; otherwise the pixels are divided by the per-line step and
            // rounded, so the extra first-line pixels are not subtracted back out.
            get { return Math.Abs(HeightInPixels - Properties.Settings.Default.MultilineStringProperty_FirstLineHeight) > 0.0001 ? (int)Math.Round(HeightInPixels / Properties.Settings.Default.MultilineStringProperty_DefaultNewLineHeight) : DefaultHeightInLines; }
            set
            {
                // Zero or negative line counts fall back to the configured default rather than
                // producing a zero or negative pixel height.
                if (value <= 0)
                    value = DefaultHeightInLines;
                // The first line uses its own height and each further line adds one new-line step;
                // for example, 3 lines with a first line of 20 and a step of 16 give 20 + 2 * 16 =
                // 52 pixels.
                HeightInPixels = (value - 1) * Properties.Settings.Default.MultilineStringProperty_DefaultNewLineHeight + Properties.Settings.Default.MultilineStringProperty_FirstLineHeight;
            }
        }

        /// <summary>
        /// Height, in pixels (how many pixels must the property text field occupy)
        /// </summary>
        public double HeightInPixels
        {
            get { return heightInPixels; }
            set
            {
                heightInPixels = value;
                RaisePropertyChanged(() => HeightInPixels);
            }
        }

        /// <summary>
        /// Gets or sets property value.
        /// </summary>
        public override string Value
        {
            get
            {
                return _Value;
            }
            set
            {
                if (!EqualityComparer<string>.Default.Equals(_Value, value))
                {
                    // The length limit is measured as ASCII bytes, where every character,
                    // including non-ASCII ones, counts as one byte.
                    int byteCount = Encoding.ASCII.GetByteCount(value);
                    if (byteCount > Properties.Settings.Default.MultilineStringProperty_MaxTextBytes)
                    {
                        // The overflow count is scaled by the ASCII byte count of the ellipsis
                        // character, and that many characters are then removed from the end; no
                        // ellipsis is appended to the text.
                        int to_cut = (byteCount - Properties.Settings.Default.MultilineStringProperty_MaxTextBytes) * Encoding.ASCII.GetByteCount(new char[] { '…' });
                        string cut_text = value.Substring(0, value.Length - to_cut);
                        _Value = cut_text;
                    }
                    else
                        _Value = value;
                    // Change notification runs only when the incoming value differs from the
                    // stored one, even if the stored text ends up truncated.
                    OnValueChanged(true, true, true, true);
                }
            }
        }

        /// <summary>
        /// Checks if property can handle given script, override to implement custom scripts execution
        /// </summary>
        protected override bool CanHandlePropertyScriptImpl(PropertyScriptType scriptType)
        {
            // Only the filter-popup display text script and the button-click script are routed to
            // this property.
            return scriptType == PropertyScriptType.GetFilterPopupDisplayValue //popup filter text
                || scriptType == PropertyScriptType.ButtonClicked;
        }

        #region Serialization/Deserialization

        /// <summary>
        /// Checks if property can serialize it's settings
        /// </summary>
        internal override bool CanSerializeDefinitionSettings
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Deserializes settings when deserializing definition xml
        /// </summary>
        internal override void OnDeserializeDefinitionSettings(ref XmlElement element)
        {
            base.OnDeserializeDefinitionSettings(ref element);

            // A missing Height attribute yields the default line count, and the Height setter then
            // turns it into pixels.
            int inputHeight = element.XGetAttribute(MultilineStringPropertyDefinitionXml.AttributeHeight, DefaultHeightInLines);
            this.Height = inputHeight;
        }

        /// <summary>
        /// Serializes settings when serializing definition xml
        /// </summary>
        internal override void OnSerializeDefinitionSettings(ref XmlElement element)
        {
            base.OnSerializeDefinitionSettings(ref element);

            // Height is written in lines, not pixels, so a round trip passes through the rounding
            // in the getter.
            element.XSetAttribute(MultilineStringPropertyDefinitionXml.AttributeHeight, Height);
        }

        #endregion Serialization/Deserialization

        #region Conversion methods

        /// <summary>
        /// Converts a string Value into real property type
        /// </summary>
        protected override string ConvertValueFromString(string value)
        {
            return value;
        }
        /// <summary>
        /// Converts a real value into string
        /// </summary>
        protected override string ConvertValueToString(string value)
        {
            return value;
        }

        #endregion Conversion methods

    }
}
