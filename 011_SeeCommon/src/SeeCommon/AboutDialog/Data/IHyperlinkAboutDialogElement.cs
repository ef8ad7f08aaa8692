namespace SeeCommon.AboutDialog.Data
{
    /// <summary>
    /// An about dialog element shown as a hyperlink (it opens the protection information).
    /// </summary>
    public interface IHyperlinkAboutDialogElement : IAboutDialogElement
    {
    }
}
