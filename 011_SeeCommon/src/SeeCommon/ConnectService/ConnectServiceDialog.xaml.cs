/*
 * WPF dialog window that, after loading its XAML, takes the background brush from the current
 * application theme's floating-container resources.
 */
using System.Windows;
using DevExpress.Xpf.Utils.Themes;
using DevExpress.Xpf.Core;

namespace SeeCommon.ConnectService
{
	/// <summary>
	/// ConnectServiceDialog.xaml の相互作用ロジック
	/// </summary>
	public partial class ConnectServiceDialog : Window
	{
		public ConnectServiceDialog()
		{
			this.InitializeComponent();

            this.SetBackground();
        }


        private void SetBackground()
        {
            FloatingContainerThemeKeyExtension key = new FloatingContainerThemeKeyExtension();
            key.ResourceKey = FloatingContainerThemeKeys.Background;
            key.ThemeName = ApplicationThemeHelper.ApplicationThemeName;

            // If no brush is found for this theme, the window keeps the background set in its
            // XAML.
            var backgroundBrush = this.TryFindResource( key ) as System.Windows.Media.Brush;

            if ( backgroundBrush != null )
            {
                this.Background = backgroundBrush;
            }

        }

    }
}
