using System.Windows;
using DevExpress.Mvvm.UI;

namespace SeeCommon.SeeMessageBox.Mvvm
{
    /// <summary>
    /// The message box service of a view: SeeCommon's message box owned by the view's window; the
    /// answer is the MessageBoxResult number (1 OK, 2 Cancel, 6 Yes, 7 No).
    /// </summary>
    public class SeeMessageBoxService : ServiceBase, ISeeMessageBoxService
    {
        public int Show(string message, string caption, MessageBoxButton button, EIconType icon, uint defaultButtonIdx = 0)
        {
            Window owner = AssociatedObject == null ? null : (AssociatedObject as Window ?? Window.GetWindow(AssociatedObject));
            return SeeMessageBoxHelper.Show(owner, message, caption, button, icon, defaultButtonIdx);
        }
    }
}
