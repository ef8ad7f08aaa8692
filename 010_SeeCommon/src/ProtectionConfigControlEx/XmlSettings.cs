/*
 * Binds the protection parameters XML to the target objects of the protection settings view model,
 * and runs software licence take and release for that model. XmlSettings creates one target for
 * each FLEX, software or merged kind that is offered. Unless the XML is empty or "default", it
 * reads the XML and copies the values into those targets. ImportSettingsFromModel later copies the
 * selection and the target values back into the fields, and finishes with EncryptSoftSettings,
 * which rebuilds the protected SOFT_*_SETTINGS. ManageLicEvents chooses local or internet from the
 * selected target and passes the stored protected settings string to the model's events. The other
 * two classes only reuse the log settings control's bases.
 */
using System;
using System.Windows;
using System.Xml.Linq;
using SeeCommon.ProtectionCommon;
using SeeCommon.ProxySettingsDlg;
using ProtectionSettingsViewModel = SeeCommon.ProtectionSettingsControl.ProtectionSettingsViewModel;

namespace SeeCommon.ProtectionConfigControlEx
{
    /// <summary>
    /// The property-change base of this namespace's targets is the one of the log settings control.
    /// </summary>
    public class NotifyPropertyChangedImpl : SeeCommon.SeeLogSettingsCtrl.NotifyPropertyChangedImpl
    {
    }

    /// <summary>
    /// The commands of the protection settings view model this namespace serves are the log
    /// settings control's parameter commands.
    /// </summary>
    public class DelegateCommand : SeeCommon.SeeLogSettingsCtrl.DelegateCommand
    {
        /// <summary>
        /// Forwards to the log settings control's command; the second form also hands over the
        /// can-execute test.
        /// </summary>
        public DelegateCommand(Action<object> execute) : base(execute) { }

        public DelegateCommand(Action<object> execute, Predicate<object> canExecute) : base(execute, canExecute) { }
    }

    /// <summary>
    /// The licence manager's take and release for the protection settings view model: the software
    /// target in use (internet or local) gets the call with its settings, and the licence list read
    /// afterwards is returned.
    /// </summary>
    public class ManageLicEvents
    {
        /// <summary>
        /// Set once in the constructor; Release and Take read SelectedItem, xmlSet and Events on
        /// each call, so they always see the current selection.
        /// </summary>
        private ProtectionSettingsViewModel _model;

        public ManageLicEvents(ProtectionSettingsViewModel model)
        {
            _model = model;
        }

        public string Release()
        {
            // The using block disposes the wait cursor, so it ends even when an event call throws.
            using (new SeeCommon.ProtectionConfigControl.WaitCursor())
            {
                string xmlData;
                // True for any selected target whose runtime type is not exactly the type of
                // xmlSet.softNet. For example, a SoftLocal target gives local = true and so does a
                // FLEX or HASP target, and both then use SOFT_LOCAL_SETTINGS.
                bool local = _model.SelectedItem.GetType() != _model.xmlSet.softNet.GetType();
                // Passes the protected Base64 text as it was last read or as EncryptSoftSettings
                // last wrote it. Edits made in the target's fields reach the events only after
                // EncryptSoftSettings has run.
                string settings = local ? _model.xmlSet.SOFT_LOCAL_SETTINGS : _model.xmlSet.SOFT_INTERNET_SETTINGS;
                _model.Events.ReleaseSoftwareLicenses(local, settings);
                // The list is read after the release, with the same flag and settings, so the
                // returned XML reflects the release; xmlData is whatever the event's out parameter
                // gives.
                _model.Events.GetSoftwareLicensesList(local, settings, out xmlData);
                return xmlData;
            }
        }

        public string Take()
        {
            using (new SeeCommon.ProtectionConfigControl.WaitCursor())
            {
                string xmlData;
                bool local = _model.SelectedItem.GetType() != _model.xmlSet.softNet.GetType();
                string settings = local ? _model.xmlSet.SOFT_LOCAL_SETTINGS : _model.xmlSet.SOFT_INTERNET_SETTINGS;
                // Same steps as Release, with take in place of release before the list is read.
                _model.Events.TakeSoftwareLicenses(local, settings);
                _model.Events.GetSoftwareLicensesList(local, settings, out xmlData);
                return xmlData;
            }
        }
    }

    /// <summary>
    /// The protection parameters XML with this control's target objects: the values read go into
    /// the targets; ImportSettingsFromModel takes the selected target and the targets' values back,
    /// EncryptSoftSettings puts the software targets' fields, protected, into SOFT_*_SETTINGS. XML
    /// that cannot be read gives the defaults and shows the wrong-XML message once.
    /// </summary>
    public class XmlSettings : ProtectionParametersXml
    {
        /// <summary>
        /// Each target field is non-null only when its kind was offered to the constructor, and the
        /// methods below test for null to skip kinds not offered. No HASP target is kept; HASP
        /// exists only as flags.
        /// </summary>
        public FLEXLocal flexLocal;
        public FLEXServer flexServer;
        public SoftLocal softLocal;
        public SoftNet softNet;
        public Merged merged;

