using System.Windows.Controls;

namespace SeeCommon.TabControl.Header
{
    /// <summary>
    /// Interaction logic for CategoryTabView.xaml
    /// </summary>
    public partial class CategoryTabView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CategoryTabView" /> class.
        /// </summary>
        public CategoryTabView()
        {
            InitializeComponent();
        }
    }
}
