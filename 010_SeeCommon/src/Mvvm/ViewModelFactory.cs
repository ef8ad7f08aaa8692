/*
 * Builds a ProtectionInfoControlViewModel through DevExpress ViewModelSource.Factory, so the
 * POCO-generated subclass is created, passing the given license handler with a new XmlSerializer
 * and XmlWriter on each call.
 */
using SeeCommon.Handlers;
using SeeCommon.ProtectionKeyInfoControl;
using DevExpress.Mvvm.POCO;

namespace SeeCommon.Mvvm
{
    public class ViewModelFactory : IViewModelFactory
    {
        public ProtectionInfoControlViewModel CreateProtectionControlViewModel(ILicenseHandler licenseHandler)
        {
            return ViewModelSource.Factory((ILicenseHandler iLicenseHandler, IXmlSerializer iXmlSerializer, IXmlWriter iXmlWriter) => new ProtectionInfoControlViewModel(iLicenseHandler, iXmlSerializer, iXmlWriter)).Invoke(licenseHandler, new XmlSerializer(), new XmlWriter());
        }
    }
}
