namespace SeeCommon.Mvvm.Services
{
    /// <summary>
    /// Configures an open-file dialog through settable directory, extension, filter, file name and
    /// title properties; ShowDialog returns a nullable result.
    /// </summary>
    public interface ISeeOpenFileDialogService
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
