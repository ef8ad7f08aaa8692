using System.Windows.Controls;

namespace SeeCommon.TabControl.Header
{
    /// <summary>
    /// Interaction logic for StandardTabView.xaml
    /// </summary>
    public partial class StandardTabView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StandardTabView" /> class.
        /// </summary>
        public StandardTabView()
        {
            InitializeComponent();
        }
    }
}
