/*
 * Carries popup notifications from any part of the application to whoever displays them.
 * ShowNotification packs message, icon and duration into NotificationEventArgs and raises the
 * static NotificationShown event. The library only raises the event and leaves display to the
 * subscriber. If nothing is subscribed, the call does nothing. DefaultIcons offers ready-made icon
 * URIs for the common cases.
 */
using System;

namespace SeeCommon.TabControl.Notification
{
    public class NotificationEventArgs : EventArgs
    {
        public string Message { get; private set; }
        public Uri IconUri { get; private set; }
        public TimeSpan DisplayDuration { get; private set; }

        public NotificationEventArgs(string message, Uri iconUri, TimeSpan displayDuration)
        {
            this.Message = message;
            this.IconUri = iconUri;
            this.DisplayDuration = displayDuration;
        }
    }

    /// <summary>
    /// Meldet <see cref="NotificationEventArgs"/> zur Visualisierung seitens der Applikation.
    /// Definition der Standard Icons
    /// </summary>
    public static class NotificationManager
    {
        /// <summary>
        /// Standards Icons zur Verwendung als <see cref="NotificationEventArgs.IconUri"/>
        /// </summary>
        public static class DefaultIcons
        {
            /// <summary>
            /// Absolute pack URIs point to image resources compiled into the named assembly, so
            /// they resolve only while that assembly is loaded.
            /// </summary>
            public readonly static Uri Error = new Uri(@"pack://application:,,,/SeeCommon.v6.20;component/TabControl/Notification/Icons/Cancel_32x32.png", UriKind.Absolute);
            public readonly static Uri Success = new Uri(@"pack://application:,,,/SeeCommon.v6.20;component/TabControl/Notification/Icons/Apply_32x32.png", UriKind.Absolute);
            public readonly static Uri Add = new Uri(@"pack://application:,,,/SeeCommon.v6.20;component/TabControl/Notification/Icons/Add_32x32.png", UriKind.Absolute);
        }

        public static void ShowNotification(string message, Uri iconUri)
        {
            // Callers without a duration get a one-second display.
            NotificationManager.ShowNotification(message, iconUri, TimeSpan.FromMilliseconds(1000));
        }

        public static void ShowNotification(string message, Uri iconUri, TimeSpan displayDuration)
        {
            // Checking for subscribers avoids a NullReferenceException when no display handler is
            // attached yet.
            if (NotificationShown != null)
            {
                NotificationShown(new NotificationEventArgs(message, iconUri, displayDuration));
            }
        }

        public delegate void NotificationShownHandler(NotificationEventArgs e);
        public static event NotificationShownHandler NotificationShown;
    }

}
