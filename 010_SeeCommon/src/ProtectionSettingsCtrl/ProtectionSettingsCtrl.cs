/*
 * Supports the protection settings UI. WaitCursor replaces the global mouse override cursor with a
 * wait cursor until disposed. ProtectionSettingsParser moves settings between an XmlSettings
 * object and the view model. ChooseItem reads use and visibility flags to pick one target type,
 * puts XmlSettings' own target instances into the model's available list, and selects the entry of
 * the chosen type. CreateXml goes the other way, writing the flags and strings of the model's
 * xmlSet into a GENERAL element. The other classes are the targets shown in that list, each with a
 * localized Name and change-notifying settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Schema;
using SeeCommon.ProxySettingsDlg;

namespace SeeCommon.ProtectionSettingsCtrl
{
    #region wait cursor
    /// <summary>
    /// Displays wait cursor while the object is used
    /// </summary>
    public class WaitCursor : IDisposable
    {
        /// <summary>
        /// Holds the override cursor in force at construction, which may be null. Nested uses
        /// disposed in reverse order therefore each put back the cursor they found.
        /// </summary>
        private Cursor _previousCursor;

        /// <summary>
        /// Constructor
        /// </summary>
        public WaitCursor()
        {
            _previousCursor = Mouse.OverrideCursor;

            Mouse.OverrideCursor = Cursors.Wait;
        }

        /// <summary>
        /// Restores the previous cursor
        /// </summary>
        public void Dispose()
        {
            Mouse.OverrideCursor = _previousCursor;
        }
    }
    #endregion

    /// <summary>
    /// Static helpers that map between XmlSettings flags, the view model's target list and the
    /// protection parameters XML.
    /// </summary>
    internal class ProtectionSettingsParser
    {
        /// <summary>
        /// Chooses Selected value of xml string in DX ComboBox Edit.
        /// </summary>
        /// <returns> Returns true if selected item was chosen, false otherwise. </returns>
        internal static bool ChooseItem(XmlSettings XmlSet, ProtectionSettingsViewModel Model)
        {
            // Clears the selection first, so nothing stays selected if no list entry matches the
            // chosen type.
            Model.SelectedItem = null;

            // HASPLocal is the result when none of the flag patterns below match. Each block needs
            // a different combination of the six use flags, so at most one block assigns.
            BaseTarget _Target = new HASPLocal();

            // Each block needs exactly its own use flags set and its target visible. When FLEX
            // local is both visible and enabled, the block picks its target only while
            // FLEX_LOCAL_USE is off; otherwise the HASPLocal default stays.
            if (XmlSet.HASP_LOCAL_USE && !XmlSet.HASP_NETWORK_USE && !XmlSet.FLEX_NETWORK_USE && !XmlSet.SOFT_LOCAL_USE && !XmlSet.SOFT_INTERNET_USE && !XmlSet.MERGE_LICENSE && XmlSet.IsHaspLocalVisible)
            {
                if (XmlSet.IsFlexLocalVisible && XmlSet.IsFlexLocalEnabled)
                {
                    if (!XmlSet.FLEX_LOCAL_USE)
                        _Target = new HASPLocal();
                }
                else
                {
                    _Target = new HASPLocal();
                }
            }

            if (!XmlSet.HASP_LOCAL_USE && XmlSet.HASP_NETWORK_USE && !XmlSet.FLEX_NETWORK_USE && !XmlSet.SOFT_LOCAL_USE && !XmlSet.SOFT_INTERNET_USE && !XmlSet.MERGE_LICENSE && XmlSet.IsHaspServerVisible)
            {
                if (XmlSet.IsFlexLocalVisible && XmlSet.IsFlexLocalEnabled)
                {
                    if (!XmlSet.FLEX_LOCAL_USE)
                        _Target = new HASPServer();
                }
                else
                {
                    _Target = new HASPServer();
                }
            }

            if (!XmlSet.HASP_LOCAL_USE && !XmlSet.HASP_NETWORK_USE && XmlSet.FLEX_NETWORK_USE && !XmlSet.SOFT_LOCAL_USE && !XmlSet.SOFT_INTERNET_USE && !XmlSet.MERGE_LICENSE && XmlSet.IsFlexServerVisible)
            {
                if (XmlSet.IsFlexLocalVisible && XmlSet.IsFlexLocalEnabled)
                {
                    if(!XmlSet.FLEX_LOCAL_USE)
                        _Target = new FLEXServer();
                }
                else
                {
                    _Target = new FLEXServer();
                }
            }

            if (!XmlSet.HASP_LOCAL_USE && !XmlSet.HASP_NETWORK_USE && !XmlSet.FLEX_NETWORK_USE && XmlSet.SOFT_LOCAL_USE && !XmlSet.SOFT_INTERNET_USE && !XmlSet.MERGE_LICENSE && XmlSet.IsSoftLocalVisible)
            {
                if (XmlSet.IsFlexLocalVisible && XmlSet.IsFlexLocalEnabled)
                {
                    if (!XmlSet.FLEX_LOCAL_USE)
                        _Target = new SoftLocal();
                }
                else
                {
                    _Target = new SoftLocal();
                }
            }

            if (!XmlSet.HASP_LOCAL_USE && !XmlSet.HASP_NETWORK_USE && !XmlSet.FLEX_NETWORK_USE && !XmlSet.SOFT_LOCAL_USE && XmlSet.SOFT_INTERNET_USE && !XmlSet.MERGE_LICENSE && XmlSet.IsSoftServerVisible)
            {
                if (XmlSet.IsFlexLocalVisible && XmlSet.IsFlexLocalEnabled)
                {
                    if (!XmlSet.FLEX_LOCAL_USE)
                        _Target = new SoftNet();
                }
                else
                {
                    _Target = new SoftNet();
                }
            }

            // Merge with HASP network yields Merged with the FLEX server part off. Example:
            // HASP_NETWORK_USE and MERGE_LICENSE on, the rest off, Merged visible and FLEX local
            // hidden gives Merged with IsFLEXServerEnabled false.
            if (!XmlSet.HASP_LOCAL_USE && XmlSet.HASP_NETWORK_USE && !XmlSet.FLEX_NETWORK_USE && !XmlSet.SOFT_LOCAL_USE && !XmlSet.SOFT_INTERNET_USE && XmlSet.MERGE_LICENSE && XmlSet.IsMergedVisible)
            {
                if (XmlSet.IsFlexLocalVisible && XmlSet.IsFlexLocalEnabled)
                {
                    if (!XmlSet.FLEX_LOCAL_USE)
                        _Target = new Merged() { IsFLEXServerEnabled = false };
                }
                else
                {
                    _Target = new Merged() { IsFLEXServerEnabled = false };
                }
            }

            // Merge with FLEX network yields Merged with IsFLEXServerEnabled true.
            if (!XmlSet.HASP_LOCAL_USE && !XmlSet.HASP_NETWORK_USE && XmlSet.FLEX_NETWORK_USE && !XmlSet.SOFT_LOCAL_USE && !XmlSet.SOFT_INTERNET_USE && XmlSet.MERGE_LICENSE && XmlSet.IsMergedVisible)
            {
                if (XmlSet.IsFlexLocalVisible && XmlSet.IsFlexLocalEnabled)
                {
                    if (!XmlSet.FLEX_LOCAL_USE)
                        _Target = new Merged() { IsFLEXServerEnabled = true };
                }
                else
                {
                    _Target = new Merged() { IsFLEXServerEnabled = true };
                }
            }
            // FLEX local is chosen only when all six other use flags are off and FLEX local is
            // visible, enabled and in use.
            if (!XmlSet.HASP_LOCAL_USE && !XmlSet.HASP_NETWORK_USE && !XmlSet.FLEX_NETWORK_USE && !XmlSet.SOFT_LOCAL_USE && !XmlSet.SOFT_INTERNET_USE && !XmlSet.MERGE_LICENSE && XmlSet.IsFlexLocalVisible && XmlSet.IsFlexLocalVisible && XmlSet.IsFlexLocalEnabled && XmlSet.FLEX_LOCAL_USE)
            {
                _Target = new FLEXLocal();
            }

            if (_Target == null)
                return false;

            // List entries of type FLEXServer, FLEXLocal, SoftLocal, SoftNet and Merged are
            // replaced by XmlSet's instances, so edits made through the list land on XmlSet's
            // objects. HASP entries are left as they are. If an XmlSet instance is null, its entry
            // becomes null and the later checks skip it.
            for (int i = 0; i < Model.AvailableTargets.Count; i++)
            {
                if (Model.AvailableTargets[i] != null && Model.AvailableTargets[i].GetType() == typeof(FLEXServer))
                    Model.AvailableTargets[i] = XmlSet.flexServer;
                if (Model.AvailableTargets[i] != null && Model.AvailableTargets[i].GetType() == typeof(FLEXLocal))
                    Model.AvailableTargets[i] = XmlSet.flexLocal;
                if (Model.AvailableTargets[i] != null && Model.AvailableTargets[i].GetType() == typeof(SoftLocal))
                    Model.AvailableTargets[i] = XmlSet.softLocal;
                if (Model.AvailableTargets[i] != null && Model.AvailableTargets[i].GetType() == typeof(SoftNet))
                    Model.AvailableTargets[i] = XmlSet.softNet;
                // The chosen IsFLEXServerEnabled is copied to XmlSet.merged only when Merged was
                // the chosen type; that type check also makes the cast valid.
                if (Model.AvailableTargets[i] != null && Model.AvailableTargets[i].GetType() == typeof(Merged))
                {
                    if (Model.AvailableTargets[i].GetType() == _Target.GetType())
                        XmlSet.merged.IsFLEXServerEnabled = ((Merged)_Target).IsFLEXServerEnabled;

                    Model.AvailableTargets[i] = XmlSet.merged;
                }

                // Selection is by runtime type, so the selected item is the list's instance rather
                // than _Target. If several entries share the type, the last one is selected.
                if (Model.AvailableTargets[i] != null && Model.AvailableTargets[i].GetType() == _Target.GetType())
                    Model.SelectedItem = Model.AvailableTargets[i];
      }

            return true;
        }

        /// <summary>
        /// Creates xml string from UI Settings
        /// </summary>
        /// <returns> Returns xml string</returns>
        internal static string CreateXml(ProtectionSettingsViewModel Model)
        {
            // Builds an ELVOTOR_PROTECTION_PARAMETERS root with an XSDVersion attribute and one
            // GENERAL element. Which attributes GENERAL gets depends on which targets are enabled
            // and visible, and each flag is written as YES or NO.
            XDocument xml = new XDocument();
            xml.Declaration = new XDeclaration("1.0", "UTF-8", null);
            xml.Add(new XElement("ELVOTOR_PROTECTION_PARAMETERS"));
            xml.Root.Add(new XAttribute("XSDVersion", Model.xmlSet.XSDVersion));

            XElement GENERAL = new XElement("GENERAL");

            // With merging enabled, network flags are written here only for servers that are not
            // visible; the later blocks write them only when visible. Each attribute therefore
            // appears once, which matters because adding a duplicate attribute name to an XElement
            // throws.
            if (Model.xmlSet.IsMergedEnabled)
            {
                GENERAL.Add(new XAttribute("MERGE_LICENSE", CheckSetting(Model.xmlSet.MERGE_LICENSE)));

                if (!Model.xmlSet.IsHaspServerVisible)
                {
                    GENERAL.Add(new XAttribute("HASP_NETWORK_USE", CheckSetting(Model.xmlSet.HASP_NETWORK_USE)));
                }

                if (!Model.xmlSet.IsFlexServerVisible)
                {
                    GENERAL.Add(new XAttribute("FLEX_NETWORK_USE", CheckSetting(Model.xmlSet.FLEX_NETWORK_USE)));

                    // A null server name, group name or file path is written as an empty attribute
                    // rather than left out.
                    if (Model.xmlSet.FLEX_NETWORK_SERVER != null)
                        GENERAL.Add(new XAttribute("FLEX_NETWORK_SERVER", Model.xmlSet.FLEX_NETWORK_SERVER));
                    else
                        GENERAL.Add(new XAttribute("FLEX_NETWORK_SERVER", string.Empty));

                    if (Model.xmlSet.FLEX_NETWORK_GROUP_NAME != null)
                        GENERAL.Add(new XAttribute("FLEX_NETWORK_GROUP_NAME", Model.xmlSet.FLEX_NETWORK_GROUP_NAME));
                    else
                        GENERAL.Add(new XAttribute("FLEX_NETWORK_GROUP_NAME", string.Empty));
                }
            }

            // HASP_LOCAL_USE is written in every case, whatever the enabled or visible state.
            GENERAL.Add(new XAttribute("HASP_LOCAL_USE", CheckSetting(Model.xmlSet.HASP_LOCAL_USE)));

            if (Model.xmlSet.IsHaspServerEnabled && Model.xmlSet.IsHaspServerVisible)
            {
                GENERAL.Add(new XAttribute("HASP_NETWORK_USE", CheckSetting(Model.xmlSet.HASP_NETWORK_USE)));
            }

            if (Model.xmlSet.IsFlexServerEnabled && Model.xmlSet.IsFlexServerVisible)
            {
                GENERAL.Add(new XAttribute("FLEX_NETWORK_USE", CheckSetting(Model.xmlSet.FLEX_NETWORK_USE)));

                if (Model.xmlSet.FLEX_NETWORK_SERVER != null)
                    GENERAL.Add(new XAttribute("FLEX_NETWORK_SERVER", Model.xmlSet.FLEX_NETWORK_SERVER));
                else
                    GENERAL.Add(new XAttribute("FLEX_NETWORK_SERVER", string.Empty));

                if (Model.xmlSet.FLEX_NETWORK_GROUP_NAME != null)
                    GENERAL.Add(new XAttribute("FLEX_NETWORK_GROUP_NAME", Model.xmlSet.FLEX_NETWORK_GROUP_NAME));
                else
                    GENERAL.Add(new XAttribute("FLEX_NETWORK_GROUP_NAME", string.Empty));
            }

            // The soft local and soft internet attributes depend only on the enabled flag, not on
            // visibility, and their settings strings are written as they are.
            if (Model.xmlSet.IsSoftLocalEnabled)
            {
                GENERAL.Add(new XAttribute("SOFT_LOCAL_USE", CheckSetting(Model.xmlSet.SOFT_LOCAL_USE)));
                GENERAL.Add(new XAttribute("SOFT_LOCAL_SETTINGS", Model.xmlSet.SOFT_LOCAL_SETTINGS));
            }

            if (Model.xmlSet.IsSoftServerEnabled)
            {
                GENERAL.Add(new XAttribute("SOFT_INTERNET_USE", CheckSetting(Model.xmlSet.SOFT_INTERNET_USE)));
                GENERAL.Add(new XAttribute("SOFT_INTERNET_SETTINGS", Model.xmlSet.SOFT_INTERNET_SETTINGS));
            }
            
            if (Model.xmlSet.IsFlexLocalEnabled && Model.xmlSet.IsFlexLocalVisible)
            {
                GENERAL.Add(new XAttribute("FLEX_LOCAL_USE", CheckSetting(Model.xmlSet.FLEX_LOCAL_USE)));

                if (Model.xmlSet.FLEX_LOCAL_FILE != null)
                    GENERAL.Add(new XAttribute("FLEX_LOCAL_FILE", Model.xmlSet.FLEX_LOCAL_FILE));
                else
                    GENERAL.Add(new XAttribute("FLEX_LOCAL_FILE", string.Empty));
            }

            xml.Root.Add(GENERAL);

            // XDocument.ToString leaves out the declaration, so it is prepended here; no line
            // break separates the two.
            return xml.Declaration.ToString() + xml.ToString();
        }

        /// <summary>
        /// Shows the message about incorrect xml settings
        /// </summary>
        public static void WrongXml(Window parent, IOwnerSupport support, string ApplicationName)
        {
            // Shows the same information message, owned by the parent window when one is given,
            // otherwise through the IOwnerSupport overload.
            if (parent != null)
            {
                SeeMessageBox.SeeMessageBoxHelper.Show(parent,
                SeeCommon.Properties.Resources.ProtectionSettingsCtrl_IncorrectXMLSettingsInfo,
                ApplicationName,
                 MessageBoxButton.OK,
                 SeeMessageBox.EIconType.eIconInformation);
            }
            else
            {
                SeeMessageBox.SeeMessageBoxHelper.Show(support,
                SeeCommon.Properties.Resources.ProtectionSettingsCtrl_IncorrectXMLSettingsInfo,
                ApplicationName,
                 MessageBoxButton.OK,
                 SeeMessageBox.EIconType.eIconInformation);
            }
        }

        /// <summary>
        /// Maps true to "YES" and false to "NO", the form used by every flag attribute in
        /// CreateXml.
        /// </summary>
        public static string CheckSetting(bool value)
        {
            if (value == true)
                return "YES";
            else
                return "NO";

        }
    }

    /// <summary>
    /// Working Mode data class for software local ComboBoxValue
    /// </summary>
    public class WorkingModeData
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public WorkingModeData(string A_Name, EWorkingMode A_Value)
        {
            // Pairs a display name with its EWorkingMode value, one entry per working mode choice.
            Name = A_Name;
            Value = A_Value;
        }

        public string Name { get; set; }
        public EWorkingMode Value { get; set; }
    }

    #region BaseTarget
    /// <summary>
    /// Base class for all protection targets
    /// </summary>
    public abstract class BaseTarget : NotifyPropertyChangedImpl
    {
        /// <summary>
        /// Targets raise change notifications through the inherited NotifyPropertyChanged.
        /// ChooseItem tells targets apart by exact runtime type, so a subclass of a target would
        /// not match its base type there.
        /// </summary>
        protected BaseTarget()
        {

        }
    }
    #endregion

    #region HASPLocal
    /// <summary>
    /// HASP Target representation
    /// </summary>
    public class HASPLocal : BaseTarget
    {
        /// <summary>
        /// Name is read from resources on each access, so it follows the current UI language.
        /// </summary>
        public string Name { get { return SeeCommon.Properties.Resources.ProtectionSettingsCtrl_HASPlocal; } }
    }
    #endregion

    #region HASPServer
    /// <summary>
    /// HASPServer Target representation.
    /// </summary>
    public class HASPServer : BaseTarget
    {
        public string Name { get { return SeeCommon.Properties.Resources.ProtectionSettingsCtrl_HASPserver; } }
    }
    #endregion

    #region FLEXLocal
    /// <summary>
    /// FLEX Target representation.
    /// </summary>
    public class FLEXLocal : BaseTarget
    {
        private string _FilePath;

        public string Name { get { return SeeCommon.Properties.Resources.ProtectionSettingsCtrl_FLEXlocal; } }
        public string FilePath
        {
            get { return _FilePath; }
            set
            {
                _FilePath = value;
                NotifyPropertyChanged("FilePath");
            }
        }
    }
    #endregion

    #region FLEXServer
    /// <summary>
    /// FLEXServer Target representation.
    /// </summary>
    public class FLEXServer : BaseTarget
    {
        private string _ServerName;
        private string _GroupName;

        public string Name { get { return SeeCommon.Properties.Resources.ProtectionSettingsCtrl_FLEXserver; } }
        public string ServerName
        {
            get { return _ServerName; }
            set
            {
                _ServerName = value;
                NotifyPropertyChanged("ServerName");
            }
        }
        public string GroupName
        {
            get { return _GroupName; }
            set
            {
                _GroupName = value;
                NotifyPropertyChanged("GroupName");
            }
        }
    }
    #endregion

    #region SoftNet
    /// <summary>
    /// SoftNet Target representation.
    /// </summary>
    public class SoftNet : BaseTarget
    {
        #region Members
        /// <summary>
        /// Port starts at "80" and ServerName at a preset default value.
        /// </summary>
        private string _Port = "80";
        private string _ServerName = "http://www.activation.example";
        private string _PCLicID;
        private string _SerialNo;
        private string _Pswd;
        private string _EMail;
        private bool _ReleaseLicensesWhenClosingApp;
        private ProxySettings _proxySet;
        #endregion

        public string Name { get { return SeeCommon.Properties.Resources.ProtectionSettingsCtrl_SoftNet; } }
        /// <summary>
        /// Keeps any value that int.TryParse accepts, which includes a sign or surrounding spaces.
        /// Otherwise it keeps only the leading digits, so "8080x" becomes "8080" and "x80" becomes
        /// empty. A digit string too long for int fails the parse but is kept whole by the digit
        /// loop.
        /// </summary>
        public string Port
        {
            get { return _Port; }
            set
            {
                int port;

                if (int.TryParse(value, out port))
                    _Port = value;
                else
                {
                    string nstr = string.Empty;
                    string v = value;

                    foreach (char c in v)
                    {
                        if (char.IsDigit(c))
                        {
                            nstr += c;
                        }
                        else
                            break;
                    }
                    _Port = nstr;
                }

                NotifyPropertyChanged("Port");

            }
        }
        /// <summary>
        /// ServerName and PCLicID store the value without raising a change notification, so views
        /// bound to them only see changes when they read again.
        /// </summary>
        public string ServerName
        {
            get { return _ServerName; }
            set
            {
                _ServerName = value;
            }
        }
        public string PCLicID
        {
            get { return _PCLicID; }
            set
            {
                _PCLicID = value;
            }
        }
        public string SerialNo
        {
            get { return _SerialNo; }
            set
            {
                _SerialNo = value;
                NotifyPropertyChanged("SerialNo");
            }
        }
        public string Password
        {
            get { return _Pswd; }
            set
            {
                _Pswd = value;
                NotifyPropertyChanged("Password");
            }
        }
        public string EMail
        {
            get { return _EMail; }
            set
            {
                _EMail = value;
                NotifyPropertyChanged("EMail");
            }
        }
        public bool ReleaseLicensesWhenClosingApp
        {
            get { return _ReleaseLicensesWhenClosingApp; }
            set
            {
                _ReleaseLicensesWhenClosingApp = value;
                NotifyPropertyChanged("ReleaseLicensesWhenClosingApp");
            }
        }

        public ProxySettings proxySet
        {
            get { return _proxySet; }
            set
            {
                _proxySet = value;
                NotifyPropertyChanged("ProxySettings");
            }
        }
    }
    #endregion

    #region SoftLocal
    /// <summary>
    /// SoftLocal Target representation.
    /// </summary>
    public class SoftLocal : BaseTarget
    {
        #region Members
        private string _Port = "80";
        private string _ServerName;
        private string _PCLicID;
        private string _SerialNo;
        private string _Pswd;
        private string _EMail;
        /// <summary>
        /// The working mode list starts with the online entry, then the offline one.
        /// SelectedWorkingMode starts null until something sets it.
        /// </summary>
        private List<WorkingModeData> _WorkingModes = new List<WorkingModeData>(){new WorkingModeData(SeeCommon.Properties.Resources.ProtectionSettingsCtrl_WorkingMode_OnLine, EWorkingMode.eOnLine),
                                                                                new WorkingModeData(SeeCommon.Properties.Resources.ProtectionSettingsCtrl_WorkingMode_OffLine, EWorkingMode.eOffLine)};
        private WorkingModeData _SelectedWorkingMode;
        private string _OffLineDuration = "30";
        private bool _ReleaseLicensesWhenClosingApp;
        #endregion
        public string Name { get { return SeeCommon.Properties.Resources.ProtectionSettingsCtrl_SoftLocal; } }
        /// <summary>
        /// Port is filtered the same way as in SoftNet: a parseable value is kept, otherwise only
        /// its leading digits are.
        /// </summary>
        public string Port
        {
            get { return _Port; }
            set
            {
                NotifyPropertyChanged("Port");
                int port;

                if (int.TryParse(value, out port))
                    _Port = value;
                else
                {
                    string nstr = string.Empty;
                    string v = value;

                    foreach (char c in v)
                    {
                        if (char.IsDigit(c))
                        {
                            nstr += c;
                        }
                        else
                            break;
                    }
                    _Port = nstr;
                }

                NotifyPropertyChanged("Port");
            }
        }
        public string ServerName
        {
            get { return _ServerName; }
            set
            {
                _ServerName = value;
                NotifyPropertyChanged("ServerName");
            }
        }
        public string PCLicID
        {
            get { return _PCLicID; }
            set
            {
                _PCLicID = value;
            }
        }
        public string SerialNo
        {
            get { return _SerialNo; }
            set
            {
                _SerialNo = value;
                NotifyPropertyChanged("SerialNo");
            }
        }
        public string Password
        {
            get { return _Pswd; }
            set
            {
                _Pswd = value;
                NotifyPropertyChanged("Password");
            }
        }
        public string EMail
        {
            get { return _EMail; }
            set
            {
                _EMail = value;
                NotifyPropertyChanged("EMail");
            }
        }
        public List<WorkingModeData> WorkingModes
        {
            get { return _WorkingModes; }
            set
            {
                _WorkingModes = value;
                NotifyPropertyChanged("WorkingModes");
            }
        }
        public WorkingModeData SelectedWorkingMode
        {
            get { return _SelectedWorkingMode; }
            set
            {
                _SelectedWorkingMode = value;
                NotifyPropertyChanged("SelectedWorkingMode");
        }
        }
        /// <summary>
        /// OffLineDuration starts at "30" and uses the same digit filtering as Port, so "45min"
        /// becomes "45" and "min" becomes empty.
        /// </summary>
        public string OffLineDuration
        {
            get { return _OffLineDuration; }
            set
            {
                NotifyPropertyChanged("OffLineDuration");
                int offLineDuration;

                if (int.TryParse(value, out offLineDuration))
                    _OffLineDuration = value;
                else
                {
                    string nstr = string.Empty;
                    string v = value;

                    foreach (char c in v)
                    {
                        if (char.IsDigit(c))
                        {
                            nstr += c;
                        }
                        else
                            break;
                    }
                    _OffLineDuration = nstr;
                }

                NotifyPropertyChanged("OffLineDuration");
       }
        }
        public bool ReleaseLicensesWhenClosingApp
        {
            get { return _ReleaseLicensesWhenClosingApp; }
            set
            {
                _ReleaseLicensesWhenClosingApp = value;
                NotifyPropertyChanged("ReleaseLicensesWhenClosingApp");
       }
        }
    }
    #endregion

    #region Merged
    /// <summary>
    /// ChooseItem sets IsFLEXServerEnabled to true when merging pairs with FLEX network, and to
    /// false when it pairs with HASP network.
    /// </summary>
    public class Merged : BaseTarget
    {
        private bool _IsFLEXServerEnabled;
        private string _ServerName;
        private string _GroupName;

        public string Name { get { return SeeCommon.Properties.Resources.ProtectionSettingsCtrl_Merged; } }
        public string ServerName
        {
            get { return _ServerName; }
            set
            {
                _ServerName = value;
                NotifyPropertyChanged("ServerName");
            }
        }
        public string GroupName
        {
            get { return _GroupName; }
            set
            {
                _GroupName = value;
                NotifyPropertyChanged("GroupName");
            }
        }
        public bool IsFLEXServerEnabled
        {
            get { return _IsFLEXServerEnabled; }
            set
            {
                _IsFLEXServerEnabled = value;
                NotifyPropertyChanged("IsFLEXServerEnabled");
            }
        }
    }
    #endregion

    }
