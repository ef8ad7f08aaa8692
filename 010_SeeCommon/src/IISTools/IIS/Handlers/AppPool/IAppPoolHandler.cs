/*
 * Declares state queries and start and stop control for one application pool. The state is
 * nullable, and stopping is asynchronous while starting is synchronous.
 */
using System.Collections.Generic;
using SeeCommon.IISTools.Service;
using System.Threading.Tasks;

namespace SeeCommon.IISTools.IIS.Handlers.AppPool
{
    public interface IAppPoolHandler 
    {
        IISObjectState? GetCurrentApplicationPoolState();

        IList<string> GetAllApplicationNamesFromPool();

        int GetApplicationPoolSize();

        Task StopApplicationPoolAsync();

        void StartApplicationPool();
    }
}
