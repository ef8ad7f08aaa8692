// Stand-in for SeeSPMPLMClientWrapper_4000 ... _4800, the interop assemblies of the host's SPM/PLM
// client, one per version, all of the same shape: each project compiles this file with its version's
// symbol (V4000 ... V4800), which picks the namespace and the names of the error enum (0 success, -1
// failure). The access server's data is a store, one XML file named by the environment variable
// SEE_SPMPLM_STORE (sample: SampleStore.xml beside this file), read on every call and written back
// after every change:
//   <PLMStore StateAttribute="97" States="Created;Active;Released;Closed" ActiveState="Active">
//     <Account Name="..." Password="..." />                 accounts a login with user name and password needs
//     <AttributeName ID="1" Name="Name" />                  column names of the EQL answers
//     <Object Class="workorder" Identifier="..." InUse="n"> <Attribute ID="1" Value="..." /> ... </Object>
//     <Log> <Entry>...</Entry> ... </Log>                   what the server did or refused (the report log)
//   </PLMStore>
// EQL queries `select [id],... from <class> [where [id]='v' and [id]<>'v' ...]`, wrapped in an
// ELVOTOR_EQLQUERY document, are answered in the EDB objects form (EQL_RESULT). A work order's state is
// its StateAttribute; promote/demote step along States, activate sets ActiveState; an unknown work
// order, one in use or a step past either end is refused. Without credentials a login connects (client
// id 1); with a user name only an account of the store passes. The metacommand export is empty.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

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
        internal const ESPMPLMClientError Failed = (ESPMPLMClientError)(-1);
    }

    internal static class Store
    {
        static readonly Regex Eql = new Regex(@"^\s*select\s+\[(?<col>\d+)\](?:\s*,\s*\[(?<col>\d+)\])*\s+from\s+(?<cls>\w+)" +
            @"(?:\s+where\s+\[(?<id>\d+)\]\s*(?<op>=|<>)\s*'(?<val>[^']*)'(?:\s+and\s+\[(?<id>\d+)\]\s*(?<op>=|<>)\s*'(?<val>[^']*)')*)?\s*$", RegexOptions.IgnoreCase);

        static string FileName { get { return Environment.GetEnvironmentVariable("SEE_SPMPLM_STORE"); } }

        internal static XDocument Load() { return string.IsNullOrEmpty(FileName) || !File.Exists(FileName) ? null : XDocument.Load(FileName); }

        static ESPMPLMClientError Log(XDocument store, string entry, ESPMPLMClientError answer)
        {
            if (store.Root.Element("Log") == null)
                store.Root.Add(new XElement("Log"));
            store.Root.Element("Log").Add(new XElement("Entry", entry));
            store.Save(FileName);
            return answer;
        }

        static string Value(XElement obj, string id)
        {
            return (string)obj.Elements("Attribute").FirstOrDefault(a => (string)a.Attribute("ID") == id)?.Attribute("Value");
        }

        static XElement WorkOrder(XDocument store, string identifier)
        {
            return store.Root.Elements("Object").FirstOrDefault(o => (string)o.Attribute("Class") == "workorder" && (string)o.Attribute("Identifier") == identifier);
        }

        internal static ESPMPLMClientError Query(string eqlQuery, out string eqlData)
        {
            eqlData = string.Empty;
            XDocument store = Load();
            Match m;
            try { m = Eql.Match((string)XElement.Parse(eqlQuery).Descendants("Query").Single().Attribute("Query")); }
            catch (Exception) { return Answer.Failed; }
            if (store == null || !m.Success)
                return Answer.Failed;
            var ids = m.Groups["col"].Captures.Cast<Capture>().Select(c => c.Value).Distinct().ToList();
            var conds = Enumerable.Range(0, m.Groups["id"].Captures.Count).ToList();
            var objects = store.Root.Elements("Object").Where(o => string.Equals((string)o.Attribute("Class"), m.Groups["cls"].Value, StringComparison.OrdinalIgnoreCase)
                && conds.All(i => (Value(o, m.Groups["id"].Captures[i].Value) == m.Groups["val"].Captures[i].Value) == (m.Groups["op"].Captures[i].Value == "=")));
            eqlData = new XElement("EQL_RESULT", new XAttribute("XSDversion", "1.01"),
                new XElement("AttributeNames", ids.Select(id => new XElement("AttributeName", new XAttribute("ID", id),
                    store.Root.Elements("AttributeName").FirstOrDefault(a => (string)a.Attribute("ID") == id)?.Attribute("Name")))),
                new XElement("Objects", objects.Select(o => new XElement("Object", o.Attribute("Identifier"),
                    ids.Where(id => Value(o, id) != null).Select(id => new XElement("Attribute", new XAttribute("ID", id), new XAttribute("Value", Value(o, id)))))))).ToString();
            return Answer.OK;
        }

        internal static ESPMPLMClientError InUse(string woIdentifier, out int refCount)
        {
            refCount = 0;
            XElement wo = Load() is XDocument store ? WorkOrder(store, woIdentifier) : null;
            if (wo == null)
                return Answer.Failed;
            refCount = (int?)wo.Attribute("InUse") ?? 0;
            return Answer.OK;
        }

        /// <summary>step +1 promotes, -1 demotes, 0 activates.</summary>
        internal static ESPMPLMClientError ChangeState(string command, string woIdentifier, int step)
        {
            XDocument store = Load();
            if (store == null)
                return Answer.Failed;
            XElement wo = WorkOrder(store, woIdentifier);
            if (wo == null)
                return Log(store, command + " " + woIdentifier + ": refused, no such work order", Answer.Failed);
            if (((int?)wo.Attribute("InUse") ?? 0) != 0)
                return Log(store, command + " " + woIdentifier + ": refused, in use", Answer.Failed);
            string stateId = (string)store.Root.Attribute("StateAttribute");
            string state = Value(wo, stateId);
            string[] states = ((string)store.Root.Attribute("States") ?? "").Split(';');
            int at = Array.IndexOf(states, state);
            string next = step == 0 ? (string)store.Root.Attribute("ActiveState") : at < 0 ? null : states.ElementAtOrDefault(at + step);
            if (next == null)
                return Log(store, command + " " + woIdentifier + ": refused in state " + state, Answer.Failed);
            XElement attribute = wo.Elements("Attribute").FirstOrDefault(a => (string)a.Attribute("ID") == stateId);
            if (attribute == null)
                wo.Add(attribute = new XElement("Attribute", new XAttribute("ID", stateId)));
            attribute.SetAttributeValue("Value", next);
            return Log(store, command + " " + woIdentifier + ": " + state + " -> " + next, Answer.OK);
        }

        internal static ESPMPLMClientError Import(string kind, string xml)
        {
            XDocument store = Load();
            if (store == null)
                return Answer.Failed;
            try { return Log(store, kind + ": " + XElement.Parse(xml).Name.LocalName + " imported", Answer.OK); }
            catch (Exception e) { return Log(store, kind + ": refused, " + e.Message, Answer.Failed); }
        }

        internal static ESPMPLMClientError ReportLog(out string reportLog)
        {
            XDocument store = Load();
            reportLog = store == null ? string.Empty : string.Join(Environment.NewLine, store.Root.Elements("Log").Elements("Entry").Select(e => e.Value));
            return store == null ? Answer.Failed : Answer.OK;
        }

        internal static bool Accepts(string userName, string userPassword)
        {
            XDocument store = Load();
            return store != null && store.Root.Elements("Account").Any(a => (string)a.Attribute("Name") == userName && (string)a.Attribute("Password") == userPassword);
        }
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
            return Store.Query(eqlQuery, out eqlData);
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
        public ESPMPLMClientError IsWOInUse(string woIdentifier, ref int refCount) { return Store.InUse(woIdentifier, out refCount); }
        public ESPMPLMClientError IsWOInUse(string woIdentifier, out bool isInUse)
        {
            int refCount;
            ESPMPLMClientError answer = Store.InUse(woIdentifier, out refCount);
            isInUse = refCount != 0;
            return answer;
        }
        public ESPMPLMClientError PromoteWorkOrder(string woIdentifier) { return Store.ChangeState("promote", woIdentifier, 1); }
        public ESPMPLMClientError DemoteWorkOrder(string woIdentifier) { return Store.ChangeState("demote", woIdentifier, -1); }
        public ESPMPLMClientError ActivateWO(string woIdentifier) { return Store.ChangeState("activate", woIdentifier, 0); }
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
        public ESPMPLMClientError ImportChangeManagement(string cmXmlData) { return Store.Import("ImportChangeManagement", cmXmlData); }
        public ESPMPLMClientError ImportChangeManagement(string cmXmlData, bool withPublish) { return Store.Import("ImportChangeManagement", cmXmlData); }
        public ESPMPLMClientError ImportDL(string dlXmlData) { return Store.Import("ImportDL", dlXmlData); }
        public ESPMPLMClientError ImportDL(string dlXmlData, bool withPublish) { return Store.Import("ImportDL", dlXmlData); }
        public ESPMPLMClientError ImportDLWithoutPublish(string dlXmlData) { return Store.Import("ImportDLWithoutPublish", dlXmlData); }
        public ESPMPLMClientError ImportPNConnectiveDevices(string cdXmlData) { return Store.Import("ImportPNConnectiveDevices", cdXmlData); }
    }

    public interface IPLMErrorManager
    {
        ESPMPLMClientError GetReportLog(out string reportLog, object reportType, bool arg1, bool arg2 = false);
    }

    public class TPLMErrorManager : IPLMErrorManager
    {
        public ESPMPLMClientError GetReportLog(out string reportLog, object reportType, bool arg1, bool arg2 = false)
        {
            return Store.ReportLog(out reportLog);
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
            userID = string.Empty;
            clientAppID = 0;
            if (!string.IsNullOrEmpty(userName) && !Store.Accepts(userName, userPassword))
                return Answer.Failed;
            userID = userName ?? string.Empty;
            return Login(out clientAppID);
        }

        public ESPMPLMClientError LoginEx(out int clientAppID, int appType, string appName, string userName, string userPassword, out string errorMessage)
        {
            string userID;
            ESPMPLMClientError answer = Login(out clientAppID, appType, appName, userName, userPassword, out userID);
            errorMessage = answer == Answer.OK ? string.Empty : "unknown user name or wrong password";
            return answer;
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
