using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.Runtime.CompilerServices;
using DevExpress.Data.Filtering;
using DevExpress.Data.Linq;
using DevExpress.Data.Linq.Helpers;
using DevExpress.Xpf.Grid;

namespace SeeCommon.IISTools.SelectRootFolderDlg
{
    /// <summary>
    /// Interaction logic for SelectRootFolderView.xaml
    /// </summary>
    public partial class SelectRootFolderView : System.Windows.Window
    {
        public SelectRootFolderView()
        {
            InitializeComponent();

            //Direkt am Fenster das FloatingContainerThemeKey "feststellen" und das zum "Hintergrundbrush" machen
            DevExpress.Xpf.Utils.Themes.FloatingContainerThemeKeyExtension floatingThemeKey =
                new DevExpress.Xpf.Utils.Themes.FloatingContainerThemeKeyExtension()
                {
                    ResourceKey = DevExpress.Xpf.Utils.Themes.FloatingContainerThemeKey.FloatContentBackground,
                    ThemeName = DevExpress.Xpf.Core.ApplicationThemeHelper.ApplicationThemeName,   //passe dir das auf die aktuell ermittelte Farbe an.
                };
            // The brush is looked up for the current application theme; when none is found the
            // default window background is kept.
            Brush windowBackground = this.TryFindResource(floatingThemeKey) as Brush;
            if (windowBackground != null)
                this.Background = windowBackground;
        }
    }
}
