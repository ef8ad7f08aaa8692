/*
 * Backs a login window whose UserName and Password read the two edit boxes directly; the login
 * button sets DialogResult to true, so ShowDialog returns true.
 */
using System.Windows;
using System.Windows.Controls;

namespace SeeCommon
{
    /// <summary>
    /// Interaction logic for SeeLoginDlg.xaml
    /// </summary>
    public partial class SeeLoginDlg : DevExpress.Xpf.Core.DXWindow
    {
        public SeeLoginDlg()
        {
            InitializeComponent();
        }

        public string UserName
        {
            get { return UserEdit.Text; }
        }

        public string Password
        {
            get { return PassEdit.Text; }
        }

        private void OnLoginClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            this.Close();
        }
    }
}
