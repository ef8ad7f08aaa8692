/*
 * Extends the DevExpress current-window service with getting and setting a WindowLayout and with a
 * Close call that carries a result.
 */
using DevExpress.Mvvm;

namespace SeeCommon.Mvvm.Services
{
    public interface ISeeCurrentWindowService: ICurrentWindowService
    {
        WindowLayout GetLayout();
        void SetLayout(WindowLayout windowLayout);
        void Close(bool result);
    }
}
