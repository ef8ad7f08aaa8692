/*
 * View model bound by a notification window, holding the message, icon and display time. Without
 * arguments it shows the Success icon for 1000 ms with no message. Each constructor sets only its
 * own values and leaves the rest at these defaults.
 */
using DevExpress.Mvvm;
using System;

namespace SeeCommon.TabControl.Notification
{
    public class NotificationWindowViewModel : ViewModelBase
    {
        #region constructor

        public NotificationWindowViewModel() { }

        /// <summary>
        /// Keeps the default Success icon and an empty message.
        /// </summary>
        public NotificationWindowViewModel(TimeSpan displayDuration) : this()
        {
            this.DisplayDuration = displayDuration;
        }

        /// <summary>
        /// DisplayDuration keeps its 1000 ms default here.
        /// </summary>
        public NotificationWindowViewModel(Uri iconSource, string message)
            : this()
        {
            this.Message = message;
            this.IconSource = iconSource;
        }

        #endregion

        #region fields

        private TimeSpan _DisplayDuration = TimeSpan.FromMilliseconds(1000);
        public TimeSpan DisplayDuration
        {
            get { return _DisplayDuration; }
            // Unlike IconSource and Message, setting this raises no change notification.
            set { _DisplayDuration = value; }
        }

        private Uri _IconSource = NotificationManager.DefaultIcons.Success;
        public Uri IconSource
        {
            get { return _IconSource; }
            set { _IconSource = value;
            RaisePropertyChanged(() => IconSource);
            }
        }

        private string _Message;
        public string Message
        {
            get { return _Message; }
            set { _Message = value;
            RaisePropertyChanged(() => Message);
            }
        }
        #endregion

    }
}
