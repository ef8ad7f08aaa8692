/*
 * Keeps a list of property items filled by the host and renders it into a three-column
 * DataGridView when UpdatePropertyGrid runs. Each row's Tag links the row back to its item. Edits
 * to a value cell are written back into the item, so GetPropertyValue returns the edited text. A
 * double-click on an editor item goes to the OnPropertyEditor subscriber together with DataObject.
 * Adding or clearing changes only the list; the grid shows the change after the next
 * UpdatePropertyGrid.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace SeeDatabaseControls
{
    /// <summary>
    /// Shows the properties of one data object as rows of category, name and value. Properties are
    /// collected with Add...Property and shown by UpdatePropertyGrid. A double-click on a property
    /// with an editor hands it to OnPropertyEditor (for a hyperlink: open it).
    /// </summary>
    public class SeeDataPropertyGrid : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// The control raises this event but does not read the bool it returns.
        /// </summary>
        public delegate bool OnPropertyEditorEventHandler(object _dataObject, string _property, string _value);
        public event OnPropertyEditorEventHandler OnPropertyEditor;

        private class PropertyItem
        {
            public string Id;
            public string Text;
            public string Value;
            public string Category;
            public bool ReadOnly;
            public bool Editor;
        }

        /// <summary>
        /// Rows are created in exactly this order, one per item.
        /// </summary>
        private readonly List<PropertyItem> listOfProperties = new List<PropertyItem>();
        private readonly DataGridView grid = new DataGridView();

        public object DataObject { get; set; }
        public bool EnableReadOnlyColor { get; set; }

        public SeeDataPropertyGrid()
        {
            grid.Dock = DockStyle.Fill;
            grid.Name = "grid";
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.RowHeadersVisible = false;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            grid.BackgroundColor = SystemColors.Window;
            // Column 0 holds the category, 1 the name and 2 the value; the edit handlers read the
            // value from index 2.
            grid.Columns.Add("Category", Properties.Resources.PropertyGridCategoryProperties);
            grid.Columns.Add("Property", Properties.Resources.DataGridColumnProperty);
            grid.Columns.Add("Value", Properties.Resources.DataGridColumnValue);
            grid.CellDoubleClick += OnCellDoubleClick;
            grid.CellEndEdit += OnCellEndEdit;
            Controls.Add(grid);
        }

        public void ClearProperties()
        {
            // Rows already in the grid stay until UpdatePropertyGrid rebuilds it.
            listOfProperties.Clear();
        }

        public void AddStringProperty(string _id, string _text, string _value, string _category, bool _readOnly, bool _editor)
        {
            listOfProperties.Add(new PropertyItem { Id = _id, Text = _text, Value = _value, Category = _category, ReadOnly = _readOnly, Editor = _editor });
        }

        public void AddHyperlinkProperty(string _id, string _text, string _value, string _category, bool _readOnly, bool _editor)
        {
            // Builds the item exactly as AddStringProperty does.
            listOfProperties.Add(new PropertyItem { Id = _id, Text = _text, Value = _value, Category = _category, ReadOnly = _readOnly, Editor = _editor });
        }

        /// <summary>
        /// Shows the collected properties, ordered by category as added.
        /// </summary>
        public void UpdatePropertyGrid()
        {
            // The grid is rebuilt from scratch on every call, so edits not yet copied into an item
            // are discarded.
            grid.Rows.Clear();
            foreach (PropertyItem item in listOfProperties)
            {
                int index = grid.Rows.Add(item.Category, item.Text, item.Value);
                DataGridViewRow row = grid.Rows[index];
                // The row index alone cannot identify a property, so the Tag carries the item for
                // the double-click and end-edit handlers.
                row.Tag = item;
                row.Cells[0].ReadOnly = true;
                row.Cells[1].ReadOnly = true;
                row.Cells[2].ReadOnly = item.ReadOnly;
                // A cell's own Style overrides the row's DefaultCellStyle. A read-only editor item
                // therefore gets grey name and category text and a blue value.
                if (item.ReadOnly && EnableReadOnlyColor)
                {
                    row.DefaultCellStyle.ForeColor = SystemColors.GrayText;
                }
                if (item.Editor)
                {
                    row.Cells[2].Style.ForeColor = Color.Blue;
                }
            }
        }

        /// <summary>
        /// The value shown for a property id, or "" when the property is not in the grid.
        /// </summary>
        public string GetPropertyValue(string _id)
        {
            // Find returns the first item with that id, so with duplicate ids the later items are
            // never read.
            PropertyItem item = listOfProperties.Find(p => p.Id == _id);
            return item == null ? "" : item.Value;
        }

        private void OnCellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex is -1 for the column header row.
            if (e.RowIndex < 0) return;
            PropertyItem item = grid.Rows[e.RowIndex].Tag as PropertyItem;
            if (item != null && item.Editor && OnPropertyEditor != null)
            {
                OnPropertyEditor(DataObject, item.Id, item.Value);
            }
        }

        private void OnCellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0) return;
            PropertyItem item = grid.Rows[e.RowIndex].Tag as PropertyItem;
            if (item != null)
            {
                // Convert.ToString turns a null cell value into "", so a cleared cell stores ""
                // rather than null.
                item.Value = Convert.ToString(grid.Rows[e.RowIndex].Cells[2].Value);
            }
        }
    }
}
