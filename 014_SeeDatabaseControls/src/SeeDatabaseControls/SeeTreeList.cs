namespace SeeDatabaseControls
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using DevExpress.Utils;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Columns;
    using DevExpress.XtraTreeList.Menu;
    using DevExpress.XtraTreeList.Nodes;
    using DevExpress.XtraTreeList.StyleFormatConditions;
    using SeeSymbolSelector;

    /// <summary>
    /// TreeList control class for the database.
    /// </summary>
    public partial class SeeTreeList : UserControl
    {
        public const string colTagTreeListId = "Id";

        /// <summary>
        /// Constructor
        /// </summary>
        public SeeTreeList()
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            this.InitializeComponent();

            // Initialise variables
            //
            this.treeList.Columns.AddField(colTagTreeListId);
            // The tree is read-only and shows no headers, grid lines or row indicator.
            this.treeList.OptionsBehavior.Editable = false;
            this.treeList.OptionsView.ShowColumns = false;
            this.treeList.OptionsView.ShowHorzLines = false;
            this.treeList.OptionsView.ShowVertLines = false;
            this.treeList.OptionsView.ShowIndicator = false;
        }

        public delegate void OnSelectEventHandler(TreeListNode node);
        public delegate void OnExpandEventHandler(TreeListNode node);
        public delegate void OnContextMenuEventHandler(PopupMenuShowingEventArgs e, TreeListNode node);

        public event OnSelectEventHandler OnSelectNode;
        public event OnExpandEventHandler OnExpandNode;
        public event OnContextMenuEventHandler OnContextMenuNode;

        /// <summary>
        /// Event on changing selected tree list node
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnFocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            if (this.OnSelectNode != null)
            {
                this.OnSelectNode(e.Node);
            }
        }

        /// <summary>
        /// Event on expanding tree list node
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnBeforeExpand(object sender, BeforeExpandEventArgs e)
        {
            if (this.OnExpandNode != null)
            {
                this.OnExpandNode(e.Node);
            }
        }

        /// <summary>
        /// Returns selected node of tree view.
        /// </summary>
        /// <returns></returns>
        public TreeListNode GetSelectedNode()
        {
            // Get selected node and check for null
            if (this.treeList != null && this.treeList.FocusedNode != null)
            {
                return this.treeList.FocusedNode;
            }

            // Return null
            return null;
        }

        /// <summary>
        /// Focus on root item (for fixing jump in selection after collapse)
        /// </summary>
        public void SelectedRootNode()
        {
            // Clearing focus raises OnSelectNode with a null node.
            this.treeList.FocusedNode = null;
        }

        /// <summary>
        /// Select specified node in tree view.
        /// </summary>
        /// <param name="node"></param>
        public void SetSelectedNode(TreeListNode node)
        {
            this.treeList.FocusedNode = node;
        }

        /// <summary>
        /// Clear tree nodes
        /// </summary>
        public void ClearNodes()
        {
            this.treeList.ClearNodes();
        }

        /// <summary>
        /// Start load of unbound nodes.
        /// </summary>
        public void BeginUnboundLoad()
        {
            this.treeList.BeginUnboundLoad();
        }

        /// <summary>
        /// End load of unbound nodes. 
        /// </summary>
        public void EndUnboundLoad()
        {
            this.treeList.EndUnboundLoad();
        }

        /// <summary>
        /// Add new node to treelist.
        /// </summary>
        /// <param name="parentNodeId"></param>
        /// <param name="imageIndex"></param>
        /// <param name="selectImageIndex"></param>
        /// <param name="stateImageIndex"></param>
        /// <returns></returns>
        public TreeListNode AppendNode(int parentNodeId, int imageIndex, int selectImageIndex, int stateImageIndex)
        {
            // Create new node
            TreeListNode node = this.treeList.AppendNode(null, parentNodeId, imageIndex, selectImageIndex, stateImageIndex);

            // Return node
            return node;
        }

        /// <summary>
        /// Event on pressing find button 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnFind(object sender, EventArgs e)
        {
            // Each click flips the find panel between always shown and hidden.
            this.treeList.OptionsFind.AlwaysVisible = !this.treeList.OptionsFind.AlwaysVisible;
        }

        /// <summary>
        /// Collapse all nodes in treelist, including children.
        /// </summary>
        public void CollapseAll()
        {
            // Get selected node and check for null
            if (this.treeList != null && this.treeList.FocusedNode != null)
            {
                // Clearing focus raises OnSelectNode with a null node, so subscribers must accept
                // null.
                treeList.FocusedNode = null;
                this.treeList.CollapseAll();

                // Only top-level nodes are re-expanded, so their direct children stay visible.
                // Each expansion raises BeforeExpand and therefore OnExpandNode.
                foreach (object n in treeList.Nodes)
                {
                    ((TreeListNode)n).Expanded = true;
                }

                // Nodes has at least one entry here, because a node was focused when this method
                // started.
                treeList.FocusedNode = treeList.Nodes[0];
            }
        }

        /// <summary>
        /// Cells drawing event in treelist.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnCustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            // When the tree lacks keyboard focus, the focused cell is drawn by hand so the
            // selection stays visible. Handled stops the control from painting that cell a second
            // time.
            if (!this.treeList.ContainsFocus)
                if (e.Node == this.treeList.FocusedNode && e.Column == this.treeList.FocusedColumn)
                {
                    e.Cache.Paint.DrawFocusRectangle(e.Graphics, e.Bounds, e.Appearance.GetForeColor(), e.Appearance.GetBackColor());
                    this.treeList.Painter.DefaultPaintHelper.DrawNodeCell(e);
                    e.Handled = true;
                }
        }

        /// <summary>
        /// Context menu showing event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnPopupMenuShowing(object sender, PopupMenuShowingEventArgs e) 
        {
            // Focus moves to the right-clicked node first, so OnSelectNode fires before
            // OnContextMenuNode. Menus other than node menus are ignored.
            if (e.Menu is TreeListNodeMenu) {
                // Show node context menu
                this.treeList.FocusedNode = ((TreeListNodeMenu)e.Menu).Node;

                if (this.OnContextMenuNode != null)
                {
                    TreeListNode node = this.treeList.FocusedNode;
                    this.OnContextMenuNode(e, node);
                }
            }
        }

        void OnKeyDown(object sender, KeyEventArgs e)
        {
            // KeyCode names letter keys as one uppercase character, so "A" matches only items
            // whose column 0 text starts with uppercase 'A'. Digit keys give "D1" and never match
            // a single character.
            String key = e.KeyCode.ToString();

            foreach (TreeListNode n in this.treeList.Nodes)
            {
                if (n.ParentNode == null) 
                {
                    // Only the direct children of top-level nodes are searched; deeper items are
                    // never jumped to.
                    foreach (TreeListNode s in n.Nodes)
                    {
                        String text = s.GetDisplayText(0);
                        if (!String.IsNullOrEmpty(text) && key.Equals(text[0].ToString()))
                        {
                            this.SetSelectedNode(s);
                            // This break leaves only the inner loop, so with several root nodes
                            // the match under the last root is the one left selected.
                            break;
                        }
                    }
                }
            }
        }
    }

 }
