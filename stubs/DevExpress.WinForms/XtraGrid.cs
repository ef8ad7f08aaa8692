// Stand-in for DevExpress XtraGrid (WinForms): GridControl shows its data source in a DataGridView;
// GridView works on that DataGridView (row handles are the visible row indexes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid
{
    public class GridControl : UserControl, ISupportInitialize
    {
        internal readonly DataGridView Grid;
        object dataSource;
        BaseView mainView;

        public GridControl()
        {
            Grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                MultiSelect = false,
                AutoGenerateColumns = true,
                BackgroundColor = SystemColors.Window,
            };
            Controls.Add(Grid);
            Grid.DoubleClick += (s, e) => OnDoubleClick(e);
            Grid.KeyDown += (s, e) => OnKeyDown(e);
            Grid.MouseUp += (s, e) => OnMouseUp(e);
            Grid.MouseDown += (s, e) => OnMouseDown(e);
            Grid.EditingControlShowing += (s, e) =>
            {
                e.Control.KeyDown -= EditorKey;
                e.Control.KeyDown += EditorKey;
            };
        }

        public object DataSource
        {
            get => dataSource;
            set
            {
                dataSource = value;
                Grid.DataSource = value is DataSet ds && ds.Tables.Count > 0 && string.IsNullOrEmpty(DataMember) ? ds.Tables[0] : value;
                if (!string.IsNullOrEmpty(DataMember)) Grid.DataMember = DataMember;
                (mainView as GridView)?.OnDataSourceChanged();
            }
        }

        bool loadPosted;
        /// <summary>Load is raised once the form holding the grid has run its own Load (Mono raises a
        /// child control's Load first; code fills the grid's data source in the form's Load).</summary>
        protected override void OnLoad(EventArgs e)
        {
            if (!loadPosted && IsHandleCreated)
            {
                loadPosted = true;
                BeginInvoke(new Action(() => base.OnLoad(e)));
                return;
            }
            base.OnLoad(e);
        }

        void EditorKey(object sender, KeyEventArgs e) => EditorKeyDown?.Invoke(sender, e);

        public string DataMember { get; set; } = "";

        public BaseView MainView
        {
            get => mainView;
            set { mainView = value; if (value != null && value.GridControl != this) value.GridControl = this; }
        }
        public BaseView DefaultView => mainView;
        /// <summary>
        /// The setter ignores the value, so FocusedView always returns MainView, while in
        /// DevExpress setting it moves the focus to the given view.
        /// </summary>
        public BaseView FocusedView { get => mainView; set { } }
        public List<BaseView> ViewCollection { get; } = new ViewList();
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        /// <summary>
        /// UseEmbeddedNavigator is only stored and shows no navigator bar, unlike DevExpress.
        /// </summary>
        public bool UseEmbeddedNavigator { get; set; }
        ToolTipController toolTipController;
        /// <summary>Asked for the text under the mouse when it rests over the grid.</summary>
        public ToolTipController ToolTipController
        {
            get => toolTipController;
            set
            {
                toolTipController = value;
                Grid.ShowCellToolTips = value == null;
                Grid.CellMouseEnter += (s, e) => toolTipController?.ShowFor(this, Grid.PointToClient(Cursor.Position));
            }
        }
        /// <summary>Raised for keys pressed in a cell editor.</summary>
        public event KeyEventHandler EditorKeyDown;
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new DevExpress.LookAndFeel.UserLookAndFeel();
        /// <summary>
        /// BeginUpdate and EndUpdate do nothing in this stub, while DevExpress holds back
        /// repainting of the grid until EndUpdate is called.
        /// </summary>
        public void BeginUpdate() { }
        public void EndUpdate() { }
        /// <summary>
        /// RefreshDataSource only repaints the DataGridView, while DevExpress reloads rows from the
        /// data source.
        /// </summary>
        public void RefreshDataSource() { Grid.Refresh(); }
        /// <summary>
        /// ForceInitialize does nothing in this stub, while in DevExpress it completes the grid's
        /// initialization at once.
        /// </summary>
        public void ForceInitialize() { }
        public void BeginInit() { }
        public void EndInit() { }

        sealed class ViewList : List<BaseView>
        {
            public new void AddRange(IEnumerable<BaseView> views) => base.AddRange(views);
        }
    }

    public class GridLevelNode { }
}

namespace DevExpress.XtraGrid.Localization
{
    public enum GridStringId { FindControlFindButton, FindControlClearButton, MenuColumnSortAscending, MenuColumnSortDescending, MenuColumnColumnCustomization, MenuColumnBestFit, MenuColumnBestFitAllColumns }
    public class GridLocalizer
    {
        public static GridLocalizer Active { get; set; } = new GridLocalizer();
        /// <summary>
        /// Returns the enum member's name, such as "MenuColumnSortAscending", where DevExpress's
        /// active localizer returns the translated menu or button text.
        /// </summary>
        public virtual string GetLocalizedString(GridStringId id) => id.ToString();
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool ReadOnly { get; set; }
        public DefaultBoolean AllowSort { get; set; } = DefaultBoolean.Default;
        public bool AllowIncrementalSearch { get; set; } = true;
        public bool AllowMove { get; set; } = true;
        public bool AllowSize { get; set; } = true;
        public bool AllowFocus { get; set; } = true;
        public DefaultBoolean AllowGroup { get; set; }
        public bool ShowInCustomizationForm { get; set; } = true;
        public bool FixedWidth { get; set; }
    }

