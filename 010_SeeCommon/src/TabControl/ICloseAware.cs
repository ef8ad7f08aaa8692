using System.Windows;

namespace SeeCommon.TabControl
{
    /// <summary>
    /// Common interface for models to use close aware behavior
    /// To be able to receive close event it is necessary to attach CloseAware behavior (see CloseAwareBeheviour.cs)
    /// 
    /// Usefull for managing closing tabs in Tab Application
    /// </summary>
    public interface ICloseAware
    {
        /// <summary>
        /// The return value says whether closing may go ahead. No reason is passed back.
        /// </summary>
        bool CanClose();
    }
}
