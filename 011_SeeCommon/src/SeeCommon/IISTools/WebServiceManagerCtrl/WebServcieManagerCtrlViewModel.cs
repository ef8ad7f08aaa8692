/*
 * Backs a WPF control that lists the web services under a root folder and lets the user create,
 * delete, start, stop, recycle, update and repair them in IIS. Each command follows the same path:
 * an optional dialog through SeeDialogService, sometimes a Yes/No/Cancel question, then a call to
 * the service repository or the IIS manager. Failures are logged and reported in a message box,
 * and most commands end with RefreshGrid, which clears Services and reloads it from the
 * repository. The Can* methods gate the commands on the selected item, its IIS state and status,
 * valid settings and consultation mode. Consultation mode is assumed whenever WebDataContext is
 * null.
 */
namespace SeeCommon.IISTools.WebServiceManagerCtrl
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Security;
    using System.Windows;
    using DevExpress.Mvvm;
    using DevExpress.Mvvm.POCO;
    using DevExpress.Mvvm.UI;
    using Files;
    using IISTools.CreateServiceDlg;
    using IISTools.DeleteServiceDlg;
    using IISTools.IIS;
    using IISTools.ServiceInstancesDlg;
    using Infrastructure.Abstract;
    using Infrastructure.Concrete;
    using Mvvm.Services;
    using Mvvm.ViewLocator;
    using Service;
    using SeeMessageBox;
    using SeeMessageBox.Mvvm;

    /// <summary>
    /// Instances come from ViewModelSource.Create (DevExpress POCO), which builds a runtime
    /// subclass. In it, virtual properties raise change notifications, public void methods become
    /// commands, and the matching Can* methods act as their CanExecute.
    /// </summary>
    public class WebServcieManagerCtrlViewModel : ViewModelBaseEx
    {

        #region Constructor

        /// <summary>
        /// These dependencies are fixed at construction. The public constructors build concrete
        /// ones, while the internal constructor accepts substitutes.
        /// </summary>
        IServiceRepository serviceRepository;
        IIISManager iisManager;
        ILogger logger;
        IProcess process;

        public static WebServcieManagerCtrlViewModel Create(string rootFolderPath)
        {
            return ViewModelSource.Create(() => new WebServcieManagerCtrlViewModel(rootFolderPath));
        }

        /// <summary>
        /// The same as the single-argument factory, but it uses a WcfServiceRepository whose
        /// SvcName is set to svcFileName.
        /// </summary>
        public static WebServcieManagerCtrlViewModel Create(string rootFolderPath, string svcFileName)
        {
            return ViewModelSource.Create(() => new WebServcieManagerCtrlViewModel(rootFolderPath, svcFileName));
        }

        public WebServcieManagerCtrlViewModel(string rootFolderName) :
            this(new ServiceRepository(new FilesManager(rootFolderName), new ServiceItemFactory()),
            new IISManagerProxy(),
            new SeeLogWrapper(),
            new ProcessWrapper())
        {
        }

        public WebServcieManagerCtrlViewModel(string rootFolderName, string svcFileName) :
            this(new WcfServiceRepository(new FilesManager(rootFolderName), new ServiceItemFactory()) { SvcName= svcFileName },
            new IISManagerProxy(),
            new SeeLogWrapper(),
            new ProcessWrapper())
        {
        }

        /// <summary>
        /// Services starts empty. Nothing is loaded until a command, RefreshGrid or
        /// ChangeRootFolderPath runs.
        /// </summary>
        internal WebServcieManagerCtrlViewModel(IServiceRepository serviceRepository, IIISManager iisManager, ILogger logger, IProcess process)
        {
            this.serviceRepository = serviceRepository;
            this.iisManager = iisManager;
            this.logger = logger;
            this.process = process;

            Services = new ServiceCollection();
            ViewLocator = new SeeCommonViewLocator();
        }
        #endregion

        #region Services

        /// <summary>
        /// Both services are resolved from the service container on every access and may be null
        /// when none is registered. Callers check for null and fall back to cancel or -1.
        /// </summary>
        public virtual ISeeMessageBoxService SeeMessageBoxService { get { return GetService<ISeeMessageBoxService>(); } }
        public virtual ISeeDialogService SeeDialogService { get { return GetService<ISeeDialogService>(); } }

        #endregion

        #region Properties
        public virtual IViewLocator ViewLocator { get; set; }

        public virtual ServiceCollection Services { get; set; }

        public virtual ServiceItem SelectedItem { get; set; }

        /// <summary>
        /// Set by RefreshGrid to true only when at least one loaded item has a status other than
        /// Regular.
        /// </summary>
        public virtual bool ShowMessageColumn { get; set; }

        /// <summary>
        /// Starts true. It is cleared while ValidateInstallation runs and stays false if the
        /// repository's validation throws. While false, AreSettingsValid fails, which disables
        /// creation and refresh and makes RefreshGrid leave the list empty.
        /// </summary>
        private bool isInstallationValid = true;

        #endregion

        #region Public commands

        // Create Service
        public void CreateService()
        {
            // The first argument is true here and false in AddIISApplication. The rest of the
            // command depends only on the dialog's Result and CreationData.
            CreateServiceViewModel vm = CreateServiceViewModel.Create(true, serviceRepository.RootFolderPath, iisManager);
            if (SeeDialogService != null) SeeDialogService.ShowDialog("CreateServiceView", vm, Properties.Resources.CreateServiceView_Title);

            // Only an explicit true continues; null or false ends the command without any change.
            if (vm.Result == null || vm.Result == false) return;

            // folderPath is needed only for the edit step below. On a creation failure the method
            // returns before RefreshGrid, so the list is not reloaded.
            string folderPath = string.Empty;
            try
            {
                folderPath = serviceRepository.CreateService(vm.CreationData);
                ShowMessageBox(Properties.Resources.Message_ServiceInstanceCreatedSuccessfully, MessageBoxButton.OK, EIconType.eIconInformation);
            }
            catch (Exception objEx)
            {
                this.logger.Log(Properties.Resources.Message_ErrorWhileCreatingServiceInstance, objEx);
                ShowMessageBox(Properties.Resources.Message_ErrorWhileCreatingServiceInstance, MessageBoxButton.OK, EIconType.eIconExclamation);
                return;
            }

            RefreshGrid(true);

            // edit new service
            if (vm.CreationData.ConfigureAfterCreate)
            {
                // A new minimal ServiceItem with only PhysicalPath and FolderName set, not the
                // instance just loaded into Services, is what EditNewService subscribers receive.
                ServiceItem createdService = new ServiceItem() { PhysicalPath = folderPath, FolderName = vm.CreationData.ServiceName };
                if (EditNewService != null) EditNewService(this, new EditServiceEventArgs(createdService));
            }
        }

        public bool CanCreateService()
        {
            return AreSettingsValid() && !IsConsultationMode;
        }

        // AddApplication
        public void AddIISApplication()
        {
            // The creation dialog is reused with CreateIISApplication set and ApplicationName
            // filled in from the selected folder. Its CreationData then goes through the same
            // repository CreateService call.
            CreateServiceViewModel vm = CreateServiceViewModel.Create(false, serviceRepository.RootFolderPath, iisManager);
            vm.CreateIISApplication = true;
            // SelectedItem is dereferenced without a check. CanAddIISApplication is what keeps it
            // non-null.
            vm.ApplicationName = this.SelectedItem.FolderName;
            if (SeeDialogService != null) SeeDialogService.ShowDialog("CreateServiceView", vm, string.Format(Properties.Resources.AddIISApplicationView_Title, SelectedItem.FolderName));

            if (vm.Result == null || vm.Result == false) return;

            try
            {
                serviceRepository.CreateService(vm.CreationData);
                ShowMessageBox(Properties.Resources.Message_IISApplicationCreatedSuccessfully, MessageBoxButton.OK, EIconType.eIconInformation);
            }
            catch (Exception objEx)
            {
                this.logger.Log(Properties.Resources.Message_ErrorWhileCreatingIISApplication, objEx);
                ShowMessageBox(Properties.Resources.Message_ErrorWhileCreatingIISApplication, MessageBoxButton.OK, EIconType.eIconExclamation);
            }

            // Unlike CreateService, the grid is reloaded even after a failure.
            RefreshGrid(true);
        }

        public bool CanAddIISApplication()
        {
            return SelectedItem != null && !SelectedItem.HasIISApplication && !IsConsultationMode;
        }

        // Delete Service
        public void DeleteService()
        {
            if (SelectedItem == null) return;

            DeleteServiceViewModel vm = DeleteServiceViewModel.Create(true, SelectedItem.HasIISApplication, SelectedItem.HasIISApplication);
            // Without a dialog service the result is null, which counts as a cancel.
            bool? dialogResult = SeeDialogService?.ShowDialog("DeleteServiceDialog", vm, null);

            if (dialogResult != true) return;

            // result becomes true only when DeleteService returns. Each caught exception is logged
            // and leaves it false, and the flag records whether that exception was an IOException.
            bool ioExceptionOccurred = false;
            bool? result = false;

            try
            {
                serviceRepository.DeleteService(SelectedItem, vm.DeleteFolder);
                result = true;
            }
            catch (UnauthorizedAccessException ex)
            {
                this.logger.Log(ex.Message, ex);
            }
            catch (IOException ex)
            {
                this.logger.Log(ex.Message, ex);
                ioExceptionOccurred = true;
            }
            catch (SecurityException ex)
            {
                this.logger.Log(ex.Message, ex);
            }
            catch (IISConfigurationException ex)
            {
                this.logger.Log(ex.TechnicalMessage, ex);
                // An IIS error shows its own message box here and then the generic deletion
                // message below, so the user sees two boxes.
                HandleIISConfigurationErrors(ex);
            }
            catch (ServiceConfigurationException ex)
            {
                this.logger.Log(ex.TechnicalMessage, ex);
            }

            if (result == false)
            {
                // An IOException selects the folder-specific message, and every other caught
                // failure selects the general one. Exception types not listed above are not caught
                // and leave the method before the refresh.
                string message = ioExceptionOccurred ? Properties.Resources.Message_ErrorWhileDeletingServiceFolder :
                    Properties.Resources.Message_ErrorWhileDeletingService;
                ShowMessageBox(message, MessageBoxButton.OK, EIconType.eIconExclamation);
            }

            RefreshGrid(true);
        }

        public bool CanDeleteService()
        {
            return (SelectedItem != null && !IsConsultationMode);
        }

        // Service State
        public void StartApplication()
        {
            // Lists the other applications connected to this physical path. If there are any, the
            // user must confirm in the instances dialog that shows them; with none, the pool
            // starts without a prompt.
            List<String> instances = iisManager.GetConnectedApplicationsNames(SelectedItem.PhysicalPath);
            if (instances.Count > 0)
            {
                ServiceInstancesViewModel vm = ServiceInstancesViewModel.Create(false);
                vm.InstancesList = instances;
                bool? dialogResult = SeeDialogService?.ShowDialog("ServiceInstancesDialog", vm, string.Format(Properties.Resources.StartWindow_Title, SelectedItem.ApplicationName));
                if (dialogResult != true) return;
            }

            try
            {
                iisManager.StartApplicationPool(SelectedItem.PhysicalPath);
                // Only AppState of the already loaded items is re-read, instead of reloading the
                // whole list.
                RefreshServicesState();
            }
            catch (IISConfigurationException ex)
            {
                this.logger.Log(ex.TechnicalMessage, ex);
                HandleIISConfigurationErrors(ex);
            }
        }

        public bool CanStartApplication()
        {
            // Start is offered only for a stopped IIS application. Stop and Recycle below require
            // the Started state.
            if (SelectedItem != null && SelectedItem.HasIISApplication && SelectedItem.AppState == IISObjectState.Stopped)
                return !IsConsultationMode;

            return false;
        }

        public void StopApplication()
        {
            // The same confirmation flow as StartApplication, using the stop title.
            List<String> instances = iisManager.GetConnectedApplicationsNames(SelectedItem.PhysicalPath);
            if (instances.Count > 0)
            {
                ServiceInstancesViewModel vm = ServiceInstancesViewModel.Create(false);
                vm.InstancesList = instances;
                bool? dialogResult = SeeDialogService?.ShowDialog("ServiceInstancesDialog", vm, string.Format(Properties.Resources.StopWindow_Title, SelectedItem.ApplicationName));
                if (dialogResult != true) return;
            }

            try
            {
                iisManager.StopApplicationPool(SelectedItem.PhysicalPath);
                RefreshServicesState();
            }
            catch (IISConfigurationException ex)
            {
                this.logger.Log(ex.TechnicalMessage, ex);
                HandleIISConfigurationErrors(ex);
            }
        }

        public bool CanStopApplication()
        {
            if (SelectedItem != null && SelectedItem.HasIISApplication && SelectedItem.AppState == IISObjectState.Started)
                return !IsConsultationMode;

            return false;
        }

        public void RecycleApplication()
        {
            // The same confirmation flow as StartApplication, using the recycle title.
            List<String> instances = iisManager.GetConnectedApplicationsNames(SelectedItem.PhysicalPath);
            if (instances.Count > 0)
            {
                ServiceInstancesViewModel vm = ServiceInstancesViewModel.Create(false);
                vm.InstancesList = instances;
                bool? dialogResult = SeeDialogService?.ShowDialog("ServiceInstancesDialog", vm, string.Format(Properties.Resources.RecycleWindow_Title, SelectedItem.ApplicationName));
                if (dialogResult != true) return;
            }

            try
            {
                iisManager.RecycleApplicationPool(SelectedItem.PhysicalPath);
                RefreshServicesState();
            }
            catch (IISConfigurationException ex)
            {
                this.logger.Log(ex.TechnicalMessage, ex);
                HandleIISConfigurationErrors(ex);
            }
        }

        public bool CanRecycleApplication()
        {
            if (SelectedItem != null && SelectedItem.HasIISApplication && SelectedItem.AppState == IISObjectState.Started)
                return !IsConsultationMode;

            return false;
        }

        // Refresh Grid
        public void RefreshGrid()
        {
            // The public command always reports errors in a message box.
            RefreshGrid(true);
        }

        public bool CanRefreshGrid()
        {
            return AreSettingsValid();
        }

        // Extras
        public void RunIISManager()
        {
            try
            {
                // IIS Manager is launched by executable name alone. Only FileNotFoundException is
                // caught; any other exception from process.Start propagates to the caller.
                process.Start(new System.Diagnostics.ProcessStartInfo("InetMgr.exe"));
            }
            catch (FileNotFoundException ex)
            {
                this.logger.Log(Properties.Resources.Message_IISManagerNotFound, ex);
                ShowMessageBox(Properties.Resources.Message_IISManagerNotFound, MessageBoxButton.OK, EIconType.eIconExclamation);
            }
        }

        public void CopyServiceAddress()
        {
            if (SelectedItem == null || string.IsNullOrWhiteSpace(SelectedItem.Address)) return;

            // Nothing is copied when there is no selection or the address is blank, even though
            // CanCopyServiceAddress does not check the address.
            Clipboard.SetDataObject(SelectedItem.Address);
        }

        public bool CanCopyServiceAddress()
        {
            return (SelectedItem != null && SelectedItem.HasIISApplication);
        }

        public void OpenInBrowser()
        {
            if (SelectedItem == null || string.IsNullOrWhiteSpace(SelectedItem.Address)) return;

            try
            {
                // The service address itself is passed as the name to start. Any failure is
                // reported with the exception's own message.
                process.Start(new System.Diagnostics.ProcessStartInfo(SelectedItem.Address));
            }
            catch (Exception ex)
            {
                this.logger.Log(ex.Message, ex);
                ShowMessageBox(ex.Message, MessageBoxButton.OK, EIconType.eIconExclamation);
            }
        }

        public bool CanOpenInBrowser()
        {
            return (SelectedItem != null && SelectedItem.HasIISApplication && !string.IsNullOrWhiteSpace(SelectedItem.Address));
        }

        #endregion

        #region updates

        public void UpdateAllServices()
        {
            // Collects the ApplicationName of every item that needs an update; the command does
            // nothing when there are none.
            IList<string> updateInstances = Services.Where(s => s.Status == ServiceStatus.NeedsUpdate).Select(s => s.ApplicationName).ToList();
            if (updateInstances == null || updateInstances.Count == 0) return;

            // The user picks a subset of the listed names in the instances dialog. Cancelling, a
            // missing dialog service or an empty selection all end the command.
            ServiceInstancesViewModel vm = ServiceInstancesViewModel.Create(true);
            vm.InstancesList = updateInstances;
            bool? dialogResult = SeeDialogService?.ShowDialog("ServiceInstancesDialog", vm, Properties.Resources.UpdateWindow_Title);
            if (dialogResult != true || vm.SelectedInstances == null || vm.SelectedInstances.Count == 0)
                return;

            // Only Yes continues; No and Cancel both abort. Without a message box service
            // ShowMessageBox returns -1, which is not Yes, so the command stops.
            if ((MessageBoxResult)ShowMessageBox(Properties.Resources.Question_DoUpdateServiceInstances,
                    MessageBoxButton.YesNoCancel, EIconType.eIconQuestion) != MessageBoxResult.Yes) return;

            // The names are materialized once with ToList. selectedServices stays lazy and is
            // evaluated inside the try against the current Services.
            IEnumerable<string> selectedInstancesNames = vm.SelectedInstances.Cast<string>().ToList();
            IEnumerable<ServiceItem> selectedServices = Services.Where(s => selectedInstancesNames.Contains(s.ApplicationName));

            try
            {
                // The first failing UpdateService stops the loop. Items before it have already
                // been updated, later ones are skipped, and a single error box covers them all.
                foreach (ServiceItem service in selectedServices) serviceRepository.UpdateService(service, true);
                ShowMessageBox(Properties.Resources.Message_ServiceUpdatedSuccessfully, MessageBoxButton.OK, EIconType.eIconInformation);
            }
            catch (Exception objEx)
            {
                this.logger.Log(Properties.Resources.Message_ErrorWhileUpdatingService, objEx);
                ShowMessageBox(Properties.Resources.Message_ErrorWhileUpdatingService, MessageBoxButton.OK, EIconType.eIconExclamation);
            }

            RefreshGrid(true);
        }

        public bool CanUpdateAllServices()
        {
            return Services.Any(s => s.Status == ServiceStatus.NeedsUpdate) && !IsConsultationMode;
        }

        public void RepairAllServices()
        {
            IList<string> repairInstances = Services.Where(s => s.Status == ServiceStatus.NeedsRepair).Select(s => s.ApplicationName).ToList();
            if (repairInstances == null || repairInstances.Count == 0) return;

            ServiceInstancesViewModel vm = ServiceInstancesViewModel.Create(true);
            vm.InstancesList = repairInstances;
            bool? dialogResult = SeeDialogService?.ShowDialog("ServiceInstancesDialog", vm, Properties.Resources.RepairWindow_Title);
            if (dialogResult != true || vm.SelectedInstances == null || vm.SelectedInstances.Count == 0)
                return;

            if ((MessageBoxResult)ShowMessageBox(Properties.Resources.Question_DoRepairServiceInstances,
                    MessageBoxButton.YesNoCancel, EIconType.eIconQuestion) != MessageBoxResult.Yes) return;

            // Unlike UpdateAllServices, the names are not materialized. The ToString projection
            // reruns for every service tested, so 3 selected names and 10 services mean up to 30
            // conversions.
            IEnumerable<string> selectedInstances = vm.SelectedInstances.Cast<object>().Select(s => s.ToString());
            IEnumerable<ServiceItem> selectedServices = Services.Where(s => selectedInstances.Contains(s.ApplicationName));

            // Stays true unless every RepairService call returns. The catches only log, and the
            // single error box is shown afterwards.
            bool showErrorMessageBox = true;

            try
            {
                // The first exception stops the loop; items before it have already been passed to
                // RepairService.
                foreach (ServiceItem service in selectedServices) serviceRepository.RepairService(service);
                showErrorMessageBox = false;
                ShowMessageBox(Properties.Resources.Message_ServiceRepairedSuccessfully, MessageBoxButton.OK, EIconType.eIconInformation);
            }
            catch (IISConfigurationException ex)
            {
                this.logger.Log(ex.TechnicalMessage, ex);
            }
            catch (ServiceConfigurationException ex)
            {
                this.logger.Log(ex.TechnicalMessage, ex);
            }
            catch (Exception ex)
            {
                this.logger.Log(ex.Message, ex);
            }

            if (showErrorMessageBox)
            {
                ShowMessageBox(Properties.Resources.Message_ErrorWhileRepairingServices, MessageBoxButton.OK, EIconType.eIconExclamation);
            }

            RefreshGrid(true);
        }

        public bool CanRepairAllServices()
        {
            return Services.Any(s => s.Status == ServiceStatus.NeedsRepair) && !IsConsultationMode;
        }

        public void UpdateService()
        {
            // SelectedItem is used without a check, relying on CanUpdateService. The same question
            // text as the bulk update is shown for a single item.
            if ((MessageBoxResult)ShowMessageBox(Properties.Resources.Question_DoUpdateServiceInstances,
                    MessageBoxButton.YesNoCancel, EIconType.eIconQuestion) != MessageBoxResult.Yes) return;

            try
            {
                serviceRepository.UpdateService(SelectedItem, true);
                ShowMessageBox(Properties.Resources.Message_ServiceUpdatedSuccessfully, MessageBoxButton.OK, EIconType.eIconInformation);
            }
            catch (Exception objEx)
            {
                this.logger.Log(Properties.Resources.Message_ErrorWhileUpdatingService, objEx);
                ShowMessageBox(Properties.Resources.Message_ErrorWhileUpdatingService, MessageBoxButton.OK, EIconType.eIconExclamation);
            }

            RefreshGrid(true);
        }

        public bool CanUpdateService()
        {
            return SelectedItem != null && SelectedItem.Status == ServiceStatus.NeedsUpdate && !IsConsultationMode;
        }

        public void RepairService()
        {
            // Relies on CanRepairService for a non-null SelectedItem. The error handling mirrors
            // RepairAllServices for a single item.
            if ((MessageBoxResult)ShowMessageBox(Properties.Resources.Question_DoRepairServiceInstances,
                    MessageBoxButton.YesNoCancel, EIconType.eIconQuestion) != MessageBoxResult.Yes) return;

            bool showErrorMessageBox = true;

            try
            {
                serviceRepository.RepairService(SelectedItem);
                showErrorMessageBox = false;
                ShowMessageBox(Properties.Resources.Message_ServiceRepairedSuccessfully, MessageBoxButton.OK, EIconType.eIconInformation);
            }
            catch (IISConfigurationException ex)
            {
                this.logger.Log(ex.TechnicalMessage, ex);
            }
            catch (ServiceConfigurationException ex)
            {
                this.logger.Log(ex.TechnicalMessage, ex);
            }
            catch (Exception ex)
            {
                this.logger.Log(ex.Message, ex);
            }

            if (showErrorMessageBox)
            {
                ShowMessageBox(Properties.Resources.Message_ErrorWhileRepairingServices, MessageBoxButton.OK, EIconType.eIconExclamation);
            }

            RefreshGrid(true);
        }

        public bool CanRepairService()
        {
            return SelectedItem != null && SelectedItem.Status == ServiceStatus.NeedsRepair && !IsConsultationMode;
        }

        #endregion

        #region Internal Commands

        /// <summary>
        /// Sets the new root and then validates it. The finally reloads the grid even when
        /// ValidateInstallation throws, and the exception still reaches the caller; in that case
        /// isInstallationValid stays false, so RefreshGrid only empties the list.
        /// </summary>
        internal void ChangeRootFolderPath(string newRootFolderPath)
        {
            try
            {
                this.serviceRepository.RootFolderPath = newRootFolderPath;
                ValidateInstallation();
            }
            finally
            {
                RefreshGrid(true);
            }
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Returns the raw result from the message box service, or -1 when none is registered, and
        /// callers cast it to MessageBoxResult. The caption is the WebDataContext application name,
        /// or empty without one.
        /// </summary>
        private int ShowMessageBox(string message, MessageBoxButton button, EIconType icon)
        {
            return SeeMessageBoxService?.Show(message, ApplicationName, button, icon, 0u) ?? -1;
        }

        private void RefreshGrid(bool showErrors)
        {
            // Clearing first means that invalid settings or a load error leave the grid empty
            // rather than stale.
            Services.Clear();

            // On this early return ShowMessageColumn keeps its previous value.
            if (!AreSettingsValid()) return;

            try
            {
                IList<IServiceItem> items = this.serviceRepository.GetServicesList();
                // Each item is cast to ServiceItem, so the repository must return that concrete
                // type. Otherwise an InvalidCastException is thrown, which is not caught here, and
                // the list stays partly filled.
                foreach (ServiceItem serviceItem in items)
                {
                    Services.Add(serviceItem);
                }
                // For example, statuses Regular, NeedsUpdate and Regular give a count of 1, so the
                // message column is shown.
                int servicesWithMessages = items.Where(s => s.Status != ServiceStatus.Regular).Count();
                ShowMessageColumn = servicesWithMessages > 0;
            }
            catch (ServiceConfigurationException ex)
            {
                this.logger.Log(ex.TechnicalMessage, ex);
                // showErrors controls only the message box; the error is always logged.
                if (showErrors)
                {
                    ShowMessageBox(ex.Message, MessageBoxButton.OK, EIconType.eIconExclamation);
                }
            }
            catch (IISConfigurationException ex)
            {
                this.logger.Log(ex.TechnicalMessage, ex);
                if (showErrors)
                {
                    HandleIISConfigurationErrors(ex);
                }
            }
        }

        private void RefreshServicesState()
        {
            // Items without an IIS application keep their AppState. The first IIS error stops the
            // loop, so later items keep their old state.
            try
            {
                foreach (ServiceItem serviceItem in this.Services)
                {
                    if (serviceItem.HasIISApplication)
                        serviceItem.AppState = iisManager.GetApplicationState(serviceItem.PhysicalPath);
                }
            }
            catch (IISConfigurationException ex)
            {
                this.logger.Log(ex.TechnicalMessage, ex);
                HandleIISConfigurationErrors(ex);
            }
        }

        private void HandleIISConfigurationErrors(IISConfigurationException ex)
        {
            ShowMessageBox(ex.Message, MessageBoxButton.OK, EIconType.eIconExclamation);
        }

        /// <summary>
        /// Checks in order: the installation flag, a non-blank root path, that the root folder
        /// exists, and that it has a "_default" subfolder. It runs on every CanCreateService and
        /// CanRefreshGrid query, so each command-state check touches the file system.
        /// </summary>
        private bool AreSettingsValid()
        {
            if (!isInstallationValid)
            {
                return false;
            }

            if (string.IsNullOrWhiteSpace(serviceRepository.RootFolderPath))
            {
                return false;
            }

            if (!Directory.Exists(serviceRepository.RootFolderPath))
            {
                return false;
            }

            if (!Directory.Exists(System.IO.Path.Combine(serviceRepository.RootFolderPath, "_default")))
            {
                return false;
            }

            return true;
        }

        private void ValidateInstallation()
        {
            // The flag is cleared before the call, so an exception from the repository's
            // validation leaves it false. It returns to true only when validation succeeds.
            isInstallationValid = false;
            this.serviceRepository.ValidateInstallation();
            isInstallationValid = true;
        }

        /// <summary>
        /// Defaults to true when there is no WebDataContext, so every modifying command stays
        /// disabled until one is assigned.
        /// </summary>
        private bool IsConsultationMode
        {
            get { return WebDataContext?.IsConsultationMode ?? true; }
        }
        private string ApplicationName
        {
            get { return WebDataContext?.ApplicationName ?? ""; }
        }

        #endregion

        #region Dataset Support

        /// <summary>
        /// Supplies the consultation mode and the application name. Both are read on each access,
        /// so assigning this later takes effect on the next command-state query.
        /// </summary>
        public WebDataContext WebDataContext { get; set; }

        #endregion

        #region Events

        /// <summary>
        /// Raised only by CreateService, and only when the creation data asked for the service to
        /// be configured after creation.
        /// </summary>
        public event EditServiceEventHandler EditNewService;

        #endregion
    }
}
