using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;

namespace SeeCommon.FormatDefinition
{
    /// <summary>
    /// Block for numeric formats
    /// </summary>
    abstract class NumericProperty : BaseProperty
    {
        TSpinEdit _SpinEdit;


        public long MinValue
        {
            get;
            set;
        }

        public long MaxValue
        {
            get;
            set;
        }

        public long SpinValue
        {
            get;
            set;
        }

        /// <summary>
        /// The stored value is not clamped here; the range is enforced only by the spin editor and
        /// by DigitProperty's constructor.
        /// </summary>
        public long Value
        {
            get;
            set;
        }

        public override FrameworkElement GetPropertyUI()
        {
            _SpinEdit = new TSpinEdit();
            // The minimum is set before the value, so a stored value below the editor's default
            // minimum of 1 is kept where the property's minimum allows it.
            _SpinEdit.MinValue = MinValue;
            _SpinEdit.Value = Value;
            _SpinEdit.MaxValue = MaxValue;
            _SpinEdit.SpinValue = SpinValue;

            _SpinEdit.IsEnabled = _Editable;

            DockPanel panel = new DockPanel();
            TextBlock label = new TextBlock();
            label.Text = _Name;
            label.MinWidth = _NameMinLength;
            label.Margin = new Thickness(0, 2, 2, 2);
            label.VerticalAlignment = System.Windows.VerticalAlignment.Center;

            panel.Children.Add(label);
            panel.Children.Add(_SpinEdit);

            return panel;
        }

        public override void UpdateData(bool removeUI)
        {
            if (_SpinEdit != null)
            {
                // Reads the editor's last text, which TextChanged keeps within the limits that
                // were in force.
                Value = _SpinEdit.Value;
            }

            if (removeUI)
            {
                _SpinEdit = null;
            }
        }

        public override bool ValidateProperty(BaseProperty prop)
        {
            NumericProperty numProp = (NumericProperty)prop;

            if (numProp == null)
            {
                return false;
            }

            //if the name is not editable, the value and the Format can't be change (no more validating needed)
            if (!_Editable && Value != numProp.Value)
            {
                return false;
            }
            // Range and step always come from the reference, so stored bounds cannot widen those
            // of the format.
            numProp._Editable = _Editable;
            numProp.MinValue = MinValue;
            numProp.MaxValue = MaxValue;
            numProp.SpinValue = SpinValue;

            return true;
        }

    }
}
