/*
 * Shows a message box with WPF MessageBoxButton choices and an EIconType icon, and returns an int;
 * defaultButtonIdx defaults to 0.
 */
using System.Windows;

namespace SeeCommon.SeeMessageBox.Mvvm
{
    public interface ISeeMessageBoxService
    {
        int Show(
            string message,
            string caption,
            MessageBoxButton button,
            EIconType icon,
            uint defaultButtonIdx = 0);
    }
}
