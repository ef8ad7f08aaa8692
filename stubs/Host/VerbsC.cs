// Host verbs of parts 017 (SeeLog), 026 (SeeVRep), 022 (SeeProductsFinder) and 018 (SeeNativeManagedExchange).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using SeeLog;
using SeeProductsFinder;
using SeeVRep;

namespace HostStandIn
{
    public static partial class Verbs
    {
        /// <summary>
        /// log-init &lt;config.xml&gt; [message]: initialises SeeLogger from the configuration file, as
        /// the host does at start, and logs the message (default "host started") at each level.
        /// </summary>
        public static int log_init(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: log-init <config.xml> [message]");
                return 2;
            }
            string id = SeeLogger.SeeLoggerInitXML(System.IO.File.ReadAllText(args[0]));
            if (!SeeLogger.IsInitialized)
            {
                Console.WriteLine("configuration refused");
                return 1;
            }
            Console.WriteLine("configuration id: " + id);
            string message = args.Length > 1 ? args[1] : "host started";
            foreach (SeeLogger.ELogLevel level in Enum.GetValues(typeof(SeeLogger.ELogLevel)))
            {
                if (SeeLogger.IsLevelEnabled(level))
                {
                    SeeLogger.Log(level, message, "log_init", "VerbsC.cs");
                    Console.WriteLine("logged at " + level);
                }
            }
            return 0;
        }

        /// <summary>
        /// vrep &lt;command&gt; ...: the ten repository operations of ISeeVRep_1.
        /// </summary>
        public static int vrep(string[] a)
        {
            ISeeVRep_1 rep = new TSeeVRep();
            string cmd = a.Length > 0 ? a[0] : "";
            ESeeVRepErrors result;
            switch (cmd)
            {
                case "create" when a.Length == 3:
                    result = rep.CreateRepositoryFile(a[1], a[2]);
                    break;
                case "add" when a.Length >= 4:
                    result = rep.AddToRepositoryFile(a[1], a[2], a[3], a.Length > 4 ? a[4] : null, a.Length > 5 ? a[5] : null, a.Length > 6 && bool.Parse(a[6]));
                    break;
                case "check" when a.Length == 4:
                    result = rep.SetRepositoryFilePathAndPassword(a[1], a[2]);
                    if (result == ESeeVRepErrors.eOK)
                        result = rep.CheckExistence(a[3]);
                    break;
                case "read" when a.Length == 4:
                    string text;
                    rep.SetRepositoryFilePathAndPassword(a[1], a[2]);
                    result = rep.ReadTextFile(a[3], out text);
                    Console.WriteLine(text);
                    break;
                case "readbin" when a.Length == 4:
                    byte[] bytes;
                    rep.SetRepositoryFilePathAndPassword(a[1], a[2]);
                    result = rep.ReadFile(a[3], out bytes);
                    Console.WriteLine(bytes.Length + " bytes");
                    break;
                case "list" when a.Length >= 3:
                    var files = new List<string>();
                    var folders = new List<string>();
                    result = rep.SetRepositoryFilePathAndPassword(a[1], a[2]);
                    if (result != ESeeVRepErrors.eOK)
                        break;
                    result = rep.GetFilesAndFoldersFromDir(a.Length > 3 ? a[3] : "", ref files, ref folders);
                    folders.ForEach(f => Console.WriteLine(f + "/"));
                    files.ForEach(Console.WriteLine);
                    break;
                case "unpack" when a.Length >= 4:
                    result = rep.UnpackRepositoryFile(a[1], a[2], a[3], a.Length > 4 ? a[4] : null);
                    break;
                case "passwd" when a.Length == 4:
                    result = rep.ChangePassword(a[1], a[2], a[3]);
                    break;
                default:
                    Console.Error.WriteLine("usage: vrep create <repo> <pwd> | add <src> <repo> <pwd> [accepted] [rejected] [overwrite] | check <repo> <pwd> <path>"
                        + " | read|readbin <repo> <pwd> <path> | list <repo> <pwd> [dir] | unpack <repo> <destdir> <pwd> [filter] | passwd <repo> <old> <new>");
                    return 2;
            }
            Console.WriteLine(result);
            return result == ESeeVRepErrors.eOK ? 0 : 1;
        }

