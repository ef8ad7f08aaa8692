// Stand-in for DevExpress XtraEditors (WinForms): each editor derives from the nearest
// System.Windows.Forms control and really shows and holds what the code puts in it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }
    public enum ButtonPredefines { Glyph, Ellipsis, Close, Combo, Delete, DropDown, OK, Plus, Minus, Redo, Undo, Right, Left, Search, Clear, SpinUp, SpinDown, SpinLeft, SpinRight }
    public enum SearchMode { OnlyInPopup, AutoComplete, AutoFilter, AutoSearch }
    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }

    public class EditorButton
    {
        public EditorButton() { }
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        public EditorButton(ButtonPredefines kind, string caption) { Kind = kind; Caption = caption; }
        public ButtonPredefines Kind { get; set; } = ButtonPredefines.Ellipsis;
        public string Caption { get; set; } = "";
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public object Tag { get; set; }
        public Image Image { get; set; }
        public string ToolTip { get; set; } = "";
    }

    public class EditorButtonCollection : List<EditorButton>
    {
        public void AddRange(EditorButton[] buttons) => base.AddRange(buttons);
    }

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; }
    }
    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public class LookUpColumnInfo
    {
        public LookUpColumnInfo() { }
        public LookUpColumnInfo(string fieldName) { FieldName = fieldName; }
        public LookUpColumnInfo(string fieldName, int width) : this(fieldName) { Width = width; }
        public LookUpColumnInfo(string fieldName, int width, string caption) : this(fieldName, width) { Caption = caption; }
        public LookUpColumnInfo(string fieldName, string caption) : this(fieldName) { Caption = caption; }
        public string FieldName { get; set; }
        public string Caption { get; set; }
        public int Width { get; set; }
        public bool Visible { get; set; } = true;
    }
    public class LookUpColumnInfoCollection : List<LookUpColumnInfo> { }

    public class ComboBoxItemCollection : List<object>
    {
        public void AddRange(object[] items) => base.AddRange(items);
    }

    public class ChangingEventArgs : CancelEventArgs
    {
        public ChangingEventArgs(object oldValue, object newValue) { OldValue = oldValue; NewValue = newValue; }
        public object OldValue { get; }
        public object NewValue { get; set; }
    }
    public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>Editor settings; a repository item kept by an editor passes its settings on to it.</summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        internal Action Changed;
        bool readOnly;
        public bool ReadOnly { get => readOnly; set { readOnly = value; Changed?.Invoke(); } }
        public bool AutoHeight { get; set; } = true;
        public string NullText { get; set; } = "";
        public object Tag { get; set; }
        public string Name { get; set; } = "";
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceReadOnly { get; } = new AppearanceObject();
        public BorderStyles BorderStyle { get; set; }
        /// <summary>
        /// Nothing in this stub raises these events. DevExpress raises them through the editor that
        /// owns these settings when its value is changing or has changed.
        /// </summary>
        public event EventHandler EditValueChanged;
        public event ChangingEventHandler EditValueChanging;
        internal void RaiseEditValueChanged(object sender) => EditValueChanged?.Invoke(sender, EventArgs.Empty);
        internal bool RaiseEditValueChanging(object sender, object oldValue, object newValue)
        {
            var e = new ChangingEventArgs(oldValue, newValue);
            EditValueChanging?.Invoke(sender, e);
            return !e.Cancel;
        }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        int maxLength;
        public int MaxLength { get => maxLength; set { maxLength = value; Changed?.Invoke(); } }
        /// <summary>
        /// PasswordChar, UseSystemPasswordChar, CharacterCasing, Mask and TextEditStyle are only
        /// stored here and never reach the TextBox. DevExpress TextEdit applies them, for example
        /// hiding typed characters behind PasswordChar.
        /// </summary>
        public char PasswordChar { get; set; }
        public bool UseSystemPasswordChar { get; set; }
        public CharacterCasing CharacterCasing { get; set; }
        public Mask.MaskProperties Mask { get; } = new Mask.MaskProperties();
        public TextEditStyles TextEditStyle { get; set; }
    }

    public class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
        public ScrollBars ScrollBars { get; set; } = ScrollBars.Vertical;
        public bool WordWrap { get; set; } = true;
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        public RepositoryItemButtonEdit() { Buttons.Add(new EditorButton()); }
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public event ButtonPressedEventHandler ButtonClick;
        public event ButtonPressedEventHandler ButtonPressed;
        internal void RaiseButtonClick(object sender, EditorButton b)
        {
            ButtonPressed?.Invoke(sender, new ButtonPressedEventArgs(b));
            ButtonClick?.Invoke(sender, new ButtonPressedEventArgs(b));
        }
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();
        public event EventHandler SelectedIndexChanged;
        internal void RaiseSelectedIndexChanged(object sender) => SelectedIndexChanged?.Invoke(sender, EventArgs.Empty);
        public int DropDownRows { get; set; } = 7;
    }

    public class RepositoryItemLookUpEdit : RepositoryItemButtonEdit
    {
        public object DataSource { get; set; }
        public string DisplayMember { get; set; } = "";
        public string ValueMember { get; set; } = "";
        public bool ShowHeader { get; set; } = true;
        public bool ShowFooter { get; set; } = true;
        public bool PopupSizeable { get; set; } = true;
        public bool UseDropDownRowsAsMaxCount { get; set; }
        public SearchMode SearchMode { get; set; }
        public LookUpColumnInfoCollection Columns { get; } = new LookUpColumnInfoCollection();
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        public string Caption { get; set; } = "";
        public object ValueChecked { get; set; } = true;
        public object ValueUnchecked { get; set; } = false;
    }

    public class RepositoryItemDateEdit : RepositoryItemButtonEdit { }
    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        public decimal MinValue { get; set; }
        public decimal MaxValue { get; set; }
        public bool IsFloatValue { get; set; } = true;
    }

    public class RepositoryItemCollection : List<RepositoryItem>
    {
        public void AddRange(RepositoryItem[] items) => base.AddRange(items);
    }
}

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType { None, DateTime, DateTimeAdvancingCaret, Numeric, RegEx, Regular, Simple, Custom }
    public class MaskProperties
    {
        public MaskType MaskType { get; set; }
        public string EditMask { get; set; } = "";
        public bool UseMaskAsDisplayFormat { get; set; }
    }
}

