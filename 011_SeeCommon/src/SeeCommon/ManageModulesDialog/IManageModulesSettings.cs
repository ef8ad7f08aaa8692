namespace SeeCommon.ManageModulesDialog
{
    /// <summary>
    /// Where the manage-licences dialog keeps its window placement and grid layout.
    /// </summary>
    public interface IManageModulesSettings
    {
        string ManageLicensesDialogWindowLayout { get; set; }

        string ManageLicensesDialogWindowPlacement { get; set; }

        void Save();
    }
}
