namespace SeeCommon.Mvvm
{
    /// <summary>
    /// Shows and closes a marquee progress dialog.
    /// </summary>
    public interface IMarqueeProgressBarDlgService
    {
        void ShowDialog();

        void Close();
    }
}
