using System;
using System.Windows;

namespace SeeCommon.TabControl.Notification
{
    /// <summary>
    /// Interaction logic for NotificationWindow.xaml
    /// </summary>
    public partial class NotificationWindow : Window
    {
        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="NotificationWindow"/> class.
        /// </summary>
        public NotificationWindow()
        {
            InitializeComponent();
        }
        #endregion

        #region eventhandling

        /// <summary>
        /// Handles the Completed event of the DoubleAnimationUsingKeyFrames control.
        /// Closes the <see cref="NotificationWindow"/>.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void DoubleAnimationUsingKeyFrames_Completed(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion
    }
}
