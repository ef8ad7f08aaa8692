/*
 * Chooses the editor DataTemplate for a property grid cell from the property behind the cell's
 * row. Categories get Template_Category. Other properties are switched on PropertyType, and
 * several types branch again on a setting of the property: date/time behaviour, unit state,
 * section norm, predefined values, link flag or symbol selection. The templates are settable
 * properties supplied by whoever uses the selector, so a template left unset comes back as null. A
 * cell without row data yields null, while a row that is not a PropertyBase, or a PropertyType
 * with no case here, falls back to Template_StringProperty.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SeePropertyCard.Api;
using DevExpress.Xpf.Grid;

namespace SeePropertyCard.PropertyGrid.Selectors
{
    public class PropertyEditorTemplateSelector : DataTemplateSelector
    {
        public DataTemplate Template_StringWithButtonsProperty { get; set; }
        public DataTemplate Template_BooleanProperty { get; set; }
        public DataTemplate Template_ColorProperty { get; set; }
        public DataTemplate Template_DateTimeProperty_Date { get; set; }
        public DataTemplate Template_DateTimeProperty_Time { get; set; }
        public DataTemplate Template_DateTimeProperty_DateTime { get; set; }
        public DataTemplate Template_IntegerProperty { get; set; }
        public DataTemplate Template_UnsignedIntegerProperty { get; set; }
        public DataTemplate Template_DoubleProperty { get; set; }
        public DataTemplate Template_DoubleProperty_Units { get; set; }
        public DataTemplate Template_FontProperty { get; set; }
        public DataTemplate Template_StringProperty { get; set; }
        public DataTemplate Template_StringProperty_Link { get; set; }
        public DataTemplate Template_StringProperty_MultiCombobox { get; set; }
        public DataTemplate Template_StringProperty_SingleCombobox { get; set; }
        public DataTemplate Template_ComboboxProperty { get; set; }
        public DataTemplate Template_FilePathProperty { get; set; }
        public DataTemplate Template_FolderPathProperty { get; set; }
        public DataTemplate Template_SymbolProperty { get; set; }
        public DataTemplate Template_SymbolProperty_Panel { get; set; }
        public DataTemplate Template_LineEndingProperty { get; set; }
        public DataTemplate Template_LineBeginningProperty { get; set; }
        public DataTemplate Template_LineStyleProperty { get; set; }
        public DataTemplate Template_SectionProperty_AWG { get; set; }
        public DataTemplate Template_SectionProperty_Metric { get; set; }
        public DataTemplate Template_Category { get; set; }
        public DataTemplate Template_MultilanguageStringProperty_Values { get; set; }
        public DataTemplate Template_MultilanguageStringProperty_PredefinedValues { get; set; }
        public DataTemplate Template_MultilineStringProperty { get; set; }
        public DataTemplate Template_PasswordProperty { get; set; }

        /// <summary>
        /// Returns null, not the string fallback, when the item is not a GridCellData or has no
        /// RowData.
        /// </summary>
        public override DataTemplate SelectTemplate(Object item, DependencyObject container)
        {
            var cell = item as GridCellData;
            if (cell == null || cell.RowData == null)
            {
                return null;
            }

            // RowData.Row is the bound data object; anything that is not a PropertyBase skips the
            // switch and gets the plain string editor at the end.
            var p = cell.RowData.Row as PropertyBase;
            if (p != null)
            {
                // Checked before PropertyType, so every category gets the category template
                // whatever its type value is.
                if (p.IsCategory)
                {
                    return Template_Category;
                }

                switch (p.PropertyType)
                {
                    case PropertyType.BooleanProperty:
                        return Template_BooleanProperty;

                    case PropertyType.ColorProperty:
                        return Template_ColorProperty;

                    // Only DateOnly and TimeOnly pick a narrower editor; any other Behaviour value
                    // falls through to the combined date-and-time template.
                    case PropertyType.DateTimeProperty:
                        switch ((p as DateTimeProperty).Behaviour)
                        {
                            case DateTimeBehaviour.DateOnly:
                                return Template_DateTimeProperty_Date;
                            case DateTimeBehaviour.TimeOnly:
                                return Template_DateTimeProperty_Time;
                        }
                        return Template_DateTimeProperty_DateTime;

                    case PropertyType.DoubleProperty:
                        var d_p = p as DoubleProperty;
                        // The unit editor needs a unit that exists, is not eUndefined and is
                        // enabled; failing any of these gives the plain number editor.
                        if (d_p.Unit != null && d_p.Unit.UnitType != Api.Units.EUnitType.eUndefined && d_p.Unit.IsEnabled)
                        {
                            return Template_DoubleProperty_Units;
                        }
                        return Template_DoubleProperty;

                    case PropertyType.FilePathProperty:
                        return Template_FilePathProperty;

                    case PropertyType.FolderPathProperty:
                        return Template_FolderPathProperty;

                    case PropertyType.FontProperty:
                        return Template_FontProperty;

                    case PropertyType.IntegerProperty:
                        return Template_IntegerProperty;

                    case PropertyType.LineBeginningProperty:
                        return Template_LineBeginningProperty;

                    case PropertyType.LineEndingProperty:
                        return Template_LineEndingProperty;

                    case PropertyType.LineStyleProperty:
                        return Template_LineStyleProperty;

                    // Norm AWG picks the AWG section editor; every other norm value uses the
                    // metric one.
                    case PropertyType.SectionProperty:
                        if ((p as SectionProperty).Norm == SectionNorm.AWG)
                        {
                            return Template_SectionProperty_AWG;
                        }
                        else
                        {
                            return Template_SectionProperty_Metric;
                        }

                    // Predefined values take precedence over IsLink. An enabled predefined list
                    // gives a combobox, multi-select when IsMultiselect is set, and only without
                    // such a list does IsLink pick the link editor. For example, a linked property
                    // with enabled predefined values still gets a combobox.
                    case PropertyType.StringProperty:
                        var s_p = p as StringProperty;
                        if (s_p.PredefinedValues.IsEnabled)
                        {
                            if (s_p.IsMultiselect)
                            {
                                return Template_StringProperty_MultiCombobox;
                            }
                            else
                            {
                                return Template_StringProperty_SingleCombobox;
                            }
                        }
                        else if (s_p.IsLink)
                        {
                            return Template_StringProperty_Link;
                        }
                        return Template_StringProperty;

                    case PropertyType.StringWithButtonsProperty:
                        return Template_StringWithButtonsProperty;

                    // Palette selection uses the panel template; any other selection mode uses the
                    // default symbol editor.
                    case PropertyType.SymbolProperty:
                        if ((p as SymbolProperty).SymbolSelection == SymbolSelection.Palette)
                        {
                            return Template_SymbolProperty_Panel;
                        }
                        return Template_SymbolProperty;

                    case PropertyType.UnsignedIntegerProperty:
                        return Template_UnsignedIntegerProperty;

                    // A single predefined value is enough to switch to the predefined-values
                    // editor; an empty list uses the per-language values editor.
                    case PropertyType.MultilanguageStringProperty:
                        if ((p as MultilanguageStringProperty).PredefinedValues.Count > 0)
                        {
                            return Template_MultilanguageStringProperty_PredefinedValues;
                        }

                        return Template_MultilanguageStringProperty_Values;

                    case PropertyType.MultilineStringProperty:
                        return Template_MultilineStringProperty;

                    case PropertyType.ComboBoxProperty:
                        return Template_ComboboxProperty;

                    case PropertyType.PasswordProperty:
                        return Template_PasswordProperty;
                
                }
            }

            // Fallback for rows that are not a PropertyBase and for PropertyType values without a
            // case above.
            return Template_StringProperty;
        }
    }
}
