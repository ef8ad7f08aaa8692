/*
 * Code-behind for the service-instance dialog window. After the XAML content loads, it replaces
 * the window background with the tooltip background brush of the current DevExpress application
 * theme.
 */
using DevExpress.Xpf.Core.ServerMode;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Utils.Themes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Xpf.Core;

namespace SeeCommon.IISTools.ServiceInstancesDlg
{
    /// <summary>
    /// Interaction logic for ServiceInstancesDialog.xaml
    /// </summary>
    public partial class ServiceInstancesDialog : Window
    {
        public ServiceInstancesDialog()
        {
            InitializeComponent();
            
            FloatingContainerThemeKeyExtension themeKey = new FloatingContainerThemeKeyExtension { ResourceKey = FloatingContainerThemeKey.ToolTipBackground, ThemeName = ApplicationThemeHelper.ApplicationThemeName };
            // TryFindResource returns null when the key isn't found, and the as-cast gives null
            // for a non-brush, so in both cases the XAML background stays.
            var resource = TryFindResource(themeKey) as Brush;
            if (resource != null)
                Background = resource;
        }
    }
}
