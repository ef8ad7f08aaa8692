/*
 * Service that a view model calls to open a modal marquee progress dialog and later close it. The
 * dialog is owned by the window containing the service's associated element, or else by the
 * application's main window, and its caption comes from the bindable Title property.
 */
using System;
using System.Windows;
using DevExpress.Mvvm.UI;
using DevExpress.Mvvm;
using SeeCommon.ProgressBar;

namespace SeeCommon.Mvvm
{
    public class MarqueeProgressBarDlgService : ServiceBase, IMarqueeProgressBarDlgService
    {
        public static readonly DependencyProperty TitleProperty;


        static MarqueeProgressBarDlgService()
        {
            TitleProperty = DependencyProperty.Register( "Title", typeof( String ), typeof( MarqueeProgressBarDlgService ), new PropertyMetadata( String.Empty ) );
        }


        public string Title
        {
            get { return (string)GetValue( MarqueeProgressBarDlgService.TitleProperty ); }
            set { SetValue( MarqueeProgressBarDlgService.TitleProperty, value ); }
        }


        private MarqueeProgressBarDlg _progressDialog = null;


        public void ShowDialog()
        {
            var owner = Window.GetWindow( this.AssociatedObject );
            if ( owner == null )
            {
                owner = Application.Current.MainWindow;
            }

            _progressDialog = new MarqueeProgressBarDlg();
            _progressDialog.Owner = owner;
            _progressDialog.Title = Title;
            // ShowDialog blocks here until the dialog closes, so Close has to be reached from code
            // that runs while the dialog is open.
            _progressDialog.ShowDialog();
        }


        public void Close()
        {
            if ( _progressDialog != null )
            {
                _progressDialog.Close();
            }

            // Cleared even when nothing was open, so repeated Close calls do nothing.
            _progressDialog = null;
        }
    }
}
