namespace SeeCommon.ProtectionCommon
{
    /// <summary>
    /// Carries the same module description as ILicense plus an IsBundle flag. It does not extend
    /// ILicense, so an ILicenseEx cannot be passed where an ILicense is expected.
    /// </summary>
    public interface ILicenseEx
    {
        string ModuleId { get; set; }

        string ModuleName { get; set; }

        bool IsBundle { get; set; }

        string AvailableBorrowTime { get; set; }

        System.DateTime ExpireDate { get; set; }

        string GetModuleBorrowState { get; }

        string GetModuleAvailableState { get; }

        EModuleBorrowState ModuleBorrowState { get; set; }

        EModuleAvailableState ModuleAvailableState { get; set; }

        EModuleBorrowTimeUnit ModuleBorrowTimeUnit { get; set; }
    }
}
