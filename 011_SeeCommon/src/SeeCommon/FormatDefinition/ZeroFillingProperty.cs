/*
 * A boolean property labelled for showing leading zeros; the one-argument constructor turns it on,
 * and Clone copies the editable flag and the value.
 */
using System.Windows;
using System.Windows.Controls;

namespace SeeCommon.FormatDefinition
{
    class ZeroFillingProperty : BoolProperty
    {
        public ZeroFillingProperty(bool editable, bool value)
        {
            _Editable = editable;
            Value = value;

            _Name = "Display starting zeros";
        }

        public ZeroFillingProperty(bool editable)
            : this(editable, true)
        {
        }

        public override BaseProperty Clone()
        {
            return new ZeroFillingProperty(_Editable, Value);
        }
    }
}
