// Stand-in for the DevExpress WPF controls (DevExpress.Xpf.*) that SeeCommon's XAML and code use.
// They derive from the nearest WPF element and hold what the code sets; WPF cannot run here, so they
// only need to compile and keep their values.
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

namespace DevExpress.Xpf.Core
{
    /// <summary>
    /// Mirrors DevExpress WPF windows, message boxes, themes, bars, editors, docking and layout
    /// controls as plain WPF elements that hold the values set on them. Message boxes fall through
    /// to the standard WPF MessageBox. Bar items react only through PerformClick. Docking layouts
    /// are neither saved nor restored.
    /// </summary>
    public class DXWindow : Window
    {
        public static readonly DependencyProperty ShowIconProperty =
            DependencyProperty.Register("ShowIcon", typeof(bool), typeof(DXWindow), new PropertyMetadata(true));
        public bool ShowIcon
        {
            get { return (bool)GetValue(ShowIconProperty); }
            set { SetValue(ShowIconProperty, value); }
        }
    }

    public class ThemedWindow : Window { }

    public static class DXMessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            return MessageBox.Show(messageBoxText);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption)
        {
            return MessageBox.Show(messageBoxText, caption);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            return MessageBox.Show(messageBoxText, caption, button);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return MessageBox.Show(messageBoxText, caption, button, icon);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            return MessageBox.Show(messageBoxText, caption, button, icon, defaultResult);
        }

        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            return owner == null ? MessageBox.Show(messageBoxText, caption, button, icon, defaultResult)
                                 : MessageBox.Show(owner, messageBoxText, caption, button, icon, defaultResult);
        }

        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return Show(owner, messageBoxText, caption, button, icon, MessageBoxResult.None);
        }

        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button)
        {
            return Show(owner, messageBoxText, caption, button, MessageBoxImage.None, MessageBoxResult.None);
        }

        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption)
        {
            return Show(owner, messageBoxText, caption, MessageBoxButton.OK);
        }
    }

    /// <summary>Holds the theme name per element (inherited down the tree).</summary>
    public static partial class ThemeManager
    {
        public static readonly DependencyProperty ThemeNameProperty =
            DependencyProperty.RegisterAttached("ThemeName", typeof(string), typeof(ThemeManager),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// This is a plain static property. Setting it applies no theme and does not raise
        /// ApplicationThemeChanged, whereas DevExpress re-themes the application's windows.
        /// </summary>
        public static string ApplicationThemeName { get; set; }

        public static string GetThemeName(DependencyObject obj) { return (string)obj.GetValue(ThemeNameProperty); }
        public static void SetThemeName(DependencyObject obj, string value) { obj.SetValue(ThemeNameProperty, value); }
    }

    public static class Theme
    {
        public const string Office2016WhiteName = "Office2016White";
        public const string DeepBlueName = "DeepBlue";
    }
}

namespace DevExpress.Xpf.Core.Serialization
{
    public class AllowPropertyEventArgs : RoutedEventArgs
    {
        public AllowPropertyEventArgs() { Allow = true; }
        public AllowPropertyEventArgs(RoutedEvent routedEvent, object source, DependencyProperty property) : base(routedEvent, source)
        {
            DependencyProperty = property;
            Allow = true;
        }
        public bool Allow { get; set; }
        public DependencyProperty DependencyProperty { get; private set; }
        public System.ComponentModel.PropertyDescriptor Property { get; set; }
    }

    public delegate void AllowPropertyEventHandler(object sender, AllowPropertyEventArgs e);

    public static partial class DXSerializer
    {
        public static readonly RoutedEvent AllowPropertyEvent =
            EventManager.RegisterRoutedEvent("AllowProperty", RoutingStrategy.Direct, typeof(AllowPropertyEventHandler), typeof(DXSerializer));
        public static readonly DependencyProperty SerializationIDProperty =
            DependencyProperty.RegisterAttached("SerializationID", typeof(string), typeof(DXSerializer), new PropertyMetadata(null));
        public static readonly DependencyProperty StoreLayoutModeProperty =
            DependencyProperty.RegisterAttached("StoreLayoutMode", typeof(StoreLayoutMode), typeof(DXSerializer), new PropertyMetadata(StoreLayoutMode.UI));

