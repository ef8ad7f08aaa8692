/*
 * View model for the tab that lists modules that are not present, of any module type;
 * ModulesTabControlViewModel fills its ModulesCollection. The constructor sets the tab type and
 * header and creates empty collections, so they can be cleared and refilled at once without null
 * checks.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SeeCommon.ManageModulesDialog.Services;
using SeeCommon.ProtectionCommon;
using SeeCommon.Properties;

namespace SeeCommon.ManageModulesDialog.Tabs
{
    public class NotAvailableModulesTabViewModel : ViewModelBaseEx, IModulesTabViewModel
    {
        #region Interface IModulesTabViewModel

        /// <summary>
        /// Obtained through GetService on each read, never cached; RefreshAllTabs calls it on the
        /// selected tab to clear the grid selection.
        /// </summary>
        public virtual IUnselectService UnselectService
        {
            get
            {
                return this.GetService<IUnselectService>();
            }
        }

        public string Header { get; set; }

        public ModuleTabType Type { get; set; }

        public virtual ObservableCollection<Module> ModulesCollection { get; set; }

        public virtual List<Module> SelectedModules { get; set; }

        public string GridLayout { get; set; }

        #endregion

        #region Constructor

        public NotAvailableModulesTabViewModel(string gridLayout)
        {
            Type = ModuleTabType.NotAvailable;
            Header = Resources.ManageModules_Header_NA;
            GridLayout = gridLayout;
            ModulesCollection = new ObservableCollection<Module>();
            SelectedModules = new List<Module>();
        }

        #endregion
    }
}