    public class OptionsColumnFilter { public bool AllowFilter { get; set; } = true; public bool AllowAutoFilter { get; set; } = true; }

    public class GridColumn
    {
        internal GridView View;
        string caption;
        bool visible = true;
        int width = 75;
        internal DataGridViewColumn Column => View?.Grid == null || string.IsNullOrEmpty(FieldName) ? null : View.Grid.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.DataPropertyName == FieldName || c.Name == FieldName);

        public string FieldName { get; set; } = "";
        public string Name { get; set; } = "";
        public string Caption { get => caption ?? FieldName; set { caption = value; View?.ApplyColumns(); } }
        public bool Visible { get => visible; set { visible = value; View?.ApplyColumns(); } }
        public int VisibleIndex { get => visible ? (View?.VisibleColumns.IndexOf(this) ?? 0) : -1; set { Visible = value >= 0; } }
        public int Width { get => Column?.Width ?? width; set { width = value; if (Column != null) Column.Width = Math.Max(2, value); } }
        public int AbsoluteIndex => View?.Columns.IndexOf(this) ?? -1;
        public bool ReadOnly => OptionsColumn.ReadOnly || !OptionsColumn.AllowEdit;
        public int GroupIndex { get; set; } = -1;
        public ColumnSortOrder SortOrder { get; set; }
        public RepositoryItem ColumnEdit { get; set; }
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
        public UnboundColumnType UnboundType { get; set; }
        public object Tag { get; set; }
        public string ToolTip { get; set; } = "";
        public void BestFit() => Column?.Grid()?.AutoResizeColumn(Column.Index);
        public override string ToString() => Caption;
    }

    internal static class ColumnExt
    {
        public static DataGridView Grid(this DataGridViewColumn c) => c.DataGridView;
    }

    public class GridColumnCollection : IEnumerable<GridColumn>
    {
        readonly GridView view;
        internal readonly List<GridColumn> list = new List<GridColumn>();
        internal GridColumnCollection(GridView view) { this.view = view; }
        public int Count => list.Count;
        public GridColumn this[int index] => list[index];
        public GridColumn this[string fieldName] => ColumnByFieldName(fieldName);
        public GridColumn ColumnByFieldName(string fieldName) => list.FirstOrDefault(c => c.FieldName == fieldName);
        public GridColumn ColumnByName(string name) => list.FirstOrDefault(c => c.Name == name);
        public GridColumn Add(GridColumn c) { c.View = view; list.Add(c); view.ApplyColumns(); return c; }
        public GridColumn AddField(string fieldName) => Add(new GridColumn { FieldName = fieldName, Name = "col" + fieldName });
        public GridColumn AddVisible(string fieldName) => AddField(fieldName);
        public GridColumn AddVisible(string fieldName, string caption) { var c = AddField(fieldName); c.Caption = caption; return c; }
        public void AddRange(GridColumn[] columns) { foreach (var c in columns) { c.View = view; list.Add(c); } view.ApplyColumns(); }
        public void Remove(GridColumn c) { list.Remove(c); view.ApplyColumns(); }
        public void Clear() { list.Clear(); }
        public int IndexOf(GridColumn c) => list.IndexOf(c);
        public IEnumerator<GridColumn> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => list.GetEnumerator();
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prev, int focused) { PrevFocusedRowHandle = prev; FocusedRowHandle = focused; }
        public int PrevFocusedRowHandle { get; }
        public int FocusedRowHandle { get; }
    }
    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value) { RowHandle = rowHandle; Column = column; Value = value; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public object Value { get; }
    }
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public class CustomDrawEventArgs : EventArgs
    {
        public CustomDrawEventArgs(Graphics g, Rectangle bounds, AppearanceObject appearance) { Graphics = g; Bounds = bounds; Appearance = appearance; Cache = new DevExpress.Utils.Drawing.GraphicsCache(g); }
        public Graphics Graphics { get; }
        public Rectangle Bounds { get; }
        public AppearanceObject Appearance { get; }
        public DevExpress.Utils.Drawing.GraphicsCache Cache { get; }
        public bool Handled { get; set; }
    }

    public class RowCellCustomDrawEventArgs : CustomDrawEventArgs
    {
        public RowCellCustomDrawEventArgs(Graphics g, Rectangle r, AppearanceObject a, int rowHandle, GridColumn column, object value, string text)
            : base(g, r, a) { RowHandle = rowHandle; Column = column; CellValue = value; DisplayText = text; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public object CellValue { get; }
        public string DisplayText { get; set; }
    }
    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);

    public class RowObjectCustomDrawEventArgs : CustomDrawEventArgs
    {
        public RowObjectCustomDrawEventArgs(Graphics g, Rectangle r, AppearanceObject a, int rowHandle, object info) : base(g, r, a) { RowHandle = rowHandle; Info = info; }
        public int RowHandle { get; }
        public object Info { get; }
    }
    public delegate void RowObjectCustomDrawEventHandler(object sender, RowObjectCustomDrawEventArgs e);

    public class ColumnFilterInfo { }

    public class ViewFilter
    {
        readonly ColumnView view;
        internal ViewFilter(ColumnView view) { this.view = view; }
        public void Clear() => view.SetRowFilter("");
    }

    /// <summary>A view over the GridControl's DataGridView.</summary>
    public abstract class BaseView : Component, ISupportInitialize
    {
        GridControl grid;
        public GridControl GridControl
        {
            get => grid;
            set { grid = value; if (value != null && value.MainView == null) value.MainView = this; OnGridControlSet(); }
        }
        internal DataGridView Grid => grid?.Grid;
        protected virtual void OnGridControlSet() { }
        public string Name { get; set; } = "";
        public BorderStyles BorderStyle { get; set; }
        public object Tag { get; set; }
        public virtual void BeginUpdate() { }
        public virtual void EndUpdate() { }
        public void BeginInit() { }
        public void EndInit() { }
        public virtual void RefreshData()
        {
            if (Grid == null) return;
            object src = Grid.DataSource;
            if (src is IList && !(src is IBindingList))
            {
                Grid.DataSource = null;
                Grid.DataSource = src;
                (this as GridView)?.OnDataSourceChanged();
            }
            Grid.Refresh();
        }
        public void Focus() => Grid?.Focus();
        /// <summary>
        /// Always true in this stub, whereas DevExpress reports true only for the view that
        /// currently has the focus.
        /// </summary>
        public bool IsFocusedView => true;
    }

    public abstract class ColumnView : BaseView
    {
        readonly ViewFilter filter;
        protected ColumnView() { filter = new ViewFilter(this); }
        public ViewFilter ActiveFilter => filter;
        /// <summary>
        /// The string goes straight into DataView.RowFilter, so it is read in DataView expression
        /// syntax rather than DevExpress criteria language. Sources that are neither a DataTable, a
        /// DataSet nor a DataView ignore it and read back as empty.
        /// </summary>
        public string ActiveFilterString { get => CurrentView()?.RowFilter ?? ""; set => SetRowFilter(value); }

        internal DataView CurrentView()
        {
            object src = GridControl?.DataSource;
            if (src is DataSet ds && ds.Tables.Count > 0) src = ds.Tables[0];
            if (src is DataTable t) return t.DefaultView;
            return src as DataView;
        }

        internal void SetRowFilter(string filter)
        {
            DataView v = CurrentView();
            if (v != null) v.RowFilter = filter;
        }

        /// <summary>Keeps the rows where any column's text contains the given text.</summary>
        public void ApplyFindFilter(string text)
        {
            DataView v = CurrentView();
            if (v == null) return;
            if (string.IsNullOrEmpty(text)) { v.RowFilter = ""; return; }
            string esc = text.Replace("'", "''").Replace("[", "[[]").Replace("*", "[*]").Replace("%", "[%]");
            v.RowFilter = string.Join(" OR ", v.Table.Columns.Cast<DataColumn>().Select(c => "CONVERT([" + c.ColumnName.Replace("]", "\\]") + "], 'System.String') LIKE '%" + esc + "%'"));
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsView
    {
        public bool ShowGroupPanel { get; set; } = true;
        public bool ShowFooter { get; set; }
        public bool ShowIndicator { get; set; } = true;
        public bool ShowColumnHeaders { get; set; } = true;
        public bool ShowAutoFilterRow { get; set; }
        public bool ColumnAutoWidth { get; set; } = true;
        public bool ShowHorizontalLines { get; set; } = true;
        public bool ShowVerticalLines { get; set; } = true;
        public bool EnableAppearanceEvenRow { get; set; }
        public bool RowAutoHeight { get; set; }
    }
    public class GridOptionsSelection { public bool MultiSelect { get; set; } public bool EnableAppearanceFocusedCell { get; set; } = true; public bool EnableAppearanceFocusedRow { get; set; } = true; }
    public class GridOptionsMenu { public bool ShowAutoFilterRowItem { get; set; } = true; public bool ShowGroupSortSummaryItems { get; set; } = true; public bool EnableColumnMenu { get; set; } = true; public bool EnableGroupPanelMenu { get; set; } = true; public bool EnableFooterMenu { get; set; } = true; }
    public class GridOptionsDetail { public bool EnableMasterViewMode { get; set; } = true; public bool ShowDetailTabs { get; set; } = true; }
    public class GridOptionsFilter { public bool AllowColumnMRUFilterList { get; set; } = true; public bool AllowFilterEditor { get; set; } = true; public bool AllowFilterIncrementalSearch { get; set; } = true; public bool AllowMRUFilterList { get; set; } = true; }
    public class GridOptionsFind { public bool AlwaysVisible { get; set; } public bool AllowFindPanel { get; set; } = true; public bool ShowCloseButton { get; set; } = true; }
    public class GridOptionsCustomization { public bool AllowSort { get; set; } = true; public bool AllowFilter { get; set; } = true; public bool AllowGroup { get; set; } = true; public bool AllowColumnMoving { get; set; } = true; public bool AllowQuickHideColumns { get; set; } = true; public bool AllowColumnResizing { get; set; } = true; }
    public class GridOptionsBehavior { public bool ReadOnly { get; set; } public bool Editable { get; set; } = true; public bool AutoExpandAllGroups { get; set; } }
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }
    public enum GridMenuType { User, Column, Group, Summary, Row }

    public class RowStyleEventArgs : EventArgs
    {
        public RowStyleEventArgs(int rowHandle, AppearanceObject appearance) { RowHandle = rowHandle; Appearance = appearance; }
        public int RowHandle { get; }
        public AppearanceObject Appearance { get; }
    }
    public delegate void RowStyleEventHandler(object sender, RowStyleEventArgs e);

    public class GroupLevelStyleEventArgs : EventArgs
    {
        public GroupLevelStyleEventArgs(int level, AppearanceObject a) { Level = level; LevelAppearance = a; }
        public int Level { get; }
        public AppearanceObject LevelAppearance { get; }
    }
    public delegate void GroupLevelStyleEventHandler(object sender, GroupLevelStyleEventArgs e);

    public class GridViewMenu : DXPopupMenu
    {
        public GridViewMenu(GridView view) { View = view; }
        public GridView View { get; }
    }

    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(GridMenuType type, GridViewMenu menu, GridHitInfo hitInfo) { MenuType = type; Menu = menu; HitInfo = hitInfo; }
        public GridMenuType MenuType { get; }
        public GridViewMenu Menu { get; set; }
        public GridHitInfo HitInfo { get; }
        public bool Allow { get; set; } = true;
        public Point Point => HitInfo?.HitPoint ?? Point.Empty;
    }
    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    public class CustomRowCellEditEventArgs : EventArgs
    {
        public CustomRowCellEditEventArgs(int rowHandle, GridColumn column, RepositoryItem item) { RowHandle = rowHandle; Column = column; RepositoryItem = item; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public RepositoryItem RepositoryItem { get; set; }
    }
    public delegate void CustomRowCellEditEventHandler(object sender, CustomRowCellEditEventArgs e);

    public class GridView : ColumnView
    {
        public const int InvalidRowHandle = int.MinValue;
        readonly GridColumnCollection columns;
        bool hooked;
        int lastFocused = InvalidRowHandle;
        BaseEdit activeEditor;

        public GridView() { columns = new GridColumnCollection(this); }
        public GridView(GridControl grid) : this() { GridControl = grid; }

        public GridColumnCollection Columns => columns;
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
        public GridOptionsFind OptionsFind { get; } = new GridOptionsFind();
        public GridOptionsDetail OptionsDetail { get; } = new GridOptionsDetail();
        public GridOptionsFilter OptionsFilter { get; } = new GridOptionsFilter();
        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event CellValueChangedEventHandler CellValueChanged;
        /// <summary>
        /// CellValueChanging, CustomDrawCell, CustomDrawGroupRow and GroupLevelStyle are declared
        /// but never raised here, while DevExpress raises them while a value is being typed, when
        /// cells and group rows are painted, and when group levels are styled.
        /// </summary>
        public event CellValueChangedEventHandler CellValueChanging;
        public event RowStyleEventHandler RowStyle;
        public event RowCellCustomDrawEventHandler CustomDrawCell;
        public event RowObjectCustomDrawEventHandler CustomDrawGroupRow;
        public event GroupLevelStyleEventHandler GroupLevelStyle;
        public event PopupMenuShowingEventHandler PopupMenuShowing;
        public event CancelEventHandler ShowingEditor;
        public event CustomColumnDataEventHandler CustomUnboundColumnData;
        public event EventHandler ShownEditor;
        public event EventHandler HiddenEditor;
        public event CustomRowCellEditEventHandler CustomRowCellEditForEditing;
        /// <summary>
        /// CustomRowCellEdit is never raised by this stub. In DevExpress it is raised so that each
        /// cell's display editor can be chosen.
        /// </summary>
        public event CustomRowCellEditEventHandler CustomRowCellEdit;
        public event EventHandler DoubleClick;
        public event EventHandler Click;
        public event KeyEventHandler KeyDown;
        public event EventHandler SelectionChanged2;

        protected override void OnGridControlSet()
        {
            DataGridView g = Grid;
            if (g == null || hooked) return;
            hooked = true;
            g.CurrentCellChanged += (s, e) => RaiseFocusedRowChanged();
            g.DoubleClick += (s, e) => DoubleClick?.Invoke(this, e);
            g.Click += (s, e) => Click?.Invoke(this, e);
            g.KeyDown += (s, e) => KeyDown?.Invoke(this, e);
            g.RowPrePaint += (s, e) =>
            {
                if (RowStyle == null) return;
                var a = new AppearanceObject();
                RowStyle(this, new RowStyleEventArgs(e.RowIndex, a));
                DataGridViewRow row = g.Rows[e.RowIndex];
                if (!a.BackColor.IsEmpty) row.DefaultCellStyle.BackColor = a.BackColor;
                if (!a.ForeColor.IsEmpty) row.DefaultCellStyle.ForeColor = a.ForeColor;
            };
            g.CellBeginEdit += (s, e) =>
            {
                if (OptionsBehavior.ReadOnly || !OptionsBehavior.Editable) { e.Cancel = true; return; }
                GridColumn col = ColumnOf(e.ColumnIndex);
                if (col != null && col.ReadOnly) { e.Cancel = true; return; }
                var ce = new CancelEventArgs();
                ShowingEditor?.Invoke(this, ce);
                if (ce.Cancel) { e.Cancel = true; return; }
                var edit = new CustomRowCellEditEventArgs(e.RowIndex, col, col?.ColumnEdit);
                CustomRowCellEditForEditing?.Invoke(this, edit);
                object v = g.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                // The active editor is always a plain TextEdit whatever the column's ColumnEdit
                // is, while DevExpress builds the in-place editor from the column's repository
                // item.
                activeEditor = new TextEdit { EditValue = v };
                activeEditor.OldEditValue = v;
                ShowEditorButton(edit.RepositoryItem as RepositoryItemButtonEdit, e.RowIndex, e.ColumnIndex);
                ShownEditor?.Invoke(this, EventArgs.Empty);
            };
            g.CellEndEdit += (s, e) => { activeEditor = null; HideEditorButton(); HiddenEditor?.Invoke(this, EventArgs.Empty); };
            g.CellValueChanged += (s, e) =>
            {
                if (e.RowIndex < 0 || e.ColumnIndex < 0 || suppressValueChanged) return;
                CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(e.RowIndex, ColumnOf(e.ColumnIndex), g.Rows[e.RowIndex].Cells[e.ColumnIndex].Value));
            };
            g.MouseUp += (s, e) =>
            {
                if (e.Button != MouseButtons.Right || PopupMenuShowing == null) return;
                GridHitInfo hit = CalcHitInfo(e.Location);
                if (hit.InRow) FocusedRowHandle = hit.RowHandle;
                var menu = new GridViewMenu(this);
                var args = new PopupMenuShowingEventArgs(hit.InColumn ? GridMenuType.Column : hit.InRow ? GridMenuType.Row : GridMenuType.User, menu, hit);
                PopupMenuShowing(this, args);
                if (args.Allow && args.Menu != null && args.Menu.Items.Count > 0) args.Menu.ToContextMenuStrip().Show(g, e.Location);
            };
            g.CellFormatting += (s, e) =>
            {
                GridColumn col = ColumnOf(e.ColumnIndex);
                if (e.RowIndex < 0 || col == null || col.UnboundType == UnboundColumnType.Bound || CustomUnboundColumnData == null) return;
                var a = new CustomColumnDataEventArgs(col, e.RowIndex, null, true) { Row = g.Rows[e.RowIndex].DataBoundItem };
                CustomUnboundColumnData(this, a);
                e.Value = a.Value;
                e.FormattingApplied = true;
            };
            g.DataBindingComplete += (s, e) => { if (columns.Count == 0) PopulateColumns(); else ApplyColumns(); };
        }

        bool suppressValueChanged;
        Button editorButton;

        /// <summary>A button edit shows its button at the right of the cell being edited; a click raises
        /// the repository item's ButtonClick.</summary>
        void ShowEditorButton(RepositoryItemButtonEdit item, int row, int column)
        {
            HideEditorButton(true);
            if (item == null || item.Buttons.Count == 0) return;
            Rectangle cell = Grid.GetCellDisplayRectangle(column, row, false);
            EditorButton b = item.Buttons[0];
            editorButton = new Button { Text = b.Kind == ButtonPredefines.Ellipsis ? "..." : b.Caption, Bounds = new Rectangle(cell.Right - 22, cell.Top, 22, cell.Height) };
            editorButton.Click += (s, e) =>
            {
                // the cell edit ends first (kept only if the user typed), so a value the button's
                // dialog puts in the data is not overwritten when the grid loses the focus
                BaseEdit editor = activeEditor;
                if (Grid.IsCurrentCellInEditMode)
                {
                    if (!Grid.IsCurrentCellDirty) Grid.RefreshEdit();
                    Grid.EndEdit();
                }
                item.RaiseButtonClick(editor, b);
                HideEditorButton(true);
            };
            Grid.Controls.Add(editorButton);
            editorButton.BringToFront();
        }

        /// <summary>The button stays while it takes the focus from the cell (its click is on the way).</summary>
        void HideEditorButton(bool force = false)
        {
            if (editorButton == null || (editorButton.Focused && !force)) return;
            Grid.Controls.Remove(editorButton);
            editorButton.Dispose();
            editorButton = null;
        }

        internal void OnDataSourceChanged()
        {
            if (Grid == null) return;
            Grid.MultiSelect = OptionsSelection.MultiSelect;
            Grid.ColumnHeadersVisible = OptionsView.ShowColumnHeaders;
            Grid.RowHeadersVisible = OptionsView.ShowIndicator;
            Grid.ReadOnly = OptionsBehavior.ReadOnly || !OptionsBehavior.Editable;
            if (OptionsView.ColumnAutoWidth) Grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            if (columns.Count == 0) PopulateColumns(); else ApplyColumns();
        }

        GridColumn ColumnOf(int columnIndex)
        {
            if (Grid == null || columnIndex < 0 || columnIndex >= Grid.Columns.Count) return null;
            DataGridViewColumn c = Grid.Columns[columnIndex];
            return columns.list.FirstOrDefault(x => x.FieldName == c.DataPropertyName || x.FieldName == c.Name);
        }

        /// <summary>One column per field of the data source.</summary>
        public void PopulateColumns()
        {
            columns.list.Clear();
            DataView v = CurrentView();
            if (v != null)
                foreach (DataColumn dc in v.Table.Columns)
                    columns.list.Add(new GridColumn { View = this, FieldName = dc.ColumnName, Name = "col" + dc.ColumnName, Caption = dc.Caption });
            else if (Grid != null)
                foreach (DataGridViewColumn c in Grid.Columns)
                    columns.list.Add(new GridColumn { View = this, FieldName = c.DataPropertyName, Name = "col" + c.DataPropertyName });
            ApplyColumns();
        }

        internal void ApplyColumns()
        {
            if (Grid == null) return;
            foreach (GridColumn gc in columns.list.Where(x => x.UnboundType != UnboundColumnType.Bound && x.Column == null && !string.IsNullOrEmpty(x.FieldName)).ToList())
                Grid.Columns.Add(new DataGridViewTextBoxColumn { Name = gc.FieldName, HeaderText = gc.Caption, ReadOnly = true });
            foreach (DataGridViewColumn c in Grid.Columns)
            {
                GridColumn gc = columns.list.FirstOrDefault(x => x.FieldName == c.DataPropertyName || x.FieldName == c.Name);
                if (gc == null) { c.Visible = columns.Count == 0; continue; }
                c.Visible = gc.Visible;
                c.HeaderText = gc.Caption;
                c.ReadOnly = gc.ReadOnly;
            }
        }

        public List<GridColumn> VisibleColumns => columns.list.Where(c => c.Visible).ToList();

        public int RowCount => Grid?.Rows.Count ?? 0;
        public int DataRowCount => RowCount;
        public bool IsValidRowHandle(int rowHandle) => rowHandle >= 0 && rowHandle < RowCount;
        /// <summary>
        /// No row is ever a group row here. DevExpress gives group rows negative handles and
        /// returns true for them.
        /// </summary>
        public bool IsGroupRow(int rowHandle) => false;
        public bool IsDataRow(int rowHandle) => IsValidRowHandle(rowHandle);

        public int FocusedRowHandle
        {
            get => Grid?.CurrentCell?.RowIndex ?? InvalidRowHandle;
            set
            {
                if (Grid == null || !IsValidRowHandle(value)) return;
                DataGridViewRow row = Grid.Rows[value];
                DataGridViewCell cell = row.Cells.Cast<DataGridViewCell>().FirstOrDefault(c => c.Visible);
                if (cell != null) Grid.CurrentCell = cell;
                if (!OptionsSelection.MultiSelect) { Grid.ClearSelection(); row.Selected = true; }
                RaiseFocusedRowChanged();
            }
        }

        void RaiseFocusedRowChanged()
        {
            int now = FocusedRowHandle;
            if (now == lastFocused) return;
            int prev = lastFocused;
            lastFocused = now;
            FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(prev, now));
        }

        public GridColumn FocusedColumn
        {
            get { int i = Grid?.CurrentCell?.ColumnIndex ?? -1; return ColumnOf(i); }
            set
            {
                DataGridViewColumn c = value?.Column;
                if (c != null && Grid.CurrentCell != null) Grid.CurrentCell = Grid.Rows[Grid.CurrentCell.RowIndex].Cells[c.Index];
            }
        }

        public BaseEdit ActiveEditor => activeEditor;
        public bool IsEditing => Grid?.IsCurrentCellInEditMode ?? false;
        /// <summary>Ends the cell edit; the editor's text is written back only if the user changed it
        /// (a value set in the data meanwhile stays).</summary>
        public void CloseEditor()
        {
            if (Grid == null || !Grid.IsCurrentCellInEditMode) return;
            if (!Grid.IsCurrentCellDirty) Grid.RefreshEdit();
            Grid.EndEdit();
        }
        public bool PostEditor() => Grid?.EndEdit() ?? false;
        public void ShowEditor() => Grid?.BeginEdit(true);
        public void HideEditor() => Grid?.CancelEdit();
        public bool UpdateCurrentRow() => PostEditor();

        public DataRow GetDataRow(int rowHandle)
        {
            if (!IsValidRowHandle(rowHandle)) return null;
            return (Grid.Rows[rowHandle].DataBoundItem as DataRowView)?.Row;
        }
        public DataRow GetFocusedDataRow() => GetDataRow(FocusedRowHandle);
        public object GetRow(int rowHandle) => IsValidRowHandle(rowHandle) ? Grid.Rows[rowHandle].DataBoundItem : null;
        public object GetFocusedRow() => GetRow(FocusedRowHandle);

        DataGridViewCell Cell(int rowHandle, string fieldName)
        {
            if (!IsValidRowHandle(rowHandle)) return null;
            DataGridViewColumn c = Grid.Columns.Cast<DataGridViewColumn>().FirstOrDefault(x => x.DataPropertyName == fieldName || x.Name == fieldName);
            return c == null ? null : Grid.Rows[rowHandle].Cells[c.Index];
        }

        public object GetRowCellValue(int rowHandle, string fieldName)
        {
            DataRow row = GetDataRow(rowHandle);
            if (row != null && row.Table.Columns.Contains(fieldName)) return row[fieldName];
            return Cell(rowHandle, fieldName)?.Value;
        }
        public object GetRowCellValue(int rowHandle, GridColumn column) => column == null ? null : GetRowCellValue(rowHandle, column.FieldName);
        public string GetRowCellDisplayText(int rowHandle, GridColumn column) => Convert.ToString(GetRowCellValue(rowHandle, column));
        public string GetRowCellDisplayText(int rowHandle, string fieldName) => Convert.ToString(GetRowCellValue(rowHandle, fieldName));
        public object GetFocusedRowCellValue(string fieldName) => GetRowCellValue(FocusedRowHandle, fieldName);
        public object GetFocusedRowCellValue(GridColumn column) => GetRowCellValue(FocusedRowHandle, column);

        public void SetRowCellValue(int rowHandle, string fieldName, object value)
        {
            DataRow row = GetDataRow(rowHandle);
            GridColumn col = columns[fieldName];
            suppressValueChanged = true;
            try
            {
                if (row != null && row.Table.Columns.Contains(fieldName)) row[fieldName] = value ?? DBNull.Value;
                else { DataGridViewCell cell = Cell(rowHandle, fieldName); if (cell != null) cell.Value = value; }
            }
            finally { suppressValueChanged = false; }
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(rowHandle, col, value));
        }
        public void SetRowCellValue(int rowHandle, GridColumn column, object value) { if (column != null) SetRowCellValue(rowHandle, column.FieldName, value); }
        public void SetFocusedRowCellValue(string fieldName, object value) => SetRowCellValue(FocusedRowHandle, fieldName, value);
        public void SetFocusedRowCellValue(GridColumn column, object value) => SetRowCellValue(FocusedRowHandle, column, value);

        public int[] GetSelectedRows()
        {
            if (Grid == null) return new int[0];
            int[] rows = Grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).OrderBy(i => i).ToArray();
            if (rows.Length == 0 && Grid.CurrentCell != null) rows = new[] { Grid.CurrentCell.RowIndex };
            return rows;
        }
        public int SelectedRowsCount => GetSelectedRows().Length;
        public void SelectRow(int rowHandle) { if (IsValidRowHandle(rowHandle)) Grid.Rows[rowHandle].Selected = true; }
        public void UnselectRow(int rowHandle) { if (IsValidRowHandle(rowHandle)) Grid.Rows[rowHandle].Selected = false; }
        public void SelectAll() => Grid?.SelectAll();
        public void ClearSelection() => Grid?.ClearSelection();
        public void DeleteRow(int rowHandle) => GetDataRow(rowHandle)?.Delete();
        /// <summary>
        /// DeleteRow and DeleteSelectedRows act only on rows bound to a DataRow and do nothing for
        /// other list sources, which DevExpress can also delete from.
        /// </summary>
        public void DeleteSelectedRows() { foreach (DataRow r in GetSelectedRows().Select(GetDataRow).Where(r => r != null).ToList()) r.Delete(); }

        /// <summary>The first row whose field holds the value, or InvalidRowHandle.</summary>
        public int LocateByValue(string fieldName, object value)
        {
            for (int i = 0; i < RowCount; i++)
                if (Equals(Convert.ToString(GetRowCellValue(i, fieldName)), Convert.ToString(value))) return i;
            return InvalidRowHandle;
        }
        public int LocateByValue(int startRowHandle, GridColumn column, object value)
        {
            for (int i = Math.Max(0, startRowHandle); i < RowCount; i++)
                if (Equals(Convert.ToString(GetRowCellValue(i, column)), Convert.ToString(value))) return i;
            return InvalidRowHandle;
        }

        public int GetDataRowHandleByGroupRowHandle(int groupRowHandle) => groupRowHandle;
        public int GetVisibleIndex(int rowHandle) => rowHandle;
        public int GetVisibleRowHandle(int visibleIndex) => visibleIndex;
        /// <summary>
        /// Expanding and collapsing groups do nothing here, and ClearGrouping only resets each
        /// column's GroupIndex, because this stub never groups rows.
        /// </summary>
        public void ExpandAllGroups() { }
        public void CollapseAllGroups() { }
        public void ClearGrouping() { foreach (GridColumn c in columns) c.GroupIndex = -1; }
        public void ClearSorting() { DataView v = CurrentView(); if (v != null) v.Sort = ""; }
        public void BestFitColumns() => Grid?.AutoResizeColumns();
        public void MoveFirst() => FocusedRowHandle = 0;
        public void MoveLast() => FocusedRowHandle = RowCount - 1;
        public void MakeRowVisible(int rowHandle) { if (IsValidRowHandle(rowHandle)) Grid.FirstDisplayedScrollingRowIndex = rowHandle; }
        /// <summary>
        /// The find panel is never shown or hidden by this stub. ApplyFindFilter is the only
        /// find-style filtering it offers.
        /// </summary>
        public void ShowFindPanel() { }
        public void HideFindPanel() { }
        public void InvalidateRow(int rowHandle) => Grid?.InvalidateRow(rowHandle);
        public void RefreshRow(int rowHandle) => InvalidateRow(rowHandle);
        public void LayoutChanged() => Grid?.Refresh();
        public void AddNewRow()
        {
            DataView v = CurrentView();
            if (v == null) return;
            // The new row is added to the table at once, while DevExpress AddNewRow opens a
            // new-item row that is committed to the source only when it is posted.
            v.Table.Rows.Add(v.Table.NewRow());
            FocusedRowHandle = RowCount - 1;
        }

        public GridHitInfo CalcHitInfo(Point pt)
        {
            var hit = new GridHitInfo { HitPoint = pt };
            if (Grid == null) return hit;
            DataGridView.HitTestInfo h = Grid.HitTest(pt.X, pt.Y);
            hit.RowHandle = h.RowIndex >= 0 ? h.RowIndex : InvalidRowHandle;
            hit.Column = h.ColumnIndex >= 0 ? ColumnOf(h.ColumnIndex) : null;
            hit.HitTest = h.Type == DataGridViewHitTestType.Cell ? GridHitTest.RowCell : h.Type == DataGridViewHitTestType.ColumnHeader ? GridHitTest.Column : GridHitTest.None;
            return hit;
        }

        /// <summary>Column widths and visibility as XML.</summary>
        public void SaveLayoutToXml(string xmlFile)
        {
            // Writes only each column's field name, width and visibility in its own small XML
            // format. DevExpress saves the full view layout in its own schema, so these files
            // cannot be exchanged with the library's.
            new XElement("Layout", columns.Select(c => new XElement("Column", new XAttribute("FieldName", c.FieldName), new XAttribute("Width", c.Width), new XAttribute("Visible", c.Visible)))).Save(xmlFile);
        }
        public void RestoreLayoutFromXml(string xmlFile)
        {
            if (!File.Exists(xmlFile)) return;
            foreach (XElement e in XElement.Load(xmlFile).Elements("Column"))
            {
                GridColumn c = columns[(string)e.Attribute("FieldName")];
                if (c == null) continue;
                // A saved column without a Width or Visible attribute makes the cast throw, and
                // field names not present in Columns are skipped.
                c.Width = (int)e.Attribute("Width");
                c.Visible = (bool)e.Attribute("Visible");
            }
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public enum GridHitTest { None, RowCell, Row, Column, GroupPanel, EmptyRow, RowIndicator }

    public class GridHitInfo
    {
        public int RowHandle { get; set; } = GridView.InvalidRowHandle;
        public GridColumn Column { get; set; }
        public GridHitTest HitTest { get; set; }
        public Point HitPoint { get; set; }
        public bool InRow => RowHandle >= 0;
        public bool InRowCell => HitTest == GridHitTest.RowCell;
        public bool InColumn => HitTest == GridHitTest.Column;
        public bool InGroupRow => false;
        /// <summary>
        /// IsValid is always true here, and InGroupRow is always false.
        /// </summary>
        public bool IsValid => true;
    }

    public class GridGroupRowInfo
    {
        public int RowHandle { get; set; }
        public string GroupText { get; set; } = "";
        public int Level { get; set; }
    }
}
