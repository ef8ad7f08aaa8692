/*
 * Maps the names of the shared dialogs to their views for DevExpress view services. ResolveView
 * creates a new instance on each call and ResolveViewType returns the type, both keyed on the same
 * string constants, and an unknown name gives null from both. Adding a view means adding its
 * constant and a case in both switches, so the two methods stay in step.
 */
using SeeCommon.ConnectService;
using SeeCommon.XmlReport;
using DevExpress.Mvvm.UI;
using System;
using SeeCommon.IISTools.DeleteServiceDlg;
using SeeCommon.IISTools.ServiceInstancesDlg;
using SeeCommon.IISTools.SelectRootFolderDlg;
using SeeCommon.IISTools.CreateServiceDlg;

namespace SeeCommon.Mvvm.ViewLocator
{
    public class SeeCommonViewLocator : IViewLocator
    {
        public object ResolveView(string name)
        {
            switch (name)
            {
                case DeleteServiceDlgName:
                    return new DeleteServiceDialog();
                case ServiceInstancesDlgName:
                    return new ServiceInstancesDialog();
                case ConnectServiceDlgName:
                    return new ConnectServiceDialog();
                // In a case label this name means the string constant, while after new and inside
                // typeof it means the dialog type.
                case SimpleReportDialog:
                    return new SimpleReportDialog();
                case SelectRootFolderDlgName:
                    return new SelectRootFolderView();
                case CreateServiceDlgName:
                    return new CreateServiceView();
            }

            return null;
        }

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
            }

            return null;
        }

        /// <summary>
        /// These values are the exact names callers pass, and the switch statements compare them
        /// case-sensitively.
        /// </summary>
        private const string DeleteServiceDlgName = "DeleteServiceDialog";
        private const string ServiceInstancesDlgName = "ServiceInstancesDialog";
        private const string ConnectServiceDlgName = "ConnectServiceDialog";
        private const string SimpleReportDialog = "SimpleReportDialog";
        private const string SelectRootFolderDlgName = "SelectRootFolderView";
        private const string CreateServiceDlgName = "CreateServiceView";
    }
}
