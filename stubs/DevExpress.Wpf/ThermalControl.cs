// Stand-in for DevExpress.Xpf.Core's application theme change notification, as the thermal
// dissipation control's property card host (008) subscribes to it.
using System.Windows;

namespace DevExpress.Xpf.Core
{
    public delegate void ThemeChangedRoutedEventHandler(DependencyObject sender, ThemeChangedRoutedEventArgs e);

    public class ThemeChangedRoutedEventArgs : RoutedEventArgs
    {
        public ThemeChangedRoutedEventArgs(string themeName) { ThemeName = themeName; }
        public string ThemeName { get; }
    }

    public static partial class ThemeManager
    {
        public static event ThemeChangedRoutedEventHandler ApplicationThemeChanged;
    }
}