        public static string GetSerializationID(DependencyObject obj) { return (string)obj.GetValue(SerializationIDProperty); }
        public static void SetSerializationID(DependencyObject obj, string value) { obj.SetValue(SerializationIDProperty, value); }
        public static StoreLayoutMode GetStoreLayoutMode(DependencyObject obj) { return (StoreLayoutMode)obj.GetValue(StoreLayoutModeProperty); }
        public static void SetStoreLayoutMode(DependencyObject obj, StoreLayoutMode value) { obj.SetValue(StoreLayoutModeProperty, value); }
    }

    public enum StoreLayoutMode { None, UI, All }
}

namespace DevExpress.Xpf.Bars
{
    public class ItemClickEventArgs : RoutedEventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLink link) { Item = item; Link = link; }
        public BarItem Item { get; private set; }
        public BarItemLink Link { get; private set; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public abstract class BarItem : FrameworkContentElement
    {
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register("Content", typeof(object), typeof(BarItem), new PropertyMetadata(null));
        public static readonly DependencyProperty IsVisibleProperty =
            DependencyProperty.Register("IsVisible", typeof(bool), typeof(BarItem), new PropertyMetadata(true));
        public static readonly DependencyProperty GlyphProperty =
            DependencyProperty.Register("Glyph", typeof(System.Windows.Media.ImageSource), typeof(BarItem), new PropertyMetadata(null));
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(BarItem), new PropertyMetadata(null));

        public object Content { get { return GetValue(ContentProperty); } set { SetValue(ContentProperty, value); } }
        public bool IsVisible { get { return (bool)GetValue(IsVisibleProperty); } set { SetValue(IsVisibleProperty, value); } }
        public System.Windows.Media.ImageSource Glyph { get { return (System.Windows.Media.ImageSource)GetValue(GlyphProperty); } set { SetValue(GlyphProperty, value); } }
        public ICommand Command { get { return (ICommand)GetValue(CommandProperty); } set { SetValue(CommandProperty, value); } }
        public object Hint { get; set; }

        public event ItemClickEventHandler ItemClick;

        public void PerformClick()
        {
            OnItemClick(new ItemClickEventArgs(this, null));
        }

        protected virtual void OnItemClick(ItemClickEventArgs e)
        {
            var handler = ItemClick;
            if (handler != null) handler(this, e);
            // The command runs with a null parameter after the ItemClick handlers. This stub has
            // no CommandParameter for it to use.
            if (Command != null && Command.CanExecute(null)) Command.Execute(null);
        }
    }

    public class BarButtonItem : BarItem { }

    public class BarCheckItem : BarItem
    {
        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register("IsChecked", typeof(bool?), typeof(BarCheckItem), new PropertyMetadata(false));
        public bool? IsChecked { get { return (bool?)GetValue(IsCheckedProperty); } set { SetValue(IsCheckedProperty, value); } }

        protected override void OnItemClick(ItemClickEventArgs e)
        {
            IsChecked = !(IsChecked ?? false);
            base.OnItemClick(e);
        }
    }

    public partial class BarEditItem : BarItem
    {
        public static readonly DependencyProperty EditValueProperty =
            DependencyProperty.Register("EditValue", typeof(object), typeof(BarEditItem), new PropertyMetadata(null));
        public object EditValue { get { return GetValue(EditValueProperty); } set { SetValue(EditValueProperty, value); } }
        public double EditWidth { get; set; }
        public DevExpress.Xpf.Editors.Settings.BaseEditSettings EditSettings { get; set; }
    }

    public class BarItemCollection : ObservableCollection<BarItem> { }

    public abstract class BarItemLinkBase : FrameworkContentElement { }

    public class BarItemLink : BarItemLinkBase
    {
        public string BarItemName { get; set; }
    }

    public class BarButtonItemLink : BarItemLink { }
    public class BarCheckItemLink : BarItemLink { }
    public class BarEditItemLink : BarItemLink { }
    public class BarItemLinkSeparator : BarItemLinkBase { }

    public class BarItemLinkCollection : ObservableCollection<BarItemLinkBase> { }

    public enum BarContainerType { None, Top, Bottom, Left, Right, Floating }

    public class BarDockInfo : FrameworkContentElement
    {
        public BarContainerType ContainerType { get; set; }
    }

    public class Bar : FrameworkContentElement
    {
        readonly BarItemLinkCollection itemLinks = new BarItemLinkCollection();
        public Bar() { DockInfo = new BarDockInfo(); }
        public string Caption { get; set; }
        public bool IsStatusBar { get; set; }
        public bool IsMainMenu { get; set; }
        public bool UseWholeRow { get; set; }
        public BarDockInfo DockInfo { get; set; }
        public BarItemLinkCollection ItemLinks { get { return itemLinks; } }
    }

    public class BarCollection : ObservableCollection<Bar> { }

    /// <summary>
    /// Items and Bars are only collections, and nothing builds toolbars or menus from them. Only
    /// the Decorator's Child is shown, whereas the DevExpress BarManager renders its bars.
    /// </summary>
    [ContentProperty("Child")]
    public class BarManager : Decorator
    {
        readonly BarItemCollection items = new BarItemCollection();
        readonly BarCollection bars = new BarCollection();
        public bool CreateStandardLayout { get; set; }
        public BarItemCollection Items { get { return items; } }
        public BarCollection Bars { get { return bars; } }
    }

    public class PopupMenu : FrameworkContentElement
    {
        readonly BarItemLinkCollection itemLinks = new BarItemLinkCollection();
        public BarItemLinkCollection ItemLinks { get { return itemLinks; } }
    }
}

