using System.Windows;
using System.Windows.Controls;

namespace SeeCommon.ProgressBar
{
    /// <summary>
    /// A small modal window with a progress bar (0..100, or indeterminate) that the caller closes
    /// with CloseDialog when its work is done.
    /// </summary>
    public class ProgressBarDlg : Window
    {
        private readonly System.Windows.Controls.ProgressBar progressBar;

        public ProgressBarDlg()
        {
            Width = 350;
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            progressBar = new System.Windows.Controls.ProgressBar { Minimum = 0, Maximum = 100, Height = 20, Margin = new Thickness(12) };
            Content = progressBar;
        }

        public double Value
        {
            get { return progressBar.Value; }
            set { progressBar.Value = value; }
        }

        public bool IsIndeterminate
        {
            get { return progressBar.IsIndeterminate; }
            set { progressBar.IsIndeterminate = value; }
        }

        public void CloseDialog()
        {
            Close();
        }
    }

    /// <summary>
    /// The progress window for work of unknown length: the bar runs without a value.
    /// </summary>
    public class MarqueeProgressBarDlg : ProgressBarDlg
    {
        public MarqueeProgressBarDlg()
        {
            IsIndeterminate = true;
        }
    }
}
