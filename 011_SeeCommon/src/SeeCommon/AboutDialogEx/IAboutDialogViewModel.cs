/*
 * View-model contract for the extended about dialog. Compared with the base one, it adds a privacy
 * information flag and command. It exposes the data, availability flags, dialog and message box
 * services, a view locator, and a protection-information event.
 */
using DevExpress.Mvvm.UI;
using SeeCommon.SeeMessageBox.Mvvm;
using SeeCommon.AboutDialogEx.Data;
using SeeCommon.Mvvm.Services;
using System;

namespace SeeCommon.AboutDialogEx
{
    public interface IAboutDialogViewModel
    {
        IAboutDialogData AboutDialogData { get; }
        bool IsEnclosedLicensesAvailable { get; }
        bool IsLegalRightsAvailable { get; }
        bool IsLicenseAgreementAvailable { get; }
        bool IsProtectionInfoAvailable { get; }

        bool IsPrivacyInformationAvailable { get; }
        ISeeDialogService SeeDialogService { get; }
        ISeeMessageBoxService SeeMessageBoxService { get; }
        IViewLocator ViewLocator { get; set; }

        event EventHandler ProtectionInformationRequestedEvent;
        
        void OpenEnclosedLicenses();
        void OpenLegalRights();
        void OpenLicenseAgreement();
        void OpenProtectionInformation();

        /// <summary>
        /// Pairs with IsPrivacyInformationAvailable, just as each Open method here has a matching
        /// availability flag.
        /// </summary>
        void OpenPrivacyInformation();
        
        void RequestNavigate(string urlToNavigate);
    }
}
