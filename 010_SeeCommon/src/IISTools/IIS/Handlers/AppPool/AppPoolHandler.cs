/*
 * Controls the IIS application pool behind one service item, identified by the item's physical
 * path, through the static IISManager. The item's AppState serves as a cached pool state: starting
 * refreshes it afterwards, stopping polls it until the pool reports Stopped, and the state getter
 * returns it without querying IIS.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using SeeCommon.IISTools.Service;

namespace SeeCommon.IISTools.IIS.Handlers.AppPool
{
    internal class AppPoolHandler : IAppPoolHandler
    {
        private readonly IServiceItem serviceItem;

        public AppPoolHandler(IServiceItem serviceItem)
        {

            if (serviceItem == null)
            {
                throw new ArgumentNullException("serviceItem");
            }

            this.serviceItem = serviceItem;
        }

        public int GetApplicationPoolSize()
        {
            return IISManager.GetConnectedApplicationsNames(serviceItem.PhysicalPath).Count;
        }

        public void StartApplicationPool()
        {
            IISManager.StartApplicationPool(serviceItem.PhysicalPath);
            serviceItem.AppState = IISManager.GetApplicationState(serviceItem.PhysicalPath);
        }

        public async Task StopApplicationPoolAsync()
        {
            // Stopping is skipped unless the cached state is Started, so this depends on AppState
            // being current.
            IISObjectState? isState = GetCurrentApplicationPoolState();
            if (isState == null || isState != IISObjectState.Started)
            {
                return;
            }

            IISManager.StopApplicationPool(serviceItem.PhysicalPath);

            await Task.Run(() =>
            {
                var startTime = DateTime.UtcNow;
                // Polls every 10 ms on a pool thread for at most 30 seconds; on timeout it returns
                // normally with AppState still not Stopped.
                while ((DateTime.UtcNow - startTime) < TimeSpan.FromSeconds(30)
                    && serviceItem.AppState != IISObjectState.Stopped)
                {
                    serviceItem.AppState = 
                        IISManager.GetApplicationState(serviceItem.PhysicalPath);
                    Thread.Sleep(10);
                }
            });
        }

        public IISObjectState? GetCurrentApplicationPoolState()
        {
            return serviceItem.AppState;
        }

        public IList<string> GetAllApplicationNamesFromPool()
        {
            return IISManager.GetConnectedApplicationsNames(serviceItem.PhysicalPath);
        }
    }
}
