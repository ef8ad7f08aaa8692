/*
 * Shows a view resolved by name as a modal window owned by the window hosting the service, copying
 * the owner's icon and optionally replacing the DataContext and title. It returns null when the
 * resolved view is not a Window.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI;
using DevExpress.Mvvm.UI.Interactivity;
using System.Windows;
using System.Windows.Controls;

namespace SeeCommon.Mvvm.Services
{
    [TargetType(typeof(Window))]
    [TargetType(typeof(UserControl))]
    public class SeeDialogService : ViewServiceBase, ISeeDialogService
    {
        public bool? ShowDialog(string viewType, object viewModel = null, string title = null)
        {
            Window window = CreateAndInitializeView(viewType, viewModel, null, null, null) as Window;
            if (window == null)
                return null;
            window.Owner = Window.GetWindow(this.AssociatedObject);
            if (window.Owner != null)
                window.Icon = window.Owner.Icon;
            if (viewModel != null)
                window.DataContext = viewModel;
            if (title != null)
                window.Title = title;
            return window.ShowDialog();
        }
    }
}
