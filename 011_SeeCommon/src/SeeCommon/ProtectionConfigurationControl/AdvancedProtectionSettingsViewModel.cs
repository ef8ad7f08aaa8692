/*
 * Dialog view model that keeps its own editable copy of advanced protection settings and passes
 * window placement and layout text straight through to an injected settings handler.
 * LoadAdvancedSettings fills the copy, and OK and Close end the dialog. Both OK and Close save
 * through the handler and then close the window, differing only in the result flag they pass. They
 * act only when SeeCurrentWindowService is non-null.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using SeeCommon.Mvvm.Services;
using SeeCommon.Data;

using DevExpress.Mvvm;

using SeeCommon.ProtectionConfigurationControl.DataAccess;
using SeeCommon.ProtectionCommon;

namespace SeeCommon.ProtectionConfigurationControl
{
    public class AdvancedProtectionSettingsViewModel
    {
        /// <summary>
        /// Set once in the constructor and never null afterwards; all placement and layout reads
        /// and writes, and every save, go through it.
        /// </summary>
        private IAdvancedProtectionSettings settingsHandler;

        public virtual ObservableCollection<AdvancedSetting> AdvancedSettings { get; set; }

        /// <summary>
        /// No local storage: reading or writing goes directly to the handler, so the value saved is
        /// whatever the handler holds at Save time.
        /// </summary>
        public string WindowPlacement
        {
            get
            {
                return settingsHandler.AdvancedSettingsDialogWindowPlacement;
            }
            set
            {
                settingsHandler.AdvancedSettingsDialogWindowPlacement = value;
            }
        }
        public string WindowLayout
        {
            get
            {
                return settingsHandler.AdvancedSettingsDialogWindowLayout;
            }
            set
            {
                settingsHandler.AdvancedSettingsDialogWindowLayout = value;
            }
        }

        /// <summary>
        /// Returns null here, so OK and Close neither save nor close unless a derived type
        /// overrides this property.
        /// </summary>
        public virtual ISeeCurrentWindowService SeeCurrentWindowService { get { return null; } }

        public AdvancedProtectionSettingsViewModel(IAdvancedProtectionSettings settingsHandler)
        {
            if (settingsHandler == null)
                throw new ArgumentNullException("settingsHandler");
            this.settingsHandler = settingsHandler;
            AdvancedSettings = new ObservableCollection<AdvancedSetting>();
        }
		
		//*****************************************************************
		public void LoadAdvancedSettings(ObservableCollection<AdvancedSetting> advancedSettings)
		//*****************************************************************
        {
            // Cleared first so repeated loads replace rather than append; each entry becomes a new
            // AdvancedSetting built from Name, DisplayName and Setting, so edits to these objects
            // do not reach the caller's objects. A null argument throws when enumerated.
            AdvancedSettings.Clear();
            foreach (AdvancedSetting baseSetting in advancedSettings)
            {
                AdvancedSettings.Add(new AdvancedSetting(baseSetting.Name, baseSetting.DisplayName, baseSetting.Setting));
            }
        }

        //*****************************************************************
        public void OK()
        //*****************************************************************
        {
            if (SeeCurrentWindowService != null)
            {
                // Saving comes before Close so the handler's state, including placement and
                // layout, is persisted before the window goes away.
                SaveLayout();
                this.SeeCurrentWindowService.Close(true);
            }

        }

		//*****************************************************************
		public bool CanOK()
		//*****************************************************************
        {
            return true;
        }
		
		//*****************************************************************
		public void Close()
		//*****************************************************************
        {
            if (SeeCurrentWindowService != null)
            {
                SaveLayout();
                this.SeeCurrentWindowService.Close(false);
            }
        }
		
		//*****************************************************************
		public bool CanClose()
		//*****************************************************************
        {
            return true;
        }

        /// <summary>
        /// Only asks the handler to save.
        /// </summary>
        public void SaveLayout()
        {
            settingsHandler.Save();
        }
    }
}
