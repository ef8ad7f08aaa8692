/*
 * Wraps a WPF FontFamily as the property value, exposing it by name through FontName and
 * converting to and from the family's string form; edits are committed immediately.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Media;

namespace SeePropertyCard.Api
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class FontProperty : Property<FontFamily>
    {
        internal FontProperty(ApiDocument document) : base (document)
        {
        }
        public String FontName
        {
            get
            {
                // The null-conditional returns null when no font is set; setting a name always
                // builds a new FontFamily.
                return Value?.ToString();
            }
            set
            {
                Value = new FontFamily(value);
            }
        }
        public override PropertyType PropertyType { get { return PropertyType.FontProperty; } }
        public override bool IsEditorValueImmediateCommitRequired
        {
            get { return true; }
        }
        protected override FontFamily ConvertValueFromString(String value)
        {
            return new FontFamily(value);
        }
        protected override String ConvertValueToString(FontFamily value)
        {
            return value?.ToString();
        }
    }
}
