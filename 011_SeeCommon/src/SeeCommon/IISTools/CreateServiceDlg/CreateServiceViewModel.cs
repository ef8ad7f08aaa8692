using System.Collections.Generic;
using System.IO;
using System.Linq;
using DevExpress.Mvvm.POCO;
using SeeCommon.IISTools.IIS;
using SeeCommon.IISTools.Service;
using SeeCommon.Mvvm.Services;

namespace SeeCommon.IISTools.CreateServiceDlg
{
    /// <summary>
    /// The create-service dialog: the new service's name, whether a folder is made for it, and
    /// whether (and where) an IIS application is created: in an existing web site or in a new one.
    /// Result is null until the dialog is closed, then true for OK and false for Cancel.
    /// </summary>
    public class CreateServiceViewModel
    {
        private readonly string rootFolderPath;

        public static CreateServiceViewModel Create(bool createServiceFolder, string rootFolderPath, IIISManager iisManager)
        {
            return ViewModelSource.Create(() => new CreateServiceViewModel(createServiceFolder, rootFolderPath, iisManager));
        }

        public CreateServiceViewModel(bool createServiceFolder, string rootFolderPath, IIISManager iisManager)
        {
            this.rootFolderPath = rootFolderPath;
            CreationData = new ServiceCreationData
            {
                CreateServiceFolder = createServiceFolder,
                CreationMode = ServiceCreationMode.AddToExistingSite
            };
            Websites = iisManager != null ? iisManager.GetWebsitesList() : new List<IISWebsiteInfo>();
            if (Websites.Count > 0)
                CreationData.SelectedWebsiteID = Websites[0].ID;
        }

        public virtual ISeeCurrentWindowService CurrentWindowService { get { return null; } }

        public ServiceCreationData CreationData { get; private set; }

        public List<IISWebsiteInfo> Websites { get; private set; }

        public virtual bool? Result { get; set; }

        public virtual string ApplicationName
        {
            get { return CreationData.ServiceName; }
            set { CreationData.ServiceName = value; }
        }

        public virtual bool CreateIISApplication
        {
            get { return CreationData.CreateIISApplication; }
            set { CreationData.CreateIISApplication = value; }
        }

        public void OK()
        {
            Result = true;
            if (CurrentWindowService != null)
                CurrentWindowService.Close(true);
        }

        /// <summary>
        /// A name is needed; a new folder must not exist yet; a new web site needs a name and a
        /// port; an existing one must be chosen.
        /// </summary>
        public bool CanOK()
        {
            if (string.IsNullOrWhiteSpace(CreationData.ServiceName))
                return false;
            if (CreationData.CreateServiceFolder && !string.IsNullOrEmpty(rootFolderPath) &&
                Directory.Exists(Path.Combine(rootFolderPath, CreationData.ServiceName)))
                return false;
            if (!CreationData.CreateIISApplication)
                return true;
            if (CreationData.CreationMode == ServiceCreationMode.CreateNewWebSite)
                return !string.IsNullOrWhiteSpace(CreationData.WebsiteName) && CreationData.PortNumber > 0;
            return Websites.Any(w => w.ID == CreationData.SelectedWebsiteID);
        }

        public void Cancel()
        {
            Result = false;
            if (CurrentWindowService != null)
                CurrentWindowService.Close(false);
        }
    }
}
