// Stand-in for DevExpress XtraEditors' colour editors (ColorPickEdit and its repository item), as the
// page and symbol compare dialogs (SeeSymbolSelector) use them: a button editor holding a Color,
// shown as its name; the button opens the colour dialog.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemColorPickEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemColorPickEdit() { Buttons.Clear(); }
        public event EventHandler ColorChanged;
        internal void RaiseColorChanged(object sender) => ColorChanged?.Invoke(sender, EventArgs.Empty);
    }
}

namespace DevExpress.XtraEditors
{
    public class ColorPickEdit : ButtonEdit
    {
        Color color = Color.Empty;

        public ColorPickEdit()
        {
            ReadOnly = true;
            Properties.Buttons.Add(new EditorButton(ButtonPredefines.Combo));
            // The button opens the Windows colour dialog, whereas DevExpress's ColorPickEdit is a
            // popup editor whose button drops down its own colour palette.
            ButtonClick += (s, e) =>
            {
                using (var dialog = new ColorDialog { Color = Color })
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                        Color = dialog.Color;
            };
        }

        public new RepositoryItemColorPickEdit Properties => (RepositoryItemColorPickEdit)base.Properties;
        protected override RepositoryItemTextEdit CreateProperties() => new RepositoryItemColorPickEdit();

        public Color Color
        {
            get => color;
            set
            {
                if (color == value) return;
                color = value;
                Text = value.IsEmpty ? "" : (value.IsNamedColor ? value.Name : string.Format("{0}, {1}, {2}", value.R, value.G, value.B));
                Properties.RaiseColorChanged(this);
                ColorChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public override object EditValue
        {
            get => Color;
            set => Color = value is Color c ? c : Color.Empty;
        }

        public event EventHandler ColorChanged;
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>Asks for (IsGetData) or hands on (IsSetData) the value of an unbound column's cell.</summary>
    public class CustomColumnDataEventArgs : EventArgs
    {
        public CustomColumnDataEventArgs(DevExpress.XtraGrid.Columns.GridColumn column, int listSourceRowIndex, object value, bool isGetAction)
        {
            Column = column; ListSourceRowIndex = listSourceRowIndex; Value = value; IsGetData = isGetAction;
        }
        public DevExpress.XtraGrid.Columns.GridColumn Column { get; }
        public int ListSourceRowIndex { get; }
        public bool IsGetData { get; }
        public bool IsSetData => !IsGetData;
        public object Value { get; set; }
        public object Row { get; internal set; }
    }
    public delegate void CustomColumnDataEventHandler(object sender, CustomColumnDataEventArgs e);
}
