/*
 * Clears every selection in the DevExpress TreeListControl this service is attached to.
 */
using DevExpress.Mvvm.UI;

namespace SeeCommon.ManageModulesDialog
{
    public class UnselectService : ServiceBase, IUnselectService
    {
        public void Unselect()
        {
            ((DevExpress.Xpf.Grid.TreeListControl)this.AssociatedObject).UnselectAll();
        }
    }
}
