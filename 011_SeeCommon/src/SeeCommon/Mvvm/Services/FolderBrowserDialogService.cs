/*
 * View service, attachable to a Window or UserControl, that shows the Windows Forms folder picker
 * starting at SelectedPath. It writes the chosen folder back to SelectedPath only when the user
 * confirms; on cancel the previous value stays.
 */
using DevExpress.Mvvm.UI;
using DevExpress.Mvvm.UI.Interactivity;
using System.Windows;
using System.Windows.Forms;

namespace SeeCommon.Mvvm.Services
{
    [TargetType(typeof(Window))]
    [TargetType(typeof(UserControl))]
    public class FolderBrowserDialogService : ServiceBase, IFolderBrowserDialogService
    {
        public string SelectedPath { get; set; }

        public void ShowDialog()
        {
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            folderBrowserDialog.SelectedPath = SelectedPath;

            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                SelectedPath = folderBrowserDialog.SelectedPath;
            }
        }
    }
}
