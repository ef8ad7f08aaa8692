/*
 * Turns the application-wide wait cursor on and off via Mouse.OverrideCursor.
 */
using System.Windows.Input;

namespace SeeCommon.HandlersEx
{
    public class CursorHandler : ICursorHandler
    {
        public bool WaitingCursor
        {
            get
            {
                if (Mouse.OverrideCursor == Cursors.Wait)
                {
                    return true;
                }
                return false;
            }
            set
            {
                if (value)
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                }
                else
                {
                    // Clearing removes any override, not just one set here, so every element shows
                    // its own cursor again.
                    Mouse.OverrideCursor = null;
                }
            }
        }
    }
}
