/*
 * Binds a DataTable to a DevExpress grid and adds per-column and per-cell editing rules on top of
 * it. The host fills the configuration dictionaries through the Set... methods and AddDataTable;
 * OnLoad then binds the table, builds lookup editors, applies column settings, restores saved
 * widths and sets up grouping. The read-only, visibility, width, alignment and combo box settings
 * are read only in OnLoad, so they must be set before the grid control loads, while the other maps
 * are read on each edit event. Grid events hand editing, deletion, selection and double-click back
 * to the host through the public events, and UnInitialize writes column widths to the XML file
 * that OnLoad reads.
 */
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Spreadsheet;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.Office;
using DevExpress.Utils.Drawing;
using System.Linq;
using System.IO;
using System.Xml;
using DevExpress.Skins;

namespace SeeDatabaseControls
{
	public partial class SeeDataGrid : DevExpress.XtraEditors.XtraUserControl
	{
		/// <summary>
		/// The grid binds whatever table this field holds when it loads; AddDataTable replaces the
		/// reference, so the empty default table is shown only if none is supplied before then.
		/// </summary>
		private DataTable dataTable = new DataTable("DataTable");
		private bool enableDeleteKey = false;
		private bool readOnlyMode = false;
		private bool enableEditorCellToolTips = false;
		private bool enableReadOnlyColor = false;
		private bool preserveColumnWidths = false;

		private Dictionary<string, bool> mapOfColumnReadOnly = new Dictionary<string, bool>();
		private Dictionary<string, bool> mapOfColumnVisibility = new Dictionary<string, bool>();
		private Dictionary<string, int> mapOfColumnWidth = new Dictionary<string, int>();
		private Dictionary<string, int> mapOfColumnAlignment = new Dictionary<string, int>();
		private Dictionary<string, bool> mapOfColumnEditor = new Dictionary<string, bool>();
		/// <summary>
		/// Maps a column id to the id of another column; when that other column's cell text equals
		/// Boolean.TrueString in a row, editing the first column in that row is cancelled (see
		/// OnShowingEditor).
		/// </summary>
		private Dictionary<string, string> mapOfColumnEnabled = new Dictionary<string, string>();
		/// <summary>
		/// Keyed by values found in the cellEditorKeyColumnId column, not by column ids: a true
		/// entry gives that row's cellEditorValueColumnId cell the button editor.
		/// </summary>
		private Dictionary<string, bool> mapOfCellEditor = new Dictionary<string, bool>();
		/// <summary>
		/// Key values whose button-edited cell also accepts typing; for these each change is posted
		/// at once and EditorKeyDown neither closes the editor nor turns Delete into a clear
		/// request.
		/// </summary>
		private HashSet<string> mapOfEditableCellEditor = new HashSet<string>();
		/// <summary>
		/// Only the keys are used by OnLoad and EditorKeyDown; OnLoad also needs options in
		/// mapOfColumnComboBoxEditorOptions for the same id before it builds a lookup editor.
		/// </summary>
		private Dictionary<string, bool> mapOfColumnComboBoxEditor = new Dictionary<string, bool>();
		private Dictionary<string, List<SeeComboBoxListOption>> mapOfColumnComboBoxEditorOptions = new Dictionary<string, List<SeeComboBoxListOption>>();
		private Dictionary<string, int> mapOfColumnMaxLength = new Dictionary<string, int>();
		private bool showColumnHeaders = true;
		private bool showIndicator = true;
		private bool autoAppendRows = true;

		/// <summary>
		/// Column whose value in a row selects the entry in mapOfCellEditor;
		/// cellEditorValueColumnId names the column whose cell gets the editor.
		/// </summary>
		private string cellEditorKeyColumnId = "";
		private string cellEditorValueColumnId = "";
		/// <summary>
		/// Column grouped on load; an empty string turns grouping and group colouring off.
		/// </summary>
		private string groupedColumnIndexId = "";
		/// <summary>
		/// Column whose value replaces the default group row caption.
		/// </summary>
		private string groupedColumnIndexNameId = "";
		/// <summary>
		/// Overwritten on load with the active skin's grid line colour when grouping is on.
		/// </summary>
		private System.Drawing.Color groupedColumnBackgroupColor = Color.FromArgb(217, 218, 224);
		private System.Drawing.Color groupedColumnTextColor = Color.Black;
		private string readOnlyColumnIndexId = "";
		private System.Drawing.Color readOnlyColumnTextColor = Color.FromArgb(112, 112, 112);
		/// <summary>
		/// XML file read on load and written by UnInitialize, used only when preserveColumnWidths
		/// is true.
		/// </summary>
		private string preserveColumnWidthsFile = "";

