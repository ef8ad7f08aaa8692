using System.Windows;
using System.Windows.Controls;

namespace SeeCommon.IISTools.DeleteServiceDlg
{
	/// <summary>
	/// Interaction logic for DeleteServiceView.xaml
	/// </summary>
	public partial class DeleteServiceView : UserControl
	{
		/// <summary>
		/// Loads the XAML-defined layout for the delete service view.
		/// </summary>
		public DeleteServiceView()
		{
			this.InitializeComponent();
		}
	}
}
