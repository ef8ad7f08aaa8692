/*
 * Offers message-box calls and WPF enum constants as members of an instance, with one shared
 * instance exposed as `Default`. Every `Show` overload funnels into the protected virtual
 * `InternalShow`. Omitted arguments become OK and no icon, and the default button index is always
 * passed as 0. An instance of this class itself shows nothing and returns `MessageBoxResult.None`;
 * anything is displayed only where `InternalShow` is overridden.
 */
using System;
using System.Windows;

namespace SeePropertyCard.Api
{
    public class PythonScriptMessageBoxProvider
    {
        static PythonScriptMessageBoxProvider _Default = new PythonScriptMessageBoxProvider();
        /// <summary>
        /// Returns the instance created during type initialization, which is of this base class.
        /// </summary>
        public static PythonScriptMessageBoxProvider Default { get { return _Default; } }

        public PythonScriptMessageBoxProvider() { }

        public MessageBoxResult Show(String message, String caption, MessageBoxImage iconType, MessageBoxButton button) 
        {
            return InternalShow(message, caption, iconType, button, 0);
        }

        public MessageBoxResult Show(String message, String caption, MessageBoxImage iconType)
        {
            return InternalShow(message, caption, iconType, MessageBoxButton.OK, 0);
        }

        public MessageBoxResult Show(String message, String caption)
        {
            return InternalShow(message, caption, MessageBoxImage.None, MessageBoxButton.OK, 0);
        }

        /// <summary>
        /// `new MessageBoxResult()` is the enum's zero value, which is `MessageBoxResult.None`.
        /// </summary>
        public readonly MessageBoxResult ResultNone = new MessageBoxResult();
        /// <summary>
        /// Each field copies one WPF enum value onto the instance, so a holder of a provider reads
        /// `provider.ResultYes` as `MessageBoxResult.Yes` without naming the WPF type.
        /// </summary>
        public readonly MessageBoxResult ResultOK = MessageBoxResult.OK;
        public readonly MessageBoxResult ResultCancel = MessageBoxResult.Cancel;
        public readonly MessageBoxResult ResultYes = MessageBoxResult.Yes;
        public readonly MessageBoxResult ResultNo = MessageBoxResult.No;

        public readonly MessageBoxButton ButtonOK = MessageBoxButton.OK;
        public readonly MessageBoxButton ButtonOKCancel = MessageBoxButton.OKCancel;
        public readonly MessageBoxButton ButtonYesNo = MessageBoxButton.YesNo;
        public readonly MessageBoxButton ButtonYesNoCancel = MessageBoxButton.YesNoCancel;

        /// <summary>
        /// `new MessageBoxImage()` is likewise the zero value, `MessageBoxImage.None`.
        /// </summary>
        public readonly MessageBoxImage ImageNone = new MessageBoxImage();
        public readonly MessageBoxImage ImageExclamation = MessageBoxImage.Exclamation;
        public readonly MessageBoxImage ImageError = MessageBoxImage.Error;
        public readonly MessageBoxImage ImageInformation = MessageBoxImage.Information;
        public readonly MessageBoxImage ImageQuestion = MessageBoxImage.Question;

        /// <summary>
        /// `defaultButtonIndex` is not used here; overrides receive it, always as 0 from the public
        /// overloads.
        /// </summary>
        protected virtual MessageBoxResult InternalShow(String message, String caption, MessageBoxImage iconType, MessageBoxButton button, UInt32 defaultButtonIndex) 
        {
            return MessageBoxResult.None;
        }
    }
}
