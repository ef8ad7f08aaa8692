// Stand-in for DevExpress.Mvvm.UI and DevExpress.Mvvm.UI.Interactivity: behaviors attached to WPF
// elements, the service bases that register themselves with the view model of their element, the
// current-window service and the view locator.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace DevExpress.Mvvm.UI.Interactivity
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class TargetTypeAttribute : Attribute
    {
        public TargetTypeAttribute(Type targetType) : this(true, targetType) { }
        public TargetTypeAttribute(bool isTargetTypeAllowed, Type targetType)
        {
            IsTargetTypeAllowed = isTargetTypeAllowed;
            TargetType = targetType;
        }
        public bool IsTargetTypeAllowed { get; private set; }
        public Type TargetType { get; private set; }
    }

    public abstract class AttachableObjectBase : Animatable
    {
        readonly Type associatedType;
        DependencyObject associatedObject;

        protected AttachableObjectBase(Type type)
        {
            associatedType = type;
        }

        public DependencyObject AssociatedObject
        {
            get { return associatedObject; }
            protected set { associatedObject = value; }
        }

        protected Type AssociatedType { get { return associatedType; } }
        public bool IsAttached { get { return associatedObject != null; } }

        public void Attach(DependencyObject obj)
        {
            if (obj == associatedObject) return;
            if (associatedObject != null) throw new InvalidOperationException("Cannot attach to another object.");
            if (obj != null && !associatedType.IsInstanceOfType(obj))
                throw new InvalidOperationException("Cannot attach to an object of type " + obj.GetType().Name + ".");
            associatedObject = obj;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            associatedObject = null;
        }

        protected virtual void OnAttached() { }
        protected virtual void OnDetaching() { }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }

    public abstract class Behavior : AttachableObjectBase
    {
        protected Behavior(Type type) : base(type) { }
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected Behavior() : base(typeof(T)) { }
        protected new T AssociatedObject { get { return (T)base.AssociatedObject; } }
    }

    public abstract class TriggerBase : AttachableObjectBase
    {
        protected TriggerBase(Type type) : base(type) { }
    }

    public abstract class TriggerBase<T> : TriggerBase where T : DependencyObject
    {
        protected TriggerBase() : base(typeof(T)) { }
        protected new T AssociatedObject { get { return (T)base.AssociatedObject; } }
    }

    public sealed class BehaviorCollection : FreezableCollection<Behavior>
    {
        internal DependencyObject Owner;

        public BehaviorCollection()
        {
            ((INotifyCollectionChanged)this).CollectionChanged += OnChanged;
        }

        void OnChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (Owner == null) return;
            if (e.NewItems != null)
                foreach (Behavior b in e.NewItems) b.Attach(Owner);
            if (e.OldItems != null)
                foreach (Behavior b in e.OldItems) b.Detach();
        }

        protected override Freezable CreateInstanceCore() { return new BehaviorCollection(); }
    }

    public sealed class TriggerCollection : FreezableCollection<TriggerBase>
    {
        protected override Freezable CreateInstanceCore() { return new TriggerCollection(); }
    }

    public static class Interaction
    {
        public static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("BehaviorsInternal", typeof(BehaviorCollection), typeof(Interaction), new PropertyMetadata(null));
        public static readonly DependencyProperty TriggersProperty =
            DependencyProperty.RegisterAttached("TriggersInternal", typeof(TriggerCollection), typeof(Interaction), new PropertyMetadata(null));

        public static BehaviorCollection GetBehaviors(DependencyObject d)
        {
            BehaviorCollection behaviors = (BehaviorCollection)d.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection { Owner = d };
                d.SetValue(BehaviorsProperty, behaviors);
            }
            return behaviors;
        }

        public static TriggerCollection GetTriggers(DependencyObject d)
        {
            TriggerCollection triggers = (TriggerCollection)d.GetValue(TriggersProperty);
            if (triggers == null)
            {
                triggers = new TriggerCollection();
                d.SetValue(TriggersProperty, triggers);
            }
            return triggers;
        }
    }
}

namespace DevExpress.Mvvm.UI
{
    using DevExpress.Mvvm.UI.Interactivity;

    /// <summary>
    /// A behavior that, once attached, registers itself in the service container of the
    /// associated element's DataContext (when that view model supports services).
    /// </summary>
    public abstract class ServiceBase : Behavior<FrameworkElement>
    {
        public static readonly DependencyProperty NameProperty =
            DependencyProperty.Register("Name", typeof(string), typeof(ServiceBase), new PropertyMetadata(null));

        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        public bool YieldToParent { get; set; }
        public bool RegisterAsLocalService { get; set; }

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.DataContextChanged += OnDataContextChanged;
            Register(AssociatedObject.DataContext);
        }

        protected override void OnDetaching()
        {
            AssociatedObject.DataContextChanged -= OnDataContextChanged;
            ISupportServices vm = AssociatedObject.DataContext as ISupportServices;
            if (vm != null) vm.ServiceContainer.UnregisterService(this);
            base.OnDetaching();
        }

