/*
 * Builds the ProtectionKeyInfoControl view model around a SeeCommon.Handlers license handler.
 */
using SeeCommon.Handlers;
using SeeCommon.ProtectionKeyInfoControl;

namespace SeeCommon.Mvvm
{
    public interface IViewModelFactory 
    {
        ProtectionInfoControlViewModel CreateProtectionControlViewModel(ILicenseHandler licenseHandler);
    }
}
