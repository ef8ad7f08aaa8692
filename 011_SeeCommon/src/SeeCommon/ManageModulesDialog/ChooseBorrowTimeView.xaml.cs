/*
 * Window code-behind whose constructor only builds the content declared in its XAML.
 */
using DevExpress.Mvvm.UI;
using System.Windows;

namespace SeeCommon.ManageModulesDialog
{
    public partial class ChooseBorrowTimeView : Window
    {
        public ChooseBorrowTimeView()
        {
            InitializeComponent();
        }
    }
}
