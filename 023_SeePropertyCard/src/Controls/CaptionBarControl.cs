/*
 * A WPF bar that starts collapsed and builds its own content in code. The caption text and the
 * check box bind to the bar's Caption and DontShowAgain dependency properties with the bar as
 * their source. The check box binding is two way, so a user's tick updates DontShowAgain. Show
 * raises Shown and then makes the bar visible. Close collapses the bar and raises Closed, but only
 * if it was visible; the event carries the DontShowAgain value at that moment and the close
 * action.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SeePropertyCard.Controls
{
    /// <summary>
    /// A notification bar above the grid: a caption, a "Do not show again" check box and a close
    /// button. Show and Close toggle its visibility and raise Shown / Closed.
    /// </summary>
    public class CaptionBar : ContentControl
    {
        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.Register("Caption", typeof(string), typeof(CaptionBar), new PropertyMetadata(Properties.Resources.Warning_HiddenItems));

        public static readonly DependencyProperty DontShowAgainProperty =
            DependencyProperty.Register("DontShowAgain", typeof(bool), typeof(CaptionBar), new PropertyMetadata(false));

        private readonly CheckBox _DontShowAgainBox;

        public CaptionBar()
        {
            // The bar stays hidden until Show is called.
            Visibility = Visibility.Collapsed;
            TextBlock caption = new TextBlock() { Margin = new Thickness(4, 2, 4, 2) };
            caption.SetBinding(TextBlock.TextProperty, new System.Windows.Data.Binding("Caption") { Source = this });
            _DontShowAgainBox = new CheckBox() { Content = Properties.Resources.CaptionBar_DontShowAgain, Margin = new Thickness(4, 2, 4, 2) };
            _DontShowAgainBox.SetBinding(CheckBox.IsCheckedProperty, new System.Windows.Data.Binding("DontShowAgain") { Source = this, Mode = System.Windows.Data.BindingMode.TwoWay });
            Button close = new Button() { Content = Properties.Resources.CaptionBar_Close, Margin = new Thickness(4, 2, 4, 2) };
            // The button passes CloseButton, so handlers can tell a click from a call to Close(),
            // which passes Normal.
            close.Click += (s, e) => Close(CaptionBarCloseAction.CloseButton);
            DockPanel panel = new DockPanel();
            // Children dock in the order they are added: the close button is rightmost, the check
            // box sits to its left, and the caption, added last, fills the rest.
            DockPanel.SetDock(close, Dock.Right);
            DockPanel.SetDock(_DontShowAgainBox, Dock.Right);
            panel.Children.Add(close);
            panel.Children.Add(_DontShowAgainBox);
            panel.Children.Add(caption);
            Content = panel;
        }

        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        public bool DontShowAgain
        {
            get { return (bool)GetValue(DontShowAgainProperty); }
            set { SetValue(DontShowAgainProperty, value); }
        }

        public event CaptionBarShowEventHandler Shown;

        public event CaptionBarCloseEventHandler Closed;

        public void Show()
        {
            // A local copy of the handler means a handler removed at the same moment cannot cause
            // a null call.
            CaptionBarShowEventHandler handler = Shown;
            if (handler != null)
                handler(this, new CaptionBarShowEventArgs());
            // Shown is raised before the bar becomes visible, and it is raised again even if the
            // bar is already showing.
            Visibility = Visibility.Visible;
        }

        public void Close()
        {
            Close(CaptionBarCloseAction.Normal);
        }

        public void Close(CaptionBarCloseAction action)
        {
            // Closing a bar that is not visible does nothing, so Closed is raised at most once per
            // Show.
            if (Visibility != Visibility.Visible)
                return;
            Visibility = Visibility.Collapsed;
            CaptionBarCloseEventHandler handler = Closed;
            if (handler != null)
                handler(this, new CaptionBarCloseEventArgs(DontShowAgain, action));
        }
    }
}