namespace DevExpress.XtraEditors
{
    public enum ImageLocation { Default, TopCenter, TopLeft, TopRight, MiddleCenter, MiddleLeft, MiddleRight, BottomCenter, BottomLeft, BottomRight }
    public enum SplitFixedPanel { None, Panel1, Panel2 }
    public enum SplitPanelVisibility { Both, Panel1, Panel2 }
    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }

    public class XtraForm : Form
    {
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public bool AllowFormSkin { get; set; } = true;
    }

    public class XtraUserControl : UserControl
    {
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public class XtraScrollableControl : ScrollableControl { }

    public class PanelControl : Panel, ISupportInitialize
    {
        BorderStyles border = BorderStyles.Default;
        public new BorderStyles BorderStyle
        {
            get => border;
            set { border = value; base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
        }
        public PanelControl() { base.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle; }
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>A panel with its caption (Text) drawn on top.</summary>
    public class GroupControl : PanelControl
    {
        public GroupControl() { Padding = new Padding(2, 20, 2, 2); }
        public bool ShowCaption { get; set; } = true;
        public AppearanceObject AppearanceCaption { get; } = new AppearanceObject();
        public HorzAlignment CaptionLocation { get; set; }
        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); Invalidate(); }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (ShowCaption) TextRenderer.DrawText(e.Graphics, Text, Font, new Point(4, 3), ForeColor);
        }
    }
    public partial class SimpleButton : Button
    {
        public ImageLocation ImageLocation { get; set; }
        public object ImageList { get; set; }
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public bool AllowFocus { get; set; } = true;
        public ImageOptions ImageOptions { get; } = new ImageOptions();
    }
    public class ImageOptions
    {
        public Image Image { get; set; }
        public ImageLocation Location { get; set; }
    }

    public class LabelControl : Label
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public LabelAutoSizeMode AutoSizeMode { get; set; }
    }

    /// <summary>Base of the text editors: a TextBox holding EditValue.</summary>
    public class BaseEdit : TextBox
    {
        object oldValue;
        /// <summary>
        /// Here EditValue always gives back the text as a string, so a number or date set into it
        /// returns in its ToString form. A DevExpress editor keeps the assigned object and shows
        /// Text only as its display form.
        /// </summary>
        public virtual object EditValue
        {
            get => Text;
            set { Text = value == null || value is DBNull ? "" : value.ToString(); }
        }
        public object OldEditValue { get => oldValue; internal set => oldValue = value; }
        public event EventHandler EditValueChanged;
        /// <summary>
        /// This stub never raises EditValueChanging, so cancelling it cannot block a change as it
        /// can in DevExpress.
        /// </summary>
        public event ChangingEventHandler EditValueChanging;
        public object StyleController { get; set; }
        public string ToolTip { get; set; } = "";
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            EditValueChanged?.Invoke(this, EventArgs.Empty);
        }
        public bool IsModified { get; set; }
        public virtual void Reset() { Text = ""; }
    }

    public class TextEdit : BaseEdit
    {
        RepositoryItemTextEdit properties;
        public TextEdit() { Properties = CreateProperties(); }
        protected virtual RepositoryItemTextEdit CreateProperties() => new RepositoryItemTextEdit();
        public RepositoryItemTextEdit Properties
        {
            get => properties;
            private set { properties = value; properties.Changed = ApplyProperties; }
        }
        void ApplyProperties()
        {
            ReadOnly = properties.ReadOnly;
            // A MaxLength of 0 leaves the earlier TextBox limit in place, whereas DevExpress
            // treats 0 as no limit.
            if (properties.MaxLength > 0) MaxLength = properties.MaxLength;
        }
    }

    public class MemoEdit : TextEdit
    {
        public MemoEdit() { Multiline = true; ScrollBars = ScrollBars.Vertical; }
        public new RepositoryItemMemoEdit Properties => (RepositoryItemMemoEdit)base.Properties;
        protected override RepositoryItemTextEdit CreateProperties() => new RepositoryItemMemoEdit();
    }

    public class ButtonEdit : TextEdit
    {
        public new RepositoryItemButtonEdit Properties => (RepositoryItemButtonEdit)base.Properties;
        protected override RepositoryItemTextEdit CreateProperties() => new RepositoryItemButtonEdit();
        public event ButtonPressedEventHandler ButtonClick
        {
            add => Properties.ButtonClick += value;
            remove => Properties.ButtonClick -= value;
        }
        public void PerformClick(EditorButton button) => Properties.RaiseButtonClick(this, button);
    }

    public class ComboBoxEdit : ComboBox
    {
        readonly RepositoryItemComboBox properties = new RepositoryItemComboBox();
        readonly ItemsView items;
        public ComboBoxEdit()
        {
            DropDownStyle = ComboBoxStyle.DropDown;
            items = new ItemsView(this);
        }
        /// <summary>
        /// Each read builds a new view, so AutoHeight and NullText set through it are lost by the
        /// next read. In DevExpress, Properties is one lasting RepositoryItemComboBox.
        /// </summary>
        public PropertiesView Properties => new PropertiesView(this);
        public object EditValue { get => SelectedItem ?? (object)Text; set { if (value != null && Items.Contains(value)) SelectedItem = value; else Text = value?.ToString() ?? ""; } }
        public event EventHandler EditValueChanged;
        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); EditValueChanged?.Invoke(this, EventArgs.Empty); }
        public object StyleController { get; set; }

        /// <summary>The combo box's settings; Items are the combo box's own items.</summary>
        public sealed class PropertiesView : ISupportInitialize
        {
            readonly ComboBoxEdit owner;
            internal PropertiesView(ComboBoxEdit owner) { this.owner = owner; }
            public ItemsView Items => owner.items;
            /// <summary>
            /// ReadOnly here disables the whole combo box, greying it out and keeping it from
            /// focus. DevExpress keeps a read-only editor enabled and only stops edits.
            /// </summary>
            public bool ReadOnly { get => !owner.Enabled; set => owner.Enabled = !value; }
            public TextEditStyles TextEditStyle
            {
                get => owner.DropDownStyle == ComboBoxStyle.DropDownList ? TextEditStyles.DisableTextEditor : TextEditStyles.Standard;
                set => owner.DropDownStyle = value == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
            }
            public bool AutoHeight { get; set; }
            public int DropDownRows { get => owner.MaxDropDownItems; set => owner.MaxDropDownItems = Math.Max(1, value); }
            public EditorButtonCollection Buttons => owner.properties.Buttons;
            public string NullText { get; set; } = "";
            public void BeginInit() { }
            public void EndInit() { }
            public static explicit operator RepositoryItem(PropertiesView p) => p.owner.properties;
        }

        public sealed class ItemsView : IEnumerable
        {
            readonly ComboBoxEdit owner;
            internal ItemsView(ComboBoxEdit owner) { this.owner = owner; }
            public int Add(object item) => owner.Items.Add(item);
            public void AddRange(object[] items) => owner.Items.AddRange(items);
            public void Clear() => owner.Items.Clear();
            public int Count => owner.Items.Count;
            public bool Contains(object item) => owner.Items.Contains(item);
            public int IndexOf(object item) => owner.Items.IndexOf(item);
            public void Remove(object item) => owner.Items.Remove(item);
            public void Insert(int index, object item) => owner.Items.Insert(index, item);
            public object this[int index] { get => owner.Items[index]; set => owner.Items[index] = value; }
            public void BeginUpdate() => owner.BeginUpdate();
            public void EndUpdate() => owner.EndUpdate();
            public IEnumerator GetEnumerator() => owner.Items.GetEnumerator();
        }
    }

    public class CheckEdit : CheckBox
    {
        public PropertiesView Properties => new PropertiesView(this);
        /// <summary>
        /// EditValue is always a bool here. DevExpress CheckEdit reports Properties.ValueChecked or
        /// ValueUnchecked, which this PropertiesView lacks.
        /// </summary>
        public object EditValue { get => Checked; set => Checked = value is bool b ? b : Convert.ToBoolean(value ?? false); }
        public event EventHandler EditValueChanged;
        protected override void OnCheckedChanged(EventArgs e) { base.OnCheckedChanged(e); EditValueChanged?.Invoke(this, EventArgs.Empty); }
        public object StyleController { get; set; }
        public sealed class PropertiesView : ISupportInitialize
        {
            readonly CheckEdit owner;
            internal PropertiesView(CheckEdit owner) { this.owner = owner; }
            public string Caption { get => owner.Text; set => owner.Text = value; }
            /// <summary>
            /// As with ComboBoxEdit, ReadOnly disables the CheckBox here. DevExpress leaves a
            /// read-only CheckEdit enabled but unchangeable.
            /// </summary>
            public bool ReadOnly { get => !owner.Enabled; set => owner.Enabled = !value; }
            public bool AutoHeight { get; set; }
            public void BeginInit() { }
            public void EndInit() { }
        }
    }

    public class ListBoxControl : ListBox
    {
        public BorderStyles BorderStyle2 { get; set; }
    }

    public class CheckedListBoxControl : CheckedListBox { }

    public class SplitContainerControl : SplitContainer, ISupportInitialize
    {
        SplitPanelVisibility visibility = SplitPanelVisibility.Both;
        SplitFixedPanel fixedPanel = SplitFixedPanel.Panel1;
        public SplitContainerControl()
        {
            Orientation = Orientation.Vertical;
            base.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
        }
        /// <summary>Horizontal = panels side by side (the default).</summary>
        public bool Horizontal
        {
            get => Orientation == Orientation.Vertical;
            set => Orientation = value ? Orientation.Vertical : Orientation.Horizontal;
        }
        public new SplitFixedPanel FixedPanel
        {
            get => fixedPanel;
            set { fixedPanel = value; base.FixedPanel = value == SplitFixedPanel.Panel1 ? System.Windows.Forms.FixedPanel.Panel1 : value == SplitFixedPanel.Panel2 ? System.Windows.Forms.FixedPanel.Panel2 : System.Windows.Forms.FixedPanel.None; }
        }
        public SplitPanelVisibility PanelVisibility
        {
            get => visibility;
            set { visibility = value; Panel1Collapsed = value == SplitPanelVisibility.Panel2; Panel2Collapsed = value == SplitPanelVisibility.Panel1; }
        }
        int pendingPosition = -1;
        /// <summary>The size of the fixed panel (Panel1 unless FixedPanel is Panel2); a position set
        /// before the control has its size is applied once it has.</summary>
        public int SplitterPosition
        {
            get => pendingPosition >= 0 ? pendingPosition : fixedPanel == SplitFixedPanel.Panel2 ? (Horizontal ? Width : Height) - SplitterDistance - SplitterWidth : SplitterDistance;
            set { pendingPosition = value; ApplyPosition(); }
        }
        void ApplyPosition()
        {
            if (pendingPosition < 0) return;
            int size = Horizontal ? Width : Height;
            int d = fixedPanel == SplitFixedPanel.Panel2 ? size - pendingPosition - SplitterWidth : pendingPosition;
            if (d <= Panel1MinSize || d >= size - Panel2MinSize - SplitterWidth) return;
            try { SplitterDistance = d; pendingPosition = -1; } catch (InvalidOperationException) { } catch (ArgumentOutOfRangeException) { }
        }
        protected override void OnSizeChanged(EventArgs e) { base.OnSizeChanged(e); ApplyPosition(); }
        public string Text2 { get; set; }
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class XtraTabControl : TabControl { }
    public class XtraTabPage : TabPage { }

    public partial class PictureEdit : PictureBox
    {
        public object EditValue { get => Image; set => Image = value as Image; }
    }

    public class ProgressBarControl : ProgressBar
    {
        public object EditValue { get => Value; set => Value = Convert.ToInt32(value); }
    }

    public class DateEdit : TextEdit
    {
        public DateTime DateTime
        {
            get => DateTime.TryParse(Text, out DateTime d) ? d : DateTime.MinValue;
            set => Text = value.ToShortDateString();
        }
    }

    public class SpinEdit : NumericUpDown
    {
        public decimal EditValue2 { get => Value; set => Value = value; }
    }

    public static class XtraMessageBox
    {
        public static DialogResult Show(string text) => MessageBox.Show(text);
        public static DialogResult Show(string text, string caption) => MessageBox.Show(text, caption);
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons) => MessageBox.Show(text, caption, buttons);
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => MessageBox.Show(text, caption, buttons, icon);
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => MessageBox.Show(owner, text, caption, buttons, icon);
    }
}
