/*
 * Manages service instances, each a folder under a root folder that may also be published as an
 * IIS application. Disk work goes through the injected IFilesManager and IIS work through the
 * static IISManager, and CreateService and DeleteService combine the two. GetServicesList compares
 * each folder's assembly.xml with that of the "_Default" folder to set its status, and matches
 * folders to IIS applications by physical path. The host name used in service URLs is computed
 * once in the constructor; update, repair and delete-all build on the same listing and file
 * operations.
 */
using SeeCommon.IISTools.Files;
using SeeCommon.IISTools.IIS;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

namespace SeeCommon.IISTools.Service
{
    public class ServiceRepository : IServiceRepository
    {
        #region Fields
        /// <summary>
        /// Lower-case machine name, with the DNS domain added when one is known: machine WEB01 in
        /// domain Office.Lan gives web01.office.lan. Every URL uses this host rather than the host
        /// part of the binding.
        /// </summary>
        protected readonly string _hostName;
        protected IFilesManager _filesManager;
        protected IServiceItemFactory _serviceItemFactory;
        #endregion

        #region Properties
        /// <summary>
        /// Root folder of the service instances, as held by the files manager.
        /// </summary>
        public string RootFolderPath
        {
            get { return _filesManager.RootFolderPath; }
            set
            {
                // The root is held only by the files manager; CreateService combines it with the
                // service name, so it has to be set before services are created.
                _filesManager.RootFolderPath = value;
            }
        }
        #endregion

        #region Constructor
        public ServiceRepository(IFilesManager filesManager, IServiceItemFactory serviceItemFactory)
        {
            if (filesManager == null) throw new ArgumentNullException("filesManager");
            if (serviceItemFactory == null) throw new ArgumentNullException("serviceItemFactory");
            
            _filesManager = filesManager;
            _serviceItemFactory = serviceItemFactory;
            // Computed once, so a domain change after construction does not show up in URLs.
            _hostName = ComputeHostName();
        }
        #endregion

        #region Methods
        private string ComputeHostName()
        {
            string localhostName = Environment.MachineName.ToLowerInvariant();
            string domainName = string.Empty;
            try
            {
                 domainName = IPGlobalProperties.GetIPGlobalProperties().DomainName.ToLowerInvariant();
            }
            // It's possible that there is no Domain name available
            catch { }
            // A missing or whitespace-only domain, including the case where the lookup threw,
            // keeps the bare machine name.
            if (!string.IsNullOrWhiteSpace(domainName))
            {
                localhostName = localhostName + "." + domainName;
            }

            return localhostName;
        }

        /// <summary>
        /// Creates the directory with the given name inside the root folder and copies the default folder contents inside it
        /// </summary>
        /// <returns>The full path of the newly created folder</returns>
        virtual public string CreateService(ServiceCreationData creationData)
        {
            // Computed and returned whether or not anything is created; it has to match the folder
            // the files manager creates from the same ServiceName, so that the IIS application
            // points at the copied content.
            string newFolderPath = Path.Combine(RootFolderPath, creationData.ServiceName);

            if (creationData.CreateServiceFolder)
            {
                // Create the new folder's content
                _filesManager.CreateFolderCopy(creationData.ServiceName);
            }

            // With any mode other than the two checked below, no IIS application is added even
            // when this flag is set.
            if (creationData.CreateIISApplication)
            {
                if (creationData.CreationMode == ServiceCreationMode.AddToExistingSite)
                {
                    // Create IIS application
                    IISManager.AddApplicationToWebsite(creationData.SelectedWebsiteID, newFolderPath);
                }

                if (creationData.CreationMode == ServiceCreationMode.CreateNewWebSite)
                {
                    // The site is created first because the calls that follow need its ID: the
                    // application is then added, anonymous authentication is set on the whole
                    // site, and SSL is required.
                    long websiteID = IISManager.CreateWebsite(creationData.WebsiteName,
                                                              creationData.WebsitePhysicalPath,
                                                              creationData.IPAddress,
                                                              creationData.PortNumber,
                                                              creationData.CertificateStoreName,
                                                              creationData.CertificateHash);
                    IISManager.AddApplicationToWebsite(websiteID, newFolderPath);
                    IISManager.SetWebsiteAuthenticationType(websiteID, AuthenticationType.Anonymous);
                    IISManager.SetSSLRequirement(websiteID, true);
                }
            }

            return newFolderPath;
        }

