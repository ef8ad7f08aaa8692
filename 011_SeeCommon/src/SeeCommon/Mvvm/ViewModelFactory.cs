/*
 * Builds view models for the protection screens. The info-control model goes through a DevExpress
 * POCO factory and gets fresh serializer and writer objects. The settings model is constructed
 * directly from its arguments.
 */
using System.Linq.Expressions;

using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.Docking;

using SeeCommon.Infrastructure.Abstract;
using SeeCommon.ProtectionKeyInfoControl;
using SeeCommon.Handlers;
using SeeCommon.ProtectionConfigurationControl;
using SeeCommon.ManageModulesDialog;
using System.Windows;
using SeeCommon.Mvvm.Services;
using SeeCommon.ProgressBar;


namespace SeeCommon.Mvvm
{
    public class ViewModelFactory : IViewModelFactory
	{
		public ProtectionInfoControlViewModel CreateProtectionInfoControlViewModel( IProtectionInfoLicenseHandler licenseHandler )
		{
            // Factory turns the lambda into a constructor for the generated POCO proxy; Invoke
            // passes the caller's license handler plus new serializer and writer instances made
            // for each call.
            return ViewModelSource.Factory( ( IProtectionInfoLicenseHandler iLicenseHandler,
                                              IXmlSerializer iXmlSerializer,
                                              IXmlWriter iXmlWriter ) => new ProtectionInfoControlViewModel( iLicenseHandler, iXmlSerializer, iXmlWriter ) ) 
                .Invoke( licenseHandler, new XmlSerializer(), new XmlWriter() );
		}


        public ProtectionSettingsViewModel CreateProtectionSettingsViewModel( string applicationName, string stencilVersion,  IProtectionSettingsLicenseHandler protectionSettingsLicenseHandler, IManageModulesLicenseHandler manageModulesLicenseHandler )
        {
            return new ProtectionSettingsViewModel( applicationName, stencilVersion, protectionSettingsLicenseHandler, manageModulesLicenseHandler );
        }
	}
}
