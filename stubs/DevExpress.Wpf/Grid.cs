// Stand-in for DevExpress.Xpf.Grid (GridControl, TreeListControl, their columns and views): plain
// WPF controls that hold their items, columns and selection. The layout is saved as a small XML of
// the columns (field name, position, visibility, width, sort order) and restored from it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Xml.Linq;
using DevExpress.Data;

namespace DevExpress.Xpf.Grid
{
    public enum MultiSelectMode { None, Row, MultipleRow, Cell }
    public enum ColumnSortMode { Default, Value, DisplayText, Custom }
    public enum GridMenuType { Column, GroupPanel, TotalSummary, RowCell, GroupRow, FixedTotalSummary }

    public class ColumnBase : FrameworkContentElement
    {
        public static readonly DependencyProperty FieldNameProperty =
            DependencyProperty.Register("FieldName", typeof(string), typeof(ColumnBase), new PropertyMetadata(null));
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof(object), typeof(ColumnBase), new PropertyMetadata(null));
        public static readonly DependencyProperty VisibleProperty =
            DependencyProperty.Register("Visible", typeof(bool), typeof(ColumnBase), new PropertyMetadata(true));
        public static readonly DependencyProperty VisibleIndexProperty =
            DependencyProperty.Register("VisibleIndex", typeof(int), typeof(ColumnBase), new PropertyMetadata(-1));
        public static readonly DependencyProperty WidthProperty =
            DependencyProperty.Register("Width", typeof(double), typeof(ColumnBase), new PropertyMetadata(double.NaN));
        public static readonly DependencyProperty SortOrderProperty =
            DependencyProperty.Register("SortOrder", typeof(ColumnSortOrder), typeof(ColumnBase), new PropertyMetadata(ColumnSortOrder.None));
        public static readonly DependencyProperty SortModeProperty =
            DependencyProperty.Register("SortMode", typeof(ColumnSortMode), typeof(ColumnBase), new PropertyMetadata(ColumnSortMode.Default));
        public static readonly DependencyProperty UnboundTypeProperty =
            DependencyProperty.Register("UnboundType", typeof(UnboundColumnType), typeof(ColumnBase), new PropertyMetadata(UnboundColumnType.Bound));

