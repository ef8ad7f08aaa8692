using System.Collections.Generic;
using System.Windows;
using System.Xml.Linq;
using SeeCommon.ProtectionCommon;

namespace SeeCommon.ProtectionConfigControl
{
    /// <summary>
    /// The property-change base of this namespace's targets is the one of the log settings control.
    /// </summary>
    public class NotifyPropertyChangedImpl : SeeCommon.SeeLogSettingsCtrl.NotifyPropertyChangedImpl
    {
    }

    /// <summary>
    /// The protection parameters XML with this namespace's target objects: the values read go into
    /// the targets. XML that cannot be read gives the defaults and shows the wrong-XML message once.
    /// </summary>
    public class XmlSettings : ProtectionParametersXml
    {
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
            if (softInternet) this.softNet = new SoftNet();
            if (merged) this.merged = new Merged();

            if (IsDefault(xml))
                return;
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
                merged.ServerName = FLEX_NETWORK_SERVER;
                merged.GroupName = FLEX_NETWORK_GROUP_NAME;
                merged.IsFLEXServerEnabled = FLEX_NETWORK_USE;
            }
            XElement soft = Unprotect(SOFT_LOCAL_SETTINGS);
            if (softLocal != null && soft != null)
            {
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
            }
        }

    }
}

namespace SeeCommon.ProtectionConfigControl.Parsing
{
    /// <summary>
    /// What this namespace's parser chooses from and writes: the targets offered, the selected one
    /// and the settings. (In its own namespace, so that ProtectionConfigControl's ManageLicEvents
    /// keeps serving the protection settings control's view model.)
    /// </summary>
    public class ProtectionSettingsViewModel
    {
        public ProtectionSettingsViewModel(XmlSettings xmlSet)
        {
            this.xmlSet = xmlSet;
            AvailableTargets = new List<BaseTarget>();
        }

        public XmlSettings xmlSet;

        public List<BaseTarget> AvailableTargets { get; set; }

        public BaseTarget SelectedItem { get; set; }
    }
}
