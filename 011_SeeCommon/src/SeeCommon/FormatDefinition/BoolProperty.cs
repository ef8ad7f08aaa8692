/*
 * Shows a boolean setting as a label and a check box, copies the box state back into Value, and
 * checks a candidate copy against this one. Subclasses set the name and editable flag and supply
 * Clone.
 */
using System.Windows;
using System.Windows.Controls;

namespace SeeCommon.FormatDefinition
{
    abstract class BoolProperty : BaseProperty
    {
        /// <summary>
        /// Set by GetPropertyUI and cleared by UpdateData(true); while it is null, UpdateData
        /// leaves Value as it is.
        /// </summary>
        CheckBox _CheckBox;

        public bool Value { get; set; }


        public BoolProperty()
            : base()
        {
            _CheckBox = null;
        }
      


        public override FrameworkElement GetPropertyUI()
        {
            _CheckBox = new CheckBox();
            _CheckBox.IsChecked = Value;
            // A non-editable property still shows its value, but the box cannot be changed.
            _CheckBox.IsEnabled = _Editable;

            DockPanel panel = new DockPanel();
            TextBlock label = new TextBlock();
            label.Text = _Name;
            label.MinWidth = _NameMinLength;
            label.Margin = new Thickness(0, 2, 2, 2);
            label.VerticalAlignment = System.Windows.VerticalAlignment.Center;

            panel.Children.Add(label);
            panel.Children.Add(_CheckBox);

            return panel;
        }

        public override void UpdateData(bool removeUI)
        {
            if (_CheckBox != null)
            {
                Value = (bool) _CheckBox.IsChecked;
            }

            if (removeUI)
            {
                _CheckBox = null;
            }
        }

        /// <summary>
        /// This instance acts as the reference. When it is not editable, the candidate must hold
        /// the same Value; when it is editable, any value passes. On success the candidate takes
        /// this instance's editable flag, and a null argument returns false.
        /// </summary>
        public override bool ValidateProperty(BaseProperty prop)
        {
            BoolProperty boolProp = (BoolProperty) prop;

            if (boolProp == null)
            {
                return false;
            }
            //if the name is not editable, the value and the name can't be change (no more validating needed)
            if (!_Editable && Value != boolProp.Value)
            {
                return false;
            }
            //mandatory
            boolProp._Editable = _Editable;

            return true; // Value is Bool only (already tested)
        }


    }
}
