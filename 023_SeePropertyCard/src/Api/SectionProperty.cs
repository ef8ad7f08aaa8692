/*
 * Implements a string-valued section property whose value starts as "0" and is reset to "0" after
 * a definition loads. It carries a norm, metric by default, and a format as definition settings,
 * and it exposes a list of selected item strings. Definition settings round-trip through the Norm
 * and Format XML attributes, and a norm that fails to parse falls back to Metric. Values pass
 * through string conversion unchanged, and values bound from a view are turned into strings before
 * they reach the base binding logic.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Xml;
using SeePropertyCard.Api.Extensions;
using SeePropertyCard.Api.Scripts;

namespace SeePropertyCard.Api
{
    /// <summary>
    /// Represents a property of type Section.
    /// </summary>
    public class SectionProperty : Property<String>
    {
        internal static class SectionPropertyDefinitionXML
        {
            public static readonly String Attribute_Norm = "Norm";
            public static readonly String Attribute_Format = "Format";
        }
        

        private SectionNorm _Norm = SectionNorm.Metric;
        private String _Format;

        internal SectionProperty(ApiDocument document)
            : base(document)
        {
            this._Value = "0";
        }
        /// <summary>
        /// Backs both StringSelectedItems and SelectedItems, so the two names share one list
        /// instance; replacing it through either raises a StringSelectedItems change notice only.
        /// </summary>
        List<string> stringSelectedItems = new List<string>();
        
        public List<string> StringSelectedItems
        {
            get { return stringSelectedItems; }
            set
            {
                stringSelectedItems = value;
                RaisePropertyChanged(() => StringSelectedItems);
            }
        }

        /// <summary>
        /// All instances of this property must return the same type.
        /// </summary>
        public override PropertyType PropertyType
        {
            get { return SeePropertyCard.Api.PropertyType.SectionProperty; }  
        }

        /// <summary>
        /// Gets or sets a value that determine wether Property value is translated to metric unit or imperial unit for the PropertyView
        /// </summary>
        public SectionNorm Norm
        {
            // Norm and Format setters write the field only and raise no change notice, so
            // IsEditable bindings are not told when Norm changes.
            get { return this._Norm; }
            set { this._Norm = value;  }
        }

        /// <summary>
        /// Gets or sets the format of the section property
        /// </summary>
        public String Format
        {
            get { return this._Format; }
            set { this._Format = value; }
        }

        public override object BindingProxyValue
        {
            get
            {
                return base.BindingProxyValue;
            }
            set
            {
                // Strings pass through as they are; other values go through Convert.ToString, so a
                // boxed int 12 becomes "12" and null becomes an empty string.
                if (value is String)
                {
                    base.BindingProxyValue = value;
                    return;
                }
                base.BindingProxyValue = Convert.ToString(value);
            }
        }

        /// <summary>
        /// Indicates if the SectionProperty is editable by the USER
        /// </summary>
        public Boolean IsEditable
        {
            // Only the Metric norm permits user editing; any other norm makes this false.
            get { return this.Norm == SectionNorm.Metric; }
        }

        public override bool IsEditorValueImmediateCommitRequired
        {
            get { return true; }
        }

        internal override void OnDeserializeDefinition(ref XmlElement element)
        {
            base.OnDeserializeDefinition(ref element);
            
            // Reset editor value
            this._Value = "0";
        }
        internal override bool CanSerializeDefinitionSettings
        {
            get
            {
                return true;
            }
        }

        internal override void OnDeserializeDefinitionSettings(ref XmlElement element)
        {
            base.OnDeserializeDefinitionSettings(ref element);

            // Read format
            var formatAttribute = element.Attributes[SectionPropertyDefinitionXML.Attribute_Format];
            // A missing Format attribute leaves the current format unchanged.
            if (formatAttribute != null)
                this._Format = formatAttribute.Value;

            // Read norm
            SectionNorm norm;
            // When TryParse fails, as for text naming no SectionNorm member, Metric is used, so a
            // bad attribute never leaves the previous norm in place.
            if (!Enum.TryParse<SectionNorm>(element.XGetAttribute(SectionPropertyDefinitionXML.Attribute_Norm), out norm))
                norm = SectionNorm.Metric;
            this._Norm = norm;
        }

        internal override void OnSerializeDefinitionSettings(ref XmlElement element)
        {
            base.OnSerializeDefinitionSettings(ref element);
            // Both attributes are written every time, unlike the base customization flags, which
            // are written only when non-default.
            element.XSetAttribute(SectionPropertyDefinitionXML.Attribute_Norm, this._Norm.ToString());
            element.XSetAttribute(SectionPropertyDefinitionXML.Attribute_Format, this._Format);
        }

        /// <summary>
        /// Strings map to themselves in both directions, so the stored value is exactly the text
        /// given.
        /// </summary>
        protected override String ConvertValueFromString(String value)
        {
            return value;
        }

        protected override String ConvertValueToString(String value)
        {
            return value;
        }



        public List<string> SelectedItems
        {
            get { return StringSelectedItems; }
            set { StringSelectedItems = value; }
        }
    }
}
