/*
 * Builds the small modal dialogs of the database editor on one base form. Each subclass puts its
 * controls into the shared group box, the host sets the dialog's properties, and OnLoad copies
 * them into the controls when the dialog is shown. OK calls the virtual Accept, which reads the
 * controls back into the same properties and can refuse by returning false, leaving the dialog
 * open. Cancel and Escape close with DialogResult.Cancel without calling Accept. Several dialogs
 * keep parallel lists or row tags so a list position or grid row maps back to a property id.
 * Values pass in and out as strings, with lists joined by ';'.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SeeTypeDbUtilities;

namespace SeeDatabaseControls
{
    /// <summary>
    /// Common frame of the small database dialogs: a caption (DialogText), a group box (GroupText)
    /// holding the dialog's fields, and the OK/Cancel bar. OK runs Accept first; a dialog that
    /// refuses its input returns false there and stays open.
    /// </summary>
    public class SeeDialogForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Subclasses add their own fields to this group box, which is docked to fill the form.
        /// </summary>
        protected readonly DevExpress.XtraEditors.GroupControl groupControl = new DevExpress.XtraEditors.GroupControl();
        protected readonly SeeOkCancel seeOkCancelCtrl = new SeeOkCancel();

        public SeeDialogForm()
        {
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.Sizable;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            Size = new Size(420, 300);
            groupControl.Dock = DockStyle.Fill;
            groupControl.Name = "groupControl";
            Controls.Add(groupControl);
            Controls.Add(seeOkCancelCtrl);
            // When Accept returns false, DialogResult is left unset and the form stays open with
            // the input as typed, so the user can correct it.
            seeOkCancelCtrl.OnOkCancelDialogOK += () =>
            {
                if (!Accept()) return;
                DialogResult = DialogResult.OK;
                Close();
            };
            // Cancel never calls Accept, so every property keeps the value the host set before
            // showing the dialog.
            seeOkCancelCtrl.OnOkCancelDialogCancel += () => { DialogResult = DialogResult.Cancel; Close(); };
        }

        public string DialogText { get { return Text; } set { Text = value; } }
        public string GroupText { get { return groupControl.Text; } set { groupControl.Text = value; } }

        /// <summary>
        /// The base accepts everything. Subclasses override this to validate and to copy control
        /// values back into their properties.
        /// </summary>
        protected virtual bool Accept() { return true; }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Escape is caught at command-key level, so it cancels even while a grid cell or text
            // box has focus. Returning true stops further handling of the key.
            if (keyData == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
                Close();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Shared grid setup with adding and deleting rows switched off; the dialogs that edit rows
        /// turn both back on after creating the grid.
        /// </summary>
        protected static DataGridView NewGrid()
        {
            return new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                BackgroundColor = SystemColors.Window,
            };
        }
    }

    /// <summary>
    /// One line of text to edit (EditText).
    /// </summary>
    public class SeeTextEditDialog : SeeDialogForm
    {
        protected readonly DevExpress.XtraEditors.TextEdit textEdit = new DevExpress.XtraEditors.TextEdit();

        public SeeTextEditDialog()
        {
            Height = 150;
            textEdit.Dock = DockStyle.Top;
            textEdit.Name = "textEdit";
            groupControl.Controls.Add(textEdit);
            AcceptButton = null;
            // Enter sets OK and closes directly rather than through the OK bar, so Accept is not
            // called on this path.
            textEdit.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) { DialogResult = DialogResult.OK; Close(); } };
        }

        /// <summary>
        /// The getter trims surrounding spaces and the setter stores "" for null.
        /// </summary>
        public string EditText { get { return textEdit.Text.Trim(); } set { textEdit.Text = value ?? ""; } }
    }

    /// <summary>
    /// The hyperlink of an equipment (property 12000015), with a button that opens it.
    /// </summary>
    public class SeeHyperlinkDialog : SeeTextEditDialog
    {
        private readonly DevExpress.XtraEditors.SimpleButton openCtrl = new DevExpress.XtraEditors.SimpleButton();

        public SeeHyperlinkDialog()
        {
            openCtrl.Text = "...";
            openCtrl.Dock = DockStyle.Right;
            openCtrl.Width = 30;
            openCtrl.Name = "openCtrl";
            groupControl.Controls.Add(openCtrl);
            openCtrl.Click += (s, e) =>
            {
                Uri link;
                // Only absolute http and https addresses are opened; any other text, such as a
                // relative path or a file: URI, is ignored without a message.
                if (Uri.TryCreate(EditText, UriKind.Absolute, out link) && (link.Scheme == Uri.UriSchemeHttp || link.Scheme == Uri.UriSchemeHttps))
                {
                    System.Diagnostics.Process.Start(link.AbsoluteUri);
                }
            };
        }
    }

    /// <summary>
    /// The material of the power dissipation (property 13011706), chosen from the known materials
    /// or typed in.
    /// </summary>
    public class SeeMaterialDialog : SeeDialogForm
    {
        private readonly DevExpress.XtraEditors.ComboBoxEdit comboBox = new DevExpress.XtraEditors.ComboBoxEdit();

        public SeeMaterialDialog()
        {
            Height = 150;
            comboBox.Dock = DockStyle.Top;
            comboBox.Name = "comboBox";
            groupControl.Controls.Add(comboBox);
            GroupText = Properties.Resources.DialogProperties;
        }

        /// <summary>
        /// The trimmed combo text is returned, whether it was picked from the list or typed; null
        /// is stored as "".
        /// </summary>
        public string EditText { get { return comboBox.Text.Trim(); } set { comboBox.Text = value ?? ""; } }
    }

    /// <summary>
    /// A list of properties to check or uncheck (AddProperty1). MapOfChanges1 holds, after OK, the
    /// properties whose check the user changed, with their new state. A read-only property cannot
    /// be changed.
    /// </summary>
    public class SeeSettingsDialog : SeeDialogForm
    {
        private readonly TabControl tabControl = new TabControl();
        private readonly TabPage tabPage1 = new TabPage();
        private readonly CheckedListBox listBox1 = new CheckedListBox();
        /// <summary>
        /// These three lists run parallel to listBox1.Items: position i in each list describes item
        /// i. listOfValues1 keeps each item's starting state, which Accept compares against.
        /// </summary>
        private readonly List<string> listOfIds1 = new List<string>();
        private readonly List<bool> listOfValues1 = new List<bool>();
        private readonly List<bool> listOfReadOnly1 = new List<bool>();

        public SeeSettingsDialog()
        {
            Size = new Size(420, 480);
            tabControl.Dock = DockStyle.Fill;
            listBox1.Dock = DockStyle.Fill;
            listBox1.CheckOnClick = true;
            listBox1.Name = "listBox1";
            tabPage1.Controls.Add(listBox1);
            tabControl.TabPages.Add(tabPage1);
            groupControl.Controls.Add(tabControl);
            groupControl.ShowCaption = false;
            listBox1.ItemCheck += (s, e) =>
            {
                // Setting NewValue back to CurrentValue cancels the change. SetItemChecked also
                // raises ItemCheck, so SetProperty1 cannot change a read-only item either.
                if (ReadOnly || listOfReadOnly1[e.Index]) e.NewValue = e.CurrentValue;
            };
        }

        public bool ReadOnly { get; set; }
        public string TabText1 { get { return tabPage1.Text; } set { tabPage1.Text = value; } }
        /// <summary>
        /// Filled only by Accept, which clears it first.
        /// </summary>
        public Dictionary<string, bool> MapOfChanges1 { get; } = new Dictionary<string, bool>();

        /// <summary>
        /// The id, the starting value and the read-only flag must be appended together so that
        /// their positions stay aligned with the list box item.
        /// </summary>
        public void AddProperty1(string id, string text, bool value, bool readOnly)
        {
            listOfIds1.Add(id);
            listOfValues1.Add(value);
            listOfReadOnly1.Add(readOnly);
            listBox1.Items.Add(text, value);
        }

        /// <summary>
        /// Checks or unchecks a property by id, as the user would.
        /// </summary>
        public void SetProperty1(string id, bool value)
        {
            // An unknown id is ignored.
            int index = listOfIds1.IndexOf(id);
            if (index >= 0) listBox1.SetItemChecked(index, value);
        }

        protected override bool Accept()
        {
            MapOfChanges1.Clear();
            for (int i = 0; i < listOfIds1.Count; i++)
            {
                bool value = listBox1.GetItemChecked(i);
                // Only real changes are recorded. For example, an item added as true that the user
                // unchecks and checks again is left out, while one left unchecked gives [id] =
                // false.
                if (value != listOfValues1[i]) MapOfChanges1[listOfIds1[i]] = value;
            }
            return true;
        }
    }

    /// <summary>
    /// Date filter of a spreadsheet import or export: the date property (DateId) must lie between
    /// FromDate and ToDate when EnableDateFilter is on.
    /// </summary>
    public class SeeSpreadSheetFilterDialog : SeeDialogForm
    {
        private readonly CheckBox enableCtrl = new CheckBox();
        private readonly ComboBox dateIdCtrl = new ComboBox();
        private readonly DateTimePicker fromCtrl = new DateTimePicker();
        private readonly DateTimePicker toCtrl = new DateTimePicker();
        /// <summary>
        /// The combo items are listed in this order, and DateId converts between a combo position
        /// and an id through this array.
        /// </summary>
        private static readonly string[] dateIds = { SeeTypeIDs.dateId, SeeTypeIDs.dateCreatedId, SeeTypeIDs.dateModifiedId };

        public SeeSpreadSheetFilterDialog()
        {
            Height = 230;
            enableCtrl.Text = Properties.Resources.DialogGlobalFilters;
            enableCtrl.Bounds = new Rectangle(10, 25, 300, 22);
            dateIdCtrl.DropDownStyle = ComboBoxStyle.DropDownList;
            dateIdCtrl.Bounds = new Rectangle(10, 52, 300, 22);
            fromCtrl.Bounds = new Rectangle(10, 80, 145, 22);
            toCtrl.Bounds = new Rectangle(165, 80, 145, 22);
            groupControl.Controls.AddRange(new Control[] { enableCtrl, dateIdCtrl, fromCtrl, toCtrl });
            fromCtrl.Value = DateTime.Today.AddMonths(-1);
            toCtrl.Value = DateTime.Today;
            // Whenever the check box changes, the combo and both date pickers are enabled or
            // disabled with it.
            enableCtrl.CheckedChanged += (s, e) => { dateIdCtrl.Enabled = fromCtrl.Enabled = toCtrl.Enabled = enableCtrl.Checked; };
        }

        /// <summary>
        /// Optional; without it the combo shows the raw ids instead of translated names.
        /// </summary>
        public SeeTypeDbQueries SeeTypeDbQueries { get; set; }
        public bool EnableDateFilter { get { return enableCtrl.Checked; } set { enableCtrl.Checked = value; } }
        public DateTime FromDate { get { return fromCtrl.Value.Date; } set { fromCtrl.Value = value; } }
        public DateTime ToDate { get { return toCtrl.Value.Date; } set { toCtrl.Value = value; } }

        public string DateId
        {
            // With no selection the getter falls back to SeeTypeIDs.dateId.
            get { return dateIdCtrl.SelectedIndex >= 0 ? dateIds[dateIdCtrl.SelectedIndex] : SeeTypeIDs.dateId; }
            // An id not in dateIds selects the first entry, because IndexOf returns -1 and
            // Math.Max raises it to 0.
            set { dateIdCtrl.SelectedIndex = Math.Max(0, Array.IndexOf(dateIds, value)); }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Items.Clear resets the selection, so the current id is read before the list is
            // refilled and selected again afterwards. The items show translated names, but their
            // positions still match dateIds.
            string id = DateId;
            dateIdCtrl.Items.Clear();
            foreach (string dateId in dateIds)
            {
                dateIdCtrl.Items.Add(SeeTypeDbQueries != null ? SeeTypeDbQueries.GetTranslation(dateId) : dateId);
            }
            DateId = id;
        }

        protected override bool Accept()
        {
            // Both dates come from .Date, so only the calendar days are compared. With the filter
            // on and From after To, OK does nothing and no message is shown; with the filter off
            // any range is accepted.
            return !EnableDateFilter || FromDate <= ToDate;
        }
    }

    /// <summary>
    /// Settings of a spreadsheet import: which spreadsheet column gives which property
    /// (MapOfProperties, column caption to property id; a column left empty is not imported), the
    /// line range and the default manufacturer and goods group.
    /// </summary>
    public class SeeImportSpreadsheetDialog : SeeDialogForm
    {
        private readonly DataGridView grid = NewGrid();
        private readonly Panel panel = new Panel();
        private readonly CheckBox lineFilterCtrl = new CheckBox();
        private readonly NumericUpDown lineFromCtrl = new NumericUpDown();
        private readonly NumericUpDown lineToCtrl = new NumericUpDown();
        private readonly ComboBox manufacturerCtrl = new ComboBox();
        private readonly ComboBox goodsgroupCtrl = new ComboBox();

        public SeeImportSpreadsheetDialog()
        {
            Size = new Size(480, 520);
            DialogText = Properties.Resources.DialogImportSpreadsheet;
            panel.Dock = DockStyle.Bottom;
            panel.Height = 90;
            lineFilterCtrl.Text = Properties.Resources.DialogView;
            lineFilterCtrl.Bounds = new Rectangle(5, 5, 120, 22);
            lineFromCtrl.Bounds = new Rectangle(130, 5, 80, 22);
            lineToCtrl.Bounds = new Rectangle(220, 5, 80, 22);
            // The NumericUpDown default maximum of 100 would cap the line numbers. Raising it to
            // int.MaxValue also keeps the (int) casts in the getters within range.
            lineFromCtrl.Maximum = lineToCtrl.Maximum = int.MaxValue;
            manufacturerCtrl.Bounds = new Rectangle(5, 32, 300, 22);
            goodsgroupCtrl.Bounds = new Rectangle(5, 60, 300, 22);
            panel.Controls.AddRange(new Control[] { lineFilterCtrl, lineFromCtrl, lineToCtrl, manufacturerCtrl, goodsgroupCtrl });
            grid.Columns.Add("Column", Properties.Resources.DatabaseFieldNameFirst);
            grid.Columns.Add("Property", Properties.Resources.DataGridColumnProperty);
            grid.Columns[0].ReadOnly = true;
            groupControl.Controls.Add(grid);
            groupControl.Controls.Add(panel);
        }

        public string FileName { get; set; } = "";
        /// <summary>
        /// Optional; without it no property names are matched and both combos stay empty.
        /// </summary>
        public SeeTypeDbQueries SeeTypeDbQueries { get; set; }
        public string CommonPath { get; set; } = "";
        public Dictionary<string, string> MapOfProperties { get; set; } = new Dictionary<string, string>();
        public bool EnableLineFilter { get { return lineFilterCtrl.Checked; } set { lineFilterCtrl.Checked = value; } }
        /// <summary>
        /// Negative line numbers are raised to 0, the default minimum of NumericUpDown.
        /// </summary>
        public int LineFromNumber { get { return (int)lineFromCtrl.Value; } set { lineFromCtrl.Value = Math.Max(0, value); } }
        public int LineToNumber { get { return (int)lineToCtrl.Value; } set { lineToCtrl.Value = Math.Max(0, value); } }
        public string DefaultManufaturer { get { return manufacturerCtrl.Text.Trim(); } set { manufacturerCtrl.Text = value ?? ""; } }
        public string DefaultGoodsgroup { get { return goodsgroupCtrl.Text.Trim(); } set { goodsgroupCtrl.Text = value ?? ""; } }

        /// <summary>
        /// Each column is first mapped to the property whose id or name equals its caption.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Only the file name is shown, without its directory.
            GroupText = System.IO.Path.GetFileName(FileName);
            // Case-insensitive lookup from a property id or a property description to the property
            // id.
            Dictionary<string, string> mapOfNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (SeeTypeDbQueries != null)
            {
                foreach (KeyValuePair<string, string> item in SeeTypeDbQueries.GetDbMapOfTypePropertiesDescriptions())
                {
                    mapOfNames[item.Key] = item.Key;
                    // An id always maps to itself. A description is added only when that text is
                    // not yet a key, so the first property with a given description keeps it, and
                    // an id added later overwrites a description with the same text.
                    if (item.Value != "" && !mapOfNames.ContainsKey(item.Value)) mapOfNames[item.Value] = item.Key;
                }
                manufacturerCtrl.Items.AddRange(SeeTypeDbQueries.GetDbMapOfSuppliers().Values.ToArray());
                goodsgroupCtrl.Items.AddRange(SeeTypeDbQueries.GetDbMapOfGoodsGroups().Values.ToArray());
            }
            grid.Rows.Clear();
            foreach (string column in MapOfProperties.Keys.ToList())
            {
                string value = MapOfProperties[column];
                // A mapping the host already set is kept; only empty ones are filled in. For
                // example, a column "length" with no property gets the id of a property described
                // as "Length".
                if (value == "" && mapOfNames.ContainsKey(column)) value = mapOfNames[column];
                grid.Rows.Add(column, value);
            }
        }

        protected override bool Accept()
        {
            // The range check runs before MapOfProperties is cleared, so a refused OK leaves the
            // map as it was.
            if (EnableLineFilter && LineFromNumber > LineToNumber)
            {
                MessageBox.Show(Properties.Resources.IncorrectLineRange, Text);
                return false;
            }
            // The map is rebuilt from the grid, and a row whose property cell is blank is left out
            // so that column is not imported. Column 0 is read-only, so the keys are the captions
            // that were loaded.
            MapOfProperties.Clear();
            foreach (DataGridViewRow row in grid.Rows)
            {
                string value = Convert.ToString(row.Cells[1].Value).Trim();
                if (value != "") MapOfProperties[Convert.ToString(row.Cells[0].Value)] = value;
            }
            return true;
        }
    }

    /// <summary>
    /// What to export: the equipments shown in the grid, all equipments, or those of the checked
    /// manufacturers (SelectedManufacturesIds).
    /// </summary>
    public class SeeExportSpreadsheetDialog : SeeDialogForm
    {
        private readonly RadioButton shownCtrl = new RadioButton();
        private readonly RadioButton allCtrl = new RadioButton();
        private readonly RadioButton manufacturersCtrl = new RadioButton();
        private readonly CheckedListBox manufacturersList = new CheckedListBox();

        public SeeExportSpreadsheetDialog()
        {
            Size = new Size(420, 420);
            DialogText = Properties.Resources.DialogExportSpreadsheet;
            shownCtrl.Text = Properties.Resources.DialogView;
            allCtrl.Text = Properties.Resources.ColumnHeaderManufacturer + " (*)";
            manufacturersCtrl.Text = Properties.Resources.ColumnHeaderManufacturer;
            shownCtrl.Bounds = new Rectangle(10, 25, 300, 22);
            allCtrl.Bounds = new Rectangle(10, 50, 300, 22);
            manufacturersCtrl.Bounds = new Rectangle(10, 75, 300, 22);
            manufacturersList.Bounds = new Rectangle(10, 100, 380, 200);
            manufacturersList.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
            manufacturersList.CheckOnClick = true;
            shownCtrl.Checked = true;
            groupControl.Controls.AddRange(new Control[] { shownCtrl, allCtrl, manufacturersCtrl, manufacturersList });
        }

        /// <summary>
        /// Runs parallel to manufacturersList.Items: position i in the list box is the manufacturer
        /// counter listOfIds[i].
        /// </summary>
        private readonly List<string> listOfIds = new List<string>();

        /// <summary>
        /// Manufacturer counter to name; the names are shown, the counters selected.
        /// </summary>
        public Dictionary<string, string> ManufacturesList { get; set; } = new Dictionary<string, string>();
        /// <summary>
        /// The "shown" and "all" options are read from their radio buttons. The per-manufacturer
        /// option is the case where both are false.
        /// </summary>
        public bool ExportEquipments { get { return shownCtrl.Checked; } set { shownCtrl.Checked = value; } }
        public bool ExportAllManufactures { get { return allCtrl.Checked; } set { allCtrl.Checked = value; } }
        public HashSet<string> SelectedManufacturesIds { get; } = new HashSet<string>();

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            manufacturersList.Items.Clear();
            listOfIds.Clear();
            foreach (KeyValuePair<string, string> item in ManufacturesList)
            {
                listOfIds.Add(item.Key);
                // A manufacturer is shown checked when its counter is already in
                // SelectedManufacturesIds.
                manufacturersList.Items.Add(item.Value, SelectedManufacturesIds.Contains(item.Key));
            }
        }

        protected override bool Accept()
        {
            // SelectedManufacturesIds is rebuilt only when the per-manufacturer option is chosen;
            // otherwise it keeps what the host put in.
            if (manufacturersCtrl.Checked)
            {
                SelectedManufacturesIds.Clear();
                foreach (int index in manufacturersList.CheckedIndices) SelectedManufacturesIds.Add(listOfIds[index]);
            }
            return true;
        }
    }

    /// <summary>
    /// Asks whether an import may overwrite the properties of an existing equipment: it lists each
    /// property with its value in the database (MapOfProperties) and the new value (MapOfChanges).
    /// ProcessForAllConflicts gives the same answer for all further conflicts.
    /// </summary>
    public class SeeEditTypeValidateDialog : SeeDialogForm
    {
        private readonly DataGridView grid = NewGrid();
        private readonly CheckBox allCtrl = new CheckBox();

        public SeeEditTypeValidateDialog()
        {
            Size = new Size(520, 420);
            DialogText = Properties.Resources.DialogWarning;
            GroupText = Properties.Resources.ValidateEquipmentExist;
            grid.ReadOnly = true;
            grid.Columns.Add("Property", Properties.Resources.DataGridColumnProperty);
            grid.Columns.Add("Current", Properties.Resources.DataGridColumnCurrent);
            grid.Columns.Add("Change", Properties.Resources.DataGridColumnChange);
            allCtrl.Dock = DockStyle.Bottom;
            allCtrl.Text = "*";
            groupControl.Controls.Add(grid);
            groupControl.Controls.Add(allCtrl);
        }

        public SeeTypeDbQueries SeeTypeDbQueries { get; set; }
        public Dictionary<string, string> MapOfProperties { get; set; } = new Dictionary<string, string>();
        public Dictionary<string, string> MapOfChanges { get; set; } = new Dictionary<string, string>();
        public bool ProcessForAllConflicts { get { return allCtrl.Checked; } set { allCtrl.Checked = value; } }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            grid.Rows.Clear();
            foreach (KeyValuePair<string, string> item in MapOfChanges)
            {
                string current;
                // For a property missing from MapOfProperties, TryGetValue leaves current null,
                // and the row shows "" as the database value.
                MapOfProperties.TryGetValue(item.Key, out current);
                string name = SeeTypeDbQueries != null ? SeeTypeDbQueries.GetTranslation(item.Key) : item.Key;
                grid.Rows.Add(name, current ?? "", item.Value);
            }
        }
    }

    /// <summary>
    /// The contact filter: a number per contact kind (MapOfProperties, contact id to number). On OK
    /// only the kinds with a number are kept.
    /// </summary>
    public class SeeContactFilterDialog : SeeDialogForm
    {
        private readonly DataGridView grid = NewGrid();
        /// <summary>
        /// Labels for the contact ids; an id not in this map is shown as the raw id.
        /// </summary>
        private static readonly Dictionary<string, string> mapOfNames = new Dictionary<string, string>
        {
            { "11600", Properties.Resources.FilterContactsNO }, { "11610", Properties.Resources.FilterContactsNC },
            { "11620", Properties.Resources.FilterContactsChange }, { "11630", Properties.Resources.FilterContactsUnspecified },
            { "11700", Properties.Resources.FilterContactsMainNO }, { "11710", Properties.Resources.FilterContactsMainNC },
            { "11720", Properties.Resources.FilterContactsMainChange }, { "11730", Properties.Resources.FilterContactsNOOverlapping },
            { "11800", Properties.Resources.FilterContactsNCOverlapping }, { "11810", Properties.Resources.FilterContactsNOSlowOperating },
            { "11820", Properties.Resources.FilterContactsNCSlowOperating }, { "11850", Properties.Resources.FilterContactsChangeSlowOperating },
            { "11900", Properties.Resources.FilterContactsNOSlowRealese }, { "11905", Properties.Resources.FilterContactsNCSlowRelease },
            { "11910", Properties.Resources.FilterContactsChangeSlowRelease },
        };

        public SeeContactFilterDialog()
        {
            Size = new Size(420, 480);
            DialogText = Properties.Resources.DialogSearch;
            grid.Columns.Add("Contact", Properties.Resources.DataGridColumnKind);
            grid.Columns.Add("Number", Properties.Resources.DataGridColumnNumber);
            grid.Columns[0].ReadOnly = true;
            groupControl.Controls.Add(grid);
            groupControl.ShowCaption = false;
        }

        public Dictionary<string, string> MapOfProperties { get; set; } = new Dictionary<string, string>();

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            grid.Rows.Clear();
            foreach (KeyValuePair<string, string> item in MapOfProperties)
            {
                string name;
                int index = grid.Rows.Add(mapOfNames.TryGetValue(item.Key, out name) ? name : item.Key, item.Value);
                // Column 0 shows the label, so the Tag keeps the contact id that Accept writes
                // back.
                grid.Rows[index].Tag = item.Key;
            }
        }

        protected override bool Accept()
        {
            // EndEdit commits a cell that is still being edited; without it the last number typed
            // before OK would not reach the grid value.
            grid.EndEdit();
            MapOfProperties.Clear();
            foreach (DataGridViewRow row in grid.Rows)
            {
                string value = Convert.ToString(row.Cells[1].Value).Trim();
                // A blank number removes that contact kind from the filter.
                if (value == "") continue;
                int number;
                if (!int.TryParse(value, out number))
                {
                    MessageBox.Show(Properties.Resources.ValidateFieldAsInterger, Text);
                    return false;
                }
                // The trimmed text is stored, not the parsed number, so " 02 " is stored as "02".
                MapOfProperties[(string)row.Tag] = value;
            }
            return true;
        }
    }

    /// <summary>
    /// The editor settings: the web catalogue address, connection kind and proxy, and the import
    /// options. HideWebCatalog hides the web catalogue part.
    /// </summary>
    public class SeeDbSettingsDialog : SeeDialogForm
    {
        private readonly DevExpress.XtraEditors.GroupControl webGroup = new DevExpress.XtraEditors.GroupControl();
        private readonly TextBox urlCtrl = new TextBox();
        private readonly ComboBox urlTypeCtrl = new ComboBox();
        private readonly TextBox proxyCtrl = new TextBox();
        private readonly CheckBox analyseCtrl = new CheckBox();
        private readonly CheckBox overwriteCtrl = new CheckBox();
        private readonly CheckBox warningCtrl = new CheckBox();
        private readonly CheckBox dateFilterCtrl = new CheckBox();

        public SeeDbSettingsDialog()
        {
            Size = new Size(460, 380);
            DialogText = Properties.Resources.DialogSettings;
            GroupText = Properties.Resources.DialogGroupDefaults;
            webGroup.Dock = DockStyle.Top;
            webGroup.Height = 110;
            webGroup.Text = "Web";
            urlCtrl.Bounds = new Rectangle(10, 25, 400, 22);
            urlTypeCtrl.Bounds = new Rectangle(10, 52, 200, 22);
            urlTypeCtrl.DropDownStyle = ComboBoxStyle.DropDownList;
            urlTypeCtrl.Items.AddRange(new object[] { "0", "1", "2" });
            proxyCtrl.Bounds = new Rectangle(10, 79, 400, 22);
            webGroup.Controls.AddRange(new Control[] { urlCtrl, urlTypeCtrl, proxyCtrl });
            analyseCtrl.Text = Properties.Resources.AnalyseReportGroupHeader;
            overwriteCtrl.Text = Properties.Resources.ValidateEquipmentExist;
            warningCtrl.Text = Properties.Resources.DialogWarning;
            dateFilterCtrl.Text = Properties.Resources.DialogGlobalFilters;
            // The four check boxes are placed at y = 140, 166, 192 and 218, in that order.
            int y = 140;
            foreach (CheckBox box in new[] { analyseCtrl, overwriteCtrl, warningCtrl, dateFilterCtrl })
            {
                box.Bounds = new Rectangle(10, y, 400, 22);
                y += 26;
                groupControl.Controls.Add(box);
            }
            // The web group is docked to the top of the group box with a height of 110. The check
            // boxes have fixed positions that start at y 140, below it.
            groupControl.Controls.Add(webGroup);
        }

        public SeeTypeDbQueries SeeTypeDbQueries { get; set; }
        public string SeeWebCatalogDbUrlPath { get { return urlCtrl.Text.Trim(); } set { urlCtrl.Text = value ?? ""; } }
        public int SeeWebCatalogDbUrlType
        {
            // With no selection the type reads as 0.
            get { return Math.Max(0, urlTypeCtrl.SelectedIndex); }
            // An out-of-range value clears the selection. For example, setting 5 clears it, and
            // the getter then returns 0.
            set { urlTypeCtrl.SelectedIndex = value >= 0 && value < urlTypeCtrl.Items.Count ? value : -1; }
        }
        public string SeeWebCatalogDbProxy { get { return proxyCtrl.Text.Trim(); } set { proxyCtrl.Text = value ?? ""; } }
        public bool HideWebCatalog { get { return !webGroup.Visible; } set { webGroup.Visible = !value; } }
        public bool EnableAnalyseReport { get { return analyseCtrl.Checked; } set { analyseCtrl.Checked = value; } }
        public bool EnableOverwriteEntries { get { return overwriteCtrl.Checked; } set { overwriteCtrl.Checked = value; } }
        public bool EnableOverwritePropertiesWarning { get { return warningCtrl.Checked; } set { warningCtrl.Checked = value; } }
        public bool EnableDateFilter { get { return dateFilterCtrl.Checked; } set { dateFilterCtrl.Checked = value; } }
    }

    /// <summary>
    /// The cores of a cable: one row per core with its number, colour and cross section. The lists
    /// are kept as ';'-separated strings (properties 12000211, 12000212 and 12000213);
    /// CableCoreNumbers is the number of cores (12000210).
    /// </summary>
    public class SeeCableCoresDialog : SeeDialogForm
    {
        private readonly DataGridView grid = NewGrid();

        public SeeCableCoresDialog()
        {
            Size = new Size(460, 420);
            DialogText = Properties.Resources.DialogCores;
            grid.AllowUserToAddRows = true;
            grid.AllowUserToDeleteRows = true;
            grid.Columns.Add("Core", Properties.Resources.DataGridColumnNumber);
            grid.Columns.Add("Color", Properties.Resources.CategoryCableCore);
            grid.Columns.Add("Section", Properties.Resources.DataGridColumnValue);
            groupControl.Controls.Add(grid);
        }

        public string TypeValue { get; set; } = "";
        public string DescriptionValue { get; set; } = "";
        public SeeTypeDbQueries SeeTypeDbQueries { get; set; }
        public string CableCoreIds { get; set; } = "";
        public string CableCoreColors { get; set; } = "";
        public string CableCoreSections { get; set; } = "";
        public string CableCoreNumbers { get; private set; } = "";

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Trimming the joined text avoids a stray space when either part is empty.
            GroupText = (TypeValue + " " + DescriptionValue).Trim();
            grid.Rows.Clear();
            // Without core ids no rows are shown, even if colours or sections are set.
            if (CableCoreIds == "") return;
            string[] ids = CableCoreIds.Split(';');
            string[] colors = CableCoreColors.Split(';');
            string[] sections = CableCoreSections.Split(';');
            for (int i = 0; i < ids.Length; i++)
            {
                // The id list sets the number of rows, and shorter colour or section lists are
                // padded with "". For example, ids "1;2;3" with colours "a;b" give a third row
                // with an empty colour.
                grid.Rows.Add(ids[i], i < colors.Length ? colors[i] : "", i < sections.Length ? sections[i] : "");
            }
        }

        /// <summary>
        /// Rows with no core number are dropped; the others must name colour and section.
        /// </summary>
        protected override bool Accept()
        {
            grid.EndEdit();
            List<string> ids = new List<string>(), colors = new List<string>(), sections = new List<string>();
            foreach (DataGridViewRow row in grid.Rows)
            {
                // IsNewRow is the empty placeholder row used for adding a new row.
                if (row.IsNewRow) continue;
                string id = Convert.ToString(row.Cells[0].Value).Trim();
                if (id == "") continue;
                string color = Convert.ToString(row.Cells[1].Value).Trim();
                string section = Convert.ToString(row.Cells[2].Value).Trim();
                // A refused OK leaves the three list properties unchanged, because they are only
                // assigned after the loop has finished.
                if (color == "" || section == "")
                {
                    MessageBox.Show(Properties.Resources.ValidateAllFieldSpecified, Text);
                    return false;
                }
                ids.Add(id);
                colors.Add(color);
                sections.Add(section);
            }
            CableCoreIds = string.Join(";", ids);
            CableCoreColors = string.Join(";", colors);
            CableCoreSections = string.Join(";", sections);
            // The count of kept rows becomes the text, so three rows give "3" and no rows give "".
            CableCoreNumbers = ids.Count > 0 ? ids.Count.ToString() : "";
            return true;
        }
    }

    /// <summary>
    /// The channels of an equipment (properties 12500000 and up, and the channels selector
    /// 12499999) as rows of id and definition; MapOfProperties is edited in place on OK. The channel
    /// modules and component ids handed in by the host are offered with the values.
    /// </summary>
    public class SeeChannelsDialog : SeeDialogForm
    {
        private readonly DataGridView grid = NewGrid();

        public SeeChannelsDialog()
        {
            Size = new Size(520, 440);
            DialogText = Properties.Resources.DialogChannels;
            grid.AllowUserToAddRows = true;
            grid.AllowUserToDeleteRows = true;
            grid.Columns.Add("Id", Properties.Resources.DataGridColumnId);
            grid.Columns.Add("Value", Properties.Resources.DataGridColumnValue);
            groupControl.Controls.Add(grid);
        }

        public string TypeValue { get; set; } = "";
        public string DescriptionValue { get; set; } = "";
        public string SymbolPath { get; set; } = "";
        public string SystemPath { get; set; } = "";
        public string CommonPath { get; set; } = "";
        public Dictionary<string, string> MapOfChannelModules { get; set; } = new Dictionary<string, string>();
        public List<SeeComponentId> ListOfComponentIds { get; set; } = new List<SeeComponentId>();
        /// <summary>
        /// The host fills this same instance before showing the dialog, and Accept rewrites it in
        /// place.
        /// </summary>
        public Dictionary<string, string> MapOfProperties { get; } = new Dictionary<string, string>();

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            GroupText = (TypeValue + " " + DescriptionValue).Trim();
            grid.Rows.Clear();
            // Ordinal order sorts equal-length numeric ids numerically; for example "12499999"
            // comes before "12500000".
            foreach (KeyValuePair<string, string> item in MapOfProperties.OrderBy(p => p.Key, StringComparer.Ordinal))
            {
                grid.Rows.Add(item.Key, item.Value);
            }
        }

        /// <summary>
        /// A row without an id takes the next free channel id.
        /// </summary>
        protected override bool Accept()
        {
            grid.EndEdit();
            MapOfProperties.Clear();
            int nextId = SeeTypeIDs.channelStartId;
            foreach (DataGridViewRow row in grid.Rows)
            {
                if (row.IsNewRow) continue;
                string id = Convert.ToString(row.Cells[0].Value).Trim();
                int number;
                // A first pass over every row moves nextId one past the highest numeric id found,
                // but never below channelStartId. This happens before any id is handed out, so a
                // generated id cannot collide with an id in a later row. For example, if the
                // highest id is N and N ≥ channelStartId, blank-id rows get N+1, N+2 and so on, in
                // grid order.
                if (int.TryParse(id, out number) && number >= nextId) nextId = number + 1;
            }
            foreach (DataGridViewRow row in grid.Rows)
            {
                if (row.IsNewRow) continue;
                string id = Convert.ToString(row.Cells[0].Value).Trim();
                string value = Convert.ToString(row.Cells[1].Value).Trim();
                if (id == "")
                {
                    // A row with neither id nor value is dropped. A row with an id but no value is
                    // kept and stored with "".
                    if (value == "") continue;
                    id = (nextId++).ToString();
                }
                // Generated ids are checked as well. One invalid id refuses the whole OK and shows
                // that id in the message.
                if (!SeeTypeIDs.IsChannel(id) && id != SeeTypeIDs.channelsId)
                {
                    MessageBox.Show(Properties.Resources.ValidateInvalidDataSpecified + "\n" + id, Text);
                    return false;
                }
                // If two rows have the same id, the later row overwrites the earlier one.
                MapOfProperties[id] = value;
            }
            return true;
        }
    }
}
