// Stand-in for SeeSPMPLMClientWrapper_4000 ... _4800, the interop assemblies of the host's SPM/PLM
// client, one per version, all of the same shape: each project compiles this file with its version's
// symbol (V4000 ... V4800), which picks the namespace and the names of the error enum. A plain server
// the code commands: a session logs in (client id 1), its managers accept every command (promote,
// demote, activate, imports) and answer the enum's success value (0); a work order is never
// in use; an EQL query finds no object (an empty EQL_RESULT); exports and report logs are empty.
using System;

#if V4000
namespace SeeSPMPLMClientWrapper_4000
#elif V4100
namespace SeeSPMPLMClientWrapper_4100
#elif V4200
namespace SeeSPMPLMClientWrapper_4200
#elif V4300
namespace SeeSPMPLMClientWrapper_4300
#elif V4400
namespace SeeSPMPLMClientWrapper_4400
#elif V4500
namespace SeeSPMPLMClientWrapper_4500
#elif V4600
namespace SeeSPMPLMClientWrapper_4600
#elif V4700
namespace SeeSPMPLMClientWrapper_4700
#elif V4800
namespace SeeSPMPLMClientWrapper_4800
#endif
{
    public enum ESPMPLMClientError
    {
#if V4000
        epceOK = 0,
        epceFailed = -1,
#elif V4100 || V4200
        espmErrorNO = 0,
        espmErrorUnknown = -1,
        espmDefaultValue = -2,
#elif V4300 || V4500
        errNoError = 0,
        errUnkownErr = -1,
        errWrapper = -2,
#elif V4400
        erSPMPLM_CLIENT_NO_ERROR = 0,
        erSPMPLM_CLIENT_UNKNOWN_ERROR = -1,
        erSPMPLM_CLIENT_CANNOT_CREATE_COMPONENT = -2,
#elif V4600 || V4700
        SPMPLMClientError_OK = 0,
        SPMPLMClientError_ObjectNotFound3 = -1,
#elif V4800
        OK = 0,
        Error = -1,
#endif
    }

    internal static class Answer
    {
        internal const ESPMPLMClientError OK = 0;
    }

    public enum EPLMBODomainTypes { Domain0 = 0, Domain1 = 1, Domain2 = 2, Domain3 = 3 }

    public enum EReportTypes { Report0 = 0, Report1 = 1, Report2 = 2 }

    public interface IPLMBObjectsManager
    {
        ESPMPLMClientError ExecuteEQLQuery(string eqlQuery, object domain, out string eqlData);
    }

    public class TPLMBObjectsManager : IPLMBObjectsManager
    {
        public ESPMPLMClientError ExecuteEQLQuery(string eqlQuery, object domain, out string eqlData)
        {
            eqlData = "<EQL_RESULT/>";
            return Answer.OK;
        }
    }

    public interface ISeeChangeManager
    {
        ESPMPLMClientError IsWOInUse(string woIdentifier, ref int refCount);
        ESPMPLMClientError IsWOInUse(string woIdentifier, out bool isInUse);
        ESPMPLMClientError PromoteWorkOrder(string woIdentifier);
        ESPMPLMClientError DemoteWorkOrder(string woIdentifier);
        ESPMPLMClientError ActivateWO(string woIdentifier);
    }

    public class TSeeChangeManager : ISeeChangeManager
    {
        public ESPMPLMClientError IsWOInUse(string woIdentifier, ref int refCount) { refCount = 0; return Answer.OK; }
        public ESPMPLMClientError IsWOInUse(string woIdentifier, out bool isInUse) { isInUse = false; return Answer.OK; }
        public ESPMPLMClientError PromoteWorkOrder(string woIdentifier) { return Answer.OK; }
        public ESPMPLMClientError DemoteWorkOrder(string woIdentifier) { return Answer.OK; }
        public ESPMPLMClientError ActivateWO(string woIdentifier) { return Answer.OK; }
    }

    public interface IPLM_XMLManager
    {
        ESPMPLMClientError ImportChangeManagement(string cmXmlData);
        ESPMPLMClientError ImportChangeManagement(string cmXmlData, bool withPublish);
        ESPMPLMClientError ImportDL(string dlXmlData);
        ESPMPLMClientError ImportDL(string dlXmlData, bool withPublish);
        ESPMPLMClientError ImportDLWithoutPublish(string dlXmlData);
        ESPMPLMClientError ImportPNConnectiveDevices(string cdXmlData);
    }

    public class TPLM_XMLManager : IPLM_XMLManager
    {
        public ESPMPLMClientError ImportChangeManagement(string cmXmlData) { return Answer.OK; }
        public ESPMPLMClientError ImportChangeManagement(string cmXmlData, bool withPublish) { return Answer.OK; }
        public ESPMPLMClientError ImportDL(string dlXmlData) { return Answer.OK; }
        public ESPMPLMClientError ImportDL(string dlXmlData, bool withPublish) { return Answer.OK; }
        public ESPMPLMClientError ImportDLWithoutPublish(string dlXmlData) { return Answer.OK; }
        public ESPMPLMClientError ImportPNConnectiveDevices(string cdXmlData) { return Answer.OK; }
    }

    public interface IPLMErrorManager
    {
        ESPMPLMClientError GetReportLog(out string reportLog, object reportType, bool arg1, bool arg2 = false);
    }

    public class TPLMErrorManager : IPLMErrorManager
    {
        public ESPMPLMClientError GetReportLog(out string reportLog, object reportType, bool arg1, bool arg2 = false)
        {
            reportLog = string.Empty;
            return Answer.OK;
        }
    }

    public interface IPLMExportManager
    {
        ESPMPLMClientError ExportAllEQLObjectsMetacommands(out string objectsMetacommandsXml);
    }

    public class TPLMExportManager : IPLMExportManager
    {
        public ESPMPLMClientError ExportAllEQLObjectsMetacommands(out string objectsMetacommandsXml)
        {
            objectsMetacommandsXml = "<EQL_METACOMMANDS/>";
            return Answer.OK;
        }
    }

    public interface ISeeSessionManager
    {
        ESPMPLMClientError SetClientAppID(int clientAppID);
        ESPMPLMClientError Login(out int clientAppID);
        ESPMPLMClientError Login(out int clientAppID, int appType, string appName);
        ESPMPLMClientError Login(out int clientAppID, int appType, string appName, string userName, string userPassword, out string userID);
        ESPMPLMClientError LoginEx(out int clientAppID, int appType, string appName, string userName, string userPassword, out string errorMessage);
        ESPMPLMClientError Logout();
        ESPMPLMClientError GetPLMBObjectsManager(out TPLMBObjectsManager manager);
        ESPMPLMClientError GetPLMBObjectsManager(out IPLMBObjectsManager manager);
        ESPMPLMClientError GetCMManager(out ISeeChangeManager manager);
        ESPMPLMClientError GetPLM_XMLManager(out TPLM_XMLManager manager);
        ESPMPLMClientError GetPLM_XMLManager(out IPLM_XMLManager manager);
        ESPMPLMClientError GetErrorManager(out TPLMErrorManager manager);
        ESPMPLMClientError GetErrorManager(out IPLMErrorManager manager);
        ESPMPLMClientError GetPLMExportManager(out TPLMExportManager manager);
    }

    public class TSeeSPMPLMClientClass : ISeeSessionManager
    {
        public int ClientAppID { get; private set; }

        public ESPMPLMClientError SetClientAppID(int clientAppID) { ClientAppID = clientAppID; return Answer.OK; }

        public ESPMPLMClientError Login(out int clientAppID)
        {
            ClientAppID = clientAppID = 1;
            return Answer.OK;
        }

        public ESPMPLMClientError Login(out int clientAppID, int appType, string appName) { return Login(out clientAppID); }

        public ESPMPLMClientError Login(out int clientAppID, int appType, string appName, string userName, string userPassword, out string userID)
        {
            userID = userName ?? string.Empty;
            return Login(out clientAppID);
        }

        public ESPMPLMClientError LoginEx(out int clientAppID, int appType, string appName, string userName, string userPassword, out string errorMessage)
        {
            errorMessage = string.Empty;
            return Login(out clientAppID);
        }

        public ESPMPLMClientError Logout() { ClientAppID = 0; return Answer.OK; }

        public ESPMPLMClientError GetPLMBObjectsManager(out TPLMBObjectsManager manager) { manager = new TPLMBObjectsManager(); return Answer.OK; }
        public ESPMPLMClientError GetPLMBObjectsManager(out IPLMBObjectsManager manager) { manager = new TPLMBObjectsManager(); return Answer.OK; }
        public ESPMPLMClientError GetCMManager(out ISeeChangeManager manager) { manager = new TSeeChangeManager(); return Answer.OK; }
        public ESPMPLMClientError GetPLM_XMLManager(out TPLM_XMLManager manager) { manager = new TPLM_XMLManager(); return Answer.OK; }
        public ESPMPLMClientError GetPLM_XMLManager(out IPLM_XMLManager manager) { manager = new TPLM_XMLManager(); return Answer.OK; }
        public ESPMPLMClientError GetErrorManager(out TPLMErrorManager manager) { manager = new TPLMErrorManager(); return Answer.OK; }
        public ESPMPLMClientError GetErrorManager(out IPLMErrorManager manager) { manager = new TPLMErrorManager(); return Answer.OK; }
        public ESPMPLMClientError GetPLMExportManager(out TPLMExportManager manager) { manager = new TPLMExportManager(); return Answer.OK; }
    }
}
