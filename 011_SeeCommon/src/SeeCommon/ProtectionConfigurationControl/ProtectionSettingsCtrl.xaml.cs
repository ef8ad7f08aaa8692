/*
 * Code-behind for the protection settings user control; it only loads the XAML-defined component
 * and holds no logic.
 */
using System.Windows.Controls;

namespace SeeCommon.ProtectionConfigurationControl
{
    /// <summary>
    /// Interaction logic for ProtectionSettingsCtrl.xaml
    /// </summary>
    public partial class ProtectionSettingsCtrl : UserControl
    {
        public ProtectionSettingsCtrl()
        {
            InitializeComponent();
        }
        
    }
}
