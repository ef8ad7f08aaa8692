using System.Windows;
using System.Windows.Controls;

namespace SeeCommon.IISTools.ServiceInstancesDlg
{
	/// <summary>
	/// Interaction logic for ServiceInstancesView.xaml
	/// </summary>
	public partial class ServiceInstancesView : UserControl
	{
		/// <summary>
		/// Loads the XAML-defined layout for the service instances view.
		/// </summary>
		public ServiceInstancesView()
		{
			this.InitializeComponent();
		}
	}
}
