using SeeCommon.TabControl.Header;
using SeeCommon.TabControl.Tab;

namespace SeeCommon.TabControl
{
    /// <summary>
    /// SEE Factory class providing tab creation
    /// </summary>
    internal static class SeeFactory
    {
        /// <summary>
        /// Method creating basic ISeeTabsCollection generic object 
        /// </summary>
        internal static ISeeTabsCollection GetTabsCollection(this ISeeTab owner)
        {
            // The owner is passed so the collection knows the tab it belongs to.
            return new SeeTabsCollection(owner);
        }

        /// <summary>
        /// Method creating basic ISeeGroupTab generic object 
        /// </summary>
        internal static ISeeGroupTab GetGroupTab(this ISeeTab parent, SeeTabs rootCollection, SeeTabHeaderBase header)
        {
            // Callers receive only the interface; the concrete group tab type is chosen here.
            return new SeeGroupTab(parent, rootCollection, header);
        }

        /// <summary>
        /// Method creating basic ISeeContentTab generic object 
        /// </summary>
        internal static ISeeContentTab<T> GetContentTab<T>(this ISeeTab parent, SeeTabs rootCollection, SeeTabHeaderBase header, object viewModel = null) where T : System.Windows.FrameworkElement, new()
        {
            // T must be a FrameworkElement with a parameterless constructor; viewModel may be left
            // null.
            return new SeeContentTab<T>(parent, rootCollection, header, viewModel);
        }
    }
}
