/*
 * Extends the DevExpress current-window service to read and restore the hosting window's placement
 * and to close it with a dialog result. GetLayout and SetLayout form a pair: a maximized window is
 * stored only as a flag, otherwise its position and size are captured, and restoring skips a
 * layout whose size is zero. ExcludeSizeRestoring lets a view keep its own size while its position
 * is still restored.
 */
using DevExpress.Mvvm.UI;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Core;
using System.Windows;
using System.Windows.Controls;

namespace SeeCommon.Mvvm.Services
{
    [TargetType(typeof(UserControl))]
    [TargetType(typeof(System.Windows.Window))]
    public class SeeCurrentWindowService : CurrentWindowService, ISeeCurrentWindowService
    {
        public static readonly DependencyProperty ExcludeSizeRestoringProperty =
            DependencyProperty.Register("ExcludeSizeRestoring", typeof(bool), typeof(SeeCurrentWindowService), new PropertyMetadata(false));

        public bool ExcludeSizeRestoring { get { return (bool)GetValue(ExcludeSizeRestoringProperty); } set { SetValue(ExcludeSizeRestoringProperty, value); } }

        public WindowLayout GetLayout()
        {
            var window = Window.GetWindow(AssociatedObject);
            // With no hosting window, for example before the view is loaded, the result is null
            // rather than a layout.
            if (window == null)
                return null;
            var layout = new WindowLayout();
            if (window.WindowState == WindowState.Maximized)
            {
                layout.Maximized = true;
            }
            else
            {
                layout.Maximized = false;
                layout.Position = new Point(window.Left, window.Top);
                layout.Size = window.GetSize();
            }
            return layout;
        }

        public void SetLayout(WindowLayout layout)
        {
            if (layout == null)
                return;
            var window = Window.GetWindow(AssociatedObject);
            if (window == null)
                return;
            if (layout.Maximized)
            {
                window.WindowState = WindowState.Maximized;
            }
            else
            {
                // A zero size, as in a new WindowLayout or one saved while maximized, means there
                // is nothing to restore.
                if (layout.Size != new Size(0, 0))
                {
                    window.Left = layout.Position.X;
                    window.Top = layout.Position.Y;
                    if (!ExcludeSizeRestoring)
                        window.SetSize(layout.Size);
                }
            }
        }

        public void Close(bool dialogResult)
        {
            Window currentWindow = Window.GetWindow(AssociatedObject);
            
            if (currentWindow == null)
                return;

            // WPF throws when DialogResult is set on a window not opened with ShowDialog, so this
            // call suits modal windows.
            currentWindow.DialogResult = dialogResult;
            currentWindow.Close();
        }
    }
}
