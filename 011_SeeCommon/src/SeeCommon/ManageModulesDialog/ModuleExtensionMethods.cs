/*
 * Translates a license module's Present, Status and BorrowingFeature values into the states the
 * modules dialog shows: whether it can be borrowed, how available it is on each kind of tab, and
 * which unit a borrow time uses. GetModuleAvailableState picks one of the three per-tab methods by
 * tab type. Every method handles a null module by returning its default: NotPossible, NotAvailable
 * or Days.
 */
using SeeCommon.ProtectionCommon;
using SeeCommon.Properties;

namespace SeeCommon.ManageModulesDialog
{
    internal static class ModuleExtensionMethods
    {
        /// <summary>
        /// Status value meaning the module is already out on loan; GetModuleBorrowState tests it
        /// before the borrowing flag, so it wins even when borrowing is disabled.
        /// </summary>
        public const int StateAlreadyBorrowed = 4;
        /// <summary>
        /// BorrowingFeature value that blocks borrowing; any other value, including the time-unit
        /// codes below, makes a present module borrowable.
        /// </summary>
        public const string BorrowingDisabled = "-1";
        /// <summary>
        /// BorrowingFeature doubles as the borrow time-unit code read by GetModuleBorrowTimeUnit;
        /// all four of these values also count as borrowing enabled.
        /// </summary>
        public const string TimeUnitUnspecified = "0";
        public const string TimeUnitMinutes = "1";
        public const string TimeUnitHours = "2";
        public const string TimeUnitDays = "3";

        /// <summary>
        /// Only a present module can be borrowable or count as borrowed. Example: Present with
        /// Status 4 and BorrowingFeature "-1" gives AlreadyBorrowed; Present with Status 0 and "2"
        /// gives Possible; a module that is not present gives NotPossible whatever its other
        /// values.
        /// </summary>
        public static EModuleBorrowState GetModuleBorrowState(this Module module)
        {
            var state = EModuleBorrowState.NotPossible;
            if (module != null)
            {
                if (module.Present)
                {
                    if (module.Status == StateAlreadyBorrowed)
                    {
                        state = EModuleBorrowState.AlreadyBorrowed;
                    }
                    else if (module.BorrowingFeature != BorrowingDisabled)
                    {
                        state = EModuleBorrowState.Possible;
                    }
                }
            }

            return state;
        }

        /// <summary>
        /// Any tab type without a case here, such as NotAvailable, yields NotAvailable without
        /// looking at the module.
        /// </summary>
        public static EModuleAvailableState GetModuleAvailableState(this Module module,
            ModuleTabType type)
        {
            switch (type)
            {
                case ModuleTabType.Fixed:
                    return module.GetModuleAvailableStateFixed();
                case ModuleTabType.Flexible:
                    return module.GetModuleAvailableStateFlexible();
                case ModuleTabType.Floating:
                    return module.GetModuleAvailableStateFloating();
                default:
                    return EModuleAvailableState.NotAvailable;
            }
        }

        /// <summary>
        /// On the floating tab only presence matters; Status is never read.
        /// </summary>
        public static EModuleAvailableState GetModuleAvailableStateFloating(this Module module)
        {
            var state = EModuleAvailableState.NotAvailable;
            if (module != null)
            {
                if (module.Present)
                {
                    state = EModuleAvailableState.Available;
                }
                else
                {
                    state = EModuleAvailableState.NotAvailable;
                }
            }

            return state;
        }

        /// <summary>
        /// Any positive Status counts as Activated, so a Status of 4 also shows as Activated here;
        /// zero or a negative Status means Available.
        /// </summary>
        public static EModuleAvailableState GetModuleAvailableStateFixed(this Module module)
        {
            var state = EModuleAvailableState.NotAvailable;

            if (module != null)
            {
                if (module.Present)
                {
                    if (module.Status > 0)
                    {
                        state = EModuleAvailableState.Activated;
                    }
                    else
                    {
                        state = EModuleAvailableState.Available;
                    }
                }
                else
                {
                    state = EModuleAvailableState.NotAvailable;
                }
            }

            return state;
        }

        /// <summary>
        /// Uses the same thresholds as the fixed tab, but a positive Status reads as Taken: Status
        /// 1 gives Taken, Status 0 gives Available.
        /// </summary>
        public static EModuleAvailableState GetModuleAvailableStateFlexible(this Module module)
        {
            var state = EModuleAvailableState.NotAvailable;
            if (module != null)
            {
                if (module.Present)
                {
                    if (module.Status > 0)
                    {
                        state = EModuleAvailableState.Taken;
                    }
                    else
                    {
                        state = EModuleAvailableState.Available;
                    }
                }
                else
                {
                    state = EModuleAvailableState.NotAvailable;
                }
            }

            return state;
        }

        /// <summary>
        /// Starts from Days, so a null module, the unspecified code "0", the disabled code "-1" and
        /// any unrecognised string all come back as Days; only "1" and "2" change the result.
        /// </summary>
        public static EModuleBorrowTimeUnit GetModuleBorrowTimeUnit(this Module module)
        {
            EModuleBorrowTimeUnit unit = EModuleBorrowTimeUnit.Days;

            if (module != null)
            {
                switch (module.BorrowingFeature)
                {
                    // Unspecified
                    case TimeUnitUnspecified:
                        unit = EModuleBorrowTimeUnit.Days;
                        break;
                    // Minutes
                    case TimeUnitMinutes:
                        unit = EModuleBorrowTimeUnit.Minutes;
                        break;
                    // Hours
                    case TimeUnitHours:
                        unit = EModuleBorrowTimeUnit.Hours;
                        break;
                    // Days
                    case TimeUnitDays:
                        unit = EModuleBorrowTimeUnit.Days;
                        break;
                }
            }

            return unit;
        }
    }
}
