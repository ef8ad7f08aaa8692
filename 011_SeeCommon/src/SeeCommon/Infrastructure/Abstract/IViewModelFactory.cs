using SeeCommon.DocumentViewerDlg;

namespace SeeCommon.Infrastructure.Abstract
{
    /// <summary>
    /// Creates the view models the about dialog opens.
    /// </summary>
    public interface IViewModelFactory
    {
        IDocumentViewerDialogViewModel CreateDocumentViewerDialogViewModel();
    }
}