        public string FieldName { get { return (string)GetValue(FieldNameProperty); } set { SetValue(FieldNameProperty, value); } }
        public object Header { get { return GetValue(HeaderProperty); } set { SetValue(HeaderProperty, value); } }
        public bool Visible { get { return (bool)GetValue(VisibleProperty); } set { SetValue(VisibleProperty, value); } }
        public int VisibleIndex { get { return (int)GetValue(VisibleIndexProperty); } set { SetValue(VisibleIndexProperty, value); } }
        public double Width { get { return (double)GetValue(WidthProperty); } set { SetValue(WidthProperty, value); } }
        public ColumnSortOrder SortOrder { get { return (ColumnSortOrder)GetValue(SortOrderProperty); } set { SetValue(SortOrderProperty, value); } }
        public ColumnSortMode SortMode { get { return (ColumnSortMode)GetValue(SortModeProperty); } set { SetValue(SortModeProperty, value); } }
        public UnboundColumnType UnboundType { get { return (UnboundColumnType)GetValue(UnboundTypeProperty); } set { SetValue(UnboundTypeProperty, value); } }
        public int SortIndex { get; set; }
        public int GroupIndex { get; set; }
        public bool AllowEditing { get; set; }
        public bool ReadOnly { get; set; }
        public object HeaderToolTip { get; set; }
        public DevExpress.Xpf.Editors.Settings.BaseEditSettings EditSettings { get; set; }
        public DataTemplate CellTemplate { get; set; }
    }

    public class GridColumn : ColumnBase { }

    public class TreeListColumn : ColumnBase { }

    public class GridColumnCollection : ObservableCollection<GridColumn>
    {
        public GridColumn this[string fieldName]
        {
            get { return this.FirstOrDefault(c => c.FieldName == fieldName); }
        }
    }

    public class TreeListColumnCollection : ObservableCollection<TreeListColumn>
    {
        public TreeListColumn this[string fieldName]
        {
            get { return this.FirstOrDefault(c => c.FieldName == fieldName); }
        }
    }

    public abstract partial class DataViewBase : Control
    {
        public DataControlBase DataControl { get; internal set; }
        public bool AutoWidth { get; set; }
        public bool ShowGroupPanel { get; set; }
        public bool AllowEditing { get; set; }
        public bool AllowPerPixelScrolling { get; set; }
        public bool NavigationStyleIsRow { get; set; }
        public int FocusedRowHandle
        {
            get { return DataControl == null ? GridControl.InvalidRowHandle : DataControl.CurrentIndex; }
            set { if (DataControl != null) DataControl.CurrentIndex = value; }
        }

        public void MoveFocusedRow(int visibleIndex)
        {
            FocusedRowHandle = visibleIndex;
        }

        /// <summary>
        /// Always returns GridControl.InvalidRowHandle in this stub, whatever the mouse position;
        /// DevExpress hit-tests the view and gives the handle of the row under the pointer.
        /// </summary>
        public int GetRowHandleByMouseEventArgs(MouseEventArgs e)
        {
            return GridControl.InvalidRowHandle;
        }

        /// <summary>
        /// Both are empty in this stub, so no column chooser window opens or closes, unlike
        /// DevExpress, which shows and hides its column chooser.
        /// </summary>
        public void ShowColumnChooser() { }
        public void HideColumnChooser() { }
    }

    public class GridMenuEventArgs : RoutedEventArgs
    {
        public GridMenuType MenuType { get; set; }
        public DevExpress.Xpf.Bars.BarItemLinkCollection Customizations { get; } = new DevExpress.Xpf.Bars.BarItemLinkCollection();
    }

    public delegate void GridMenuEventHandler(object sender, GridMenuEventArgs e);

    public class RowDoubleClickEventArgs : RoutedEventArgs
    {
        public int RowHandle { get; set; }
        public bool Handled2 { get; set; }
    }

    public delegate void RowDoubleClickEventHandler(object sender, RowDoubleClickEventArgs e);

    public abstract class GridViewBase : DataViewBase
    {
        readonly ObservableCollection<object> rowCellMenuCustomizations = new ObservableCollection<object>();
        public ObservableCollection<object> RowCellMenuCustomizations { get { return rowCellMenuCustomizations; } }

        public event GridMenuEventHandler ShowGridMenu;
        public event RowDoubleClickEventHandler RowDoubleClick;

        protected void OnShowGridMenu(GridMenuEventArgs e) { var h = ShowGridMenu; if (h != null) h(this, e); }
        protected void OnRowDoubleClick(RowDoubleClickEventArgs e) { var h = RowDoubleClick; if (h != null) h(this, e); }
    }

    public class TableView : GridViewBase
    {
        public bool ShowAutoFilterRow { get; set; }
        public bool ShowTotalSummary { get; set; }
    }

    public partial class TreeListView : DataViewBase
    {
        public string KeyFieldName { get; set; }
        public string ParentFieldName { get; set; }
        public bool AutoExpandAllNodes { get; set; }
        /// <summary>
        /// Both are empty in this stub and leave node expansion as it is, whereas DevExpress
        /// expands or collapses every node of the tree.
        /// </summary>
        public void ExpandAllNodes() { }
        public void CollapseAllNodes() { }
    }

    public class GridColumnDataEventArgs : EventArgs
    {
        public GridColumnDataEventArgs(GridColumn column, int listSourceRowIndex, object value, bool isGetData)
        {
            Column = column;
            ListSourceRowIndex = listSourceRowIndex;
            Value = value;
            IsGetData = isGetData;
        }
        public GridColumn Column { get; private set; }
        public int ListSourceRowIndex { get; private set; }
        public object Value { get; set; }
        public bool IsGetData { get; private set; }
        public bool IsSetData { get { return !IsGetData; } }
    }

    public delegate void GridColumnDataEventHandler(object sender, GridColumnDataEventArgs e);

    /// <summary>Common items, selection and layout handling of the grid and the tree list.</summary>
    public abstract class DataControlBase : Control
    {
        public const int InvalidRowHandle = int.MinValue;

        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(object), typeof(DataControlBase), new PropertyMetadata(null));
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(DataControlBase), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty CurrentItemProperty =
            DependencyProperty.Register("CurrentItem", typeof(object), typeof(DataControlBase), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty SelectionModeProperty =
            DependencyProperty.Register("SelectionMode", typeof(MultiSelectMode), typeof(DataControlBase), new PropertyMetadata(MultiSelectMode.None));

        IList selectedItems = new ObservableCollection<object>();
        DataViewBase view;

        public object ItemsSource { get { return GetValue(ItemsSourceProperty); } set { SetValue(ItemsSourceProperty, value); } }
        public object SelectedItem { get { return GetValue(SelectedItemProperty); } set { SetValue(SelectedItemProperty, value); } }
        public object CurrentItem { get { return GetValue(CurrentItemProperty); } set { SetValue(CurrentItemProperty, value); } }
        public MultiSelectMode SelectionMode { get { return (MultiSelectMode)GetValue(SelectionModeProperty); } set { SetValue(SelectionModeProperty, value); } }
        public IList SelectedItems { get { return selectedItems; } set { selectedItems = value; } }
        public bool AutoGenerateColumns { get; set; }

        public DataViewBase View
        {
            get { return view; }
            set
            {
                view = value;
                if (view != null) view.DataControl = this;
            }
        }

        internal int CurrentIndex
        {
            get { return IndexOf(CurrentItem); }
            set { CurrentItem = GetRow(value); SelectedItem = CurrentItem; }
        }

        protected IList<object> Rows
        {
            get
            {
                IEnumerable items = ItemsSource as IEnumerable;
                if (ItemsSource is System.ComponentModel.IListSource)
                    items = ((System.ComponentModel.IListSource)ItemsSource).GetList();
                return items == null ? new List<object>() : items.Cast<object>().ToList();
            }
        }

        int IndexOf(object item)
        {
            if (item == null) return InvalidRowHandle;
            int index = Rows.IndexOf(item);
            return index < 0 ? InvalidRowHandle : index;
        }

        public object GetRow(int rowHandle)
        {
            IList<object> rows = Rows;
            return rowHandle >= 0 && rowHandle < rows.Count ? rows[rowHandle] : null;
        }

        /// <summary>
        /// Row handles in this stub are plain indexes into the items in source order, so a visible
        /// index comes back unchanged and no group rows exist; DevExpress maps visible indexes
        /// through sorting and grouping and gives group rows negative handles.
        /// </summary>
        public int GetRowHandleByVisibleIndex(int visibleIndex) { return visibleIndex; }
        public bool IsGroupRowHandle(int rowHandle) { return rowHandle < 0 && rowHandle != InvalidRowHandle; }
        public int VisibleRowCount { get { return Rows.Count; } }

        public void SelectItem(int rowHandle)
        {
            object row = GetRow(rowHandle);
            if (row != null && !selectedItems.Contains(row)) selectedItems.Add(row);
        }

        public void UnselectAll() { selectedItems.Clear(); SelectedItem = null; }
        public void SelectAll() { selectedItems.Clear(); foreach (object row in Rows) selectedItems.Add(row); }
        /// <summary>
        /// These five are empty in this stub, with no refresh and no deferral, whereas DevExpress
        /// refreshes the data and holds back updates or selection changes between the Begin and End
        /// calls.
        /// </summary>
        public void RefreshData() { }
        public void BeginDataUpdate() { }
        public void EndDataUpdate() { }
        public void BeginSelection() { }
        public void EndSelection() { }

        protected abstract IEnumerable<ColumnBase> LayoutColumns { get; }

        /// <summary>
        /// Writes only each column's field name, name, visible index, visibility, width and sort
        /// order under an XtraSerializer root, while a DevExpress layout also stores many settings
        /// of the view and of the columns.
        /// </summary>
        public void SaveLayoutToStream(Stream stream)
        {
            XElement root = new XElement("XtraSerializer", new XAttribute("version", "1.0"),
                LayoutColumns.Select(c => new XElement("Column",
                    new XAttribute("FieldName", c.FieldName ?? string.Empty),
                    new XAttribute("Name", c.Name ?? string.Empty),
                    new XAttribute("VisibleIndex", c.VisibleIndex),
                    new XAttribute("Visible", c.Visible),
                    new XAttribute("Width", c.Width),
                    new XAttribute("SortOrder", c.SortOrder))));
            root.Save(stream);
        }

        public void RestoreLayoutFromStream(Stream stream)
        {
            XElement root = XElement.Load(stream);
            foreach (XElement e in root.Elements("Column"))
            {
                string field = (string)e.Attribute("FieldName");
                string name = (string)e.Attribute("Name");
                ColumnBase column = LayoutColumns.FirstOrDefault(c => !string.IsNullOrEmpty(name) ? c.Name == name : c.FieldName == field);
                if (column == null) continue;
                column.VisibleIndex = (int)e.Attribute("VisibleIndex");
                column.Visible = (bool)e.Attribute("Visible");
                column.Width = (double)e.Attribute("Width");
                column.SortOrder = (ColumnSortOrder)Enum.Parse(typeof(ColumnSortOrder), (string)e.Attribute("SortOrder"));
            }
        }

        public void SaveLayoutToXml(string path) { using (FileStream fs = File.Create(path)) SaveLayoutToStream(fs); }
        public void RestoreLayoutFromXml(string path) { using (FileStream fs = File.OpenRead(path)) RestoreLayoutFromStream(fs); }
    }

    [ContentProperty("Columns")]
    public class GridControl : DataControlBase
    {
        readonly GridColumnCollection columns = new GridColumnCollection();

        public GridColumnCollection Columns { get { return columns; } }
        protected override IEnumerable<ColumnBase> LayoutColumns { get { return columns; } }

        public new TableView View
        {
            get { return base.View as TableView; }
            set { base.View = value; }
        }

        public event GridColumnDataEventHandler CustomUnboundColumnData;
        public event CustomColumnSortEventHandler CustomColumnSort;

        /// <summary>Asks the handler for an unbound column's value of one row.</summary>
        protected object GetUnboundValue(GridColumn column, int listSourceRowIndex)
        {
            var handler = CustomUnboundColumnData;
            if (handler == null) return null;
            GridColumnDataEventArgs e = new GridColumnDataEventArgs(column, listSourceRowIndex, null, true);
            handler(this, e);
            return e.Value;
        }

        public object GetCellValue(int rowHandle, GridColumn column)
        {
            if (column.UnboundType != UnboundColumnType.Bound)
                return GetUnboundValue(column, rowHandle);
            object row = GetRow(rowHandle);
            if (row == null || column.FieldName == null) return null;
            System.ComponentModel.PropertyDescriptor pd = System.ComponentModel.TypeDescriptor.GetProperties(row)[column.FieldName];
            return pd == null ? null : pd.GetValue(row);
        }

        /// <summary>
        /// Both are empty because this stub has no grouping, unlike DevExpress, which expands or
        /// collapses every group row.
        /// </summary>
        public void ExpandAllGroups() { }
        public void CollapseAllGroups() { }
    }

    public partial class TreeListNode
    {
        readonly TreeListNodeCollection nodes = new TreeListNodeCollection();
        public TreeListNode() { }
        public TreeListNode(object content) { Content = content; }
        public object Content { get; set; }
        public bool IsExpanded { get; set; }
        public TreeListNodeCollection Nodes { get { return nodes; } }
    }

    [ContentProperty("Columns")]
    public partial class TreeListControl : DataControlBase
    {
        readonly TreeListColumnCollection columns = new TreeListColumnCollection();

        public TreeListColumnCollection Columns { get { return columns; } }
        protected override IEnumerable<ColumnBase> LayoutColumns { get { return columns; } }

        public new TreeListView View
        {
            get { return base.View as TreeListView; }
            set { base.View = value; }
        }
    }
}

