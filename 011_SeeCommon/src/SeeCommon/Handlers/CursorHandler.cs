/*
 * Turns the application-wide wait cursor on or off through Mouse.OverrideCursor. Reading the
 * property returns true only while that override is exactly the wait cursor.
 */
using System;
using System.Windows.Input;

namespace SeeCommon.Handlers {
	public class CursorHandler : ICursorHandler {
		public Boolean WaitingCursor {
			get {
				if (Mouse.OverrideCursor == Cursors.Wait) {
					return true;
				}

				return false;
			}

			set {
				if (value) {
					Mouse.OverrideCursor = Cursors.Wait;
				}
				else {
					Mouse.OverrideCursor = null;
				}
			}
		}
	}
}
