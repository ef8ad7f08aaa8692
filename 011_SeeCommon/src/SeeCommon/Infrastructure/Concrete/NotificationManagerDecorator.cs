/*
 * Shows notifications through the static NotificationManager, letting callers pick an icon by
 * DefaultIcon value instead of by URI. Both ShowNotification overloads map the enum to one of the
 * manager's default icon URIs and forward the message. The second overload also passes how long
 * the notification stays shown.
 */
using System;
using SeeCommon.Infrastructure.Abstract;
using SeeCommon.TabControl.Notification;
using IINotificationManager = SeeCommon.TabControl.Notification.NotificationManager;

namespace SeeCommon.Infrastructure.Concrete
{
    public class NotificationManagerDecorator : INotificationManagerDecorator
    {
        public void ShowNotification(string message, DefaultIcon defaultIcon)
        {
            var icon = GetDefaultIcons(defaultIcon);
            IINotificationManager.ShowNotification(message, icon);
        }

        public void ShowNotification(string message, DefaultIcon defaultIcon, TimeSpan displayDuration)
        {
            var icon = GetDefaultIcons(defaultIcon);
            IINotificationManager.ShowNotification(message, icon, displayDuration);
        }

        private Uri GetDefaultIcons(DefaultIcon icon)
        {
            Uri selectedIcon = null;
            // Only Error, Success and Add are mapped. Any other value leaves the URI null, and
            // that null is passed on to the manager.
            switch (icon)
            {
                case DefaultIcon.Error:
                    selectedIcon = IINotificationManager.DefaultIcons.Error;
                    break;
                case DefaultIcon.Success:
                    selectedIcon = IINotificationManager.DefaultIcons.Success;
                    break;
                case DefaultIcon.Add:
                    selectedIcon = IINotificationManager.DefaultIcons.Add;
                    break;
            }

            return selectedIcon;
        }
    }
}
