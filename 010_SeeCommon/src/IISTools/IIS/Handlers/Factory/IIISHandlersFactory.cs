/*
 * Creates both the application-pool handler and the service-info handler from the same
 * IServiceItem.
 */
using SeeCommon.IISTools.IIS.Handlers.AppPool;
using SeeCommon.IISTools.IIS.Handlers.ServiceInfo;
using SeeCommon.IISTools.Service;

namespace SeeCommon.IISTools.IIS.Handlers.Factory
{
    public interface IIISHandlersFactory 
    {
        IAppPoolHandler CreateAppPoolHandler(IServiceItem serviceItem);
        IServiceInfoHandler CreateServiceInfoHandler(IServiceItem serviceItem);
    }
}