namespace DevExpress.Xpf.Editors.Settings
{
    public abstract class BaseEditSettings : FrameworkContentElement { }

    public class TextEditSettings : BaseEditSettings
    {
        public string Mask { get; set; }
    }

    public class ButtonEditSettings : TextEditSettings
    {
        readonly ObservableCollection<DevExpress.Xpf.Editors.ButtonInfoBase> buttons = new ObservableCollection<DevExpress.Xpf.Editors.ButtonInfoBase>();
        public bool AllowDefaultButton { get; set; }
        public ObservableCollection<DevExpress.Xpf.Editors.ButtonInfoBase> Buttons { get { return buttons; } }
    }

    public class CheckEditSettings : BaseEditSettings { }
    public class ComboBoxEditSettings : BaseEditSettings
    {
        public IEnumerable ItemsSource { get; set; }
    }
}

namespace DevExpress.Xpf.Editors
{
    public enum GlyphKind { None, User, Custom, Apply, Cancel, Down, DropDown, Edit, Left, Minus, Plus, Redo, Refresh, Regular, Right, Search, Undo, Up }

    public abstract class ButtonInfoBase : FrameworkContentElement { }

    public class ButtonInfo : ButtonInfoBase
    {
        public GlyphKind GlyphKind { get; set; }
        public object Content { get; set; }
        public ICommand Command { get; set; }
        public event RoutedEventHandler Click;

        public void PerformClick()
        {
            var handler = Click;
            if (handler != null) handler(this, new RoutedEventArgs());
        }
    }

    public class EditValueChangedEventArgs : RoutedEventArgs
    {
        public EditValueChangedEventArgs(object oldValue, object newValue) { OldValue = oldValue; NewValue = newValue; }
        public object OldValue { get; private set; }
        public object NewValue { get; private set; }
    }

    public delegate void EditValueChangedEventHandler(object sender, EditValueChangedEventArgs e);

