/*
 * Exposes one settable flag that switches the waiting cursor on or off.
 */
namespace SeeCommon.Handlers
{
    public interface ICursorHandler
    {
        bool WaitingCursor { get; set; }
    }
}
