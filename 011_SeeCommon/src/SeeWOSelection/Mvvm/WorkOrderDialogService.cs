/*
 * Opens the work-order selection dialog on behalf of a view and returns the identifier of the
 * chosen work order, or an empty string on cancel or no selection. The view's host window becomes
 * the dialog's owner, and its icon is reused when that window is found. The work-order service and
 * the in-use check come from dependency properties that the dialog receives before Initialize
 * runs. After a successful pick, the work order's name and type stay available through
 * WorkOrderName and WorkOrderType.
 */
using DevExpress.Mvvm.UI;
using System.Windows;
using System.Linq;

namespace SeeWOSelection.Mvvm
{
    public class WorkOrderDialogService : ServiceBase, IWorkOrderDialogService
    {
        public IPlmWorkOrderService PlmWorkOrderService
        {
            get { return (IPlmWorkOrderService)GetValue(PlmWorkOrderServiceProperty); }
            set { SetValue(PlmWorkOrderServiceProperty, value); }
        }
        /// <summary>
        /// Default null; the dialog's ReadWO then leaves its result flag false, shows the retrieval
        /// failure message and lists nothing.
        /// </summary>
        public readonly static DependencyProperty PlmWorkOrderServiceProperty = DependencyProperty.Register("PlmWorkOrderService", typeof(IPlmWorkOrderService), typeof(WorkOrderDialogService), new PropertyMetadata(null));

        public bool CheckIsWOInUse
        {
            get { return (bool)GetValue(CheckIsWOInUseProperty); }
            set { SetValue(CheckIsWOInUseProperty, value); }
        }
        /// <summary>
        /// Defaults to true and is passed inverted as the dialog's UsedWOAllowed, so by default a
        /// work order in use cannot be picked.
        /// </summary>
        public readonly static DependencyProperty CheckIsWOInUseProperty = DependencyProperty.Register("CheckIsWOInUse", typeof(bool), typeof(WorkOrderDialogService), new PropertyMetadata(true));


        public string ShowDialog(params WOType[] workOrderTypes)
        {
            // With no types there is nothing to list, so no window is opened.
            if (workOrderTypes == null || workOrderTypes.Length == 0)
                return string.Empty;

            TWOSelectionDlg dlg = new TWOSelectionDlg(Domain.None, string.Empty, Domain.None, PlmWorkOrderService);
            // GetWindow finds the window that holds the associated element; when none is found,
            // Owner stays null and the icon is not copied.
            dlg.Owner = Window.GetWindow(AssociatedObject);
            if (dlg.Owner != null)
                dlg.Icon = dlg.Owner.Icon;
            dlg.Title = SeeCommon.Properties.Resources.WorkOrderDialogService_SelectWO;
            if (MessageBoxDialogTitle != null)
                dlg.ClientAppName = MessageBoxDialogTitle;
            dlg.WOTypes = workOrderTypes.ToList();
            // The lifecycle menu is hidden, so promote and demote are not offered through this
            // service.
            dlg.WOLCMenuDisplay = false;
            dlg.UsedWOAllowed = !CheckIsWOInUse;
            // Initialize runs the queries, so WOTypes and the other settings must be assigned
            // before this call.
            dlg.Initialize();
            bool? result = dlg.ShowDialog();
            if (!result.HasValue || !result.Value)
                return string.Empty;

            string identifier, woName, coName, wfName;
            // WorkOrderName and WorkOrderType change only here, so after a cancel they keep the
            // values from the last successful selection.
            if (dlg.GetSelectedWO(out identifier, out woName, out coName, out wfName) == true)
            {
                WorkOrderName = woName;
                WorkOrderType = dlg.SelectedWOType;
                return identifier;
            }
            else
                return string.Empty;
        }

        public string WorkOrderName { get; private set; }
        public EdbWorkOrderType WorkOrderType { get; private set; }

        #region OBSOLETE
        /// <summary>
        /// Get or set MessageBox Dialog Title
        /// </summary>
        public string MessageBoxDialogTitle { get; set; }
        #endregion
    }
}
