/*
 * Narrows a KeyDown event trigger so its actions run only for the Escape key, and OnEvent ignores
 * every other key.
 */
using System;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace SeeCommon.TabControl
{
    /// <summary>
    /// Trigger that fires when Key.Escape is used in KeyDown event.
    /// </summary>
    public class EscapeKeyDownEventTrigger : EventTrigger
    {
        #region Constructors

        public EscapeKeyDownEventTrigger() : base("KeyDown")
        {
        }

        #endregion

        #region Protected methods

        protected override void OnEvent(EventArgs eventArgs)
        {
            KeyEventArgs args = eventArgs as KeyEventArgs;
            // Arguments that are not KeyEventArgs yield null here and are skipped, so no action
            // runs for them.
            if (args != null && args.Key == Key.Escape)
            {
                 InvokeActions(eventArgs);
            }
        }
        #endregion
    }
}
