using DevExpress.Xpf.Core;
using System;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid.LookUp;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;
using System.Windows.Data;
using Point = System.Windows.Point;
using Rectangle = System.Windows.Shapes.Rectangle;
using Binding = System.Windows.Data.Binding;

namespace SeePropertyCard.Controls
{
    /// <summary>
    /// Occurs when the <see cref="CaptionBar"/> is ready to be shown.
    /// </summary>
    public class CaptionBarShowEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of <see cref="CaptionBarShowEventArgs"/>.
        /// </summary>
        public CaptionBarShowEventArgs()
        {
        }
    }
    //=========================================================================
    /// <summary>
    /// Occurs when the <see cref="CaptionBar"/> is ready to be closed.
    /// </summary>
    public class CaptionBarCloseEventArgs : EventArgs
    {
        /// <summary>
        /// Set only by the constructor, so every handler sees the same fixed values for this close.
        /// </summary>
        private bool _DontShowAgain;
        private CaptionBarCloseAction _CloseAction;

        /// <summary>
        /// Initializes a new instance of <see cref="CaptionBarCloseEventArgs"/>.
        /// </summary>
        public CaptionBarCloseEventArgs(bool dontShowAgain, CaptionBarCloseAction closeAction)
        {
            _DontShowAgain = dontShowAgain;
            _CloseAction = closeAction;
        }

        /// <summary>
        /// Returns a boolean value indicating whether the "Don`t show again" option has been checked.
        /// </summary>
        public bool DontShowAgain
        {
            // Holds the value passed when the arguments were created, not a live reading of the
            // option.
            get { return _DontShowAgain; }
        }
        /// <summary>
        /// Gets the reason why the caption bar is closing.
        /// </summary>
        public CaptionBarCloseAction CloseAction
        {
            // Handlers can branch on this to act differently depending on how the bar was closed.
            get { return _CloseAction; }
        }
    }
}
