using SeeCommon.Handlers;

namespace SeeCommon.ProtectionConfigurationControl
{
    /// <summary>
    /// The protection settings view model over the host's licence handlers: the protection settings
    /// control's view model with every kind of protection offered, whose software licence calls go
    /// to the protection settings handler. The manage-modules handler is kept for the licence
    /// manager the settings open.
    /// </summary>
    public class ProtectionSettingsViewModel : SeeCommon.ProtectionSettingsCtrl.ProtectionSettingsViewModel
    {
        public ProtectionSettingsViewModel(string applicationName, string stencilVersion,
            IProtectionSettingsLicenseHandler protectionSettingsLicenseHandler,
            IManageModulesLicenseHandler manageModulesLicenseHandler)
            : base(applicationName, new LicenseHandlerEvents(protectionSettingsLicenseHandler), true, true, true, true, true, true, true)
        {
            StencilVersion = stencilVersion;
            ManageModulesLicenseHandler = manageModulesLicenseHandler;
        }

        public string StencilVersion { get; private set; }

        public IManageModulesLicenseHandler ManageModulesLicenseHandler { get; private set; }

        /// <summary>
        /// Hands the settings control's software licence calls to the host's handler.
        /// </summary>
        private class LicenseHandlerEvents : SeeCommon.ProtectionSettingsCtrl.IEvents
        {
            private readonly IProtectionSettingsLicenseHandler handler;

            public LicenseHandlerEvents(IProtectionSettingsLicenseHandler handler)
            {
                this.handler = handler;
            }

            public void GetSoftwareLicenseInfo(bool A_bLocal, out string xml) { handler.GetSoftwareLicenseInfo(A_bLocal, out xml); }

            public void GetSoftwareLicensesList(bool A_bLocal, string encripted_starting_param, out string xml) { handler.GetSoftwareLicensesList(A_bLocal, encripted_starting_param, out xml); }

            public void TakeSoftwareLicenses(bool A_bLocal, string encripted_starting_param) { handler.TakeSoftwareLicenses(A_bLocal, encripted_starting_param); }

            public void ReleaseSoftwareLicenses(bool A_bLocal, string encripted_starting_param) { handler.ReleaseSoftwareLicenses(A_bLocal, encripted_starting_param); }

            public void TestConnection() { handler.TestConnection(); }

            public void TestPerformance() { handler.TestPerformance(); }
        }
    }
}
