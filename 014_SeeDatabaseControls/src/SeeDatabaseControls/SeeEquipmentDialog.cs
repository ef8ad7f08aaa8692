/*
 * Edits one equipment type as a map of numeric property id strings to string values, shown as four
 * fixed fields above a grid of further properties. The caller sets the query object, paths, mode
 * and id, shows the form modally, and on OK reads MapOfChanges. OnLoad fills the private
 * mapOfProperties from the database and builds the grid from it. The add, delete and merge buttons
 * and the grid's in-cell editors then change that map and the grid together; grouped properties
 * (channels, sub-types, pin numbers, cable cores) are edited in child dialogs and kept mainly in
 * the map, with only a header row in the grid. OnOK validates the four fields and merges grid
 * values, field values and the map into MapOfChanges.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;

using SeeTypeDbUtilities;
using SeeSymbolSelector;

namespace SeeDatabaseControls
{

    public partial class SeeEquipmentDialog : XtraForm
    {
        /// <summary>
        /// Chooses how OnLoad and OnOK behave. Add also seeds DefaultManufacturer and
        /// DefaultGoodsgroup. View makes the four fields read-only and hides OK. Add and Copy
        /// reject any type name the database check reports. Edit rejects only a rename onto such a
        /// name, and drops unchanged field values from the result. Copy behaves like Add except
        /// that it gets no default values.
        /// </summary>
        public enum editorModes 
        { 
            Add,
            Copy,
            Edit,
            View
        }

        /// <summary>
        /// Column names of the DataTable handed to the grid. The grid calls below address the
        /// hidden id column and the value column by these same strings, so the table and those
        /// calls stay matched only through these constants.
        /// </summary>
        private const string colTagDataGridId = "Id";
        private const string colTagDataGridName = "Name";
        private const string colTagDataGridValue = "Value";

        private editorModes editorMode;
        /// <summary>
        /// OnLoad and the handlers call this without a null check, so the caller must set it before
        /// the form is shown.
        /// </summary>
        private SeeTypeDbQueries seeTypeDbQueries;

        /// <summary>
        /// These paths are only handed on. SymbolPath goes to the symbol selector and the channels
        /// dialog, SystemPath to the channels dialog, and CommonPath to the channels and equipment
        /// browser dialogs.
        /// </summary>
        private string systemPath = "";
        private string commonPath = "";
        private string symbolPath = "";
        private string dialogText = "";
        /// <summary>
        /// Loaded in OnLoad. In Edit mode it is also the one type name the text field may keep
        /// without failing the duplicate check in OnOK.
        /// </summary>
        private string equipmentId = "";
        /// <summary>
        /// Working copy of the type's properties, keyed by numeric id strings. It holds every
        /// property, including ids that have no grid row, such as grouped members and hidden or
        /// internal ids. Deleting a property sets its value to "" rather than removing the key, so
        /// OnOK still reports it, as empty.
        /// </summary>
        private Dictionary<string, string> mapOfProperties = new Dictionary<string, string>();
        /// <summary>
        /// Result for the caller. OnOK writes into whatever this dictionary already holds, then
        /// replaces it with a sorted copy.
        /// </summary>
        private Dictionary<string, string> mapOfChanges = new Dictionary<string, string>();
        /// <summary>
        /// Both this and listOfComponentIds are only passed to the channels dialog; this form never
        /// reads them itself.
        /// </summary>
        private Dictionary<string, string> mapOfChannelModules = new Dictionary<string, string>();
        private List<SeeComponentId> listOfComponentIds = new List<SeeComponentId>();
        /// <summary>
        /// Applied only in Add mode, only when non-empty, and only when the loaded properties lack
        /// that id, so a loaded value always wins.
        /// </summary>
        private string defaultManufacturer = "";
        private string defaultGoodsgroup = "";

        public string SystemPath
        {
            get { return systemPath; }
            set { systemPath = value; }
        }

        public string CommonPath
        {
            get { return commonPath; }
            set { commonPath = value; }
        }

        public string SymbolPath
        {
            get { return symbolPath; }
            set { symbolPath = value; }
        }

        public string DialogText
        {
            get { return dialogText; }
            set { dialogText = value; }
        }

        public editorModes EditorMode
        {
            get { return editorMode; }
            set { editorMode = value; }
        }

        public string EquipmentId
        {
            get { return equipmentId; }
            set { equipmentId = value; }
        }

        public SeeTypeDbQueries SeeTypeDbQueries
        {
            get { return seeTypeDbQueries; }
            set { seeTypeDbQueries = value; }
        }

        /// <summary>
        /// Read after ShowDialog returns OK. In Edit mode it lacks any of the four field ids whose
        /// value did not change.
        /// </summary>
        public Dictionary<string, string> MapOfChanges
        {
            get { return mapOfChanges; }
            set { mapOfChanges = value; }
        }

        public Dictionary<string, string> MapOfChannelModules
        {
            get { return mapOfChannelModules; }
            set { mapOfChannelModules = value; }
        }

        public List<SeeComponentId> ListOfComponentIds
        {
            get { return listOfComponentIds; }
            set { listOfComponentIds = value; }
        }

        public string DefaultManufacturer
        {
            get { return defaultManufacturer; }
            set { defaultManufacturer = value; }
        }

        public string DefaultGoodsgroup
        {
            get { return defaultGoodsgroup; }
            set { defaultGoodsgroup = value; }
        }

        private string GetProperty(string id)
        {
            if (mapOfProperties.ContainsKey(id))
            {
                return mapOfProperties[id];
            }

            return "";
        }

        /// <summary>
        /// Inserts or overwrites, so OnMerge can copy a source value whether or not this type had
        /// loaded that id.
        /// </summary>
        private void SetProperty(string id, string value)
        {
            if (mapOfProperties.ContainsKey(id))
            {
                mapOfProperties[id] = value;
            }
            else
            {
                mapOfProperties.Add(id, value);
            }
        }

        public SeeEquipmentDialog()
        {
            // Must run first: it creates seeOkCancelCtrl, whose OK and Cancel events are
            // subscribed below.
            InitializeComponent();

            // The window icon is replaced only when the global version flag in SeeGlobalSettings
            // is set.
            if (SeeGlobalSettings.ZallanexVersion)
            {
                base.Icon = Properties.Resources.Eye_sch;
            }

            seeOkCancelCtrl.OnOkCancelDialogOK += OnOK;
            seeOkCancelCtrl.OnOkCancelDialogCancel += OnCancel;

            // Called once the controls exist so the imported settings apply to the built form;
            // OnClosing exports them again on every close.
            SeeFormSettings.ImportFormSettings(this);
        }

        /// <summary>
        /// Escape closes the form without setting DialogResult, unlike OnCancel, which sets Cancel
        /// first. Returning true marks the key as handled, so base key processing is skipped for
        /// it; every other key goes through the base class.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                Close();
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void OnLoad(object sender, EventArgs e)
        {
            // An empty DialogText keeps the caption set by the designer resources.
            if (dialogText != "")
            {
                this.Text = dialogText;
            }

            // Replaces the field's initial empty map, so entries stored in it before load are
            // discarded.
            mapOfProperties = seeTypeDbQueries.GetDbMapOfTypeProperties(equipmentId, false);

            // Example: with DefaultManufacturer "M" and a loaded map lacking 12000007, that id
            // gets "M", and the supplier box later shows "M", since it is filled from the same id.
            if (editorMode == editorModes.Add)
            {
                if (defaultManufacturer != "" && !mapOfProperties.ContainsKey("12000007"))
                {
                    mapOfProperties.Add("12000007", defaultManufacturer);
                }

                if (defaultGoodsgroup != "" && !mapOfProperties.ContainsKey("12000006"))
                {
                    mapOfProperties.Add("12000006", defaultGoodsgroup);
                }
            }

            // View mode hides OK, so OnOK cannot run; the grid itself is not made read-only here.
            if (editorMode == editorModes.View)
            {
                seeOkCancelCtrl.SetOkVisibility(false);
                typeTextEdit.Properties.ReadOnly = true;
                descriptionTextEdit.Properties.ReadOnly = true;
                supplierComboBox.Properties.ReadOnly = true;
                goodsgroupComboBox.Properties.ReadOnly = true;
            }

            // In every mode but View, each property flagged true in the init list gets an empty
            // entry unless it is an attribute or internal id or already present. These entries
            // then appear as grid rows below even when the type never stored them.
            if (editorMode != editorModes.View)
            {
                foreach (KeyValuePair<string, bool> item in seeTypeDbQueries.GetDbMapOfInitTypeProperties())
                {
                    if (item.Value == true)
                    {
                        if (!SeeTypeIDs.IsAttribute(item.Key) &&
                            !SeeTypeIDs.IsInternal(item.Key) && !mapOfProperties.ContainsKey(item.Key))
                        {
                            mapOfProperties.Add(item.Key, "");
                        }
                    }
                }
            }

            // Labels take the translated names of the same ids the four fields are filled from and
            // that OnOK writes back.
            typeCtrlLabel.Text = seeTypeDbQueries.GetTranslation("160040");
            descriptionCtrlLabel.Text = seeTypeDbQueries.GetTranslation("12000005");
            supplierCtrlLabel.Text = seeTypeDbQueries.GetTranslation("12000007");
            goodsGroupCtrlLabel.Text = seeTypeDbQueries.GetTranslation("12000006");

            // Reads each label's text width after its translated text is set, switches all four
            // labels to a custom size and gives each the widest width so the editors line up.
            // Example: widths 60, 95, 70 and 80 give all four labels width 95, keeping the type
            // label's height.
            int[] controlWidths = new int[4] { typeCtrlLabel.TextSize.Width, descriptionCtrlLabel.TextSize.Width, supplierCtrlLabel.TextSize.Width, goodsGroupCtrlLabel.TextSize.Width};
            typeCtrlLabel.TextAlignMode = supplierCtrlLabel.TextAlignMode = goodsGroupCtrlLabel.TextAlignMode = descriptionCtrlLabel.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            goodsGroupCtrlLabel.TextSize = supplierCtrlLabel.TextSize = descriptionCtrlLabel.TextSize = typeCtrlLabel.TextSize = new System.Drawing.Size(controlWidths.Max(), typeCtrlLabel.TextSize.Height);
 
            // Only the dictionary values become list items and the keys are dropped, so the combo
            // box and the stored property both hold display text.
            Dictionary<string, string> listOfItems = seeTypeDbQueries.GetDbMapOfSuppliers();

            // BeginUpdate and EndUpdate batch the additions so the item list is updated once.
            supplierComboBox.Properties.Items.BeginUpdate();
            foreach (KeyValuePair<string, string> item in listOfItems)
            {
                supplierComboBox.Properties.Items.Add(item.Value);
            }
            supplierComboBox.Properties.Items.EndUpdate();
            // No item is preselected; the stored value is written into Text further down instead.
            supplierComboBox.SelectedIndex = -1;

            listOfItems = seeTypeDbQueries.GetDbMapOfGoodsGroups();

            goodsgroupComboBox.Properties.Items.BeginUpdate();
            foreach (KeyValuePair<string, string> item in listOfItems)
            {
                goodsgroupComboBox.Properties.Items.Add(item.Value);
            }
            goodsgroupComboBox.Properties.Items.EndUpdate();
            goodsgroupComboBox.SelectedIndex = -1;

            // Each field is filled only if its id exists in the map; otherwise it stays empty,
            // which OnOK then rejects.
            if (mapOfProperties.ContainsKey("160040")) typeTextEdit.Text = mapOfProperties["160040"];
            if (mapOfProperties.ContainsKey("12000005")) descriptionTextEdit.Text = mapOfProperties["12000005"];
            if (mapOfProperties.ContainsKey("12000007")) supplierComboBox.Text = mapOfProperties["12000007"];
            if (mapOfProperties.ContainsKey("12000006")) goodsgroupComboBox.Text = mapOfProperties["12000006"];

            // Rebuilds the map by inserting entries in ascending numeric id order, so the grid
            // rows built next come out in that order. Every key must parse as Int32, or
            // Int32.Parse throws FormatException. Example: keys "12000007" and "160040" are
            // inserted as "160040" then "12000007", numeric rather than text order.
            mapOfProperties = mapOfProperties.OrderBy(key => Int32.Parse(key.Key)).ToDictionary(keyItem => keyItem.Key, valueItem => valueItem.Value);

            // Columns are added without a type, so they hold strings; the Id column is hidden
            // below and is how the handlers find rows.
            DataTable dataTable = new DataTable("Properties");
            dataTable.Columns.Add(colTagDataGridId);
            dataTable.Columns.Add(colTagDataGridName).Caption = Properties.Resources.DataGridColumnName.ToString();
            dataTable.Columns.Add(colTagDataGridValue).Caption = Properties.Resources.DataGridColumnValue.ToString();

            // Attribute, hidden and internal ids stay in the map but get no row, so OnOK still
            // copies them into the result from the map.
            foreach (KeyValuePair<string, string> item in mapOfProperties)
            {
               if (!SeeTypeIDs.IsAttribute(item.Key) && !SeeTypeIDs.IsHidden(item.Key) &&
                    !SeeTypeIDs.IsInternal(item.Key))
                {
                    DataRow dataRow = dataTable.NewRow();
                    dataRow[colTagDataGridId] = item.Key;
                    dataRow[colTagDataGridName] = seeTypeDbQueries.GetTranslation(item.Key);
                    dataRow[colTagDataGridValue] = item.Value; ;
                    dataTable.Rows.Add(dataRow);
                }
            }

            seeDataGrid.AddDataTable(dataTable);

            // The name column shows translations and is read-only; the id column is hidden,
            // leaving the value column as the one the user edits.
            seeDataGrid.SetColumnReadOnly(colTagDataGridName, true);
            seeDataGrid.SetColumnVisibility(colTagDataGridId, false);
            

            // Ids from the selector list get a cell editor through SetCellEditor, and ids from the
            // editable selector list get SetCellEditableEditor; OnEditorDialog handles the editor
            // events for these rows.
            List<string> idList = SeeTypeIDs.GetListOfSelectorIds();
            foreach (string id in idList)
            {
                seeDataGrid.SetCellEditor(id, true);
            }

            idList = SeeTypeIDs.GetListOfEditableSelectorIds();
            foreach (string id in idList)
            {
                seeDataGrid.SetCellEditableEditor(id);
            }

            //set key and value column ids for the dialog editor 
            seeDataGrid.SetCellEditorKeyColumnId(colTagDataGridId);
            // The grid's editor events work with these two columns, which is how OnEditorDialog
            // can read the selected row's id and write its value.
            seeDataGrid.SetCellEditorValueColumnId(colTagDataGridValue);

            //subscribe to events
            seeDataGrid.OnInPlaceEditorDialog += OnEditorDialog;
            // Grid events route back into this form so the map is kept in step with the rows:
            // in-cell editor buttons go to OnEditorDialog, row deletions, with the Delete key
            // enabled below, go to OnDeleteRow, and tooltips come from OnCellToolTip.
            seeDataGrid.OnDeleteRow += OnDeleteRow;
            seeDataGrid.OnCellToolTip += OnCellToolTip;

            // With auto-append off, new rows come only from OnAdd and OnMerge in this form.
            seeDataGrid.SetAutoAppendRow(false);
            seeDataGrid.SetEnableDeleteKey(true);
            seeDataGrid.SetEnableEditorCellToolTips(true);

            seeDataGrid.Focus();
        }

        private void OnOK()
        {
            // The trimmed text is written back into the fields, so both the checks below and the
            // stored values use it; a field holding only spaces counts as empty.
            typeTextEdit.Text = typeTextEdit.Text.Trim();
            descriptionTextEdit.Text = descriptionTextEdit.Text.Trim();
            supplierComboBox.Text = supplierComboBox.Text.Trim();
            goodsgroupComboBox.Text = goodsgroupComboBox.Text.Trim();

            string validateEmptyPropertyMessage = Properties.Resources.ValidateEmptyProperty;
            string validateEquipmentExistMessage = Properties.Resources.ValidateEquipmentExist;

            // Checks run in order: type, duplicate name, description, supplier, goods group. The
            // first failure shows a message naming the label, focuses that field and returns with
            // the form still open.
            if (typeTextEdit.Text == "")
            {
                MessageBox.Show(String.Format(validateEmptyPropertyMessage, typeCtrlLabel.Text), this.Text);
                typeTextEdit.Focus();
                return;
            }

            // When GetDbTypeAdded returns true for the trimmed name, Add and Copy always stop
            // here, while Edit stops only if the name differs from EquipmentId. Example: editing
            // "X" and keeping "X" passes, but renaming it to a reported "Y" stops.
            if (seeTypeDbQueries.GetDbTypeAdded(typeTextEdit.Text) == true)
            {
                if (editorMode == editorModes.Add || editorMode == editorModes.Copy)
                {
                    MessageBox.Show(String.Format(validateEquipmentExistMessage, typeTextEdit.Text), this.Text);
                    typeTextEdit.Focus();
                    return;
                }
                else if (editorMode == editorModes.Edit)
                {
                    if (typeTextEdit.Text != equipmentId)
                    {
                        MessageBox.Show(String.Format(validateEquipmentExistMessage, typeTextEdit.Text), this.Text);
                        typeTextEdit.Focus();
                        return;
                    }
                }
            }

            if (descriptionTextEdit.Text == "")
            {
                MessageBox.Show(String.Format(validateEmptyPropertyMessage, descriptionCtrlLabel.Text), this.Text);
                descriptionTextEdit.Focus();
                return;
            }

            if (supplierComboBox.Text == "")
            {
                MessageBox.Show(String.Format(validateEmptyPropertyMessage, supplierCtrlLabel.Text), this.Text);
                supplierComboBox.Focus();
                return;
            }

            if (goodsgroupComboBox.Text == "")
            {
                MessageBox.Show(String.Format(validateEmptyPropertyMessage, goodsGroupCtrlLabel.Text), this.Text);
                goodsgroupComboBox.Focus();
                return;
            }

            // Grid values are copied first, so a value edited in the grid wins over the map's copy
            // of the same id.
            DataTable dataTable = seeDataGrid.GetDataTable();
            foreach (DataRow dataRow in dataTable.Rows)
            {
                if (!SeeTypeIDs.IsAttribute(dataRow[colTagDataGridId].ToString()))
                {
                    mapOfChanges[dataRow[colTagDataGridId].ToString()] = dataRow[colTagDataGridValue].ToString();
                }
            }

            // Add throws ArgumentException for a key already present, so these four field ids must
            // not also have come in as grid rows or be in MapOfChanges beforehand.
            mapOfChanges.Add("160040", typeTextEdit.Text);
            mapOfChanges.Add("12000005", descriptionTextEdit.Text);
            mapOfChanges.Add("12000007", supplierComboBox.Text);
            mapOfChanges.Add("12000006", goodsgroupComboBox.Text);

            // Every remaining id comes from the map without overwriting: grouped members set in
            // child dialogs, hidden and internal ids, and ids whose rows were deleted, which carry
            // "".
            foreach (KeyValuePair<string, string> item in mapOfProperties)
            {
                if (!mapOfChanges.ContainsKey(item.Key)) mapOfChanges.Add(item.Key, item.Value);
            }

            // In Edit mode a field value equal to the loaded one is removed, so the result carries
            // only changed field ids. The indexer on mapOfProperties requires all four ids to be
            // in the map.
            if (editorMode == editorModes.Edit)
            {
                if (mapOfProperties["160040"] == mapOfChanges["160040"]) mapOfChanges.Remove("160040");
                if (mapOfProperties["12000005"] == mapOfChanges["12000005"]) mapOfChanges.Remove("12000005");
                if (mapOfProperties["12000007"] == mapOfChanges["12000007"]) mapOfChanges.Remove("12000007");
                if (mapOfProperties["12000006"] == mapOfChanges["12000006"]) mapOfChanges.Remove("12000006");
            }

            // Same numeric reordering as in OnLoad; every id must parse as Int32.
            mapOfChanges = mapOfChanges.OrderBy(key => Int32.Parse(key.Key)).ToDictionary(keyItem => keyItem.Key, valueItem => valueItem.Value);

            // Set before Close so ShowDialog returns OK to the caller.
            this.DialogResult = DialogResult.OK;

            Close();
        }

        /// <summary>
        /// Leaves MapOfChanges untouched, so the caller sees no result.
        /// </summary>
        private void OnCancel()
        {
            this.DialogResult = DialogResult.Cancel;

            Close();
        }

        /// <summary>
        /// Opens the cable core dialog with the current type and description text and any stored
        /// core ids, colors and sections. On OK it writes back those three values plus the core
        /// numbers under 12000210, adding ids that were missing. OnEditorDialog then shows the
        /// 12000210 value in the grid cell.
        /// </summary>
        private void OnCores()
        {
            using (SeeCableCoresDialog cableCoresDialog = new SeeCableCoresDialog())
            {
                cableCoresDialog.TypeValue = typeTextEdit.Text;
                cableCoresDialog.DescriptionValue = descriptionTextEdit.Text;
                cableCoresDialog.SeeTypeDbQueries = seeTypeDbQueries;

                if (mapOfProperties.ContainsKey("12000211"))
                {
                    cableCoresDialog.CableCoreIds = mapOfProperties["12000211"];
                }

                if (mapOfProperties.ContainsKey("12000212"))
                {
                    cableCoresDialog.CableCoreColors = mapOfProperties["12000212"];
                }

                if (mapOfProperties.ContainsKey("12000213"))
                {
                    cableCoresDialog.CableCoreSections = mapOfProperties["12000213"];
                }

                if (cableCoresDialog.ShowDialog() == DialogResult.OK)
                {
                   
                    if (mapOfProperties.ContainsKey("12000210"))
                    {
                        mapOfProperties["12000210"] = cableCoresDialog.CableCoreNumbers;
                    }
                    else
                    {
                        mapOfProperties.Add("12000210", cableCoresDialog.CableCoreNumbers);
                    }

                    if (mapOfProperties.ContainsKey("12000211"))
                    {
                        mapOfProperties["12000211"] = cableCoresDialog.CableCoreIds;
                    }
                    else
                    {
                        mapOfProperties.Add("12000211", cableCoresDialog.CableCoreIds);
                    }

                    if (mapOfProperties.ContainsKey("12000212"))
                    {
                        mapOfProperties["12000212"] = cableCoresDialog.CableCoreColors;
                    }
                    else
                    {
                        mapOfProperties.Add("12000212", cableCoresDialog.CableCoreColors);
                    }

                    if (mapOfProperties.ContainsKey("12000213"))
                    {
                        mapOfProperties["12000213"] = cableCoresDialog.CableCoreSections;
                    }
                    else
                    {
                        mapOfProperties.Add("12000213", cableCoresDialog.CableCoreSections);
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as OnCores for pin numbers. The stored ids and names go in, and on OK the
        /// numbers under 12001000 plus the ids and names are written back, adding any that were
        /// missing.
        /// </summary>
        private void OnPins()
        {
            using (SeePinNumbersDialog pinNumbersDialog = new SeePinNumbersDialog())
            {
                pinNumbersDialog.TypeValue = typeTextEdit.Text;
                pinNumbersDialog.DescriptionValue = descriptionTextEdit.Text;
                pinNumbersDialog.SeeTypeDbQueries = seeTypeDbQueries;

                if (mapOfProperties.ContainsKey("12001001"))
                {
                    pinNumbersDialog.PinNumbersIds = mapOfProperties["12001001"];
                }

                if (mapOfProperties.ContainsKey("12001002"))
                {
                    pinNumbersDialog.PinNumbersNames = mapOfProperties["12001002"];
                }

                if (pinNumbersDialog.ShowDialog() == DialogResult.OK)
                {
                    if (mapOfProperties.ContainsKey("12001000"))
                    {
                        mapOfProperties["12001000"] = pinNumbersDialog.PinNumbersNumbers;
                    }
                    else
                    {
                        mapOfProperties.Add("12001000", pinNumbersDialog.PinNumbersNumbers);
                    }

                    if (mapOfProperties.ContainsKey("12001001"))
                    {
                        mapOfProperties["12001001"] = pinNumbersDialog.PinNumbersIds;
                    }
                    else
                    {
                        mapOfProperties.Add("12001001", pinNumbersDialog.PinNumbersIds);
                    }

                    if (mapOfProperties.ContainsKey("12001002"))
                    {
                        mapOfProperties["12001002"] = pinNumbersDialog.PinNumbersNames;
                    }
                    else
                    {
                        mapOfProperties.Add("12001002", pinNumbersDialog.PinNumbersNames);
                    }
                }
            }
        }

        /// <summary>
        /// Opens the channels dialog with the current type and description text, the three paths
        /// and the channel module and component id collections.
        /// </summary>
        private void OnChannels()
        {
            using (SeeChannelsDialog channelsDialog = new SeeChannelsDialog())
            {
                channelsDialog.TypeValue = typeTextEdit.Text;
                channelsDialog.DescriptionValue = descriptionTextEdit.Text;
                channelsDialog.SymbolPath = symbolPath;
                channelsDialog.SystemPath = systemPath;
                channelsDialog.CommonPath = commonPath;
                channelsDialog.MapOfChannelModules = mapOfChannelModules;
                channelsDialog.ListOfComponentIds = listOfComponentIds;

                // Only channel ids and the 12499999 entry are copied into the child's map; the
                // child works on that subset and returns it.
                foreach (KeyValuePair<string, string> item in mapOfProperties)
                {
                    if (SeeTypeIDs.IsChannel(item.Key) || item.Key == "12499999")
                    {
                        channelsDialog.MapOfProperties.Add(item.Key, item.Value);
                    }
                }

                // A cancelled dialog leaves the map unchanged.
                if (channelsDialog.ShowDialog() == DialogResult.OK)
                {
                    // Existing channel values are blanked first, keeping their keys, so a channel
                    // the child no longer returns ends up "" instead of keeping its old value.
                    // Returned entries then overwrite or add.
                    ClearChannelProperties();

                    foreach (KeyValuePair<string, string> item in channelsDialog.MapOfProperties)
                    {
                        if (mapOfProperties.ContainsKey(item.Key))
                        {
                            mapOfProperties[item.Key] = item.Value;
                        }
                        else
                        {
                            mapOfProperties.Add(item.Key, item.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lets the user pick sub-types in the equipment browser, preselecting the stored ones, and
        /// stores the picks under consecutive ids after 12100000.
        /// </summary>
        private void OnTypes()
        {
            using (SeeEquipmentBrowserDialog equipmentBrowserDialog = new SeeEquipmentBrowserDialog(SeeGlobalSettings.ZallanexVersion))
            {
                equipmentBrowserDialog.SetDbPath(seeTypeDbQueries.DbPath);
                equipmentBrowserDialog.SetCommonPath(commonPath);
                equipmentBrowserDialog.SetSeeTypeDbQueries(seeTypeDbQueries);
                equipmentBrowserDialog.Initialize();

                List<string> selectedItems = new List<string>();
                // Sub-type members sit at consecutive ids from 12100001. The scan covers as many
                // ids as the map has entries, which is enough for any contiguous run. Example:
                // values "A" at 12100001 and "B" at 12100002 preselect "A;B".
                int subTypeBegin = Int32.Parse("12100000") + 1;
                for (int i = subTypeBegin; i < subTypeBegin + mapOfProperties.Count; ++i)
                {
                    if (mapOfProperties.ContainsKey(i.ToString()))
                    {
                        selectedItems.Add(mapOfProperties[i.ToString()]);
                    }
                }

                equipmentBrowserDialog.SetSelectedItemsAsString(String.Join(";", selectedItems));

                equipmentBrowserDialog.RefreshFilters();

                if (equipmentBrowserDialog.ShowDialog() == DialogResult.OK)
                {
                    // More than 20 selections only warns; the method goes on and keeps the first
                    // 20.
                    if (equipmentBrowserDialog.GetSelectedItems().Count > 20)
                    {
                        MessageBox.Show(Properties.Resources.ValidateNumberOfSubtypes, Properties.Resources.DialogWarning);
                    }

                    ClearSubTypeProperties();

                    // Example: three selections fill 12100001 to 12100003 and set 12100000 to "3".
                    // With none selected, 12100000 stays "" from the clear above.
                    int propertyCounter = 0;
                    int propertyKey = Int32.Parse("12100000") + 1;
                    foreach (string item in equipmentBrowserDialog.GetSelectedItems())
                    {
                        if (propertyCounter < 20)
                        {
                            if (mapOfProperties.ContainsKey(propertyKey.ToString()))
                            {
                                mapOfProperties[propertyKey.ToString()] = item;
                            }
                            else
                            {
                                mapOfProperties.Add(propertyKey.ToString(), item);
                            }
                            propertyKey++;
                            propertyCounter++;
                        }
                    }

                    if (propertyCounter > 0)
                    {
                        if (mapOfProperties.ContainsKey("12100000"))
                        {
                            mapOfProperties["12100000"] = propertyCounter.ToString();
                        }
                        else
                        {
                            mapOfProperties.Add("12100000", propertyCounter.ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true with the chosen channel name only when the selector closes with OK;
        /// otherwise it returns false and leaves the out value "".
        /// </summary>
        private bool OnSymbols(out string _selectedSymbol)
        {
            _selectedSymbol = "";

            using (SeeSymbolSelectorForm symbolSelectorForm = new SeeSymbolSelectorForm())
            {
                symbolSelectorForm.SymbolPath = symbolPath;
                symbolSelectorForm.ExtensionID = 0;

                if (symbolSelectorForm.ShowDialog() == DialogResult.OK)
                {
                    _selectedSymbol = symbolSelectorForm.SelectedSymbolChannelName;
                    return true;
                }
            }

            return false;
        }

        private void OnAdd(object sender, EventArgs e)
        {
            using (SeeSettingsDialog settingsDialog = new SeeSettingsDialog())
            {
                settingsDialog.ReadOnly = false;
                settingsDialog.DialogText = Properties.Resources.DialogAdd.ToString();
                settingsDialog.TabText1 = Properties.Resources.DialogProperties.ToString();

                // The ids of the current grid rows decide how each candidate property is passed to
                // the settings dialog.
                Dictionary<string, string> mapOfPropertyIds = new Dictionary<string, string>();
                foreach (DataRow dataRow in seeDataGrid.GetDataTable().Rows)
                {
                    mapOfPropertyIds[dataRow[colTagDataGridId].ToString()] = dataRow[colTagDataGridValue].ToString();
                }

                // Candidates are show-type properties flagged true that are not attribute, hidden
                // or internal. Ids already in the grid are passed with (true, true), and the rest
                // with (false, false).
                foreach (KeyValuePair<string, bool> item in seeTypeDbQueries.GetDbMapOfShowTypeProperties())
                {
                    if (!SeeTypeIDs.IsAttribute(item.Key) && 
                        !SeeTypeIDs.IsHidden(item.Key) &&
                        !SeeTypeIDs.IsInternal(item.Key) && item.Value)
                    {
                        if (mapOfPropertyIds.ContainsKey(item.Key))
                        {
                            settingsDialog.AddProperty1(item.Key, seeTypeDbQueries.GetTranslation(item.Key), true, true);
                        }
                        else
                        {
                            settingsDialog.AddProperty1(item.Key, seeTypeDbQueries.GetTranslation(item.Key), false, false);
                        }
                    }
                }

                if (settingsDialog.ShowDialog() == DialogResult.OK)
                {
                    // Each id reported true gets a new row. Its value comes from the map when the
                    // id is there; for example, a property deleted earlier comes back as "",
                    // because deletion blanks the value. Otherwise an empty entry is added to the
                    // map, so OnOK and the tooltips see the new id.
                    if (settingsDialog.MapOfChanges1.Count > 0)
                    {
                        DataTable dataTable = seeDataGrid.GetDataTable();
                        foreach (KeyValuePair<string, bool> item in settingsDialog.MapOfChanges1)
                        {
                            if (item.Value == true)
                            {
                                DataRow dataRow = dataTable.NewRow();
                                dataRow[colTagDataGridId] = item.Key;
                                dataRow[colTagDataGridName] = seeTypeDbQueries.GetTranslation(item.Key);
                                dataRow[colTagDataGridValue] = "";

                                if (mapOfProperties.ContainsKey(item.Key))
                                {
                                    dataRow[colTagDataGridValue] = mapOfProperties[item.Key];
                                }
                                else
                                {
                                    mapOfProperties.Add(item.Key, "");
                                }

                                dataTable.Rows.Add(dataRow);
                            }
                        }
                        // The Id column holds strings, so the view sorts ids as text, which
                        // matches numeric order only for ids of equal length.
                        dataTable.DefaultView.Sort = colTagDataGridId;
                    }
                }
            }

            seeDataGrid.Focus();
        }


        private void OnDelete(object sender, EventArgs e)
        {
            using (SeeSettingsDialog settingsDialog = new SeeSettingsDialog())
            {
                settingsDialog.ReadOnly = false;
                settingsDialog.DialogText = Properties.Resources.DialogDelete.ToString();
                settingsDialog.TabText1 = Properties.Resources.DialogProperties.ToString();

                Dictionary<string, string> localMapOfPropertyIds = new Dictionary<string, string>();
                foreach (DataRow dataRow in seeDataGrid.GetDataTable().Rows)
                {
                    localMapOfPropertyIds[dataRow[colTagDataGridId].ToString()] = dataRow[colTagDataGridValue].ToString();
                }

                foreach (KeyValuePair<string, bool> item in seeTypeDbQueries.GetDbMapOfShowTypeProperties())
                {
                    if (!SeeTypeIDs.IsAttribute(item.Key) &&
                        !SeeTypeIDs.IsHidden(item.Key) &&
                        !SeeTypeIDs.IsInternal(item.Key) && item.Value)
                    {
                        // Here ids in the grid are passed with (true, false) and absent ones with
                        // (false, true), a different flag pattern from OnAdd.
                        if (localMapOfPropertyIds.ContainsKey(item.Key))
                        {
                            settingsDialog.AddProperty1(item.Key, seeTypeDbQueries.GetTranslation(item.Key), true, false);
                        }
                        else
                        {
                            settingsDialog.AddProperty1(item.Key, seeTypeDbQueries.GetTranslation(item.Key), false, true);
                        }
                    }
                }

                if (settingsDialog.ShowDialog() == DialogResult.OK)
                {
                    // Rows whose id is reported false are gathered first and deleted afterwards,
                    // because deleting while enumerating Rows would change the collection being
                    // enumerated. Each deletion goes through OnDeleteRow, so the map and any group
                    // are blanked too.
                    if (settingsDialog.MapOfChanges1.Count > 0)
                    {
                        DataTable dataTable = seeDataGrid.GetDataTable();
                        List<DataRow> deleteRows = new List<DataRow>();
                        foreach (KeyValuePair<string, bool> item in settingsDialog.MapOfChanges1)
                        {
                            if (item.Value == false)
                            {
                                foreach (DataRow dataRow in seeDataGrid.GetDataTable().Rows)
                                {
                                    if (dataRow[colTagDataGridId].ToString() == item.Key)
                                    {
                                        deleteRows.Add(dataRow);
                                    }
                                }
                            }
                        }
                        foreach (var deleteRow in deleteRows)
                        {
                            OnDeleteRow(deleteRow);
                        }
                    }
                }
            }

            seeDataGrid.Focus();
        }

        private void OnMerge(object sender, EventArgs e)
        {
            using (SeeEquipmentBrowserDialog equipmentBrowserDialog = new SeeEquipmentBrowserDialog(SeeGlobalSettings.ZallanexVersion))
            {
                equipmentBrowserDialog.SetDbPath(seeTypeDbQueries.DbPath);
                equipmentBrowserDialog.SetCommonPath(commonPath);
                equipmentBrowserDialog.SetSeeTypeDbQueries(seeTypeDbQueries);
                equipmentBrowserDialog.Initialize();

                if (equipmentBrowserDialog.ShowDialog() == DialogResult.OK)
                {
                    // Only the first selected type is merged; an empty selection or a cancelled
                    // browser does nothing.
                    if (equipmentBrowserDialog.GetSelectedItems().Count > 0)
                    {
                        string id = equipmentBrowserDialog.GetSelectedItems()[0];

                        // The source type's properties are loaded the same way OnLoad loads this
                        // one.
                        Dictionary<string, string> typeProperties = seeTypeDbQueries.GetDbMapOfTypeProperties(id, false);

                        SeeSettingsDialog settingsDialog = new SeeSettingsDialog();

                        settingsDialog.ReadOnly = false;
                        settingsDialog.DialogText = Properties.Resources.DialogMerge.ToString();
                        settingsDialog.TabText1 = Properties.Resources.DialogProperties.ToString();

                        // Only source values that are non-empty after trimming and are not
                        // attribute or hidden ids are offered, each passed with (false, false).
                        foreach (KeyValuePair<string, string> item in typeProperties)
                        {
                            if (item.Value.Trim() != "" && !SeeTypeIDs.IsAttribute(item.Key) && !SeeTypeIDs.IsHidden(item.Key))
                            {
                                settingsDialog.AddProperty1(item.Key, seeTypeDbQueries.GetTranslation(item.Key), false, false);
                            }
                        }

                        if (settingsDialog.ShowDialog() == DialogResult.OK)
                        {
                            DataTable dataTable = seeDataGrid.GetDataTable();
                            // For each id reported true and present in the source: a group header
                            // (12499999, 12100000, 12001000 or 12000210) first blanks this form's
                            // group and copies every member of that group from the source, so the
                            // group ends up as the source's group rather than a mix. Then the id
                            // itself is set and shown.
                            foreach (KeyValuePair<string, bool> item in settingsDialog.MapOfChanges1)
                            {
                                if (item.Value == true)
                                {
                                    if (typeProperties.ContainsKey(item.Key))
                                    {
                                        if (item.Key == "12499999")
                                        {
                                            ClearChannelProperties();
                                            foreach (KeyValuePair<string, string> item2 in typeProperties)
                                            {
                                                if (SeeTypeIDs.IsChannel(item2.Key))
                                                {
                                                    SetProperty(item2.Key, item2.Value);
                                                }
                                            }
                                        }
                                        else if (item.Key == "12100000")
                                        {
                                            ClearSubTypeProperties();
                                            foreach (KeyValuePair<string, string> item2 in typeProperties)
                                            {
                                                if (SeeTypeIDs.IsSubType(item2.Key))
                                                {
                                                    SetProperty(item2.Key, item2.Value);
                                                }
                                            }
                                        }
                                        else if (item.Key == "12001000")
                                        {
                                            ClearPinnumberProperties();
                                            foreach (KeyValuePair<string, string> item2 in typeProperties)
                                            {
                                                if (SeeTypeIDs.IsPinnumber(item2.Key))
                                                {
                                                    SetProperty(item2.Key, item2.Value);
                                                }
                                            }
                                        }
                                        else if (item.Key == "12000210")
                                        {
                                            ClearCableCoresProperties();
                                            foreach (KeyValuePair<string, string> item2 in typeProperties)
                                            {
                                                if (SeeTypeIDs.IsCableCore(item2.Key))
                                                {
                                                    SetProperty(item2.Key, item2.Value);
                                                }
                                            }
                                        }

                                        SetProperty(item.Key, typeProperties[item.Key]);

                                        // SetSelectedRowById returning true means the row exists
                                        // and is now selected, so the selected value cell is
                                        // overwritten; otherwise a new row is appended.
                                        if (seeDataGrid.SetSelectedRowById(colTagDataGridId, item.Key))
                                        {
                                            seeDataGrid.SetSelectedCellValue(colTagDataGridValue, mapOfProperties[item.Key]);
                                        }
                                        else
                                        {
                                            DataRow dataRow = dataTable.NewRow();
                                            dataRow[colTagDataGridId] = item.Key;
                                            dataRow[colTagDataGridName] = seeTypeDbQueries.GetTranslation(item.Key);
                                            dataRow[colTagDataGridValue] = mapOfProperties[item.Key];
                                            dataTable.Rows.Add(dataRow);
                                        }
                                    }
                                }
                            }
                            // Reordered because SetProperty may have appended new ids at the end;
                            // the view is then sorted as text, as in OnAdd.
                            mapOfProperties = mapOfProperties.OrderBy(key => Int32.Parse(key.Key)).ToDictionary(keyItem => keyItem.Key, valueItem => valueItem.Value);
                            dataTable.DefaultView.Sort = colTagDataGridId;
                        }
                    }
                }
            }

            seeDataGrid.Focus();
        }

        /// <summary>
        /// Blanks the channel header 12499999, if present, and every channel member, but keeps all
        /// keys, so OnOK still reports them, as "". Ids are collected first because changing values
        /// while enumerating the dictionary can throw InvalidOperationException.
        /// </summary>
        private void ClearChannelProperties()
        {
            if (mapOfProperties.ContainsKey("12499999"))
            {
                mapOfProperties["12499999"] = "";
            }
            List<string> clearIds = new List<string>();
            foreach (KeyValuePair<string, string> item in mapOfProperties)
            {
                if (SeeTypeIDs.IsChannel(item.Key))
                {
                    clearIds.Add(item.Key);
                }
            }
            foreach (string key in clearIds)
            {
                mapOfProperties[key] = "";
            }
        }

        /// <summary>
        /// Same pattern as ClearChannelProperties for sub-types, with 12100000 as the header whose
        /// count OnTypes writes.
        /// </summary>
        private void ClearSubTypeProperties()
        {
            if (mapOfProperties.ContainsKey("12100000"))
            {
                mapOfProperties["12100000"] = "";
            }
            List<string> clearIds = new List<string>();
            foreach (KeyValuePair<string, string> item in mapOfProperties)
            {
                if (SeeTypeIDs.IsSubType(item.Key))
                {
                    clearIds.Add(item.Key);
                }
            }
            foreach (string key in clearIds)
            {
                mapOfProperties[key] = "";
            }
        }

        /// <summary>
        /// Same pattern for cable cores, with 12000210 as the header.
        /// </summary>
        private void ClearCableCoresProperties()
        {
            if (mapOfProperties.ContainsKey("12000210"))
            {
                mapOfProperties["12000210"] = "";
            }
            List<string> clearIds = new List<string>();
            foreach (KeyValuePair<string, string> item in mapOfProperties)
            {
                if (SeeTypeIDs.IsCableCore(item.Key))
                {
                    clearIds.Add(item.Key);
                }
            }
            foreach (string key in clearIds)
            {
                mapOfProperties[key] = "";
            }
        }

        /// <summary>
        /// Same pattern for pin numbers, with 12001000 as the header.
        /// </summary>
        private void ClearPinnumberProperties()
        {
            if (mapOfProperties.ContainsKey("12001000"))
            {
                mapOfProperties["12001000"] = "";
            }
            List<string> clearIds = new List<string>();
            foreach (KeyValuePair<string, string> item in mapOfProperties)
            {
                if (SeeTypeIDs.IsPinnumber(item.Key))
                {
                    clearIds.Add(item.Key);
                }
            }
            foreach (string key in clearIds)
            {
                mapOfProperties[key] = "";
            }
        }

        /// <summary>
        /// For a group header row, the tooltip lists that group's member values one per line, in
        /// map order, and Trim drops the trailing newline. Example: channel values "A" and "B" give
        /// "A\nB". Any other id yields "". Empty member values still add blank lines inside the
        /// text.
        /// </summary>
        private string OnCellToolTip(string id)
        {
            string cellToolTipText = "";

            if (id == "12499999")
            {
                foreach (KeyValuePair<string, string> item in mapOfProperties)
                {
                    if (SeeTypeIDs.IsChannel(item.Key))
                    {
                        cellToolTipText += item.Value + "\n";
                    }
                }
            }
            else if (id == "12100000")
            {
                foreach (KeyValuePair<string, string> item in mapOfProperties)
                {
                    if (SeeTypeIDs.IsSubType(item.Key))
                    {
                        cellToolTipText += item.Value + "\n";
                    }
                }
            }
            else if (id == "12001000")
            {
                foreach (KeyValuePair<string, string> item in mapOfProperties)
                {
                    if (SeeTypeIDs.IsPinnumber(item.Key))
                    {
                        cellToolTipText += item.Value + "\n";
                    }
                }
            }
            else if (id == "12000210")
            {
                foreach (KeyValuePair<string, string> item in mapOfProperties)
                {
                    if (SeeTypeIDs.IsCableCore(item.Key))
                    {
                        cellToolTipText += item.Value + "\n";
                    }
                }
            }
            return cellToolTipText.Trim();
        }

        /// <summary>
        /// Blanks rather than removes the map entry, so OnOK reports the property as "". For a
        /// group header it also blanks the whole group. Used both for the grid's delete event and
        /// by OnDelete.
        /// </summary>
        private void OnDeleteRow(DataRow dataRow)
        {
            string id = dataRow[colTagDataGridId].ToString();

            if (mapOfProperties.ContainsKey(id))
            {
                mapOfProperties[id] = "";
            }
            dataRow.Delete();

            if (id == "12499999")
            {
                ClearChannelProperties();
            }
            else if (id == "12100000")
            {
                ClearSubTypeProperties();
            }
            else if (id == "12000210")
            {
                ClearCableCoresProperties();
            }
            else if (id == "12001000")
            {
                ClearPinnumberProperties();
            }
        }

        private void OnEditorDialog(string columnName, int editorId)
        {
            // Acts on the selected row's id. editorId 0 clears the value after a Yes/No question,
            // and 1 opens the editor that matches the id; both keep the map and the cell in step.
            string id = seeDataGrid.GetSelectedCellValue(colTagDataGridId);

            if (editorId == 0)     //delete dialog
            {
                if (MessageBox.Show(Properties.Resources.ValidateDeleteCellContents, Properties.Resources.DialogWarning, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    // Group headers blank the whole group and copy the header's now-empty map
                    // value into the cell.
                    if (id == "12499999")
                    {
                        ClearChannelProperties();
                        seeDataGrid.SetSelectedCellValue(colTagDataGridValue, mapOfProperties["12499999"]);
                    }
                    else if (id == "12100000")
                    {
                        ClearSubTypeProperties();
                        seeDataGrid.SetSelectedCellValue(colTagDataGridValue, mapOfProperties["12100000"]);
                    }
                    else if (id == "12000210")
                    {
                        ClearCableCoresProperties();
                        seeDataGrid.SetSelectedCellValue(colTagDataGridValue, mapOfProperties["12000210"]);
                    }
                    else if (id == "12001000")
                    {
                        ClearPinnumberProperties();
                        seeDataGrid.SetSelectedCellValue(colTagDataGridValue, mapOfProperties["12001000"]);
                    }
                    else if (id == "12021310" || id == "12021300")
                    {
                        // These ids are blanked only when present in the map; otherwise nothing
                        // changes and no message appears.
                        if (mapOfProperties.ContainsKey(id))
                        {
                            mapOfProperties[id] = "";
                            seeDataGrid.SetSelectedCellValue(colTagDataGridValue, mapOfProperties[id]);
                        }
                    }
                    else if (id == "12000015")
                    {
                        if (mapOfProperties.ContainsKey("12000015"))
                        {
                            mapOfProperties["12000015"] = "";
                            seeDataGrid.SetSelectedCellValue(colTagDataGridValue, mapOfProperties["12000015"]);
                        }
                    }
                    else if (id == "13011706")
                    {
                        if (mapOfProperties.ContainsKey("13011706"))
                        {
                            mapOfProperties["13011706"] = "";
                            seeDataGrid.SetSelectedCellValue(colTagDataGridValue, mapOfProperties["13011706"]);
                        }
                    }
                    else
                    {
                        // Any other id only shows the ImplementationMissing text followed by the
                        // id.
                        MessageBox.Show(Properties.Resources.ImplementationMissing + id);
                    }
                }
            }
            else if (editorId == 1)     //edit dialog
            {
                // After each group dialog the cell is rewritten with the header's map value
                // whether or not the dialog was confirmed.
                if (id == "12499999")
                {
                    OnChannels();
                    seeDataGrid.SetSelectedCellValue(colTagDataGridValue, mapOfProperties["12499999"]);
                }
                else if (id == "12100000")
                {
                    OnTypes();
                    seeDataGrid.SetSelectedCellValue(colTagDataGridValue, mapOfProperties["12100000"]);
                }
                else if (id == "12000210")
                {
                    OnCores();
                    seeDataGrid.SetSelectedCellValue(colTagDataGridValue, mapOfProperties["12000210"]);
                }
                else if (id == "12001000")
                {
                    OnPins();
                    seeDataGrid.SetSelectedCellValue(colTagDataGridValue, mapOfProperties["12001000"]);
                }
                else if (id == "12021310" || id == "12021300")
                {
                    string selectedSymbol;
                    if (OnSymbols(out selectedSymbol) == true)
                    {
                        // If both the cell and the new pick are non-empty, the user chooses: Yes
                        // appends with ";", and No replaces. Example: cell "S1" and pick "S2" give
                        // "S1;S2" on Yes and "S2" on No. The grid is refreshed only when no
                        // question was asked, and an empty pick clears the value.
                        bool refreshGrid = true;
                        string symbol = seeDataGrid.GetSelectedCellValue(colTagDataGridValue);
                        if (symbol != "" && selectedSymbol != "")
                        {
                            refreshGrid = false;
                            string question = Properties.Resources.ValidateAppendToExistingList;
                            string caption = Properties.Resources.DialogWarning;
                            if (MessageBox.Show(question, caption, MessageBoxButtons.YesNo) == DialogResult.Yes)
                            {
                                selectedSymbol = symbol + ";" + selectedSymbol;
                            }
                        }
                        // The indexer adds the id to the map if it was missing, so a symbol can be
                        // set on a row the map had not held.
                        mapOfProperties[id] = selectedSymbol;
                        seeDataGrid.SetSelectedCellValue(colTagDataGridValue, mapOfProperties[id]);
                        if (refreshGrid == true)
                        {
                            seeDataGrid.Refresh();
                        }
                    }
                }
                else if (id == "12000015")
                {
                    using (SeeHyperlinkDialog hyperlinkDialog = new SeeHyperlinkDialog())
                    {
                        hyperlinkDialog.DialogText = this.Text;
                        hyperlinkDialog.GroupText = Properties.Resources.DialogGroupPath.ToString();
                        // Unlike the symbol branch, this reads the map with the indexer, so the id
                        // must already be in the map or KeyNotFoundException is thrown.
                        hyperlinkDialog.EditText = mapOfProperties["12000015"];

                        // Only OK writes the edited text back to the map and the cell; cancel
                        // leaves both unchanged.
                        if (hyperlinkDialog.ShowDialog() == DialogResult.OK)
                        {
                            mapOfProperties["12000015"] = hyperlinkDialog.EditText;
                            seeDataGrid.SetSelectedCellValue(colTagDataGridValue, mapOfProperties["12000015"]);
                        }
                    }
                }
                else if (id == "13011706")
                {
                    using (SeeMaterialDialog materialDialog = new SeeMaterialDialog())
                    {
                        materialDialog.DialogText = this.Text;
                        // Same rule as the path editor: the id must be in the map, and only OK
                        // writes the result back.
                        materialDialog.EditText = mapOfProperties["13011706"];

                        if (materialDialog.ShowDialog() == DialogResult.OK)
                        {
                            mapOfProperties["13011706"] = materialDialog.EditText;
                            seeDataGrid.SetSelectedCellValue(colTagDataGridValue, mapOfProperties["13011706"]);
                        }
                    }
                }
                else
                {
                    MessageBox.Show(Properties.Resources.ImplementationMissing + id);
                }
            }

            // Focus returns to the grid after every branch, including the cancelled ones.
            seeDataGrid.Focus();
        }

        private void OnClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close, whether through OK, Cancel or Escape, so the form settings are
            // saved even when no result is returned.
            SeeFormSettings.ExportFormSettings(this);
        }

    }
}
