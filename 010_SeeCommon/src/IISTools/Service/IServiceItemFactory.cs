/*
 * Creates IServiceItem objects either empty or filled in from separate values plus an
 * IISWebsiteInfo; appState is non-nullable here, although the item's AppState is nullable.
 */
using SeeCommon.IISTools.IIS;

namespace SeeCommon.IISTools.Service
{
    public interface IServiceItemFactory
    {
        IServiceItem CreateInitializedItem(string address, string applicationName, bool hasIisApp, string physicalPath, ServiceStatus status, IISObjectState appState, IISWebsiteInfo site);
        IServiceItem CreateEmptyItem();
    }
}
