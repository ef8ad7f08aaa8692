/*
 * View model for the tab that lists flexible modules; ModulesTabControlViewModel fills its
 * ModulesCollection with present Flexible modules. The constructor sets the tab type and header
 * and creates empty collections, so the collections can be cleared and refilled at once without
 * null checks.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SeeCommon.ManageModulesDialog.Services;
using SeeCommon.ProtectionCommon;
using SeeCommon.Properties;

namespace SeeCommon.ManageModulesDialog.Tabs
{
    public class FlexibleModulesTabViewModel : ViewModelBaseEx, IModulesTabViewModel
    {
        #region Interface IModulesTabViewModel

        /// <summary>
        /// Resolved through GetService each time it is read, not stored; RefreshAllTabs uses it on
        /// the selected tab to clear the grid selection.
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

        public FlexibleModulesTabViewModel(string gridLayout)
        {
            Type = ModuleTabType.Flexible;
            Header = Resources.ManageModules_Header_Flexible;
            GridLayout = gridLayout;
            ModulesCollection = new ObservableCollection<Module>();
            SelectedModules = new List<Module>();
        }

        #endregion
    }
}