        public XmlSettings(string xml, Window parent, IOwnerSupport ownerSupport,
            bool haspLocal, bool haspServer, bool flexLocal, bool flexServer,
            bool softInternet, bool softLocal, bool merged, string applicationName)
            : base(haspLocal, haspServer, flexLocal, flexServer, softInternet, softLocal, merged)
        {
            if (flexLocal) this.flexLocal = new FLEXLocal();
            if (flexServer) this.flexServer = new FLEXServer();
            if (softLocal) this.softLocal = new SoftLocal();
            // Only the internet software target gets a proxy settings object, created here so that
            // FillTargets can write proxySet fields without a null check.
            if (softInternet) this.softNet = new SoftNet { proxySet = new ProxySettings() };
            if (merged) this.merged = new Merged();

            // Null, empty or "default" XML leaves the fresh targets and the base's default fields
            // untouched, and WrongXmlShown stays false.
            if (IsDefault(xml))
                return;
            // Read returns false before changing any field when the text is not XML, has another
            // root or lacks GENERAL, so the defaults survive along with the message.
            if (!Read(xml))
            {
                ProtectionSettingsParser.WrongXml(parent, ownerSupport, applicationName);
                WrongXmlShown = true;
                return;
            }
            FillTargets();
        }

        private void FillTargets()
        {
            if (flexLocal != null) flexLocal.FilePath = FLEX_LOCAL_FILE;
            if (flexServer != null)
            {
                flexServer.ServerName = FLEX_NETWORK_SERVER;
                flexServer.GroupName = FLEX_NETWORK_GROUP_NAME;
            }
            if (merged != null)
            {
                // The merged target shares the FLEX network server and group with the FLEX server
                // target, and its IsFLEXServerEnabled mirrors FLEX_NETWORK_USE.
                merged.ServerName = FLEX_NETWORK_SERVER;
                merged.GroupName = FLEX_NETWORK_GROUP_NAME;
                merged.IsFLEXServerEnabled = FLEX_NETWORK_USE;
            }
            // Unprotect gives null in four cases: an empty value, text that is not Base64, data
            // not protected for this user with the same entropy, or content that is not XML. The
            // software target then keeps its fresh values.
            XElement soft = Unprotect(SOFT_LOCAL_SETTINGS);
            if (softLocal != null && soft != null)
            {
                // A missing attribute casts to null for strings and, through bool?, to false for
                // flags; the bool cast reads the true/false text that XAttribute writes from a
                // bool in EncryptSoftSettings.
                softLocal.ServerName = (string)soft.Attribute("ServerName");
                softLocal.Port = (string)soft.Attribute("Port");
                softLocal.SerialNo = (string)soft.Attribute("SerialNo");
                softLocal.Password = (string)soft.Attribute("Password");
                softLocal.EMail = (string)soft.Attribute("EMail");
                softLocal.OffLineDuration = (string)soft.Attribute("OffLineDuration");
                softLocal.ReleaseLicensesWhenClosingApp = (bool?)soft.Attribute("ReleaseLicensesWhenClosingApp") ?? false;
            }
            soft = Unprotect(SOFT_INTERNET_SETTINGS);
            if (softNet != null && soft != null)
            {
                softNet.ServerName = (string)soft.Attribute("ServerName");
                softNet.Port = (string)soft.Attribute("Port");
                softNet.SerialNo = (string)soft.Attribute("SerialNo");
                softNet.Password = (string)soft.Attribute("Password");
                softNet.EMail = (string)soft.Attribute("EMail");
                softNet.ReleaseLicensesWhenClosingApp = (bool?)soft.Attribute("ReleaseLicensesWhenClosingApp") ?? false;
                // The proxy values sit in the same SOFT element under Proxy-prefixed names, such
                // as ProxyPort and ProxyPassword, so that they do not clash with the software
                // server's Port and Password.
                softNet.proxySet.UseProxy = (bool?)soft.Attribute("UseProxy") ?? false;
                softNet.proxySet.UseAuth = (bool?)soft.Attribute("UseAuth") ?? false;
                softNet.proxySet.ExcludeAddr = (bool?)soft.Attribute("ExcludeAddr") ?? false;
                softNet.proxySet.Address = (string)soft.Attribute("ProxyAddress");
                softNet.proxySet.Port = (string)soft.Attribute("ProxyPort");
                softNet.proxySet.UserName = (string)soft.Attribute("ProxyUserName");
                softNet.proxySet.Password = (string)soft.Attribute("ProxyPassword");
                softNet.proxySet.ExcludedAddresses = (string)soft.Attribute("ExcludedAddresses");
            }
        }

