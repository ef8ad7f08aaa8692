/*
 * Backs a dialog in which the user picks an existing folder as the root folder. Instances come
 * from ViewModelSource.Create, whose generated subclass supplies change notification and the
 * services through the virtual members. EditRootPath fills RootFolder from a folder browser, and
 * the IDataErrorInfo indexer reports RootFolder as invalid while the directory does not exist.
 * Save only closes the window through the window service.
 */
using System.ComponentModel;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using DevExpress.Mvvm.UI;
using SeeCommon.Mvvm.Services;
using IFolderBrowserDialogService = SeeCommon.Mvvm.Services.IFolderBrowserDialogService;

namespace SeeCommon.IISTools.SelectRootFolderDlg
{
    public class SelectRootFolderViewModel : ViewModelBase, IDataErrorInfo
    {
        #region Constructor
        public static SelectRootFolderViewModel Create()
        {
            // Use this instead of the constructor: a plain instance keeps the null service
            // getters, so Save and EditRootPath then do nothing.
            return ViewModelSource.Create(() => new SelectRootFolderViewModel());
        }
        #endregion

        #region Properties
        // Injected by the standard mechanism
        virtual public ISeeCurrentWindowService SeeCurrentWindowService { get { return null; } }

        // Injected by the standard mechanism
        virtual public IFolderBrowserDialogService SeeFolderBrowserDialog { get { return null; } }

        // Injected by the standard mechanism
        virtual public IViewLocator ViewLocator { get { return null; } }
        
        virtual public string RootFolder
        {
            get; set;
        }
        #endregion

        #region --- Commands ---

        public void Save()
        {
            if (SeeCurrentWindowService != null)
            {
                SeeCurrentWindowService.Close(true);
            }
        }

        public bool CanSave()
        {
            // The path is checked again on every query, so a folder deleted after it was selected
            // disables saving again.
            return !string.IsNullOrEmpty(RootFolder) && System.IO.Directory.Exists(RootFolder);
        }

        public void EditRootPath()
        {
            if (SeeFolderBrowserDialog != null)
            {
                SeeFolderBrowserDialog.SelectedPath = RootFolder;
                // The dialog's return value is not examined; RootFolder takes whatever
                // SelectedPath holds after the dialog closes.
                SeeFolderBrowserDialog.ShowDialog();
                RootFolder = SeeFolderBrowserDialog.SelectedPath;
            }
        }

        #endregion
        
        #region Data validation implementation

        #region IDataErrorInfo implementation
        /// <summary>
        /// Returns the error message for the property with the given name.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                // Reset on every call, so Error reflects only the column validated most recently.
                Error = string.Empty;
                    
                // Directory.Exists returns false for null or empty input, so an unset RootFolder
                // also gets the message; any other column name gives an empty string.
                if (columnName == "RootFolder" && !System.IO.Directory.Exists(RootFolder))
                {
                    Error = Properties.Resources.SettingsView_Message_EnterValidFolderPath;
                }

                return Error;
            }
        }

        /// <summary>
        /// Returns the error string for all the properties of the object.
        /// </summary>
        virtual public string Error { get; set; }
        #endregion
        #endregion
    }
}
