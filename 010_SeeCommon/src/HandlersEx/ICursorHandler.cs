/*
 * Exposes one settable flag that switches the waiting cursor on or off.
 */
namespace SeeCommon.HandlersEx
{
    public interface ICursorHandler
    {
        bool WaitingCursor { get; set; }
    }
}
