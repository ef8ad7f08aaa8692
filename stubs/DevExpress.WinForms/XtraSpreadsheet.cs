// Stand-in for DevExpress XtraSpreadsheet / DevExpress.Spreadsheet (WinForms): the workbook's
// worksheets are tab pages, each showing its imported table in a DataGridView.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Spreadsheet;

namespace DevExpress.Spreadsheet
{
    public class SpreadsheetFont
    {
        readonly Action changed;
        bool bold, italic;
        internal SpreadsheetFont(Action changed) { this.changed = changed; }
        public bool Bold { get => bold; set { bold = value; changed(); } }
        public bool Italic { get => italic; set { italic = value; changed(); } }
        internal FontStyle Style => (bold ? FontStyle.Bold : 0) | (italic ? FontStyle.Italic : 0);
    }

    public class Row
    {
        internal Row(Worksheet sheet, int index) { Font = new SpreadsheetFont(() => sheet.StyleRow(index, Font.Style)); }
        public SpreadsheetFont Font { get; }
    }

    public class RowCollection
    {
        readonly Worksheet sheet;
        readonly Dictionary<int, Row> rows = new Dictionary<int, Row>();
        internal RowCollection(Worksheet sheet) { this.sheet = sheet; }
        public Row this[int index] { get { if (!rows.TryGetValue(index, out Row r)) rows[index] = r = new Row(sheet, index); return r; } }
    }

    public class ColumnCollection
    {
        readonly Worksheet sheet;
        internal ColumnCollection(Worksheet sheet) { this.sheet = sheet; }
        public void AutoFit(int first, int last)
        {
            for (int c = first; c <= last && c < sheet.Grid.Columns.Count; c++) sheet.Grid.AutoResizeColumn(c, DataGridViewAutoSizeColumnMode.AllCells);
        }
    }

    /// <summary>A sheet: row 0 is the header when imported with column names.</summary>
    public class Worksheet
    {
        internal readonly TabPage Page;
        internal readonly DataGridView Grid;
        bool header;

        internal Worksheet(string name)
        {
            // Both header strips are hidden, so no lettered column or numbered row headings
            // appear, unlike the DevExpress spreadsheet control, which shows them.
            Grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false, ColumnHeadersVisible = false };
            Page = new TabPage(name);
            Page.Controls.Add(Grid);
            Rows = new RowCollection(this);
            Columns = new ColumnCollection(this);
        }

        public string Name { get => Page.Text; set => Page.Text = value; }
        public RowCollection Rows { get; }
        public ColumnCollection Columns { get; }

        /// <summary>Puts the table's values at (firstRow, firstColumn), its column names first when asked.</summary>
        public void Import(DataTable source, bool addHeader, int firstRowIndex, int firstColumnIndex)
        {
            header = addHeader;
            int cols = firstColumnIndex + source.Columns.Count;
            while (Grid.Columns.Count < cols) Grid.Columns.Add("c" + Grid.Columns.Count, "");
            int rowAt = firstRowIndex;
            void Put(int r, int c, object v)
            {
                while (Grid.Rows.Count <= r) Grid.Rows.Add();
                Grid.Rows[r].Cells[c].Value = v is DBNull ? null : v;
            }
            if (addHeader)
            {
                for (int c = 0; c < source.Columns.Count; c++) Put(rowAt, firstColumnIndex + c, source.Columns[c].ColumnName);
                rowAt++;
            }
            foreach (DataRow dr in source.Rows)
            {
                for (int c = 0; c < source.Columns.Count; c++) Put(rowAt, firstColumnIndex + c, dr[c]);
                rowAt++;
            }
        }

        public object GetCellValue(int column, int row) => row < Grid.Rows.Count && column < Grid.Columns.Count ? Grid.Rows[row].Cells[column].Value : null;

        internal void StyleRow(int index, FontStyle style)
        {
            while (Grid.Rows.Count <= index) Grid.Rows.Add();
            Grid.Rows[index].DefaultCellStyle.Font = new Font(Grid.Font, style);
        }
    }

    public class WorksheetCollection
    {
        readonly TabControl tabs;
        readonly List<Worksheet> sheets = new List<Worksheet>();
        internal WorksheetCollection(TabControl tabs) { this.tabs = tabs; Add(); }
        public int Count => sheets.Count;
        public Worksheet this[int index] => sheets[index];
        public Worksheet this[string name] => sheets.Find(s => s.Name == name);
        public Worksheet Add() => Add("Sheet" + (sheets.Count + 1));
        public Worksheet Add(string name)
        {
            var s = new Worksheet(name);
            sheets.Add(s);
            tabs.TabPages.Add(s.Page);
            return s;
        }
        public Worksheet ActiveWorksheet
        {
            get => sheets.Find(s => s.Page == tabs.SelectedTab);
            set { if (value != null) tabs.SelectedTab = value.Page; }
        }
    }

    public interface IWorkbook
    {
        WorksheetCollection Worksheets { get; }
    }

    internal class Workbook : IWorkbook
    {
        public Workbook(TabControl tabs) { Worksheets = new WorksheetCollection(tabs); }
        public WorksheetCollection Worksheets { get; }
    }
}

namespace DevExpress.XtraSpreadsheet
{
    public class SpreadsheetControl : UserControl
    {
        readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill, Alignment = TabAlignment.Bottom };
        public SpreadsheetControl()
        {
            Controls.Add(tabs);
            Document = new Workbook(tabs);
        }
        public IWorkbook Document { get; }
        /// <summary>
        /// ReadOnly is only stored, because each sheet's grid is read-only from the start; in
        /// DevExpress this property decides whether cells can be edited.
        /// </summary>
        public bool ReadOnly { get; set; }
    }
}

namespace DevExpress.Office
{
    public enum DocumentUnit { Document, Inch, Millimeter, Centimeter, Point }
}
