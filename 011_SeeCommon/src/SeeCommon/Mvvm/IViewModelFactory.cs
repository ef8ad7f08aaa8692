using SeeCommon.Handlers;
using SeeCommon.ManageModulesDialog;
using SeeCommon.ProtectionConfigurationControl;
using SeeCommon.ProtectionKeyInfoControl;

namespace SeeCommon.Mvvm
{
    /// <summary>
    /// Creates the protection view models over the host's licence handlers.
    /// </summary>
    public interface IViewModelFactory
    {
        ProtectionInfoControlViewModel CreateProtectionInfoControlViewModel(IProtectionInfoLicenseHandler licenseHandler);

        ProtectionSettingsViewModel CreateProtectionSettingsViewModel(string applicationName, string stencilVersion, IProtectionSettingsLicenseHandler protectionSettingsLicenseHandler, IManageModulesLicenseHandler manageModulesLicenseHandler);
    }
}
