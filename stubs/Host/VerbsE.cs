// Host verbs of SeeCommon (010 + 011) jobs: XML report, API rights, version information, log settings,
// licences (over a licence server that always refuses), IIS tools, work orders, database script text,
// cryptography. The WPF dialogs these jobs sit behind cannot run under Mono; each verb does what the host
// does with the view model or service under the dialog.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using SeeCommon.Handlers;
using SeeCommon.ManageModulesDialog;
using SeeCommon.ProtectionCommon;
using Module = SeeCommon.ProtectionCommon.Module;
using SeeCommon.XmlReport;

namespace HostStandIn
{
    /// <summary>
    /// The host's licence handler: a licence-server stand-in that refuses every request (no key,
    /// no licence data), with the dialog's window settings kept in memory.
    /// </summary>
    public class RefusingLicenceServer : IProtectionInfoLicenseHandler, IManageModulesLicenseHandler, IManageModulesSettings
    {
        public const int Refused = -15;

        public int GetStatus(out string statusXml) { statusXml = null; return Refused; }
        public int GetModuleInfo(int moduleId, out string moduleXml) { moduleXml = null; return Refused; }
        public int GetModulesInfo(out string modulesXml) { modulesXml = null; return Refused; }
        public int Refresh(out string modulesXml) { modulesXml = null; return Refused; }
        public int BorrowLicenses(string requestXml, out Dictionary<string, string> exitCodesMap) { exitCodesMap = new Dictionary<string, string>(); return Refused; }
        public int TakeLicenses(string requestXml, out Dictionary<string, string> exitCodesMap) { exitCodesMap = new Dictionary<string, string>(); return Refused; }
        public int ReturnLicenses(string requestXml, out Dictionary<string, string> exitCodesMap) { exitCodesMap = new Dictionary<string, string>(); return Refused; }
        public string TranslateErrorCode(int errorCode) { return errorCode == Refused ? "The licence server refused the request." : "Error " + errorCode; }

        public string ManageLicensesDialogWindowLayout { get; set; }
        public string ManageLicensesDialogWindowPlacement { get; set; }
        public void Save() { }
    }

    public static partial class Verbs
    {
        /// <summary>
        /// seecommon-report &lt;out.xml&gt; [other-report.xml]: writes a report (messages, a nested
        /// message, a table, the summary), appends the other report if given, saves it and prints
        /// its counts.
        /// </summary>
        public static int seecommon_report(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: seecommon-report <out.xml> [other-report.xml]");
                return 2;
            }
            using (var report = new XmlReport(new MemoryStream(), XmlReportMode.Write))
            {
                report.WriteInformation("Host job started");
                report.Indent();
                report.WriteWarning("A part without a symbol");
                report.Unindent();
                report.WriteStartTable(XmlReportMessageType.Information, "Wires");
                report.WriteTableHeader("Name", "Gauge");
                report.WriteTableRow("W1", "0.5");
                report.WriteEndTable();
                if (args.Length > 1)
                    report.AppendReportFile(args[1]);
                report.Close();
                report.SaveAsXml(args[0]);
                string xml = report.SaveAsString();
                Console.WriteLine("errors: {0}, warnings: {1}, informations: {2}", report.Summary.Errors, report.Summary.Warnings, report.Summary.Informations);
                Console.WriteLine("warning and error messages: " + XmlReportHelper.GetMessageCount(xml, XmlReportMessageType.Warning | XmlReportMessageType.Error));
                Console.WriteLine("saved: " + args[0]);
            }
            return 0;
        }

