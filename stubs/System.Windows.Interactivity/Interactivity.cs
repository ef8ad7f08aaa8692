// Stand-in for System.Windows.Interactivity (Blend SDK): behaviors and triggers attached to WPF
// elements through Interaction.Behaviors / Interaction.Triggers. An EventTrigger listens to the
// named event of its element and invokes its actions.
using System;
using System.Collections.Specialized;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Animation;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/interactivity", "System.Windows.Interactivity")]
[assembly: XmlnsPrefix("http://schemas.microsoft.com/expression/2010/interactivity", "i")]

namespace System.Windows.Interactivity
{
    public interface IAttachedObject
    {
        DependencyObject AssociatedObject { get; }
        void Attach(DependencyObject dependencyObject);
        void Detach();
    }

    public abstract class AttachableBase : Animatable, IAttachedObject
    {
        readonly Type associatedType;
        DependencyObject associatedObject;

        internal AttachableBase(Type associatedType) { this.associatedType = associatedType; }

        protected DependencyObject AssociatedObject { get { return associatedObject; } }
        DependencyObject IAttachedObject.AssociatedObject { get { return associatedObject; } }
        protected Type AssociatedType { get { return associatedType; } }

        public void Attach(DependencyObject dependencyObject)
        {
            if (dependencyObject == associatedObject) return;
            if (associatedObject != null) throw new InvalidOperationException("Cannot host this instance on more than one element.");
            if (dependencyObject != null && !associatedType.IsInstanceOfType(dependencyObject))
                throw new InvalidOperationException("Type constraint violated: " + dependencyObject.GetType().Name);
            associatedObject = dependencyObject;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            associatedObject = null;
        }

        protected virtual void OnAttached() { }
        protected virtual void OnDetaching() { }
        protected override Freezable CreateInstanceCore() { return (Freezable)Activator.CreateInstance(GetType()); }
    }

    public abstract class Behavior : AttachableBase
    {
        internal Behavior(Type associatedType) : base(associatedType) { }
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected Behavior() : base(typeof(T)) { }
        protected new T AssociatedObject { get { return (T)base.AssociatedObject; } }
    }

    public abstract class TriggerAction : AttachableBase
    {
        internal TriggerAction(Type associatedType) : base(associatedType) { }
        /// <summary>
        /// A plain property here, so it can't be bound or animated; the library's IsEnabled is a
        /// dependency property.
        /// </summary>
        public bool IsEnabled { get; set; } = true;
        internal void CallInvoke(object parameter) { if (IsEnabled) Invoke(parameter); }
        protected abstract void Invoke(object parameter);
    }

    public abstract class TriggerAction<T> : TriggerAction where T : DependencyObject
    {
        protected TriggerAction() : base(typeof(T)) { }
        protected new T AssociatedObject { get { return (T)base.AssociatedObject; } }
    }

    public abstract class TargetedTriggerAction<T> : TriggerAction<DependencyObject> where T : class
    {
        public static readonly DependencyProperty TargetObjectProperty =
            DependencyProperty.Register("TargetObject", typeof(object), typeof(TargetedTriggerAction<T>), new PropertyMetadata(null));
        public object TargetObject { get { return GetValue(TargetObjectProperty); } set { SetValue(TargetObjectProperty, value); } }
        public string TargetName { get; set; }
        /// <summary>
        /// A TargetObject or named element that is not a T gives null here, where the library
        /// throws InvalidOperationException.
        /// </summary>
        protected T Target
        {
            get
            {
                if (TargetObject != null) return TargetObject as T;
                FrameworkElement fe = AssociatedObject as FrameworkElement;
                if (TargetName != null && fe != null) return fe.FindName(TargetName) as T;
                return AssociatedObject as T;
            }
        }
    }

    /// <summary>The actions of a trigger; they attach to the trigger's element.</summary>
    public class TriggerActionCollection : FreezableCollection<TriggerAction>
    {
        internal DependencyObject Host;

        /// <summary>
        /// Only added actions are handled here: a removed action, or every action after Clear,
        /// stays attached, unlike the library, which detaches them.
        /// </summary>
        public TriggerActionCollection()
        {
            ((INotifyCollectionChanged)this).CollectionChanged += (s, e) =>
            {
                if (Host == null || e.NewItems == null) return;
                foreach (TriggerAction a in e.NewItems) a.Attach(Host);
            };
        }

        protected override Freezable CreateInstanceCore() { return new TriggerActionCollection(); }
    }

    [ContentProperty("Actions")]
    public abstract class TriggerBase : AttachableBase
    {
        readonly TriggerActionCollection actions = new TriggerActionCollection();

        internal TriggerBase(Type associatedType) : base(associatedType) { }

        public TriggerActionCollection Actions { get { return actions; } }

        protected void InvokeActions(object parameter)
        {
            foreach (TriggerAction action in actions)
                action.CallInvoke(parameter);
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            actions.Host = AssociatedObject;
            foreach (TriggerAction a in actions) a.Attach(AssociatedObject);
        }

        protected override void OnDetaching()
        {
            foreach (TriggerAction a in actions) a.Detach();
            actions.Host = null;
            base.OnDetaching();
        }
    }

    public abstract class TriggerBase<T> : TriggerBase where T : DependencyObject
    {
        protected TriggerBase() : base(typeof(T)) { }
        protected new T AssociatedObject { get { return (T)base.AssociatedObject; } }
    }

