/*
 * View-model contract for the about dialog. It exposes the dialog data, an availability flag for
 * each document, the dialog, message box and view-location services, and commands that open each
 * document or navigate to a URL.
 */
using DevExpress.Mvvm.UI;
using SeeCommon.SeeMessageBox.Mvvm;
using SeeCommon.AboutDialog.Data;
using SeeCommon.Mvvm.Services;
using System;

namespace SeeCommon.AboutDialog
{
    public interface IAboutDialogViewModel
    {
        IAboutDialogData AboutDialogData { get; }

        bool IsEnclosedLicensesAvailable { get; }
        bool IsLegalRightsAvailable { get; }
        bool IsLicenseAgreementAvailable { get; }
        bool IsProtectionInfoAvailable { get; }

        ISeeDialogService SeeDialogService { get; }
        ISeeMessageBoxService SeeMessageBoxService { get; }
        IViewLocator ViewLocator { get; set; }


        /// <summary>
        /// Protection information is the only document with its own event here; the data holds a
        /// flag for it but no path.
        /// </summary>
        event EventHandler ProtectionInformationRequestedEvent;


        void OpenEnclosedLicenses();
        void OpenLegalRights();
        void OpenLicenseAgreement();
        void OpenProtectionInformation();
        void RequestNavigate(string urlToNavigate);
    }
}
