/*
 * Holds a free text value shown as a label and a stretching text box. UpdateData copies the box
 * text back into Value, and Clone copies the editable flag and the value. ValidateProperty accepts
 * any text unless this instance is not editable, in which case the candidate's text must match
 * exactly.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace SeeCommon.FormatDefinition
{
    class FreeTextProperty : BaseProperty
    {
        public string Value
        {
            get;
            set;
        }

        /// <summary>
        /// Created by GetPropertyUI and dropped by UpdateData(true); while it is null, Value keeps
        /// its last stored text.
        /// </summary>
        TextBox _TextBox;

        public FreeTextProperty(bool editable, string name, string value)
        {
            _Editable = editable;
            Value = value;

            _Name = "Value";

        }

        /// <summary>
        /// Starts with an empty string as Value.
        /// </summary>
        public FreeTextProperty(bool editable, string name)
            : this(editable, name, "")
        {
        }
        

        public override FrameworkElement GetPropertyUI()
        {
            _TextBox = new TextBox();
            _TextBox.Text = Value;
            _TextBox.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            _TextBox.IsEnabled = _Editable;

            DockPanel panel = new DockPanel();
            TextBlock label = new TextBlock();
            label.Text = _Name;
            label.MinWidth = _NameMinLength;
            label.Margin = new Thickness(0, 2, 2, 2);
            label.VerticalAlignment = System.Windows.VerticalAlignment.Center;

            panel.Children.Add(label);
            panel.Children.Add(_TextBox);

            return panel;
        }

        public override void UpdateData(bool removeUI)
        {
            if (_TextBox != null)
            {
                Value = _TextBox.Text;
            }

            if (removeUI)
            {
                _TextBox = null;
            }
        }

        public override BaseProperty Clone()
        {
            return new FreeTextProperty(_Editable, _Name, Value);
        }

        public override bool ValidateProperty(BaseProperty prop)
        {
            // The string comparison is ordinal and case-sensitive, so "abc" and "ABC" differ for a
            // non-editable reference; a null argument returns false.
            FreeTextProperty textProp = (FreeTextProperty)prop;

            if (textProp == null)
            {
                return false;
            }

            //if the name is not editable, the value and the name can't be change (no more validating needed)
            if (!_Editable && Value != textProp.Value)
            {
                return false;
            }
           
            // Reached only after the checks pass, so a rejected candidate keeps its own editable
            // flag.
            textProp._Editable = _Editable;

            return true;
        }
    }
}
