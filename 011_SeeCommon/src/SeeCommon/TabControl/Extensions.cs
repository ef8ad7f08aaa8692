using SeeCommon.TabControl.Tab;

namespace SeeCommon.TabControl
{
    /// <summary>
    /// Extensions that serve to sharing TabControl base functionality
    /// </summary>
    internal static class Extensions
    {
        /// <summary>
        /// Static, so one last-activated tab is shared by every tab control in the process.
        /// </summary>
        private static ISeeTab LastActivatedTab = null;

        /// <summary>
        /// Changes the selection to the defined value through the ISeeTabExtension interface
        /// </summary>
        internal static void SetSelection(this ISeeTab tab, bool value)
        {
                (tab as ISeeTabExtension).SetSelection(value);
        }

        /// <summary>
        /// Tries to initialize the element if the IContent interface is implemented
        /// </summary>
        internal static void TryInitialize(this ISeeTab tab)
        {
            // Tabs without IContent are left uninitialized.
            if (tab is IContent)
            {
                (tab as IContent).InitializeContent();
            }
        }

        /// <summary>
        /// Tries to activate the element if the ITabNavigationService interface is implemented
        /// </summary>
        internal static void TryActivate(this ISeeTab tab)
        {
            // The view model must implement ITabNavigationService, or the cast below throws.
            var nav = tab.GetViewModelBase();
            // Activating the same tab twice in a row is skipped. Switching to another tab and back
            // activates it again.
            if (nav != null && LastActivatedTab != tab) //each tab should be activated only once because each click on header invokes activation
            {
                ((ITabNavigationService)nav).OnActivated();
                // Recorded only when the tab has a view model.
                LastActivatedTab = tab;
            }
        }


        /// <summary>
        /// Gets the SeeViewModel if the IContent interface is implemented
        /// </summary>
        /// <returns>SeeViewModel or null</returns>
        internal static SeeViewModelBase GetViewModelBase(this ISeeTab tab)
        {
            // Null for tabs without IContent.
            if (tab is IContent)
            {
                return (tab as IContent).GetViewModelBase();
            }
            return null;
        }
    }
}