		public delegate void OnGridDoubleClickHandler(System.Data.DataRow dataRow);
		public event OnGridDoubleClickHandler OnGridDoubleClick;

		public delegate void OnAppendRowEventHandler(System.Data.DataRow dataRow);
		public event OnAppendRowEventHandler OnAppendRow;

		public delegate void OnDeleteRowEventHandler(System.Data.DataRow dataRow);
		public event OnDeleteRowEventHandler OnDeleteRow;

		public delegate void OnEditorEventHandler(string columnName, int buttonId);
		public event OnEditorEventHandler OnInPlaceEditorDialog;

		public delegate string OnCellToolTipEventHandler(string id);
		public event OnCellToolTipEventHandler OnCellToolTip;

		public delegate bool OnOnColumnValueChangedEventHandler(string columnName, string value);
		public event OnOnColumnValueChangedEventHandler OnColumnValueChanged;

		public delegate void OnGridSelectRowHandler(System.Data.DataRow dataRow);
		public event OnGridSelectRowHandler OnGridSelectRow;

		public SeeDataGrid()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Read at load to add the first blank input row and after edits to add further blank rows.
		/// </summary>
		public void SetAutoAppendRow(bool value) { autoAppendRows = value; }

		public void SetEnableDeleteKey(bool value) { enableDeleteKey = value; }
		/// <summary>
		/// Copied into the view's ReadOnly option in OnLoad only.
		/// </summary>
		public void SetReadOnlyMode(bool value) { readOnlyMode = value; }

		public void SetShowIndicator(bool value) { showIndicator = value; }

		public void ShowColumnHeaders(bool value) { showColumnHeaders = value; }

		public void AddDataTable(DataTable _dataTable)
		{
			dataTable = _dataTable;
		}

		public DataTable GetDataTable()
		{
			return dataTable;
		}

		public bool EnableReadOnlyColor { get { return enableReadOnlyColor; } set { enableReadOnlyColor = value; } }
		public string ReadOnlyColumnIndexId { get { return readOnlyColumnIndexId; } set { readOnlyColumnIndexId = value; } }

		/// <summary>
		/// Stored by column field name and applied to the matching column in OnLoad; ids that match
		/// no column are never read.
		/// </summary>
		public void SetColumnReadOnly(string id, bool value)
		{
			mapOfColumnReadOnly[id] = value;
		}

		public void SetColumnVisibility(string id, bool value)
		{
			mapOfColumnVisibility[id] = value;
		}

		public void SetColumnWidth(string id, int value)
		{
			mapOfColumnWidth[id] = value;
		}

		/// <summary>
		/// 1 centres the cell text, 2 aligns it to the far side, and any other number aligns it
		/// near.
		/// </summary>
		public void SetColumnAlignment(string id, int value)
		{
			mapOfColumnAlignment[id] = value;
		}

		/// <summary>
		/// A true entry gives every cell of the column the single-button editor when editing
		/// starts; read at edit time, so it can change after load.
		/// </summary>
		public void SetColumnEditor(string id, bool value)
		{
			mapOfColumnEditor[id] = value;
		}

		public void SetColumnComboBoxEditor(string id, bool value)
		{
			mapOfColumnComboBoxEditor[id] = value;
		}

		public void SetColumnEnabled(string id, string value)
		{
			mapOfColumnEnabled[id] = value;
		}

		public void SetColumnMaxLength(string id, int value)
		{
			mapOfColumnMaxLength[id] = value;
		}

		public void SetCellEditor(string id, bool value)
		{
			mapOfCellEditor[id] = value;
		}

		/// <summary>
		/// HashSet.Add returns false for an id already present, so adding it twice does not throw.
		/// </summary>
		public void SetCellEditableEditor(string id)
		{
			mapOfEditableCellEditor.Add(id);
		}

		public void SetCellEditorKeyColumnId(string value)
		{
			cellEditorKeyColumnId = value;
		}

