/*
 * Proxy settings dialog whose DataContext is the caller's ProxySettings instance itself, not a
 * copy. When OK is pressed and proxy use is on, address and port must be non-empty, and if
 * authentication is on, the user name too. The first empty field shows an exclamation message and
 * keeps the dialog open. Otherwise DialogResult becomes true and the window closes.
 */
using System.Windows;

using SeeCommon.SeeMessageBox;

namespace SeeCommon.ProxySettingsDlg
{
    /// <summary>
    /// Interaction logic for ProxySettingsDlg.xaml
    /// </summary>
    public partial class ProxySettingsDlg : Window
    {
        public ProxySettings proxySet;
        private string appName;

        //*****************************************************************
        public ProxySettingsDlg(Window parent, ProxySettings ProxySet, string ApplicationName)
        //*****************************************************************
        {
            InitializeComponent();
            appName = ApplicationName;
            // With no parent the window keeps its default position and icon; otherwise it takes
            // the owner's icon and top-left corner.
            if (parent != null)
            {
                Owner = parent;
                Icon = parent.Icon;
                Left = Owner.Left;
                Top = Owner.Top;
            }
            this.proxySet = ProxySet;
            this.DataContext = proxySet;
        }

        //*****************************************************************
        private void okBtn_Click(object sender, RoutedEventArgs e)
        //*****************************************************************
        {
            if (proxySet.UseProxy)
            {
                if (string.IsNullOrEmpty(proxySet.Address))
                {
                    // The field name is the label text without its last character, in quotes,
                    // followed by the shared can-not-be-empty text.
                    SeeMessageBoxHelper.Show(this,
                        "\"" + Properties.Resources.ProxySettingsDlg_Address.Substring(0, Properties.Resources.ProxySettingsDlg_Address.Length - 1) + "\"" +
                        Properties.Resources.ProxySettingsDlg_CanNotBeEmpty, appName, MessageBoxButton.OK, EIconType.eIconExclamation, 0u);
                    return;
                }
                if (string.IsNullOrEmpty(proxySet.Port))
                {
                    SeeMessageBoxHelper.Show(this,
                        "\"" + Properties.Resources.ProxySettingsDlg_Port.Substring(0, Properties.Resources.ProxySettingsDlg_Port.Length - 1) + "\"" +
                        Properties.Resources.ProxySettingsDlg_CanNotBeEmpty, appName, MessageBoxButton.OK, EIconType.eIconExclamation, 0u);
                    return;
                }
                // The user name is checked only when authentication is enabled.
                if (proxySet.UseAuth)
                {
                    if (string.IsNullOrEmpty(proxySet.UserName))
                    {
                        SeeMessageBoxHelper.Show(this,
                            "\"" + Properties.Resources.Label_UserName.Substring(0, Properties.Resources.Label_UserName.Length - 1) + "\"" +
                            Properties.Resources.ProxySettingsDlg_CanNotBeEmpty, appName, MessageBoxButton.OK, EIconType.eIconExclamation, 0u);
                        return;
                    }
                }
            }
            // Reached only after every required field passed, so a true result always means valid
            // input for the enabled options.
            DialogResult = true;
            Close();
        }
    }
}
