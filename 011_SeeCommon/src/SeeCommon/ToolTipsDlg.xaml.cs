using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Linq;

namespace SeeCommon
{
	/// <summary>
	/// Логика взаимодействия для ToolTipsDialog.xaml
	/// </summary>
	public partial class ToolTipsDlg : Window
	{
		/// <summary>
		/// Set when the tip folder is missing or holds no *.html files; once true it is never
		/// cleared, so the browser stays hidden.
		/// </summary>
		private bool tooltipsNotInstalled = false;
		/// <summary>
		/// Stays null until SetToolTipsLocation finds the folder, so LoadNextTip relies on the flag
		/// being checked first.
		/// </summary>
		string[] arrToolTipsFiles = null;

		public ToolTipsDlg ()
		{
			InitializeComponent ();
			this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
			// Preview handler sees Escape before any child control, including the browser, can
			// handle it.
			this.PreviewKeyDown += new KeyEventHandler(Window_CloseByEscapeKey);
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// Navigation waits until the window is loaded, so SetToolTipsLocation must be called
			// before the dialog is shown.
			LoadNextTip();
		}

		private void NextTip_Click(object sender, RoutedEventArgs e)
		{
			LoadNextTip();
		}

		/// <summary>Установить позицию окна.</summary>
		/// <param name="A_numTop">Верхняя граница окна (если позиция задана).</param>
		/// <param name="A_numLeft">Левая граница окна (если позиция задана).</param>
		/// <param name="A_numBottom">Нижняя граница окна (если позиция задана).</param>
		/// <param name="A_numRight">Правая граница окна (если позиция задана).</param>
		public void SetWindowPosition(int A_numTop, int A_numLeft, int A_numBottom, int A_numRight)
		{
			// A zero or negative bound keeps the centred startup position; all four must be
			// positive to take effect.
			if(A_numTop > 0 && A_numLeft > 0 && A_numBottom > 0 && A_numRight > 0)
			{
				this.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
				this.Left = A_numLeft;
				this.Top = A_numTop;
				// Width and height come from the edges: left 100 and right 650 give a width of
				// 550.
				this.Width = A_numRight - A_numLeft;
				this.Height = A_numBottom - A_numTop;
			}
		}

		private void LoadNextTip()
		{
			if (!this.tooltipsNotInstalled)
			{
				Random rnd = new Random();
				// Next(n) returns 0 to n-1, so any file can repeat, including the one already
				// shown.
				string tooltipFilePath = arrToolTipsFiles[rnd.Next(arrToolTipsFiles.Length)];

				Uri tipsUri = new Uri(tooltipFilePath, UriKind.RelativeOrAbsolute);
				this.myWebBrowser.Navigate(tipsUri);
			}
		}

		/// <summary>
		/// Устанавливает путь к папке, в которой лежат тултипсы.
		/// Устанавливает также, выполнить сразу же после инициализации диалога.
		/// При каждой установке нового пути к папке с тултипсами, обновляется список
		/// файлов, из которых каждый раз показывается свой файл.
		/// </summary>
		/// <param name="A_strPath">Путь к папке с тултипсами.</param>
		public void SetToolTipsLocation(string A_strPath)
		{
			if (!Directory.Exists(A_strPath))
			{
				tooltipsNotInstalled = true;
			}
			else
			{
				arrToolTipsFiles = Directory.GetFiles(A_strPath, "*.html");
				if (arrToolTipsFiles == null || arrToolTipsFiles.Count() == 0)
					tooltipsNotInstalled = true;
			}
			if (tooltipsNotInstalled)
				HideBrowser();
		}

		private void HideBrowser()
		{
			this.myWebBrowser.Visibility = System.Windows.Visibility.Hidden;
			this.msgTooltipsNotInstalled.Visibility = System.Windows.Visibility.Visible;
		}

		public bool ShowTipsAtStartup
		{
			get
			{
				// Throws if the check box is ever set to an indeterminate (null) state.
				return this.cbShowTipsAtStartup.IsChecked.Value;
			}
			set
			{
				this.cbShowTipsAtStartup.IsChecked = value;
			}
		}

		private void Window_CloseByEscapeKey(object sender, KeyEventArgs e)
		{
			if(e.Key == Key.Escape)
				this.Close();
		}
	}
}
