// Stand-in for Microsoft.Web.Administration (IIS configuration): a plain in-memory IIS. Every
// ServerManager sees the same sites, applications and pools for the life of the process; changes are
// made at once (CommitChanges has nothing left to write). Site ids start at 1; a new site is
// started, a new pool is started.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Web.Administration
{
    public enum ObjectState { Starting = 0, Started = 1, Stopping = 2, Stopped = 3, Unknown = 4 }
    public enum ManagedPipelineMode { Integrated = 0, Classic = 1 }
    public enum ProcessModelIdentityType { LocalSystem = 0, LocalService = 1, NetworkService = 2, SpecificUser = 3, ApplicationPoolIdentity = 4 }

    public abstract class ConfigurationElement
    {
        readonly Dictionary<string, object> attributes = new Dictionary<string, object>();

        public object this[string attributeName]
        {
            // An attribute name that was never set reads as null in this stub, unlike
            // Microsoft.Web.Administration, which throws for an attribute the configuration schema
            // does not define.
            get { object v; return attributes.TryGetValue(attributeName, out v) ? v : null; }
            set { attributes[attributeName] = value; }
        }

        public object GetAttributeValue(string attributeName) { return this[attributeName]; }
        public void SetAttributeValue(string attributeName, object value) { this[attributeName] = value; }
    }

    public class ConfigurationElementCollectionBase<T> : ConfigurationElement, IEnumerable<T> where T : ConfigurationElement
    {
        internal readonly List<T> Items = new List<T>();

        public int Count { get { return Items.Count; } }
        public T this[int index] { get { return Items[index]; } }
        public void Clear() { Items.Clear(); }
        public void Remove(T element) { Items.Remove(element); }
        public IEnumerator<T> GetEnumerator() { return Items.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public sealed class ConfigurationSection : ConfigurationElement { }

    /// <summary>applicationHost.config: one section per path and location.</summary>
    public sealed class Configuration
    {
        internal static readonly Dictionary<string, ConfigurationSection> Sections = new Dictionary<string, ConfigurationSection>(StringComparer.OrdinalIgnoreCase);

        public ConfigurationSection GetSection(string sectionPath) { return GetSection(sectionPath, string.Empty); }

        public ConfigurationSection GetSection(string sectionPath, string locationPath)
        {
            string key = sectionPath + "|" + (locationPath ?? string.Empty);
            ConfigurationSection section;
            // Any section path is accepted here and gets an empty section on first use, while the
            // real library throws for a section the schema does not declare.
            if (!Sections.TryGetValue(key, out section))
                Sections[key] = section = new ConfigurationSection();
            return section;
        }
    }

    public sealed class VirtualDirectory : ConfigurationElement
    {
        public string Path { get; set; }
        public string PhysicalPath { get; set; }
    }

    public sealed class VirtualDirectoryCollection : ConfigurationElementCollectionBase<VirtualDirectory>
    {
        public VirtualDirectory this[string path] { get { return Items.FirstOrDefault(v => v.Path == path); } }

        public VirtualDirectory Add(string path, string physicalPath)
        {
            VirtualDirectory v = new VirtualDirectory { Path = path, PhysicalPath = physicalPath };
            Items.Add(v);
            return v;
        }
    }

    public sealed class Application : ConfigurationElement
    {
        public Application() { VirtualDirectories = new VirtualDirectoryCollection(); EnabledProtocols = "http"; }
        public string Path { get; set; }
        public string ApplicationPoolName { get; set; }
        public string EnabledProtocols { get; set; }
        public VirtualDirectoryCollection VirtualDirectories { get; private set; }
    }

    public sealed class ApplicationCollection : ConfigurationElementCollectionBase<Application>
    {
        public Application this[string path] { get { return Items.FirstOrDefault(a => a.Path == path); } }

        public Application Add(string path, string physicalPath)
        {
            if (Items.Any(a => a.Path == path))
                throw new InvalidOperationException("Cannot add duplicate collection entry of type 'application' with unique key attribute 'path' set to '" + path + "'");
            Application app = new Application { Path = path };
            app.VirtualDirectories.Add("/", physicalPath);
            Items.Add(app);
            return app;
        }
    }

    public sealed class Binding : ConfigurationElement
    {
        public string Protocol { get; set; }
        public string BindingInformation { get; set; }
        public byte[] CertificateHash { get; set; }
        public string CertificateStoreName { get; set; }
    }

    public sealed class BindingCollection : ConfigurationElementCollectionBase<Binding>
    {
        public Binding Add(string bindingInformation, string bindingProtocol)
        {
            Binding b = new Binding { BindingInformation = bindingInformation, Protocol = bindingProtocol };
            Items.Add(b);
            return b;
        }

        public Binding Add(string bindingInformation, byte[] certificateHash, string certificateStoreName)
        {
            Binding b = new Binding { BindingInformation = bindingInformation, Protocol = "https", CertificateHash = certificateHash, CertificateStoreName = certificateStoreName };
            Items.Add(b);
            return b;
        }
    }

    public sealed class Site : ConfigurationElement
    {
        public Site() { Applications = new ApplicationCollection(); Bindings = new BindingCollection(); State = ObjectState.Started; }
        public long Id { get; set; }
        public string Name { get; set; }
        public ObjectState State { get; private set; }
        public ApplicationCollection Applications { get; private set; }
        public BindingCollection Bindings { get; private set; }
        public ObjectState Start() { return State = ObjectState.Started; }
        public ObjectState Stop() { return State = ObjectState.Stopped; }
    }

    public sealed class SiteCollection : ConfigurationElementCollectionBase<Site>
    {
        public Site this[string name] { get { return Items.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase)); } }

        public Site Add(string name, string physicalPath, int port)
        {
            return Add(name, "http", "*:" + port + ":", physicalPath);
        }

        public Site Add(string name, string bindingProtocol, string bindingInformation, string physicalPath)
        {
            if (this[name] != null)
                throw new InvalidOperationException("Cannot add duplicate collection entry of type 'site' with unique key attribute 'name' set to '" + name + "'");
            Site site = new Site { Name = name, Id = Items.Count == 0 ? 1 : Items.Max(s => s.Id) + 1 };
            site.Applications.Add("/", physicalPath);
            site.Bindings.Add(bindingInformation, bindingProtocol);
            Items.Add(site);
            return site;
        }
    }

    public sealed class ApplicationPoolProcessModel : ConfigurationElement
    {
        /// <summary>
        /// Left unset, IdentityType here is LocalSystem, the enum's zero, whereas IIS gives a new
        /// pool ApplicationPoolIdentity by default.
        /// </summary>
        public ProcessModelIdentityType IdentityType { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }

    public sealed class ApplicationPool : ConfigurationElement
    {
        public ApplicationPool() { ProcessModel = new ApplicationPoolProcessModel(); State = ObjectState.Started; ManagedRuntimeVersion = "v4.0"; }
        public string Name { get; set; }
        public string ManagedRuntimeVersion { get; set; }
        public ManagedPipelineMode ManagedPipelineMode { get; set; }
        public ApplicationPoolProcessModel ProcessModel { get; private set; }
        public ObjectState State { get; private set; }
        public int RecycleCount { get; private set; }
        public ObjectState Start() { return State = ObjectState.Started; }
        public ObjectState Stop() { return State = ObjectState.Stopped; }
        public ObjectState Recycle()
        {
            if (State != ObjectState.Started)
                throw new InvalidOperationException("The object identifier does not represent a valid object.");
            RecycleCount++;
            return State;
        }
    }

    public sealed class ApplicationPoolCollection : ConfigurationElementCollectionBase<ApplicationPool>
    {
        public ApplicationPool this[string name] { get { return Items.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)); } }

        public ApplicationPool Add(string name)
        {
            if (this[name] != null)
                throw new InvalidOperationException("Cannot add duplicate collection entry of type 'add' with unique key attribute 'name' set to '" + name + "'");
            ApplicationPool pool = new ApplicationPool { Name = name };
            Items.Add(pool);
            return pool;
        }
    }

    public sealed class ServerManager : IDisposable
    {
        static readonly SiteCollection sites = new SiteCollection();
        static readonly ApplicationPoolCollection pools = new ApplicationPoolCollection();

        public ServerManager() { }
        /// <summary>
        /// The path is ignored; the real constructor reads that applicationHost.config file, while
        /// this one shares the one in-memory server with every other instance.
        /// </summary>
        public ServerManager(string applicationHostConfigurationPath) { }

        public SiteCollection Sites { get { return sites; } }
        public ApplicationPoolCollection ApplicationPools { get { return pools; } }

        public Configuration GetApplicationHostConfiguration() { return new Configuration(); }

        public void CommitChanges() { }

        public void Dispose() { }

        /// <summary>Empties the in-memory IIS (for a fresh run in the same process).</summary>
        public static void Reset()
        {
            sites.Clear();
            pools.Clear();
            Configuration.Sections.Clear();
        }
    }
}
