/*
 * Creates the two handler kinds, each wrapping the given IServiceItem, and returns a new handler
 * instance on every call.
 */
using SeeCommon.IISTools.IIS.Handlers.AppPool;
using SeeCommon.IISTools.IIS.Handlers.ServiceInfo;
using SeeCommon.IISTools.Service;

namespace SeeCommon.IISTools.IIS.Handlers.Factory
{
    public class IISHandlersFactory : IIISHandlersFactory
    {
        public IAppPoolHandler CreateAppPoolHandler(IServiceItem serviceItem)
        {
            return new AppPoolHandler(serviceItem);
        }

        public IServiceInfoHandler CreateServiceInfoHandler(IServiceItem serviceItem)
        {
            return new ServiceInfoHandler(serviceItem);
        }
    }
}
