namespace SeeCommon.Mvvm.Services
{
    public interface IFolderBrowserDialogService
    {
        /// <summary>
        /// ShowDialog returns nothing, so SelectedPath is the only way to see the outcome.
        /// </summary>
        string SelectedPath { get; set; }

        // Show the folder browser dialog.
        void ShowDialog();
    }
}
