/*
 * Holds multi-line script text, edited in a monospaced text box that accepts Enter and Tab, does
 * not wrap and scrolls when needed. This property returns the text box alone, with no name label.
 * UpdateData copies the text back into Value. ValidateProperty accepts any text unless this
 * instance is not editable, in which case the candidate must match exactly.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace SeeCommon.FormatDefinition
{
    class ScriptTextProperty : BaseProperty
    {
        public string Value
        {
            get;
            set;
        }

        /// <summary>
        /// Set by GetPropertyUI and cleared by UpdateData(true); while it is null, UpdateData
        /// leaves Value unchanged.
        /// </summary>
        TextBox _TextBox;

        public ScriptTextProperty(bool editable, string name, string value)
        {
            _Editable = editable;
            Value = value;

            _Name = "Value";

        }

        public ScriptTextProperty(bool editable, string name)
            : this(editable, name, "")
        {
        }


        public override FrameworkElement GetPropertyUI()
        {
            _TextBox = new TextBox();
            _TextBox.Text = Value;
            _TextBox.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            _TextBox.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            _TextBox.IsEnabled = _Editable;
            // WPF tries the listed families in order and falls back to the next one when a family
            // is not installed.
            _TextBox.FontFamily = new FontFamily("Lucida Console, Courier New, monospace");
            _TextBox.AcceptsReturn = true;
            _TextBox.AcceptsTab = true;
            _TextBox.TextWrapping = TextWrapping.NoWrap;
            // Keeps the box at least four lines high even when Value is empty or short.
            _TextBox.MinLines = 4;
            _TextBox.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            _TextBox.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;

            return _TextBox;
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
            return new ScriptTextProperty(_Editable, _Name, Value);
        }

        public override bool ValidateProperty(BaseProperty prop)
        {
            ScriptTextProperty textProp = (ScriptTextProperty)prop;

            if (textProp == null)
            {
                return false;
            }

            //if the name is not editable, the value and the name can't be change (no more validating needed)
            if (!_Editable && Value != textProp.Value)
            {
                return false;
            }

            textProp._Editable = _Editable;

            return true;
        }
    }
}
