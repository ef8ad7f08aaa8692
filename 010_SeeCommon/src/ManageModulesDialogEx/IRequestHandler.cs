/*
 * Matches the ManageModulesDialog request handler, but sits in its own namespace with its own
 * RequestType enum; HandleResponse takes one response string.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using SeeCommon.ProtectionCommon;

namespace SeeCommon.ManageModulesDialogEx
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
