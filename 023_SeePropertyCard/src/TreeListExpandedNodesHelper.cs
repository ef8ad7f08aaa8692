/*
 * Provides an attached boolean IsExpanded property that ties a DevExpress tree-list row to the
 * expanded state of a Category. Setting the property on a row pushes the value onto the row's
 * TreeListNode. The coerce callback subscribes to that node's PropertyChanged, and when the node's
 * IsExpanded changes later, the handler copies the new state onto the node's content if that
 * content is a Category.
 */
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using SeePropertyCard.Api;
using System.ComponentModel;

namespace SeePropertyCard
{
    public class TreeListExpandedNodesHelper
    {
        /// <summary>
        /// Both callbacks cast the target to a GridRowContent whose DataContext is a
        /// TreeListRowData, so attaching the property to any other element throws an invalid cast.
        /// The coerce callback returns the value unchanged and adds the handler on each coercion.
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty =
                DependencyProperty.RegisterAttached("IsExpanded", typeof(bool),
                    typeof(TreeListExpandedNodesHelper), 
                    new UIPropertyMetadata(false,
                    (d, e) =>
    ((TreeListRowData)((GridRowContent)d).DataContext).Node.IsExpanded = (bool)e.NewValue,
                    (d, o) =>
    { ((TreeListRowData)((GridRowContent)d).DataContext).Node.PropertyChanged += Node_PropertyChanged; return o; }));
        
        public static bool GetIsExpanded(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsExpandedProperty);
        }

        public static void SetIsExpanded(DependencyObject obj, bool value)
        {
            obj.SetValue(IsExpandedProperty, value);
        }

        /// <summary>
        /// Only IsExpanded notifications are acted on, and nodes whose content is not a Category
        /// are left alone.
        /// </summary>
        static void Node_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
           
            if (e.PropertyName == "IsExpanded")
            {
                Category cat = ((TreeListNode)sender).Content as Category;
                if (cat != null)
                    cat.IsExpanded = ((TreeListNode)sender).IsExpanded;
            }
        }
    }

   
}