		public void SetCellEditorValueColumnId(string value)
		{
			cellEditorValueColumnId = value;
		}

		public void SetGroupedColumnIndexId(string value)
		{
			groupedColumnIndexId = value;
		}

		public void SetGroupedColumnIndexNameId(string value)
		{
			groupedColumnIndexNameId = value;
		}

		public void SetEnableEditorCellToolTips(bool value)
		{
			enableEditorCellToolTips = value;
		}

		public class SeeComboBoxListOption
		{
			public string Key { get; set; }
			public string Value { get; set; }
		}

		/// <summary>
		/// Options build up per column in call order; duplicate keys are not filtered here, whereas
		/// OnLoad adds only row values whose key is not yet present.
		/// </summary>
		public void AddColumnComboBoxEditorItem(string id, string key, string value)
		{
			if (mapOfColumnComboBoxEditorOptions.ContainsKey(id))
			{
				mapOfColumnComboBoxEditorOptions[id].Add(new SeeComboBoxListOption() { Key = key, Value = value });
			}
			else
			{
				List<SeeComboBoxListOption> options = new List<SeeComboBoxListOption>();
				options.Add(new SeeComboBoxListOption() { Key = key, Value = value });

				mapOfColumnComboBoxEditorOptions.Add(id, options);
			}
		}
		public bool PreserveColumnWidths { get { return preserveColumnWidths; } set { preserveColumnWidths = value; } }
		public string PreserveColumnWidthsFile { get { return preserveColumnWidthsFile; } set { preserveColumnWidthsFile = value; } }

		/// <summary>
		/// Runs once when the grid control loads. PopulateColumns must come before any
		/// gridView.Columns lookup, the map settings run before LoadColumnWidths so saved widths
		/// override SetColumnWidth values, and grouping needs the populated columns.
		/// </summary>
		private void OnLoad(object sender, EventArgs e)
		{
			if (autoAppendRows)
			{
				// Add a new empty Row for user input
				DataRow row = dataTable.NewRow();
				dataTable.Rows.Add(row);
				// The handler receives the row after it has been added to the table.
				if (OnAppendRow != null)
				{
					OnAppendRow(row);
				}
			}

			gridControl.DataSource = dataTable;
			gridView.PopulateColumns();

			foreach (KeyValuePair<string, bool> pair in mapOfColumnComboBoxEditor) // Search for combobox editors
			{
				if (mapOfColumnComboBoxEditorOptions.ContainsKey(pair.Key)) // {Key = <column id>, Value = (true, if we use combobox editor)}
				{
					RepositoryItemLookUpEdit repositoryItemLookupEdit = new RepositoryItemLookUpEdit();
					repositoryItemLookupEdit.NullText = "";
					repositoryItemLookupEdit.ShowHeader = false; // No more column headers
					repositoryItemLookupEdit.SearchMode = DevExpress.XtraEditors.Controls.SearchMode.OnlyInPopup;
					// The cell stores the option's Key while the dropdown and cell display its
					// Value.
					repositoryItemLookupEdit.ValueMember = "Key";
					repositoryItemLookupEdit.DisplayMember = "Value";
					repositoryItemLookupEdit.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Value", 0, "Options"));

					List<SeeComboBoxListOption> options = mapOfColumnComboBoxEditorOptions[pair.Key];
					// Each non-empty value already in the column that is not an option key becomes
					// an option whose key and text are the value itself, so existing data still
					// displays. Example: options {A→Alpha} and rows holding A, B and empty give
					// A→Alpha and B→B. The list in the map is extended in place.
					foreach (DataRow r in dataTable.Rows)
					{
						string value = r[pair.Key].ToString();
						if (value != "" && !options.Exists(x => x.Key == value))
						{
							options.Add(new SeeComboBoxListOption() { Key = value, Value = value });
						}
					}

					repositoryItemLookupEdit.UseDropDownRowsAsMaxCount = true;
					repositoryItemLookupEdit.PopupSizeable = false;
					repositoryItemLookupEdit.DataSource = options;
					gridView.Columns[pair.Key].ColumnEdit = repositoryItemLookupEdit;
				}
			}

			foreach (GridColumn col in gridView.Columns)
			{
				if (mapOfColumnReadOnly.ContainsKey(col.FieldName)) col.OptionsColumn.ReadOnly = mapOfColumnReadOnly[col.FieldName];
				if (mapOfColumnVisibility.ContainsKey(col.FieldName)) col.Visible = mapOfColumnVisibility[col.FieldName];
				if (mapOfColumnWidth.ContainsKey(col.FieldName)) col.Width = mapOfColumnWidth[col.FieldName];
				if (mapOfColumnAlignment.ContainsKey(col.FieldName))
				{
					int value = mapOfColumnAlignment[col.FieldName];
					if (value == 1) col.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
					else if (value == 2) col.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;
					else col.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Near;
				}
			}

			// Runs after the per-column widths, so widths from the saved file take precedence.
			LoadColumnWidths();

			gridView.FocusRectStyle = DrawFocusRectStyle.None;
			gridView.OptionsView.ShowFooter = false;
			gridView.OptionsView.ShowGroupPanel = false;
			gridView.OptionsCustomization.AllowFilter = false;
			gridView.OptionsCustomization.AllowGroup = false;
			gridView.OptionsView.ColumnAutoWidth = true;

			gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
			gridView.OptionsMenu.EnableColumnMenu = false;
			gridView.OptionsCustomization.AllowSort = false;
			gridView.OptionsView.ShowIndicator = showIndicator;
			gridView.OptionsView.ShowColumnHeaders = showColumnHeaders;
			gridView.OptionsBehavior.ReadOnly = readOnlyMode;

			gridView.OptionsCustomization.AllowColumnMoving = false;
			gridView.OptionsView.ShowGroupPanel = false;

			// The group colour comes from the active skin's grid line element; OnDrawGroupRow and
			// OnGroupLevelStyle paint group rows and level indents with it.
			if (groupedColumnIndexId != "")
			{
				string skinName = GridSkins.SkinGridLine;
				SkinElement groupSkin = GridSkins.GetSkin(LookAndFeel.ActiveLookAndFeel)[skinName];
				groupedColumnBackgroupColor = groupSkin.Color.BackColor;

				gridView.Columns[groupedColumnIndexId].GroupIndex = 1;
				gridView.ExpandAllGroups();
			}

			gridView.Focus();
		}

