/*
 * Themes the delete-service dialog window with the current DevExpress theme's floating-window
 * background brush. The brush is looked up after the XAML loads and applied only when the lookup
 * returns a Brush.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using DevExpress.Xpf.Core;
using DevExpress.Xpf.Utils.Themes;

namespace SeeCommon.IISTools.DeleteServiceDlg
{
	/// <summary>
	/// Interaction logic for DeleteServiceDialog.xaml
	/// </summary>
	public partial class DeleteServiceDialog : Window
	{
		public DeleteServiceDialog()
		{
			this.InitializeComponent();

			var backgroundBrushResource = new FloatingContainerThemeKeyExtension()
			{
				ResourceKey = FloatingContainerThemeKeys.FloatingWindowBackground,
				ThemeName = ApplicationThemeHelper.ApplicationThemeName
			};

			var brush = TryFindResource(backgroundBrushResource) as Brush;
			if (brush != null)
				Background = brush;
		}
	}
}
