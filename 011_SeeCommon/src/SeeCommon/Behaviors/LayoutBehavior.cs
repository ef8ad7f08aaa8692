/*
 * Saves and restores the layout of a window, a DevExpress tree list or a grid as a string held in
 * the Layout property. On attach it hooks the hosting window's Loaded and Closing events. Loaded
 * applies the stored string to the associated element, and Closing writes the element's current
 * state back into Layout. Windows use a five-field comma format, while the two controls round-trip
 * their own layout stream through an in-memory buffer. If no hosting window is found when the
 * behavior attaches, no events are hooked and nothing is saved or restored.
 */
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Grid;
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows;

namespace SeeCommon.Behaviors {
	public class LayoutBehavior : Behavior<UIElement> {
		/// <summary>
		/// The default is null, so on a first run nothing is restored and the element keeps its
		/// initial layout.
		/// </summary>
		public static readonly DependencyProperty LayoutProperty = DependencyProperty.RegisterAttached("Layout", typeof(string), typeof(LayoutBehavior), new UIPropertyMetadata(null));

		public string Layout {
			get { return (string)GetValue(LayoutProperty); }
			set { SetValue(LayoutProperty, value); }
		}

		/// <summary>
		/// Handlers always go on the hosting window, even for a grid or tree list, so a control's
		/// layout is read when the window loads and saved when it closes.
		/// </summary>
		protected override void OnAttached() {
			base.OnAttached();

			if (AssociatedObject != null) {
				Window window = AssociatedObject as Window ?? Window.GetWindow(AssociatedObject);

				if (window != null) {
					window.Loaded += OnLoaded;
					window.Closing += OnClosing;
				}
			}
		}

		/// <summary>
		/// The runtime type of the element picks the restore path; elements of any other type are
		/// ignored.
		/// </summary>
		private void OnLoaded(Object sender, RoutedEventArgs arg) {
			if (AssociatedObject is Window)
				RetoreWindowLayout((Window)AssociatedObject, Layout);
			else if (AssociatedObject is TreeListControl)
				RestoreTreeListLayout((TreeListControl)AssociatedObject, Layout);
			else if (AssociatedObject is GridControl)
				RestoreGridControlLayout((GridControl)AssociatedObject, Layout);
		}

		/// <summary>
		/// This runs while the window is still open, so the controls' state can still be read.
		/// </summary>
		private void OnClosing(Object sender, CancelEventArgs arg) {
			if (AssociatedObject is Window)
				Layout = SerializeWindowLayout((Window)AssociatedObject);
			else if (AssociatedObject is TreeListControl)
				Layout = SerializeTreeListLayout((TreeListControl)AssociatedObject);
			else if (AssociatedObject is GridControl)
				Layout = SerializeGridControlLayout((GridControl)AssociatedObject);
		}

		/// <summary>
		/// The window is looked up again here, and the same two handlers added in OnAttached are
		/// removed from it.
		/// </summary>
		protected override void OnDetaching() {
			if (AssociatedObject != null) {
				Window window = Window.GetWindow(AssociatedObject);

				if (window != null) {
					window.Loaded -= OnLoaded;
					window.Closing -= OnClosing;
				}
			}

			base.OnDetaching();
		}

		private String SerializeTreeListLayout (TreeListControl treeListControl) {
			if (treeListControl == null)
				throw new ArgumentNullException(nameof(treeListControl));

			using (MemoryStream memoryStream = new MemoryStream()) {
				// The control writes into the buffer and leaves the position at its end. Without
				// the rewind, ReadToEnd would return an empty string.
				treeListControl.SaveLayoutToStream(memoryStream);
				memoryStream.Position = 0;

				using (StreamReader streamReader = new StreamReader(memoryStream))
					return streamReader.ReadToEnd();
			}
		}

