/*
 * Loads protection status and module licenses as XML from an injected license handler,
 * deserializes them, and turns them into rows for a WPF view. A Get call yields the handler's code
 * plus a result that stays empty on a nonzero code. The matching Load call clears and refills
 * GeneralInfo or ModulesInfo from it. Export saves the current contents of both collections to a
 * user-chosen XML file. Module rows with a real, dated expiry are checked against the clock and
 * coloured.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using DevExpress.Mvvm.UI;
using DevExpress.Mvvm.DataAnnotations;

using SeeCommon.Data;
using SeeCommon.ProtectionCommon;
using SeeCommon.HandlersEx;
using SeeCommon.Mvvm.Services;
using SeeCommon.Properties;


namespace SeeCommon.ProtectionKeyInfoControlEx
{
	#region ViewModel
	public class ProtectionInfoControlViewModel : ViewModelBaseEx
	{
		#region Fields
		private ILicenseHandler licenseHandler;
		private IXmlSerializer xmlSerializer;
		private IXmlWriter xmlWriter;
		#endregion
		#region ViewServices
		/// <summary>
		/// Looked up through GetService on each access, not stored.
		/// </summary>
		public virtual ISeeSaveFileDialogService SaveFileService { get { return this.GetService<ISeeSaveFileDialogService>(); } }
		#endregion
		public virtual IViewLocator ViewLocator { get; set; }
		
		/// <summary>
		/// Key and bundle profile rows, filled by LoadStatus and written by Export.
		/// </summary>
		public ObservableCollection<DataRow> GeneralInfo { get; set; }
		public ObservableCollection<DataRow> ModulesInfo { get; set; }
		#region Constructor
		/// <summary>
		/// Any null collaborator raises ArgumentNullException. The collections start empty and
		/// ShowMessage false, so the grid shows.
		/// </summary>
		public ProtectionInfoControlViewModel(ILicenseHandler licenseHandler, IXmlSerializer xmlSerializer, IXmlWriter xmlWriter)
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
		#endregion

		#region LoadData
		/// <summary>
		/// Passes the handler's code through. Deserialization, with an empty root name, happens
		/// only on zero.
		/// </summary>
		public int GetStatus(out Status status)
		{
			status = new Status();
			string pXmlStatus;

			int retVal = licenseHandler.GetStatus(out pXmlStatus);

			if (0 == retVal)
				status = xmlSerializer.Deserialize<Status>(pXmlStatus, "");

			return retVal;
		}
		/// <summary>
		/// Rebuilds GeneralInfo, skipping empty fields. status.GeneralInfo must be non-null because
		/// it is read unchecked. A null MainKey means only bundle rows can appear.
		/// </summary>
		public void LoadStatus(Status status)
		{
			GeneralInfo.Clear();

			// A profile id of 0 hides the bundle name and description even if they are set.
			if (status.GeneralInfo.BundleProfileId != 0)
			{
				if (!string.IsNullOrEmpty(status.GeneralInfo.BundleProfileName))
					GeneralInfo.Add(new DataRow(Resources.Protection_BundleProfileName, status.GeneralInfo.BundleProfileName));
				if (!string.IsNullOrEmpty(status.GeneralInfo.BundleProfileDescription))
					GeneralInfo.Add(new DataRow(Resources.Protection_BundleProfileDesc, status.GeneralInfo.BundleProfileDescription));
			}

			if (status.MainKey != null)
			{
				if (!string.IsNullOrEmpty(status.MainKey.ProgrammingTypeDescription))
					GeneralInfo.Add(new DataRow(Resources.Protection_ProgMthd, status.MainKey.ProgrammingTypeDescription));
				if (!string.IsNullOrEmpty(status.MainKey.KeyTypeDescription))
					GeneralInfo.Add(new DataRow(Resources.Protection_KeyType, status.MainKey.KeyTypeDescription));
				if (!string.IsNullOrEmpty(status.MainKey.KeyIdentifier))
					GeneralInfo.Add(new DataRow(Resources.Protection_KeyNumber, status.MainKey.KeyIdentifier));
				if (!string.IsNullOrEmpty(status.MainKey.KeyLanguageDescription))
					GeneralInfo.Add(new DataRow(Resources.Protection_Language, status.MainKey.KeyLanguageDescription));
				if (!string.IsNullOrEmpty(status.MainKey.KeyTradeDescription))
					GeneralInfo.Add(new DataRow(Resources.Protection_AppName, status.MainKey.KeyTradeDescription));
				if (!string.IsNullOrEmpty(status.MainKey.KeyVersion))
					GeneralInfo.Add(new DataRow(Resources.Protection_VerOfProgKey, status.MainKey.KeyVersion));
				if (!string.IsNullOrEmpty(status.MainKey.DriverVersion))
					GeneralInfo.Add(new DataRow(Resources.Protection_VerDriverOfProt, status.MainKey.DriverVersion));
			}
		}

		/// <summary>
		/// Single-module query; the result still deserializes as a Modules list.
		/// </summary>
		public int GetModulesInfo(int moduleId, out Modules modules)
		{
			modules = new Modules();
			string pXmlModuleInfo;

			int retVal = licenseHandler.GetModuleInfo(moduleId, out pXmlModuleInfo);
			if (0 == retVal)
				modules = xmlSerializer.Deserialize<Modules>(pXmlModuleInfo, Modules.XmlElementName);

			return retVal;
		}
		public int GetModulesInfo(out Modules modules)
		{
			modules = new Modules();
			string pXmlModuleInfo;

			int retVal = licenseHandler.GetModulesInfo(out pXmlModuleInfo);
			if (0 == retVal)
				modules = xmlSerializer.Deserialize<Modules>(pXmlModuleInfo, Modules.XmlElementName);
			return retVal;
		}
		public void LoadModules(Modules modules)
		{
			ModulesInfo.Clear();
			
			// Bundles sort ahead of modules because false orders before true. The stable orderby
			// keeps the source order inside each group.
			foreach (Module module in (from m in modules.List orderby !m.IsBundle select m))
			{
				DataRow dr;
				if (module.Present)
				{
					dr = new DataRow(module.Name, module.GetLevel(), module.GetExpirationDate());
					// The second value, exported as DATE, is checked only when it is non-empty and
					// neither the permanent nor the not-available text. This keeps the expiry date
					// fields out of DateTime construction for such rows.
					if (!string.IsNullOrEmpty(dr.Values[1]) && dr.Values[1] != Resources.Protection_Permanent && dr.Values[1] != Resources.Protection_NotAvailable)
					{
						// The expiry moment is the last second of the expiration day. new DateTime
						// throws ArgumentOutOfRangeException if the stored parts are out of range.
						switch (CheckStatus(new DateTime(module.ExpirationYear, module.ExpirationMonth, module.ExpirationDay, 23, 59, 59)))
						{
							case ELicenseStatus.eOK:
								break;
							case ELicenseStatus.eExpired:
								// WPF Color.ToString gives an #AARRGGBB string, here fully opaque
								// red, for expired licenses.
								dr.Background = Color.FromRgb(250, 0, 0).ToString();
								break;
							case ELicenseStatus.eAlmostExpired:
								// Amber for licenses in their final window; eOK leaves Background
								// unset.
								dr.Background = Color.FromRgb(250, 199, 97).ToString();
								break;
							default:
								break;
						}
					}

					if (module.IsBundle)
					{
						// Bundle rows clear Value and take the bundle icon from the SeeCommon.v6.0
						// resource assembly.
						dr.Value = "";
						dr.Icon = new BitmapImage(new Uri("pack://application:,,,/SeeCommon.v6.0;component/Resources/bundle.png"));
					}
					else
					{
						dr.Icon = new BitmapImage(new Uri("pack://application:,,,/SeeCommon.v6.0;component/Resources/Module.png"));
					}
				}
				else
				{
					// Absent modules show an empty level and the not-available text, use the NA
					// icons, and get no colour.
					dr = new DataRow(module.Name, "", Resources.ManageLicensesDlg_StateNotAvailable);
					if (module.IsBundle)
					{
						dr.Icon = new BitmapImage(new Uri("pack://application:,,,/SeeCommon.v6.0;component/Resources/BundleNA.png"));
					}
					else
					{
						dr.Icon = new BitmapImage(new Uri("pack://application:,,,/SeeCommon.v6.0;component/Resources/ModuleNA.png"));
					}
				}
				ModulesInfo.Add(dr);
			}
		}
		#endregion 

		/// <summary>
		/// Only a dialog result of true continues; cancel or close writes no file.
		/// </summary>
		public void Export()
		{
			SaveFileService.FileName = Resources.Default_Export_FileName;
			SaveFileService.Filter = Resources.Export_File_Filter;
			SaveFileService.DefaultExt = "*.xml";
			bool? saveFile = SaveFileService.ShowDialog();
			if (saveFile == true)
			{
				string pFileName = SaveFileService.FileName;
				// Disposes the injected writer when the block exits.
				using (xmlWriter)
				{
					xmlWriter.Create(pFileName);
					xmlWriter.WriteStartDocument();
					xmlWriter.WriteStartElement("PROTECTION_INFORMATION");
					xmlWriter.WriteAttributeString("VERSION", "1.0");
					// Short date in the current culture, so the text depends on machine locale.
					xmlWriter.WriteAttributeString("DATE", DateTime.Now.ToShortDateString());
					xmlWriter.WriteStartElement("LIBRARY");
					// LIBRARY is written with empty VERSION and LOCATION and encloses both
					// sections.
					xmlWriter.WriteAttributeString("VERSION", "");
					xmlWriter.WriteAttributeString("LOCATION", "");
					
					// Empty collections are left out entirely, so an export before any Load
					// contains only the two outer elements.
					if (GeneralInfo.Count() > 0)
					{
						xmlWriter.WriteStartElement("PARENTITEM");
						xmlWriter.WriteAttributeString("NAME", Resources.Protection_Cat_General);
						foreach (DataRow info in GeneralInfo)
						{
							xmlWriter.WriteStartElement("ITEM");
							xmlWriter.WriteAttributeString("NAME", info.Name);
							xmlWriter.WriteAttributeString("VALUE", info.Value);
							xmlWriter.WriteEndElement();
						}
						xmlWriter.WriteEndElement();
					}
					if (ModulesInfo.Count() > 0)
					{
						xmlWriter.WriteStartElement("PARENTITEM");
						xmlWriter.WriteAttributeString("NAME", Resources.Protection_Cat_Licenses);
						foreach (DataRow module in ModulesInfo)
						{
							xmlWriter.WriteStartElement("ITEM");
							xmlWriter.WriteAttributeString("NAME", module.Name);
							// Module items take VALUE and DATE from the first two values rather
							// than from the Value property.
							xmlWriter.WriteAttributeString("VALUE", module.Values[0]);
							xmlWriter.WriteAttributeString("DATE", module.Values[1]);
							xmlWriter.WriteEndElement();
						}
						xmlWriter.WriteEndElement();
					}

					// These two calls close LIBRARY and then PROTECTION_INFORMATION.
					xmlWriter.WriteEndElement();
					xmlWriter.WriteEndElement();
					xmlWriter.WriteEndDocument();
				}
			}
		}
		#region MessagePanel
		public bool ShowMessage { get; set; }
		public string MessageLine1 { get; set; }
		public string MessageLine2 { get; set; }
	
		/// <summary>
		/// Always opposite to MessageVisibility; both follow ShowMessage.
		/// </summary>
		public bool GridVisibility { get { return !ShowMessage; } }
		public bool MessageVisibility { get { return ShowMessage; } }
		#endregion
		/// <summary>
		/// Returns eExpired once the moment has passed and eAlmostExpired when it lies within as
		/// many days as its month has; otherwise it returns eOK. Example: an expiry in February of
		/// a non-leap year turns almost expired 28 days before it.
		/// </summary>
		internal ELicenseStatus CheckStatus(DateTime A_dt)
		{
			if (A_dt < DateTime.Now)
				return ELicenseStatus.eExpired;

			if ((A_dt - new TimeSpan(DateTime.DaysInMonth(A_dt.Year, A_dt.Month), 0, 0, 0)) < DateTime.Now)
				return ELicenseStatus.eAlmostExpired;

			return ELicenseStatus.eOK;
		}
	}
	#endregion
}
