using System.Collections.Generic;

namespace SeeCommon.Handlers
{
    /// <summary>
    /// The host's licence handler as the protection info control reads it. Every call returns an
    /// int code (0 is success, TranslateErrorCode gives the text) and the XML through out
    /// parameters, like ILicenseHandler.
    /// </summary>
    public interface IProtectionInfoLicenseHandler
    {
        int GetStatus(out string statusXml);

        int GetModuleInfo(int moduleId, out string moduleXml);

        int GetModulesInfo(out string modulesXml);

        string TranslateErrorCode(int errorCode);
    }

    /// <summary>
    /// The host's licence handler as the manage-modules dialog uses it: refresh the module list,
    /// borrow, take (also used to activate) and return licences. Request XML goes in, the per-licence
    /// exit codes come back in a map.
    /// </summary>
    public interface IManageModulesLicenseHandler
    {
        int Refresh(out string modulesXml);

        int BorrowLicenses(string requestXml, out Dictionary<string, string> exitCodesMap);

        int TakeLicenses(string requestXml, out Dictionary<string, string> exitCodesMap);

        int ReturnLicenses(string requestXml, out Dictionary<string, string> exitCodesMap);

        string TranslateErrorCode(int errorCode);
    }

    /// <summary>
    /// The host's licence handler as the protection settings control uses it: the software
    /// licence calls of the protection settings (licence info and list, take and release, connection
    /// and performance tests), with the encrypted starting parameter of the chosen software target.
    /// </summary>
    public interface IProtectionSettingsLicenseHandler
    {
        void GetSoftwareLicenseInfo(bool A_bLocal, out string xml);

        void GetSoftwareLicensesList(bool A_bLocal, string encripted_starting_param, out string xml);

        void TakeSoftwareLicenses(bool A_bLocal, string encripted_starting_param);

        void ReleaseSoftwareLicenses(bool A_bLocal, string encripted_starting_param);

        void TestConnection();

        void TestPerformance();
    }
}
