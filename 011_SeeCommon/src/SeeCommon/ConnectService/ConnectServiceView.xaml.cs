/*
 * Code-behind for a WPF user control that only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace SeeCommon.ConnectService
{
	/// <summary>
	/// ConnectServiceView.xaml の相互作用ロジック
	/// </summary>
	public partial class ConnectServiceView : UserControl
	{
        public ConnectServiceView()
		{
			this.InitializeComponent();
		}
	}
}
