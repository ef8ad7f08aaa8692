using System;
using System.Windows;
using System.Windows.Controls;

namespace SeeCommon.FormatDefinition
{
    /// <summary>
    /// Block whose value is the option picked in its combo property. It needs no project data, so
    /// evaluation always succeeds.
    /// </summary>
    class ComboBlock : BaseBlock
    {
        private ComboProperty _Combo;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Name of the format element</param>
        /// <param name="code">Code of the format element</param>
        public ComboBlock(string name, string code)
            : base(name, code)
        {
            _Combo = null;
            Type = EFormatElementType.Combo;
        }

        /// <summary>
        /// Create a new instance of BaseBlock
        /// </summary>
        /// <returns>New instance of BaseBlock</returns>
        public override BaseBlock Clone()
        {
            ComboBlock ret = new ComboBlock(Name, Code);
            CloneProperties(ret);
            return ret;
        }

        /// <summary>
        /// Add a property to the format element
        /// </summary>
        /// <param name="property">Property to be add</param>
        public override void AddProperty(BaseProperty property)
        {
            if (property != null)
            {
                if (property.GetType() == typeof(ComboProperty))
                    _Combo = (ComboProperty)property;
                base.AddProperty(property);
            }
        }

        /// <summary>
        /// Falls back to Code when no combo property was added.
        /// </summary>
        public override string GetExampleString()
        {
            if (_Combo != null)
                return _Combo.Value;

            return Code;
        }

        /// <summary>
        /// The data provider is never used, so a null provider still gives success.
        /// </summary>
        internal override bool EvaluateBlock(IFormatDataProvider dataProvider, out string value)
        {
            if (_Combo != null)
                value = _Combo.Value;
            else
                value = "";
            return true;
        }
    }
}
