// Stand-in for SeeSPMPLMClientWrapper_4000, the interop assembly of the host's SPM/PLM client (version
// 4000): a plain server the code commands. A session logs in (client id 1), its managers accept
// every command (promote, demote, activate, imports) and answer "epceOK"; a work order is never
// in use; an EQL query finds no object (an empty EQL_RESULT); exports and report logs are empty.
using System;

namespace SeeSPMPLMClientWrapper_4000
{
    public enum ESPMPLMClientError
    {
        epceOK = 0,
        epceFailed = -1,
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
            return ESPMPLMClientError.epceOK;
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
        public ESPMPLMClientError IsWOInUse(string woIdentifier, ref int refCount) { refCount = 0; return ESPMPLMClientError.epceOK; }
        public ESPMPLMClientError IsWOInUse(string woIdentifier, out bool isInUse) { isInUse = false; return ESPMPLMClientError.epceOK; }
        public ESPMPLMClientError PromoteWorkOrder(string woIdentifier) { return ESPMPLMClientError.epceOK; }
        public ESPMPLMClientError DemoteWorkOrder(string woIdentifier) { return ESPMPLMClientError.epceOK; }
        public ESPMPLMClientError ActivateWO(string woIdentifier) { return ESPMPLMClientError.epceOK; }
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
        public ESPMPLMClientError ImportChangeManagement(string cmXmlData) { return ESPMPLMClientError.epceOK; }
        public ESPMPLMClientError ImportChangeManagement(string cmXmlData, bool withPublish) { return ESPMPLMClientError.epceOK; }
        public ESPMPLMClientError ImportDL(string dlXmlData) { return ESPMPLMClientError.epceOK; }
        public ESPMPLMClientError ImportDL(string dlXmlData, bool withPublish) { return ESPMPLMClientError.epceOK; }
        public ESPMPLMClientError ImportDLWithoutPublish(string dlXmlData) { return ESPMPLMClientError.epceOK; }
        public ESPMPLMClientError ImportPNConnectiveDevices(string cdXmlData) { return ESPMPLMClientError.epceOK; }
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
            return ESPMPLMClientError.epceOK;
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
            return ESPMPLMClientError.epceOK;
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

        public ESPMPLMClientError SetClientAppID(int clientAppID) { ClientAppID = clientAppID; return ESPMPLMClientError.epceOK; }

        public ESPMPLMClientError Login(out int clientAppID)
        {
            ClientAppID = clientAppID = 1;
            return ESPMPLMClientError.epceOK;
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

        public ESPMPLMClientError Logout() { ClientAppID = 0; return ESPMPLMClientError.epceOK; }

        public ESPMPLMClientError GetPLMBObjectsManager(out TPLMBObjectsManager manager) { manager = new TPLMBObjectsManager(); return ESPMPLMClientError.epceOK; }
        public ESPMPLMClientError GetPLMBObjectsManager(out IPLMBObjectsManager manager) { manager = new TPLMBObjectsManager(); return ESPMPLMClientError.epceOK; }
        public ESPMPLMClientError GetCMManager(out ISeeChangeManager manager) { manager = new TSeeChangeManager(); return ESPMPLMClientError.epceOK; }
        public ESPMPLMClientError GetPLM_XMLManager(out TPLM_XMLManager manager) { manager = new TPLM_XMLManager(); return ESPMPLMClientError.epceOK; }
        public ESPMPLMClientError GetPLM_XMLManager(out IPLM_XMLManager manager) { manager = new TPLM_XMLManager(); return ESPMPLMClientError.epceOK; }
        public ESPMPLMClientError GetErrorManager(out TPLMErrorManager manager) { manager = new TPLMErrorManager(); return ESPMPLMClientError.epceOK; }
        public ESPMPLMClientError GetErrorManager(out IPLMErrorManager manager) { manager = new TPLMErrorManager(); return ESPMPLMClientError.epceOK; }
        public ESPMPLMClientError GetPLMExportManager(out TPLMExportManager manager) { manager = new TPLMExportManager(); return ESPMPLMClientError.epceOK; }
    }
}
