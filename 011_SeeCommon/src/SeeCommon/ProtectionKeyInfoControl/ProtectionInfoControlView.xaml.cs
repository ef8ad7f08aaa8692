/*
 * Code-behind for the protection information view; it only loads the XAML-defined component and
 * holds no logic of its own.
 */
using System.Windows.Controls;

namespace SeeCommon.ProtectionKeyInfoControl
{
    /// <summary>
    /// Interaction logic for ProtectionInfoControlView.xaml
    /// </summary>
    public partial class ProtectionInfoControlView : UserControl
    {
        public ProtectionInfoControlView()
        {
            InitializeComponent();
        }
    }
}
