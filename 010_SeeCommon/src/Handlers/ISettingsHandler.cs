/*
 * Holds the manage-licenses dialog's window placement and layout as strings, and declares a Save
 * call.
 */
namespace SeeCommon.Handlers
{
    public interface ISettingsHandler
    {
        string ManageLicensesDialogWindowPlacement { get; set; }

        string ManageLicensesDialogWindowLayout { get; set; }

        void Save();
    }
}
