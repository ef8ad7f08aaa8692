/*
 * Data an about dialog is rendered from: a background image, positioned text elements, paths to
 * license and legal files, and a protection-information flag.
 */
using System.Collections.ObjectModel;
using System.Windows;

namespace SeeCommon.AboutDialog.Data
{
    public interface IAboutDialogData
    {
        AboutBackgroundImage BackgroundImage { get; set; }
        /// <summary>
        /// This is an ObservableCollection, so additions raise change notifications to any bound
        /// view.
        /// </summary>
        ObservableCollection<IAboutDialogElement> Elements { get; set; }
        string EnclosedLicensesDirectoryPath { get; set; }
        string EndUserLicenseAgreementFilePath { get; set; }
        string LegalRightsFilePath { get; set; }
        bool IsProtectionInformationAvailable { get; set; }
        
        void AddElement(IAboutDialogElement aboutDialogElement);
    }
}
