/*
 * Shows a dialog listing licenses parsed from an XML string, and lets the user take or release
 * licenses through the events object it receives. The constructor stores the XML and the release
 * flag. Initialize then checks the XML against an embedded schema, turns each LICENSE element into
 * a LicenseInfo row, fills the data grid and sets the Take and Release buttons. Both button
 * handlers call the events object and pass the XML it returns to UpdateData, which rebuilds every
 * row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using System.Windows.Documents;
using System.Globalization;
using ManageLicEvents = SeeCommon.ProtectionConfigControl.ManageLicEvents;

namespace SeeCommon.ProtectionSettingsCtrl
{
    /// <summary>
    /// Interaction logic for ManageLicenseDlg.xaml
    /// </summary>
    public partial class ManageLicenseDlg : Window
    {
        private string _mlDlgXML;
        private bool _ReleaseLicenseWhenClosingApp;
        private ManageLicEvents _events;

        /// <summary>
        /// The dialog copies the owner's icon and top-left position. Initialize must run after
        /// InitializeComponent, because it sets the buttons and grid that InitializeComponent
        /// creates.
        /// </summary>
        public ManageLicenseDlg(string mlDlgXML, bool ReleaseLicenseWhenClosingApp, Window parent, ManageLicEvents events)
        {
            if(parent != null)
                {
                this.Owner = parent;
                this.Icon = parent.Icon;
                this.Left = Owner.Left;
                this.Top = Owner.Top;
            }

            _events = events;
            InitializeComponent();
            _mlDlgXML = mlDlgXML;
            _ReleaseLicenseWhenClosingApp = ReleaseLicenseWhenClosingApp;

            Initialize();

        }

        /// <summary>
        /// Replaces the stored XML and rebuilds rows and button states from it. The grid receives a
        /// new list rather than an edited one.
        /// </summary>
        public void UpdateData(string mlDlgXML)
        {
            _mlDlgXML = mlDlgXML;
            Initialize();
        }

        private void Initialize()
        {
            List<LicenseInfo> list = new List<LicenseInfo>();

            // Release availability follows the constructor flag. Take starts disabled on every
            // rebuild, so it ends enabled only if the current XML holds a license that can be
            // taken.
            releaseBtn.IsEnabled = _ReleaseLicenseWhenClosingApp;
            takeBtn.IsEnabled = false;
            
            // Any exception from parsing, validation or row building is caught below and ignored.
            // The grid then keeps its previous items and the buttons stay as set above.
            try
            {
                XDocument xdoc = XDocument.Parse(_mlDlgXML);
                TXmlValidator validator = new TXmlValidator();

                // When the XML fails the schema check, nothing further changes and the grid keeps
                // whatever list it had.
                if (validator.ValidateXMLStringXSD(xdoc, SeeCommon.Properties.Resources.ELVOTOR_PROTECTION_LICENSE_INFO_1_00))
                {
                    foreach (XElement licenseElem in xdoc.Root.Elements("LICENSE"))
                    {
                        LicenseInfo licInfo = new LicenseInfo();

                        licInfo.State = licenseElem.Attribute("STATUS").Value;

                        var strY = licenseElem.Attribute("EXPIRE_DATE_Y").Value;
                        var strM = licenseElem.Attribute("EXPIRE_DATE_M").Value;
                        var strD = licenseElem.Attribute("EXPIRE_DATE_D").Value;

                        // A "0" in the year, month or day means no expiry and gives an empty cell.
                        // Otherwise the date is formatted with the current culture's short date
                        // pattern.
                        if (strY == "0" || strM == "0" || strD == "0")
                        {
                            licInfo.Expire = "";
                        }
                        else
                        {
                            string shortDateFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
                            int Y;
                            int M;
                            int D;
                            // A part that fails to parse becomes 0. An out-of-range value, such as
                            // month "13", makes the DateTime constructor throw, which ends the
                            // whole rebuild in the catch below.
                            int.TryParse(strY, out Y);
                            int.TryParse(strM, out M);
                            int.TryParse(strD, out D);
                            DateTime expireDate = new DateTime(Y, M, D);
                            licInfo.Expire = expireDate.ToString(shortDateFormat);
                        }

                        XElement softwareElem = licenseElem.Element("SOFTWARE");

                        // The loop prefers the LANG entry whose ID equals the current thread
                        // culture's LCID and stops there, while remembering the English entry's
                        // NAME. defLangFound stays true until an exact match is found. Without a
                        // match the English name is used, or an empty string if there was no
                        // English entry either.
                        string defLanguageName = string.Empty;
                        bool defLangFound = true;

                        foreach (XElement langElem in softwareElem.Elements("LANG"))
                        {
                            if (langElem.Attribute("ID").Value == System.Threading.Thread.CurrentThread.CurrentCulture.LCID.ToString())
                            {
                                licInfo.License = langElem.Attribute("NAME").Value;
                                defLangFound = false;
                                break;
                            }
                            if (langElem.Attribute("ID").Value == System.Globalization.CultureInfo.GetCultureInfo("en").LCID.ToString())
                            {
                                defLanguageName = langElem.Attribute("NAME").Value;
                            }
                        }

                        if (defLangFound)
                            licInfo.License = defLanguageName;

                        // A STATUS value outside the six codes leaves Description null.
                        switch (licInfo.State)
                        {
                            case LicenseInfo.eNOT_DEFINE:
                                licInfo.Description = SeeCommon.Properties.Resources.ProtectionSettingsCtrl_NotDefined;
                                break;
                            case LicenseInfo.eEVALUATED:
                                licInfo.Description = SeeCommon.Properties.Resources.ProtectionSettingsCtrl_Evaluated;
                                break;
                            case LicenseInfo.eRENTED:
                                licInfo.Description = SeeCommon.Properties.Resources.ProtectionSettingsCtrl_Rented;
                                break;
                            case LicenseInfo.eEXPIRED:
                                licInfo.Description = SeeCommon.Properties.Resources.ProtectionSettingsCtrl_Expired;
                                break;
                            case LicenseInfo.eLENT:
                                licInfo.Description = SeeCommon.Properties.Resources.ProtectionSettingsCtrl_Lent;
                                break;
                            case LicenseInfo.eLICENSED:
                                licInfo.Description = SeeCommon.Properties.Resources.ProtectionSettingsCtrl_Licensed;
                                break;
                        }

                        list.Add(licInfo);
                    }

                    // Take is enabled when any row is not defined or expired. Release can only be
                    // enabled here while the constructor flag is set, the same condition as its
                    // initial state.
                    foreach (LicenseInfo licInfo in list)
                    {
                        if (licInfo.State == LicenseInfo.eNOT_DEFINE ||
                            licInfo.State == LicenseInfo.eEXPIRED)
                        {
                            takeBtn.IsEnabled = true;
                        }

                        if (licInfo.State == LicenseInfo.eEVALUATED ||
                            licInfo.State == LicenseInfo.eRENTED ||
                            licInfo.State == LicenseInfo.eLENT ||
                            licInfo.State == LicenseInfo.eLICENSED)
                        {
                            if (_ReleaseLicenseWhenClosingApp)
                            {
                                releaseBtn.IsEnabled = true;
                            }
                        }
                    }

                    licenseDataGrid.ItemsSource = list;
                }
            }
            catch
            {
            }

            // WindowStartupLocation only takes effect before a window is first shown, so copying
            // it matters on the constructor's call rather than on later updates.
            if (this.Owner != null)
            {
                this.WindowStartupLocation = this.Owner.WindowStartupLocation;
            }
        }

        /// <summary>
        /// Take and Release each return refreshed license XML, which replaces the current XML and
        /// redraws the dialog.
        /// </summary>
        private void takeBtn_Click(object sender, RoutedEventArgs e)
        {
            UpdateData(_events.Take());
        }

        private void releaseBtn_Click(object sender, RoutedEventArgs e)
        {
            UpdateData(_events.Release());
        }
    }

    /// <summary>
    /// License row shown in the manage license dialog
    /// </summary>
    public class LicenseInfo
    {
        /// <summary>
        /// These are the STATUS attribute codes that Initialize compares against. State holds the
        /// raw code, Description its localized text, and Expire the formatted date or an empty
        /// string.
        /// </summary>
        public const string eNOT_DEFINE = "0";
        public const string eEVALUATED = "1";
        public const string eRENTED = "2";
        public const string eEXPIRED = "3";
        public const string eLENT = "4";
        public const string eLICENSED = "5";

        public string License { get; set; }
        public string Expire { get; set; }
        public string Description { get; set; }
        public string State { get; set; }
    }
}