        /// <summary>
        /// msi-install &lt;ProductCode&gt; &lt;UpgradeCode&gt; [Name=Value ...]: registers an installed product
        /// in the Windows Installer stand-in (what msiexec does). msi-remove &lt;ProductCode&gt; removes it.
        /// </summary>
        public static int msi_install(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: msi-install <{ProductCode}> <{UpgradeCode}> [Name=Value ...]");
                return 2;
            }
            Msi.Installer.InstallProduct(args[0], args[1], args.Skip(2).Select(p => p.Split(new[] { '=' }, 2)).ToDictionary(p => p[0], p => p.Length > 1 ? p[1] : ""));
            Console.WriteLine("installed " + args[0]);
            return 0;
        }

        public static int msi_remove(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: msi-remove <{ProductCode}>");
                return 2;
            }
            Msi.Installer.RemoveProduct(args[0]);
            Console.WriteLine("removed " + args[0]);
            return 0;
        }

        /// <summary>
        /// spf-catalogue &lt;SeeProductsFinder.xml&gt;: puts the catalogue into the products finder's
        /// repository under the common application data folder (the installers' part).
        /// </summary>
        public static int spf_catalogue(string[] args)
        {
            if (args.Length != 1 || Path.GetFileName(args[0]) != "SeeProductsFinder.xml")
            {
                Console.Error.WriteLine("usage: spf-catalogue <path/SeeProductsFinder.xml>");
                return 2;
            }
            var asm = typeof(IProductsFinder).Assembly;
            string password = new ResourceManager("SeeProductsFinder.Resources.Resource", asm).GetString("SeeVRepRepoPassword");
            object settings = asm.GetType("SeeProductsFinder.Properties.Settings").GetProperty("Default").GetValue(null);
            string repo = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
                + (string)settings.GetType().GetProperty("ConfigurationFilePath").GetValue(settings);
            Directory.CreateDirectory(Path.GetDirectoryName(repo));

            ISeeVRep_1 rep = new TSeeVRep();
            ESeeVRepErrors result = System.IO.File.Exists(repo) ? ESeeVRepErrors.eOK : rep.CreateRepositoryFile(repo, password);
            if (result == ESeeVRepErrors.eOK)
                result = rep.AddToRepositoryFile(args[0], repo, password, null, null, true);
            Console.WriteLine(repo + ": " + result);
            return result == ESeeVRepErrors.eOK ? 0 : 1;
        }

        /// <summary>
        /// find-product &lt;family&gt; &lt;version|-&gt; &lt;Empty|x86|x64|any&gt; &lt;eIsEqual|eLowerThan|...|eHighest|eLowest&gt; [productNumber]:
        /// IProductsFinder.GetInfo3, printing the result and the products' properties XML.
        /// </summary>
        public static int find_product(string[] args)
        {
            if (args.Length < 4)
            {
                Console.Error.WriteLine("usage: find-product <family> <version|-> <Empty|x86|x64|any> <" + string.Join("|", Enum.GetNames(typeof(EProdNumberComparison))) + "> [productNumber]");
                return 2;
            }
            string xml = "";
            EResult result = ProductsManager.GetFinderService().GetInfo3(args[0], args[1] == "-" ? null : args[1],
                (ECPUArchitecture)Enum.Parse(typeof(ECPUArchitecture), args[2]), (EProdNumberComparison)Enum.Parse(typeof(EProdNumberComparison), args[3]),
                ref xml, args.Length > 4 ? args[4] : null);
            Console.WriteLine(result);
            Console.WriteLine(xml);
            return result == EResult.eOK ? 0 : 1;
        }

        /// <summary>
        /// install-location &lt;family&gt; &lt;version&gt;: SeeNativeManagedExchange.SEEProductFinder.GetInstallLocation,
        /// as the native host calls it.
        /// </summary>
        public static int install_location(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: install-location <family> <version>");
                return 2;
            }
            string location = null;
            int result = new SeeNativeManagedExchange.SEEProductFinder(args[0], args[1]).GetInstallLocation(ref location);
            Console.WriteLine(result + " (" + (EResult)result + ") " + location);
            return result;
        }
    }
}
