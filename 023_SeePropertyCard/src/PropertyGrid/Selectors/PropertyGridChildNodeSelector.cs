/*
 * Provides two tree grid hooks for the property tree. The row selector gives multiline string
 * properties their own data row template and returns null for every other row. The child node
 * selector returns a category's Items as its children and null for any other item.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SeePropertyCard.Api;
using DevExpress.Xpf.Grid;

namespace SeePropertyCard.PropertyGrid.Selectors
{
    public class PropertyGridDataRowTemplateSelector : DataTemplateSelector
    {
        public DataTemplate Template_MultilineDataRow { get; set; }

        public override DataTemplate SelectTemplate(Object item, DependencyObject container)
        {
            var row = item as DevExpress.Xpf.Grid.TreeList.TreeListRowData;
            if (row == null)
            {
                return null;
            }

            var p = row.Row as PropertyBase;
            if (p != null)
            {
                if (p.IsCategory)
                {
                    // Categories return null before the type switch, so this selector gives them
                    // no row template.
                    return null;
                }

                switch (p.PropertyType)
                {
                    case PropertyType.MultilineStringProperty:
                        return Template_MultilineDataRow;
                }
            }

            return null;
        }
    }

    public class PropertyGridChildNodeSelector : IChildNodesSelector
    {
        public System.Collections.IEnumerable SelectChildren(object item)
        {
            var c = item as Category;

            if (c != null)
            {
                return c.Items;
            }

            return null;
        }
    }
}
