/*
 * Shows the wait cursor across the application while an instance lives: the constructor saves
 * Mouse.OverrideCursor and sets Cursors.Wait, and Dispose restores the saved value.
 */
using System;
using System.Windows.Input;

namespace SeeCommon.ProtectionConfigControl
{
    public class WaitCursor : IDisposable
    {
        public WaitCursor()
        {
            _previousCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public void Dispose()
        {
            Mouse.OverrideCursor = _previousCursor;
        }

        #region Private Data Members

        private Cursor _previousCursor;

        #endregion
    }
}
