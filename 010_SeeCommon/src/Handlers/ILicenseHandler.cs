/*
 * Declares license status and module queries, borrow and return calls, and two Refresh overloads
 * that differ only in their out type. Each call returns an int code, with its payload passed out
 * as an XML string or a string map. TranslateErrorCode turns such a code into text.
 */
using System.Collections.Generic;

namespace SeeCommon.Handlers
{
    public interface ILicenseHandler
    {
        int GetStatus(out string statusXml);

        int GetModuleInfo(int moduleId, out string moduleXml);

        int GetModulesInfo(out string modulesXml);

        int BorrowLicenses(string requestXml, out Dictionary<string, string> exitCodesMap);

        int ReturnLicenses(string requestXml, out Dictionary<string, string> exitCodesMap);

        int Refresh(out Dictionary<string, string> resultXmlMap);

        int Refresh(out string modulesXml);

        string TranslateErrorCode(int errorCode);
    }
}
