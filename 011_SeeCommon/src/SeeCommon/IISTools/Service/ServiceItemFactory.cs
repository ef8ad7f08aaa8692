/*
 * Creates IServiceItem instances for ServiceRepository, either blank for the caller to fill in or
 * complete for a folder that has an IIS application.
 */
using SeeCommon.IISTools.IIS;
using System.IO;

namespace SeeCommon.IISTools.Service
{
    public sealed class ServiceItemFactory : IServiceItemFactory
    {
        public IServiceItem CreateEmptyItem()
        {
            return new ServiceItem();
        }

        public IServiceItem CreateInitializedItem(string address,
                                                  string applicationName,
                                                  bool hasIisApp,
                                                  string physicalPath,
                                                  ServiceStatus status,
                                                  IISObjectState appState,
                                                  IISWebsiteInfo site)
        {
            // site must not be null, because its ID and Name are read. FolderName comes from the
            // path: C:\Services\Alpha gives Alpha, while a path ending in a separator gives an
            // empty name. The non-nullable appState goes into the nullable AppState, so
            // initialized items always carry a state.
            return new ServiceItem 
                       {
                           Address         = address,
                           ApplicationName = applicationName,
                           AppState        = appState,                           
                           FolderName      = Path.GetFileName(physicalPath),
                           HasIISApplication = hasIisApp,
                           PhysicalPath    = physicalPath,
                           WebsiteID       = site.ID,
                           WebsiteName     = site.Name,
                           Status          = status
                       };
        }
    }
}
