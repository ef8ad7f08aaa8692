/*
 * Fetches protection status and module licenses as XML from an injected license handler,
 * deserializes them, and turns them into display rows for a WPF view. Each Get method returns the
 * handler's code and leaves a new empty object when that code is nonzero. Each Load method then
 * clears and refills one of the two observable collections. Export writes whatever those
 * collections hold at that moment to an XML file the user picks, so it reflects the most recent
 * Load calls. Module rows whose expiry is near or past get a background colour string.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Media.Imaging;

using DevExpress.Mvvm.UI;
using DevExpress.Mvvm.DataAnnotations;

using SeeCommon.Data;
using SeeCommon.ProtectionCommon;
using SeeCommon.Handlers;
using SeeCommon.Mvvm.Services;
using SeeCommon.Properties;

namespace SeeCommon.ProtectionKeyInfoControl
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
		/// Resolved through GetService on every access rather than cached.
		/// </summary>
		public virtual ISeeSaveFileDialogService SaveFileService { get { return this.GetService<ISeeSaveFileDialogService>(); } }
		#endregion
		public virtual IViewLocator ViewLocator { get; set; }
		
		/// <summary>
		/// Label and value rows for the bundle profile and key, rebuilt by LoadStatus and read by
		/// Export.
		/// </summary>
		public ObservableCollection<DataRow> GeneralInfo { get; set; }
		public ObservableCollection<DataRow> ModulesInfo { get; set; }
		#region Constructor
		/// <summary>
		/// Throws ArgumentNullException for any null collaborator. It starts with empty collections
		/// and the message panel off, so GridVisibility is true.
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
		/// Returns the handler's code unchanged. Only a zero code leads to deserialization, here
		/// with an empty root name.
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
		/// Rebuilds GeneralInfo, adding one row per non-empty field. status.GeneralInfo is
		/// dereferenced unchecked and must be non-null. A null MainKey leaves only the bundle rows.
		/// </summary>
		public void LoadStatus(Status status)
		{
			GeneralInfo.Clear();

			// With a profile id of 0, even a filled-in name or description is not shown.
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
		/// Queries one module by id but deserializes into the same Modules list shape as the
		/// all-modules overload.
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
			
			// Ordering by !IsBundle puts bundles first because false sorts before true. LINQ
			// orderby is stable, so the source order holds within each group.
			foreach (Module module in (from m in modules.List orderby !m.IsBundle select m))
			{
				DataRow dr;
				if (module.Present)
				{
					dr = new DataRow(module.Name, module.GetLevel(), module.GetExpirationDate());
					// The row's second value, exported as DATE, is compared with the permanent
					// text so that permanent licenses skip the date check.
					if (dr.Values[1] != Resources.Protection_Permanent)
					{
						// Expiry counts from the last second of the expiration day. new DateTime
						// throws ArgumentOutOfRangeException if the stored year, month or day is
						// out of range.
						switch (CheckStatus(new DateTime(module.ExpirationYear, module.ExpirationMonth, module.ExpirationDay, 23, 59, 59)))
						{
							case ELicenseStatus.eOK:
								break;
							case ELicenseStatus.eExpired:
								// Red for expired; eOK leaves Background unset.
								dr.Background = Color.FromArgb(250, 0, 0).ToString();
								break;
							case ELicenseStatus.eAlmostExpired:
								// Amber for licenses inside the final window computed by
								// CheckStatus.
								dr.Background = Color.FromArgb(250, 199, 97).ToString();
								break;
							default:
								break;
						}
					}

					if (module.IsBundle)
					{
						// Bundle rows get an empty Value and the bundle icon, both loaded from the
						// SeeCommon.v6.0 resource assembly.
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
					// Absent modules get an empty level, the not-available text and the NA icons,
					// with no expiry check or colour.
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
		/// Writes nothing unless the dialog returns true; false or null both skip the export.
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
				// The injected writer is disposed when this block ends.
				using (xmlWriter)
				{
					xmlWriter.Create(pFileName);
					xmlWriter.WriteStartDocument();
					xmlWriter.WriteStartElement("PROTECTION_INFORMATION");
					xmlWriter.WriteAttributeString("VERSION", "1.0");
					// Uses the current culture's short date format, so the text varies by machine
					// locale.
					xmlWriter.WriteAttributeString("DATE", DateTime.Now.ToShortDateString());
					xmlWriter.WriteStartElement("LIBRARY");
					// LIBRARY always carries empty VERSION and LOCATION attributes and wraps both
					// sections.
					xmlWriter.WriteAttributeString("VERSION", "");
					xmlWriter.WriteAttributeString("LOCATION", "");
					
					// Each section appears only when its collection has rows, so an export before
					// any Load holds just the two outer elements.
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
							// Module items export the first two values as VALUE and DATE, not the
							// Value property.
							xmlWriter.WriteAttributeString("VALUE", module.Values[0]);
							xmlWriter.WriteAttributeString("DATE", module.Values[1]);
							xmlWriter.WriteEndElement();
						}
						xmlWriter.WriteEndElement();
					}

					// Closes LIBRARY, then PROTECTION_INFORMATION, matching the two opening calls.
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
		/// The grid and the message panel are exact opposites, both driven by ShowMessage.
		/// </summary>
		public bool GridVisibility { get { return !ShowMessage; } }
		public bool MessageVisibility { get { return ShowMessage; } }
		#endregion
		/// <summary>
		/// Returns eExpired once the moment has passed and eAlmostExpired when it is less than as
		/// many days away as its own month has; otherwise it returns eOK. Example: an expiry in a
		/// 30-day month turns almost expired 30 days before, and one in a 31-day month 31 days
		/// before.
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
