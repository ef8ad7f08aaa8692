/*
 * Code-behind for a WPF dialog window; its constructor only loads the markup through
 * InitializeComponent, and this code defines no other behavior.
 */
using System.Windows;

using System.IO.Compression;
using System.Windows.Markup;
using System.Windows.Forms;
using System.Windows.Controls;

namespace SeeCommon.ProtectionInfoDlg
{
    /// <summary>
    /// Interaction logic for ProtectionInfoDlg.xaml
    /// </summary>
    public partial class ProtectionInfoDlg : Window
    {
        #region CTOR

        public ProtectionInfoDlg()
        {
            this.InitializeComponent();
        }
        #endregion

    }
}
