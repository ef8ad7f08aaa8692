/*
 * Describes one licensed module: its id, name, available borrow time and expiry date. It holds its
 * borrow and availability states as settable enums, plus the unit in which borrow time is counted.
 * The GetModuleBorrowState and GetModuleAvailableState properties expose those states again as
 * read-only strings.
 */
namespace SeeCommon.ProtectionCommon
{
    public enum EModuleAvailableState
    {
        Available,
        NotAvailable,
        Taken,
        Activated
    }

    public enum EModuleBorrowState
    {
        Possible,
        NotPossible,
        AlreadyBorrowed
    }

    public enum EModuleBorrowTimeUnit
    {
        Minutes,
        Hours,
        Days
    }

    public interface ILicense
    {
        string ModuleId { get; set; }

        string ModuleName { get; set; }

        string AvailableBorrowTime { get; set; }

        System.DateTime ExpireDate { get; set; }

        string GetModuleBorrowState { get; }

        string GetModuleAvailableState { get; }

        EModuleBorrowState ModuleBorrowState { get; set; }

        EModuleAvailableState ModuleAvailableState { get; set; }

        EModuleBorrowTimeUnit ModuleBorrowTimeUnit { get; set; }
    }
}