		private String SerializeWindowLayout (Window window) {
			if (window == null)
				throw new ArgumentNullException(nameof(window));

			StringBuilder value = new StringBuilder();
			// Format is "maximized,left,top,width,height" with invariant culture, e.g.
			// "0,120.00,80.00,1024.00,768.00"; a comma decimal separator would break the split on
			// restore.
			// A minimized window reports off-screen coordinates, so its normal bounds are used.
			Rect bounds = (window.WindowState == WindowState.Minimized && !window.RestoreBounds.IsEmpty)
				? window.RestoreBounds
				: new Rect(window.Left, window.Top, window.Width, window.Height);
			// The maximized flag is the first field because the restore step reads it at index 0
			// and checks it before anything else.
			value.Append((window.WindowState == WindowState.Maximized) ? "1," : "0,");
			value.Append(bounds.Left.ToString("0.00", CultureInfo.InvariantCulture));
			value.Append(",");
			value.Append(bounds.Top.ToString("0.00", CultureInfo.InvariantCulture));
			value.Append(",");
			value.Append(bounds.Width.ToString("0.00", CultureInfo.InvariantCulture));
			value.Append(",");
			value.Append(bounds.Height.ToString("0.00", CultureInfo.InvariantCulture));

			return value.ToString();
		}

		private String SerializeGridControlLayout (GridControl gridControl) {
			if (gridControl == null)
				throw new ArgumentNullException(nameof(gridControl));

			using (MemoryStream memoryStream = new MemoryStream()) {
				gridControl.SaveLayoutToStream(memoryStream);
				memoryStream.Position = 0;

				using (StreamReader streamReader = new StreamReader(memoryStream))
					return streamReader.ReadToEnd();
			}
		}

		private void RestoreTreeListLayout (TreeListControl treeListControl, String layout) {
			if (treeListControl == null)
				throw new ArgumentNullException(nameof(treeListControl));

			// A null or empty layout leaves the control with its defaults.
			if (!String.IsNullOrEmpty(layout)) {
				using (MemoryStream memoryStream = new MemoryStream()) {
					using (StreamWriter streamWriter = new StreamWriter(memoryStream)) {
						streamWriter.Write(layout);
						// Flush pushes the writer's buffered text into the stream before the
						// rewind; otherwise the control could read an empty stream.
						streamWriter.Flush();
						memoryStream.Position = 0;
						treeListControl.RestoreLayoutFromStream(memoryStream);
					}
				}
			}
		}

		private void RetoreWindowLayout (Window window, String layout) {
			if (window == null)
				throw new ArgumentNullException(nameof(window));

			if (String.IsNullOrEmpty(layout))
				return;

			String[] layoutValues = layout.Split(',');
			// Any string that does not have exactly five fields is silently ignored. For example,
			// "1,0.00,0.00,800.00,600.00" only maximizes the window and never applies the stored
			// bounds. A non-numeric field makes Double.Parse throw.
			if (layoutValues.Length == 5) {
				if (layoutValues[0] == "1") {
					window.WindowState = WindowState.Maximized;
				}
				else {
					window.Left = Double.Parse(layoutValues[1], CultureInfo.InvariantCulture);
					window.Top = Double.Parse(layoutValues[2], CultureInfo.InvariantCulture);
					window.Width = Double.Parse(layoutValues[3], CultureInfo.InvariantCulture);
					window.Height = Double.Parse(layoutValues[4], CultureInfo.InvariantCulture);
				}
			}
		}

		private void RestoreGridControlLayout (GridControl gridControl, String layout) {
			if (gridControl == null)
				throw new ArgumentNullException(nameof(gridControl));

			// This follows the same steps as the tree list restore, applied to a GridControl.
			if (!String.IsNullOrEmpty(layout)) {
				using (MemoryStream memoryStream = new MemoryStream()) {
					using (StreamWriter streamWriter = new StreamWriter(memoryStream)) {
						streamWriter.Write(layout);
						streamWriter.Flush();
						memoryStream.Position = 0;
						gridControl.RestoreLayoutFromStream(memoryStream);
					}
				}
			}
		}
	}
}
