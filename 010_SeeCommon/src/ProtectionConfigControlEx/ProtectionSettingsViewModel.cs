/*
 * Holds the protection-method data classes and the static helpers that move settings between an
 * XmlSettings object and the settings view model. ChooseItem reads the *_USE flags and visibility
 * switches to decide which method is current. It then puts the XmlSettings-owned target instances
 * into the model's AvailableTargets list and selects the one of the chosen type. CreateXml goes
 * the other way, writing flags as YES/NO and server, file and soft settings as string attributes
 * on one GENERAL element under the root. The BaseTarget subclasses are the selectable methods;
 * each has a localized Name, and most settable properties raise change notifications.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Windows;
using SeeCommon.ProxySettingsDlg;
using SeeCommon.SeeMessageBox;
using SeeCommon.Properties;
using ProtectionSettingsViewModel = SeeCommon.ProtectionSettingsControl.ProtectionSettingsViewModel;

namespace SeeCommon.ProtectionConfigControlEx
{
    /// <summary>
    /// Stateless helpers; every member is static and works only on the objects passed in.
    /// </summary>
    internal class ProtectionSettingsParser
    {
        #region ChooseItem(ProtectionSettingsViewModel Model)
        /// <summary>
        /// Starts from HASPLocal and replaces it when exactly one method flag is set and that
        /// method is visible. MERGE_LICENSE counts together with exactly one network flag, HASP or
        /// FLEX. Each of those cases is skipped when FLEX local is visible, enabled and in use.
        /// Example: only SOFT_LOCAL_USE is true, IsSoftLocalVisible is true and FLEX local is
        /// hidden, so the result is SoftLocal. A combination that matches no case keeps HASPLocal.
        /// </summary>
        internal static bool ChooseItem(XmlSettings XmlSet, ProtectionSettingsViewModel Model)
        {
            // Cleared first, so that if no list entry has the chosen type, nothing stays selected
            // from an earlier call.
            Model.SelectedItem = null;
            BaseTarget item = new HASPLocal();
            if (XmlSet.HASP_LOCAL_USE && !XmlSet.HASP_NETWORK_USE && !XmlSet.FLEX_NETWORK_USE && !XmlSet.SOFT_LOCAL_USE && !XmlSet.SOFT_INTERNET_USE && !XmlSet.MERGE_LICENSE && XmlSet.IsHaspLocalVisible)
            {
                // A visible, enabled FLEX local that is in use suppresses this choice; the same
                // guard repeats in each case below.
                if ((XmlSet.IsFlexLocalVisible) && (XmlSet.IsFlexLocalEnabled))
                {
                    if (!XmlSet.FLEX_LOCAL_USE)
                        item = new HASPLocal();
                }
                else
                {
                    item = new HASPLocal();
                }
            }
            if (!XmlSet.HASP_LOCAL_USE && XmlSet.HASP_NETWORK_USE && !XmlSet.FLEX_NETWORK_USE && !XmlSet.SOFT_LOCAL_USE && !XmlSet.SOFT_INTERNET_USE && !XmlSet.MERGE_LICENSE && XmlSet.IsHaspServerVisible)
            {
                if ((XmlSet.IsFlexLocalVisible) && (XmlSet.IsFlexLocalEnabled))
                {
                    if (!XmlSet.FLEX_LOCAL_USE)
                        item = new HASPServer();
                }
                else
                {
                    item = new HASPServer();
                }
            }
            if (!XmlSet.HASP_LOCAL_USE && !XmlSet.HASP_NETWORK_USE && XmlSet.FLEX_NETWORK_USE && !XmlSet.SOFT_LOCAL_USE && !XmlSet.SOFT_INTERNET_USE && !XmlSet.MERGE_LICENSE && XmlSet.IsFlexServerVisible)
            {
                if ((XmlSet.IsFlexLocalVisible) && (XmlSet.IsFlexLocalEnabled))
                {
                    if (!XmlSet.FLEX_LOCAL_USE)
                        item = new FLEXServer();
                }
                else
                {
                    item = new FLEXServer();
                }
            }
            if (!XmlSet.HASP_LOCAL_USE && !XmlSet.HASP_NETWORK_USE && !XmlSet.FLEX_NETWORK_USE && XmlSet.SOFT_LOCAL_USE && !XmlSet.SOFT_INTERNET_USE && !XmlSet.MERGE_LICENSE && XmlSet.IsSoftLocalVisible)
            {
                if ((XmlSet.IsFlexLocalVisible) && (XmlSet.IsFlexLocalEnabled))
                {
                    if (!XmlSet.FLEX_LOCAL_USE)
                        item = new SoftLocal();
                }
                else
                {
                    item = new SoftLocal();
                }
            }
            if (!XmlSet.HASP_LOCAL_USE && !XmlSet.HASP_NETWORK_USE && !XmlSet.FLEX_NETWORK_USE && !XmlSet.SOFT_LOCAL_USE && XmlSet.SOFT_INTERNET_USE && !XmlSet.MERGE_LICENSE && XmlSet.IsSoftServerVisible)
            {
                if ((XmlSet.IsFlexLocalVisible) && (XmlSet.IsFlexLocalEnabled))
                {
                    if (!XmlSet.FLEX_LOCAL_USE)
                        item = new SoftNet();
                }
                else
                {
                    item = new SoftNet();
                }
            }
            // MERGE_LICENSE together with the HASP network flag gives Merged with its FLEX server
            // switch off.
            if (!XmlSet.HASP_LOCAL_USE && XmlSet.HASP_NETWORK_USE && !XmlSet.FLEX_NETWORK_USE && !XmlSet.SOFT_LOCAL_USE && !XmlSet.SOFT_INTERNET_USE && XmlSet.MERGE_LICENSE && XmlSet.IsMergedVisible)
            {
                if ((XmlSet.IsFlexLocalVisible) && (XmlSet.IsFlexLocalEnabled))
                {
                    if (!XmlSet.FLEX_LOCAL_USE)
                        item = new Merged { IsFLEXServerEnabled = false };
                }
                else
                {
                    item = new Merged { IsFLEXServerEnabled = false };
                }
            }
            // MERGE_LICENSE together with the FLEX network flag gives Merged with its FLEX server
            // switch on.
            if (!XmlSet.HASP_LOCAL_USE && !XmlSet.HASP_NETWORK_USE && XmlSet.FLEX_NETWORK_USE && !XmlSet.SOFT_LOCAL_USE && !XmlSet.SOFT_INTERNET_USE && XmlSet.MERGE_LICENSE && XmlSet.IsMergedVisible)
            {
                if ((XmlSet.IsFlexLocalVisible) && (XmlSet.IsFlexLocalEnabled))
                {
                    if (!XmlSet.FLEX_LOCAL_USE)
                        item = new Merged { IsFLEXServerEnabled = true };
                }
                else
                {
                    item = new Merged { IsFLEXServerEnabled = true };
                }
            }
            // FLEX local is picked only when no other method flag is set and FLEX local is
            // visible, enabled and in use.
            if (!XmlSet.HASP_LOCAL_USE && !XmlSet.HASP_NETWORK_USE && !XmlSet.FLEX_NETWORK_USE && !XmlSet.SOFT_LOCAL_USE && !XmlSet.SOFT_INTERNET_USE && !XmlSet.MERGE_LICENSE && XmlSet.IsFlexLocalVisible && XmlSet.IsFlexLocalVisible && XmlSet.IsFlexLocalEnabled && XmlSet.FLEX_LOCAL_USE)
            {
                item = new FLEXLocal();
            }
            if (item == null)
                return false;
            // Replaces the list's FLEXServer, FLEXLocal, SoftLocal, SoftNet and Merged entries
            // with the instances held by XmlSet, so edits made in the UI land in those objects;
            // HASP entries stay as they are. The entry whose type equals the chosen item's type
            // becomes SelectedItem, so the newly created item only supplies its type and Merged's
            // flag.
            for (int i = 0; i < Model.AvailableTargets.Count; i++)
            {
                if (Model.AvailableTargets[i].GetType() == typeof(FLEXServer))
                    Model.AvailableTargets[i] = XmlSet.flexServer;
                if (Model.AvailableTargets[i].GetType() == typeof(FLEXLocal))
                    Model.AvailableTargets[i] = XmlSet.flexLocal;
                if (Model.AvailableTargets[i].GetType() == typeof(SoftLocal))
                    Model.AvailableTargets[i] = XmlSet.softLocal;
                if (Model.AvailableTargets[i].GetType() == typeof(SoftNet))
                    Model.AvailableTargets[i] = XmlSet.softNet;
                if (Model.AvailableTargets[i].GetType() == typeof(Merged))
                {
                    // The chosen server side is copied onto the shared Merged instance only when
                    // Merged was the chosen method, before that instance replaces the list entry.
                    if (Model.AvailableTargets[i].GetType() == item.GetType())
                        XmlSet.merged.IsFLEXServerEnabled = ((Merged)item).IsFLEXServerEnabled;
                    Model.AvailableTargets[i] = XmlSet.merged;
                }
                // Checks for null because an XmlSet instance put into the list above may be null.
                if ((Model.AvailableTargets[i] != null) && (Model.AvailableTargets[i].GetType() == item.GetType()))
                {
                    Model.SelectedItem = Model.AvailableTargets[i];
                }
            }
            return true;
        }
        #endregion

        /// <summary>
        /// Builds the settings XML from Model.xmlSet. Each group of attributes is written only when
        /// its method is enabled (and, for the servers and FLEX local, visible), and null server,
        /// group and file strings become empty attributes. Returns the declaration text followed by
        /// the document, because XDocument.ToString leaves the declaration out.
        /// </summary>
        internal static string CreateXml(ProtectionSettingsViewModel Model)
        {
            XDocument xDoc = new XDocument();
            xDoc.Declaration = new XDeclaration("1.0", "UTF-8", null);
            xDoc.Add(new XElement("ZENSADEX-ELRABEX_PROTECTION_PARAMETERS"));
            xDoc.Root.Add(new XAttribute("XSDVersion", Model.xmlSet.XSDVersion));

            XElement genelem = new XElement("GENERAL");

            // When merging is enabled, a network flag whose own option is hidden is written here.
            // The visibility checks here and below are opposite, so HASP_NETWORK_USE and the
            // FLEX_NETWORK_* attributes are each added at most once; XElement throws on a
            // duplicate attribute name.
            if (Model.xmlSet.IsMergedEnabled)
            {
                genelem.Add(new XAttribute("MERGE_LICENSE", CheckSetting(Model.xmlSet.MERGE_LICENSE)));
                if (!Model.xmlSet.IsHaspServerVisible)
                    genelem.Add(new XAttribute("HASP_NETWORK_USE", CheckSetting(Model.xmlSet.HASP_NETWORK_USE)));
                if (!Model.xmlSet.IsFlexServerVisible)
                {
                    genelem.Add(new XAttribute("FLEX_NETWORK_USE", CheckSetting(Model.xmlSet.FLEX_NETWORK_USE)));
                    if (Model.xmlSet.FLEX_NETWORK_SERVER != null)
                        genelem.Add(new XAttribute("FLEX_NETWORK_SERVER", Model.xmlSet.FLEX_NETWORK_SERVER));
                    else
                        genelem.Add(new XAttribute("FLEX_NETWORK_SERVER", string.Empty));
                    if (Model.xmlSet.FLEX_NETWORK_GROUP_NAME != null)
                        genelem.Add(new XAttribute("FLEX_NETWORK_GROUP_NAME", Model.xmlSet.FLEX_NETWORK_GROUP_NAME));
                    else
                        genelem.Add(new XAttribute("FLEX_NETWORK_GROUP_NAME", string.Empty));
                }
            }
            // HASP_LOCAL_USE is the one flag written every time, whatever the enabled and visible
            // switches say.
            genelem.Add(new XAttribute("HASP_LOCAL_USE", CheckSetting(Model.xmlSet.HASP_LOCAL_USE)));

            if (Model.xmlSet.IsHaspServerEnabled && Model.xmlSet.IsHaspServerVisible)
            {
                genelem.Add(new XAttribute("HASP_NETWORK_USE", CheckSetting(Model.xmlSet.HASP_NETWORK_USE)));
            }

            if (Model.xmlSet.IsFlexServerEnabled && Model.xmlSet.IsFlexServerVisible)
            {
                genelem.Add(new XAttribute("FLEX_NETWORK_USE", CheckSetting(Model.xmlSet.FLEX_NETWORK_USE)));

                if (Model.xmlSet.FLEX_NETWORK_SERVER != null)
                    genelem.Add(new XAttribute("FLEX_NETWORK_SERVER", Model.xmlSet.FLEX_NETWORK_SERVER));
                else
                    genelem.Add(new XAttribute("FLEX_NETWORK_SERVER", string.Empty));
                if (Model.xmlSet.FLEX_NETWORK_GROUP_NAME != null)
                    genelem.Add(new XAttribute("FLEX_NETWORK_GROUP_NAME", Model.xmlSet.FLEX_NETWORK_GROUP_NAME));
                else
                    genelem.Add(new XAttribute("FLEX_NETWORK_GROUP_NAME", string.Empty));
            }

            // The soft settings strings are written as held in xmlSet, together with their YES/NO
            // flag.
            if (Model.xmlSet.IsSoftLocalEnabled)
            {
                genelem.Add(new XAttribute("SOFT_LOCAL_USE", CheckSetting(Model.xmlSet.SOFT_LOCAL_USE)));
                genelem.Add(new XAttribute("SOFT_LOCAL_SETTINGS", Model.xmlSet.SOFT_LOCAL_SETTINGS));
            }

            if (Model.xmlSet.IsSoftServerEnabled)
            {
                genelem.Add(new XAttribute("SOFT_INTERNET_USE", CheckSetting(Model.xmlSet.SOFT_INTERNET_USE)));
                genelem.Add(new XAttribute("SOFT_INTERNET_SETTINGS", Model.xmlSet.SOFT_INTERNET_SETTINGS));
            }

            // FLEX local needs both enabled and visible to be written, like the server groups
            // above.
            if (Model.xmlSet.IsFlexLocalEnabled && Model.xmlSet.IsFlexLocalVisible)
            {
                genelem.Add(new XAttribute("FLEX_LOCAL_USE", CheckSetting(Model.xmlSet.FLEX_LOCAL_USE)));

                if (Model.xmlSet.FLEX_LOCAL_FILE != null)
                    genelem.Add(new XAttribute("FLEX_LOCAL_FILE", Model.xmlSet.FLEX_LOCAL_FILE));
                else
                    genelem.Add(new XAttribute("FLEX_LOCAL_FILE", string.Empty));
            }

            xDoc.Root.Add(genelem);

            return xDoc.Declaration.ToString() + xDoc.ToString();
        }

        /// <summary>
        /// Shows the incorrect-settings message owned by parent when one is given, otherwise
        /// through the IOwnerSupport overload, with a single OK button.
        /// </summary>
        public static void WrongXml( Window parent, IOwnerSupport support, string ApplicationName )
        {
            if (parent != null)
                SeeMessageBoxHelper.Show(parent, Resources.ProtectionSettingsCtrl_IncorrectXMLSettingsInfo, ApplicationName, MessageBoxButton.OK, EIconType.eIconInformation, 0u);
            else
                SeeMessageBoxHelper.Show(support, Resources.ProtectionSettingsCtrl_IncorrectXMLSettingsInfo, ApplicationName, MessageBoxButton.OK, EIconType.eIconInformation, 0u);
        }

        /// <summary>
        /// Turns a flag into the YES/NO text used for every *_USE and MERGE_LICENSE attribute in
        /// CreateXml.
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
    /// Pairs a display name with an EWorkingMode value for the SoftLocal working-mode choice list.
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

    #region XmlBase
    /// <summary>
    /// Common base so every protection method can sit in one AvailableTargets list; ChooseItem
    /// tells them apart by runtime type only.
    /// </summary>
    public abstract class BaseTarget : NotifyPropertyChangedImpl
    {

    }
    #endregion //XmlBase

    #region ObjectHaspLocal
    /// <summary>
    /// Has no settings of its own; Name is read-only and comes from resources, so it follows the
    /// resource culture.
    /// </summary>
    public class HASPLocal: BaseTarget
    {
        public string Name
        {
            get { return Resources.ProtectionSettingsCtrl_HASPlocal; }
          
        }

    }
    #endregion //ObjectHaspLocal

    #region ObjectHaspServer
    public class HASPServer : BaseTarget
    {

        public string Name
        {
            get { return Resources.ProtectionSettingsCtrl_HASPserver; }
           
        }

    }
    #endregion //ObjectHaspServer

    #region ObjectFlexLocal
    /// <summary>
    /// File-based FLEX method; FilePath raises a change notification on every set.
    /// </summary>
    public class FLEXLocal : BaseTarget
    {
        private string _FilePath;

        public string Name
        {
            get { return Resources.ProtectionSettingsCtrl_FLEXlocal; }

        }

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
    #endregion //ObjectFlexLocal

    #region ObjectFLEXServer
    /// <summary>
    /// FLEX network method, holding the server and group names, each of which raises a change
    /// notification when set.
    /// </summary>
    public class FLEXServer : BaseTarget
    {
        private string _ServerName;
        private string _GroupName;

        public string Name
        {
            get { return Resources.ProtectionSettingsCtrl_FLEXserver; }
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
    #endregion //ObjectFLEXServer

    #region ObjectSoftNet
    /// <summary>
    /// Internet soft-protection method. Port defaults to "80" and ServerName has a built-in
    /// default. ServerName and PCLicID change without raising notifications.
    /// </summary>
    public class SoftNet : BaseTarget
    {
        private string _Port = "80";
        private string _ServerName = "http://www.activation.example";
        private string _PCLicID;
        private string _SerialNo;
        private string _Pswd;
        private string _EMail;
        private bool _ReleaseLicensesWhenClosingApp;
        private ProxySettings _proxySet;

        public string Name
        {
            get { return Resources.ProtectionSettingsCtrl_SoftNet ; }
        }

        /// <summary>
        /// Text that parses as an Int32 is kept exactly as typed; otherwise only its leading digits
        /// are kept. Examples: "80a1" becomes "80" and "abc" becomes "". "99999999999" overflows
        /// Int32 and fails TryParse, but every character is a digit, so the whole string is kept.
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
                    string newPort = "";
                    foreach (var  c in value)
                    {
                        if (!Char.IsDigit(c))
                            break;
                        newPort += c;
                    }
                    _Port = newPort;
                }
                // Raised even when the stored text differs from what was typed, so a bound field
                // shows the trimmed value.
                NotifyPropertyChanged("Port");
            }
        }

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

        /// <summary>
        /// Read by the caller when deciding whether licenses are released on exit; notifies on set.
        /// </summary>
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
    #endregion //ObjectSoftNet

    #region ObjectSoftLocal
    /// <summary>
    /// Local soft-protection method. Port and OffLineDuration filter input like SoftNet.Port.
    /// OffLineDuration defaults to "30", and SelectedWorkingMode starts null until set.
    /// </summary>
    public class SoftLocal : BaseTarget
    {
        private string _Port = "80";
        private string _ServerName;
        private string _PCLicID;
        private string _SerialNo;
        private string _Pswd;
        private string _EMail;
        private WorkingModeData _SelectedWorkingMode;

        /// <summary>
        /// Built per instance from resource strings, offering the online and offline modes in that
        /// order.
        /// </summary>
        private List<WorkingModeData> _WorkingModes = new List<WorkingModeData>()
        {
            new WorkingModeData(Resources.ProtectionSettingsCtrl_WorkingMode_OnLine, EWorkingMode.eOnLine),
            new WorkingModeData(Resources.ProtectionSettingsCtrl_WorkingMode_OffLine, EWorkingMode.eOffLine)
        };

        private string _OffLineDuration = "30";

        private bool _ReleaseLicensesWhenClosingApp;

        public string Name
        {
            get { return  Resources.ProtectionSettingsCtrl_SoftLocal; }
             
        }

        /// <summary>
        /// Same filtering as SoftNet.Port: "8080x" becomes "8080".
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
                    string newPort = "";
                    foreach (var c in value)
                    {
                        if (!Char.IsDigit(c))
                            break;
                        newPort += c;
                    }
                    _Port = newPort;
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
        /// Same digit filter as Port. "45min" becomes "45", while " 30" parses because surrounding
        /// spaces are allowed, so it is stored with the space.
        /// </summary>
        public string OffLineDuration
        {
            get { return _OffLineDuration; }
            set
            {
                NotifyPropertyChanged("OffLineDuration");
                int iPort = 0;
                if (Int32.TryParse(value, out iPort))
                {
                    _OffLineDuration = value;
                }
                else
                {
                    string newOffLine = "";
                    foreach (var c in value)
                    {
                        if (!Char.IsDigit(c))
                            break;
                        newOffLine += c;
                    }
                    _OffLineDuration = newOffLine;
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
    #endregion //ObjectSoftLocal

    #region ObjectMerged
    /// <summary>
    /// Combined method. ChooseItem sets IsFLEXServerEnabled to true when merging goes with the FLEX
    /// network server and to false when it goes with the HASP network server.
    /// </summary>
    public class Merged : BaseTarget
    {
        private bool _IsFLEXServerEnabled;
        private string _ServerName;
        private string _GroupName;

        public string Name
        {
            get { return Resources.ProtectionSettingsCtrl_Merged ; }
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
    #endregion //ObjectMerged
}
