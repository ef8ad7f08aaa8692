/*
 * Passes a layout string to and from the element the service is attached to, when that element
 * implements IViewLayout. For any other element the getter returns null and the setter does
 * nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.UI;
using DevExpress.Mvvm.UI.Interactivity;

namespace SeeCommon.Mvvm.Services
{
    [TargetType(typeof(Window))]
    [TargetType(typeof(UserControl))]
    public class SeeLayoutService : ViewServiceBase, ISeeLayoutService
    {
        public string ChildElementLayout
        {
            get
            {
                string result = null;
                IViewLayout viewLayout = AssociatedObject as IViewLayout;
                if (viewLayout != null)
                {
                    result = viewLayout.ChildElementLayout;
                }

                return result;
            }
            set
            {
                // Null or empty input is ignored, so restoring an absent saved layout leaves the
                // current one in place.
                if (String.IsNullOrEmpty(value))
                {
                    return;
                }

                IViewLayout viewLayout = AssociatedObject as IViewLayout;
                if (viewLayout != null)
                {
                    viewLayout.ChildElementLayout = value;
                }

            }
        }
    }
}
