/*
 * Holds a text value chosen from a set of allowed strings, shown as a label plus a combo box that
 * lists them in sorted order. UpdateData reads the box text back into Value, and Clone copies the
 * value and the allowed set. ValidateProperty checks a candidate against this instance's allowed
 * set before merging that set into the candidate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;

namespace SeeCommon.FormatDefinition
{
    class ComboProperty : BaseProperty
    {
        public string Value
        {
            get;
            set;
        }

        /// <summary>
        /// Being a set, adding the same string twice keeps one entry; it starts empty, and Value
        /// need not be in it.
        /// </summary>
        HashSet<string> _PossibleValues;

        ComboBox _ComboBox;

        public ComboProperty(bool editable, string name, string value)
        {
            _Editable = editable;
            Value = value;

            _Name = name;

            _PossibleValues = new HashSet<string>();

        }

        public ComboProperty(bool editable, string name)
            : this(editable, name, "")
        {
        }

        public void AddPossibleValue(string value)
        {

            _PossibleValues.Add(value);

        }

        public override FrameworkElement GetPropertyUI()
        {
            _ComboBox = new ComboBox();

            if (_PossibleValues != null)
            {
                // The set has no order, so a sorted copy gives a stable list; for example,
                // {"b","a"} shows as a, b.
                List<string> list = new List<string>(_PossibleValues);
                list.Sort();

                foreach (string possibleValue in list)
                {
                    _ComboBox.Items.Add(possibleValue);
                }
            };
            _ComboBox.Text = Value;

            _ComboBox.IsEnabled = _Editable;

            DockPanel panel = new DockPanel();
                TextBlock label = new TextBlock();
                label.Text = _Name;
                label.MinWidth = _NameMinLength;
                label.Margin = new Thickness(0, 2, 2, 2);
                label.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            panel.Children.Add(label);
            panel.Children.Add(_ComboBox);

            return panel;
        }

        public override void UpdateData(bool removeUI)
        {
            if (_ComboBox != null)
            {
                Value = _ComboBox.Text;
            }

            if (removeUI)
            {
                _ComboBox = null;
            }
        }

        public override BaseProperty Clone()
        {
            ComboProperty ret = new ComboProperty(_Editable, _Name, Value);
            // UnionWith copies the allowed strings into the clone's own set, so later
            // AddPossibleValue calls on either object do not affect the other.
            ret._PossibleValues.UnionWith(_PossibleValues);

            return ret;
        }

        public override bool ValidateProperty(BaseProperty prop)
        {
            ComboProperty comboProp = (ComboProperty)prop;

            if (comboProp == null)
            {
                return false;
            }

            //if the name is not editable, the value and the name can't be change (no more validating needed)
            if (!_Editable && Value != comboProp.Value)
            {
                return false;
            }

            // The candidate's Value must be in this instance's allowed set even when editable;
            // with an empty set every candidate fails, including one holding the default empty
            // string.
            if (!_PossibleValues.Contains(comboProp.Value))
            {
                return false;
            }

            comboProp._Editable = _Editable;
            // Both checks run before any change, so a rejected candidate is left untouched; an
            // accepted one gains every allowed value of this instance.
            comboProp._PossibleValues.UnionWith(_PossibleValues);

            return true;
        }
    }
}
