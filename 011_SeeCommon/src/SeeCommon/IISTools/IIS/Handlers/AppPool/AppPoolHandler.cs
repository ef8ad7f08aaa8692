/*
 * Manages the IIS application pool of one service item, identified by its physical path, and
 * mirrors the pool's state in the item's AppState. Starting the pool updates AppState immediately,
 * while stopping it polls until the pool reports Stopped.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace SeeCommon.IISTools.IIS.Handlers.AppPool {
	internal class AppPoolHandler : IAppPoolHandler {
		private readonly Service.IServiceItem serviceItem;

		public AppPoolHandler (Service.IServiceItem serviceItem) {
			if (serviceItem == null)
				throw new ArgumentNullException(nameof(serviceItem));

			this.serviceItem = serviceItem;
		}

		public Int32 GetApplicationPoolSize () {
			return IISManager.GetConnectedApplicationsNames(serviceItem.PhysicalPath).Count;
		}

		public void StartApplicationPool () {
			IISManager.StartApplicationPool(serviceItem.PhysicalPath);
			serviceItem.AppState = IISManager.GetApplicationState(serviceItem.PhysicalPath);
		}

		/// <summary>
		/// Does nothing unless the cached state is Started. After issuing the stop, it polls on a
		/// pool thread every 10 ms for up to 30 seconds. If the pool never reaches Stopped, it
		/// returns with whichever state it read last.
		/// </summary>
		public async Task StopApplicationPoolAsync () {
			if (GetCurrentApplicationPoolState() != IISObjectState.Started)
				return;

			IISManager.StopApplicationPool(serviceItem.PhysicalPath);
			await Task.Run(() => {
				DateTime dateTime = DateTime.UtcNow;

				while ((DateTime.UtcNow - dateTime) < TimeSpan.FromSeconds(30) && serviceItem.AppState != IISObjectState.Stopped) {
					serviceItem.AppState = IISManager.GetApplicationState(serviceItem.PhysicalPath);
					Thread.Sleep(10);
				}
			});
		}

		/// <summary>
		/// Returns the cached AppState, not a fresh query to IIS.
		/// </summary>
		public IISObjectState? GetCurrentApplicationPoolState () {
			return serviceItem.AppState;
		}

		public IList<String> GetAllApplicationNamesFromPool () {
			return IISManager.GetConnectedApplicationsNames(serviceItem.PhysicalPath);
		}
	}
}
