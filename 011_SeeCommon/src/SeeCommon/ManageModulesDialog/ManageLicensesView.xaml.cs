/*
 * Window code-behind whose constructor only loads the content declared in its XAML.
 */
using System.Windows;

namespace SeeCommon.ManageModulesDialog
{
    public partial class ManageLicensesView : Window
    {
        public ManageLicensesView()
        {
            InitializeComponent();
        }
    }
}
