/*
 * Builds the ProtectionKeyInfoControlEx view model around a SeeCommon.HandlersEx license handler.
 */
using SeeCommon.HandlersEx;
using SeeCommon.ProtectionKeyInfoControlEx;

namespace SeeCommon.Mvvm
{
    public interface IViewModelFactoryEx 
    {
        ProtectionInfoControlViewModel CreateProtectionControlViewModel(ILicenseHandler licenseHandler);
    }
}
