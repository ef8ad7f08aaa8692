/*
 * Exposes a service's name and address as read-only strings.
 */
using SeeCommon.IISTools.Service;

namespace SeeCommon.IISTools.IIS.Handlers.ServiceInfo
{
    public interface IServiceInfoHandler 
    {
        string ServiceName { get; }
        string ServiceAddress { get; }
    }
}
