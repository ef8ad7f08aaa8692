namespace SeeCommon.Mvvm.Services
{
    /// <summary>
    /// Configures a save-file dialog through settable directory, extension, filter, file name and
    /// title properties; ShowDialog returns a nullable result.
    /// </summary>
    public interface ISeeSaveFileDialogService
    {
        string InitialDirectory { get; set; }
        string DefaultExt { get; set; }
        string Filter { get; set; }
        string FileName { get; set; }
        bool RestoreDirectory { get; set; }
        string Title { get; set; }
        bool? ShowDialog();
    }
}
