// Stand-in for the DevExpress types the property card (SeePropertyCard) calls: the data error
// info contract its properties implement, the password strength of PasswordBoxEdit, and the
// grid and editor types its views use.

[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/grid", "DevExpress.Xpf.Grid.LookUp")]
[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/grid", "DevExpress.Xpf.Grid.DragDrop")]

namespace DevExpress.XtraEditors.DXErrorProvider
{
    public enum ErrorType
    {
        None = 0,
        Default = 1,
        Information = 2,
        Warning = 3,
        Critical = 4,
        User1 = 5,
        User2 = 6,
        User3 = 7,
        User4 = 8,
        User5 = 9,
        User6 = 10,
        User7 = 11,
        User8 = 12,
        User9 = 13,
    }

    /// <summary>
    /// The error an editor shows for a bound object.
    /// </summary>
    public class ErrorInfo
    {
        public ErrorInfo()
        {
            ErrorText = string.Empty;
            ErrorType = ErrorType.None;
        }

        public string ErrorText { get; set; }
        public ErrorType ErrorType { get; set; }
    }

    public interface IDXDataErrorInfo
    {
        void GetPropertyError(string propertyName, ErrorInfo info);
        void GetError(ErrorInfo info);
    }
}

namespace DevExpress.Xpf.Editors
{
    public enum PasswordStrength
    {
        None = 0,
        Weak = 1,
        Medium = 2,
        Strong = 3,
    }

    public class PasswordStrengthEventArgs : System.EventArgs
    {
        public PasswordStrengthEventArgs(string password)
        {
            Password = password;
        }

        public string Password { get; private set; }
        public PasswordStrength PasswordStrength { get; set; }
    }
}

namespace DevExpress.Xpf.Grid.LookUp
{
    /// <summary>
    /// A combo box editor over a list, showing DisplayMember and editing ValueMember.
    /// </summary>
    public class LookUpEdit : DevExpress.Xpf.Editors.ComboBoxEdit
    {
        /// <summary>
        /// These are plain CLR properties here. In DevExpress they are dependency properties, so a
        /// XAML binding or style that targets them works there but not against this stub.
        /// </summary>
        public bool IsPopupOpen { get; set; }
        public string DisplayText { get { return Text; } }
        public string DisplayMember { get; set; }
        public string ValueMember { get; set; }
        public bool IsTextEditable { get; set; }
        /// <summary>
        /// Nothing in this stub raises ProcessNewValue, so handlers never run. The DevExpress
        /// LookUpEdit raises it when the user enters text that matches no item in the list.
        /// </summary>
        public event DevExpress.Xpf.Editors.ProcessNewValueEventHandler ProcessNewValue;
    }
}

namespace DevExpress.Xpf.Editors
{
    public class ProcessNewValueEventArgs : System.Windows.RoutedEventArgs
    {
        public ProcessNewValueEventArgs(string displayText)
        {
            DisplayText = displayText;
        }

        public string DisplayText { get; private set; }
        public bool PostponedValidation { get; set; }
    }

    public delegate void ProcessNewValueEventHandler(System.Windows.DependencyObject sender, ProcessNewValueEventArgs e);
}

namespace DevExpress.Xpf.Grid
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows;

    /// <summary>
    /// The child nodes of a tree list node (or the root nodes of a view).
    /// </summary>
    public class TreeListNodeCollection : System.Collections.ObjectModel.Collection<TreeListNode>
    {
    }

    /// <summary>
    /// Returns the children of a data item in a hierarchical tree list (null for a leaf).
    /// </summary>
    public interface IChildNodesSelector
    {
        IEnumerable SelectChildren(object item);
    }

    public class TreeListNodeFilterEventArgs : System.EventArgs
    {
        public TreeListNodeFilterEventArgs(TreeListNode node)
        {
            Node = node;
            Visible = true;
        }

        public TreeListNode Node { get; private set; }
        public bool Visible { get; set; }
        public bool Handled { get; set; }
    }

    public delegate void TreeListNodeFilterEventHandler(object sender, TreeListNodeFilterEventArgs e);

    public class TreeListShowingEditorEventArgs : RoutedEventArgs
    {
        public TreeListShowingEditorEventArgs(TreeListNode node)
        {
            Node = node;
        }

        public TreeListNode Node { get; private set; }
        public bool Cancel { get; set; }
    }

    public delegate void TreeListShowingEditorEventHandler(object sender, TreeListShowingEditorEventArgs e);

    public class TreeListEditorEventArgs : RoutedEventArgs
    {
        public TreeListEditorEventArgs(TreeListNode node, DevExpress.Xpf.Editors.BaseEdit editor)
        {
            Node = node;
            Editor = editor;
        }

        public TreeListNode Node { get; private set; }
        public DevExpress.Xpf.Editors.BaseEdit Editor { get; private set; }
    }

    public delegate void TreeListEditorEventHandler(object sender, TreeListEditorEventArgs e);

    public class TreeListCellValueChangedEventArgs : RoutedEventArgs
    {
        public TreeListCellValueChangedEventArgs(TreeListNode node, object value, object oldValue)
        {
            Node = node;
            Value = value;
            OldValue = oldValue;
        }

        public TreeListNode Node { get; private set; }
        public object Value { get; private set; }
        public object OldValue { get; private set; }
    }

    public delegate void TreeListCellValueChangedEventHandler(object sender, TreeListCellValueChangedEventArgs e);

    public class TreeListCellValidationEventArgs : RoutedEventArgs
    {
        public TreeListCellValidationEventArgs(TreeListNode node, object value)
        {
            Node = node;
            Value = value;
            IsValid = true;
        }

        public TreeListNode Node { get; private set; }
        public object Value { get; private set; }
        public bool IsValid { get; set; }
        public object ErrorContent { get; set; }
        public DevExpress.XtraEditors.DXErrorProvider.ErrorType ErrorType { get; set; }
    }

    public delegate void TreeListCellValidationEventHandler(object sender, TreeListCellValidationEventArgs e);

    public class TreeListCopyingToClipboardEventArgs : RoutedEventArgs
    {
        public TreeListCopyingToClipboardEventArgs(IEnumerable<int> rowHandles)
        {
            RowHandles = rowHandles;
        }

        public IEnumerable<int> RowHandles { get; private set; }
    }

    public delegate void TreeListCopyingToClipboardEventHandler(object sender, TreeListCopyingToClipboardEventArgs e);

    public class TreeListSelectionChangedEventArgs : System.EventArgs
    {
    }

    public delegate void TreeListSelectionChangedEventHandler(object sender, TreeListSelectionChangedEventArgs e);
}

namespace DevExpress.Xpf.Grid.DragDrop
{
    using System.Collections;
    using System.Windows;

    public enum DropTargetType
    {
        None,
        DataArea,
        InsertRowsBefore,
        InsertRowsAfter,
        InsertRowsIntoNode,
        InsertRowsIntoGroup,
    }

    public class TreeListDragDropViewInfo
    {
        public DropTargetType DropTargetType { get; set; }
    }

    public class TreeListHitInfo
    {
        public int RowHandle { get; set; }
    }

    /// <summary>
    /// Lets the rows of a tree list be dragged; the handlers decide what may start and drop.
    /// </summary>
    public class TreeListDragDropManager : DevExpress.Mvvm.UI.Interactivity.Behavior<FrameworkElement>
    {
        /// <summary>
        /// The stub never adds anything to this list, so DraggingRows is always empty. The
        /// DevExpress manager fills it with the rows being dragged once a drag starts.
        /// </summary>
        private readonly ArrayList _DraggingRows = new ArrayList();
        private readonly TreeListDragDropViewInfo _ViewInfo = new TreeListDragDropViewInfo();

        public IList DraggingRows { get { return _DraggingRows; } }
        public DevExpress.Xpf.Grid.DataViewBase View { get; set; }
        public TreeListDragDropViewInfo ViewInfo { get { return _ViewInfo; } }

        /// <summary>
        /// Nothing here raises DragOver or StartDrag, and no drag is ever tracked, so the handlers
        /// that decide whether a drag may start or drop never run. The DevExpress manager raises
        /// both events while rows are dragged in its view.
        /// </summary>
        public event TreeListDragOverEventHandler DragOver;
        public event TreeListStartDragEventHandler StartDrag;
    }

    public class TreeListDragOverEventArgs : System.EventArgs
    {
        public TreeListDragOverEventArgs(TreeListDragDropManager manager, TreeListHitInfo hitInfo)
        {
            Manager = manager;
            HitInfo = hitInfo;
        }

        public TreeListDragDropManager Manager { get; private set; }
        public TreeListHitInfo HitInfo { get; private set; }
        public bool AllowDrop { get; set; }
        public bool Handled { get; set; }
    }

    public delegate void TreeListDragOverEventHandler(object sender, TreeListDragOverEventArgs e);

    public class TreeListStartDragEventArgs : System.EventArgs
    {
        public TreeListStartDragEventArgs(TreeListDragDropManager manager)
        {
            Manager = manager;
        }

        public TreeListDragDropManager Manager { get; private set; }
        public bool CanDrag { get; set; }
    }

    public delegate void TreeListStartDragEventHandler(object sender, TreeListStartDragEventArgs e);
}

namespace DevExpress.Xpf.Bars
{
    /// <summary>
    /// A tool bar placed anywhere in a window (outside a BarManager).
    /// </summary>
    public class ToolBarControl : System.Windows.Controls.ItemsControl
    {
        public string Caption { get; set; }
    }
}

namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// The data of one row: Row is the row's data item.
    /// </summary>
    public class RowData : System.Windows.DependencyObject
    {
        public object Row { get; set; }
    }

    /// <summary>
    /// The data a cell template is selected and bound with.
    /// </summary>
    public class GridCellData : System.Windows.DependencyObject
    {
        public RowData RowData { get; set; }
        public object Value { get; set; }
        public ColumnBase Column { get; set; }
    }

    public class GridRowContent : System.Windows.Controls.ContentControl
    {
    }

    public class GridCellContentPresenter : System.Windows.Controls.ContentControl
    {
    }
}

