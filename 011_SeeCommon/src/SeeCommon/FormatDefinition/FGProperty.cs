/*
 * Edits a level choice, where Level 0 means all levels and 1 to MaxLevel picks one, together with
 * a separator flag. GetPropertyUI builds two radio buttons, a level combo box and a separator
 * check box. Their event handlers enable or disable the combo and the check box as the choice
 * changes. UpdateData turns the control state back into Level and UseSeparator, and
 * ValidateProperty checks a candidate's level against this instance's limits.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SeeCommon.Properties;

namespace SeeCommon.FormatDefinition
{
    class FGProperty : BaseProperty
    {
        /// <summary>
        /// 0 stands for all levels; any other value is a level between 1 and MaxLevel.
        /// </summary>
        public int Level
        {
            get;
            set;
        }

        public int MaxLevel
        {
            get;
            set;
        }

        public bool UseSeparator
        {
            get;
            set;
        }

        ComboBox _ComboBox;
        RadioButton _SelectAllRB;
        RadioButton _DefinedLevelsRB;
        CheckBox _UseSeparator;

        public FGProperty(bool editable, string name, int level, int maxLevel, bool useSeparator )
        {
            _Editable = editable;
            Level = level;
            MaxLevel = maxLevel;
            UseSeparator = useSeparator;
            _Name = name;
        }


        public override FrameworkElement GetPropertyUI()
        {
            _ComboBox = new ComboBox();
            // Items are the strings "1" to MaxLevel; for example, MaxLevel 3 gives "1", "2", "3",
            // and MaxLevel 0 or less gives an empty list.
            for (int i = 1; i <= MaxLevel; ++i)
            {
                _ComboBox.Items.Add(i.ToString());
            }
            _ComboBox.IsEnabled = _Editable;
            _ComboBox.Margin = new Thickness(20, 2, 0, 0);
            // Changing the chosen level re-evaluates whether the separator check box is enabled.
            _ComboBox.SelectionChanged += new SelectionChangedEventHandler(LevelChanged);
            DockPanel.SetDock(_ComboBox, Dock.Top);

            _SelectAllRB = new RadioButton();
            _SelectAllRB.Content = Resources.FGBlockProperty_SelectAll;
            _SelectAllRB.Checked += new RoutedEventHandler(RB_Checked);
            DockPanel.SetDock(_SelectAllRB, Dock.Top);

            _DefinedLevelsRB = new RadioButton();
            _DefinedLevelsRB.Content = Resources.FGBlockProperty_DefinedLevels;
            _DefinedLevelsRB.Checked += new RoutedEventHandler(RB_Checked);
            _DefinedLevelsRB.Margin = new Thickness(0, 2, 0, 0);
            DockPanel.SetDock(_DefinedLevelsRB, Dock.Top);

            _UseSeparator = new CheckBox();
            _UseSeparator.Content = Resources.FGBlockProperty_UseSeparator;
            _UseSeparator.IsChecked = UseSeparator;
            DockPanel.SetDock(_UseSeparator, Dock.Top);

            // Checking a radio button here raises its Checked event, so RB_Checked already runs
            // during construction and sets the enabled states of the combo and the separator box.
            if(Level == 0)
            {
                _ComboBox.SelectedIndex = 1; //"All" level = 1
                _SelectAllRB.IsChecked = true;
            }
            else
            {
                _ComboBox.Text = Level.ToString();
                _DefinedLevelsRB.IsChecked = true;
            }
            

            DockPanel panel = new DockPanel();
            panel.LastChildFill = false;
            panel.Children.Add(_SelectAllRB);
            panel.Children.Add(_DefinedLevelsRB);
            panel.Children.Add(_ComboBox);
            panel.Children.Add(_UseSeparator);

            return panel;
        }

        /// <summary>
        /// enables/disables the use of sepatator depending if FG = All, is selected or the level = 1
        /// </summary>
        void UpdateStateOfUseSeparator()
        {
            // Select all enables the separator box. Otherwise the box is enabled only for a
            // selected level above 1: "1" disables it and "3" enables it. With no selection,
            // iLevel stays 0 and the box is disabled.
            int iLevel = 0;
            if (_ComboBox.SelectedItem != null)
            {
                int.TryParse(_ComboBox.SelectedItem.ToString(), out iLevel);
            }
            _UseSeparator.IsEnabled = _SelectAllRB.IsChecked.GetValueOrDefault(false) || iLevel > 1;
        }

        void RB_Checked(object sender, RoutedEventArgs e)
        {
            // Covers the case where UpdateData(true) has dropped the combo box while the radio
            // buttons can still raise events.
            if (_ComboBox == null)
            {
                return;
            }
            // Only the defined-levels button enables the combo; choosing select all disables it.
            _ComboBox.IsEnabled = sender == _DefinedLevelsRB;
            UpdateStateOfUseSeparator();
        }

        void LevelChanged(object sender, RoutedEventArgs e)
        {
            UpdateStateOfUseSeparator();
        }

        public override void UpdateData(bool removeUI)
        {
            int iIntegerValue;
            if (_ComboBox != null && _DefinedLevelsRB != null)
            {
                // With defined levels chosen, the combo text becomes Level, so "4" gives 4, and
                // text that does not parse leaves Level unchanged. Any other state, including
                // neither button checked, stores 0 for all levels.
                if (_DefinedLevelsRB.IsChecked.HasValue && _DefinedLevelsRB.IsChecked.Value == true)
                {
                    if (int.TryParse(_ComboBox.Text, out iIntegerValue))
                    {
                        Level = iIntegerValue;
                    }
                }
                else
                {
                    Level = 0;
                }
            }
            // Read separately from the level controls, so the separator flag is saved whichever
            // button is chosen.
            if (_UseSeparator != null)
            {
                UseSeparator = _UseSeparator.IsChecked.GetValueOrDefault(false);
            }

            if (removeUI)
            {
                _ComboBox = null;
                _DefinedLevelsRB = null;
                _SelectAllRB = null;
            }
        }

        public override BaseProperty Clone()
        {
            return new FGProperty(_Editable, _Name, Level, MaxLevel, UseSeparator);
        }

        /// <summary>
        /// Rejects a candidate whose MaxLevel differs or whose Level exceeds it, for example
        /// MaxLevel 5 with Level 6. A non-editable reference also requires the same Level.
        /// </summary>
        public override bool ValidateProperty(BaseProperty prop)
        {
            FGProperty fgProp = (FGProperty)prop;
            if (fgProp == null)
            {
                return false;
            }

            //if the name is not editable, the value and the name can't be change (no more validating needed)
            if (!_Editable && Level != fgProp.Level)
            {
                return false;
            }

            if (MaxLevel != fgProp.MaxLevel)
            {
                return false;
            }
            if (MaxLevel < fgProp.Level)
            {
                //can't be more than the maximum possible value
                return false;
            }
            //ensure properties updated
            fgProp._Editable = _Editable;

            return true; //no other thing to test

        }

    }
}
