/*
 * Builds borrow and release request strings from a list of licenses, with the borrow request also
 * taking a date. It applies a response back onto the observable license collection. Here the
 * response is a string map, unlike in the ManageModulesDialog variants.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SeeCommon.ProtectionCommon; 

namespace SeeCommon.ManageLicensesDialog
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

        void HandleResponse(Dictionary<string, string> response, ObservableCollection<License> licenses);
    }
}