        void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ISupportServices old = e.OldValue as ISupportServices;
            if (old != null) old.ServiceContainer.UnregisterService(this);
            Register(e.NewValue);
        }

        void Register(object dataContext)
        {
            ISupportServices vm = dataContext as ISupportServices;
            if (vm == null) return;
            if (Name != null) vm.ServiceContainer.RegisterService(Name, this, YieldToParent);
            else vm.ServiceContainer.RegisterService(this, YieldToParent);
        }
    }

    public interface IViewLocator
    {
        object ResolveView(string name);
        Type ResolveViewType(string name);
    }

    public class ViewLocator : IViewLocator
    {
        static IViewLocator defaultLocator;
        public static IViewLocator Default
        {
            get { return defaultLocator ?? (defaultLocator = new ViewLocator(new[] { Assembly.GetEntryAssembly() }.Where(a => a != null))); }
            set { defaultLocator = value; }
        }

        readonly IEnumerable<Assembly> assemblies;

        public ViewLocator(IEnumerable<Assembly> assemblies)
        {
            this.assemblies = assemblies.ToList();
        }

        public ViewLocator(params Assembly[] assemblies) : this((IEnumerable<Assembly>)assemblies) { }

        public Type ResolveViewType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            foreach (Assembly assembly in assemblies)
            {
                Type type = assembly.GetTypes().FirstOrDefault(t => t.Name == name || t.FullName == name);
                if (type != null) return type;
            }
            return null;
        }

        public object ResolveView(string name)
        {
            Type type = ResolveViewType(name);
            if (type == null)
                return new TextBlock { Text = "View \"" + name + "\" is not found." };
            return Activator.CreateInstance(type);
        }
    }

    public static class ViewHelper
    {
        public static object CreateAndInitializeView(IViewLocator viewLocator, string documentType, object viewModel, object parameter, object parentViewModel)
        {
            object view = (viewLocator ?? ViewLocator.Default).ResolveView(documentType);
            FrameworkElement element = view as FrameworkElement;
            if (element != null && viewModel != null)
                element.DataContext = viewModel;
            if (viewModel is ISupportParameter && parameter != null)
                ((ISupportParameter)viewModel).Parameter = parameter;
            if (viewModel is ISupportParentViewModel && parentViewModel != null)
                ((ISupportParentViewModel)viewModel).ParentViewModel = parentViewModel;
            return view;
        }
    }

    public abstract class ViewServiceBase : ServiceBase
    {
        public static readonly DependencyProperty ViewLocatorProperty =
            DependencyProperty.Register("ViewLocator", typeof(IViewLocator), typeof(ViewServiceBase), new PropertyMetadata(null));
        public static readonly DependencyProperty ViewTemplateProperty =
            DependencyProperty.Register("ViewTemplate", typeof(DataTemplate), typeof(ViewServiceBase), new PropertyMetadata(null));

        public IViewLocator ViewLocator
        {
            get { return (IViewLocator)GetValue(ViewLocatorProperty); }
            set { SetValue(ViewLocatorProperty, value); }
        }

        public DataTemplate ViewTemplate
        {
            get { return (DataTemplate)GetValue(ViewTemplateProperty); }
            set { SetValue(ViewTemplateProperty, value); }
        }

        protected object CreateAndInitializeView(string documentType, object viewModel, object parameter, object parentViewModel, ISupportParentViewModel parentViewModelOwner = null)
        {
            return ViewHelper.CreateAndInitializeView(ViewLocator, documentType, viewModel, parameter, parentViewModel ?? (parentViewModelOwner != null ? parentViewModelOwner.ParentViewModel : null));
        }
    }

    public class CurrentWindowService : ServiceBase, ICurrentWindowService
    {
        public static readonly DependencyProperty WindowProperty =
            DependencyProperty.Register("Window", typeof(Window), typeof(CurrentWindowService), new PropertyMetadata(null));

        public Window Window
        {
            get { return (Window)GetValue(WindowProperty); }
            set { SetValue(WindowProperty, value); }
        }

        protected Window ActualWindow
        {
            get { return Window ?? (AssociatedObject == null ? null : (AssociatedObject as Window ?? Window.GetWindow(AssociatedObject))); }
        }

        public void Close() { if (ActualWindow != null) ActualWindow.Close(); }
        public void SetWindowState(WindowState state) { if (ActualWindow != null) ActualWindow.WindowState = state; }
        public void Activate() { if (ActualWindow != null) ActualWindow.Activate(); }
        public void Hide() { if (ActualWindow != null) ActualWindow.Hide(); }
        public void Show() { if (ActualWindow != null) ActualWindow.Show(); }
    }

    /// <summary>Shows a view from the locator in a modal window with the given commands as buttons.</summary>
    public class DialogService : ViewServiceBase, IDialogService
    {
        public Style DialogStyle { get; set; }

        public UICommand ShowDialog(IEnumerable<UICommand> dialogCommands, string title, string documentType, object viewModel, object parameter, object parentViewModel)
        {
            object view = CreateAndInitializeView(documentType, viewModel, parameter, parentViewModel);
            Window window = view as Window ?? new Window { Content = view, SizeToContent = SizeToContent.WidthAndHeight };
            window.Title = title ?? window.Title;
            window.Owner = AssociatedObject == null ? null : Window.GetWindow(AssociatedObject);
            UICommand result = null;
            List<UICommand> commands = (dialogCommands ?? Enumerable.Empty<UICommand>()).ToList();
            bool? dialogResult = window.ShowDialog();
            if (dialogResult == true) result = commands.FirstOrDefault(c => c.IsDefault);
            else result = commands.FirstOrDefault(c => c.IsCancel);
            return result;
        }
    }

    public class EventToCommand : Behavior<FrameworkElement>
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(System.Windows.Input.ICommand), typeof(EventToCommand), new PropertyMetadata(null));
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(EventToCommand), new PropertyMetadata(null));

        public string EventName { get; set; }
        public System.Windows.Input.ICommand Command
        {
            get { return (System.Windows.Input.ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }
        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }
    }
}
