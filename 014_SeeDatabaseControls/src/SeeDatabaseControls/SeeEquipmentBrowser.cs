/*
 * Lets the user pick equipment entries from a database grid into an editable list and reads
 * equipment data for them back out. Double-clicking a grid row or using the list's add and edit
 * buttons fills the list. The list then serves as the selection, whose entries are sent to the
 * grid's query object to fetch properties and channels, and as a ';'-joined type filter pushed
 * back into the grid. The host calls Initialize after setting paths and queries and UnInitialize
 * when done; these restore and save the splitter position around the grid's own start and stop. OK
 * and Cancel clicks are forwarded to the host.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System.Linq;
using SeeTypeCommon;
using SeeTypeDbUtilities;

namespace SeeDatabaseControls
{
    public partial class SeeEquipmentBrowser : DevExpress.XtraEditors.XtraUserControl
    {
        public event EventHandler<EventArgs> OnOkCancelDialogOK;
        public event EventHandler<EventArgs> OnOkCancelDialogCancel;


        public SeeEquipmentBrowser()
        {
            // InitializeComponent must run first because the child controls whose events are
            // subscribed below are only created there.
            InitializeComponent();

            seeOkCancelCtrl.OnOkCancelDialogOK += new SeeOkCancel.OnOkEventHandler(OnOK);
            seeOkCancelCtrl.OnOkCancelDialogCancel += new SeeOkCancel.OnCancelEventHandler(OnCancel);

            seeEquipmentGrid.OnGridDoubleClick += new SeeEquipmentGrid.OnGridDoubleClickHandler(OnDatabaseExplorerGridDoubleClick);
            seeEditListBox.OnListBoxAddClick += new SeeEditListBox.OnListBoxAddEventHandler(OnDatabaseExplorerListBoxAddClick);
            seeEditListBox.OnListBoxEditClick += new SeeEditListBox.OnListBoxEditEventHandler(OnDatabaseExplorerListBoxEditClick);
        }

        public void Initialize()
        {
            // The splitter position is stored per control Name; a result of -1 keeps the
            // designer's default of 215.
            int splitterPosition = SeeFormSettings.ImportFormIntegerProperty(Name, "SplitterPosition");
            if (splitterPosition != -1) { splitContainerControl1.SplitterPosition = splitterPosition; }


            // Initializes the controls that points to the database
            seeEquipmentGrid.ReadOnly = true;
            // ReadOnly is forced back to true before the grid starts, whatever a caller set
            // earlier.
            seeEquipmentGrid.Initialize();
        }

        public void UnInitialize()
        {
            int splitterPosition = splitContainerControl1.SplitterPosition;
            // Saved before the grid is torn down, so the next Initialize can restore the layout
            // the user left.
            SeeFormSettings.ExportFormIntegerProperty(Name, "SplitterPosition", splitterPosition);

            seeEquipmentGrid.UnInitialize();

        }

        public void SetSeeTypeDbQueries(SeeTypeDbQueries seeTypeDbQueries)
        {
            // The grid keeps this object, and every channel, property and equipment-info lookup
            // below goes through it; if it is never set, those methods return null or empty
            // results.
            seeEquipmentGrid.SeeTypeDbQueries = seeTypeDbQueries;
        }

        public void SetDbPath(string value)
        {
            seeEquipmentGrid.DbPath = value;
        }

        public void SetSystemPath(string value)
        {
            seeEquipmentGrid.SystemPath = value;
        }

        public void SetCommonPath(string value)
        {
            seeEquipmentGrid.CommonPath = value;
        }

        public void SetSymbolPath(string value)
        {
            seeEquipmentGrid.SymbolPath = value;
        }

        public void SetSerialNumber(string value)
        {
            seeEquipmentGrid.SerialNumber = value;
        }

        public void SetPassword(string value)
        {
            seeEquipmentGrid.Password = value;
        }
        public void SetLanguageId(int value)
        {
            seeEquipmentGrid.LanguageId = value;
        }

        public void SetSelectedItemsAsString(string selected)
        {
            // Splits on ';', trims each part, and skips empty parts and those starting with '#'.
            // For example " A ; #B;;C" adds "A" and "C". Items are appended to what the list
            // already holds, and a null argument throws.
            var itemsList = selected.Split(new char[] { ';' }).ToList();
            foreach (var item in itemsList)
            {
                string value = item.Trim();
                if (value != "" && value[0] != '#')
                {
                    seeEditListBox.AddItem(value);
                }
            }
        }

        public string GetSelectedItemsAsString()
        {
            var itemsList = seeEditListBox.GetListOfItems();
            // Produces the same ';'-separated form that SetSelectedItemsAsString reads, e.g.
            // ["A","C"] gives "A;C".
            return string.Join(";", itemsList);
        }

        public List<string> GetSelectedItems()
        {
            return seeEditListBox.GetListOfItems();
        }

        public List<string> GetSelectedEquipmentsChannels(int _moduleId, out Dictionary<string, Dictionary<string, string>> _dicChannelsInfo)
        {

            // The out value is set first so every early return leaves it null along with a null
            // return.
            _dicChannelsInfo = null;
            var itemsList = GetSelectedItems();


            if (itemsList == null || itemsList.Count == 0)
            {
                return null;
            }

            if (seeEquipmentGrid.SeeTypeDbQueries == null)
            {
                return null;
            }

            // Passes true for alsoChannels; the result is keyed by whatever the query object
            // returns for the selected entries and module.
            _dicChannelsInfo = seeEquipmentGrid.SeeTypeDbQueries.GetDbMapOfBasicPropertiesAndChannels(itemsList, _moduleId, true /* alsoChannels */);
            return itemsList;
        }

        public void GetEquipmentsChannels(int _moduleId, List<string> _lstEquipments, out Dictionary<string, Dictionary<string, string>> _dicChannelsInfo)
        {

            _dicChannelsInfo = null;

            // Same guards as the selection-based variant, but works on a caller-given list instead
            // of the list box contents.
            if (_lstEquipments == null || _lstEquipments.Count == 0)
            {
                return;
            }

            if (seeEquipmentGrid.SeeTypeDbQueries == null)
            {
                return;
            }

            _dicChannelsInfo = seeEquipmentGrid.SeeTypeDbQueries.GetDbMapOfBasicPropertiesAndChannels(_lstEquipments, _moduleId, true /* alsoChannels */);
        }
        /// <summary>
        ///   Useful to import devices from an IODB.
        /// </summary>
        public List<string> GetSelectedEquipmentsBasicPropertiesAndChannels(int _moduleId, out Dictionary<string, Dictionary<string, string>> _dicChannelsInfo)
        {

            _dicChannelsInfo = null;
            var itemsList = GetSelectedItems();


            if (itemsList == null || itemsList.Count == 0)
            {
                return null;
            }

            if (seeEquipmentGrid.SeeTypeDbQueries == null)
            {
                return null;
            }

            // Identical to GetSelectedEquipmentsChannels except that alsoChannels is false.
            _dicChannelsInfo = seeEquipmentGrid.SeeTypeDbQueries.GetDbMapOfBasicPropertiesAndChannels(itemsList, _moduleId, false /* alsoChannels */);
            return itemsList;
        }

        public void GetEquipmentsBasicPropertiesAndChannels(int _moduleId, List<string> _lstEquipments, out Dictionary<string, Dictionary<string, string>> _dicChannelsInfo)
        {

            _dicChannelsInfo = null;

            if (_lstEquipments == null || _lstEquipments.Count == 0)
            {
                return;
            }

            if (seeEquipmentGrid.SeeTypeDbQueries == null)
            {
                return;
            }

            // Caller-list counterpart of GetSelectedEquipmentsBasicPropertiesAndChannels, also
            // with alsoChannels false.
            _dicChannelsInfo = seeEquipmentGrid.SeeTypeDbQueries.GetDbMapOfBasicPropertiesAndChannels(_lstEquipments, _moduleId, false /* alsoChannels */);
        }

        public string GetSelectedEquipment(out string _description, out string _equipmentGroup)
        {
            string equipment = "";
            _equipmentGroup = "";
            _description = "";
            var itemsList = GetSelectedItems();
            if (itemsList != null && itemsList.Count > 0)
            {
                // Only the first list entry is used; with entries "P1 " and "P2" the result is
                // "P1". With no entries all three strings stay empty.
                equipment = itemsList[0].Trim();
                if (seeEquipmentGrid.SeeTypeDbQueries != null)
                {
                    // No status comes back, so on a failed lookup the description and group are
                    // whatever ReadEquipmentInfo leaves in them, while the equipment name is still
                    // returned.
                    seeEquipmentGrid.SeeTypeDbQueries.ReadEquipmentInfo(equipment, out _description, out _equipmentGroup);
                }
            }
            return equipment;
        }

        public string GetSelectedEquipment(out string _description, out string _equipmentGroup, out string _manufacturer)
        {
            string equipment = "";
            _equipmentGroup = "";
            _description = "";
            _manufacturer = "";
            var itemsList = GetSelectedItems();
            if (itemsList != null && itemsList.Count > 0)
            {
                // Only the first, trimmed entry counts, as in the two-out overload; the
                // manufacturer is also read here.
                equipment = itemsList[0].Trim();
                if (seeEquipmentGrid.SeeTypeDbQueries != null)
                {
                    // As in the two-out overload, no status comes back and the name is returned
                    // even when the lookup fails.
                    seeEquipmentGrid.SeeTypeDbQueries.ReadEquipmentInfo(equipment, out _description, out _equipmentGroup, out _manufacturer);
                }
            }
            return equipment;
        }

        public bool GetEquipmentsProperties(List<string> _lstEquipments, out Dictionary<string, Dictionary<string, string>> _dicProperties, out Dictionary<string, string> _dicPropertiesDescription)
        {
            _dicProperties = null;
            _dicPropertiesDescription = null;

            if (_lstEquipments == null || _lstEquipments.Count == 0)
            {
                return false;
            }

            // A fresh query object is built from the grid's DbPath rather than using the stored
            // SeeTypeDbQueries, so this works without SetSeeTypeDbQueries but depends on SetDbPath
            // having been called.
            SeeTypeDbQueries seeTypeDbQueries = new SeeTypeDbQueries(seeEquipmentGrid.DbPath, false);

            return seeTypeDbQueries.GetEquipmentsProperties(_lstEquipments, out _dicProperties, out _dicPropertiesDescription);
        }

        public void ClearFilters()
        {
            // Clearing also empties the selection list, so the next RefreshFilters sends an empty
            // DbTypes string.
            seeEditListBox.Clear();
            seeEquipmentGrid.ClearFilters();
        }

        public void SetFocusFilter()
        {
            seeEquipmentGrid.SetFocusFilter();
        }

        public void ReloadCatalogs()
        {
            // Rebuilds the grid's catalog tree.
            seeEquipmentGrid.LoadTreeNodeControl();
        }

        public void SetContactFilter(bool value)
        {
            seeEquipmentGrid.ContactFilter = value;
        }

        public void SetContactFilterModuleId(int value)
        {
            seeEquipmentGrid.ContactFilterModuleId = value;
        }

        public void AddContactFilter(string id, string number)
        {
            // Dictionary.Add throws ArgumentException when the id is already present, so each id
            // can be added only once until the map is replaced.
            seeEquipmentGrid.MapOfContactFilters.Add(id, number);
        }

        public void RefreshFilters()
        {
            var itemsList = seeEditListBox.GetListOfItems();
            // The list entries become the grid's DbTypes filter before the refresh, so the grid
            // shows rows for the current list, e.g. entries "A" and "C" become "A;C".
            seeEquipmentGrid.DbTypes = string.Join(";", itemsList);

            seeEquipmentGrid.RefreshFilters();
        }

        private void OnOK() 
        {
            EventArgs args = new EventArgs();
            // Copying the delegate to a local keeps a handler removed on another thread between
            // the null check and the call from causing a NullReferenceException.
            EventHandler<EventArgs> handler = OnOkCancelDialogOK;
            if (handler != null) { handler(this, args); }
        }

        private void OnCancel() 
        {
            EventArgs args = new EventArgs();
            // Same local-copy pattern as OnOK; with no subscribers the click is ignored.
            EventHandler<EventArgs> handler = OnOkCancelDialogCancel;
            if (handler != null) { handler(this, args); }
        }

        #region Event processing
        /// <summary>
        /// Invoked with the double-clicked entry from the grid, which is added to the selection
        /// list.
        /// </summary>
        private void OnDatabaseExplorerGridDoubleClick(string s)
        {
            // Update the item that was doubleclicked
            seeEditListBox.AddItem(s);

            // Return the focus to the grid
            seeEquipmentGrid.Focus();

        }

        // + button in list of items to edit as filter
        private void OnDatabaseExplorerListBoxAddClick()
        {
            // The dialog is disposed when the block ends whatever the result.
            using (SeeTextEditDialog f = new SeeTextEditDialog())
            {
                f.DialogText = SeeDatabaseControls.Properties.Resources.DialogAdd.ToString();
                f.GroupText = SeeDatabaseControls.Properties.Resources.DialogGroupEquipment.ToString();
                DialogResult result = f.ShowDialog();

                if (result == DialogResult.OK)
                {
                    string value = f.EditText;
                    // An empty entry is ignored, so confirming a blank dialog adds nothing.
                    if (value != "") seeEditListBox.AddItem(value);
                }

            }

        }

        // Conteudo da Lista x Nome do Filtro para popup de edicao do filtro
        private string OnDatabaseExplorerListBoxEditClick(string value)
        {
            // The dialog opens with the current entry text so the user edits it rather than
            // retyping it.
            using (SeeTextEditDialog f = new SeeTextEditDialog())
            {
                f.DialogText = SeeDatabaseControls.Properties.Resources.DialogEdit.ToString();
                f.GroupText = SeeDatabaseControls.Properties.Resources.DialogGroupEquipment.ToString();
                f.EditText = value;

                DialogResult result = f.ShowDialog();

                if (result == DialogResult.OK)
                {
                    string newValue = f.EditText;
                    // Cancelling or confirming an empty text keeps the old value.
                    if (newValue != "") value = newValue;
                }
            }

            // The returned string goes back to the list box's edit handler; it equals the input
            // unless the user confirmed a non-empty change.
            return value;
        }
        #endregion Event processing

    }

}
