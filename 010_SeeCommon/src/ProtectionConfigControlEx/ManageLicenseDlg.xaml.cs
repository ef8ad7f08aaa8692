/*
 * Lists the licenses described by an XML string in a grid and lets the user take or release one.
 * The constructor and UpdateData store the XML and call Initialize. Initialize checks the XML
 * against a schema resource and builds one LicenseInfo per LICENSE element, with a name chosen by
 * language, a short-date expiry and a localized state text. It then binds that list to the grid
 * and decides which buttons are enabled. The Take and Release handlers pass the XML returned by
 * the ManageLicEvents object back through UpdateData, so the grid and buttons are rebuilt after
 * each action. WaitCursor shows the wait cursor until it is disposed, then puts back the cursor
 * that was there before.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Input;
using System.Threading;
using System.Globalization;

namespace SeeCommon.ProtectionConfigControlEx
{
    /// <summary>
    /// One grid row: the license name picked by culture, the formatted expiry (empty when any date
    /// part is "0"), the raw STATUS text and its localized description.
    /// </summary>
    public class LicenseInfo
    {
        /// <summary>
        /// STATUS codes are compared as strings against the XML attribute. Initialize enables Take
        /// for codes 0 and 3 and Release for codes 1, 2, 4 and 5.
        /// </summary>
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

    /// <summary>
    /// Reference to the mouse cursor
    /// </summary>
    public class WaitCursor : IDisposable
    {
        /// <summary>
        /// The cursor that was overriding when this object was created, possibly null, so Dispose
        /// can put it back.
        /// </summary>
        private Cursor _previousCursor;

        public WaitCursor()
        {
            _previousCursor = Mouse.OverrideCursor;

            // Mouse.OverrideCursor applies to the whole application until it is reset, so Dispose
            // has to run, typically at the end of a using block.
            Mouse.OverrideCursor = Cursors.Wait;
        }

        #region IDisposable Members

        public void Dispose()
        {
            Mouse.OverrideCursor = _previousCursor;
        }
        #endregion
    }

    /// <summary>
    /// Interaction logic for ManageLicenseDlg.xaml
    /// </summary>
    public partial class ManageLicenseDlg : Window
    {
        /// <summary>
        /// The last XML received, from the constructor or from UpdateData; Initialize parses it
        /// again on every call.
        /// </summary>
        private string _mlDlgXML;
        /// <summary>
        /// Gates the Release button: when false, Release stays disabled whatever states the
        /// licenses are in.
        /// </summary>
        private bool _ReleaseLicenseWhenClosingApp;
        /// <summary>
        /// Called by the Take and Release handlers to get fresh license XML.
        /// </summary>
        private ManageLicEvents _events = null;

        public ManageLicenseDlg(string mlDlgXML, bool ReleaseLicenseWhenClosingApp, Window parent, ManageLicEvents events)
        {
            // Make this Window a logical child of MainWindow so it will happen to be centered over it by default and close when it closes
            if (parent != null)
            {
                Owner = parent;
                Icon = parent.Icon; // Copy the icon from the parent window to this dialog

                // Starts the dialog at the owner's top-left corner; Initialize later also copies
                // the owner's WindowStartupLocation.
                Left = Owner.Left;
                Top = Owner.Top;
            }
            _events = events;

            // InitializeComponent creates the named controls (buttons, grid), so Initialize, which
            // sets them, must run after it.
            InitializeComponent();

            _mlDlgXML = mlDlgXML;
            _ReleaseLicenseWhenClosingApp = ReleaseLicenseWhenClosingApp;

            Initialize();
        }

        /// <summary>
        /// Replaces the stored XML and rebuilds the grid and button states; both button handlers
        /// come through here.
        /// </summary>
        public void UpdateData(string mlDlgXML)
        {
            _mlDlgXML = mlDlgXML;

            Initialize();
        }

        /// <summary>
        /// Buttons are reset first (Take off, Release only if allowed), so states from an earlier
        /// call do not linger. Any parse, schema or missing-attribute error ends in the empty
        /// catch: the buttons keep that reset state and the grid keeps its previous items.
        /// </summary>
        private void Initialize()
        {
            List<LicenseInfo> licList = new List<LicenseInfo>();
            int LCID = Thread.CurrentThread.CurrentCulture.LCID;
            
            releaseBtn.IsEnabled = _ReleaseLicenseWhenClosingApp;
            takeBtn.IsEnabled = false;
             
            try
            {
                XDocument xDoc = XDocument.Parse(_mlDlgXML);
                TXmlValidator validator = new TXmlValidator();

                // Only a document that passes the schema check is read; otherwise the grid is left
                // as it was.
                bool bIsOK = validator.ValidateXMLStringXSD(xDoc, SeeCommon.Properties.Resources.ELVOTOR_PROTECTION_LICENSE_INFO_1_00);
                if (bIsOK)
                {
                    foreach (var license in xDoc.Root.Elements("LICENSE"))
                    {
                        LicenseInfo li = new LicenseInfo();
                        li.State = license.Attribute("STATUS").Value;

                        // date calculation
                        string Y = license.Attribute("EXPIRE_DATE_Y").Value;
                        string M = license.Attribute("EXPIRE_DATE_M").Value;
                        string D = license.Attribute("EXPIRE_DATE_D").Value;

                        // A zero in any of the three parts means there is no expiry date, shown as
                        // an empty cell.
                        if (Y == "0" || M == "0" || D == "0")
                        {
                            li.Expire = "";
                        }
                        else
                        {
                            String strDate;
                            DateTime dt;
                            int year, month, day;

                            // Format date
                            string dph_win_date_format = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;

                            // A part that does not parse leaves 0, which makes the DateTime
                            // constructor throw and ends the whole refresh in the catch below.
                            Int32.TryParse(Y, out year);
                            Int32.TryParse(M, out month);
                            Int32.TryParse(D, out day);
                            dt = new DateTime(year, month, day);
                            strDate = dt.ToString(dph_win_date_format);
                            li.Expire = strDate;
                        }
                        // license_id
                        XElement softwareElement = license.Element("SOFTWARE");
                        // Remembers the English name as a fallback for when no LANG entry matches
                        // the current culture.
                        string license_id_DEFAULT = string.Empty;
                        bool LicenseNotFound = true;

                        // Stops at the LANG whose ID equals the current culture's LCID. An English
                        // entry (the neutral "en" LCID) seen along the way is kept as the
                        // fallback. With no match, the English name is used, or an empty string if
                        // there is none.
                        foreach (var license_id in softwareElement.Elements("LANG"))
                        {
                            if (license_id.Attribute("ID").Value == Thread.CurrentThread.CurrentCulture.LCID.ToString())
                            {
                                li.License = license_id.Attribute("NAME").Value;
                                LicenseNotFound = false;
                                break;
                            }

                            if (license_id.Attribute("ID").Value == CultureInfo.GetCultureInfo("en").LCID.ToString())
                                li.License = license_id_DEFAULT = license_id.Attribute("NAME").Value;
                        }

                        if ( LicenseNotFound )
                            li.License = license_id_DEFAULT;

                        // state
                        switch (li.State)
                        {
                            case LicenseInfo.eNOT_DEFINE:
                                li.Description = Properties.Resources.ProtectionSettingsCtrl_NotDefined;
                                break;
                            case LicenseInfo.eEVALUATED:
                                li.Description = Properties.Resources.ProtectionSettingsCtrl_Evaluated;
                                break;
                            case LicenseInfo.eRENTED:
                                li.Description = Properties.Resources.ProtectionSettingsCtrl_Rented;
                                break;
                            case LicenseInfo.eEXPIRED:
                                li.Description = Properties.Resources.ProtectionSettingsCtrl_Expired;
                                break;
                            case LicenseInfo.eLENT:
                                li.Description = Properties.Resources.ProtectionSettingsCtrl_Lent;
                                break;
                            case LicenseInfo.eLICENSED:
                                li.Description = Properties.Resources.ProtectionSettingsCtrl_Licensed;
                                break;
                        }

                        licList.Add(li);
                    }
                    // охрана 'TAKE'/'RELEASE'
                    foreach (LicenseInfo li in licList)
                    {
                        if (li.State == LicenseInfo.eNOT_DEFINE || li.State == LicenseInfo.eEXPIRED)
                            takeBtn.IsEnabled = true;

                        if (li.State == LicenseInfo.eEVALUATED || li.State == LicenseInfo.eRENTED || li.State == LicenseInfo.eLENT || li.State == LicenseInfo.eLICENSED)
                        {
                            if (_ReleaseLicenseWhenClosingApp)
                                releaseBtn.IsEnabled = true;
                        }
                    }
                    // A new list is assigned each time because LicenseInfo raises no change
                    // notifications, so rows are never updated in place.
                    licenseDataGrid.ItemsSource = licList;
                }

            }
            catch
            {
            }

            // Copies the owner's startup location, which only matters before the window is first
            // shown.
            if (Owner != null)
                this.WindowStartupLocation = Owner.WindowStartupLocation;
        }

        #region takeBtn_Click(object sender, RoutedEventArgs e)
        /// <summary>
        /// Pressing of the button 'TAKE' of license request
        /// </summary>
        /// <param name="sender">Button</param>
        /// <param name="e"></param>
        private void takeBtn_Click(object sender, RoutedEventArgs e)
        {
            // Take returns the new license XML, which refreshes this dialog's grid and buttons.
            UpdateData(_events.Take());
        }


        #endregion
        #region releaseBtn_Click(object sender, RoutedEventArgs e)
        /// <summary>
        /// Pressing of the button 'RELEASE' of license request
        /// </summary>
        /// <param name="sender">Button</param>
        /// <param name="e"></param>
        private void releaseBtn_Click(object sender, RoutedEventArgs e)
        {
            // Release returns the new license XML, which refreshes this dialog in the same way as
            // Take.
            UpdateData(_events.Release());
        }


        #endregion
    }
}
