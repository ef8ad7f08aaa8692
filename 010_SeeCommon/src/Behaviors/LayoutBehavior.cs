/*
 * Saves and restores the layout of a Window or a DevExpress TreeListControl through the string
 * Layout dependency property. Attaching hooks the host window's Loaded and Closing events: Loaded
 * applies Layout, and Closing captures the current layout and writes it back into Layout. A window
 * layout is a five-field comma list (maximized flag, left, top, width, height) in invariant
 * culture. A tree list layout is the text that the control's own SaveLayoutToStream produces.
 * Other element types get the hooks but are neither saved nor restored.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using DevExpress.Xpf.Grid;
using DevExpress.Mvvm.UI.Interactivity;

namespace SeeCommon.Behaviors
{
    public class LayoutBehavior : Behavior<UIElement>
    {
        #region Attached Properties
        /// <summary>
        /// Registered as an attached property but read and written on the behavior instance; its
        /// default of null means restore has nothing to apply.
        /// </summary>
        public static readonly DependencyProperty LayoutProperty =
            DependencyProperty.RegisterAttached(
                "Layout",
                typeof(string),
                typeof(LayoutBehavior),
                new UIPropertyMetadata(null));

        #endregion

        #region Public Properties

        public string Layout
        {
            get { return (string) GetValue(LayoutProperty); }
            set { SetValue(LayoutProperty, value); }
        }

        #endregion

        #region Behavior Overrides

        /// <summary>
        /// Handlers are hooked only if a window can be found at attach time; an element not yet
        /// placed in a window gets none, so its layout is never saved or restored.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();

            if (AssociatedObject != null)
            {
                var window = AssociatedObject as Window ?? Window.GetWindow(AssociatedObject);

                if (window != null)
                {
                    window.Loaded += OnLoaded;
                    window.Closing += OnClosing;
                }
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs arg)
        {
            if (AssociatedObject is Window)
            {
                RetoreWindowLayout((Window)AssociatedObject, Layout);
            }
            else if (AssociatedObject is TreeListControl)
            {
                RestoreTreeListLayout((TreeListControl)AssociatedObject, Layout);
            }
        }

        /// <summary>
        /// Overwrites Layout while the window is closing, even if the close is later cancelled.
        /// </summary>
        private void OnClosing(object sender, CancelEventArgs arg)
        {
            if (AssociatedObject is Window)
            {
                Layout = SerializeWindowLayout((Window)AssociatedObject);
            }
            else if (AssociatedObject is TreeListControl)
            {
                Layout = SerializeTreeListLayout((TreeListControl)AssociatedObject);
            }       
        }

        protected override void OnDetaching()
        {
            if (AssociatedObject != null)
            {
                var window = Window.GetWindow(AssociatedObject);
                if (window != null)
                {
                    window.Loaded -= OnLoaded;
                    window.Closing -= OnClosing;
                }
            }

            base.OnDetaching();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Saves the layout into memory, rewinds so ReadToEnd starts at the first byte rather than
        /// returning an empty string, and decodes it as UTF-8 text, matching the StreamWriter
        /// default used on restore.
        /// </summary>
        private string SerializeTreeListLayout(TreeListControl treeListControl)
        {
            if (treeListControl == null)
            {
                throw new ArgumentNullException("treeListControl");
            }

            using (var stream = new MemoryStream())
            {
                treeListControl.SaveLayoutToStream(stream);
                stream.Position = 0;

                using (var reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        private string SerializeWindowLayout(Window window)
        {
            if (window == null)
            {
                throw new ArgumentNullException("window");
            }

            var layoutBuilder = new StringBuilder();
            // A minimized window reports off-screen coordinates, so its normal bounds are used.
            var bounds = (window.WindowState == WindowState.Minimized && !window.RestoreBounds.IsEmpty)
                ? window.RestoreBounds
                : new Rect(window.Left, window.Top, window.Width, window.Height);
            // Maximized is stored as 1 and every other state as 0; a normal 800x600 window at
            // (100, 50) becomes 0,100.00,50.00,800.00,600.00.
            layoutBuilder.Append((window.WindowState == WindowState.Maximized) ? "1," : "0,");
            layoutBuilder.Append((bounds.Left).ToString("0.00", CultureInfo.InvariantCulture));
            layoutBuilder.Append(",");
            layoutBuilder.Append((bounds.Top).ToString("0.00", CultureInfo.InvariantCulture));
            layoutBuilder.Append(",");
            layoutBuilder.Append((bounds.Width).ToString("0.00", CultureInfo.InvariantCulture));
            layoutBuilder.Append(",");
            layoutBuilder.Append((bounds.Height).ToString("0.00", CultureInfo.InvariantCulture));

            return layoutBuilder.ToString();
        }

        private void RestoreTreeListLayout(TreeListControl treeListControl, string layout)
        {
            if (treeListControl == null)
            {
                throw new ArgumentNullException("treeListControl");
            }

            if (!String.IsNullOrEmpty(layout))
            {
                using (var dataStream = new MemoryStream())
                {
                    using (var sw = new StreamWriter(dataStream))
                    {
                        sw.Write(layout);
                        // Flushing pushes the buffered text into the stream and the rewind lets
                        // the control read it from the start; without either it would see an empty
                        // or partial stream.
                        sw.Flush();
                        dataStream.Position = 0;
                        treeListControl.RestoreLayoutFromStream(dataStream);
                    }
                }
            }
        }

        private void RetoreWindowLayout(Window window, string layout)
        {
            if (window == null)
            {
                throw new ArgumentNullException("window");
            }

            if (String.IsNullOrEmpty(layout))
            {
                return;
            }

            var layoutProperties = layout.Split(',');
            // A string that does not split into exactly five fields is ignored; a field that is
            // not a number throws FormatException out of the Loaded handler.
            if (layoutProperties.Length == 5)
            {
                // A maximized entry only sets the state and does not apply the stored bounds, so
                // the window keeps its existing normal size.
                if (layoutProperties[0] == "1")
                {
                    window.WindowState = WindowState.Maximized;
                }
                else
                {
                    window.Left = Double.Parse(layoutProperties[1], CultureInfo.InvariantCulture);
                    window.Top = Double.Parse(layoutProperties[2], CultureInfo.InvariantCulture);
                    window.Width = Double.Parse(layoutProperties[3], CultureInfo.InvariantCulture);
                    window.Height = Double.Parse(layoutProperties[4], CultureInfo.InvariantCulture);
                }
            }
        }
        #endregion

    }
}
