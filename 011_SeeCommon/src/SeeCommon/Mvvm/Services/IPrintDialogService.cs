namespace SeeCommon.Mvvm.Services
{
    /// <summary>
    /// The file formats the print dialog service can lay out.
    /// </summary>
    public enum SupportedPrintFormats
    {
        Text,
        Rtf
    }

    /// <summary>
    /// Prints a text or RTF file through the print dialog.
    /// </summary>
    public interface IPrintDialogService
    {
        void ShowPrintDialog(string filePath, SupportedPrintFormats format);
    }
}
