namespace SeeCommon.TabControl.Tab
{
    /// <summary>
    /// All tabs content must implement IContent interface.
    /// </summary>
    public interface IContent
    {
        /// <summary>
        /// Called whenever the view's content has been changed.
        /// </summary>
        void InitializeContent();

        /// <summary>
        /// Returns view model base.
        /// </summary>
        /// <returns>View model base.</returns>
        SeeViewModelBase GetViewModelBase();

        /// <summary>
        /// Returns viewmodel.
        /// <remarks>Used in navigation. When switching state, by default, viewed's viewmodel is compared to the current state viewmodel.</remarks>
        /// </summary>
        /// <returns>Viewmodel.</returns>
        object GetViewModel();
        
        /// <summary>
        /// Returns view.
        /// </summary>
        /// <returns>View.</returns>
        object GetView();
    }
}
