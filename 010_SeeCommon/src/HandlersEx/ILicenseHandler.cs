using System.Collections.Generic;

namespace SeeCommon.HandlersEx
{
    /// <summary>
    /// Has the same int-returning license calls as SeeCommon.Handlers.ILicenseHandler, plus
    /// GetBasicStatus. Payloads are passed out as XML strings or string maps. Refresh is overloaded
    /// on its out type, and TranslateErrorCode turns a returned code into text.
    /// </summary>
    public interface ILicenseHandler
    {
        int GetStatus(out string statusXml);

        int GetBasicStatus(out string statusXml);

        int GetModuleInfo(int moduleId, out string moduleXml);

        int GetModulesInfo(out string modulesXml);

        int BorrowLicenses(string requestXml, out Dictionary<string, string> exitCodesMap);

        int ReturnLicenses(string requestXml, out Dictionary<string, string> exitCodesMap);

        int Refresh(out Dictionary<string, string> resultXmlMap);

        int Refresh(out string modulesXml);

        string TranslateErrorCode(int errorCode);
    }
}
