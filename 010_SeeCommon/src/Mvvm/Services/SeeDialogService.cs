/*
 * Resolves a view by name through the DevExpress view-service base and shows it modally if it is a
 * Window, owned by the window that hosts this service. A view that is not a window gives null;
 * otherwise the result is the dialog's true, false or null.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI;
using DevExpress.Mvvm.UI.Interactivity;
using System.Windows.Controls;

namespace SeeCommon.Mvvm.Services
{
    [TargetType(typeof(UserControl))]
    [TargetType(typeof(System.Windows.Window))]
    public class SeeDialogService : ViewServiceBase, ISeeDialogService
    {
        public bool? ShowDialog(string viewType, object viewModel = null, string title = null)
        {
            var view = CreateAndInitializeView(viewType, viewModel, null, null, null) as System.Windows.Window;
            if (view == null)
                return null;
            view.Owner = System.Windows.Window.GetWindow(AssociatedObject);
            if (view.Owner != null)
            {
                view.Icon = view.Owner.Icon;
            }
            // Only non-null arguments replace the DataContext and title the view already has.
            if (viewModel != null)
                view.DataContext = viewModel;
            if (title != null)
                view.Title = title;
            return view.ShowDialog();
        }
    }
}