        /// <summary>
        /// Deletes the specified folder and any IIS applications contained in it
        /// </summary>
        virtual public void DeleteService(IServiceItem service, bool deleteServiceFolder)
        {
            // Folder-only services skip IIS entirely, so their WebsiteID is never used.
            if (service.HasIISApplication)
            {
                if (deleteServiceFolder)
                {
                    // The pool is recycled only when the folder is about to be deleted, which
                    // restarts the worker process for the application before the application and
                    // its files are removed.
                    IISManager.RecycleApplicationPool(service.PhysicalPath);
                }
                
                IISManager.DeleteApplicationFromWebsite(service.WebsiteID, service.PhysicalPath);
            }

            // The folder goes only after any IIS application using it has been removed.
            if (deleteServiceFolder)
            {
                _filesManager.DeleteFolder(service.FolderName);
            }
        }

        /// <summary>
        /// Gets information about all the folders in the root folder, adds an 'Is IIS application' flag
        /// </summary>
        virtual public List<IServiceItem> GetServicesList()
        {
            // Entries keep the order of the files manager's folder list; the default folder is
            // never included.
            List<IServiceItem> servicesList = new List<IServiceItem>();

            // Get all folders in the root folder
            List<string> folders = _filesManager.GetFoldersList();
            List<IISWebsiteInfo> sites = IISManager.GetWebsitesList();

            // Find default folder
            var defaultFolder = folders.Where(path => string.Compare("_Default", Path.GetFileName(path), true) == 0).SingleOrDefault();
            // SingleOrDefault throws InvalidOperationException if more than one folder is named
            // _Default (ignoring case); finding none raises a non-critical configuration
            // exception.
            if (defaultFolder == null)
            {
                throw new ServiceConfigurationException(Properties.Resources.Validation_DefaultFolderNotFound);
            }

            // Read the assembly info from the default folder - this allows to determine which instances need to be updated or not
            IAssemblyInfoFile defaultAssemblyInfo = new AssemblyInfoFile(Path.Combine(defaultFolder, "assembly.xml"));
            // Only schema validation failures become a critical exception here, and other errors
            // from Read propagate unchanged. A damaged default stops the whole listing, because
            // every other folder is measured against it.
            try
            {
                defaultAssemblyInfo.Read();
            }
            catch (System.Xml.Schema.XmlSchemaValidationException e)
            {
                string technicalMessage = Properties.Resources.Validation_InstallationDamagedDefaultInvalidAssemblyXml;
                throw new ServiceConfigurationException(Properties.Resources.Validation_InstallationDamaged, technicalMessage, true, e);
            }

            foreach (string path in folders)
            {
                // An ordinal comparison is enough, since defaultFolder is the same string taken
                // from the same list.
                if (string.Compare(path, defaultFolder) == 0)
                {
                    continue;
                }

                // Create new application entry
                IServiceItem svcItem = _serviceItemFactory.CreateEmptyItem();

                IAssemblyInfoFile assemblyInfo = new AssemblyInfoFile(Path.Combine(path, "assembly.xml"));
                // Starts as Ok and can only change to NeedsRepair or NeedsUpdate below.
                ServiceStatus serviceStatus = ServiceStatus.Ok;

                try
                {
                    assemblyInfo.Read();                        
                }
                catch (System.Xml.Schema.XmlSchemaValidationException)
                {
                    // A folder whose assembly.xml fails schema validation is marked for repair,
                    // and its keys are not compared because Read threw before they were available.
                    serviceStatus = ServiceStatus.NeedsRepair;
                }

                // Keys are compared ignoring case. A differing UpdateKey stops the whole listing
                // with a critical exception that names the folder, while a differing PackageKey or
                // ProductKey only marks the folder NeedsUpdate.
                if (serviceStatus != ServiceStatus.NeedsRepair)
                {
                    // Update key must match the update key of the default folder
                    if (string.Compare(defaultAssemblyInfo.UpdateKey, assemblyInfo.UpdateKey, true) != 0)
                    {
                        string technicalMessage = string.Format(Properties.Resources.Validation_InstallationDamagedInconsistentAssemblyXml,
                                                                Path.GetFileName(path));
                        throw new ServiceConfigurationException(Properties.Resources.Validation_InstallationDamaged, 
                                                                technicalMessage, 
                                                                true);
                    }

                    // needs update
                    //  the package key doesn't match (a newer package is available to copy over)
                    //  or the product key doesn't match (this is different product of even better update of the same product)
                    if (string.Compare(defaultAssemblyInfo.PackageKey, assemblyInfo.PackageKey, true) != 0 ||
                        string.Compare(defaultAssemblyInfo.ProductKey, assemblyInfo.ProductKey, true) != 0)
                    {
                        serviceStatus = ServiceStatus.NeedsUpdate;
                    }
                }

                // Fallback entry for a folder with no IIS application; it is used only when the
                // search below finds nothing.
                svcItem.FolderName = Path.GetFileName(path);
                svcItem.PhysicalPath = path;
                svcItem.HasIISApplication = false;
                svcItem.AppState = null;
                svcItem.Status = serviceStatus;

                // Searches the applications of all sites for one whose root physical path equals
                // this folder, ignoring only case; a trailing backslash on one side, for example,
                // prevents a match. When several applications match, the first in site and
                // application order replaces the fallback.
                var foundSvcItem =
                    sites.SelectMany(site => site.Applications, (site, app) => new { site, app })
                         .Where(a => string.Compare(a.app.PhysicalPath, path, true) == 0)
                         .Select(a =>
                              {
                                  // always pick https
                                  //  This is based on the policy to access the service over https only.
                                  var secureBindingInfo = a.site.Bindings.Where(b => b.Protocol == "https").FirstOrDefault();

                                  // The address comes from the site's first https binding and is
                                  // empty if there is none; the application name is the path
                                  // without slashes, so /Alpha gives Alpha.
                                  return _serviceItemFactory.CreateInitializedItem(
                                                 ComputeApplicationURL(a.app.Path, secureBindingInfo),
                                                 a.app.Path.Trim('/'),
                                                 true,  // hasIISApp
                                                 path, // physicalPath
                                                 serviceStatus,
                                                 a.app.State,
                                                 a.site);
                              }).FirstOrDefault();


                if (foundSvcItem != null)
                    servicesList.Add(foundSvcItem);
                else
                    servicesList.Add(svcItem);
            }
            return servicesList;
        }

