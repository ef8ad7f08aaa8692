/*
 * Creates the DevExpress POCO view models for the manage-modules dialog: one tab control view
 * model and one tab view model per module tab type. The tab control receives this factory so it
 * can request its tabs. Each tab gets the grid layout string passed in.
 */
using DevExpress.Mvvm.POCO;
using SeeCommon.ManageModulesDialog.Tabs;

namespace SeeCommon.ManageModulesDialog.Factory
{
    public class ViewModelFactory : IViewModelFactory
    {
        public IModulesTabControlViewModel CreateTabControlViewModel()
        {
            // ViewModelSource.Factory returns a function that builds the generated proxy from one
            // argument; Invoke(this) hands this factory to it.
            return ViewModelSource.Factory<IViewModelFactory, ModulesTabControlViewModel>(iFactory => new ModulesTabControlViewModel(iFactory))
                .Invoke(this);
        }

        public IModulesTabViewModel CreateTabViewModel(ModuleTabType type, string gridLayout)
        {
            switch (type)
            {
                case ModuleTabType.Fixed:
                    return ViewModelSource.Factory<string, FixedModulesTabViewModel>(iLayout => new FixedModulesTabViewModel(iLayout))
                        .Invoke(gridLayout);
                case ModuleTabType.Flexible:
                    return ViewModelSource.Factory<string, FlexibleModulesTabViewModel>(iLayout => new FlexibleModulesTabViewModel(iLayout))
                        .Invoke(gridLayout);
                case ModuleTabType.Floating:
                    return ViewModelSource.Factory<string, FloatingModulesTabViewModel>(iLayout => new FloatingModulesTabViewModel(iLayout))
                        .Invoke(gridLayout);
                case ModuleTabType.NotAvailable:
                    return ViewModelSource.Factory<string, NotAvailableModulesTabViewModel>(iLayout => new NotAvailableModulesTabViewModel(iLayout))
                        .Invoke(gridLayout);
            }
            // Any type without a case returns null, so callers must handle a missing tab.
            return null;
        }
    }
}
