/*
 * Clears all row selection in the DevExpress TreeListControl this service is attached to;
 * attaching it to any other control makes the cast throw.
 */
using DevExpress.Xpf.Grid;
using DevExpress.Mvvm.UI;

namespace SeeCommon.ManageModulesDialog.Services
{
    public class UnselectService : ServiceBase, IUnselectService
    {
        #region Interface IUnselectService

        public void Unselect()
        {
            ((TreeListControl)this.AssociatedObject).UnselectAll();
        }

        #endregion
    }
}