		/// <summary>
		/// Sets the width of each grid column named by a Column element's id attribute; ids that
		/// match no column are skipped, and a missing file leaves the widths as they are.
		/// </summary>
		private void LoadColumnWidths()
		{
			if (preserveColumnWidths)
			{
				if (File.Exists(preserveColumnWidthsFile))
				{
					using (XmlReader reader = XmlReader.Create(preserveColumnWidthsFile))
					{
						// Positions the reader on the root element, so the loop visits its
						// descendants and picks out the Column elements.
						reader.MoveToContent();

						while (reader.Read())
						{
							if (reader.NodeType == XmlNodeType.Element)
							{
								if (reader.Name == "Column")
								{
									String id = reader.GetAttribute("id");
									String width = reader.GetAttribute("width");

									GridColumn column = gridView.Columns.ColumnByFieldName(id);
									if (column != null) column.Width = int.Parse(width);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes one Column element with id and width per grid column, hidden ones included, in
		/// the format LoadColumnWidths reads; XmlWriter.Create overwrites an existing file.
		/// </summary>
		private void SaveColumnWidths()
		{
			if (preserveColumnWidths)
			{
				using (XmlWriter writer = XmlWriter.Create(preserveColumnWidthsFile))
				{
					writer.WriteStartDocument();
					writer.WriteStartElement("Columns");

					foreach (GridColumn col in gridView.Columns)
					{
						writer.WriteStartElement("Column");
						writer.WriteAttributeString("id", col.FieldName);
						writer.WriteAttributeString("width", col.Width.ToString());
						writer.WriteEndElement();
					}

					writer.WriteEndElement();
					writer.WriteEndDocument();
				}
			}
		}

		/// <summary>
		/// SaveColumnWidths runs only through this method, so the host must call it for widths to
		/// persist.
		/// </summary>
		public void UnInitialize()
		{
			SaveColumnWidths();
		}

		/// <summary>
		/// Does nothing unless a grouped column was configured.
		/// </summary>
		public void ExpandAllGroups()
		{
			if(groupedColumnIndexId != "")
			{
				gridView.ExpandAllGroups();
			}
		}

		/// <summary>
		/// Tints rows with odd handles to stripe alternate rows: handles 1 and 3 get the light
		/// background, 0 and 2 keep the default.
		/// </summary>
		private void OnRowStyle(object sender, RowStyleEventArgs e)
		{
			if (e.RowHandle % 2 != 0)
			{
				e.Appearance.BackColor = Color.FromArgb(248,248,248);
				e.Appearance.BackColor2 = Color.FromArgb(248,248,248);
			}
		}

		/// <summary>
		/// Picks the in-place editor when a cell starts editing. A column listed in
		/// mapOfColumnEditor takes precedence, and if its flag is false the per-cell check is
		/// skipped. Otherwise, in the value column, the key column's value in the focused row
		/// chooses the editor through mapOfCellEditor. RepositoryItems[1] is
		/// repositoryItemButtonEdit2, the single-button editor created in the designer.
		/// </summary>
		private void OnCustomRowCellEditForEditing(object sender, CustomRowCellEditEventArgs e)
		{
			GridColumn focusedColumn = (sender as GridView).FocusedColumn;
			if (mapOfColumnEditor.ContainsKey(focusedColumn.FieldName))
			{
				if (mapOfColumnEditor[focusedColumn.FieldName])
				{
					e.RepositoryItem = gridControl.RepositoryItems[1];
				}
			}
			else if (mapOfCellEditor.Count > 0 && cellEditorValueColumnId != "" && focusedColumn.FieldName == cellEditorValueColumnId && cellEditorKeyColumnId != "") // If we have cell editor
			{
				string selectedValue = GetSelectedCellValue(cellEditorKeyColumnId);

				if (mapOfCellEditor.ContainsKey(selectedValue) && mapOfCellEditor[selectedValue])
				{
					e.RepositoryItem = gridControl.RepositoryItems[1]; // Button edit

					if (mapOfEditableCellEditor.Contains(selectedValue))
					{
						// The repository item is shared by every cell that uses it, so the handler
						// is removed before being added, which keeps a single subscription however
						// often editing starts.
						e.RepositoryItem.EditValueChanged -= Item_EditValueChanged;
						e.RepositoryItem.EditValueChanged += Item_EditValueChanged;
					}
				}
			}

			// Check boxes post each toggle at once, so CellValueChanged fires without the user
			// leaving the cell.
			if(e.RepositoryItem != null && e.RepositoryItem is RepositoryItemCheckEdit)
			{
				RepositoryItemCheckEdit itm = (RepositoryItemCheckEdit)e.RepositoryItem;
				if (itm != null)
				{
					itm.EditValueChanged -= Item_EditValueChanged;
					itm.EditValueChanged += Item_EditValueChanged;
				}
			}
		}

		/// <summary>
		/// Writes the active editor's value to the row at once, which raises CellValueChanged.
		/// </summary>
		private void Item_EditValueChanged(object sender, EventArgs e)
		{
			gridView.PostEditor();
		}

		/// <summary>
		/// Lets the host veto an edit: when the text changed and OnColumnValueChanged returns
		/// false, the editor's old value is written back. An edit from "5" to "5" is not offered to
		/// the host. The auto-append check runs in every case.
		/// </summary>
		private void OnCellValueChanged(object sender, CellValueChangedEventArgs e)
		{
			if (OnColumnValueChanged != null)
			{
				object oldValue = gridView.ActiveEditor.OldEditValue;
				if (oldValue.ToString() != e.Value.ToString() && !OnColumnValueChanged(gridView.FocusedColumn.FieldName, e.Value.ToString()))
				{
					gridView.SetRowCellValue(e.RowHandle, gridView.Columns[gridView.FocusedColumn.FieldName], oldValue); // We reset the changed value
				}
			}

			AutoAppendRow();
		}

		/// <summary>
		/// Adds a blank row only when the last selected row is the bottom row and holds at least
		/// one non-empty value; DBNull prints as "", so empty cells count as empty. Example: with 4
		/// rows, typing "x" into row 3 adds a fifth row, while leaving row 3 blank adds nothing.
		/// </summary>
		private void AutoAppendRow()
		{
			// Auto Append new empty row
			if(autoAppendRows)
			{
				if (gridView.SelectedRowsCount > 0)
				{
					int lastSelectedRow = gridView.GetSelectedRows()[gridView.SelectedRowsCount - 1];
					int count = gridView.RowCount;

					if (lastSelectedRow == count - 1)// Set editor on the bottom grid line
					{
						DataRow lastRow = gridView.GetDataRow(lastSelectedRow);
						foreach (object item in lastRow.ItemArray)
						{
							if (item.ToString() != "")
							{
								DataRow row = dataTable.NewRow();
								dataTable.Rows.Add(row);
								if (OnAppendRow != null)
								{
									OnAppendRow(row);
								}
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Compares each data row's cell text in the column with id, then selects and focuses the
		/// first match; returns false when no row matches.
		/// </summary>
		public bool SetSelectedRowById(string columnId, string id)
		{
			GridColumn col = gridView.Columns[columnId];
			for (int row = 0; row < gridView.DataRowCount; row++)
			{
				if (gridView.GetRowCellValue(row, col).ToString() == id)
				{
					gridView.ClearSelection();
					gridView.SelectRow(row);
					gridView.FocusedRowHandle = row; // Selects the row
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Writes through the focused row's DataRow, so the value goes to the table; does nothing
		/// when no data row is focused.
		/// </summary>
		public void SetSelectedCellValue(string columnId, string value)
		{
			DataRow row = gridView.GetDataRow(gridView.FocusedRowHandle);
			if (row != null)
			{
				row.SetField<string>(columnId, value);
			}
		}

		/// <summary>
		/// Returns the focused row's cell as text; DBNull becomes an empty string.
		/// </summary>
		public string GetSelectedCellValue(string columnId)
		{
			GridColumn col = gridView.Columns[columnId];
			return gridView.GetRowCellValue(gridView.FocusedRowHandle, col).ToString();
		}

		/// <summary>
		/// The cell must hold a boxed int; any other type, DBNull included, makes the cast throw.
		/// The same applies to bool below.
		/// </summary>
		public int GetSelectedCellValueAsInteger(string columnId)
		{
			GridColumn col = gridView.Columns[columnId];
			return (int)gridView.GetRowCellValue(gridView.FocusedRowHandle, col);
		}

		public bool GetSelectedCellValueAsBoolean(string columnId)
		{
			GridColumn col = gridView.Columns[columnId];
			return (bool)gridView.GetRowCellValue(gridView.FocusedRowHandle, col);
		}

		/// <summary>
		/// Returns null when no row is focused (handle -1).
		/// </summary>
		public DataRow GetSelectedRow()
		{
			DataRow row = null;
			if (gridView.FocusedRowHandle != -1)
			{
				row = gridView.GetDataRow(gridView.FocusedRowHandle);
			}
			return row;
		}

		/// <summary>
		/// Button id 1 marks a dialog request, and EditorKeyDown passes 0 to ask for a clear. After
		/// the host returns, the editor closes and the auto-append check runs as for a typed edit;
		/// without a handler nothing happens.
		/// </summary>
		private void OnInplaceEditorClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			if (OnInPlaceEditorDialog != null)
			{
				GridColumn focusedColumn = gridView.FocusedColumn;
				OnInPlaceEditorDialog(focusedColumn.FieldName, 1); // Start the Editor Dialog

				gridView.CloseEditor();
				AutoAppendRow(); // Add new empty row
			}
		}

		/// <summary>
		/// On Delete, each selected row with any non-empty cell goes to OnDeleteRow when a handler
		/// exists; only without a handler is it deleted from the table. All-empty rows, such as the
		/// blank input row, are left alone.
		/// </summary>
		private void OnKeyDown(object sender, KeyEventArgs e)
		{
			base.OnKeyDown(e);

			if (enableDeleteKey && e.KeyData == Keys.Delete)
			{
				foreach (int rowHandle in gridView.GetSelectedRows())
				{
					bool isEmptyRow = true;
					DataRow selectedRow = gridView.GetDataRow(rowHandle);
					foreach (object item in selectedRow.ItemArray)
					{
						if (item.ToString() != "") isEmptyRow = false;
					}

					if (!isEmptyRow)
					{
						if (OnDeleteRow != null)
						{
							OnDeleteRow(selectedRow);
						}
						else
						{
							selectedRow.Delete();
						}
					}
				}
			}
		}

		/// <summary>
		/// Passes only the first selected row to the host and stops; with no handler nothing
		/// happens. The designer wires this to both the view and the user control.
		/// </summary>
		private void OnDoubleClick(object sender, EventArgs e)
		{
			foreach (int rowHandle in gridView.GetSelectedRows())
			{
				DataRow selectedRow = gridView.GetDataRow(rowHandle);
				if (OnGridDoubleClick != null)
				{
					OnGridDoubleClick(selectedRow);
					return;
				}
			}
		}

		/// <summary>
		/// Example: SetColumnEnabled("Name", "Locked") and a row with Locked = true prevents
		/// editing Name in that row, because true prints as "True"; false or empty leaves the cell
		/// editable.
		/// </summary>
		private void OnShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Disable cell (enabled = False)
			if (mapOfColumnEnabled.Count > 0) // Disable cells
			{
				if (mapOfColumnEnabled.ContainsKey(gridView.FocusedColumn.FieldName))
				{
					if (gridView.GetRowCellValue(gridView.FocusedRowHandle, gridView.Columns[mapOfColumnEnabled[gridView.FocusedColumn.FieldName]]).ToString() == Boolean.TrueString)
					{
						e.Cancel = true;
					}
				}
			}
		}

		/// <summary>
		/// Applies the limit only when the opened editor is a TextEdit or derives from it; other
		/// editors get no limit.
		/// </summary>
		private void gridView_ShownEditor(object sender, EventArgs e)
		{
			// Set max length for cell editor
			if (mapOfColumnMaxLength.Count > 0)
			{
				int length = 0;
				if (mapOfColumnMaxLength.TryGetValue(gridView.FocusedColumn.FieldName, out length))
				{
					if (gridView.ActiveEditor != null && gridView.ActiveEditor is DevExpress.XtraEditors.TextEdit)
					{
						DevExpress.XtraEditors.TextEdit txt = (DevExpress.XtraEditors.TextEdit)gridView.ActiveEditor;
						txt.Properties.MaxLength = length;
					}
				}
			}
		}

		/// <summary>
		/// Keeps dialog-driven cells from taking typed input. In combo box columns and in per-cell
		/// editor cells not marked editable, any key closes the editor, and Delete first asks the
		/// host to clear the value (button id 0). The branch for columns with the button editor
		/// runs only when no per-cell editor is configured: there Delete clears through the host,
		/// closes the editor and runs the auto-append check.
		/// </summary>
		private void EditorKeyDown(object sender, KeyEventArgs e)
		{
			base.OnKeyDown(e);

			if (mapOfColumnComboBoxEditor.Count > 0) // If we have combobox editor
			{
				GridColumn focusedColumn = gridView.FocusedColumn;

				if (mapOfColumnComboBoxEditor.ContainsKey(focusedColumn.FieldName)) // If we can use combobox dialogs
				{
					if (e.KeyData == Keys.Delete)
					{
						OnInPlaceEditorDialog?.Invoke(focusedColumn.FieldName, 0); // Remove cell value
					}

					gridView.CloseEditor();
				}
			}

			if (mapOfCellEditor.Count > 0) // If we have cell editor
			{
				GridColumn focusedColumn = gridView.FocusedColumn;

				if (cellEditorValueColumnId != "" && focusedColumn.FieldName == cellEditorValueColumnId && cellEditorKeyColumnId != "")
				{
					string selectedValue = GetSelectedCellValue(cellEditorKeyColumnId);

					if (mapOfCellEditor.ContainsKey(selectedValue) && mapOfCellEditor[selectedValue] && !mapOfEditableCellEditor.Contains(selectedValue)) // No editable dialog cell
					{
						if (e.KeyData == Keys.Delete)
						{
							OnInPlaceEditorDialog?.Invoke(focusedColumn.FieldName, 0); // Remove cell value
						}

						gridView.CloseEditor();
					}
				}
			}
			else if(e.KeyData == Keys.Delete) // Normal text edit cell
			{
				GridColumn focusedColumn = gridView.FocusedColumn;
				if (mapOfColumnEditor.ContainsKey(focusedColumn.FieldName) && mapOfColumnEditor[focusedColumn.FieldName])
				{
					OnInPlaceEditorDialog?.Invoke(focusedColumn.FieldName, 0); // Remove cell value

					gridView.CloseEditor();
					AutoAppendRow(); // Add new empty row
				}
			}
		}

		/// <summary>
		/// Replaces the group caption with the name column's value from a data row of that group,
		/// and paints every group row in the group colours when grouping is on.
		/// </summary>
		private void OnDrawGroupRow(object sender, RowObjectCustomDrawEventArgs e)
		{
			if (groupedColumnIndexNameId != "")
			{
				DevExpress.XtraGrid.Views.Grid.ViewInfo.GridGroupRowInfo groupInfo = e.Info as DevExpress.XtraGrid.Views.Grid.ViewInfo.GridGroupRowInfo;
				int rowHandle = gridView.GetDataRowHandleByGroupRowHandle(e.RowHandle);
				groupInfo.GroupText = gridView.GetRowCellValue(rowHandle, gridView.Columns[groupedColumnIndexNameId]).ToString();
			}

			if (groupedColumnIndexId != "")
			{
				e.Appearance.BackColor = groupedColumnBackgroupColor;
				e.Appearance.BackColor2 = groupedColumnBackgroupColor;
				e.Appearance.BorderColor = groupedColumnBackgroupColor;
				e.Appearance.ForeColor = groupedColumnTextColor;
			}
		}

		/// <summary>
		/// Paints the indent area of each group level in the same colour as the group rows.
		/// </summary>
		private void OnGroupLevelStyle(object sender, GroupLevelStyleEventArgs e)
		{
			// Level background color
			if (groupedColumnIndexId != "")
			{
				e.LevelAppearance.BackColor = groupedColumnBackgroupColor;
				e.LevelAppearance.BackColor2 = groupedColumnBackgroupColor;
				e.LevelAppearance.BorderColor = groupedColumnBackgroupColor;
			}
		}

		/// <summary>
		/// Checks only columns not already read-only; in those, cells of rows whose
		/// readOnlyColumnIndexId value is true get readOnlyColumnTextColor, so such rows look like
		/// read-only columns.
		/// </summary>
		private void OnDrawCell(object sender, RowCellCustomDrawEventArgs e)
		{
			// Mark all read only columns
			if (enableReadOnlyColor && !e.Column.ReadOnly)
			{
				GridColumn indexCol = gridView.Columns[readOnlyColumnIndexId];
				// readOnlyColumnIndexId must name a bool column; cells that hold no bool value
				// (such as DBNull) are not marked.
				if (gridView.GetRowCellValue(e.RowHandle, indexCol) as bool? == true) // We are read only
				{
					e.Appearance.ForeColor = readOnlyColumnTextColor;
				}
			}
		}

		/// <summary>
		/// Shows a tip only for value-column cells whose row key has a true mapOfCellEditor entry
		/// and only when tooltips are enabled; the host supplies the text for that key, and an
		/// empty answer shows nothing. The key value also serves as the tip's identifying object.
		/// </summary>
		private void OnGetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
		{
			if (e.SelectedControl == gridControl && enableEditorCellToolTips)
			{
				DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo info = gridView.CalcHitInfo(e.ControlMousePosition);
				if (info.InRowCell)
				{
					int rowHandle = info.RowHandle;
					GridColumn column = info.Column;

					if (cellEditorValueColumnId != "" && column.FieldName == cellEditorValueColumnId && mapOfCellEditor.Count > 0 && cellEditorKeyColumnId != "")
					{
						GridColumn indexColumn = gridView.Columns[cellEditorKeyColumnId];
						string selectedValue = gridView.GetRowCellValue(rowHandle, indexColumn).ToString();

						if (mapOfCellEditor.ContainsKey(selectedValue) && mapOfCellEditor[selectedValue])
						{
							if (OnCellToolTip != null)
							{
								string text = OnCellToolTip(selectedValue);
								if (text != "")
								{
									ToolTipControlInfo tip = new ToolTipControlInfo(selectedValue, text);
									if (tip != null)
									{
										e.Info = tip;
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Reports the first selected row to the host whenever the focused row changes; with
		/// several rows selected only the first is passed.
		/// </summary>
		private void OnFocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
		{
			foreach (int rowHandle in gridView.GetSelectedRows())
			{
				DataRow selectedRow = gridView.GetDataRow(rowHandle);
				if (OnGridSelectRow != null)
				{
					OnGridSelectRow(selectedRow);
					return;
				}
			}
		}
	}
}
