/*
 * Declares notifications that each show one of the DefaultIcon values, with or without an explicit
 * display duration.
 */
using System;
using System.Windows;

namespace SeeCommon.Infrastructure.Abstract
{
    public enum DefaultIcon
    {
        Error,
        Success,
        Add
    }

    internal interface INotificationManagerDecorator
    {
        void ShowNotification(string message, DefaultIcon defaultIcon);

        void ShowNotification(string message, DefaultIcon defaultIcon, TimeSpan displayDuration);
    }
}
