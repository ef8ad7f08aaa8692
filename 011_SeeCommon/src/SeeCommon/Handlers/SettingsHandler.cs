/*
 * Exposes four dialog layout and placement strings as read-write properties backed by the
 * application's default settings, serving both the module-management and advanced-protection
 * settings interfaces. The setters change the values in memory only, and nothing is persisted
 * until Save is called.
 */
using System;
using SeeCommon.ManageModulesDialog;
using SeeCommon.ProtectionConfigurationControl;

namespace SeeCommon.Handlers {
	public class SettingsHandler : IManageModulesSettings, IAdvancedProtectionSettings {
		public String AdvancedSettingsDialogWindowLayout {
			get { return Properties.Settings.Default.AdvancedSettingsDialogWindowLayout; }
			set { Properties.Settings.Default.AdvancedSettingsDialogWindowLayout = value; }
		}

		public String AdvancedSettingsDialogWindowPlacement {
			get { return Properties.Settings.Default.AdvancedSettingsDialogWindowPlacement; }
			set { Properties.Settings.Default.AdvancedSettingsDialogWindowPlacement = value; }
		}

		public String ManageLicensesDialogWindowLayout {
			get { return Properties.Settings.Default.ManageLicensesDialogWindowLayout; }
			set { Properties.Settings.Default.ManageLicensesDialogWindowLayout = value; }
		}

		public String ManageLicensesDialogWindowPlacement {
			get { return Properties.Settings.Default.ManageLicensesDialogWindowPlacement; }
			set { Properties.Settings.Default.ManageLicensesDialogWindowPlacement = value; }
		}

		/// <summary>
		/// Persists these four values together with any other changed default settings.
		/// </summary>
		public void Save () {
			Properties.Settings.Default.Save();
		}
	}
}
