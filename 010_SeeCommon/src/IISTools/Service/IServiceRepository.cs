/*
 * Declares creation, update, repair and deletion of web service instances under a settable root
 * folder, along with listing and installation validation. CreateService takes a
 * ServiceCreationData and returns a string.
 */
using System.Collections.Generic;

namespace SeeCommon.IISTools.Service
{
    public enum ServiceCreationMode
    {
        UseExistingWebSite,
        CreateNewWebSite,
        /// <summary>
        /// AddToExistingSite has the same value as UseExistingWebSite. The two compare equal, and a
        /// switch cannot list both as separate cases.
        /// </summary>
        AddToExistingSite = UseExistingWebSite
    }

    public enum ServiceStatus
    {
        Ok,
        NeedsUpdate,
        NeedsRepair,
        /// <summary>
        /// Regular is an alias of Ok, so the two cannot be told apart at run time.
        /// </summary>
        Regular = Ok
    }

    public interface IServiceRepository
    {
        #region properties

        string RootFolderPath { get; set; }

        #endregion

        #region methods

        string CreateService(ServiceCreationData creationData);

        void UpdateService(IServiceItem service, bool preserveSettings);

        void RepairService(IServiceItem service);

        void DeleteAllInstances();

        void DeleteService(IServiceItem service, bool deleteServiceFolder);
        
        List<IServiceItem> GetServicesList();

        void ValidateInstallation();
        
        #endregion
    }
}