        /// <summary>
        /// seecommon-api-rights &lt;methods.xml&gt; &lt;rights.xml&gt; &lt;method&gt; [argument value]: loads the
        /// API methods definition and the user's SAC rights and answers whether the method may run.
        /// </summary>
        public static int seecommon_api_rights(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: seecommon-api-rights <methods.xml> <rights.xml> <method> [argument value]");
                return 2;
            }
            var check = new SeeCommon.SeeAPIRightCheck.SeeAPIRightCheckImpl();
            check.Init(File.ReadAllText(args[0]), File.ReadAllText(args[1]));
            bool allowed = args.Length > 4 ? check.Query(args[2], args[3], args[4]) : check.Query(args[2]);
            Console.WriteLine("roles: " + string.Join(", ", check.GetRoles()));
            Console.WriteLine(args[2] + (allowed ? " allowed" : " refused"));
            var holder = new SeeCommon.SACTools.SACUserRightsHolder();
            if (holder.Initialize(File.ReadAllText(args[1])))
                Console.WriteLine("user: " + holder.UserName + " (" + holder.LicenseGroupName + ")");
            return allowed ? 0 : 1;
        }

        /// <summary>
        /// seecommon-version &lt;file&gt; [sign]: reads a Version.xml (2.00) or Business_Version_Info.xml
        /// (3.00) after checking its signature; with "sign" the file is signed first (the signing
        /// tool's part, through SeeCommon's internal VersionInfoHandler).
        /// </summary>
        public static int seecommon_version(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: seecommon-version <file> [sign]");
                return 2;
            }
            if (args.Length > 1 && args[1] == "sign")
            {
                Type handlerType = typeof(SeeCommon.BusinessVersionInfoEx.BusinessVersionInfo).Assembly.GetType("SeeCommon.BusinessVersionInfoEx.VersionInfoHandler");
                object handler = Activator.CreateInstance(handlerType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { false }, null);
                handlerType.GetMethod("Load").Invoke(handler, new object[] { args[0] });
                handlerType.GetMethod("SignFile").Invoke(handler, null);
                Console.WriteLine("signed");
            }
            string name, version, patch, build;
            try
            {
                new SeeCommon.BusinessVersionInfoEx.BusinessVersionInfo().GetVersionInformations(args[0], out name, out version, out patch, out build);
            }
            catch (Exception ex)
            {
                Console.WriteLine("refused: " + ex.Message);
                return 1;
            }
            Console.WriteLine("name: {0}, version: {1}, patch: {2}, build: {3}", name, version, patch, build);
            return 0;
        }

        /// <summary>
        /// seecommon-log-settings &lt;config.xml&gt; [application-version]: loads a log configuration into
        /// the log settings view model, sets the version if given, checks it, prints the configuration
        /// it gives back and hands that to SeeLog (a local logger), printing the levels it logs at.
        /// </summary>
        public static int seecommon_log_settings(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: seecommon-log-settings <config.xml> [application-version]");
                return 2;
            }
            var vm = new SeeCommon.SeeLogSettingsCtrl.SeeLogConfigViewModel();
            if (!vm.SetData(File.ReadAllText(args[0])))
            {
                Console.WriteLine("configuration refused");
                return 1;
            }
            if (args.Length > 1)
                vm.ApplicationVersion = args[1];
            Console.WriteLine("settings " + (vm.CheckSettings() ? "complete" : "incomplete"));
            string xml = vm.GetData();
            Console.WriteLine(xml);
            // A local logger made from the configuration logs only at the levels its targets take.
            var logger = SeeLog.SeeLogger.SeeLoggerInitLocalXML(xml);
            var levels = Enum.GetValues(typeof(SeeLog.SeeLogger.ELogLevel)).Cast<SeeLog.SeeLogger.ELogLevel>().Where(logger.IsLevelEnabled).ToList();
            Console.WriteLine(levels.Count > 0 ? "SeeLog logs at: " + string.Join(", ", levels) : "SeeLog logs nothing with it");
            return levels.Count > 0 ? 0 : 1;
        }

        /// <summary>
        /// seecommon-licences [modules.xml]: opens the manage-licences view model over the host's
        /// licence handler (a licence server that refuses) and prints what the dialog shows; with a
        /// modules list file, prints its modules and the borrow request the dialog would send.
        /// </summary>
        public static int seecommon_licences(string[] args)
        {
            var server = new RefusingLicenceServer();
            var vm = new ManageLicensesViewModel(server, server, new RequestHandler(), new NoCursor(), new SeeCommon.ManageModulesDialog.Factory.ViewModelFactory());
            vm.Loaded();
            Console.WriteLine("error shown: " + vm.IsErrorMsgVisible);
            Console.WriteLine(vm.ErrorMsg);
            if (args.Length > 0)
            {
                ModulesList list = new XmlSerializer().Deserialize<ModulesList>(File.ReadAllText(args[0]));
                var modules = new List<Module>();
                if (list.Bundle != null)
                    modules.Add(list.Bundle);
                if (list.Modules != null)
                    modules.AddRange(list.Modules.List);
                foreach (Module m in modules)
                    Console.WriteLine("{0} {1}: {2}, {3}, {4}", m.IsBundle ? "bundle" : "module", m.Name, m.Type, m.GetLevel(), m.Present ? m.GetExpirationDate() : "not available");
                Console.WriteLine(new RequestHandler().PrepareBorrowRequest(modules, DateTime.Now.AddDays(7)));
            }
            return 0;
        }

        // The WPF wait cursor cannot be set under Mono.
        class NoCursor : ICursorHandler
        {
            public bool WaitingCursor { get; set; }
        }

        /// <summary>
        /// seecommon-iis &lt;root-folder&gt; &lt;service-name&gt; [port]: over the in-memory IIS stand-in (one
        /// process), creates a service instance from the root folder's _default template with a new
        /// https site, lists it, stops/starts/recycles its pool (IISManager), updates and deletes it.
        /// </summary>
        public static int seecommon_iis(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: seecommon-iis <root-folder> <service-name> [port]");
                return 2;
            }
            // The root folder dialog hands in a full path.
            string root = Path.GetFullPath(args[0]);
            var repository = new SeeCommon.IISTools.Service.ServiceRepository(new SeeCommon.IISTools.Files.FilesManager(root), new SeeCommon.IISTools.Service.ServiceItemFactory());
            // What the user enters in the create-service dialog, which takes it only when CanOK agrees.
            var dialog = SeeCommon.IISTools.CreateServiceDlg.CreateServiceViewModel.Create(true, repository.RootFolderPath, null);
            dialog.ApplicationName = args[1];
            dialog.CreateIISApplication = true;
            dialog.CreationData.CreationMode = SeeCommon.IISTools.Service.ServiceCreationMode.CreateNewWebSite;
            dialog.CreationData.WebsiteName = args[1] + " Site";
            dialog.CreationData.WebsitePhysicalPath = root;
            dialog.CreationData.IPAddress = "*";
            dialog.CreationData.PortNumber = args.Length > 2 ? int.Parse(args[2]) : 8443;
            if (!dialog.CanOK())
            {
                Console.WriteLine("the create-service dialog refuses it");
                return 1;
            }
            dialog.OK();
            string folder = repository.CreateService(dialog.CreationData);
            Console.WriteLine("created: " + folder);
            foreach (var item in repository.GetServicesList())
                Console.WriteLine("listed: {0} {1} {2} {3}", item.FolderName, item.Status, item.AppState, item.Address);
            var service = repository.GetServicesList().Single(s => s.FolderName == args[1]);
            SeeCommon.IISTools.IIS.IISManager.StopApplicationPool(service.PhysicalPath);
            Console.WriteLine("stopped: " + SeeCommon.IISTools.IIS.IISManager.GetApplicationState(service.PhysicalPath));
            SeeCommon.IISTools.IIS.IISManager.StartApplicationPool(service.PhysicalPath);
            Console.WriteLine("started: " + SeeCommon.IISTools.IIS.IISManager.GetApplicationState(service.PhysicalPath));
            SeeCommon.IISTools.IIS.IISManager.RecycleApplicationPool(service.PhysicalPath);
            Console.WriteLine("recycled: " + SeeCommon.IISTools.IIS.IISManager.GetApplicationState(service.PhysicalPath));
            repository.UpdateService(service, false);
            Console.WriteLine("updated: " + repository.GetServicesList().Single(s => s.FolderName == args[1]).Status);
            repository.DeleteService(service, true);
            Console.WriteLine("deleted: " + !Directory.Exists(folder));
            return 0;
        }

        /// <summary>
        /// seecommon-workorder &lt;eql-query&gt; [work-order [promote|demote|activate]]: wraps the query as
        /// the selection dialog does, connects the 4800 client to the SPM/PLM server stand-in (the store
        /// SEE_SPMPLM_STORE names), runs the query, checks whether the work order is in use, and gives it
        /// the lifecycle command; after a command the query runs again and the server's report log is printed.
        /// </summary>
        public static int seecommon_workorder(string[] args)
        {
            if (args.Length < 1 || (args.Length > 2 && !new[] { "promote", "demote", "activate" }.Contains(args[2])))
            {
                Console.Error.WriteLine("usage: seecommon-workorder <eql-query> [work-order [promote|demote|activate]]");
                return 2;
            }
            string query = SeeCommon.TEQLHelper.WrapEQLQuery(args[0]);
            Console.WriteLine(query);
            var client = new SeeWOSelection.TSeeSPMPLMClient4800();
            bool registered;
            if (!client.Connect(1, out registered))
            {
                Console.WriteLine("connection failed, registered: " + registered);
                return 1;
            }
            try
            {
                string data;
                if (!client.ExecuteEQLQuery(query, SeeWOSelection.SeeSPMPLMDomain.ePLMDC_Systems, out data))
                {
                    Console.WriteLine("query failed");
                    return 1;
                }
                Console.WriteLine("query answered:" + Environment.NewLine + System.Xml.Linq.XElement.Parse(data));
                if (args.Length < 2)
                    return 0;
                bool inUse;
                if (!client.IsWorkOrderInUse(args[1], out inUse))
                {
                    Console.WriteLine(args[1] + ": in-use check failed");
                    return 1;
                }
                Console.WriteLine(args[1] + (inUse ? " in use" : " free"));
                if (args.Length < 3)
                    return 0;
                bool done = args[2] == "promote" ? client.PromoteWorkOrder(args[1]) : args[2] == "demote" ? client.DemoteWorkOrder(args[1]) : client.ActivateWO(args[1]);
                Console.WriteLine(args[2] + " " + args[1] + (done ? ": done" : ": refused"));
                string log;
                if (client.GetReportLog(0, out log))
                    Console.WriteLine("report log:" + Environment.NewLine + log);
                if (!done)
                    return 1;
                if (client.ExecuteEQLQuery(query, SeeWOSelection.SeeSPMPLMDomain.ePLMDC_Systems, out data))
                    Console.WriteLine("query answered:" + Environment.NewLine + System.Xml.Linq.XElement.Parse(data));
                return 0;
            }
            finally
            {
                client.Disconnect();
            }
        }

        // The application's script builder: its own CREATE DATABASE and table text, the rest from SeeCommon.
        class HostDbScriptBuilder : SeeCommon.DatabaseCreation.Models.Abstract.DbScriptBuilderBase
        {
            public override void CreateEmptyDb(string databaseName) { Append("CREATE DATABASE [" + databaseName.Replace("]", "]]") + "]"); }
            public override void CreateEmptyDbStructure(string databaseName) { Append("CREATE TABLE [PROJECTS] ([ID] INT NOT NULL PRIMARY KEY, [NAME] NVARCHAR(255))"); }
        }

        /// <summary>
        /// seecommon-db-script &lt;database&gt; &lt;login&gt; [out.sql]: builds the database creation script
        /// text (database, structure, Windows login and user, owner) and prints or saves it.
        /// </summary>
        public static int seecommon_db_script(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: seecommon-db-script <database> <login> [out.sql]");
                return 2;
            }
            var builder = new HostDbScriptBuilder();
            builder.CreateEmptyDb(args[0]);
            builder.UseDatabase(args[0]);
            builder.CreateEmptyDbStructure(args[0]);
            builder.CreateLogin(args[1]);
            builder.CreateUser(args[1]);
            builder.SetOwner(args[1], args[0]);
            string script = builder.GenerateDbScript();
            if (args.Length > 2)
            {
                File.WriteAllText(args[2], script);
                Console.WriteLine("saved: " + args[2]);
            }
            else
                Console.Write(script);
            return 0;
        }

        /// <summary>
        /// seecommon-crypt &lt;text&gt;: protects the text for the current user and opens it again.
        /// </summary>
        public static int seecommon_crypt(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: seecommon-crypt <text>");
                return 2;
            }
            var crypto = new SeeCommon.Cryptography.CryptographyHandler();
            byte[] secret = crypto.EncryptString(args[0]);
            Console.WriteLine("protected: " + Convert.ToBase64String(secret));
            Console.WriteLine("opened: " + crypto.DecryptString(secret));
            return 0;
        }

        /// <summary>
        /// seecommon-about &lt;about.xml&gt; [lcid]: the about dialog's data composed from an About XML file
        /// (checked against its XSD) and the host's paths, as the dialog's view model gets it.
        /// </summary>
        public static int seecommon_about(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: seecommon-about <about.xml> [lcid]");
                return 2;
            }
            WpfTypeShim.Install();
            return SeeCommonWpfShimVerbs.About(args);
        }

        /// <summary>
        /// seecommon-format &lt;definition.xml&gt; &lt;text&gt; &lt;counter&gt;...: reads a wire-format definition,
        /// writes it back and reads that again, then generates one name per counter (text blocks
        /// get the text, the cable order block the counter).
        /// seecommon-format -edit &lt;definitions.xml&gt; [format.xml]: opens the format editor with the
        /// block definitions and the format (none: a new one) and prints the format it gives back.
        /// </summary>
        public static int seecommon_format(string[] args)
        {
            if (args.Length >= 2 && args[0] == "-edit")
            {
                WpfTypeShim.Install();
                return SeeCommonWpfShimVerbs.FormatEdit(args);
            }
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: seecommon-format <definition.xml> <text> <counter>...");
                Console.Error.WriteLine("       seecommon-format -edit <definitions.xml> [format.xml]");
                return 2;
            }
            WpfTypeShim.Install();
            return SeeCommonWpfShimVerbs.Format(args);
        }

        /// <summary>
        /// seecommon-protection [settings.xml | -flex server]: 010's protection settings view model over
        /// the refusing licence server: loads the settings (SetData) or selects a FLEX server, checks
        /// them and prints the XML (GetData).
        /// </summary>
        public static int seecommon_protection(string[] args)
        {
            WpfTypeShim.Install();
            return SeeCommonWpfShimVerbs.Protection(args);
        }
    }

    /// <summary>
    /// The about, format definition and protection settings jobs: their classes name WPF types, so they
    /// run from here, after the WPF type shim is installed.
    /// </summary>
    internal static class SeeCommonWpfShimVerbs
    {
        internal static int About(string[] args)
        {
            SeeCommon.AboutDialogEx.Builder.AboutDialogComposer composer;
            try
            {
                composer = (SeeCommon.AboutDialogEx.Builder.AboutDialogComposer)new SeeCommon.AboutDialogEx.Builder.Factory.AboutDialogComposerFactory().CreateAboutDialogComposer(args[0]);
            }
            catch (System.Xml.Schema.XmlSchemaValidationException e)
            {
                Console.WriteLine("refused: " + e.Message);
                return 1;
            }
            if (args.Length > 1)
                composer.SetLanguage(int.Parse(args[1]));
            var data = composer.AddLegalRightsFilePath("Legal.rtf").AddEndUserLicenseAgreementFilePath("EULA.rtf")
                .AddEnclosedLicensesDirectoryPath("Licenses").AddProtectionInformation().GenerateData();
            Console.WriteLine("language: " + (data.Language != null ? data.Language.Name : "(current)"));
            Console.WriteLine("EULA: " + data.EndUserLicenseAgreementFilePath);
            Console.WriteLine("legal rights: " + data.LegalRightsFilePath);
            Console.WriteLine("enclosed licences: " + data.EnclosedLicensesDirectoryPath);
            Console.WriteLine("protection information: " + data.IsProtectionInformationAvailable);
            Console.WriteLine("elements: " + data.Elements.Count);
            return 0;
        }

        /// <summary>The host's data for names: text blocks get the text, the cable order block the counter.</summary>
        private class FormatData : SeeCommon.FormatDefinition.IFormatDataProvider
        {
            public string Text;
            public int Counter;
            public object GetValue(string blockName, Dictionary<string, object> parameters)
            {
                if (parameters.ContainsKey("Free Text")) return Text;
                if (parameters.ContainsKey("Translate Counter")) return Counter;
                return null;
            }
        }

        internal static int Format(string[] args)
        {
            string definition = File.ReadAllText(args[0]);
            // TXMLBlockReader/Writer are internal (the format window uses them); reached by reflection.
            Assembly seeCommon = typeof(SeeCommon.FormatDefinition.NameGenerator).Assembly;
            MethodInfo read = seeCommon.GetType("SeeCommon.FormatDefinition.TXMLBlockReader").GetMethod("ReadBlocksFromFile");
            MethodInfo write = seeCommon.GetType("SeeCommon.FormatDefinition.TXMLBlockWriter").GetMethod("WriteFileFromBlocks");
            var blocks = (System.Collections.IList)read.Invoke(null, new object[] { definition, true });
            Console.WriteLine("blocks: " + blocks.Count);
            if (blocks.Count == 0)
            {
                Console.WriteLine("refused: not a valid format definition");
                return 1;
            }
            var written = ((System.Xml.XmlDocument)write.Invoke(null, new object[] { blocks })).OuterXml;
            var again = (System.Collections.IList)read.Invoke(null, new object[] { written, true });
            Console.WriteLine("written and read again: " + again.Count + " blocks");
            Console.WriteLine(written);
            var data = new FormatData { Text = args[1] };
            var generator = new SeeCommon.FormatDefinition.NameGenerator(data, written);
            for (int i = 2; i < args.Length; i++)
            {
                data.Counter = int.Parse(args[i]);
                string name;
                Console.WriteLine(args[i] + " -> " + (generator.GenerateName(out name) ? name : "(no name)"));
            }
            return 0;
        }

        internal static int FormatEdit(string[] args)
        {
            var editor = new SeeCommon.FormatDefinition.FormatDefinitionEditor(File.ReadAllText(args[1]), args.Length > 2 ? File.ReadAllText(args[2]) : "");
            Console.WriteLine("block definitions: " + editor.BlockCount);
            if (editor.BlockCount == 0)
            {
                Console.WriteLine("refused: not a valid block definition file");
                return 1;
            }
            try
            {
                Console.WriteLine("confirmed: " + editor.ShowDialog(new SeeCommon.FormatDefinition.FormatWindowSetting()));
            }
            catch (Exception e) when (e is MissingMemberException || e is TypeLoadException)
            {
                Console.WriteLine("editor window not shown (WPF can't run under Mono): " + e.GetType().Name);
            }
            Console.WriteLine("format given back: " + (editor.Format ?? "(no block)"));
            return 0;
        }

        /// <summary>The host's protection events: a licence server that refuses every request.</summary>
        private class RefusingProtectionEvents : SeeCommon.ProtectionSettingsCtrl.IEvents
        {
            private static Exception Refusal() { return new InvalidOperationException("The licence server refused the request."); }
            public void GetSoftwareLicenseInfo(bool A_bLocal, out string xml) { throw Refusal(); }
            public void GetSoftwareLicensesList(bool A_bLocal, string encripted_starting_param, out string xml) { throw Refusal(); }
            public void TakeSoftwareLicenses(bool A_bLocal, string encripted_starting_param) { throw Refusal(); }
            public void ReleaseSoftwareLicenses(bool A_bLocal, string encripted_starting_param) { throw Refusal(); }
            public void TestConnection() { throw Refusal(); }
            public void TestPerformance() { throw Refusal(); }
        }

        internal static int Protection(string[] args)
        {
            var vm = new SeeCommon.ProtectionSettingsCtrl.ProtectionSettingsViewModel("HostStandIn", new RefusingProtectionEvents(),
                true, true, false, true, true, false, false);
            if (args.Length >= 2 && args[0] == "-flex")
            {
                var flex = (SeeCommon.ProtectionSettingsCtrl.FLEXServer)vm.AvailableTargets.Find(t => t is SeeCommon.ProtectionSettingsCtrl.FLEXServer);
                flex.ServerName = args[1];
                vm.SelectedItem = flex;
            }
            else if (args.Length >= 1)
                vm.SetData(File.ReadAllText(args[0]));
            Console.WriteLine("targets: " + string.Join(", ", vm.AvailableTargets.Select(t => t.GetType().Name)));
            Console.WriteLine("selected: " + (vm.SelectedItem != null ? vm.SelectedItem.GetType().Name : "(none)"));
            Console.WriteLine("software licence code (refused by the licence server): " + vm.xmlSet.softNet.PCLicID);
            Console.WriteLine("settings complete: " + vm.CheckSettings());
            Console.WriteLine(vm.GetData());
            return 0;
        }
    }
}
