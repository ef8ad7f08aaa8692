/*
 * Maps fixed view names to dialog types of this library through the DevExpress view-locator
 * interface. ResolveView creates a new instance of the matching type on each call, and
 * ResolveViewType returns the type itself. Both return null for any name they do not know.
 */
using DevExpress.Mvvm.UI;
using SeeCommon.AboutDialog;
using SeeCommon.ConnectService;
using SeeCommon.DocumentViewerDlg;
using SeeCommon.IISTools.CreateServiceDlg;
using SeeCommon.IISTools.DeleteServiceDlg;
using SeeCommon.IISTools.SelectRootFolderDlg;
using SeeCommon.IISTools.ServiceInstancesDlg;
using SeeCommon.XmlReport;
using System;

namespace SeeCommon.Mvvm.ViewLocator
{
    public class SeeCommonViewLocator : IViewLocator
    {
        /// <summary>
        /// Each key equals the simple name of the type it resolves to, and the switch matching is
        /// case-sensitive.
        /// </summary>
        private const string DeleteServiceDlgName = "DeleteServiceDialog";
        private const string ServiceInstancesDlgName = "ServiceInstancesDialog";
        private const string ConnectServiceDlgName = "ConnectServiceDialog";
        /// <summary>
        /// This constant shares its name with a type; in case labels the name binds to the
        /// constant, while inside typeof it binds to the type.
        /// </summary>
        private const string SimpleReportDialog = "SimpleReportDialog";
        private const string SelectRootFolderDlgName = "SelectRootFolderView";
        private const string CreateServiceDlgName = "CreateServiceView";
        private const string DocumentViewerDialog = "DocumentViewerDialog";
        private const string AboutDialog = "AboutDialog";
        
        public object ResolveView(string name)
        {
            switch (name)
            {
                case DeleteServiceDlgName:
                    // Activator.CreateInstance calls the parameterless constructor, so each
                    // request yields a fresh view.
                    return Activator.CreateInstance(typeof(DeleteServiceDialog));
                case ServiceInstancesDlgName:
                    return Activator.CreateInstance(typeof(ServiceInstancesDialog));
                case ConnectServiceDlgName:
                    return Activator.CreateInstance(typeof(ConnectServiceDialog));
                case SimpleReportDialog:
                    return Activator.CreateInstance(typeof(SimpleReportDialog));
                case SelectRootFolderDlgName:
                    return Activator.CreateInstance(typeof(SelectRootFolderView));
                case CreateServiceDlgName:
                    return Activator.CreateInstance(typeof(CreateServiceView));
                case DocumentViewerDialog:
                    return Activator.CreateInstance(typeof(DocumentViewerDialog));
                case SeeCommonViewLocator.AboutDialog:
                    // Written in full because, within SeeCommon namespaces, the bare name
                    // AboutDialog resolves to the SeeCommon.AboutDialog namespace rather than the
                    // type.
                    return Activator.CreateInstance(typeof(SeeCommon.AboutDialog.AboutDialog));
                
                default: return null;
            }
        }

        /// <summary>
        /// Must list the same names and types as ResolveView; a view added to only one of them
        /// resolves in one call and returns null from the other.
        /// </summary>
        public Type ResolveViewType(string name)
        {
            switch (name)
            {
                case DeleteServiceDlgName:
                    return typeof(DeleteServiceDialog);
                case ServiceInstancesDlgName:
                    return typeof(ServiceInstancesDialog);
                case ConnectServiceDlgName:
                    return typeof(ConnectServiceDialog);
                case SimpleReportDialog:
                    return typeof(SimpleReportDialog);
                case SelectRootFolderDlgName:
                    return typeof(SelectRootFolderView);
                case CreateServiceDlgName:
                    return typeof(CreateServiceView);
                case DocumentViewerDialog:
                    return typeof(DocumentViewerDialog);
                case SeeCommonViewLocator.AboutDialog:
                    return typeof(SeeCommon.AboutDialog.AboutDialog);
                default: return null;
            }
        }
    }
}
