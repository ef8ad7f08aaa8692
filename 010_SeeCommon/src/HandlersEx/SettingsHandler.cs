/*
 * Reads and writes two window layout strings held in the application's Settings.Default.
 */
using SeeCommon.Properties;

namespace SeeCommon.HandlersEx
{
    public class SettingsHandler : ISettingsHandler
    {
        public string ManageLicensesDialogWindowLayout
        {
            get
            {
                return Settings.Default.ManageLicensesDialogWindowLayout;
            }
            set
            {
                Settings.Default.ManageLicensesDialogWindowLayout = value;
            }
        }


        public string ManageLicensesDialogWindowPlacement
        {
            get
            {
                return Settings.Default.ManageLicensesDialogWindowPlacement;
            }
            set
            {
                Settings.Default.ManageLicensesDialogWindowPlacement = value;
            }
        }

        
        /// <summary>
        /// Property setters change only in-memory values; nothing is persisted until Save runs, so
        /// unsaved changes are lost when the process ends.
        /// </summary>
        public void Save()
        {
            Settings.Default.Save();
        }
    }
}