namespace DevExpress.Xpf.Grid.TreeList
{
    public class TreeListNodeEventArgs : System.Windows.RoutedEventArgs
    {
        public DevExpress.Xpf.Grid.TreeListNode Node { get; set; }
        public object Row { get { return Node == null ? null : Node.Content; } }
    }
}

namespace DevExpress.Xpf.Grid
{
    public class CustomColumnSortEventArgs : EventArgs
    {
        public CustomColumnSortEventArgs(GridColumn column, object value1, object value2, int listSourceRowIndex1, int listSourceRowIndex2)
        {
            Column = column; Value1 = value1; Value2 = value2; ListSourceRowIndex1 = listSourceRowIndex1; ListSourceRowIndex2 = listSourceRowIndex2;
        }
        public GridColumn Column { get; private set; }
        public object Value1 { get; private set; }
        public object Value2 { get; private set; }
        public int ListSourceRowIndex1 { get; private set; }
        public int ListSourceRowIndex2 { get; private set; }
        public int Result { get; set; }
        public bool Handled { get; set; }
    }

    public delegate void CustomColumnSortEventHandler(object sender, CustomColumnSortEventArgs e);

    /// <summary>Chooses the image shown in front of a tree-list row.</summary>
    public abstract class TreeListNodeImageSelector
    {
        public abstract System.Windows.Media.ImageSource Select(DevExpress.Xpf.Grid.TreeList.TreeListRowData rowData);
    }
}

namespace DevExpress.Xpf.Grid.TreeList
{
    using DevExpress.Xpf.Grid;

    /// <summary>The data of one tree-list row, handed to an image selector.</summary>
    public class TreeListRowData
    {
        public TreeListRowData(TreeListNode node) { Node = node; }
        public TreeListNode Node { get; private set; }
        public object Row { get { return Node == null ? null : Node.Content; } }
    }
}
