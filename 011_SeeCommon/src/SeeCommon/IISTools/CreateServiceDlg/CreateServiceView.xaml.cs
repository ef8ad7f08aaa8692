/*
 * Gives the create-service window the background brush of the current DevExpress theme's floating
 * windows, looked up when the window is built. If no such resource is found, the window keeps
 * whatever Background it already has.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using SeeCommon.Dialogs;

namespace SeeCommon.IISTools.CreateServiceDlg
{
	/// <summary>
	/// Interaction logic for CreateServiceView.xaml
	/// </summary>
	public partial class CreateServiceView : Window
	{
		public CreateServiceView()
		{
			this.InitializeComponent();

			var backgroundBrushResource = new DevExpress.Xpf.Utils.Themes.FloatingContainerThemeKeyExtension()
			{
				ResourceKey = DevExpress.Xpf.Utils.Themes.FloatingContainerThemeKeys.FloatingWindowBackground,
				ThemeName = DevExpress.Xpf.Core.ApplicationThemeHelper.ApplicationThemeName
			};

			// This runs after InitializeComponent, so the theme brush replaces any Background set
			// in the XAML; the `as` cast yields null for a missing or non-brush resource.
			var brush = TryFindResource(backgroundBrushResource) as Brush;
			if (brush != null)
				Background = brush;
		}
	}
}
