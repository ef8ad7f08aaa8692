/*
 * Code-behind for the layout customization view, which edits a tree of PropertyLayoutWrapper nodes
 * through drag and drop. The constructor builds a DocumentLayoutCustomizationDataModel from the
 * property grid and its document and makes it the DataContext. A drag may start only when every
 * dragged row allows reordering and the rows are siblings. A drop is accepted only before or after
 * a sibling, or into the category they are children of, as AreSiblings and AreChildrenOf judge it.
 * The node filter hides rows that offer nothing to customize.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using SeePropertyCard.Api.Extensions;
using SeePropertyCard.PropertyGrid.Models;
using SeePropertyCard.PropertyGrid.Models.Extensions;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.DragDrop;
using DevExpress.Xpf.Grid.TreeList;

namespace SeePropertyCard.PropertyGrid.Views
{
    public partial class DocumentLayoutCustomizationView
    {
        private DocumentLayoutCustomizationDataModel _DataModel;

        public DocumentLayoutCustomizationView(SeePropertyGrid propertyGrid)
        {
            this.InitializeComponent();
            this._DataModel = new DocumentLayoutCustomizationDataModel(this, propertyGrid, propertyGrid.Document);
            this.DataContext = this._DataModel;
        }

        void TreeListDragDropManager_DragOver(Object sender, TreeListDragOverEventArgs e)
        {
            try
            {
                // Refuses the drop and marks the event handled up front, so every early exit
                // leaves the drop refused: no view, no row under the cursor, a missing target, or
                // a mixed selection.
                e.AllowDrop = false;
                e.Handled = true;

                var view = e.Manager.View as TreeListView;
                if (view != null)
                {
                    var targetRow = view.GetNodeByRowHandle(e.HitInfo.RowHandle);

                    if (targetRow != null)
                    {
                        var target = targetRow.Content as PropertyLayoutWrapper;
                        var source = e.Manager.SelectProperties();

                        if (target != null && source != null && source.AreSiblings())
                        {
                            e.Handled = true;

                            switch (e.Manager.ViewInfo.DropTargetType)
                            {
                                case DropTargetType.InsertRowsBefore:
                                case DropTargetType.InsertRowsAfter:
                                    e.AllowDrop = source.AreSiblings(target);
                                    break;

                                // Dropping into a node requires the target to be a category;
                                // dropping onto a plain property in this mode is refused.
                                case DropTargetType.InsertRowsIntoNode:
                                case DropTargetType.InsertRowsIntoGroup:
                                    e.AllowDrop = target.IsCategory && source.AreChildrenOf(target);
                                    break;

                                default:
                                    e.AllowDrop = false;
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Errors are reported through Trace.Assert instead of propagating out of the drag
                // event; AllowDrop keeps whatever value it had when the exception occurred.
                Trace.Assert(false, exc.Message);
            }
        }

        void TreeListDragDropManager_StartDrag(Object sender, TreeListStartDragEventArgs e)
        {
            var selection = e.Manager.SelectProperties();
            // One dragged row that does not allow order customization blocks the whole drag, as
            // does a selection whose rows are not all siblings.
            e.CanDrag = selection.UserCustomizationOrder().AllTrue() && selection.AreSiblings();
        }

        void treeListViewProperties_CustomNodeFilter(Object sender, TreeListNodeFilterEventArgs e)
        {
            var wrapper = e.Node.Content as PropertyLayoutWrapper;
            if (wrapper != null)
            {
                // Keeps a row when it, or for a category any child, can be customized; Handled
                // tells the grid to use this result.
                e.Visible = wrapper.HasCustomizableChildren || wrapper.UserCustomizationOrder || wrapper.UserCustomizationShow;
                e.Handled = true;
            }
        }

    }

    public static class TreeListDragDropManagerExtensions
    {
        public static IEnumerable<PropertyLayoutWrapper> SelectProperties(this TreeListDragDropManager @this)
        {
            // DraggingRows items are cast to TreeListNode and their content taken as wrappers;
            // content of any other type becomes null in the sequence.
            return @this.DraggingRows.Cast<TreeListNode>().Select(x => x.Content as PropertyLayoutWrapper);
        }
    }

    public class DocumentLayoutCustomizationViewChildNodeSelector : IChildNodesSelector
    {
        public System.Collections.IEnumerable SelectChildren(object item)
        {
            // Only category wrappers have children; any other item returns null.
            var ws = item as CategoryLayoutWrapper;
            return ws != null ? ws.Items : null;
        }
    }

    public class DocumentLayoutCustomizationViewDataTemplateSelector : System.Windows.Controls.DataTemplateSelector
    {
        public System.Windows.DataTemplate PropretyDataTemplate { get; set; }

        public System.Windows.DataTemplate CategoryDataTemplate { get; set; }
    }
}
