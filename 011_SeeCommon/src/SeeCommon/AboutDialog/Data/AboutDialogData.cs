/*
 * Holds the result of building an About dialog: the positioned text elements, the license and
 * legal file paths, a protection flag and the background image.
 */
using System.Collections.ObjectModel;

namespace SeeCommon.AboutDialog.Data {
    public class AboutDialogData : IAboutDialogData {
        public AboutDialogData() {
            // Elements is created up front so that AddElement works on a new instance. The setter
            // can still replace the collection later.
            this.Elements = new ObservableCollection<IAboutDialogElement>();
        }

        public ObservableCollection<IAboutDialogElement> Elements { get; set; }

        public string LegalRightsFilePath { get; set; }

        public string EndUserLicenseAgreementFilePath { get; set; }

        public string EnclosedLicensesDirectoryPath { get; set; }

        public bool IsProtectionInformationAvailable { get; set; }

        public void AddElement(IAboutDialogElement aboutDialogElement) => this.Elements.Add(aboutDialogElement);

        public AboutBackgroundImage BackgroundImage { get; set; }
    }
}
