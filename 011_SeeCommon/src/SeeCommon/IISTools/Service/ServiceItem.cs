/*
 * Holds the observable state of one service instance as ServiceRepository lists it: its folder,
 * its IIS application if it has one, its website, its URL and its update status. Each setter goes
 * through BindableBase.SetProperty, which stores the value and raises PropertyChanged for the
 * named property when the value changes, so bound views refresh. ServiceItemFactory builds items
 * either empty, for the repository to fill, or fully initialized when an IIS application is found
 * for the folder.
 */
using DevExpress.Mvvm;
using SeeCommon.IISTools.IIS;

namespace SeeCommon.IISTools.Service
{
    /// <summary>
    /// Built-in BindableBase class - base for ViewModels classes - is SELECTED for this implementation, rather than POCO-ish ViewModels,
    /// to make it compatible with existing architectural style: to set every property calling base.SetProperty<>(ref backField, value, (Expression<Func<type_T>>)(()=>this.propertyName)).
    /// </summary>
    public class ServiceItem : BindableBase, IServiceItem
    {
        #region Fields
        /// <summary>
        /// False until an IIS application with the same physical path is found; DeleteService uses
        /// it to decide whether to touch IIS at all.
        /// </summary>
        bool _hasIISApplication;
        ServiceStatus _status;
        string _folderName;
        string _physicalPath;
        /// <summary>
        /// Zero by default; it matters only when HasIISApplication is true, because only then does
        /// DeleteService pass it to IISManager.
        /// </summary>
        long _websiteID;
        string _websiteName;
        string _applicationName;
        /// <summary>
        /// Null when no IIS application was found for the folder; the repository sets it to null
        /// explicitly for folder-only items.
        /// </summary>
        IISObjectState? _appState;
        /// <summary>
        /// HTTPS URL built by the repository from the site's https binding; empty when the site has
        /// no such binding, and left null for folder-only items.
        /// </summary>
        string _address;
        #endregion

        #region Constructor
        public ServiceItem()
        {
            _hasIISApplication = false;
        }
        #endregion

        #region Properties implementation
        public bool HasIISApplication
        {
            get { return _hasIISApplication; }
            set
            {
                base.SetProperty<bool>(ref _hasIISApplication, value, ()=>this.HasIISApplication);
            }
        }

        public ServiceStatus Status
        {
            get { return _status; }
            set
            {
                base.SetProperty<ServiceStatus>(ref _status, value, () => this.Status);
            }
        }

        /// <summary>
        /// Folder name
        /// </summary>
        public string FolderName
        {
            // The last segment of PhysicalPath; the files manager addresses the folder by this
            // name in update and delete calls.
            get { return _folderName; }
            set
            {
                base.SetProperty<string>(ref _folderName, value, () => this.FolderName);
            }
        }

        public string PhysicalPath
        {
            get { return _physicalPath; }
            set
            {
                base.SetProperty<string>(ref _physicalPath, value, () => this.PhysicalPath);
            }
        }

        public long WebsiteID
        {
            get { return _websiteID; }
            set
            {
                base.SetProperty<long>(ref _websiteID, value, () => this.WebsiteID);
            }
        }

        public string WebsiteName
        {
            get { return _websiteName; }
            set
            {
                base.SetProperty<string>(ref _websiteName, value, () => this.WebsiteName);
            }
        }

        public string ApplicationName
        {
            get { return _applicationName; }
            set
            {
                base.SetProperty<string>(ref _applicationName, value, () => this.ApplicationName);
            }
        }

        public IISObjectState? AppState
        {
            get { return _appState; }
            set
            {
                base.SetProperty<IISObjectState?>(ref _appState, value, () => this.AppState);
            }
        }

        public string Address
        {
            get { return _address; }
            set
            {
                base.SetProperty<string>(ref _address, value, () => this.Address);
            }
        }
       #endregion
    }
}
