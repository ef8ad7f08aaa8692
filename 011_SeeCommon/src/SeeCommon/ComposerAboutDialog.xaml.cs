/*
 * Backs an About window with looping scrolling text, built the same way as the other About dialog.
 * After rendering, a 15-second animation clock drives the text block's Canvas.Top from the
 * canvas's height to minus the block's height. One button toggles the clock between paused and
 * running, and while it is paused the mouse wheel seeks the text. Escape or a left mouse click
 * closes the window, links open through the shell, and the technical-info helper receives the
 * DataContext.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Navigation;

namespace SeeCommon
{
    /// <summary>
    /// Interaction logic for ComposerAboutDialog.xaml
    /// </summary>
    public partial class ComposerAboutDialog : Window
    {
        /// <summary>
        /// Assigned in Window_ContentRendered. The mouse-wheel and scroll-button handlers
        /// dereference it without checking, so they assume rendering has already happened.
        /// </summary>
        AnimationClock clock;

        public ComposerAboutDialog()
        {
            InitializeComponent();
            tbmarquee.Visibility = Visibility.Hidden;
            // PreviewKeyDown tunnels from the window down, so Escape reaches this handler before
            // any focused child control can handle it.
            this.PreviewKeyDown += Window_CloseByEscapeKey;
        }

        private void btnTechInfo_Click(object sender, RoutedEventArgs e)
        {
            var window = new TechnicalInformation.TechnicalInformationHelper();
            // Throws InvalidCastException when DataContext holds another type.
            var technicalInformation = (SeeCommon.Data.TAboutDialogData)this.DataContext;
            window.SetDialogData(technicalInformation);
            window.ShowDialog();
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            // Setup text scrolling (for some reason this can't be done via xaml)
            var doubleAnimation = new DoubleAnimation()
            {
                From = canMain.ActualHeight,
                To = -tbmarquee.ActualHeight,
                RepeatBehavior = RepeatBehavior.Forever,
                Duration = System.TimeSpan.Parse("0:0:15")
            };

            // The clock is kept so that the pause, resume and seek calls act on this exact
            // animation instance.
            clock = doubleAnimation.CreateClock();

            tbmarquee.ApplyAnimationClock(Canvas.TopProperty, clock);
            tbmarquee.Visibility = Visibility.Visible;
        }

        private void canMain_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (clock.IsPaused)
            {
                // Adapt position
                TimeSpan time = (TimeSpan)clock.CurrentTime;
                // Adds the wheel delta as milliseconds: a delta of 120 at 3 s moves the text to
                // 3.12 s.
                time += TimeSpan.FromMilliseconds(e.Delta);
                if (time < TimeSpan.Zero)
                    time = new TimeSpan(0, 0, 15) + time;
                clock.Controller.Seek(time, TimeSeekOrigin.BeginTime);
            }
        }

        private void Window_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Close();
            // Marks the click handled so it does not travel further up the element tree.
            e.Handled = true;
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Passing the URI to Process.Start lets the shell open it with the default handler.
            System.Diagnostics.Process.Start(e.Uri.ToString());
            e.Handled = true;
        }

        private void btnScroll_Click(object sender, RoutedEventArgs e)
        {
            if (clock.IsPaused)
            {
                btnScroll.Content = Properties.Resources.AboutDlg_DisableScrolling;
                clock.Controller.Resume();
            }
            else
            {
                btnScroll.Content = Properties.Resources.AboutDlg_EnableScrolling;
                clock.Controller.Pause();
            }
        }

        private void Window_CloseByEscapeKey(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape)
                Close();
        }
    }
}