        /// <summary>
        /// Deletes all service instances together with their folders
        /// </summary>
        virtual public void DeleteAllInstances()
        {
            // Listing first means that a missing or damaged default folder, or an inconsistent
            // instance, stops the operation before anything is deleted; the default folder itself
            // is not in the list and survives.
            var applications = GetServicesList();

            foreach (var app in applications)
            {
                // Each deletion also removes the folder, and a failure partway through leaves the
                // earlier instances deleted.
                DeleteService(app, true);
            }
        }

        /// <summary>        
        /// </summary>
        /// <param name="service"></param>
        /// <param name="preserveSettings">Settings are only the Web.config file</param>
        virtual public void UpdateService(IServiceItem service, bool preserveSettings)
        {
            // Null means no exclusion set is handed to the files manager.
            HashSet<string> exceptions = null;
            if (preserveSettings)
            {
                exceptions = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                // Matched ignoring case, so a file named web.config is kept as well.
                exceptions.Add("Web.config");
            }
            _filesManager.UpdateFolder(service.FolderName, exceptions, true);
        }

        /// <summary>        
        /// </summary>
        /// <param name="service"></param>
        virtual public void RepairService(IServiceItem service)
        {
            // A repair is an update that keeps settings. Because the call is virtual, a subclass's
            // UpdateService runs here with its own exclusions.
            UpdateService(service, true);
        }

        /// <summary>
        /// Validates the installation.
        /// </summary>        
        virtual public void ValidateInstallation()
        {
            _filesManager.ValidateRootFolder();
        }

        virtual protected string ComputeApplicationURL(string appPath, IISBindingInfo bindingInfo)
        {
            // A site without an https binding gives an empty address.
            if (bindingInfo == null) return string.Empty;

            string url = string.Empty;
            string appName = appPath.Trim('/');
            string hostname = bindingInfo.Information;
            // Binding information has the form address:port:host, so the port is the text between
            // the first and the last colon. For *:443: the colons sit at 1 and 5, which gives
            // Substring(2, 3) = 443.
            string port = hostname.Substring(hostname.IndexOf(':') + 1,
                                             hostname.LastIndexOf(':') - hostname.IndexOf(':') - 1);

            if (port != string.Empty)
            {
                url = string.Format("https://{0}:{1}/{2}", _hostName, port, appName);
            }
            else
            {
                url = string.Format("https://{0}/{1}", _hostName, appName);
            }
            return url;
        }        
        #endregion
    }    
}
