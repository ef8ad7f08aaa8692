/*
 * Implements the licence, module-management and settings interfaces in one class that answers
 * every licence call with the same negative code and no answer data. Each licence call increments
 * Requests, so tests can count how many calls a view model made. Save does nothing but increment
 * Saves, and the two window settings are plain properties.
 */
using System.Collections.Generic;
using SeeCommon.Handlers;
using SeeCommon.ManageModulesDialog;

namespace SeeCommon.Jobs.Tests
{
    /// <summary>
    /// The host's licence handler for these tests: a licence-server stand-in that refuses every
    /// request. No key, no licence data.
    /// </summary>
    internal class RefusingLicenceServer : IProtectionInfoLicenseHandler, IManageModulesLicenseHandler, IManageModulesSettings
    {
        /// <summary>
        /// The single code that every licence call returns; TranslateErrorCode maps it to
        /// RefusedText.
        /// </summary>
        internal const int Refused = -15;
        internal const string RefusedText = "The licence server refused the request.";
        /// <summary>
        /// Counts calls to all seven licence methods; tests read it after the view model has run.
        /// </summary>
        public int Requests;

        public int GetStatus(out string statusXml) { Requests++; statusXml = null; return Refused; }
        public int GetModuleInfo(int moduleId, out string moduleXml) { Requests++; moduleXml = null; return Refused; }
        public int GetModulesInfo(out string modulesXml) { Requests++; modulesXml = null; return Refused; }
        public int Refresh(out string modulesXml) { Requests++; modulesXml = null; return Refused; }
        /// <summary>
        /// The exit-code maps are returned empty rather than null.
        /// </summary>
        public int BorrowLicenses(string requestXml, out Dictionary<string, string> exitCodesMap) { Requests++; exitCodesMap = new Dictionary<string, string>(); return Refused; }
        public int TakeLicenses(string requestXml, out Dictionary<string, string> exitCodesMap) { Requests++; exitCodesMap = new Dictionary<string, string>(); return Refused; }
        public int ReturnLicenses(string requestXml, out Dictionary<string, string> exitCodesMap) { Requests++; exitCodesMap = new Dictionary<string, string>(); return Refused; }
        /// <summary>
        /// Any other code gets a generic text with the number appended, so 3 gives "Error 3".
        /// </summary>
        public string TranslateErrorCode(int errorCode) { return errorCode == Refused ? RefusedText : "Error " + errorCode; }

        // The dialog's window settings, kept in memory.
        public string ManageLicensesDialogWindowLayout { get; set; }
        public string ManageLicensesDialogWindowPlacement { get; set; }
        public int Saves;
        public void Save() { Saves++; }
    }
}
