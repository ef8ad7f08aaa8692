/*
 * Keeps the tab list of the modules dialog and fills each tab from one shared module collection.
 * RefreshTab filters the modules for a tab type, creates that tab through the factory the first
 * time matching modules appear, and then refills the tab's own collection in place. RefreshAllTabs
 * runs this for the four types in a fixed order and then clears the grid selection.
 * ModulesCollection and SelectedModules just forward to whichever tab is selected.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using SeeCommon.ManageModulesDialog.Factory;
using SeeCommon.ManageModulesDialog.Tabs;
using SeeCommon.ProtectionCommon;

namespace SeeCommon.ManageModulesDialog
{
    public class ModulesTabControlViewModel : ViewModelBaseEx, IModulesTabControlViewModel
    {
        #region Fields

        private readonly IViewModelFactory viewModelFactory;

        #endregion

        #region Interface IModulesTabControlViewModel

        /// <summary>
        /// Reads give null while no tab is selected; setting a non-null value needs SelectedTab to
        /// be set, since the assignment dereferences it.
        /// </summary>
        public ObservableCollection<Module> ModulesCollection
        {
            get
            {
                return SelectedTab?.ModulesCollection;
            }
            set
            {
                if (SelectedTab?.ModulesCollection != value)
                {
                    SelectedTab.ModulesCollection = value;
                    RaisePropertyChanged();
                }
            }
        }

        public List<Module> SelectedModules
        {
            get
            {
                return SelectedTab?.SelectedModules;
            }
            set
            {
                if (SelectedTab?.SelectedModules != value)
                {
                    SelectedTab.SelectedModules = value;
                    RaisePropertyChanged();
                }
            }
        }

        public string GridLayout { get; set; }

        public virtual ObservableCollection<IModulesTabViewModel> Tabs { get; set; }

        public virtual IModulesTabViewModel SelectedTab { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Tabs starts empty; tabs appear only through CreateTab, which RefreshTab calls on demand.
        /// </summary>
        public ModulesTabControlViewModel(IViewModelFactory viewModelFactory)
        {
            this.viewModelFactory = viewModelFactory;
            Tabs = new ObservableCollection<IModulesTabViewModel>();
        }

        #endregion

        #region Interface IModulesTabControlService

        /// <summary>
        /// Adds unconditionally, so calling it twice for one type gives two tabs; RefreshTab checks
        /// for an existing tab first.
        /// </summary>
        public void CreateTab(ModuleTabType type, string layout)
        {
            var tab = viewModelFactory.CreateTabViewModel(type, layout);
            Tabs.Add(tab);
        }

        /// <summary>
        /// Example: with three present Fixed modules and one absent module, Fixed gets counter 3
        /// and those three modules, while NotAvailable gets counter 1 and the absent one, whatever
        /// its type.
        /// </summary>
        public void RefreshTab(ModuleTabType type, string layout, ObservableCollection<Module> modules)
        {
            int counter;
            var temp = new List<Module>();

            switch (type)
            {
                case ModuleTabType.Fixed:
                    counter = modules.Count(x => x.Present && x.Type == ModuleType.Fixed);
                    temp = modules.Where(x => x.Present && x.Type == ModuleType.Fixed).ToList();
                    break;
                case ModuleTabType.Flexible:
                    counter = modules.Count(x => x.Present && x.Type == ModuleType.Flexible);
                    temp = modules.Where(x => x.Present && x.Type == ModuleType.Flexible).ToList();
                    break;
                case ModuleTabType.Floating:
                    counter = modules.Count(x => x.Present && x.Type == ModuleType.Floating);
                    temp = modules.Where(x => x.Present && x.Type == ModuleType.Floating).ToList();
                    break;
                case ModuleTabType.NotAvailable:
                    counter = modules.Count(x => !x.Present);
                    temp = modules.Where(x => !x.Present).ToList();
                    break;
                default:
                    return;
            }
            // With no matching modules the method leaves early, so no tab is created and an
            // existing tab keeps whatever it held before.
            if (counter == 0)
            {
                return;
            }

            // The layout only reaches a tab when the tab is created here; later calls do not
            // change an existing tab's layout.
            if (Tabs.Count(x => x.Type == type) == 0)
            {
                CreateTab(type, layout);
            }

            var tabModulesCollection = Tabs.First(x => x.Type == type)?.ModulesCollection;
            if (tabModulesCollection != null)
            {
                // Clearing and re-adding keeps the same collection instance, so views bound to it
                // see the change.
                tabModulesCollection.Clear();
                foreach (var module in temp)
                {
                    tabModulesCollection.Add(module);
                }
            }
        }

        /// <summary>
        /// On a first call, tabs are appended in this order for each type that has modules.
        /// </summary>
        public void RefreshAllTabs(string layout, ObservableCollection<Module> modules)
        {
            RefreshTab(ModuleTabType.Fixed, layout, modules);
            RefreshTab(ModuleTabType.Flexible, layout, modules);
            RefreshTab(ModuleTabType.Floating, layout, modules);
            RefreshTab(ModuleTabType.NotAvailable, layout, modules);
            // Runs after all tabs are refilled, clearing row selection in the selected tab's grid;
            // nothing happens if no tab is selected or no service is attached.
            SelectedTab?.UnselectService?.Unselect();
        }

        /// <summary>
        /// Empties every tab but keeps the tabs themselves, so the next RefreshTab reuses them.
        /// </summary>
        public void ClearCollection()
        {
            foreach (var tabVm in Tabs)
            {
                tabVm?.ModulesCollection.Clear();
            }
        }

        #endregion
    }
}
