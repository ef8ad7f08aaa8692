/*
 * A boolean property labelled Filtration and shown as a check box; the one-argument constructor
 * starts it unchecked, and Clone copies the editable flag and the value.
 */
using System.Windows;
using System.Windows.Controls;

namespace SeeCommon.FormatDefinition
{
    class FiltrationProperty : BoolProperty
    {
        public FiltrationProperty(bool editable, bool value)
        {
            _Editable = editable;
            Value = value;

            _Name = "Filtration";
        }

        public FiltrationProperty(bool editable)
            : this(editable,false)
        {
        }

        public override BaseProperty Clone()
        {
            return new FiltrationProperty(_Editable, Value);
        }
    }
}
