/*
 * Uses the same construction as ViewModelFactory, but its types are resolved against the
 * HandlersEx and ProtectionKeyInfoControlEx namespaces, and each call gets a new serializer and
 * writer.
 */
using SeeCommon.HandlersEx;
using SeeCommon.ProtectionKeyInfoControlEx;
using DevExpress.Mvvm.POCO;

namespace SeeCommon.Mvvm
{
    public class ViewModelFactoryEx : IViewModelFactoryEx
    {
        public ProtectionInfoControlViewModel CreateProtectionControlViewModel(ILicenseHandler licenseHandler)
        {
            return ViewModelSource.Factory((ILicenseHandler iLicenseHandler, IXmlSerializer iXmlSerializer, IXmlWriter iXmlWriter) => new ProtectionInfoControlViewModel(iLicenseHandler, iXmlSerializer, iXmlWriter)).Invoke(licenseHandler, new XmlSerializer(), new XmlWriter());
        }
    }
}