    public partial class BaseEdit : Control
    {
        public static readonly DependencyProperty EditValueProperty =
            DependencyProperty.Register("EditValue", typeof(object), typeof(BaseEdit), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnEditValueChanged));
        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(BaseEdit), new PropertyMetadata(false));

        public object EditValue { get { return GetValue(EditValueProperty); } set { SetValue(EditValueProperty, value); } }
        public bool IsReadOnly { get { return (bool)GetValue(IsReadOnlyProperty); } set { SetValue(IsReadOnlyProperty, value); } }

        public event EditValueChangedEventHandler EditValueChanged;

        static void OnEditValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            BaseEdit edit = (BaseEdit)d;
            var handler = edit.EditValueChanged;
            if (handler != null) handler(edit, new EditValueChangedEventArgs(e.OldValue, e.NewValue));
        }
    }

    public class TextEditBase : BaseEdit { }

    public partial class TextEdit : TextEditBase
    {
        public string Text
        {
            get { return EditValue == null ? string.Empty : EditValue.ToString(); }
            set { EditValue = value; }
        }
        public string Mask { get; set; }
        public string NullText { get; set; }
    }

    public class PasswordBoxEdit : TextEdit
    {
        public string Password
        {
            get { return Text; }
            set { Text = value; }
        }
    }

    public partial class ButtonEdit : TextEdit
    {
        readonly ObservableCollection<ButtonInfoBase> buttons = new ObservableCollection<ButtonInfoBase>();
        public bool AllowDefaultButton { get; set; }
        public ObservableCollection<ButtonInfoBase> Buttons { get { return buttons; } }
    }

    public class CheckEdit : BaseEdit
    {
        public bool? IsChecked
        {
            get { return EditValue as bool?; }
            set { EditValue = value; }
        }
        public object Content { get; set; }
    }

    public class SpinEdit : TextEdit
    {
        public decimal Value
        {
            get { return EditValue == null ? 0m : Convert.ToDecimal(EditValue); }
            set { EditValue = value; }
        }
        /// <summary>
        /// MinValue and MaxValue are only stored. Value is never clamped to them, unlike the
        /// DevExpress SpinEdit.
        /// </summary>
        public decimal? MinValue { get; set; }
        public decimal? MaxValue { get; set; }
    }

    public class ComboBoxEdit : ButtonEdit
    {
        public IEnumerable ItemsSource { get; set; }
        /// <summary>
        /// SelectedItem and SelectedIndex are independent plain properties. They are not kept in
        /// step with each other, with ItemsSource or with EditValue, as they are in DevExpress.
        /// </summary>
        public object SelectedItem { get; set; }
        public int SelectedIndex { get; set; }
    }
}

namespace DevExpress.Xpf.Docking
{
    public abstract class BaseLayoutItem : ContentControl
    {
        public string Caption { get; set; }
        public bool ShowCaption { get; set; }
        public bool AllowClose { get; set; }
    }

    public class LayoutPanel : BaseLayoutItem { }
    public class DocumentPanel : LayoutPanel { }

    [ContentProperty("Items")]
    public class LayoutGroup : BaseLayoutItem
    {
        readonly ObservableCollection<BaseLayoutItem> items = new ObservableCollection<BaseLayoutItem>();
        public ObservableCollection<BaseLayoutItem> Items { get { return items; } }
        public Orientation Orientation { get; set; }
    }

    public class DocumentGroup : LayoutGroup { }

    [ContentProperty("LayoutRoot")]
    public class DockLayoutManager : Control
    {
        public LayoutGroup LayoutRoot { get; set; }

        /// <summary>
        /// Both methods have empty bodies, so the stream is neither written nor read. DevExpress
        /// writes and restores the dock layout.
        /// </summary>
        public void SaveLayoutToStream(Stream stream) { }
        public void RestoreLayoutFromStream(Stream stream) { }
    }
}

namespace DevExpress.Xpf.LayoutControl
{
    public class LayoutGroup : Panel
    {
        public Orientation Orientation { get; set; }
        public string Header { get; set; }
    }

    public class LayoutControl : LayoutGroup { }

    public class LayoutItem : ContentControl
    {
        public object Label { get; set; }
    }
}

namespace DevExpress.Xpf.WindowsUI
{
    public class WinUIMessageBox
    {
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            return MessageBox.Show(messageBoxText, caption, button);
        }
    }
}
