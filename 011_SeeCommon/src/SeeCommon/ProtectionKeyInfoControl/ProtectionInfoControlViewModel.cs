/*
 * Turns licence data, fetched from a licence handler as XML and deserialized, into display rows.
 * The status feeds GeneralInfo, with bundle profile and main key details. The module list feeds
 * ModulesInfo, with one row per bundle or module, coloured by expiry and given an icon by type and
 * presence. The expected order is GetStatus then LoadStatus, and GetModulesInfo then LoadModules.
 * Export then writes both collections to an XML file chosen through a save dialog. ShowMessage
 * switches the view between the grid and a two-line message.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using SeeCommon.Data;
using SeeCommon.Handlers;
using SeeCommon.Mvvm.Services;

using DevExpress.Mvvm;
using DevExpress.Mvvm.UI;
using SeeCommon.ProtectionCommon;

namespace SeeCommon.ProtectionKeyInfoControl
{
    public class ProtectionInfoControlViewModel : ViewModelBaseEx
    {
        private IProtectionInfoLicenseHandler licenseHandler;
        private IXmlSerializer xmlSerializer;
        private IXmlWriter  xmlWriter;

        /// <summary>
        /// Resolved through GetService on every access; Export reads it several times and relies on
        /// getting the same service each time.
        /// </summary>
        public virtual ISeeSaveFileDialogService SaveFileService
        {
            get { return GetService<ISeeSaveFileDialogService>(); }
        }

        public virtual IViewLocator ViewLocator { get; set; }

        public ObservableCollection<DataRow> GeneralInfo { get; set; }
        public ObservableCollection<DataRow> ModulesInfo { get; set; }

        /// <summary>
        /// Any null dependency throws ArgumentNullException; the view starts in grid mode because
        /// ShowMessage is false.
        /// </summary>
        public ProtectionInfoControlViewModel(IProtectionInfoLicenseHandler licenseHandler, IXmlSerializer xmlSerializer, IXmlWriter xmlWriter)
        {
            if (licenseHandler == null)
                throw new ArgumentNullException("licenseHandler");
            if (xmlSerializer == null)
                throw new ArgumentNullException("xmlSerializer");
            if (xmlWriter == null)
                throw new ArgumentNullException("xmlWriter");
            this.licenseHandler = licenseHandler;
            this.xmlSerializer = xmlSerializer;
            this.xmlWriter = xmlWriter;
            GeneralInfo = new ObservableCollection<DataRow>();
            ModulesInfo = new ObservableCollection<DataRow>();
            ViewLocator = DevExpress.Mvvm.UI.ViewLocator.Default;
            ShowMessage = false;
            MessageLine1 = string.Empty;
            MessageLine2 = string.Empty;
        }
		
		//*****************************************************************
		public int GetStatus(out Status status)
		//*****************************************************************
		{
            // The out value defaults to an empty Status so callers never get null; the XML is
            // deserialized only when the handler returns 0, and any other code is passed back
            // unchanged.
            status = new Status();
            string xmlStatus;
            int ret = licenseHandler.GetStatus(out xmlStatus);
            if (ret == 0)
                status = xmlSerializer.Deserialize<Status>(xmlStatus);
            return ret;
		}

        //*****************************************************************
        public void LoadStatus(Status status)
		//*****************************************************************
        {
            // Rebuilt from scratch on each call; a row is added only when its value is non-empty,
            // so an empty status gives an empty list.
            GeneralInfo.Clear();
            // Bundle profile rows appear only for a non-zero profile id.
            if (status.GeneralInfo.BundleProfileId != 0)
            {
                if (!string.IsNullOrEmpty(status.GeneralInfo.BundleProfileName))
                    GeneralInfo.Add(new DataRow(Properties.Resources.Protection_BundleProfileName, status.GeneralInfo.BundleProfileName));
                if (!string.IsNullOrEmpty(status.GeneralInfo.BundleProfileDescription))
                    GeneralInfo.Add(new DataRow(Properties.Resources.Protection_BundleProfileDesc, status.GeneralInfo.BundleProfileDescription));
            }
            // Main key rows follow a fixed display order, which Export also keeps.
            if (status.MainKey != null)
            {
                if (!string.IsNullOrEmpty(status.MainKey.ProgrammingTypeDescription))
                    GeneralInfo.Add(new DataRow(Properties.Resources.Protection_ProgMthd, status.MainKey.ProgrammingTypeDescription));
                if (!string.IsNullOrEmpty(status.MainKey.KeyTypeDescription))
                    GeneralInfo.Add(new DataRow(Properties.Resources.Protection_KeyType, status.MainKey.KeyTypeDescription));
                if (!string.IsNullOrEmpty(status.MainKey.KeyIdentifier))
                    GeneralInfo.Add(new DataRow(Properties.Resources.Protection_KeyNumber, status.MainKey.KeyIdentifier));
                if (!string.IsNullOrEmpty(status.MainKey.KeyLanguageDescription))
                    GeneralInfo.Add(new DataRow(Properties.Resources.Protection_Language, status.MainKey.KeyLanguageDescription));
                if (!string.IsNullOrEmpty(status.MainKey.KeyTradeDescription))
                    GeneralInfo.Add(new DataRow(Properties.Resources.Protection_AppName, status.MainKey.KeyTradeDescription));
                if (!string.IsNullOrEmpty(status.MainKey.KeyVersion))
                    GeneralInfo.Add(new DataRow(Properties.Resources.Protection_VerOfProgKey, status.MainKey.KeyVersion));
                if (!string.IsNullOrEmpty(status.MainKey.DriverVersion))
                    GeneralInfo.Add(new DataRow(Properties.Resources.Protection_VerDriverOfProt, status.MainKey.DriverVersion));
            }
        }

        //*****************************************************************
        public int GetModulesInfo(out ModulesList modulesList)
		//*****************************************************************
        {
            // Same pattern as GetStatus: an empty ModulesList on failure, and deserialization only
            // on a 0 return.
            modulesList = new ModulesList();
            string xmlModulesList;
            int ret = licenseHandler.GetModulesInfo(out xmlModulesList);
            if (ret == 0)
                modulesList = xmlSerializer.Deserialize<ModulesList>(xmlModulesList);
            return ret;
        }

        //*****************************************************************
        public void LoadModules(ModulesList modulesList)
		//*****************************************************************
        {
            // The bundle row comes first, then the modules in list order.
            ModulesInfo.Clear();
            if (modulesList.Bundle != null)
                HandleRow(modulesList.Bundle);
            if (modulesList.Modules != null)
            {
                foreach (Module m in modulesList.Modules.List)
                {
                    HandleRow(m);
                }
            }
        }

        /// <summary>
        /// Builds one row. The second value of the row is what Export writes as DATE.
        /// </summary>
        internal void HandleRow(Module module)
        {
            DataRow row;
            if (module.Present)
            {
                row = new DataRow(module.Name, module.GetLevel(), module.GetExpirationDate());
                // Colouring is skipped for empty, permanent or not-available dates, because only a
                // real expiry date can be checked.
                if (!string.IsNullOrEmpty(row.Values[1]) && row.Values[1] != Properties.Resources.Protection_Permanent && row.Values[1] != Properties.Resources.Protection_NotAvailable)
                {
                    // Expiry is taken as 23:59:59 on the expiration day, so the licence counts as
                    // valid for that whole day.
                    switch (CheckStatus(new DateTime(module.ExpirationYear, module.ExpirationMonth, module.ExpirationDay, 23, 59, 59)))
                    {
                        case ELicenseStatus.eOK:
                            break;
                        case ELicenseStatus.eExpired:
                            // Stored as the #AARRGGBB text that Color.ToString produces.
                            row.Background = Color.FromRgb((byte)250, (byte)0, (byte)0).ToString();
                            break;
                        case ELicenseStatus.eAlmostExpired:
                            row.Background = Color.FromRgb((byte)250, (byte)199, (byte)97).ToString();
                            break;
                    }
                }
                if (module is Bundle)
                {
                    // A bundle row's value is blanked, so the bundle shows no level in the grid or
                    // in the export.
                    row.Value = "";
                    row.Icon = new BitmapImage(new Uri("pack://application:,,,/SeeCommon.v6.20;component/Resources/Bundle.png"));
                }
                else
                    row.Icon = new BitmapImage(new Uri("pack://application:,,,/SeeCommon.v6.20;component/Resources/Module.png"));
            }
            else
            {
                // Modules that are absent get no level and the not-available text in place of a
                // date, and are never colour-checked.
                row = new DataRow(module.Name, "", Properties.Resources.ManageLicensesDlg_StateNotAvailable);
                if (module is Bundle)
                    row.Icon = new BitmapImage(new Uri("pack://application:,,,/SeeCommon.v6.20;component/Resources/BundleNA.png"));
                else
                    row.Icon = new BitmapImage(new Uri("pack://application:,,,/SeeCommon.v6.20;component/Resources/ModuleNA.png"));
            }
            ModulesInfo.Add(row);
        }

        //*****************************************************************
        public void Export()
		//*****************************************************************
        {
            // Suggested name, filter and extension are set before showing the dialog; nothing is
            // written unless the dialog returns true.
            SaveFileService.FileName = Properties.Resources.Default_Export_FileName;
            SaveFileService.Filter = Properties.Resources.Export_File_Filter;
            SaveFileService.DefaultExt = "*.xml";
            bool? result = SaveFileService.ShowDialog();
            if (result == true)
            {
                string fileName = SaveFileService.FileName;
                // The injected writer is disposed when this block ends; Create opens it on the
                // chosen file.
                using (xmlWriter)
                {
                    xmlWriter.Create(fileName);
                    xmlWriter.WriteStartDocument();
                    // Root element with a fixed VERSION and today's date in the current culture's
                    // short format, wrapping one LIBRARY element whose VERSION and LOCATION are
                    // left empty.
                    xmlWriter.WriteStartElement("PROTECTION_INFORMATION");
                    xmlWriter.WriteAttributeString("VERSION", "1.0");
                    xmlWriter.WriteAttributeString("DATE", DateTime.Now.ToShortDateString());
                        xmlWriter.WriteStartElement("LIBRARY");
                        xmlWriter.WriteAttributeString("VERSION", "");
                        xmlWriter.WriteAttributeString("LOCATION", "");
                        // Each group becomes a PARENTITEM only when its collection has rows, so an
                        // empty collection leaves no empty group.
                        if (GeneralInfo.Count() > 0)
                        {
                            xmlWriter.WriteStartElement("PARENTITEM");
                            xmlWriter.WriteAttributeString("NAME", Properties.Resources.Protection_Cat_General);
                            foreach (DataRow drGeneral in GeneralInfo)
                            {
                                xmlWriter.WriteStartElement("ITEM");
                                xmlWriter.WriteAttributeString("NAME", drGeneral.Name);
                                xmlWriter.WriteAttributeString("VALUE", drGeneral.Value);
                                xmlWriter.WriteEndElement();
                            }
                            xmlWriter.WriteEndElement();
                        }
                        if (ModulesInfo.Count() > 0)
                        {
                            xmlWriter.WriteStartElement("PARENTITEM");
                            xmlWriter.WriteAttributeString("NAME", Properties.Resources.Protection_Cat_Licenses);
                            foreach (DataRow drModule in ModulesInfo)
                            {
                                xmlWriter.WriteStartElement("ITEM");
                                xmlWriter.WriteAttributeString("NAME", drModule.Name);
                                // VALUE is the level and DATE the expiry text, which for absent
                                // modules is the not-available message.
                                xmlWriter.WriteAttributeString("VALUE", drModule.Values[0]);
                                xmlWriter.WriteAttributeString("DATE", drModule.Values[1]);
                                xmlWriter.WriteEndElement();
                            }
                            xmlWriter.WriteEndElement();
                        }
                        // Closes LIBRARY, then the root element, in reverse order of opening.
                        xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndDocument();
                }
            }
        }

        //*****************************************************************
        public bool ShowMessage { get; set; }
        public string MessageLine1 { get; set; }
        public string MessageLine2 { get; set; }

        /// <summary>
        /// Always the opposite of MessageVisibility, so exactly one of grid or message is shown.
        /// </summary>
        public bool GridVisibility
        {
            get { return !ShowMessage; }
        }

        public bool MessageVisibility
        {
            get { return ShowMessage; }
        }
        //*****************************************************************

        internal ELicenseStatus CheckStatus(DateTime A_dt)
        {
            // The warning window is as long as the expiry month (28 to 31 days). For example, an
            // expiry at 23:59:59 on a day in a 30-day month turns amber 30 days earlier at the
            // same time, and turns red once local time passes the expiry.
            DateTime expDT = A_dt;
            TimeSpan dayAndAHalf = new TimeSpan(DateTime.DaysInMonth(A_dt.Year, A_dt.Month), 0, 0, 0);
            DateTime sevdaysDT = expDT - dayAndAHalf;
            if (DateTime.Now > expDT)
                return ELicenseStatus.eExpired;
            else if (DateTime.Now > sevdaysDT)
                return ELicenseStatus.eAlmostExpired;
            else
                return ELicenseStatus.eOK;
        }
    }
}
