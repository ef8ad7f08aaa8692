using System;
using System.Windows.Media;

namespace SeeCommon.ProtectionCommon
{
    /// <summary>
    /// One licence row of the legacy manage-licences dialogs, filled by their request handlers from
    /// the server's module list. The Get* properties give the enum states as text for the grid.
    /// </summary>
    public class License : ILicense, ILicenseEx
    {
        public string ModuleId { get; set; }

        public string ModuleName { get; set; }

        public bool IsBundle { get; set; }

        public string AvailableBorrowTime { get; set; }

        public DateTime ExpireDate { get; set; }

        public ImageSource ModuleIcon { get; set; }

        public string GetModuleBorrowState
        {
            get { return ModuleBorrowState.ToString(); }
        }

        public string GetModuleAvailableState
        {
            get { return ModuleAvailableState.ToString(); }
        }

        public EModuleBorrowState ModuleBorrowState { get; set; }

        public EModuleAvailableState ModuleAvailableState { get; set; }

        public EModuleBorrowTimeUnit ModuleBorrowTimeUnit { get; set; }
    }
}
