/*
 * Clears the selection of the TreeListControl the service is attached to;
 * ManageLicensesViewModel.Refresh calls it after reloading the list.
 */
namespace SeeCommon.ManageModulesDialogEx
{
    using DevExpress.Mvvm.UI;
    using DevExpress.Xpf.Grid;

    public interface IUnselectService
    {
        void Unselect();
    }

    public class UnselectService : ServiceBase, IUnselectService
    {
        public void Unselect()
        {
            TreeListControl treeList = (TreeListControl)AssociatedObject;

            treeList.UnselectAll();
        }
    }
}
