using System.Runtime.InteropServices;
using System.Windows;


namespace SeeCommon.FormatDefinition
{
    /// <summary>
    /// Miscellaneous Utilities
    /// </summary>
    internal class Utilities
    {
        #region Structure

        /// <summary>
        /// Point Structure
        /// </summary>
        private struct Win32Point
        {
            /// <summary>
            /// X Value
            /// </summary>
            public int X;
            /// <summary>
            /// Y Value
            /// </summary>
            public int Y;
        };
        #endregion Structure

        #region Methods

        /// <summary>
        /// Windows only - Get the cursor position in screen coordinate
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool GetCursorPos(ref Win32Point pos);


        /// <summary>
        /// Get the cursor position in Windows OS
        /// </summary>
        /// <returns>cursor position</returns>
        public static Point Win32GetCursorPos()
        {
            // A zeroed struct yields (0,0) if the native call fails, since its return value is
            // ignored.
            var w32mouse = new Win32Point();

            GetCursorPos( ref w32mouse );

            // The result is in physical screen pixels, not WPF device-independent units.
            return new Point( w32mouse.X, w32mouse.Y );

        }


        /// <summary>
        /// Get the real size of a custom Canvas object (UI Element)
        /// </summary>
        /// <param name="element">UI Element to compute size for</param>
        /// <returns>Size of the element</returns>
        public static Point GetUISize( FrameworkElement element )
        {
          // An element not yet laid out reports zero width, so it is measured with unbounded space
          // and arranged at its desired size to get real values.
          if ( element.ActualWidth < 1 )
          {
            element.Measure( new Size( double.PositiveInfinity, double.PositiveInfinity ) );
            element.Arrange( new Rect( element.DesiredSize ) );
          }

          return new Point( element.ActualWidth, element.ActualHeight );
        }

        #endregion Methods
    }
}
