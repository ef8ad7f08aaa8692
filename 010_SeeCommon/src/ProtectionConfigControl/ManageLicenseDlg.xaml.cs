/*
 * Shows a window that lists licenses read from an XML string and lets the user take or release a
 * license. The constructor and UpdateData store the XML and call Initialize. Initialize parses the
 * XML, checks it against a bundled schema and turns each LICENSE element into a LicenseInfo row
 * with a localized name, a formatted expiry date and status text. It then binds the rows to the
 * grid and decides which buttons are enabled. The take and release handlers call the events object
 * given to the constructor and pass the XML it returns back through UpdateData, so the grid is
 * rebuilt after each action.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SeeCommon.ProtectionConfigControl
{
    /// <summary>
    /// Interaction logic for ManageLicenseDlg.xaml
    /// </summary>
    public partial class ManageLicenseDlg : Window
    {
        /// <summary>
        /// Latest license XML; UpdateData replaces it and every Initialize call reads it again.
        /// </summary>
        private string _mlDlgXML;
        /// <summary>
        /// Set once at construction; it decides whether the release button can ever be enabled in
        /// Initialize.
        /// </summary>
        private bool _ReleaseLicenseWhenClosingApp;
        /// <summary>
        /// Supplies fresh XML for the take and release buttons; the button handlers dereference it,
        /// so it must be set for them to work.
        /// </summary>
        private ManageLicEvents _events = null;

        public ManageLicenseDlg(string mlDlgXML, bool ReleaseLicenseWhenClosingApp, Window parent, ManageLicEvents events)
        {
            //..............................
            if (parent != null)
            {
                // With an owner, the dialog takes the owner's icon and opens at the owner's
                // top-left corner; without one, these keep their defaults.
                this.Owner = parent;
                this.Icon = parent.Icon;
                //..............................
                this.Left   = this.Owner.Left;
                this.Top    = this.Owner.Top;
            }
            _events = events;
            InitializeComponent();
            //..............................
            _mlDlgXML = mlDlgXML;
            _ReleaseLicenseWhenClosingApp = ReleaseLicenseWhenClosingApp;
            // Initialize touches the named controls, so it has to run after InitializeComponent.
            Initialize();
        }
        /// <summary>
        /// Swaps in new XML and rebuilds the rows and button states; the take and release handlers
        /// call it after each action.
        /// </summary>
        public void UpdateData(string mlDlgXML)
        {
            _mlDlgXML = mlDlgXML;
            Initialize();
        }
        /// <summary>
        /// Builds a new row list on every call, so repeated calls never add to old rows. The button
        /// states are reset first, so if parsing or validation fails, the release button follows
        /// only the flag and the take button stays off.
        /// </summary>
        private void Initialize()
        {
            List<LicenseInfo> mlInfos = new List<LicenseInfo>();
            int LocId = Thread.CurrentThread.CurrentCulture.LCID;
            //..............................
            // Release button and control button (Enable / Disable)
            this.releaseBtn.IsEnabled = _ReleaseLicenseWhenClosingApp;
            this.takeBtn.IsEnabled = false;
            //..............................
            // Parse XML and extract Licens INfo List
            try
            {
                // Any exception from parsing, a missing attribute or element, or an invalid date
                // is swallowed by the catch below, and no new ItemsSource is set on the grid.
                XDocument Doc = XDocument.Parse(_mlDlgXML);
                TXmlValidator Validator = new TXmlValidator();
                // When the document does not match the schema, no rows are built and the grid
                // keeps its previous ItemsSource.
                bool b = Validator.ValidateXMLStringXSD(Doc, Properties.Resources.ELVOTOR_PROTECTION_LICENSE_INFO_1_00);
                if (b)
                {
                    foreach (XElement element in Doc.Root.Elements("LICENSE"))
                    {
                        LicenseInfo Info = new LicenseInfo();

                        // STATUS is compared as text with the LicenseInfo codes below; a value
                        // outside them leaves Description null, but the row is still added.
                        Info.State = element.Attribute("STATUS").Value;
                        //.............
                        string strYear  = element.Attribute("EXPIRE_DATE_Y").Value;
                        string strMonth = element.Attribute("EXPIRE_DATE_M").Value;
                        string strDay   = element.Attribute("EXPIRE_DATE_D").Value;
                        // is Notexpired
                        if ((string.Compare(strYear, "0") == 0) || (string.Compare(strMonth, "0") == 0) || (string.Compare(strDay, "0") == 0))
                        {
                            // A "0" in any of year, month or day means the license does not
                            // expire, and the cell is shown empty.
                            Info.Expire = "";
                        }
                        else
                        {
                            System.DateTime dt;
                            // Otherwise the parts are parsed to integers and formatted with the
                            // current culture's short date pattern. A part that fails to parse
                            // becomes 0, which makes the DateTime constructor throw; the outer
                            // catch absorbs that, and no rows are shown.
                            string dtFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
                            int Y, M, D;
                            int.TryParse(strYear,  out Y);
                            int.TryParse(strMonth, out M);
                            int.TryParse(strDay,   out D);
                            dt = new DateTime(Y, M, D);
                            Info.Expire = dt.ToString(dtFormat);
                        }
                        //..............................
                        XElement LangElement = element.Element("SOFTWARE");
                        string defaultLocalization = string.Empty;
                        // CultureWasFound stays true only when no LANG entry matches the current
                        // culture; in that case the English entry's NAME is used, or an empty
                        // string if there is no English entry.
                        bool CultureWasFound = true;
                        foreach (XElement lang in LangElement.Elements("LANG"))
                        {
                            // IDs are compared as decimal LCID strings. Example: with a current
                            // culture of LCID 1031 and LANG IDs "9" and "1031", the 1031 NAME is
                            // taken and the loop stops. With only "9" present, its NAME becomes
                            // the fallback, because the neutral English culture has LCID 9.
                            if (string.Compare(lang.Attribute("ID").Value, Thread.CurrentThread.CurrentCulture.LCID.ToString()) == 0)
                            {
                                Info.License = lang.Attribute("NAME").Value;
                                CultureWasFound = false;
                                break;
                            }
                            if (string.Compare(lang.Attribute("ID").Value, CultureInfo.GetCultureInfo("en").LCID.ToString()) == 0)
                            {
                                defaultLocalization = lang.Attribute("NAME").Value;
                            }
                        }
                        if (CultureWasFound)
                        {
                            Info.License = defaultLocalization;
                        }
                        //..............................
                        switch (Info.State)
                        {
                            // Maps the status code to localized text; any code not listed leaves
                            // Description null.
                            case LicenseInfo.eNOT_DEFINE:
                                Info.Description = SeeCommon.Properties.Resources.ProtectionSettingsCtrl_NotDefined;
                                break;
                            case LicenseInfo.eEVALUATED:
                                Info.Description = SeeCommon.Properties.Resources.ProtectionSettingsCtrl_Evaluated;
                                break;
                            case LicenseInfo.eRENTED:
                                Info.Description = SeeCommon.Properties.Resources.ProtectionSettingsCtrl_Rented;
                                break;
                            case LicenseInfo.eEXPIRED:
                                Info.Description = SeeCommon.Properties.Resources.ProtectionSettingsCtrl_Expired;
                                break;
                            case LicenseInfo.eLENT:
                                Info.Description = SeeCommon.Properties.Resources.ProtectionSettingsCtrl_Lent;
                                break;
                            case LicenseInfo.eLICENSED:
                                Info.Description = SeeCommon.Properties.Resources.ProtectionSettingsCtrl_Licensed;
                                break;
                        }
                        //..............................
                        mlInfos.Add(Info);
                    }
                    //..............................
                    foreach (LicenseInfo info in mlInfos)
                    {
                        // The take button turns on if at least one license is undefined or
                        // expired. The release button turns on if at least one license is
                        // evaluated, rented, lent or licensed, and only when the release flag is
                        // set.
                        if ((string.Compare(info.State, LicenseInfo.eNOT_DEFINE) == 0) ||
                            (string.Compare(info.State, LicenseInfo.eEXPIRED) == 0))
                        {
                            this.takeBtn.IsEnabled = true;
                        }
                        if ((string.Compare(info.State, LicenseInfo.eEVALUATED) == 0) ||
                            (string.Compare(info.State, LicenseInfo.eRENTED) == 0) ||
                            (string.Compare(info.State, LicenseInfo.eLENT) == 0) ||
                            (string.Compare(info.State, LicenseInfo.eLICENSED) == 0))
                        {
                            if (_ReleaseLicenseWhenClosingApp)
                            {
                                this.releaseBtn.IsEnabled = true;
                            }
                        }
                    }
                    //..............................
                    this.licenseDataGrid.ItemsSource = mlInfos;
                }
            }
            // wrong XML
            catch
            {
            }
            //..............................
            if (Owner != null)
                WindowStartupLocation = Owner.WindowStartupLocation;
        }

        /// <summary>
        /// Asks the events object to take a license and shows the XML it returns; release works the
        /// same way below.
        /// </summary>
        private void takeBtn_Click(object sender, RoutedEventArgs e)
        {
            this.UpdateData(_events.Take());
        }

        private void releaseBtn_Click(object sender, RoutedEventArgs e)
        {
            this.UpdateData(_events.Release());
        }
    }

    /// <summary>
    /// One grid row. The constants are the STATUS codes as strings and are compared directly with
    /// the attribute text from the XML.
    /// </summary>
    public class LicenseInfo
    {
        public const string eNOT_DEFINE = "0";
        public const string eEVALUATED  = "1";
        public const string eRENTED     = "2";
        public const string eEXPIRED    = "3";
        public const string eLENT       = "4";
        public const string eLICENSED   = "5";

        public string License { get; set; }
        public string Expire { get; set; }
        public string Description { get; set; }
        public string State { get; set; }
    }
}
