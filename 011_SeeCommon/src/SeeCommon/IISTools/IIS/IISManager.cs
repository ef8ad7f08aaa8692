/*
 * Static helpers that drive IIS through Microsoft.Web.Administration. They read sites and
 * applications, start and stop sites and pools, add and remove applications, create a site with an
 * https binding, and set authentication and SSL. Every public method opens its own ServerManager
 * in a using block. Sites are resolved by numeric id through GetWebsiteByID, and applications by
 * physical path through GetApplication, which searches all sites ignoring case. Methods that
 * change configuration end with CommitChanges, and a missing or ambiguous site or application
 * surfaces as IISConfigurationException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IO = System.IO;

using Microsoft.Web.Administration;
using Microsoft.Win32;
using SeeCommon.Properties;

namespace SeeCommon.IISTools.IIS
{
    public class IISManager
    {
        #region Private methods

        /// <summary>
        /// A missing id raises IISConfigurationException rather than returning null, so callers use
        /// the result without a null check.
        /// </summary>
        private static Site GetWebsiteByID(ServerManager manager, long websiteID)
        {
            if (manager == null)
            {
                throw new ArgumentNullException("manager");
            }

            Site website = manager.Sites.FirstOrDefault(s => s.Id == websiteID);
            if (website == null)
            {
                throw new IISConfigurationException(Resources.Exception_WebsiteNotFound);
            }

            return website;
        }

        /// <summary>
        /// Returns the site owning a virtual directory with this physical path, or null when none
        /// matches. Paths compare as whole strings ignoring case, so c:\sites\docs matches
        /// C:\Sites\Docs but C:\Sites\Docs\ does not.
        /// </summary>
        private static Site GetWebsiteByApplicationPath(string applicationPhysicalPath)
        {
            if (string.IsNullOrWhiteSpace(applicationPhysicalPath))
            {
                throw new ArgumentException("applicationPhysicalPath");
            }

            Site website = null;
            using (ServerManager mngr = new ServerManager())
            {
                try
                {
                    //get all sites -> applications[web and smartdocument] -> virtual directories[for web and smartdocument] where physical path = subdocument physical path
                    website = mngr.Sites
                        .SelectMany(s => s.Applications, (s, app) => new { s, app })
                        .SelectMany(a => a.app.VirtualDirectories, (a, vdir) => new { a, vdir })
                        .Where(a => string.Compare(a.vdir.PhysicalPath, applicationPhysicalPath, true) == 0)
                        .Select(a => a.a.s)
                        .SingleOrDefault();


                }
                catch (InvalidOperationException ex)
                {
                    // SingleOrDefault throws InvalidOperationException when two or more virtual
                    // directories on any sites match; that is reported as a duplicate-path
                    // configuration error.
                    throw new IISConfigurationException(Resources.Exception_MoreThanOneApplicationWithTheSamePathFound, ex);
                }
            }

            return website;

        }

        /// <summary>
        /// Same search as GetWebsiteByApplicationPath but on the caller's manager, so the returned
        /// Application can be edited and committed through it. Returns null when nothing matches;
        /// callers check for that themselves.
        /// </summary>
        private static Microsoft.Web.Administration.Application GetApplication(ServerManager manager, string applicationPhysicalPath)
        {
            if (manager == null)
            {
                throw new ArgumentNullException("manager");
            }
            if (string.IsNullOrWhiteSpace(applicationPhysicalPath))
            {
                throw new ArgumentException("applicationPhysicalPath");
            }

            Microsoft.Web.Administration.Application app = null;
            try
            {
                app = manager.Sites
                .SelectMany(site => site.Applications, (site, a) => new { site, a })
                .SelectMany(a => a.a.VirtualDirectories, (a, vdir) => new { a, vdir })
                .Where(a => string.Compare(a.vdir.PhysicalPath, applicationPhysicalPath, true) == 0)
                .Select(a => a.a.a)
                .SingleOrDefault();
            }
            catch (InvalidOperationException ex)
            {
                throw new IISConfigurationException(Resources.Exception_MoreThanOneApplicationWithTheSamePathFound, ex);
            }

            return app;
        }
        #endregion

        #region State Functions
        /// <summary>
        /// retrieve the system object state for the application
        /// </summary>
        public static IISObjectState? GetApplicationState(string applicationPhysicalPath)
        {
            if (string.IsNullOrWhiteSpace(applicationPhysicalPath))
            {
                throw new ArgumentException("applicationPhysicalPath");
            }

            Microsoft.Web.Administration.ObjectState state = Microsoft.Web.Administration.ObjectState.Unknown;

            using (ServerManager mngr = new ServerManager())
            {
                // The state reported is that of the application's pool, not of the application or
                // its site; an unknown path throws from GetApplicationPool.
                var appPool = GetApplicationPool(mngr, applicationPhysicalPath);

                state = appPool.State;
            }
            // The cast carries ObjectState's numeric value over unchanged.
            return (IISObjectState)state;
        }

        public static IISObjectState? GetWebsiteState(long websiteID)
        {
            Microsoft.Web.Administration.ObjectState state = Microsoft.Web.Administration.ObjectState.Unknown;

            using (ServerManager mngr = new ServerManager())
            {
                // An unknown id throws here instead of yielding a null state.
                Site site = GetWebsiteByID(mngr, websiteID);

                state = site.State;
            }

            return (IISObjectState)state;
        }

        #endregion

        #region Websites list

        /// <summary>
        /// list of websites with applications
        /// </summary>
        public static List<IISWebsiteInfo> GetWebsitesList()
        {
            // the websites list
            List<IISWebsiteInfo> webSites = new List<IISWebsiteInfo>();
            
            using (ServerManager serverManager = new ServerManager())
            {
                foreach (Site site in serverManager.Sites)
                {
                    // IISWebsiteInfo reads the Site in its constructor, so it must be built while
                    // the manager is still open.
                    IISWebsiteInfo websiteInfo = new IISWebsiteInfo(site);
                    webSites.Add(websiteInfo);
                }
            }

            // Groups non-root applications of all sites by lower-cased physical path and keeps
            // groups of two or more; apps at C:\A and c:\a both land under c:\a.
            Dictionary<string, List<IISApplicationInfo>> duplicateApps = webSites.SelectMany(s => s.Applications, (s, app) => new { s, app }).GroupBy(a => a.app.PhysicalPath.ToLower(), a => a.app).Where(g => g.Count() > 1).ToDictionary(x => x.Key, x => x.ToList());
            if (duplicateApps.Count > 0)
            {
                // The check runs after the whole list is built, so the exception carries every
                // duplicate group, not only the first.
                throw new IISConfigurationException(Resources.Exception_MoreThanOneApplicationWithTheSamePathFound, duplicateApps, null);
            }

            // Return the list.
            return webSites;
        }

        
        public static IISWebsiteInfo GetWebsiteInfo(long websiteID)
        {
            IISWebsiteInfo websiteInfo = null;

            using (ServerManager serverManager = new ServerManager())
            {
                // The Site is read into IISWebsiteInfo before the manager is disposed.
                websiteInfo = new IISWebsiteInfo(GetWebsiteByID(serverManager, websiteID));
            }

            return websiteInfo;
        }

        /// <summary>
        /// Lists the other applications, across all sites, that run in the same pool as the
        /// application at this path. Root applications and the application itself are left out, and
        /// the leading slash is dropped, so /Docs becomes Docs.
        /// </summary>
        public static List<string> GetConnectedApplicationsNames(string applicationPhysicalPath)
        {
            if (string.IsNullOrWhiteSpace(applicationPhysicalPath))
            {
                throw new ArgumentException("applicationPhysicalPath");
            }

            List<string> applications = new List<string>();
            using (ServerManager mngr = new ServerManager())
            {
                ApplicationPool appPool = GetApplicationPool(mngr, applicationPhysicalPath);

                foreach (Site site in mngr.Sites)
                {
                    foreach (Application application in site.Applications)
                    {
                        if (appPool.Name == application.ApplicationPoolName && application.Path != "/")
                        {
                            // A non-empty result means this application owns the given physical
                            // path, so only applications with no matching virtual directory are
                            // added.
                            if(string.IsNullOrWhiteSpace(
                                    application.VirtualDirectories.Where(vdir => string.Compare(vdir.PhysicalPath, applicationPhysicalPath, true) == 0)
                                    .Select(vdir=> vdir.PhysicalPath)
                                    .SingleOrDefault()))
                            {
                                applications.Add(application.Path.TrimStart(new char[] { '/' }));
                            }                            
                        }
                    }
                }
            }
            return applications;
        }

        #endregion Websites list

        #region Website functions

        private static string CreateBindingInformation(string IPAddress, int portNumber, string hostName)
        {
            return string.Format("{0}:{1}:{2}", IPAddress, portNumber, hostName);
        }

        public static void StartWebsite(long websiteID)
        {
            using (ServerManager mngr = new ServerManager())
            {
                Site site = GetWebsiteByID(mngr, websiteID);

                // The site is found by id, then taken again from the same collection by its name.
                mngr.Sites[site.Name].Start();
            }
        }

        public static void StopWebsite(long websiteID)
        {
            using (ServerManager mngr = new ServerManager())
            {
                Site site = GetWebsiteByID(mngr, websiteID);

                mngr.Sites[site.Name].Stop();
            }
        }

        public static void RestartWebsite(long websiteID)
        {
            using (ServerManager mngr = new ServerManager())
            {
                Site site = GetWebsiteByID(mngr, websiteID);

                // Stop followed by Start on the same site acts as a restart.
                mngr.Sites[site.Name].Stop();
                mngr.Sites[site.Name].Start();
            }
        }

        #endregion

        #region Application pool functions

        public static void StartApplicationPool(string applicationPhysicalPath)
        {
            using (ServerManager mngr = new ServerManager())
            {
                GetApplicationPool(mngr, applicationPhysicalPath).Start();
            }
        }

        public static void StopApplicationPool(string applicationPhysicalPath)
        {
            using (ServerManager mngr = new ServerManager())
            {
                GetApplicationPool(mngr, applicationPhysicalPath).Stop();
            }
        }

        public static void RecycleApplicationPool(string applicationPhysicalPath)
        {
            using (ServerManager mngr = new ServerManager())
            {
                ApplicationPool pool = GetApplicationPool(mngr, applicationPhysicalPath);

                // A stopped pool is left as it is; a pool in any other state is recycled.
                if (pool.State == ObjectState.Stopped)
                {
                    return;
                }

                pool.Recycle();
            }
        }

       
        /// <summary>
        /// Maps an application path to its pool through the application's ApplicationPoolName;
        /// unlike GetApplication it throws when no application matches.
        /// </summary>
        private static ApplicationPool GetApplicationPool(ServerManager manager, string applicationPhysicalPath)
        {
            if (manager == null)
            {
                throw new ArgumentNullException("manager");
            }
            if (string.IsNullOrWhiteSpace(applicationPhysicalPath))
            {
                throw new ArgumentException("applicationPhysicalPath");
            }

            Microsoft.Web.Administration.Application app = GetApplication(manager, applicationPhysicalPath);

            if (app == null)
            {
                throw new IISConfigurationException(Resources.Exception_ApplicationNotFound);
            }

            return manager.ApplicationPools[app.ApplicationPoolName];
        }
        #endregion

        #region Application management

        /// <summary>
        /// Adds an application named after the folder, running in the site's root pool and enabled
        /// for https only, then commits.
        /// </summary>
        public static void AddApplicationToWebsite(long websiteID, string applicationPhysicalPath)
        {
            if (string.IsNullOrWhiteSpace(applicationPhysicalPath))
            {
                throw new ArgumentException("applicationPhysicalPath");
            }

            using (ServerManager mngr = new ServerManager())
            {
                Site site = GetWebsiteByID(mngr, websiteID);

                // The application name is the last folder of the physical path. C:\Sites\Docs
                // becomes "/Docs". Trailing separators are ignored, so C:\Sites\Docs\ also gives
                // "/Docs".
                string applicationName = IO.Path.GetFileName(applicationPhysicalPath.TrimEnd(IO.Path.DirectorySeparatorChar, IO.Path.AltDirectorySeparatorChar));

                // Two paths ending in the same folder, such as C:\A\Docs and C:\B\Docs, both give
                // /Docs.
                string applicationPath = "/" + applicationName;

                // The new application shares the pool of the site's root application instead of
                // getting one of its own.
                string appPoolName = site.Applications["/"].ApplicationPoolName;

                Microsoft.Web.Administration.Application application = site.Applications.Add(applicationPath, applicationPhysicalPath);

                application.ApplicationPoolName = appPoolName;
                application.EnabledProtocols = "https";

                // None of the edits above reach configuration until this commit.
                mngr.CommitChanges();
            }

        }

        public static void DeleteApplicationFromWebsite(long websiteID, string applicationPhysicalPath)
        {
            if (string.IsNullOrWhiteSpace(applicationPhysicalPath))
            {
                throw new ArgumentException("applicationPhysicalPath");
            }

            using (ServerManager mngr = new ServerManager())
            {
                Site site = GetWebsiteByID(mngr, websiteID);
                // GetApplication searches every site by physical path; websiteID only picks the
                // site whose Applications collection Remove is called on.
                Microsoft.Web.Administration.Application application = GetApplication(mngr, applicationPhysicalPath);
                if (application == null)
                {
                    throw new IISConfigurationException(Resources.Exception_ApplicationNotFound);
                }

                site.Applications.Remove(application);

                mngr.CommitChanges();
            }
        }

        #endregion

        #region Project's website creation

        /// <summary>
        /// Creates or reuses the pool named after the site, creates or reuses the site, adds an
        /// https binding for the IP and port if none has that binding text, commits and returns the
        /// site id.
        /// </summary>
        public static long CreateWebsite(string siteName, string physicalPath, string IPAddress, int portNumber, string certificateStoreName, byte[] certificateHash)
        {
            long id = 0;

            using (ServerManager mngr = new ServerManager())
            {

                // For siteName Docs the pool is named "Docs App Pool".
                string appPoolName = siteName + " App Pool";

                //check for application pool, create it if non-existent
                ApplicationPool pool = mngr.ApplicationPools.Select(p => p).Where(p => p.Name == appPoolName).SingleOrDefault();
                if (pool == null)
                {
                    pool = mngr.ApplicationPools.Add(appPoolName);

                    // These settings apply only to a newly created pool; an existing pool of that
                    // name keeps its own.
                    pool.ManagedRuntimeVersion = "v4.0";
                    pool.ManagedPipelineMode = ManagedPipelineMode.Integrated;
                    pool.ProcessModel.IdentityType = ProcessModelIdentityType.ApplicationPoolIdentity;
                }

                //check for site, create it if non-existent
                Site site = mngr.Sites.Select(p => p).Where(p => p.Name == siteName).SingleOrDefault();
                if (site == null)
                {
                    // Sites.Add gives the site an http binding on portNumber; Clear removes it so
                    // only the binding added below remains. An existing site keeps its physical
                    // path, pool and bindings.
                    site = mngr.Sites.Add(siteName, physicalPath, portNumber);
                    site.Applications["/"].ApplicationPoolName = appPoolName;
                    site.Bindings.Clear();
                }

                //obtain the id
                id = site.Id;

                // Only BindingInformation is compared, with an empty host, so an existing binding
                // on the same IP and port blocks the new one whatever its protocol or certificate.
                if (site.Bindings.Select(p => p).Where(p => p.BindingInformation == CreateBindingInformation(IPAddress, portNumber, string.Empty)).SingleOrDefault() == null)
                {
                    string bindingInformation = CreateBindingInformation(IPAddress, portNumber, string.Empty);
                    // A certificate is attached only when a store name and a non-empty hash are
                    // both given; otherwise the https binding has none.
                    if (!string.IsNullOrWhiteSpace(certificateStoreName) && certificateHash != null && certificateHash.Length > 0)
                    {
                        site.Bindings.Add(bindingInformation, certificateHash, certificateStoreName).Protocol = "https";
                    }
                    else
                    {
                        site.Bindings.Add(bindingInformation, "https");
                    }
                }

                mngr.CommitChanges();
            }

            return id;
        }

        #endregion

        #region SSL/Authentication

        public static void SetWebsiteAuthenticationType(long websiteID, AuthenticationType authenticationType)
        {
            using (ServerManager mngr = new ServerManager())
            {
                Site site = GetWebsiteByID(mngr, websiteID);
                SetAuthenticationType(mngr, site.Name, authenticationType);
            }
        }

        public static void SetApplicationAuthenticationType(long websiteID, string applicationPhysicalPath, AuthenticationType authenticationType)
        {
            using (ServerManager mngr = new ServerManager())
            {
                Site site = GetWebsiteByID(mngr, websiteID);

                Microsoft.Web.Administration.Application application = GetApplication(mngr, applicationPhysicalPath);
                if (application == null)
                {
                    throw new IISConfigurationException(Resources.Exception_ApplicationNotFound);
                }

                // The site name plus the application path gives a location such as Default Web
                // Site/Docs for applicationHost sections.
                string location = site.Name + application.Path;

                SetAuthenticationType(mngr, location, authenticationType);
            }
        }

        /// <summary>
        /// Writes the three authentication sections for this location in applicationHost config so
        /// only the chosen type is enabled; a value other than these three disables all of them. It
        /// commits itself, so callers don't.
        /// </summary>
        private static void SetAuthenticationType(ServerManager manager, string location, AuthenticationType authenticationType)
        {
            Configuration config = manager.GetApplicationHostConfiguration();
            ConfigurationSection anonymSection = config.GetSection("system.webServer/security/authentication/anonymousAuthentication", location);
            ConfigurationSection basicSection = config.GetSection("system.webServer/security/authentication/basicAuthentication", location);
            ConfigurationSection windowsSection = config.GetSection("system.webServer/security/authentication/windowsAuthentication", location);

            anonymSection["enabled"] = authenticationType == AuthenticationType.Anonymous;
            basicSection["enabled"] = authenticationType == AuthenticationType.Basic;
            windowsSection["enabled"] = authenticationType == AuthenticationType.Windows;

            manager.CommitChanges();
        }

        public static void SetSSLRequirement(long websiteID, bool enableSSL)
        {
            using (ServerManager mngr = new ServerManager())
            {
                Site site = GetWebsiteByID(mngr, websiteID);

                // sslFlags is written for the site's own location: Ssl when SSL is required, None
                // otherwise.
                ConfigurationSection access = mngr.GetApplicationHostConfiguration().GetSection("system.webServer/security/access", site.Name);
                if (enableSSL)
                {
                    access["sslFlags"] = "Ssl";
                }
                else
                {
                    access["sslFlags"] = "None";
                }

                mngr.CommitChanges();
            }
        }

        #endregion
    }
}
