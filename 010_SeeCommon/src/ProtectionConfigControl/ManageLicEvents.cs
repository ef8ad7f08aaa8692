/*
 * Releases or takes software licenses for whichever settings set is selected in the shared view
 * model, then returns the refreshed license list as XML. Both methods branch the same way and keep
 * a wait cursor up for the whole call, disposing it when the call ends, even on an exception.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using ProtectionSettingsViewModel = SeeCommon.ProtectionSettingsCtrl.ProtectionSettingsViewModel;

namespace SeeCommon.ProtectionConfigControl
{
	public class ManageLicEvents
	{
		private ProtectionSettingsViewModel _model;

		public ManageLicEvents(ProtectionSettingsViewModel model)
		{
			_model = model;
		}

		/// <summary>
		/// Internet settings are used when the selected item has the same runtime type as softNet,
		/// with false as the first argument; any other type falls to the local settings with true.
		/// SelectedItem must be non-null, since GetType is called on it.
		/// </summary>
		public string Release()
		{
			using (new WaitCursor())
			{
				string xmlData;
				if (_model.SelectedItem.GetType() == _model.xmlSet.softNet.GetType())
				{
					_model.Events.ReleaseSoftwareLicenses(false, _model.xmlSet.SOFT_INTERNET_SETTINGS);
					// The list is read after the release, so the returned XML already reflects it.
					_model.Events.GetSoftwareLicensesList(false, _model.xmlSet.SOFT_INTERNET_SETTINGS, out xmlData);
				}
				else
				{
					_model.Events.ReleaseSoftwareLicenses(true, _model.xmlSet.SOFT_LOCAL_SETTINGS);
					_model.Events.GetSoftwareLicensesList(true, _model.xmlSet.SOFT_LOCAL_SETTINGS, out xmlData);
				}

				return xmlData;
			}
		}
		/// <summary>
		/// Same branching as Release, but taking licenses before reading the list back.
		/// </summary>
		public string Take()
		{
			using (new WaitCursor())
			{
				string xmlData;
				if (_model.SelectedItem.GetType() == _model.xmlSet.softNet.GetType())
				{
					_model.Events.TakeSoftwareLicenses(false, _model.xmlSet.SOFT_INTERNET_SETTINGS);
					_model.Events.GetSoftwareLicensesList(false, _model.xmlSet.SOFT_INTERNET_SETTINGS, out xmlData);
				}
				else
				{
					_model.Events.TakeSoftwareLicenses(true, _model.xmlSet.SOFT_LOCAL_SETTINGS);
					_model.Events.GetSoftwareLicensesList(true, _model.xmlSet.SOFT_LOCAL_SETTINGS, out xmlData);
				}
				return xmlData;
			}
		}
	}
}
