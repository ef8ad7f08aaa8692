/*
 * Numeric element: it asks the data provider for the value named by the block's Name, with no
 * parameters, and can left-pad it with zeros to a set digit count. The editor example pads the
 * Code the same way.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SeeCommon.FormatDefinition
{
    class DigitBlock : BaseBlock
    {
        private DigitProperty _DigitNumber;
        private ZeroFillingProperty _ZeroFill;


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Name of the format element</param>
        /// <param name="code">Code of the format element</param>
        public DigitBlock(string name, string code)
            : base(name,code)
        {
            Type = EFormatElementType.Digit;
            _DigitNumber = null;
            _ZeroFill = null;
        }

        /// <summary>
        /// Create a new instance of BaseBlock
        /// </summary>
        /// <returns>New instance of BaseBlock</returns>
        public override BaseBlock Clone()
        {
            DigitBlock ret = new DigitBlock(Name, Code);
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
                // Exact type match; a later property of the same type replaces the cached
                // reference, but both stay in the base list.
                if (property.GetType() == typeof(DigitProperty))
                    _DigitNumber = (DigitProperty)property;
                else if (property.GetType() == typeof(ZeroFillingProperty))
                    _ZeroFill = (ZeroFillingProperty)property;
                base.AddProperty(property);
            }
        }

        public override string GetExampleString()
        {
            return FormatNumber(Code);
        }


        internal override bool EvaluateBlock(IFormatDataProvider dataProvider, out string value)
        {
            value = "";
            // With no provider, or a null result, value stays empty and false is returned.
            if (dataProvider == null)
                return false;

            object retVal = dataProvider.GetValue(this.Name, null);
            if (retVal == null)
                return false;

            value = FormatNumber(retVal.ToString());
            return true;
        }

        /// <summary>
        /// E.g. "42" at 5 digits gives "00042", while a number already that long or longer is
        /// unchanged. The zero-fill property must have been added, and the digit property too when
        /// zero fill is on, since neither is null-checked.
        /// </summary>
        private string FormatNumber(string number)
        {
            if (_ZeroFill.Value)
                for (int i = number.Length; i < _DigitNumber.Value; i++)
                    number = "0" + number;

            return number;
        }
    }
}
