/*
 * Converts between protection settings and the view model used to pick a license target.
 * ChooseItem reads the USE and visibility flags of an XmlSettings object and decides which kind of
 * target is active. It then puts the target instances held by XmlSettings into the model's list of
 * available targets and selects the matching one. CreateXml goes the other way and writes the
 * settings back as an XML string whose attributes depend on which options are enabled and visible.
 * The BaseTarget subclasses are the list entries; the editable ones raise property-change
 * notifications and filter numeric text when it is assigned.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Windows;
using ProtectionSettingsViewModel = SeeCommon.ProtectionConfigControl.Parsing.ProtectionSettingsViewModel;

namespace SeeCommon.ProtectionConfigControl
{
    class ProtectionSettingsParser
    {
        /// <summary>
        /// Returns true after updating the model. SelectedItem is cleared first, so it ends null
        /// unless some list entry has the same runtime type as the chosen target.
        /// </summary>
        internal static bool ChooseItem(XmlSettings XmlSet, ProtectionSettingsViewModel Model)
        {
            Model.SelectedItem = null;
            // This default stays when no flag pattern below matches, for example when all six USE
            // flags are false and FLEX local is not in use.
            BaseTarget Item = new HASPLocal();

            #region Choose protection type

            // Each block needs one exact pattern of the six flags HASP_LOCAL_USE,
            // HASP_NETWORK_USE, FLEX_NETWORK_USE, SOFT_LOCAL_USE, SOFT_INTERNET_USE and
            // MERGE_LICENSE, plus that target's visibility, so at most one block assigns. When
            // FLEX local is visible and enabled, a block assigns only if FLEX_LOCAL_USE is false;
            // otherwise the default stays.
            if (XmlSet.HASP_LOCAL_USE && !XmlSet.HASP_NETWORK_USE && !XmlSet.FLEX_NETWORK_USE && !XmlSet.SOFT_LOCAL_USE && !XmlSet.SOFT_INTERNET_USE && !XmlSet.MERGE_LICENSE && XmlSet.IsHaspLocalVisible)
            {
                if (XmlSet.IsFlexLocalVisible && XmlSet.IsFlexLocalEnabled)
                {
                    if (!XmlSet.FLEX_LOCAL_USE)
                        Item = new HASPLocal();
                }
                else
                {
                    Item = new HASPLocal();
                }
            }

            if (!XmlSet.HASP_LOCAL_USE && XmlSet.HASP_NETWORK_USE && !XmlSet.FLEX_NETWORK_USE && !XmlSet.SOFT_LOCAL_USE && !XmlSet.SOFT_INTERNET_USE && !XmlSet.MERGE_LICENSE && XmlSet.IsHaspServerVisible)
            {
                if (XmlSet.IsFlexLocalVisible && XmlSet.IsFlexLocalEnabled)
                {
                    if (!XmlSet.FLEX_LOCAL_USE)
                        Item = new HASPServer();
                }
                else
                {
                    Item = new HASPServer();
                }
            }

            if (!XmlSet.HASP_LOCAL_USE && !XmlSet.HASP_NETWORK_USE && XmlSet.FLEX_NETWORK_USE && !XmlSet.SOFT_LOCAL_USE && !XmlSet.SOFT_INTERNET_USE && !XmlSet.MERGE_LICENSE && XmlSet.IsFlexServerVisible)
            {
                if (XmlSet.IsFlexLocalVisible && XmlSet.IsFlexLocalEnabled)
                {
                    if (!XmlSet.FLEX_LOCAL_USE)
                        Item = new FLEXServer();
                }
                else
                {
                    Item = new FLEXServer();
                }
            }

            if (!XmlSet.HASP_LOCAL_USE && !XmlSet.HASP_NETWORK_USE && !XmlSet.FLEX_NETWORK_USE && XmlSet.SOFT_LOCAL_USE && !XmlSet.SOFT_INTERNET_USE && !XmlSet.MERGE_LICENSE && XmlSet.IsSoftLocalVisible)
            {
                if (XmlSet.IsFlexLocalVisible && XmlSet.IsFlexLocalEnabled)
                {
                    if (!XmlSet.FLEX_LOCAL_USE)
                        Item = new SoftLocal();
                }
                else
                {
                    Item = new SoftLocal();
                }
            }

            if (!XmlSet.HASP_LOCAL_USE && !XmlSet.HASP_NETWORK_USE && !XmlSet.FLEX_NETWORK_USE && !XmlSet.SOFT_LOCAL_USE && XmlSet.SOFT_INTERNET_USE && !XmlSet.MERGE_LICENSE && XmlSet.IsSoftServerVisible)
            {
                if (XmlSet.IsFlexLocalVisible && XmlSet.IsFlexLocalEnabled)
                {
                    if (!XmlSet.FLEX_LOCAL_USE)
                        Item = new SoftNet();
                }
                else
                {
                    Item = new SoftNet();
                }
            }

            // Merged is chosen when HASP_NETWORK_USE comes with MERGE_LICENSE. Example:
            // MERGE_LICENSE and HASP_NETWORK_USE true, the other USE flags false, IsMergedVisible
            // true and FLEX local not visible gives Merged with IsFLEXServerEnabled false.
            if (!XmlSet.HASP_LOCAL_USE && XmlSet.HASP_NETWORK_USE && !XmlSet.FLEX_NETWORK_USE && !XmlSet.SOFT_LOCAL_USE && !XmlSet.SOFT_INTERNET_USE && XmlSet.MERGE_LICENSE && XmlSet.IsMergedVisible)
            {
                if (XmlSet.IsFlexLocalVisible && XmlSet.IsFlexLocalEnabled)
                {
                    if (!XmlSet.FLEX_LOCAL_USE)
                        Item = new Merged { IsFLEXServerEnabled = false };
                }
                else
                {
                    Item = new Merged { IsFLEXServerEnabled = false };
                }
            }

            // Same as the block above, with FLEX_NETWORK_USE in place of HASP_NETWORK_USE, so the
            // merged target is marked with its FLEX server part on.
            if (!XmlSet.HASP_LOCAL_USE && !XmlSet.HASP_NETWORK_USE && XmlSet.FLEX_NETWORK_USE && !XmlSet.SOFT_LOCAL_USE && !XmlSet.SOFT_INTERNET_USE && XmlSet.MERGE_LICENSE && XmlSet.IsMergedVisible)
            {
                if (XmlSet.IsFlexLocalVisible && XmlSet.IsFlexLocalEnabled)
                {
                    if (!XmlSet.FLEX_LOCAL_USE)
                        Item = new Merged { IsFLEXServerEnabled = true };
                }
                else
                {
                    Item = new Merged { IsFLEXServerEnabled = true };
                }
            }

            // FLEX local is chosen only when all six USE flags are false and FLEX local is
            // visible, enabled and in use.
            if (!XmlSet.HASP_LOCAL_USE && !XmlSet.HASP_NETWORK_USE && !XmlSet.FLEX_NETWORK_USE && !XmlSet.SOFT_LOCAL_USE && !XmlSet.SOFT_INTERNET_USE && !XmlSet.MERGE_LICENSE && XmlSet.IsFlexLocalVisible && XmlSet.IsFlexLocalEnabled && XmlSet.FLEX_LOCAL_USE)
            {
                Item = new FLEXLocal();
            }

            if (Item == null)
                return false;

            // Replaces the list's FLEXServer, FLEXLocal, SoftLocal, SoftNet and Merged entries
            // with the instances held by XmlSet, so edits made through the list land in those
            // instances. HASPLocal and HASPServer entries are kept as they are. Matching uses the
            // exact runtime type, not inheritance.
            for (int i = 0; i < Model.AvailableTargets.Count; i++)
            {
                if (Model.AvailableTargets[i].GetType() == typeof(FLEXServer))
                {
                    Model.AvailableTargets[i] = XmlSet.flexServer;
                }

                if (Model.AvailableTargets[i].GetType() == typeof(FLEXLocal))
                {
                    Model.AvailableTargets[i] = XmlSet.flexLocal;
                }

                if (Model.AvailableTargets[i].GetType() == typeof(SoftLocal))
                {
                    Model.AvailableTargets[i] = XmlSet.softLocal;
                }

                if (Model.AvailableTargets[i].GetType() == typeof(SoftNet))
                {
                    Model.AvailableTargets[i] = XmlSet.softNet;
                }

                if (Model.AvailableTargets[i].GetType() == typeof(Merged))
                {
                    // The FLEX server flag is copied onto XmlSet.merged only when Merged is the
                    // chosen kind; otherwise that instance keeps its current value.
                    if (Model.AvailableTargets[i].GetType() == Item.GetType())
                    {
                        XmlSet.merged.IsFLEXServerEnabled = ((Merged)Item).IsFLEXServerEnabled;
                    }
                    Model.AvailableTargets[i] = XmlSet.merged;
                }

                // The XmlSet instance just put in place may be null, hence the check. Selection
                // compares types because Item is a new object, so the selected entry is the list's
                // own instance; if several entries share the type, the last one wins.
                if (Model.AvailableTargets[i] != null)
                {
                    if (Model.AvailableTargets[i].GetType() == Item.GetType())
                        Model.SelectedItem = Model.AvailableTargets[i];
                }
            }

            #endregion Choose protection type

            return true;
        }

        /// <summary>
        /// Builds a new document on each call from Model.xmlSet alone and adds all attributes to
        /// one GENERAL element under the root. Booleans are written as YES or NO through
        /// CheckSetting.
        /// </summary>
        internal static string CreateXml(ProtectionSettingsViewModel Model)
        {
            XDocument Doc = new XDocument();
            Doc.Declaration = new XDeclaration("1.0", "UTF-8", null);
            Doc.Add(new XElement("ZENSADEX-ELRABEX_PROTECTION_PARAMETERS"));
            // XSDVersion is copied unchanged from the settings.
            Doc.Root.Add(new XAttribute("XSDVersion", Model.xmlSet.XSDVersion));

            XElement General = new XElement("GENERAL");

            #region Save an saved point into an xml document

            // When merging is enabled, HASP_NETWORK_USE and the FLEX network attributes are
            // written here only if their server entries are hidden, while the later blocks write
            // them only if visible. The opposite visibility tests keep each name from being added
            // twice, which XElement.Add would reject with an exception.
            if (Model.xmlSet.IsMergedEnabled)
            {
                General.Add(
                    new XAttribute("MERGE_LICENSE", CheckSetting(Model.xmlSet.MERGE_LICENSE)));

                if (!Model.xmlSet.IsHaspServerVisible)
                {
                    General.Add(
                        new XAttribute("HASP_NETWORK_USE", CheckSetting(Model.xmlSet.HASP_NETWORK_USE)));
                }

                if (!Model.xmlSet.IsFlexServerVisible)
                {
                    General.Add(
                        new XAttribute("FLEX_NETWORK_USE", CheckSetting(Model.xmlSet.FLEX_NETWORK_USE)));

                    // A null server or group name is written as an empty attribute rather than
                    // left out, so both attributes are always present in this branch.
                    if (Model.xmlSet.FLEX_NETWORK_SERVER != null)
                    {
                        General.Add(
                            new XAttribute("FLEX_NETWORK_SERVER", Model.xmlSet.FLEX_NETWORK_SERVER));
                    }
                    else
                    {
                        General.Add(
                            new XAttribute("FLEX_NETWORK_SERVER", string.Empty));
                    }

                    if (Model.xmlSet.FLEX_NETWORK_GROUP_NAME != null)
                    {
                        General.Add(
                            new XAttribute("FLEX_NETWORK_GROUP_NAME", Model.xmlSet.FLEX_NETWORK_GROUP_NAME));
                    }
                    else
                    {
                        General.Add(
                            new XAttribute("FLEX_NETWORK_GROUP_NAME", string.Empty));
                    }
                }
            }

            // HASP_LOCAL_USE is the only flag written in every case.
            General.Add(
                new XAttribute("HASP_LOCAL_USE", CheckSetting(Model.xmlSet.HASP_LOCAL_USE)));

            // Outside the merged branch above, the network HASP and FLEX settings are written only
            // for server targets that are both enabled and visible; otherwise they are left out of
            // the XML.
            if (Model.xmlSet.IsHaspServerEnabled && Model.xmlSet.IsHaspServerVisible)
            {
                General.Add(
                    new XAttribute("HASP_NETWORK_USE", CheckSetting(Model.xmlSet.HASP_NETWORK_USE)));
            }

            if (Model.xmlSet.IsFlexServerEnabled && Model.xmlSet.IsFlexServerVisible)
            {
                General.Add(
                    new XAttribute("FLEX_NETWORK_USE", CheckSetting(Model.xmlSet.FLEX_NETWORK_USE)));

                if (Model.xmlSet.FLEX_NETWORK_SERVER != null)
                {
                    General.Add(
                        new XAttribute("FLEX_NETWORK_SERVER", Model.xmlSet.FLEX_NETWORK_SERVER));
                }
                else
                {
                    General.Add(
                        new XAttribute("FLEX_NETWORK_SERVER", string.Empty));
                }

                if (Model.xmlSet.FLEX_NETWORK_GROUP_NAME != null)
                {
                    General.Add(
                        new XAttribute("FLEX_NETWORK_GROUP_NAME", Model.xmlSet.FLEX_NETWORK_GROUP_NAME));
                }
                else
                {
                    General.Add(
                        new XAttribute("FLEX_NETWORK_GROUP_NAME", string.Empty));
                }
            }

            // Each soft target writes its USE flag and its settings string together, and only when
            // that target is enabled; visibility is not checked here.
            if (Model.xmlSet.IsSoftLocalEnabled)
            {
                General.Add(
                    new XAttribute("SOFT_LOCAL_USE", CheckSetting(Model.xmlSet.SOFT_LOCAL_USE)));

                General.Add(
                    new XAttribute("SOFT_LOCAL_SETTINGS", Model.xmlSet.SOFT_LOCAL_SETTINGS));
            }

            if (Model.xmlSet.IsSoftServerEnabled)
            {
                General.Add(
                    new XAttribute("SOFT_INTERNET_USE", CheckSetting(Model.xmlSet.SOFT_INTERNET_USE)));

                General.Add(
                    new XAttribute("SOFT_INTERNET_SETTINGS", Model.xmlSet.SOFT_INTERNET_SETTINGS));
            }

            // FLEX_LOCAL_FILE falls back to an empty string when no file is set.
            if (Model.xmlSet.IsFlexLocalEnabled && Model.xmlSet.IsFlexLocalVisible)
            {
                General.Add(
                    new XAttribute("FLEX_LOCAL_USE", CheckSetting(Model.xmlSet.FLEX_LOCAL_USE)));

                if (Model.xmlSet.FLEX_LOCAL_FILE != null)
                {
                    General.Add(
                        new XAttribute("FLEX_LOCAL_FILE", Model.xmlSet.FLEX_LOCAL_FILE));
                }
                else
                {
                    General.Add(
                        new XAttribute("FLEX_LOCAL_FILE", string.Empty));
                }
            }

            Doc.Root.Add(General);

            #endregion Save an saved point into an xml document

            // XDocument.ToString leaves out the declaration, so the declaration is put in front to
            // get the full text.
            return (Doc.Declaration.ToString() + Doc.ToString());
        }

        /// <summary>
        /// Shows the incorrect-settings message, owned by the parent window when one is given and
        /// by the IOwnerSupport object otherwise.
        /// </summary>
        public static void WrongXml(Window parent, IOwnerSupport support, string ApplicationName)
        {
            if (parent != null)
            {
                SeeCommon.SeeMessageBox.SeeMessageBoxHelper.Show(
                    parent,
                    Properties.Resources.ProtectionSettingsCtrl_IncorrectXMLSettingsInfo, ApplicationName,
                MessageBoxButton.OK, SeeCommon.SeeMessageBox.EIconType.eIconInformation, 0);
            }
            else
            {
                SeeCommon.SeeMessageBox.SeeMessageBoxHelper.Show(
                    support,
                    Properties.Resources.ProtectionSettingsCtrl_IncorrectXMLSettingsInfo, ApplicationName,
                MessageBoxButton.OK, SeeCommon.SeeMessageBox.EIconType.eIconInformation, 0);
            }
        }

        /// <summary>
        /// Maps true to "YES" and false to "NO", the values CreateXml writes for every USE flag and
        /// for MERGE_LICENSE.
        /// </summary>
        public static string CheckSetting(bool value)
        {
            if (value)
                return "YES";
            else
                return "NO";
        }
    }

    /// <summary>
    /// Pairs a display name with a working mode value; SoftLocal uses these as the items of its
    /// mode list.
    /// </summary>
    public class WorkingModeData
    {
        public WorkingModeData(string A_Name, EWorkingMode A_Value)
        {
            Name = A_Name;
            Value = A_Value;
        }
        public string Name { get; set; }
        public EWorkingMode Value { get; set; }
    }

    /// <summary>
    /// Common base for every selectable target. ChooseItem compares list entries by exact subclass
    /// type, so each kind needs its own class.
    /// </summary>
    public abstract class BaseTarget : NotifyPropertyChangedImpl
    {
        protected BaseTarget()
        {
        }
    }

    public class HASPLocal : BaseTarget
    {
        public string Name { get { return Properties.Resources.ProtectionSettingsCtrl_HASPlocal; } }
    }

    public class HASPServer : BaseTarget
    {
        public string Name { get { return Properties.Resources.ProtectionSettingsCtrl_HASPserver; } }
    }

    public class FLEXLocal : BaseTarget
    {
        string _FilePath;

        public string Name { get { return Properties.Resources.ProtectionSettingsCtrl_FLEXlocal; } }
        public string FilePath { get { return _FilePath; } set { _FilePath = value; NotifyPropertyChanged("FilePath"); } }
    }

    public class FLEXServer : BaseTarget
    {
        string _ServerName;
        string _GroupName;

        public string Name { get { return Properties.Resources.ProtectionSettingsCtrl_FLEXserver; } }
        public string ServerName { get { return _ServerName; } set { _ServerName = value; NotifyPropertyChanged("ServerName"); } }
        public string GroupName { get { return _GroupName; } set { _GroupName = value; NotifyPropertyChanged("GroupName"); } }
    }

    public class SoftNet : BaseTarget
    {
        /// <summary>
        /// Defaults used until other values are assigned.
        /// </summary>
        string _Port       = "80";
        string _ServerName = "http://www.activation-host.example";
        string _PCLicID;
        string _SerialNo;
        string _Pswd;
        string _EMail;
        bool _ReleaseLicensesWhenClosingApp;
        SeeCommon.ProxySettingsDlg.ProxySettings _proxySet;

        public string Name { get { return Properties.Resources.ProtectionSettingsCtrl_SoftNet; } }
        /// <summary>
        /// Keeps any text that Int32.TryParse accepts; otherwise it keeps only the leading run of
        /// digits. Examples: "8080" is stored as is, "80ab1" becomes "80" and "ab" becomes an empty
        /// string. A digit string too large for Int32 fails the parse but passes the digit loop
        /// whole, so it is stored unchanged. Signed text such as "-5" parses and is kept.
        /// </summary>
        public string Port
        {
            get { return _Port; }
            set
            {
                int iPort = 0;
                if (Int32.TryParse(value, out iPort))
                {
                    _Port = value;
                }
                else
                {
                    string strPort = string.Empty;
                    foreach (char c in value)
                    {
                        if (!Char.IsDigit(c))
                        {
                            break;
                        }
                        strPort += c;
                    }
                    _Port = strPort;
                }
                NotifyPropertyChanged("Port");
            }
        }
        /// <summary>
        /// ServerName and PCLicID raise no change notification, so bound views are not told when
        /// code sets them.
        /// </summary>
        public string ServerName { get { return _ServerName; } set { _ServerName = value; } }
        public string PCLicID { get { return _PCLicID; } set { _PCLicID = value; } }
        public string SerialNo { get { return _SerialNo; } set { _SerialNo = value; NotifyPropertyChanged("SerialNo"); } }
        public string Password { get { return _Pswd; } set { _Pswd = value; NotifyPropertyChanged("Password"); } }
        public string EMail { get { return _EMail; } set { _EMail = value; NotifyPropertyChanged("EMail"); } }
        public bool ReleaseLicensesWhenClosingApp { get { return _ReleaseLicensesWhenClosingApp; } set { _ReleaseLicensesWhenClosingApp = value; NotifyPropertyChanged("ReleaseLicensesWhenClosingApp"); } }
        public SeeCommon.ProxySettingsDlg.ProxySettings proxySet { get { return _proxySet; } set { _proxySet = value; NotifyPropertyChanged("ProxySettings"); } }
    }
    public class SoftLocal : BaseTarget
    {
        string _ServerName;
        string _PCLicID;
        string _SerialNo;
        string _Pswd;
        string _EMail;
        string _Port = "80";
        /// <summary>
        /// Starts with an online entry and an offline entry; SelectedWorkingMode stays null until
        /// it is assigned.
        /// </summary>
        List<WorkingModeData> _WorkingModes = new List<WorkingModeData>() { new WorkingModeData(Properties.Resources.ProtectionSettingsCtrl_WorkingMode_OnLine, EWorkingMode.eOnLine), new WorkingModeData(Properties.Resources.ProtectionSettingsCtrl_WorkingMode_OffLine, EWorkingMode.eOffLine) };
        WorkingModeData _SelectedWorkingMode;
        string _OffLineDuration = "30";
        bool _ReleaseLicensesWhenClosingApp;

        public string Name { get { return Properties.Resources.ProtectionSettingsCtrl_SoftLocal; } }
        /// <summary>
        /// Filters the same way as SoftNet.Port: text that parses whole is kept, and anything else
        /// is cut at its first non-digit.
        /// </summary>
        public string Port
        {
            get { return _Port; }
            set
            {
                NotifyPropertyChanged("Port");
                int iPort = 0;
                if (Int32.TryParse(value, out iPort))
                {
                    _Port = value;
                }
                else
                {
                    string strPort = string.Empty;
                    foreach (char c in value)
                    {
                        if (!Char.IsDigit(c))
                        {
                            break;
                        }
                        strPort += c;
                    }
                    _Port = strPort;
                }
                NotifyPropertyChanged("Port");
            }
        }
        public string ServerName { get { return _ServerName; } set { _ServerName = value; NotifyPropertyChanged("ServerName"); } }
        public string PCLicID { get { return _PCLicID; } set { _PCLicID = value; } }
        public string SerialNo { get { return _SerialNo; } set { _SerialNo = value; NotifyPropertyChanged("SerialNo"); } }
        public string Password { get { return _Pswd; } set { _Pswd = value; NotifyPropertyChanged("Password"); } }
        public string EMail { get { return _EMail; } set { _EMail = value; NotifyPropertyChanged("EMail"); } }
        public List<WorkingModeData> WorkingModes { get { return _WorkingModes; } set { _WorkingModes = value; NotifyPropertyChanged("WorkingModes"); } }
        public WorkingModeData SelectedWorkingMode { get { return _SelectedWorkingMode; } set { _SelectedWorkingMode = value; NotifyPropertyChanged("SelectedWorkingMode"); } }
        /// <summary>
        /// Filtered like Port; for example, "45 days" fails the parse and is stored as "45".
        /// </summary>
        public string OffLineDuration
        {
            get { return _OffLineDuration; }
            set
            {
                NotifyPropertyChanged("OffLineDuration");
                int iDuration = 0;
                if (Int32.TryParse(value, out iDuration))
                {
                    _OffLineDuration = value;
                }
                else
                {
                    string strDuration = string.Empty;
                    foreach (char c in value)
                    {
                        if (!Char.IsDigit(c))
                        {
                            break;
                        }
                        strDuration += c;
                    }
                    _OffLineDuration = strDuration;
                }
                NotifyPropertyChanged("OffLineDuration");
            }
        }
        public bool ReleaseLicensesWhenClosingApp { get { return _ReleaseLicensesWhenClosingApp; } set { _ReleaseLicensesWhenClosingApp = value; NotifyPropertyChanged("ReleaseLicensesWhenClosingApp"); } }
    }
    /// <summary>
    /// Merged target; ChooseItem sets IsFLEXServerEnabled according to which network flag came with
    /// MERGE_LICENSE.
    /// </summary>
    public class Merged : BaseTarget
    {
        bool _IsFLEXServerEnabled;
        string _ServerName;
        string _GroupName;

        public string Name { get { return Properties.Resources.ProtectionSettingsCtrl_Merged; } }
        public string ServerName { get { return _ServerName; } set { _ServerName = value; NotifyPropertyChanged("ServerName"); } }
        public string GroupName { get { return _GroupName; } set { _GroupName = value; NotifyPropertyChanged("GroupName"); } }
        public bool IsFLEXServerEnabled { get { return _IsFLEXServerEnabled; } set { _IsFLEXServerEnabled = value; NotifyPropertyChanged("IsFLEXServerEnabled"); } }
    }
}
