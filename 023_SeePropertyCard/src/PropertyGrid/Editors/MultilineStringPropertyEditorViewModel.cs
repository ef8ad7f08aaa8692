/*
 * View model for a multiline string edit dialog. OK sets DialogResult to true and then closes the
 * window through the registered ICurrentWindowService. Cancel closes without touching
 * DialogResult. The window-closed command saves application settings.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using SeePropertyCard.Api;
using SeePropertyCard.Api.Extensions;
using SeePropertyCard.PropertyGrid.Helpers;

using DevExpress.Mvvm;
using DevExpress.Xpf.Core.ServerMode;

namespace SeePropertyCard.PropertyGrid.Editors {
	public class MultilineStringPropertyEditorViewModel : ViewModelBase {
		public MultilineStringPropertyEditorViewModel() {
			this.WindowClosedCommand = new DelegateCommand(OnWindowClosedCommand);
			this.ButtonOkCommand = new DelegateCommand(OnButtonOkCommand);
			this.ButtonCancelCommand = new DelegateCommand(OnButtonCancelCommand);

		}

		void OnButtonCancelCommand() {
			CloseEditor();
		}

		/// <summary>
		/// Does nothing when no ICurrentWindowService is attached, so the window then stays open.
		/// </summary>
		void CloseEditor() {
			if (ClosingWindowService != null) {
				ClosingWindowService.Close();
			}
		}

		void OnButtonOkCommand() {
			// Set before closing, so code that reads DialogResult after the window closes sees
			// true.
			this.DialogResult = true;
			CloseEditor();
		}

		void OnWindowClosedCommand() {
			Properties.Settings.Default.Save();
		}

		public string ThemeName { get; set; }
		public bool DialogResult { get; set; }
		public string TextEditContent { get; set; }
		public ICommand WindowClosedCommand { get; set; }
		public ICommand ButtonOkCommand { get; set; }
		public ICommand ButtonCancelCommand { get; set; }
		/// <summary>
		/// Looked up on each access rather than cached, so it reflects whatever service is
		/// registered at call time.
		/// </summary>
		public ICurrentWindowService ClosingWindowService {
			get { return this.GetService<ICurrentWindowService>(); }
		}
	}
}
