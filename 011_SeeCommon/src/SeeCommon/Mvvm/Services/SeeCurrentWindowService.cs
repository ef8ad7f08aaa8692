/*
 * Extends the DevExpress current-window service to read and restore the layout of the window
 * hosting the associated element, and to close that window with a dialog result. GetLayout and
 * SetLayout exchange a serializable WindowLayout, and ExcludeSizeRestoring lets a view restore
 * only the position.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI;
using DevExpress.Mvvm.UI.Interactivity;
using System;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;

namespace SeeCommon.Mvvm.Services
{
    [TargetType(typeof(Window))]
    [TargetType(typeof(UserControl))]
    public class SeeCurrentWindowService : CurrentWindowService, ISeeCurrentWindowService
    {
        /// <summary>
        /// Bindable flag, false by default; when true, SetLayout moves the window but keeps its
        /// size.
        /// </summary>
        public static readonly DependencyProperty ExcludeSizeRestoringProperty = DependencyProperty.Register("ExcludeSizeRestoring", typeof(bool), typeof(SeeCurrentWindowService), new PropertyMetadata(false));
        
        public bool ExcludeSizeRestoring
        {
            get { return (bool)GetValue(ExcludeSizeRestoringProperty); }
            set { SetValue(ExcludeSizeRestoringProperty, value); }
        }

        public WindowLayout GetLayout()
        {
            Window currentWindow = Window.GetWindow(AssociatedObject);
            if (currentWindow == null)
                return null;
            WindowLayout layout = new WindowLayout();
            // A maximized window records only the flag, leaving Position and Size at their
            // defaults.
            if (currentWindow.WindowState == WindowState.Maximized)
            {
                layout.Maximized = true;
            }
            else
            {
                layout.Maximized = false;
                layout.Position = new Point(currentWindow.Left, currentWindow.Top);
                layout.Size = currentWindow.GetSize();
            }
            return layout;
        }

        public void SetLayout(WindowLayout layout)
        {
            if (layout == null)
                return;
            Window currentWindow = Window.GetWindow(AssociatedObject);
            if (currentWindow == null)
                return;
            if (layout.Maximized)
            {
                currentWindow.WindowState = WindowState.Maximized;
                return;
            }
            // A zero size marks a layout with no stored bounds, such as a freshly constructed
            // WindowLayout, so the window is left unchanged.
            if (layout.Size == new Size(0, 0))
                return;
            currentWindow.Left = layout.Position.X;
            currentWindow.Top = layout.Position.Y;
            if (this.ExcludeSizeRestoring == true)
                return;
            currentWindow.SetSize(layout.Size);
        }
        
        public void Close(bool dialogResult)
        {
            var currentWindow = Window.GetWindow(this.AssociatedObject);
            if ((currentWindow == null))
            {
                return;
            }

            // WPF only accepts DialogResult on a window opened with ShowDialog and throws
            // otherwise.
            currentWindow.DialogResult = dialogResult;
            currentWindow.Close();
        }       
    }

    /// <summary>
    /// Plain data holder passed between GetLayout and SetLayout; marked serializable so it can be
    /// stored.
    /// </summary>
    [Serializable]
    public class WindowLayout
    {
        public bool Maximized { get; set; }
        public Size Size { get; set; }
        public Point Position { get; set; }
    }
}
