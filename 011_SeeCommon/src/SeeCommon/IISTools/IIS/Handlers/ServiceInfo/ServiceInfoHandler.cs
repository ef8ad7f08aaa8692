/*
 * Exposes the wrapped item's Address and ApplicationName as the service address and name, reading
 * them from the item on every access.
 */
using SeeCommon.IISTools.Service;

namespace SeeCommon.IISTools.IIS.Handlers.ServiceInfo
{
    class ServiceInfoHandler : IServiceInfoHandler
    {
        private IServiceItem serviceItem;

        public ServiceInfoHandler(IServiceItem serviceItem)
        {
            this.serviceItem = serviceItem;
        }

        public string ServiceAddress => serviceItem.Address;

        public string ServiceName => serviceItem.ApplicationName;

    }
}
