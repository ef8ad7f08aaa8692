/*
 * Wraps the WPF save-file dialog the same way as the open-file service: each ShowDialog builds a
 * new dialog from the current settings, and FileName is both the suggested name and, after
 * confirmation, the chosen path. The constructor sets every string setting to empty and
 * RestoreDirectory to false.
 */
using DevExpress.Mvvm.UI;
using DevExpress.Mvvm.UI.Interactivity;
using Microsoft.Win32;
using System.Windows.Controls;

namespace SeeCommon.Mvvm.Services
{
    [TargetType(typeof(UserControl))]
    [TargetType(typeof(System.Windows.Window))]
    public class SeeSaveFileDialogService : ViewServiceBase, ISeeSaveFileDialogService
    {
        public SeeSaveFileDialogService()
        {
            InitialDirectory = string.Empty;
            DefaultExt = string.Empty;
            Filter = string.Empty;
            FileName = string.Empty;
            RestoreDirectory = false;
            Title = string.Empty;
        }

        public string InitialDirectory { get; set; }

        public string DefaultExt { get; set; }

        public string Filter { get; set; }

        public string FileName { get; set; }

        public bool RestoreDirectory { get; set; }

        public string Title { get; set; }

        public bool? ShowDialog()
        {
            SaveFileDialog dialog = new SaveFileDialog();

            dialog.InitialDirectory = this.InitialDirectory;
            dialog.DefaultExt = this.DefaultExt;
            dialog.Filter = this.Filter;
            dialog.FileName = this.FileName;
            dialog.RestoreDirectory = this.RestoreDirectory;
            dialog.Title = this.Title;

            bool? result = dialog.ShowDialog();
            // Only a true result copies the chosen path back; false or null keeps the prior
            // FileName and goes to the caller unchanged.
            if (result.HasValue && result.Value)
                this.FileName = dialog.FileName;

            return result;
        }
    }
}
