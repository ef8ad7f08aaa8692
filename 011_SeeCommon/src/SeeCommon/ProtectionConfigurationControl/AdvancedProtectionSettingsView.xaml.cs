/*
 * Code-behind for a WPF window whose constructor only calls InitializeComponent to load its
 * markup-defined layout.
 */
using System.Windows;


namespace SeeCommon.ProtectionConfigurationControl
{
    /// <summary>
    /// Interaction logic for AdvancedProtectionSettingsView.xaml
    /// </summary>
    public partial class AdvancedProtectionSettingsView : Window
    {
        public AdvancedProtectionSettingsView()
        {
            this.InitializeComponent();
        }
    }
}
