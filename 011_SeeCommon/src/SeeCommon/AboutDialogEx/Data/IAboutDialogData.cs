/*
 * Data for the extended about dialog: the base fields plus a display culture and a privacy
 * information file path.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;

namespace SeeCommon.AboutDialogEx.Data
{
    public interface IAboutDialogData
    {
        CultureInfo Language { get; set; }
        AboutBackgroundImage BackgroundImage { get; set; }
        /// <summary>
        /// This is an ObservableCollection, so additions to it raise change notifications to any
        /// bound view.
        /// </summary>
        ObservableCollection<IAboutDialogElement> Elements { get; set; }
        string EnclosedLicensesDirectoryPath { get; set; }
        string EndUserLicenseAgreementFilePath { get; set; }
        string LegalRightsFilePath { get; set; }
        string PrivacyInformationFilePath { get; set; }
        bool IsProtectionInformationAvailable { get; set; }

        void AddElement(IAboutDialogElement aboutDialogElement);
    }
}
