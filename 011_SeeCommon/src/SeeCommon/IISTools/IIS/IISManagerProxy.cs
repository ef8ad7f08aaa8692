/*
 * Exposes the static IISManager operations through an instance that implements IIISManager, so
 * code that holds that interface can work against IIS. Every member passes its arguments unchanged
 * to the IISManager method of the same name and returns its result. It adds no state, checks or
 * error handling, so exceptions from IISManager reach the caller as they are. Websites are
 * addressed by numeric ID and applications by the physical path of their folder, the same
 * parameters IISManager takes.
 */
using System.Collections.Generic;

namespace SeeCommon.IISTools.IIS
{
    /// <summary>
    /// No access modifier makes the class internal, so only this assembly can create it; outside
    /// callers see it only as IIISManager.
    /// </summary>
    class IISManagerProxy : IIISManager
    {
        /// <summary>
        /// Adds a new application to the specified web site
        /// </summary>
        public void AddApplicationToWebsite(long websiteID, string applicationPhysicalPath)
        {
            IISManager.AddApplicationToWebsite(websiteID, applicationPhysicalPath);
        }

        public long CreateWebsite(string siteName, string physicalPath, string IPAddress, int portNumber, string certificateStoreName, byte[] certificateHash)
        {
            // Returns the ID that IISManager reports for the new site; callers need this ID for
            // the application, authentication and SSL calls that follow.
            return IISManager.CreateWebsite(siteName, physicalPath, IPAddress, portNumber, certificateStoreName, certificateHash);
        }

        public void DeleteApplicationFromWebsite(long websiteID, string applicationPhysicalPath)
        {
            IISManager.DeleteApplicationFromWebsite(websiteID, applicationPhysicalPath);
        }

        public IISObjectState? GetApplicationState(string applicationPhysicalPath)
        {
            // A null result is passed on as null here, while IISApplicationInfo maps the same null
            // to IISObjectState.NoConnection.
            return IISManager.GetApplicationState(applicationPhysicalPath);            
        }

        public List<string> GetConnectedApplicationsNames(string applicationPhysicalPath)
        {
            return IISManager.GetConnectedApplicationsNames(applicationPhysicalPath);
        }

        public IISWebsiteInfo GetWebsiteInfo(long websiteID)
        {
            return IISManager.GetWebsiteInfo(websiteID);
        }

        public List<IISWebsiteInfo> GetWebsitesList()
        {
            return IISManager.GetWebsitesList();
        }

        public IISObjectState? GetWebsiteState(long websiteID)
        {
            return IISManager.GetWebsiteState(websiteID);
        }

        public void RecycleApplicationPool(string applicationPhysicalPath)
        {
            // The pool is found from the application's physical path, not from a pool name, as in
            // the start and stop calls below.
            IISManager.RecycleApplicationPool(applicationPhysicalPath);
        }

        public void RestartWebsite(long websiteID)
        {
            IISManager.RestartWebsite(websiteID);
        }

        public void SetApplicationAuthenticationType(long websiteID, string applicationPhysicalPath, AuthenticationType authenticationType)
        {
            IISManager.SetApplicationAuthenticationType(websiteID, applicationPhysicalPath, authenticationType);
        }

        public void SetSSLRequirement(long websiteID, bool enableSSL)
        {
            IISManager.SetSSLRequirement(websiteID, enableSSL);
        }

        public void SetWebsiteAuthenticationType(long websiteID, AuthenticationType authenticationType)
        {
            IISManager.SetWebsiteAuthenticationType(websiteID, authenticationType);
        }

        public void StartApplicationPool(string applicationPhysicalPath)
        {
            IISManager.StartApplicationPool(applicationPhysicalPath);
        }

        public void StartWebsite(long websiteID)
        {
            IISManager.StartWebsite(websiteID);
        }

        public void StopApplicationPool(string applicationPhysicalPath)
        {
            IISManager.StopApplicationPool(applicationPhysicalPath);
        }

        public void StopWebsite(long websiteID)
        {
            IISManager.StopWebsite(websiteID);
        }
    }
}
