/*
 * A numeric property for a character count, limited to 1 to 100 in steps of 1.
 */
using System.Windows;
using System.Windows.Controls;

namespace SeeCommon.FormatDefinition
{
    class DigitProperty : NumericProperty
    {
        public DigitProperty(bool editable, long value)
        {
            _Editable = editable;

            MinValue = 1;
            MaxValue = 100;
            SpinValue = 1;

            // An out-of-range value falls back to MinValue, not to the nearer bound: 150 and 0
            // both become 1.
            if(value > MaxValue || value < MinValue)
            {
                Value = MinValue;
            }   
            else
            {
                Value = value;
            }

            _Name = "Number of characters";
        }

        public DigitProperty(bool editable)
            : this(editable,1)
        {
        }

        public override BaseProperty Clone()
        {
            return new DigitProperty(_Editable, Value) { MinValue = MinValue, MaxValue = MaxValue, SpinValue = SpinValue };
        }

    }
}
