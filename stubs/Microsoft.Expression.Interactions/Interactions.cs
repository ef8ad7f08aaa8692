// Stand-in for Microsoft.Expression.Interactions (Blend SDK): the KeyTrigger (a key with modifiers
// pressed on the element) and GoToStateAction (moves the target to a visual state).
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/interactions", "Microsoft.Expression.Interactivity.Core")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/interactions", "Microsoft.Expression.Interactivity.Input")]
[assembly: XmlnsPrefix("http://schemas.microsoft.com/expression/2010/interactions", "ei")]

namespace Microsoft.Expression.Interactivity.Input
{
    public enum KeyTriggerFiredOn { KeyDown, KeyUp }

    public class KeyTrigger : System.Windows.Interactivity.EventTrigger
    {
        public KeyTrigger() : base("KeyDown") { }

        /// <summary>
        /// Key and Modifiers are plain properties here, so unlike the Blend SDK's dependency
        /// properties they cannot be bound or styled.
        /// </summary>
        public Key Key { get; set; }
        public ModifierKeys Modifiers { get; set; }
        public KeyTriggerFiredOn FiredOn
        {
            get { return EventName == "KeyUp" ? KeyTriggerFiredOn.KeyUp : KeyTriggerFiredOn.KeyDown; }
            set { EventName = value == KeyTriggerFiredOn.KeyUp ? "KeyUp" : "KeyDown"; }
        }

        protected override void OnEvent(EventArgs eventArgs)
        {
            KeyEventArgs args = eventArgs as KeyEventArgs;
            if (args != null && args.Key == Key && Keyboard.Modifiers == Modifiers)
                InvokeActions(eventArgs);
        }
    }
}

namespace Microsoft.Expression.Interactivity.Core
{
    public class GoToStateAction : TargetedTriggerAction<FrameworkElement>
    {
        public static readonly DependencyProperty StateNameProperty =
            DependencyProperty.Register("StateName", typeof(string), typeof(GoToStateAction), new PropertyMetadata(string.Empty));

        public string StateName { get { return (string)GetValue(StateNameProperty); } set { SetValue(StateNameProperty, value); } }
        /// <summary>
        /// UseTransitions is likewise a plain property rather than a dependency property as in the
        /// Blend SDK; its default of true matches.
        /// </summary>
        public bool UseTransitions { get; set; } = true;

        protected override void Invoke(object parameter)
        {
            FrameworkElement target = Target;
            if (target == null || string.IsNullOrEmpty(StateName)) return;
            Control control = target as Control;
            if (control != null && VisualStateManager.GoToState(control, StateName, UseTransitions)) return;
            VisualStateManager.GoToElementState(target, StateName, UseTransitions);
        }
    }
}
