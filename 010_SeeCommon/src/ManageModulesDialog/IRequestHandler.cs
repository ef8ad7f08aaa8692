/*
 * Has the same request-building shape as the ManageLicensesDialog handler, except that
 * HandleResponse takes one response string and updates the observable license collection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SeeCommon.ProtectionCommon; 

namespace SeeCommon.ManageModulesDialog
{
    public enum RequestType 
    {
        Borrow,
        Return,
        BorrowResponse,
        ReturnResponse
    }

    public interface IRequestHandler
    {
        string PrepareBorrowRequest(List<License> licenses, System.DateTime borrowDate);

        string PrepareReleaseRequest(List<License> licenses);

        void HandleResponse(string response, ObservableCollection<License> licenses);
    }
}
