/*
 * Passes a layout string through to the associated view when that view implements IViewLayout, and
 * reads it back the same way. Reading from any other view gives null, and assigning null or an
 * empty string leaves the view's layout unchanged.
 */
using DevExpress.Mvvm.UI;
using DevExpress.Mvvm.UI.Interactivity;
using System.Windows.Controls;

namespace SeeCommon.Mvvm.Services
{
    [TargetType(typeof(UserControl))]
    [TargetType(typeof(System.Windows.Window))]
    public class SeeLayoutService : ViewServiceBase, ISeeLayoutService
    {
        public string ChildElementLayout
        {
            get
            {
                string layout = null;
                var viewLayout = AssociatedObject as IViewLayout;
                if (viewLayout != null)
                    layout = viewLayout.ChildElementLayout;
                return layout;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                    return;
                var viewLayout = AssociatedObject as IViewLayout;
                if (viewLayout != null)
                    viewLayout.ChildElementLayout = value;
            }
        }
    }
}
