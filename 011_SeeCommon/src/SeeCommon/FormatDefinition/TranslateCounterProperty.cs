/*
 * A boolean property, on by default, that NameGenerator checks by exact type on a "Cable Order"
 * block to turn that block's number into letters.
 */
using System.Windows;
using System.Windows.Controls;

namespace SeeCommon.FormatDefinition
{
    class TranslateCounterProperty : BoolProperty
    {
        public TranslateCounterProperty(bool editable, bool value)
        {
            _Editable = editable;
            Value = value;

            _Name = "Translate counter";
        }

        public TranslateCounterProperty(bool editable)
            : this(editable, true)
        {
        }

        public override BaseProperty Clone()
        {
            return new TranslateCounterProperty(_Editable, Value);
        }
    }
}