        /// <summary>
        /// Takes the selected target as the one in use and the targets' values into the settings.
        /// </summary>
        public void ImportSettingsFromModel(ProtectionSettingsViewModel model)
        {
            // A null selection makes every is test false, so all seven flags become false.
            BaseTarget selected = model.SelectedItem;
            HASP_LOCAL_USE = selected is HASPLocal;
            HASP_NETWORK_USE = selected is HASPServer;
            FLEX_LOCAL_USE = selected is FLEXLocal;
            // Example: a Merged target with IsFLEXServerEnabled true gives MERGE_LICENSE and
            // FLEX_NETWORK_USE true and the other five false; with it false, only MERGE_LICENSE is
            // true.
            FLEX_NETWORK_USE = selected is FLEXServer || (selected is Merged && ((Merged)selected).IsFLEXServerEnabled);
            SOFT_LOCAL_USE = selected is SoftLocal;
            SOFT_INTERNET_USE = selected is SoftNet;
            MERGE_LICENSE = selected is Merged;

            // Values of kinds not offered keep what Read gave them, so they pass unchanged into
            // the next write of the XML.
            if (flexLocal != null)
                FLEX_LOCAL_FILE = flexLocal.FilePath ?? string.Empty;
            // When Merged is selected, its server and group win over the FLEX server target's;
            // otherwise the FLEX server target supplies them if it exists, and if not, the values
            // read stay.
            if (selected is Merged)
            {
                FLEX_NETWORK_SERVER = merged.ServerName ?? string.Empty;
                FLEX_NETWORK_GROUP_NAME = merged.GroupName ?? string.Empty;
            }
            else if (flexServer != null)
            {
                FLEX_NETWORK_SERVER = flexServer.ServerName ?? string.Empty;
                FLEX_NETWORK_GROUP_NAME = flexServer.GroupName ?? string.Empty;
            }
            // Runs as the last step, so SOFT_*_SETTINGS are rebuilt from the targets on every
            // import.
            EncryptSoftSettings(model);
        }

        /// <summary>
        /// Puts the software targets' values, protected, into SOFT_LOCAL_SETTINGS and
        /// SOFT_INTERNET_SETTINGS.
        /// </summary>
        public void EncryptSoftSettings(ProtectionSettingsViewModel model)
        {
            // Rebuilds the element from scratch on each call; null strings become empty because an
            // XAttribute cannot take a null value.
            if (softLocal != null)
            {
                SOFT_LOCAL_SETTINGS = Protect(new XElement("SOFT",
                    new XAttribute("ServerName", softLocal.ServerName ?? string.Empty),
                    new XAttribute("Port", softLocal.Port ?? string.Empty),
                    new XAttribute("SerialNo", softLocal.SerialNo ?? string.Empty),
                    new XAttribute("Password", softLocal.Password ?? string.Empty),
                    new XAttribute("EMail", softLocal.EMail ?? string.Empty),
                    new XAttribute("OffLineDuration", softLocal.OffLineDuration ?? string.Empty),
                    new XAttribute("ReleaseLicensesWhenClosingApp", softLocal.ReleaseLicensesWhenClosingApp)));
            }
            if (softNet != null)
            {
                // A missing proxy object is replaced by a fresh ProxySettings, and that object's
                // values are written instead.
                ProxySettings proxy = softNet.proxySet ?? new ProxySettings();
                // The attribute names match those that FillTargets reads, so a value written here
                // is read back for the same user.
                SOFT_INTERNET_SETTINGS = Protect(new XElement("SOFT",
                    new XAttribute("ServerName", softNet.ServerName ?? string.Empty),
                    new XAttribute("Port", softNet.Port ?? string.Empty),
                    new XAttribute("SerialNo", softNet.SerialNo ?? string.Empty),
                    new XAttribute("Password", softNet.Password ?? string.Empty),
                    new XAttribute("EMail", softNet.EMail ?? string.Empty),
                    new XAttribute("ReleaseLicensesWhenClosingApp", softNet.ReleaseLicensesWhenClosingApp),
                    new XAttribute("UseProxy", proxy.UseProxy),
                    new XAttribute("UseAuth", proxy.UseAuth),
                    new XAttribute("ExcludeAddr", proxy.ExcludeAddr),
                    new XAttribute("ProxyAddress", proxy.Address ?? string.Empty),
                    new XAttribute("ProxyPort", proxy.Port ?? string.Empty),
                    new XAttribute("ProxyUserName", proxy.UserName ?? string.Empty),
                    new XAttribute("ProxyPassword", proxy.Password ?? string.Empty),
                    new XAttribute("ExcludedAddresses", proxy.ExcludedAddresses ?? string.Empty)));
            }
        }
    }
}
