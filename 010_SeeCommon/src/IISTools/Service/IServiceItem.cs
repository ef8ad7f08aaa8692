/*
 * Describes one web service instance: its address, folder, physical path, website ID and name, and
 * whether it has an IIS application. It also holds a nullable application state and a
 * ServiceStatus. Every property is settable.
 */
using SeeCommon.IISTools.IIS;

namespace SeeCommon.IISTools.Service
{
    public interface IServiceItem
    {
        string Address { get; set; }

        string ApplicationName { get; set; }

        IISObjectState? AppState { get; set; }

        string FolderName { get; set; }

        bool HasIISApplication { get; set; }

        string PhysicalPath { get; set; }

        long WebsiteID { get; set; }

        string WebsiteName { get; set; }

        ServiceStatus Status { get; set; }
    }
}