namespace DevExpress.Xpf.Grid.TreeList
{
    public delegate void TreeListNodeEventHandler(object sender, TreeListNodeEventArgs e);
}

namespace DevExpress.Xpf.Editors
{
    public class DateEdit : ButtonEdit
    {
        public System.DateTime? DateTime { get; set; }
        public System.DateTime? MinValue { get; set; }
        public System.DateTime? MaxValue { get; set; }
    }

    public class PopupColorEdit : ButtonEdit
    {
        public System.Windows.Media.Color Color { get; set; }
    }

    public class FontEdit : ComboBoxEdit
    {
    }
}

namespace DevExpress.Xpf.Core.Serialization
{
    public enum AcceptNestedObjects
    {
        Default = 0,
        AggregateAll = 1,
        IgnoreChildrenOfDisabledObjects = 2,
        Nothing = 3,
    }

    /// <summary>
    /// Options of DXSerializer's layout saving.
    /// </summary>
    public class DXOptionsLayout
    {
        public AcceptNestedObjects AcceptNestedObjects { get; set; }
    }
}

namespace DevExpress.Xpf.Core.ServerMode
{
    /// <summary>
    /// Server-mode data source (the property card names the namespace only).
    /// </summary>
    public class LinqServerModeDataSource
    {
        public object QueryableSource { get; set; }
    }
}

namespace DevExpress.Mvvm.Native
{
    public static class CollectionExtensions
    {
        public static void AddRange<T>(this System.Collections.Generic.ICollection<T> collection, System.Collections.Generic.IEnumerable<T> items)
        {
            foreach (T item in items)
                collection.Add(item);
        }
    }
}

namespace DevExpress.Xpf.Editors.Validation
{
    /// <summary>
    /// The validation error an editor holds.
    /// </summary>
    public class BaseValidationError
    {
        public BaseValidationError(object errorContent)
        {
            ErrorContent = errorContent;
        }

        public object ErrorContent { get; private set; }
    }
}
