// Stand-in for DevExpress XtraTreeList (WinForms): TreeList shows its nodes in a TreeView; each
// TreeListNode wraps a TreeNode and holds one value per column (the first column is the text shown).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Menu;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public enum FindMode { Default, Always, FindClick }

    /// <summary>
    /// No line of this stub reads these view options, and TreeView.CheckBoxes is never set, so
    /// column headers, grid lines and check boxes never appear whatever they hold, whereas
    /// DevExpress draws them as set.
    /// </summary>
    public class TreeListOptionsView { public bool ShowColumns { get; set; } = true; public bool ShowHorzLines { get; set; } = true; public bool ShowVertLines { get; set; } = true; public bool ShowIndicator { get; set; } = true; public bool ShowRoot { get; set; } = true; public bool ShowCheckBoxes { get; set; } }
    /// <summary>
    /// Editable and ReadOnly are never read and the TreeView's label editing stays off, so no cell
    /// can be edited in place, unlike DevExpress, where Editable turns on in-place editors.
    /// </summary>
    public class TreeListOptionsBehavior { public bool Editable { get; set; } = true; public bool ReadOnly { get; set; } }
    public class TreeListOptionsFind { public bool AllowFindPanel { get; set; } public bool AlwaysVisible { get; set; } public FindMode FindMode { get; set; } public bool ShowClearButton { get; set; } = true; public bool ShowCloseButton { get; set; } = true; }
    public class TreeListOptionsSelection { public bool MultiSelect { get; set; } public bool EnableAppearanceFocusedCell { get; set; } = true; }

    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(TreeListNode node) { Node = node; }
        public TreeListNode Node { get; }
    }
    public class FocusedNodeChangedEventArgs : NodeEventArgs
    {
        public FocusedNodeChangedEventArgs(TreeListNode old, TreeListNode node) : base(node) { OldNode = old; }
        public TreeListNode OldNode { get; }
    }
    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);
    public class BeforeExpandEventArgs : NodeEventArgs
    {
        public BeforeExpandEventArgs(TreeListNode node) : base(node) { }
        public bool CanExpand { get; set; } = true;
    }
    public delegate void BeforeExpandEventHandler(object sender, BeforeExpandEventArgs e);
    public delegate void NodeEventHandler(object sender, NodeEventArgs e);

    public class CustomDrawNodeCellEventArgs : EventArgs
    {
        public CustomDrawNodeCellEventArgs(Graphics g, Rectangle bounds, TreeListNode node, TreeListColumn column)
        { Graphics = g; Bounds = bounds; Node = node; Column = column; Cache = new DevExpress.Utils.Drawing.GraphicsCache(g); }
        public Graphics Graphics { get; }
        public Rectangle Bounds { get; }
        public TreeListNode Node { get; }
        public TreeListColumn Column { get; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public DevExpress.Utils.Drawing.GraphicsCache Cache { get; }
        public string CellText { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void CustomDrawNodeCellEventHandler(object sender, CustomDrawNodeCellEventArgs e);

    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(TreeListMenu menu, Point point) { Menu = menu; Point = point; }
        public TreeListMenu Menu { get; set; }
        public Point Point { get; }
        public bool Allow { get; set; } = true;
    }
    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    public class TreeListPaintHelper
    {
        public void DrawNodeCell(CustomDrawNodeCellEventArgs e) { }
    }
    public class TreeListPainter
    {
        public TreeListPaintHelper DefaultPaintHelper { get; } = new TreeListPaintHelper();
    }

    public class TreeList : UserControl, ISupportInitialize
    {
        internal readonly TreeView View;
        readonly TreeListNodes nodes;
        readonly Dictionary<int, TreeListNode> byId = new Dictionary<int, TreeListNode>();
        int nextId;
        TreeListNode lastFocused;
        object stateImageList, selectImageList;

        public TreeList()
        {
            View = new TreeView { Dock = DockStyle.Fill, HideSelection = false, BorderStyle = System.Windows.Forms.BorderStyle.None };
            Controls.Add(View);
            nodes = new TreeListNodes(this, null, View.Nodes);
            Columns = new TreeListColumnCollection(this);
            View.AfterSelect += (s, e) => RaiseFocusedNodeChanged();
            View.BeforeExpand += (s, e) =>
            {
                var n = e.Node?.Tag as TreeListNode;
                if (n == null || BeforeExpand == null) return;
                var a = new BeforeExpandEventArgs(n);
                BeforeExpand(this, a);
                e.Cancel = !a.CanExpand;
            };
            View.KeyDown += (s, e) => OnKeyDown(e);
            View.DoubleClick += (s, e) => OnDoubleClick(e);
            View.MouseUp += (s, e) =>
            {
                if (e.Button != MouseButtons.Right) return;
                TreeNode tn = View.GetNodeAt(e.Location);
                TreeListMenu menu;
                if (tn?.Tag is TreeListNode n) { FocusedNode = n; menu = new TreeListNodeMenu(this, n); }
                else menu = new TreeListMenu(this);
                var a = new PopupMenuShowingEventArgs(menu, e.Location);
                PopupMenuShowing?.Invoke(this, a);
                if (a.Allow && a.Menu != null && a.Menu.Items.Count > 0) a.Menu.ToContextMenuStrip().Show(View, e.Location);
            };
        }

        public TreeListColumnCollection Columns { get; }
        public TreeListNodes Nodes => nodes;
        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();
        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        public TreeListOptionsFind OptionsFind { get; } = new TreeListOptionsFind();
        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
        public TreeListPainter Painter { get; } = new TreeListPainter();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public object StateImageList { get => stateImageList; set { stateImageList = value; ApplyImages(); } }
        public object SelectImageList { get => selectImageList; set { selectImageList = value; ApplyImages(); } }
        /// <summary>
        /// Gives the first column, or null when there are no columns, and the setter drops its
        /// value, whereas DevExpress moves focus to the column it is given.
        /// </summary>
        public TreeListColumn FocusedColumn { get => Columns.Count > 0 ? Columns[0] : null; set { } }
        public List<object> FormatConditions { get; } = new List<object>();

        public event FocusedNodeChangedEventHandler FocusedNodeChanged;
        public event BeforeExpandEventHandler BeforeExpand;
        /// <summary>
        /// This event is never raised because the TreeView paints its own nodes, and DrawNodeCell
        /// above draws nothing; DevExpress raises it for each cell it paints.
        /// </summary>
        public event CustomDrawNodeCellEventHandler CustomDrawNodeCell;
        public event PopupMenuShowingEventHandler PopupMenuShowing;

        void ApplyImages()
        {
            // The TreeView has one image list, so StateImageList wins when set and SelectImageList
            // is used only otherwise, whereas DevExpress draws from both lists side by side.
            object list = stateImageList ?? selectImageList;
            if (list is ImageCollection ic) View.ImageList = ic.ToImageList();
            else if (list is ImageList il) View.ImageList = il;
        }

        void RaiseFocusedNodeChanged()
        {
            TreeListNode now = FocusedNode;
            if (now == lastFocused) return;
            TreeListNode old = lastFocused;
            lastFocused = now;
            FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(old, now));
        }

        public TreeListNode FocusedNode
        {
            get => View.SelectedNode?.Tag as TreeListNode;
            set { View.SelectedNode = value?.TreeNode; RaiseFocusedNodeChanged(); }
        }

        internal int NewId(TreeListNode n) { int id = nextId++; byId[id] = n; return id; }
        public TreeListNode FindNodeByID(int id) => byId.TryGetValue(id, out TreeListNode n) ? n : null;

        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode) => AppendNode(nodeData, parentNode, null);
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode, object tag)
        {
            TreeListNodes owner = parentNode == null ? nodes : parentNode.Nodes;
            var n = new TreeListNode(this, parentNode) { Tag = tag };
            if (nodeData is object[] values) for (int i = 0; i < values.Length; i++) n.SetValue(i, values[i]);
            else if (nodeData != null) n.SetValue(0, nodeData);
            owner.AddNode(n);
            return n;
        }
        public TreeListNode AppendNode(object nodeData, int parentNodeId) => AppendNode(nodeData, FindNodeByID(parentNodeId));
        public TreeListNode AppendNode(object nodeData, int parentNodeId, int imageIndex, int selectImageIndex, int stateImageIndex)
        {
            TreeListNode n = AppendNode(nodeData, parentNodeId);
            n.ImageIndex = imageIndex; n.SelectImageIndex = selectImageIndex; n.StateImageIndex = stateImageIndex;
            return n;
        }
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode, int imageIndex, int selectImageIndex, int stateImageIndex)
        {
            TreeListNode n = AppendNode(nodeData, parentNode);
            n.ImageIndex = imageIndex; n.SelectImageIndex = selectImageIndex; n.StateImageIndex = stateImageIndex;
            return n;
        }

        public void ClearNodes() { View.Nodes.Clear(); nodes.list.Clear(); byId.Clear(); lastFocused = null; }
        public void DeleteNode(TreeListNode node) { (node.ParentNode?.Nodes ?? nodes).Remove(node); }
        public void BeginUnboundLoad() => View.BeginUpdate();
        public void EndUnboundLoad() => View.EndUpdate();
        public void BeginUpdate() => View.BeginUpdate();
        public void EndUpdate() => View.EndUpdate();
        public void CollapseAll() => View.CollapseAll();
        public void ExpandAll() => View.ExpandAll();
        public void BeginInit() { }
        public void EndInit() { }
        public void SetFocusedNode(TreeListNode node) => FocusedNode = node;
        public new bool Focus() => View.Focus();
        public new bool ContainsFocus => View.Focused || base.ContainsFocus;
        public void RefreshDataSource() { }
        /// <summary>
        /// Only the flag changes: no find panel is drawn or searched, unlike DevExpress, which
        /// shows its find panel.
        /// </summary>
        public void ShowFindPanel() { OptionsFind.AlwaysVisible = true; }
        public void HideFindPanel() { OptionsFind.AlwaysVisible = false; }
        internal void Refreshed(TreeListNode n) { }
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListOptionsColumn { public bool AllowEdit { get; set; } = true; public bool ReadOnly { get; set; } public bool AllowSort { get; set; } = true; }

    public class TreeListColumn
    {
        internal TreeList Owner;
        public string FieldName { get; set; } = "";
        public string Caption { get; set; } = "";
        public string Name { get; set; } = "";
        public bool Visible { get; set; }
        public int VisibleIndex { get; set; } = -1;
        public int Width { get; set; } = 75;
        public int MinWidth { get; set; }
        public int AbsoluteIndex => Owner?.Columns.IndexOf(this) ?? -1;
        public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public DevExpress.XtraEditors.Repository.RepositoryItem ColumnEdit { get; set; }
    }

    public class TreeListColumnCollection : IEnumerable<TreeListColumn>
    {
        readonly TreeList owner;
        readonly List<TreeListColumn> list = new List<TreeListColumn>();
        internal TreeListColumnCollection(TreeList owner) { this.owner = owner; }
        public int Count => list.Count;
        public TreeListColumn this[int index] => list[index];
        public TreeListColumn this[string fieldName] => ColumnByFieldName(fieldName);
        public TreeListColumn ColumnByFieldName(string fieldName) => list.FirstOrDefault(c => c.FieldName == fieldName);
        public TreeListColumn Add() { var c = new TreeListColumn { Owner = owner }; list.Add(c); return c; }
        public TreeListColumn AddField(string fieldName) { TreeListColumn c = Add(); c.FieldName = fieldName; c.Caption = fieldName; return c; }
        public void AddRange(TreeListColumn[] columns) { foreach (var c in columns) { c.Owner = owner; list.Add(c); } }
        public int IndexOf(TreeListColumn c) => list.IndexOf(c);
        public void Clear() => list.Clear();
        public IEnumerator<TreeListColumn> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => list.GetEnumerator();
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode
    {
        readonly Dictionary<int, object> values = new Dictionary<int, object>();
        internal readonly TreeNode TreeNode;
        int imageIndex = -1, selectImageIndex = -1, stateImageIndex = -1;

        internal TreeListNode(TreeList owner, TreeListNode parent)
        {
            TreeList = owner;
            ParentNode = parent;
            TreeNode = new TreeNode { Tag = this };
            Id = owner.NewId(this);
            Nodes = new TreeListNodes(owner, this, TreeNode.Nodes);
        }

        public TreeList TreeList { get; }
        public TreeListNode ParentNode { get; }
        public int Id { get; }
        public object Tag { get; set; }
        public TreeListNodes Nodes { get; }
        /// <summary>True also shows the expand button before the children are loaded (on BeforeExpand).</summary>
        public bool HasChildren
        {
            get => Nodes.Count > 0 || Placeholder != null;
            set
            {
                if (value && Nodes.Count == 0 && Placeholder == null) { Placeholder = new TreeNode(); TreeNode.Nodes.Add(Placeholder); }
                else if (!value && Placeholder != null) { Placeholder.Remove(); Placeholder = null; }
            }
        }
        internal TreeNode Placeholder;
        public int Level => ParentNode == null ? 0 : ParentNode.Level + 1;
        public bool Expanded
        {
            get => TreeNode.IsExpanded;
            set { if (value) TreeNode.Expand(); else TreeNode.Collapse(); }
        }
        public bool Checked { get => TreeNode.Checked; set => TreeNode.Checked = value; }
        /// <summary>
        /// Only stored: the node stays on screen when this is false, whereas DevExpress hides such
        /// a node.
        /// </summary>
        public bool Visible { get; set; } = true;
        public bool Selected { get => TreeList.FocusedNode == this; set { if (value) TreeList.FocusedNode = this; } }
        public int ImageIndex { get => imageIndex; set { imageIndex = value; ShowImage(); } }
        public int SelectImageIndex { get => selectImageIndex; set { selectImageIndex = value; ShowImage(); } }
        public int StateImageIndex { get => stateImageIndex; set { stateImageIndex = value; ShowImage(); } }
        void ShowImage()
        {
            // With one image slot per node, a state image replaces the node image and is also used
            // when the node is selected; for example, image 2, select 3 and state 5 show 5 in both
            // states, whereas DevExpress draws the state image next to the other two.
            int i = stateImageIndex >= 0 ? stateImageIndex : imageIndex;
            if (i >= 0) { TreeNode.ImageIndex = i; TreeNode.SelectedImageIndex = selectImageIndex >= 0 && stateImageIndex < 0 ? selectImageIndex : i; }
        }

        int Index(object column)
        {
            if (column is int i) return i;
            if (column is TreeListColumn c) return c.AbsoluteIndex;
            if (column is string s) return TreeList.Columns.IndexOf(TreeList.Columns[s]);
            return -1;
        }
        public object GetValue(object column) { int i = Index(column); return i >= 0 && values.TryGetValue(i, out object v) ? v : null; }
        public string GetDisplayText(object column) => Convert.ToString(GetValue(column));
        public void SetValue(object column, object value)
        {
            int i = Index(column);
            if (i < 0) return;
            values[i] = value;
            // Only column 0 becomes visible, as the node's text; values for other columns are kept
            // for GetValue but never shown, while DevExpress shows one cell per column.
            if (i == 0) TreeNode.Text = Convert.ToString(value);
        }
        public object this[object column] { get => GetValue(column); set => SetValue(column, value); }
        public void ExpandAll() => TreeNode.ExpandAll();
        public void Remove() => (ParentNode?.Nodes ?? TreeList.Nodes).Remove(this);
        public override string ToString() => TreeNode.Text;
    }

    public class TreeListNodes : IEnumerable
    {
        readonly TreeList owner;
        readonly TreeListNode parent;
        readonly TreeNodeCollection treeNodes;
        internal readonly List<TreeListNode> list = new List<TreeListNode>();
        internal TreeListNodes(TreeList owner, TreeListNode parent, TreeNodeCollection treeNodes) { this.owner = owner; this.parent = parent; this.treeNodes = treeNodes; }
        internal void AddNode(TreeListNode n)
        {
            if (parent?.Placeholder != null) { parent.Placeholder.Remove(); parent.Placeholder = null; }
            list.Add(n);
            treeNodes.Add(n.TreeNode);
        }
        public int Count => list.Count;
        public TreeListNode this[int index] => list[index];
        public TreeListNode FirstNode => list.FirstOrDefault();
        public TreeListNode LastNode => list.LastOrDefault();
        public TreeListNode ParentNode => parent;
        public TreeList TreeList => owner;
        public TreeListNode Add(object nodeData) => owner.AppendNode(nodeData, parent);
        public void Remove(TreeListNode n) { list.Remove(n); n.TreeNode.Remove(); }
        public void Clear() { list.Clear(); treeNodes.Clear(); }
        public int IndexOf(TreeListNode n) => list.IndexOf(n);
        public IEnumerator GetEnumerator() => list.GetEnumerator();
    }
}

namespace DevExpress.XtraTreeList.Menu
{
    public class TreeListMenu : DXPopupMenu
    {
        public TreeListMenu(TreeList treeList) { TreeList = treeList; }
        public TreeList TreeList { get; }
    }
    public class TreeListNodeMenu : TreeListMenu
    {
        public TreeListNodeMenu(TreeList treeList, TreeListNode node) : base(treeList) { Node = node; }
        public TreeListNode Node { get; }
    }
}

namespace DevExpress.XtraTreeList.StyleFormatConditions
{
    public class StyleFormatCondition { }
}
