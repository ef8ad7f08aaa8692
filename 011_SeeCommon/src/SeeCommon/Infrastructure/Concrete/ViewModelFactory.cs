/*
 * Supplies document viewer dialog view models through IViewModelFactory by delegating to
 * DocumentViewerDialogViewModel.Create, so callers never construct the view model directly.
 */
using System.Linq.Expressions;
using DevExpress.Mvvm.POCO;
using SeeCommon.DocumentViewerDlg;
using SeeCommon.Infrastructure.Abstract;

namespace SeeCommon.Infrastructure.Concrete
{
    class ViewModelFactory : IViewModelFactory
    {
        public IDocumentViewerDialogViewModel CreateDocumentViewerDialogViewModel()
        {
            return DocumentViewerDialogViewModel.Create();
        }

   }
}
