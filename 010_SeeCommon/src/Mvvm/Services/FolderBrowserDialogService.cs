/*
 * Shows the WinForms folder picker starting at SelectedPath and writes the chosen folder back into
 * SelectedPath only when the user confirms with OK; on cancel the previous value stays.
 */
using DevExpress.Mvvm.UI;
using DevExpress.Mvvm.UI.Interactivity;
using System.Windows.Forms;

namespace SeeCommon.Mvvm.Services
{
    [TargetType(typeof(UserControl))]
    [TargetType(typeof(System.Windows.Window))]
    public class FolderBrowserDialogService : ServiceBase, IFolderBrowserDialogService
    {
        public string SelectedPath { get; set; }

        public void ShowDialog()
        {
            var dialog = new FolderBrowserDialog();

            dialog.SelectedPath = SelectedPath;
            DialogResult result = dialog.ShowDialog();

            if (result == DialogResult.OK)
            {
                SelectedPath = dialog.SelectedPath;
            }
        }
    }
}
