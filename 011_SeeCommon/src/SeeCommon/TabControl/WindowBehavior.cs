/*
 * Window behavior that links a window to a TabControl bound through SeeTabInstance. It keeps a
 * trailing asterisk on the window title while the control reports unsaved changes, asks whether to
 * save, discard or cancel when the window closes with unsaved changes, and routes the Close
 * command to this window. It also shows each notification raised through NotificationManager as an
 * owned popup window, which a background thread fades out and closes after the notification's
 * display duration. Subscriptions made in OnAttached are undone in OnDetaching, and the
 * notification subscription also when the window closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Input;
using Microsoft.Expression.Interactivity.Input;
using System.ComponentModel;
using SeeCommon.TabControl.Notification;
using System.Threading;
using SeeCommon.SeeMessageBox;
using System.Windows.Threading;
using SeeCommon.Properties;

namespace SeeCommon.TabControl
{
    public class WindowBehavior : Behavior<Window>
    {

        public TabControl SeeTabInstance
        {
            get { return (TabControl)this.GetValue(SeeTabInstanceProperty); }
            set { this.SetValue(SeeTabInstanceProperty, value); }
        }

        /// <summary>
        /// Changing the bound control moves the UnsavedStateChanged subscription from the old
        /// control to the new one.
        /// </summary>
        public static readonly DependencyProperty SeeTabInstanceProperty = DependencyProperty.Register(
            "SeeTabInstance", typeof(TabControl), typeof(WindowBehavior),
            new PropertyMetadata(null, new PropertyChangedCallback(OnSeeTabInstanceChanged)));


        private static void OnSeeTabInstanceChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var behavior = sender as WindowBehavior;

            // The type checks skip null, so binding to or from no control only adds or only
            // removes a subscription.
            if (e.OldValue is TabControl)
            {
                (e.OldValue as TabControl).UnsavedStateChanged -= behavior.WindowTitleBehavior_UnsavedStateChanged;   
            }

            if (e.NewValue is TabControl)
            {
                (e.NewValue as TabControl).UnsavedStateChanged += behavior.WindowTitleBehavior_UnsavedStateChanged;
            }
        }

        private void WindowTitleBehavior_UnsavedStateChanged(object sender, UnsavedStateChangedEventArgs e)
        {
            // Appends one asterisk only when the title is non-empty and does not already end with
            // one, so "Orders" becomes "Orders*" and repeated events leave it unchanged; an empty
            // title stays empty.
            if (e.IsUnsaved)
            {
                    if (!string.IsNullOrEmpty(this.AssociatedObject.Title) &&
                        this.AssociatedObject.Title.Length > 0 &&
                        this.AssociatedObject.Title[this.AssociatedObject.Title.Length-1] != '*')
                            this.AssociatedObject.Title += "*";
            }
            else
            {
                    // TrimEnd removes every trailing asterisk, so "Orders**" also returns to
                    // "Orders".
                    if (!string.IsNullOrEmpty(this.AssociatedObject.Title) &&
                        this.AssociatedObject.Title.Length > 0 &&
                        this.AssociatedObject.Title[this.AssociatedObject.Title.Length-1] == '*')
                        this.AssociatedObject.Title = this.AssociatedObject.Title.TrimEnd('*');
            }
        }



        private CommandBinding closeCommandBinding;

        protected override void OnAttached()
        {
            base.OnAttached();

            this.AssociatedObject.Closing += this.AssociatedObject_Closing;
            this.AssociatedObject.Closed += this.AssociatedObject_Closed;

            if (this.SeeTabInstance != null)
            {
                // Removing before adding keeps a single subscription when the property callback
                // already subscribed this handler.
                this.SeeTabInstance.UnsavedStateChanged -= this.WindowTitleBehavior_UnsavedStateChanged;
                this.SeeTabInstance.UnsavedStateChanged += this.WindowTitleBehavior_UnsavedStateChanged;
            }

            var invokeCommandAction = new InvokeCommandAction
            {
                Command = ApplicationCommands.Find
            };

            var keyTrigger = new KeyTrigger
            {
                Key = Key.F,
                Modifiers = ModifierKeys.Control
            };

            keyTrigger.Actions.Add(invokeCommandAction);

            // Registered on this window only, so the binding closes the window that received the
            // command. It is removed again on detach.
            this.closeCommandBinding = new CommandBinding(ApplicationCommands.Close, Close, CanClose);
            this.AssociatedObject.CommandBindings.Add(this.closeCommandBinding);

           NotificationManager.NotificationShown+=NotificationManager_NotificationShown;

        }


        /// <summary>
        /// Expects the new NotificationWindow to carry a NotificationWindowViewModel as
        /// DataContext; icon and message come from the event, and this window becomes the popup's
        /// owner.
        /// </summary>
        private void NotificationManager_NotificationShown(NotificationEventArgs e)
        {
            NotificationWindow notificationWindow = new NotificationWindow();
            NotificationWindowViewModel vm = notificationWindow.DataContext as NotificationWindowViewModel;
            vm.IconSource = e.IconUri;
            vm.Message = e.Message;
            notificationWindow.Owner = this.AssociatedObject;
            notificationWindow.Show();

            // The waiting runs on a separate thread so the sleeps do not block the UI thread.
            var timerAnimation = new Thread(() => ManageNotificationAnimation(notificationWindow,e));
            timerAnimation.Start();
            
        }


        /// <summary>
        /// Waits the display duration, then uses the dispatcher to enter the "FadeOut" visual
        /// state, waits one second for it to play and closes the window, since the window must be
        /// touched on its own thread. A 3-second duration closes the popup about 4 seconds after it
        /// appears.
        /// </summary>
        private void ManageNotificationAnimation(Window w,NotificationEventArgs e)
        {
            try
            {
                Thread.Sleep((int)e.DisplayDuration.TotalMilliseconds);

                this.Dispatcher.Invoke(new Action(() => VisualStateManager.GoToElementState(w, "FadeOut", true)));

                Thread.Sleep(1000);

                this.Dispatcher.Invoke(new Action(() => w.Close()));
            }
            catch (Exception) {  }
        }


        private void Close(object sender, ExecutedRoutedEventArgs e)
        {
            this.AssociatedObject.Close();
        }

        /// <summary>
        /// Closing is always allowed for this window.
        /// </summary>
        private void CanClose(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Reverses OnAttached; it also clears every trigger on the window, not only ones added
        /// here.
        /// </summary>
        protected override void OnDetaching()
        {
            this.AssociatedObject.Closing -= this.AssociatedObject_Closing;
            this.AssociatedObject.Closed -= this.AssociatedObject_Closed;
            this.AssociatedObject.Triggers.Clear();
            this.AssociatedObject.CommandBindings.Remove(this.closeCommandBinding);

            if (this.SeeTabInstance != null)
            {
                this.SeeTabInstance.UnsavedStateChanged -= this.WindowTitleBehavior_UnsavedStateChanged;
            }

            NotificationManager.NotificationShown -= NotificationManager_NotificationShown;
        }

        /// <summary>
        /// Stops receiving notifications once the window is gone, even while the behavior stays
        /// attached.
        /// </summary>
        private void AssociatedObject_Closed(object sender, EventArgs e)
        {
            NotificationManager.NotificationShown -= NotificationManager_NotificationShown;
        }


        /// <summary>
        /// Nothing is asked when no control is bound or nothing is unsaved. Without validation
        /// errors, Yes runs the Save command, Cancel keeps the window open and any other answer
        /// discards the changes. With validation errors saving is not offered: Yes discards and
        /// lets the window close, anything else keeps it open.
        /// </summary>
        private void AssociatedObject_Closing(object sender, CancelEventArgs e)
        {
            if (this.SeeTabInstance != null)
            {
                if (this.SeeTabInstance.HasUnsavedChanges)
                {

                    if (!this.SeeTabInstance.HasValidationErrors)
                    {
                        var messageBoxResult = SeeMessageBoxHelper.Show(
                            Window.GetWindow(this.SeeTabInstance),
                             Resources.ApplicationBase_SaveQuestion,
                            TabControl.ApplicationCloseSave_Title,
                            MessageBoxButton.YesNoCancel,
                            EIconType.eIconQuestion);

                        if (messageBoxResult == (int)MessageBoxResult.Yes)
                        {
                            // The tab control is the command target; HasUnsavedChanges is read
                            // again afterwards to judge whether saving worked.
                            ApplicationCommands.Save.Execute(this, SeeTabInstance);
                            // Changes that could not be saved keep the window open.
                            e.Cancel = SeeTabInstance.HasUnsavedChanges;
                        }
                        else if (messageBoxResult == (int)MessageBoxResult.Cancel)
                        {
                            e.Cancel = true;
                        }
                        else
                        {
                            SeeTabInstance.Tabs.DiscardChanges();
                        }
                    }
                    else
                    {
                        var messageBoxResult = SeeMessageBoxHelper.Show(
                            Window.GetWindow(this.SeeTabInstance),
                             Resources.TabControl_ValidationErrors_message,
                            TabControl.ApplicationCloseValidationErrors_Title,
                            MessageBoxButton.YesNoCancel,
                            EIconType.eIconExclamation);

                        if (messageBoxResult == (int)MessageBoxResult.Yes)
                        {
                            SeeTabInstance.Tabs.DiscardChanges();
                        }
                        else
                        {
                            e.Cancel = true;
                        }
                    }
                }
            }
        }
    }
}
