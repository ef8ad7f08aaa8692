/*
 * Window that shows a text message; Message reads and writes the text block directly, and the
 * button handler closes the window.
 */
using System.Windows;

namespace SeeCommon.XmlReport
{
	/// <summary>
	/// Логика взаимодействия для SimpleReportDialog.xaml
	/// </summary>
	public partial class SimpleReportDialog : Window
	{
		public SimpleReportDialog()
		{
			InitializeComponent();
		}

		public string Message
		{
			get { return tbMessage.Text; }
			set { tbMessage.Text = value; }
		}

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}
	}
}
