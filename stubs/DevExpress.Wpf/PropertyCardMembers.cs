// Stand-in for the DevExpress WPF grid, editor, bar and serializer members the property card (023)
// calls, added to the stand-in classes of Grid.cs / Xpf.cs (written by [F], placed by [D]).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using DevExpress.Xpf.Grid.TreeList;

namespace DevExpress.Xpf.Grid
{
    public partial class DataViewBase
    {
        /// <summary>
        /// Adds grid, tree-list, editor, bar and serializer members that mostly keep values and do
        /// nothing. Editor and row-navigation calls are empty, and both CommitEditing overloads
        /// always return true. DevExpress views instead move focus, open editors and commit edits.
        /// </summary>
        public DevExpress.Xpf.Editors.BaseEdit ActiveEditor { get; protected set; }
        public void ShowEditor() { }
        public void CloseEditor() { ActiveEditor = null; }
        public void PostEditor() { }
        public bool CommitEditing() { return true; }
        public bool CommitEditing(bool forceCommit, bool cleanError) { return true; }
        public void CancelRowEdit() { }
        public bool ValidateEditor() { return true; }
        public void MoveFirstRow() { }
        public void MoveLastRow() { }
        public void MoveNextRow() { }
        public void MovePrevRow() { }
        public void MovePrevRow(bool allowNavigateToAutoFilterRow) { }
        public bool ShowColumnHeaders { get; set; }
        public bool ShowIndicator { get; set; }
        public int TopRowIndex { get; set; }
    }

    public partial class TreeListView
    {
        private readonly TreeListNodeCollection _Nodes = new TreeListNodeCollection();
        public TreeListNodeCollection Nodes { get { return _Nodes; } }
        public TreeListNode FocusedNode { get; set; }
        public bool ShowNodeImages { get; set; }
        public bool ShowRootIndent { get; set; }

        public TreeListNode GetNodeByContent(object content) { return Find(_Nodes, n => n.Content == content); }
        public TreeListNode GetNodeByRowHandle(int rowHandle) { return Find(_Nodes, n => n.RowHandle == rowHandle); }

        private static TreeListNode Find(IEnumerable<TreeListNode> nodes, Predicate<TreeListNode> match)
        {
            foreach (TreeListNode node in nodes)
            {
                if (match(node)) return node;
                TreeListNode found = Find(node.Nodes, match);
                if (found != null) return found;
            }
            return null;
        }

        public event TreeListCellValueChangedEventHandler CellValueChanging;
        public event TreeListNodeFilterEventHandler CustomNodeFilter;
        public event TreeListNodeEventHandler NodeCollapsed;
        public event TreeListNodeEventHandler NodeExpanded;
        public event TreeListShowingEditorEventHandler ShowingEditor;
        public event TreeListEditorEventHandler ShownEditor;
        public event TreeListCellValidationEventHandler ValidateCell;
    }

    public partial class TreeListControl
    {
        public void SelectItem(TreeListNode node) { SelectedItem = node == null ? null : node.Content; }
        public ColumnBase CurrentColumn { get; set; }
        public event TreeListCopyingToClipboardEventHandler CopyingToClipboard;
        public event TreeListSelectionChangedEventHandler SelectionChanged;
    }

    public partial class TreeListNode
    {
        public int RowHandle { get; set; }
        public void ExpandAll() { IsExpanded = true; foreach (TreeListNode n in Nodes) n.ExpandAll(); }
        public void CollapseAll() { IsExpanded = false; foreach (TreeListNode n in Nodes) n.CollapseAll(); }
        public event PropertyChangedEventHandler PropertyChanged;
    }
}

namespace DevExpress.Xpf.Editors
{
    public partial class BaseEdit
    {
        public DevExpress.Xpf.Editors.Validation.BaseValidationError ValidationError { get; set; }
    }

    public partial class TextEdit
    {
        public int CaretIndex { get; set; }
        public int LineCount { get { return Text.Split('\n').Length; } }
        public int GetLineLength(int lineIndex) { string[] lines = Text.Split('\n'); return lineIndex >= 0 && lineIndex < lines.Length ? lines[lineIndex].Length + (lineIndex < lines.Length - 1 ? 1 : 0) : -1; }
        public int GetCharacterIndexFromLineIndex(int lineIndex) { string[] lines = Text.Split('\n'); int index = 0; for (int i = 0; i < lineIndex && i < lines.Length; i++) index += lines[i].Length + 1; return index; }
        public int GetLineIndexFromCharacterIndex(int charIndex) { string t = Text; int line = 0; for (int i = 0; i < charIndex && i < t.Length; i++) if (t[i] == '\n') line++; return line; }
    }

    public partial class ButtonEdit
    {
        public System.Collections.ObjectModel.ObservableCollection<ButtonInfoBase> ActualButtons { get { return Buttons; } }
        public event RoutedEventHandler DefaultButtonClick;
    }
}

namespace DevExpress.Xpf.Bars
{
    public partial class BarEditItem
    {
        public event RoutedEventHandler EditValueChanged;
    }
}

namespace DevExpress.Xpf.Core.Serialization
{
    public static partial class DXSerializer
    {
        /// <summary>
        /// Serialize and Deserialize have empty bodies, so no file is written or read. DXSerializer
        /// in DevExpress saves and restores the layout at the path.
        /// </summary>
        public static void Serialize(DependencyObject obj, string path, string appName, DXOptionsLayout options) { }
        public static void Deserialize(DependencyObject obj, string path, string appName, DXOptionsLayout options) { }
    }
}