    /// <summary>Fires when the element raises the event named by EventName.</summary>
    public class EventTrigger : TriggerBase<DependencyObject>
    {
        Delegate handler;
        EventInfo eventInfo;

        public EventTrigger() { }
        public EventTrigger(string eventName) { EventName = eventName; }

        /// <summary>
        /// A plain property with no default here: null or empty subscribes to nothing, and a change
        /// after attaching is ignored, while the library's EventName is a dependency property that
        /// defaults to Loaded and resubscribes on change.
        /// </summary>
        public string EventName { get; set; }

        protected override void OnAttached()
        {
            base.OnAttached();
            if (string.IsNullOrEmpty(EventName)) return;
            eventInfo = AssociatedObject.GetType().GetEvent(EventName);
            if (eventInfo == null) return;
            MethodInfo invoke = eventInfo.EventHandlerType.GetMethod("Invoke");
            var parameters = invoke.GetParameters();
            var sender = System.Linq.Expressions.Expression.Parameter(parameters[0].ParameterType, "sender");
            var args = System.Linq.Expressions.Expression.Parameter(parameters[1].ParameterType, "e");
            var call = System.Linq.Expressions.Expression.Call(System.Linq.Expressions.Expression.Constant(this),
                typeof(EventTrigger).GetMethod("OnEventImpl", BindingFlags.Instance | BindingFlags.NonPublic), args);
            handler = System.Linq.Expressions.Expression.Lambda(eventInfo.EventHandlerType, call, sender, args).Compile();
            eventInfo.AddEventHandler(AssociatedObject, handler);
        }

        protected override void OnDetaching()
        {
            if (eventInfo != null && handler != null) eventInfo.RemoveEventHandler(AssociatedObject, handler);
            base.OnDetaching();
        }

        void OnEventImpl(EventArgs e) { OnEvent(e); }

        protected virtual void OnEvent(EventArgs eventArgs)
        {
            InvokeActions(eventArgs);
        }
    }

    public sealed class InvokeCommandAction : TriggerAction<DependencyObject>
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(InvokeCommandAction), new PropertyMetadata(null));
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(InvokeCommandAction), new PropertyMetadata(null));

        public ICommand Command { get { return (ICommand)GetValue(CommandProperty); } set { SetValue(CommandProperty, value); } }
        public object CommandParameter { get { return GetValue(CommandParameterProperty); } set { SetValue(CommandParameterProperty, value); } }

        protected override void Invoke(object parameter)
        {
            ICommand command = Command;
            if (command == null) return;
            RoutedCommand routed = command as RoutedCommand;
            IInputElement target = AssociatedObject as IInputElement;
            // A routed command is run with the associated element as its target here; the library
            // calls plain ICommand.CanExecute and Execute, which route from the focused element.
            if (routed != null)
            {
                if (routed.CanExecute(CommandParameter, target)) routed.Execute(CommandParameter, target);
            }
            else if (command.CanExecute(CommandParameter))
                command.Execute(CommandParameter);
        }
    }

    public sealed class BehaviorCollection : FreezableCollection<Behavior>
    {
        internal DependencyObject Host;

        /// <summary>
        /// Clear raises a Reset with no OldItems, so nothing is detached by it here, and a
        /// duplicate item is not refused; the library detaches every item on Reset and rejects
        /// duplicates.
        /// </summary>
        public BehaviorCollection()
        {
            ((INotifyCollectionChanged)this).CollectionChanged += (s, e) =>
            {
                if (Host == null) return;
                if (e.NewItems != null) foreach (Behavior b in e.NewItems) b.Attach(Host);
                if (e.OldItems != null) foreach (Behavior b in e.OldItems) b.Detach();
            };
        }

        protected override Freezable CreateInstanceCore() { return new BehaviorCollection(); }
    }

    public sealed class TriggerCollection : FreezableCollection<TriggerBase>
    {
        internal DependencyObject Host;

        /// <summary>
        /// As with BehaviorCollection, Clear leaves the triggers attached here, unlike the library.
        /// </summary>
        public TriggerCollection()
        {
            ((INotifyCollectionChanged)this).CollectionChanged += (s, e) =>
            {
                if (Host == null) return;
                if (e.NewItems != null) foreach (TriggerBase t in e.NewItems) t.Attach(Host);
                if (e.OldItems != null) foreach (TriggerBase t in e.OldItems) t.Detach();
            };
        }

        protected override Freezable CreateInstanceCore() { return new TriggerCollection(); }
    }

    public static class Interaction
    {
        static readonly DependencyProperty TriggersProperty =
            DependencyProperty.RegisterAttached("ShadowTriggers", typeof(TriggerCollection), typeof(Interaction), new PropertyMetadata(null));
        static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction), new PropertyMetadata(null));

        public static TriggerCollection GetTriggers(DependencyObject obj)
        {
            TriggerCollection triggers = (TriggerCollection)obj.GetValue(TriggersProperty);
            if (triggers == null)
            {
                triggers = new TriggerCollection { Host = obj };
                obj.SetValue(TriggersProperty, triggers);
            }
            return triggers;
        }

        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            BehaviorCollection behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection { Host = obj };
                obj.SetValue(BehaviorsProperty, behaviors);
            }
            return behaviors;
        }
    }
}
