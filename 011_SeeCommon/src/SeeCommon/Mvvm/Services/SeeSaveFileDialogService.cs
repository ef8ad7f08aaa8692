/*
 * View service that shows the Win32 save-file dialog configured from its properties and returns
 * the dialog's result. FileName works both ways: it seeds the dialog and, only after the user
 * confirms, receives the chosen path.
 */
using DevExpress.Mvvm.UI;
using DevExpress.Mvvm.UI.Interactivity;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;

namespace SeeCommon.Mvvm.Services
{
    [TargetType(typeof(Window))]
    [TargetType(typeof(UserControl))]
    public class SeeSaveFileDialogService : ViewServiceBase, ISeeSaveFileDialogService
    {
        /// <summary>
        /// Every string starts empty rather than null, so each dialog property is assigned a string
        /// even when the caller sets nothing.
        /// </summary>
        public SeeSaveFileDialogService()
        {
            InitialDirectory = string.Empty;
            DefaultExt = string.Empty;
            Filter = string.Empty;
            FileName = string.Empty;
            RestoreDirectory = false;
            Title = string.Empty;
        }

        #region ISeeSaveFileDialogService

        public string InitialDirectory { get; set; }
        public string DefaultExt { get; set; }
        public string Filter { get; set; }
        public string FileName { get; set; }
        public bool RestoreDirectory { get; set; }
        public string Title { get; set; }

        public bool? ShowDialog()
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.InitialDirectory = InitialDirectory;
            dialog.DefaultExt = DefaultExt;
            dialog.Filter = Filter;
            dialog.FileName = FileName;
            dialog.RestoreDirectory = RestoreDirectory;
            dialog.Title = Title;

            bool? result = dialog.ShowDialog();

            // On cancel or close, FileName keeps its previous value while the false or null result
            // is still returned.
            if (result.HasValue && result.Value ==true)
            {
                FileName = dialog.FileName;
            }

            return result;
        }

        #endregion
    }
}
