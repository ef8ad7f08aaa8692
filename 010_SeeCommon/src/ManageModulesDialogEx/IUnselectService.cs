namespace SeeCommon.ManageModulesDialogEx
{
    /// <summary>
    /// Declares a single call that clears the current selection.
    /// </summary>
    public interface IUnselectService
    {
        void Unselect();
    }
}
