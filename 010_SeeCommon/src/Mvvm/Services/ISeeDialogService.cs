namespace SeeCommon.Mvvm.Services
{
    /// <summary>
    /// Shows a dialog chosen by a view type name, with an optional view model and title, and
    /// returns a nullable result.
    /// </summary>
    public interface ISeeDialogService
    {
        bool? ShowDialog(string viewType, object viewModel = null, string title = null);
    }
}
