/*
 * Shows a modal marquee progress window titled from the bindable Title property and closes it on
 * request. ShowDialog blocks until the window closes, so Close has to come from code that runs
 * while the modal loop is active. Close then drops the stored window, so a later ShowDialog
 * creates a fresh one.
 */
using SeeCommon.ProgressBar;
using DevExpress.Mvvm.UI;
using System.Windows;

namespace SeeCommon.Mvvm
{
    public class MarqueeProgressBarDlgService : ServiceBase, IMarqueeProgressBarDlgService
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(MarqueeProgressBarDlgService), new PropertyMetadata(string.Empty));

        public string Title { get { return (string)GetValue(TitleProperty); } set { SetValue(TitleProperty, value); } }

        MarqueeProgressBarDlg _progressDialog;

        public void ShowDialog()
        {
            var ownerWindow = Window.GetWindow(AssociatedObject);
            // When the service is not inside a window, the application's main window becomes the
            // owner.
            if (ownerWindow == null)
            {
                ownerWindow = Application.Current.MainWindow;
            }

            _progressDialog = new MarqueeProgressBarDlg();
            _progressDialog.Owner = ownerWindow;
            _progressDialog.Title = Title;

            _progressDialog.ShowDialog();
        }

        public void Close()
        {
            if (_progressDialog != null)
            {
                _progressDialog.Close();
            }

            _progressDialog = null;
        }
    }
}
