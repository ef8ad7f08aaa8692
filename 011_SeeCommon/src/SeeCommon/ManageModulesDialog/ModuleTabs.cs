using System.Collections.Generic;
using System.Collections.ObjectModel;
using SeeCommon.ManageModulesDialog.Services;
using SeeCommon.ProtectionCommon;

namespace SeeCommon.ManageModulesDialog
{
    /// <summary>
    /// The tabs of the manage-modules dialog, one per kind of licence.
    /// </summary>
    public enum ModuleTabType
    {
        Fixed,
        Flexible,
        Floating,
        NotAvailable
    }

    /// <summary>
    /// One tab of the manage-modules dialog: its modules and the ones selected in its grid.
    /// </summary>
    public interface IModulesTabViewModel
    {
        IUnselectService UnselectService { get; }

        string Header { get; set; }

        ModuleTabType Type { get; set; }

        ObservableCollection<Module> ModulesCollection { get; set; }

        List<Module> SelectedModules { get; set; }

        string GridLayout { get; set; }
    }

    /// <summary>
    /// The tab control of the manage-modules dialog; the modules and selection are those of the
    /// selected tab.
    /// </summary>
    public interface IModulesTabControlViewModel
    {
        ObservableCollection<Module> ModulesCollection { get; set; }

        List<Module> SelectedModules { get; set; }

        string GridLayout { get; set; }

        ObservableCollection<IModulesTabViewModel> Tabs { get; set; }

        IModulesTabViewModel SelectedTab { get; set; }

        void CreateTab(ModuleTabType type, string layout);

        void RefreshTab(ModuleTabType type, string layout, ObservableCollection<Module> modules);

        void RefreshAllTabs(string layout, ObservableCollection<Module> modules);

        void ClearCollection();
    }

    /// <summary>
    /// The requests the dialog sends to the licence server.
    /// </summary>
    public enum RequestType
    {
        Borrow,
        Take,
        Return
    }

    /// <summary>
    /// Parses the licence server's module list and builds the borrow, take and return requests.
    /// </summary>
    public interface IRequestHandler
    {
        void HandleResponse(string response, ObservableCollection<Module> modules);

        void HandleResponse(string response, IModulesTabViewModel modulesTabViewModel);

        string PrepareBorrowRequest(List<Module> modules, System.DateTime borrowDate);

        string PrepareTakeRequest(List<Module> modules);

        string PrepareReleaseRequest(List<Module> modules);
    }
}

namespace SeeCommon.ManageModulesDialog.Factory
{
    /// <summary>
    /// Creates the tab control's view model and its tabs.
    /// </summary>
    public interface IViewModelFactory
    {
        IModulesTabControlViewModel CreateTabControlViewModel();

        IModulesTabViewModel CreateTabViewModel(ModuleTabType type, string gridLayout);
    }
}
