namespace SeeCommon.TabControl
{
    /// <summary>
    /// Navigation calls the tab control makes on a tab's view model.
    /// </summary>
    public interface ITabNavigationService
    {
        void OnActivated();
        bool CanDeactivate();
        void OnInitialized();
    }
}
