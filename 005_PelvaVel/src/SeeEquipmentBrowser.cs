/*
 * Opens an equipment browser, an equipment editor or a symbol picker over an equipment database,
 * and reads equipment data and part-number properties from it. When a CADInterface is given, each
 * call is handed to that interface. Otherwise SeeDatabaseControls.v2.0.dll is loaded from the
 * executable's folder and its types are driven through reflection and dynamic calls. Each such
 * path checks that the DLL and database files exist, builds an instance, passes it the paths and
 * the static SkinName, calls Initialize, then runs the dialog or query and disposes it.
 * FillEquipmentsFromDb turns the raw channel dictionaries into SeeDbEquipment lists, and the
 * editor gets a password derived from a serial number through a table-driven CRC.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Globalization;
using PelvaVel.Properties;

namespace PelvaVel
{
    /// <summary>
    /// Holds no instance state. Each method works only from its arguments and the static SkinName,
    /// so one instance can serve any number of calls.
    /// </summary>
    public class SeeEquipmentBrowser
    {
        #region PUBLIC MEMBERS
        /// <summary>
        /// Shared by all instances. It is passed to every local dialog through SetSkinName and to
        /// the CAD interface when adding symbols, so set it before opening any dialog. An empty
        /// string is passed on unchanged.
        /// </summary>
        public static string SkinName = "";
        #endregion PUBLIC MEMBERS

        #region CONSTANTS

        /// <summary>
        /// Resolved against the folder of Application.ExecutablePath, not the working directory.
        /// When this file or the database file is missing, every DLL-based method returns false
        /// without showing anything.
        /// </summary>
        private const string EquipmentBrowserDll = "SeeDatabaseControls.v2.0.dll";

        /// <summary>
        /// Keys looked up in each equipment's channel dictionary by FillEquipmentsFromDb. An absent
        /// key or an empty value leaves description, group or manufacturer as an empty string, and
        /// an absent dimension key leaves that equipment-level size at 0.
        /// </summary>
        private const string EquipmentDescriptionId = "12000005";
        private const string EquipmentGoodsGroupId = "12000006";
        private const string EquipmentManufacturerId = "12000007";
        private const string EquipmentWidthId = "12000040";
        private const string EquipmentHeightId = "12000050";
        private const string EquipmentDepthId = "12000055";
        /// <summary>
        /// First key of the numbered channel rows, compared as its decimal string. Rows are read as
        /// consecutive keys from this value upward and reading stops at the first missing key, so a
        /// gap hides all later rows.
        /// </summary>
        private const int ChannelStartId = 12500000;

        #endregion CONSTANTS

        #region INTERFACE

        public SeeEquipmentBrowser()
        {
        }

        //---------------------------------------------------------
        public bool ShowEquipmentBrowser(
            CADInterface _cadInterface, SeeDbEquipment _equipment,
            string _userSettingsPath, string _equipmentDbPath, string _symbolsDirectory)
        {
            bool result = false;
            // With a CAD interface, the whole call goes to it and its result is returned.
            // Otherwise the local DLL dialog is used, which also needs the symbols directory that
            // the CAD path never receives.
            if (_cadInterface != null)
            {
                result = _cadInterface.ShowEquipmentBrowser(_equipment, _userSettingsPath, _equipmentDbPath);
            }
            else
            {
                result = ShowDefaultBrowser(_equipment, _userSettingsPath, _equipmentDbPath, _symbolsDirectory);
            }
            return result;
        }

        //---------------------------------------------------------
        public bool ShowEquipmentEditor(
            CADInterface _cadInterface,
            string _userSettingsPath, string _equipmentDbPath, string _symbolsDirectory)
        {
            bool result = false;
            // Same dispatch as the browser: the CAD interface gets only the settings and database
            // paths, while the local editor also needs the symbols directory.
            if (_cadInterface != null)
            {
                result = _cadInterface.ShowEquipmentEditor(_userSettingsPath, _equipmentDbPath);
            }
            else
            {
                result = ShowEquipmentEditor(_userSettingsPath, _equipmentDbPath, _symbolsDirectory);
            }
            return result;
        }

        //---------------------------------------------------------
        public bool AddSymbolFromEquipmentDb(
            CADInterface _cadInterface,
            string _userSettingsPath, string _equipmentDbPath, string _symbolsDirectory, out SeeDbEquipments _selectedEquipments)
        {
            // Cleared first, so callers see null on any path that does not fill it, including a
            // cancelled dialog.
            _selectedEquipments = null;
            bool result = false;

            if (_cadInterface != null)
            {
                // The CAD path passes the name of CultureInfo.CurrentCulture, while the local
                // dialogs use the thread's CurrentUICulture. The two can differ when formatting
                // and UI languages are set separately.
                CultureInfo culture = CultureInfo.CurrentCulture;
                result = _cadInterface.AddSymbolFromEquipmentDb(_equipmentDbPath, _userSettingsPath, culture.Name, SkinName, out _selectedEquipments);
            }
            else
            {
                // The local overload takes the database path before the settings path, the reverse
                // of this method's parameter order.
                result = AddSymbolFromEquipmentDb(_equipmentDbPath, _userSettingsPath,  _symbolsDirectory, out _selectedEquipments);
            }
            return result;
        }
        //---------------------------------------------------------
        public bool GetEquipmentsInfo(
            string _symbolsDirectory, string _equipmentDbPath,
            List<string> _lstEquipments,
            out SeeDbEquipments _equipmentsInfoList)
        {
            _equipmentsInfoList = null;
            // Nothing is queried for a null or empty name list; the output stays null and false is
            // returned.
            if (_lstEquipments == null || _lstEquipments.Count == 0)
            {
                return false;
            }

            bool result = false;
            
            // Guards the path calls below. The folder from Path.GetDirectoryName holds the DLL and
            // is also passed to the instance as its system path.
            if (Application.ExecutablePath == null)
            {
                return result;
            }

            string pathApplication = Path.GetDirectoryName(Application.ExecutablePath);
            string filePath = Path.Combine(pathApplication, EquipmentBrowserDll);

            // Both files must exist. Otherwise nothing is loaded and false is returned without a
            // message.
            if (File.Exists(filePath) && File.Exists(_equipmentDbPath))
            {
                try
                {
                    // Assembly.LoadFile loads from this exact path. The type is then found by its
                    // full name, and a missing type or parameterless constructor ends quietly with
                    // false.
                    Assembly dll = Assembly.LoadFile(filePath);
                    if (dll != null)
                    {
                        // The non-dialog browser type is used here, so no window opens. Only the
                        // database, system and symbol paths are set before Initialize.
                        Type myType = dll.GetType("SeeDatabaseControls.SeeEquipmentBrowser");
                        if (myType != null)
                        {
                            ConstructorInfo tConstructor = myType.GetConstructor(Type.EmptyTypes);
                            if (tConstructor != null)
                            {
                                // dynamic binds the following member calls at run time. A renamed
                                // or missing member in the DLL throws, and the catch below reports
                                // it.
                                dynamic obj = tConstructor.Invoke(new Object[0]);
                                if (obj != null)
                                {
                                    obj.SetDbPath(_equipmentDbPath);
                                    obj.SetSystemPath(pathApplication);
                                    obj.SetSymbolPath(_symbolsDirectory);
                                    obj.Initialize();

                                    // The wait cursor covers only the query and the conversion;
                                    // the previous cursor is restored after FillEquipmentsFromDb.
                                    Cursor saveCursor = Cursor.Current;
                                    Cursor.Current = Cursors.WaitCursor;

                                    Dictionary<string, Dictionary<string, string>> dicEquipmentChannels = null;
                                    // Maps each requested equipment name to its channel
                                    // dictionary, keyed by the string ids held in the constants.
                                    // The same module number is used when picking symbols.
                                    obj.GetEquipmentsBasicPropertiesAndChannels(5011, _lstEquipments, out dicEquipmentChannels);

                                    // FillEquipmentsFromDb skips names the DLL did not return, so
                                    // the output can hold fewer entries than requested, or stay
                                    // null while result is true.
                                    result = FillEquipmentsFromDb(_lstEquipments, dicEquipmentChannels, out _equipmentsInfoList);

                                    Cursor.Current = saveCursor;
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any failure, including a DLL load error or a dynamic binding error, is shown
                    // in a message box, and the method returns its current result, normally false.
                    MessageBox.Show(e.Message, SRB_Strings_Resources.Msg_error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            return result;
        }

        //---------------------------------------------------------
        public bool GetEquipmentsProperties(CADInterface _cadInterface, string _equipmentDbPath, SeeDbPartNumbers _partNumbers)
        {
            if (_cadInterface != null)
            {
                // The local overload below writes translated property names and per-part
                // properties into _partNumbers in place.
                return _cadInterface.GetEquipmentsProperties(_partNumbers, _equipmentDbPath);
            }
            else
            {
                return GetEquipmentsProperties(_partNumbers, _equipmentDbPath);
            }
        }

        #endregion INTERFACE
        #region PRIVATE FUNCTIONS

        #region Call Dll

        //---------------------------------------------------------
        private bool ShowDefaultBrowser(
            SeeDbEquipment _equipment,
            string _userSettingsPath, string _equipmentDbPath, string _symbolsDirectory)
        {
            // An equipment object is needed both to preselect from and to write the choice back
            // into; null returns false before any file check.
            if (_equipment == null)
            {
                return false;
            }

            bool result = false;
            
            if (Application.ExecutablePath == null)
            {
                return result;
            }

            string pathApplication = Path.GetDirectoryName(Application.ExecutablePath);
            string filePath = Path.Combine(pathApplication, EquipmentBrowserDll);

            if (File.Exists(filePath) && File.Exists(_equipmentDbPath))
            {
                try
                {
                    Assembly dll = Assembly.LoadFile(filePath);
                    if (dll != null)
                    {
                        // This dialog type's constructor takes one string, the UI culture name
                        // such as "fr-FR". The same culture's LCID is passed separately through
                        // SetLanguageId.
                        Type myType = dll.GetType("SeeDatabaseControls.SeeEquipmentBrowserDialog");
                        if (myType != null)
                        {
                            ConstructorInfo tConstructor = myType.GetConstructor(new Type[] { typeof(string) });
                            if (tConstructor != null)
                            {
                                CultureInfo culture = Thread.CurrentThread.CurrentUICulture;

                                dynamic obj = tConstructor.Invoke(new Object[] { culture.Name });
                                if (obj != null)
                                {
                                    // The setters run before Initialize, and the selection and
                                    // RefreshFilters run after it. Every dialog path in this class
                                    // keeps that order, with the skin styles prepared first.
                                    obj.InitSkinStyles();
                                    obj.SetDbPath(_equipmentDbPath);
                                    obj.SetSystemPath(pathApplication);
                                    obj.SetSymbolPath(_symbolsDirectory);
                                    obj.SetSkinName(SkinName);
                                    obj.SetLanguageId(culture.LCID);
                                    obj.SetCommonPath(_userSettingsPath);
                                    obj.Initialize();

                                    // Preselects the equipment's current name so the dialog opens
                                    // on it; an empty name is passed as is.
                                    obj.SetSelectedItemsAsString(_equipment.Name);

                                    obj.RefreshFilters();

                                    // Only an OK result writes back. On cancel the equipment is
                                    // left untouched and false is returned.
                                    if (obj.ShowDialog() == DialogResult.OK)
                                    {
                                        string description = "";
                                        string group = "";
                                        string manufacturer = "";
                                        // The name comes from the return value and the other three
                                        // fields from out parameters. All four are overwritten
                                        // together, so the equipment never mixes old and new
                                        // values.
                                        _equipment.Name = obj.GetSelectedEquipment(out description, out group, out manufacturer);
                                        _equipment.Description = description;
                                        _equipment.GroupName = group;
                                        _equipment.Manufacturer = manufacturer;

                                        result = true;
                                    }

                                    // Disposed whether or not the user confirmed.
                                    obj.Dispose();
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, SRB_Strings_Resources.Msg_error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            return result;
        }

        //---------------------------------------------------------
        private bool AddSymbolFromEquipmentDb(string _equipmentDbPath, string _userSettingsPath, string _symbolsDirectory, out SeeDbEquipments _selectedEquipments)
        {
            // The output starts as null, so a cancelled dialog or a failed load yields null and
            // false.
            _selectedEquipments = null;
            bool result = false;

            if (Application.ExecutablePath == null)
            {
                return result;
            }

            string pathApplication = Path.GetDirectoryName(Application.ExecutablePath);
            string filePath = Path.Combine(pathApplication, EquipmentBrowserDll);

            if (File.Exists(filePath) && File.Exists(_equipmentDbPath))
            {
                try
                {
                    Assembly dll = Assembly.LoadFile(filePath);
                    if (dll != null)
                    {
                        // Same dialog type and setup as the single-equipment browser, but with no
                        // preselection. The choice is read back as a list of names.
                        Type myType = dll.GetType("SeeDatabaseControls.SeeEquipmentBrowserDialog");
                        if (myType != null)
                        {
                            ConstructorInfo tConstructor = myType.GetConstructor(new Type[] { typeof(string) });
                            if (tConstructor != null)
                            {
                                CultureInfo culture = Thread.CurrentThread.CurrentUICulture;

                                dynamic obj = tConstructor.Invoke(new Object[] { culture.Name });
                                if (obj != null)
                                {
                                    obj.InitSkinStyles();
                                    obj.SetDbPath(_equipmentDbPath);
                                    obj.SetSystemPath(pathApplication);
                                    obj.SetSymbolPath(_symbolsDirectory);
                                    obj.SetSkinName(SkinName);
                                    obj.SetLanguageId(culture.LCID);
                                    obj.SetCommonPath(_userSettingsPath);
                                    obj.Initialize();

                                    obj.RefreshFilters();

                                    if (obj.ShowDialog() == DialogResult.OK)
                                    {
                                        // The wait covers reading the selected entries and
                                        // converting them, which happens after the dialog has
                                        // closed.
                                        Cursor saveCursor = Cursor.Current;
                                        Cursor.Current = Cursors.WaitCursor;

                                        // On peut récupérer les infos :
                                        Dictionary<string, Dictionary<string, string>> dicEquipmentChannels = null;
                                        // One call returns the selected names and fills their
                                        // channel dictionaries. Both go to FillEquipmentsFromDb,
                                        // which keeps the list's order.
                                        List<string> equipments = obj.GetSelectedEquipmentsBasicPropertiesAndChannels(5011, out dicEquipmentChannels);

                                        // One selected name with several channel rows produces
                                        // several SeeDbEquipment entries that share that name.
                                        result = FillEquipmentsFromDb(equipments, dicEquipmentChannels, out _selectedEquipments);

                                        Cursor.Current = saveCursor;
                                    }

                                    obj.Dispose();
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, SRB_Strings_Resources.Msg_error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            return result;
        }

        //---------------------------------------------------------
        private bool FillEquipmentsFromDb(List<string> _equipments, Dictionary<string, Dictionary<string, string>> _dicEquipmentChannels, out SeeDbEquipments _selectedEquipments)
        {
            // Builds SeeDbEquipment objects in the order of the name list, reading each name's
            // channel dictionary. Result is true whenever both inputs are non-empty, even if
            // nothing was added and the output stays null.
            bool result = false;
            _selectedEquipments = null;

            // These working variables are reused across loop passes. The equipment-level fields
            // are reset for each name below, and the per-row dimensions are always assigned before
            // they are read.
            SeeDbEquipment selectedEquipment = null;
            Dictionary<string, string> channels = null;
            string[] attributes = null;
            string[] connections = null;
            string value = "";
            int i = 0;
            string equipmentName = "";
            string description = "";
            string group = "";
            string manufacturer = "";
            double origEquipmentDimensionX = 0;
            double origEquipmentDimensionY = 0;
            double origEquipmentDimensionZ = 0;
            double equipmentDimensionX = 0;
            double equipmentDimensionY = 0;
            double equipmentDimensionZ = 0;
            string connectionText = "";
            string connectionIndex = "";
            // Both the list and the dictionary must hold something; otherwise false is returned
            // with a null output.
            if (_equipments != null && _equipments.Count > 0 && _dicEquipmentChannels != null && _dicEquipmentChannels.Count > 0)
            {
                for (int index = 0; index < _equipments.Count; index++)
                {
                    equipmentName = _equipments[index];

                    channels = null;
                    // Names missing from the dictionary, or mapped to a null or empty dictionary,
                    // add nothing.
                    if (_dicEquipmentChannels.TryGetValue(equipmentName, out channels))
                    {
                        if (channels != null && channels.Count > 0)
                        {
                            // Reset for each name, so one equipment's description or size never
                            // carries over to the next.
                            description = "";
                            group = "";
                            manufacturer = "";
                            origEquipmentDimensionX = 0;
                            origEquipmentDimensionY = 0;
                            origEquipmentDimensionZ = 0;
                            if (channels.TryGetValue(EquipmentDescriptionId, out value))
                            {
                                if (!string.IsNullOrEmpty(value))
                                {
                                    description = value;
                                }
                            }
                            if (channels.TryGetValue(EquipmentGoodsGroupId, out value))
                            {
                                if (!string.IsNullOrEmpty(value))
                                {
                                    group = value;
                                }
                            }
                            if (channels.TryGetValue(EquipmentManufacturerId, out value))
                            {
                                if (!string.IsNullOrEmpty(value))
                                {
                                    manufacturer = value;
                                }
                            }
                            if (channels.TryGetValue(EquipmentWidthId, out value))
                            {
                                // Equipment-level width, height and depth. They are the sizes of
                                // an equipment with no channels, and the fallback sizes for
                                // channel rows without a symbol path.
                                origEquipmentDimensionX = SeeStringUtility.StringToDouble(value);
                            }
                            if (channels.TryGetValue(EquipmentHeightId, out value))
                            {
                                origEquipmentDimensionY = SeeStringUtility.StringToDouble(value);
                            }
                            if (channels.TryGetValue(EquipmentDepthId, out value))
                            {
                                origEquipmentDimensionZ = SeeStringUtility.StringToDouble(value);
                            }

                            // Without the first channel key, the equipment becomes one entry with
                            // the equipment-level data only. No connections, component type or
                            // symbol path are set for it here.
                            if (!channels.ContainsKey(ChannelStartId.ToString()))
                            {
                                // Equipement sans canal
                                selectedEquipment = new SeeDbEquipment();
                                selectedEquipment.Name = equipmentName;
                                selectedEquipment.Description = description;
                                selectedEquipment.GroupName = group;
                                selectedEquipment.Manufacturer = manufacturer;
                                selectedEquipment.DimensionX = origEquipmentDimensionX;
                                selectedEquipment.DimensionY = origEquipmentDimensionY;
                                selectedEquipment.DimensionZ = origEquipmentDimensionZ;

                                if (_selectedEquipments == null)
                                {
                                    _selectedEquipments = new SeeDbEquipments();
                                }

                                _selectedEquipments.Add(selectedEquipment);
                            }
                            else
                            {
                                // Walks keys 12500000, 12500001 and so on while each exists. An
                                // empty value adds nothing but still advances the counter, so
                                // later rows are still read.
                                i = ChannelStartId;
                                while (channels.TryGetValue(i.ToString(), out value))
                                {
                                    if (!string.IsNullOrEmpty(value))
                                    {
                                        selectedEquipment = new SeeDbEquipment();
                                        selectedEquipment.Name = equipmentName;
                                        selectedEquipment.Description = description;
                                        selectedEquipment.GroupName = group;
                                        selectedEquipment.Manufacturer = manufacturer;
                                        // A row is split on ';' into connections, component type
                                        // id, symbol path, width, height and depth. For example,
                                        // "X1[1],X2;19101;rail.sym;10;0;5" gives connections X1
                                        // and X2, type $Rail, symbol path rail.sym and size 10 x 0
                                        // x 5. A row with fewer than six fields still adds an
                                        // entry carrying only name, description, group and
                                        // manufacturer.
                                        attributes = value.Split(';');
                                        if (attributes != null && attributes.Length >= 6)
                                        {
                                            connections = attributes[0].Split(',');
                                            if (connections != null)
                                            {
                                                foreach (string connection in connections)
                                                {
                                                    if (!string.IsNullOrEmpty(connection))
                                                    {
                                                        // Only the text before a trailing [..] index becomes
                                                        // the connection name; the index part is not passed
                                                        // to SeeDbConnection, so "X1[1]" is added as "X1".
                                                        SplitConnectionTextIndex(connection, out connectionText, out connectionIndex);
                                                        selectedEquipment.Connections.Add(new SeeDbConnection(connectionText));
                                                    }
                                                }
                                            }

                                            selectedEquipment.ComponentType = ComponentTypeIdToText(attributes[1]);
                                            selectedEquipment.SymbolPath = attributes[2];
                                            equipmentDimensionX = SeeStringUtility.StringToDouble(attributes[3]);
                                            equipmentDimensionY = SeeStringUtility.StringToDouble(attributes[4]);
                                            equipmentDimensionZ = SeeStringUtility.StringToDouble(attributes[5]);
                                            // With no symbol path in the row, each zero dimension
                                            // falls back to the equipment-level value. For
                                            // example, row "X1;19000;;0;20;0" with an equipment
                                            // size of 100 x 50 x 30 ends up 100 x 20 x 30. Rows
                                            // that have a symbol path keep their zeros.
                                            if (string.IsNullOrEmpty(selectedEquipment.SymbolPath))
                                            {
                                                if (equipmentDimensionX == 0)
                                                {
                                                    equipmentDimensionX = origEquipmentDimensionX;
                                                }
                                                if (equipmentDimensionY == 0)
                                                {
                                                    equipmentDimensionY = origEquipmentDimensionY;
                                                }
                                                if (equipmentDimensionZ == 0)
                                                {
                                                    equipmentDimensionZ = origEquipmentDimensionZ;
                                                }
                                            }
                                            selectedEquipment.DimensionX = equipmentDimensionX;
                                            selectedEquipment.DimensionY = equipmentDimensionY;
                                            selectedEquipment.DimensionZ = equipmentDimensionZ;
                                        }

                                        // The output list is created on the first addition, so it
                                        // stays null when no entry qualifies.
                                        if (_selectedEquipments == null)
                                        {
                                            _selectedEquipments = new SeeDbEquipments();
                                        }

                                        _selectedEquipments.Add(selectedEquipment);
                                    }
                                    i++;
                                }
                            }
                        }
                    }
                }
                result = true;
            }
            return result;
        }

        //---------------------------------------------------------
        private string ComponentTypeIdToText(string _componentTypeId)
        {
            // Unrecognised ids, including an empty or null string, map to the default
            // "$Component". The "$" prefix is part of the returned text.
            string result = "$Component";
            switch (_componentTypeId)
            {
                case "19000": result = "$Component";
                    break;
                case "19101": result = "$Rail";
                    break;
                case "19100": result = "$Cabinet";
                    break;
                case "19102": result = "$Cable channel";
                    break;
                case "16000": result = "$Terminal";
                    break;
                case "11510": result = "$PLC Main";
                    break;
                case "11100": result = "$Relay Coil";
                    break;
            }
            return result;
        }

        //---------------------------------------------------------
        private void SplitConnectionTextIndex(string _text, out string _connectionText, out string _connectionIndex)
        {
            // Both outputs start empty, so null or empty input yields two empty strings.
            _connectionText = "";
            _connectionIndex = "";
            if (string.IsNullOrEmpty(_text))
            {
                return;
            }
            _connectionText = _text;
            // Splits only when a '[' is present and the text ends with ']' after it. "K1[3]" gives
            // "K1" and "[3]" with the brackets kept, while "K1[3" or "K1]" stay whole with an
            // empty index. The split uses the first '['.
            int pos = _text.IndexOf('[');
            if (pos != -1)
            {
                int last = _text.Length - 1;
                if (last > pos && _text[last] == ']')
                {
                    _connectionText = _text.Substring(0, pos);
                    _connectionIndex = _text.Substring(pos, last - pos + 1);
                }
            }
        }

        //---------------------------------------------------------
        private bool ShowEquipmentEditor(string _userSettingsPath,
            string _equipmentDbPath, string _symbolsDirectory)
        {
            // Returns true once the editor dialog has been shown and disposed, whatever button
            // closed it.
            if (Application.ExecutablePath == null)
            {
                return false;
            }
            bool result = false;
            string pathApplication = Path.GetDirectoryName(Application.ExecutablePath);
            string filePath = Path.Combine(pathApplication, EquipmentBrowserDll);
            if (File.Exists(filePath) && File.Exists(_equipmentDbPath))
            {
                try
                {
                    Assembly dll = Assembly.LoadFile(filePath);
                    if (dll != null)
                    {
                        Type myType = dll.GetType("SeeDatabaseControls.SeeEquipmentEditorDialog");
                        if (myType != null)
                        {
                            // The editor constructor takes the UI culture name and a bool, which
                            // is passed as false.
                            ConstructorInfo tConstructor = myType.GetConstructor(new Type[] { typeof(string), typeof(bool) });
                            if (tConstructor != null)
                            {
                                CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
                                dynamic obj = tConstructor.Invoke(new Object[] { culture.Name, false });
                                if (obj != null)
                                {
                                    // les répertoires du produit
                                    string systemPath = _userSettingsPath.TrimEnd('\\');

                                    // The product folder is the parent of the settings folder,
                                    // taken after trimming a trailing backslash. So
                                    // "D:\Prod\Settings\" yields "D:\Prod" rather than
                                    // "D:\Prod\Settings". With no parent, the trimmed settings
                                    // path itself is used.
                                    DirectoryInfo di = Directory.GetParent(systemPath);

                                    if (di != null)
                                    {
                                        systemPath = di.FullName;
                                    }

                                    // The serial number read from that folder decides the
                                    // credentials: 0 means none are set and the editor runs
                                    // without them.
                                    int serialNumber = SeeCoreAppManager.GetSerialNumber(systemPath);

                                    obj.InitSkinStyles();
                                    obj.SetDbPath(_equipmentDbPath);
                                    obj.SetSystemPath(pathApplication);
                                    obj.SetSymbolPath(_symbolsDirectory);
                                    obj.SetSkinName(SkinName);
                                    obj.SetLanguageId(culture.LCID);
                                    obj.SetCommonPath(_userSettingsPath);
                                    if (serialNumber != 0)
                                    {
                                        string readkey = serialNumber.ToString();
                                        string readPassword = "";
                                        // Serial number and password are sent only when a password
                                        // could be derived; the serial number goes in its decimal
                                        // string form.
                                        if (GeneratePasswordFromSerialNumber(readkey, out readPassword))
                                        {
                                            obj.SetSerialNumber(readkey);
                                            obj.SetPassword(readPassword);
                                        }
                                    }
                                    // Registers a channel module by number and label before
                                    // Initialize. The number matches the one used when reading
                                    // channels in the browser paths.
                                    obj.AddChannelModule("5011", "3D Cabinets");
                                    obj.Initialize();

                                    // The dialog is modal, and its return value is not examined.
                                    obj.ShowDialog();

                                    obj.Dispose();

                                    result = true;
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, SRB_Strings_Resources.Msg_error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            return result;
        }

        //---------------------------------------------------------
        private bool GetEquipmentsProperties(SeeDbPartNumbers _partNumbers, string _equipmentDbPath)
        {
            // A part list with no entries returns false before any file is checked.
            if (Application.ExecutablePath == null || _partNumbers.Count == 0)
            {
                return false;
            }

            bool result = false;
            string pathApplication = Path.GetDirectoryName(Application.ExecutablePath);
            string filePath = Path.Combine(pathApplication, EquipmentBrowserDll);

            if (File.Exists(filePath) && File.Exists(_equipmentDbPath))
            {
                try
                {
                    Assembly dll = Assembly.LoadFile(filePath);
                    if (dll != null)
                    {
                        Type myType = dll.GetType("SeeDatabaseControls.SeeEquipmentBrowser");
                        if (myType != null)
                        {
                            ConstructorInfo tConstructor = myType.GetConstructor(Type.EmptyTypes);
                            if (tConstructor != null)
                            {
                                dynamic obj = tConstructor.Invoke(new Object[0]);
                                if (obj != null)
                                {
                                    // Only the database path is set on this object.
                                    obj.SetDbPath(_equipmentDbPath);

                                    List<string> equipments = new List<string>();
                                    Dictionary<string, Dictionary<string, string>> dicEquipmentProperties = null;
                                    Dictionary<string, string> dicPropertyTranslations = null;

                                    // The names of the part numbers form the query list, in the
                                    // collection's order.
                                    foreach (SeeDbPartNumber partNumber in _partNumbers)
                                    {
                                        equipments.Add(partNumber.Name);
                                    }

                                    // Returns per-equipment property maps and a map from property
                                    // key to translated name. When this call returns false nothing
                                    // is changed, yet the method still reports true once the
                                    // object is disposed.
                                    if (obj.GetEquipmentsProperties(equipments, out dicEquipmentProperties, out dicPropertyTranslations))
                                    {
                                        // Propriétés traduites dans la langue en cours
                                        if (dicPropertyTranslations != null && dicPropertyTranslations.Count > 0)
                                        {
                                            SeeDbPropertyDefinition propertyDefinition = null;
                                            
                                            // Translations with blank values are skipped. An
                                            // existing definition with the same key gets its
                                            // Description replaced and a new one is added
                                            // otherwise, so this loop adds no duplicate keys.
                                            foreach (KeyValuePair<string, string> keyValue in dicPropertyTranslations)
                                            {
                                                if (!string.IsNullOrWhiteSpace(keyValue.Value))
                                                {
                                                    propertyDefinition = _partNumbers.PropertyList.FindProperty(keyValue.Key);
                                                    if (propertyDefinition != null)
                                                    {
                                                        propertyDefinition.Description = keyValue.Value;
                                                    }
                                                    else
                                                    {
                                                        _partNumbers.PropertyList.Add(new SeeDbPropertyDefinition(keyValue.Key, keyValue.Value));
                                                    }
                                                }
                                            }
                                        }
                                        
                                        // Propriétés des articles
                                        if (dicEquipmentProperties != null && dicEquipmentProperties.Count > 0)
                                        {
                                            Dictionary<string, string> dicEquipmentProp = null;

                                            foreach (SeeDbPartNumber partNumber in _partNumbers)
                                            {
                                                // A part number found in the result has its
                                                // properties replaced: the list is cleared, then
                                                // only non-blank values are added. Part numbers the
                                                // DLL did not return keep their previous properties.
                                                if (dicEquipmentProperties.TryGetValue(partNumber.Name, out dicEquipmentProp))
                                                {
									                partNumber.PropertyList.Clear();
                                                    foreach (KeyValuePair<string, string> keyValue in dicEquipmentProp)
                                                    {
                                                        if (!string.IsNullOrWhiteSpace(keyValue.Value))
                                                        {
                                                            partNumber.PropertyList.Add(new SeeDbProperty(keyValue.Key, keyValue.Value));
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    obj.Dispose();
                                    result = true;
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // On any failure the caller gets false, and the error text is shown to the
                    // user.
                    result = false;
                    MessageBox.Show(e.Message, SRB_Strings_Resources.Msg_error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            return result;
        }


        #endregion Call Dll

        #region Password

        //---------------------------------------------------------
        private bool GeneratePasswordFromSerialNumber(string serialNumber, out string _password)
        {
            // Turns a serial number string into a 24-character password. Its ASCII bytes go
            // through ComputeCrc32, and the four result bytes become eight uppercase hex digits.
            // Each of those digits is then followed by the two hex digits of its XOR with the
            // digit at the mirrored position.
            _password = "";

            if (string.IsNullOrEmpty(serialNumber))
            {
                return false;
            }

            // BitConverter writes the int in the machine's byte order, given by
            // BitConverter.IsLittleEndian, so the key digits follow that byte order rather than
            // the printed hex of the CRC.
            byte[] serialByte = Encoding.ASCII.GetBytes(serialNumber);
            byte[] array = BitConverter.GetBytes(ComputeCrc32(serialByte));

            byte hi = 0;
            byte lo = 0;
            byte ascii = 0;

            List<byte> lstChars = new List<byte>();
            for (int i = 0; i < array.Length; i++)
            {
                // Each byte becomes two characters, high nibble first: 0..9 map to '0'..'9' and
                // 10..15 map to 'A'..'F', so 0x3C gives "3C".
                hi = (byte)((array[i] & 0xF0) >> 4);
                if (hi >= 0 && hi <= 9)
                {
                    ascii = (byte)(0x30 + hi);
                }
                else
                {
                    ascii = (byte)(0x41 + (hi - 10));
                }
                lstChars.Add(ascii);

                lo = (byte)(array[i] & 0x0F);
                if (lo >= 0 && lo <= 9)
                {
                    ascii = (byte)(0x30 + lo);
                }
                else
                {
                    ascii = (byte)(0x41 + (lo - 10));
                }
                lstChars.Add(ascii);
            }
            string key = Encoding.ASCII.GetString(lstChars.ToArray());
            // Four bytes always yield eight characters here; the check guards the fixed eight-step
            // loop below.
            if (key.Length < 8)
            {
                return false;
            }

            StringBuilder objPassword = new StringBuilder();
            char a, b;
            // Pairs position i with 7 - i. For key "1A2B3C4D", step 0 pairs '1' (0x31) with 'D'
            // (0x44), whose XOR is 0x75, and appends "175"; step 7 pairs 'D' with '1' and appends
            // "D75". Every step adds three characters.
            for (int i = 0; i < 8; i++)
            {
                a = key[i];
                b = key[7 - i];
                objPassword.Append(a);
                a = (char)(((int)a) ^ ((int)b));
                objPassword.Append(((byte)a).ToString("x2").ToUpper());
            }
            _password = objPassword.ToString();
            return true;
        }
        
        //---------------------------------------------------------
        private int ComputeCrc32(byte[] _buffer)
        {
            // Builds the 256-entry lookup table on every call, then runs the bytes through it
            // starting from all ones and XORs the result with all ones at the end.
            uint polynomial = 0xedb88320;  // hexa du polynome du CRC 32 (x32+x26+x23+x22+x16+x12+x11+x10+x8+x7+x5+x4+x2+x+1)
            int crc = -1; // hexa 0xffffffff

            uint[] crcTable = new uint[256]; // 256 x 4 octets
            uint crcTb;
            for (int index = 0; index < 256; ++index)
            {
                // Each entry is its index shifted right eight times, with the polynomial XORed in
                // whenever the bit shifted out is 1.
                crcTb = (uint)index;
                for (int x = 0; x < 8; ++x)
                {
                    if ((crcTb & 1) == 1) // Bit de poids faible à 1
                    {
                        crcTb = (crcTb >> 1) ^ polynomial;
                    }
                    else
                    {
                        crcTb = crcTb >> 1;
                    }
                }

                crcTable[(int)index] = crcTb;
            }

            int tmpCrc32 = crc;
            for (int i = 0; i < _buffer.Length; ++i)
            {
                // tmpCrc32 is a signed int, so >> 8 is an arithmetic shift that copies the sign
                // bit into the top byte before the table XOR. Changing its type to uint would
                // change every result, and so the password derived from any given serial number.
                tmpCrc32 = (tmpCrc32 >> 8) ^ (int)crcTable[_buffer[i] ^ (tmpCrc32 & 0xFF)];
            }

            // The final XOR uses the same all-ones value as the start. The int result is returned
            // as is and can be negative.
            tmpCrc32 ^= crc;

            return tmpCrc32;
        }
        #endregion Password

        #endregion PRIVATE FUNCTION
    }
}
