// Stand-in for DevExpress.Mvvm: BindableBase, ViewModelBase, commands, the service container,
// Messenger and the service interfaces, in plain C# so view models run under Mono.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using Expression = System.Linq.Expressions.Expression;
using System.Windows.Input;

namespace DevExpress.Mvvm
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        readonly Dictionary<string, object> propertyBag = new Dictionary<string, object>();

        public event PropertyChangedEventHandler PropertyChanged;

        public static string GetPropertyName<T>(Expression<Func<T>> expression)
        {
            return GetPropertyNameFast(expression);
        }

        internal static string GetPropertyNameFast(LambdaExpression expression)
        {
            Expression body = expression.Body;
            if (body is UnaryExpression) body = ((UnaryExpression)body).Operand;
            MemberExpression member = body as MemberExpression;
            if (member == null)
                throw new ArgumentException("MemberExpression is expected in expression.Body", "expression");
            return member.Member.Name;
        }

        protected T GetProperty<T>(Expression<Func<T>> expression)
        {
            return GetValue<T>(GetPropertyName(expression));
        }

        protected T GetValue<T>([CallerMemberName] string propertyName = null)
        {
            object val;
            return propertyBag.TryGetValue(propertyName, out val) ? (T)val : default(T);
        }

        protected bool SetValue<T>(T value, [CallerMemberName] string propertyName = null)
        {
            return SetValue(value, (Action)null, propertyName);
        }

        protected bool SetValue<T>(T value, Action changedCallback, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(GetValue<T>(propertyName), value))
                return false;
            propertyBag[propertyName] = value;
            RaisePropertyChanged(propertyName);
            if (changedCallback != null) changedCallback();
            return true;
        }

        protected bool SetValue<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            return SetValue(ref storage, value, (Action)null, propertyName);
        }

        protected bool SetValue<T>(ref T storage, T value, Action changedCallback, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;
            storage = value;
            RaisePropertyChanged(propertyName);
            if (changedCallback != null) changedCallback();
            return true;
        }

        protected bool SetProperty<T>(Expression<Func<T>> expression, T value)
        {
            return SetValue(value, GetPropertyName(expression));
        }

        protected bool SetProperty<T>(Expression<Func<T>> expression, T value, Action changedCallback)
        {
            return SetValue(value, changedCallback, GetPropertyName(expression));
        }

        protected bool SetProperty<T>(ref T storage, T value, Expression<Func<T>> expression)
        {
            return SetValue(ref storage, value, GetPropertyName(expression));
        }

        protected bool SetProperty<T>(ref T storage, T value, Expression<Func<T>> expression, Action changedCallback)
        {
            return SetValue(ref storage, value, changedCallback, GetPropertyName(expression));
        }

        protected bool SetProperty<T>(ref T storage, T value, string propertyName)
        {
            return SetValue(ref storage, value, propertyName);
        }

        protected bool SetProperty<T>(ref T storage, T value, string propertyName, Action changedCallback)
        {
            return SetValue(ref storage, value, changedCallback, propertyName);
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void RaisePropertyChanged<T>(Expression<Func<T>> expression)
        {
            RaisePropertyChanged(GetPropertyName(expression));
        }

        protected void RaisePropertiesChanged(params string[] propertyNames)
        {
            if (propertyNames == null || propertyNames.Length == 0)
            {
                RaisePropertyChanged(string.Empty);
                return;
            }
            foreach (string name in propertyNames)
                RaisePropertyChanged(name);
        }

        protected void RaisePropertiesChanged<T1, T2>(Expression<Func<T1>> e1, Expression<Func<T2>> e2)
        {
            RaisePropertyChanged(e1);
            RaisePropertyChanged(e2);
        }

        protected void RaisePropertiesChanged<T1, T2, T3>(Expression<Func<T1>> e1, Expression<Func<T2>> e2, Expression<Func<T3>> e3)
        {
            RaisePropertyChanged(e1);
            RaisePropertyChanged(e2);
            RaisePropertyChanged(e3);
        }

        // Lets the POCO proxies raise the event through the base class.
        internal void RaisePropertyChangedInternal(string propertyName)
        {
            RaisePropertyChanged(propertyName);
        }
    }

    public interface ISupportServices
    {
        IServiceContainer ServiceContainer { get; }
    }

    public interface ISupportParentViewModel
    {
        object ParentViewModel { get; set; }
    }

    public interface ISupportParameter
    {
        object Parameter { get; set; }
    }

    public enum ServiceSearchMode { PreferLocal, LocalOnly, PreferParents }

    public interface IServiceContainer
    {
        void Clear();
        void RegisterService(object service, bool yieldToParent = false);
        void RegisterService(string key, object service, bool yieldToParent = false);
        void UnregisterService(object service);
        T GetService<T>(ServiceSearchMode searchMode = ServiceSearchMode.PreferLocal) where T : class;
        T GetService<T>(string key, ServiceSearchMode searchMode = ServiceSearchMode.PreferLocal) where T : class;
        object GetService(Type type, string key = null, ServiceSearchMode searchMode = ServiceSearchMode.PreferLocal);
    }

    public class ServiceContainer : IServiceContainer
    {
        class Entry
        {
            public string Key;
            public object Service;
            public bool YieldToParent;
        }

        static IServiceContainer defaultContainer = new ServiceContainer(null);
        public static IServiceContainer Default
        {
            get { return defaultContainer; }
            set { defaultContainer = value ?? new ServiceContainer(null); }
        }

        readonly object owner;
        readonly List<Entry> entries = new List<Entry>();

        public ServiceContainer(object owner)
        {
            this.owner = owner;
        }

        IServiceContainer ParentContainer
        {
            get
            {
                ISupportParentViewModel child = owner as ISupportParentViewModel;
                ISupportServices parent = child != null ? child.ParentViewModel as ISupportServices : null;
                if (parent != null && !ReferenceEquals(parent, owner))
                    return parent.ServiceContainer;
                return null;
            }
        }

        public void Clear() { entries.Clear(); }

        public void RegisterService(object service, bool yieldToParent = false)
        {
            RegisterService(null, service, yieldToParent);
        }

        public void RegisterService(string key, object service, bool yieldToParent = false)
        {
            if (service == null) throw new ArgumentNullException("service");
            entries.RemoveAll(e => ReferenceEquals(e.Service, service) || (key != null && e.Key == key));
            entries.Add(new Entry { Key = key, Service = service, YieldToParent = yieldToParent });
        }

        public void UnregisterService(object service)
        {
            entries.RemoveAll(e => ReferenceEquals(e.Service, service));
        }

        public T GetService<T>(ServiceSearchMode searchMode = ServiceSearchMode.PreferLocal) where T : class
        {
            return (T)GetService(typeof(T), null, searchMode);
        }

        public T GetService<T>(string key, ServiceSearchMode searchMode = ServiceSearchMode.PreferLocal) where T : class
        {
            return (T)GetService(typeof(T), key, searchMode);
        }

        public object GetService(Type type, string key = null, ServiceSearchMode searchMode = ServiceSearchMode.PreferLocal)
        {
            bool yield;
            object local = GetLocal(type, key, out yield);
            IServiceContainer parent = ReferenceEquals(this, defaultContainer) ? null : (ParentContainer ?? (ReferenceEquals(this, defaultContainer) ? null : defaultContainer));
            if (searchMode == ServiceSearchMode.LocalOnly || parent == null)
                return local;
            if (local == null || searchMode == ServiceSearchMode.PreferParents || yield)
            {
                object fromParent = parent.GetService(type, key, searchMode);
                if (fromParent != null) return fromParent;
            }
            return local;
        }

        object GetLocal(Type type, string key, out bool yieldToParent)
        {
            for (int i = entries.Count - 1; i >= 0; i--)
            {
                Entry e = entries[i];
                if ((key == null || e.Key == key) && type.IsInstanceOfType(e.Service))
                {
                    yieldToParent = e.YieldToParent;
                    return e.Service;
                }
            }
            yieldToParent = false;
            return null;
        }
    }

    public static class ServiceContainerExtensions
    {
        public static T GetRequiredService<T>(this IServiceContainer container) where T : class
        {
            T service = container.GetService<T>();
            if (service == null) throw new InvalidOperationException("Service not found: " + typeof(T).Name);
            return service;
        }
    }

    public abstract class ViewModelBase : BindableBase, ISupportServices, ISupportParentViewModel, ISupportParameter
    {
        IServiceContainer serviceContainer;
        object parentViewModel;
        object parameter;

        /// <summary>
        /// Always false in this stub; DevExpress reports whether the view model is running inside a
        /// designer.
        /// </summary>
        public static bool IsInDesignMode { get { return false; } }

        /// <summary>
        /// Empty in this stub, so neither OnInitializeInDesignMode nor OnInitializeInRuntime is
        /// ever called, whereas the DevExpress constructor calls whichever one matches the design
        /// mode.
        /// </summary>
        protected ViewModelBase()
        {
        }

        protected IServiceContainer ServiceContainer
        {
            get { return serviceContainer ?? (serviceContainer = CreateServiceContainer()); }
        }

        protected virtual IServiceContainer CreateServiceContainer()
        {
            return new ServiceContainer(this);
        }

        IServiceContainer ISupportServices.ServiceContainer { get { return ServiceContainer; } }

        protected T GetService<T>(ServiceSearchMode searchMode = ServiceSearchMode.PreferLocal) where T : class
        {
            return ServiceContainer.GetService<T>(searchMode);
        }

        protected T GetService<T>(string key, ServiceSearchMode searchMode = ServiceSearchMode.PreferLocal) where T : class
        {
            return ServiceContainer.GetService<T>(key, searchMode);
        }

        object ISupportParentViewModel.ParentViewModel
        {
            get { return parentViewModel; }
            set
            {
                if (parentViewModel == value) return;
                parentViewModel = value;
                OnParentViewModelChanged(value);
            }
        }

        protected virtual void OnParentViewModelChanged(object parentViewModel) { }

        protected object Parameter
        {
            get { return parameter; }
            set
            {
                if (Equals(parameter, value)) return;
                parameter = value;
                OnParameterChanged(value);
            }
        }

        object ISupportParameter.Parameter
        {
            get { return Parameter; }
            set { Parameter = value; }
        }

        protected virtual void OnParameterChanged(object parameter) { }

        protected virtual void OnInitializeInDesignMode() { }
        protected virtual void OnInitializeInRuntime() { }
    }

    public interface IDelegateCommand : ICommand
    {
        void RaiseCanExecuteChanged();
    }

    public abstract class CommandBase<T> : IDelegateCommand
    {
        protected Action<T> executeMethod;
        protected Func<T, bool> canExecuteMethod;
        EventHandler canExecuteChanged;

        protected CommandBase(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
        {
            if (executeMethod == null) throw new ArgumentNullException("executeMethod");
            this.executeMethod = executeMethod;
            this.canExecuteMethod = canExecuteMethod;
        }

        public event EventHandler CanExecuteChanged
        {
            add { canExecuteChanged += value; }
            remove { canExecuteChanged -= value; }
        }

        public void RaiseCanExecuteChanged()
        {
            var handler = canExecuteChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        public virtual bool CanExecute(T parameter)
        {
            return canExecuteMethod == null || canExecuteMethod(parameter);
        }

        public virtual void Execute(T parameter)
        {
            if (!CanExecute(parameter)) return;
            executeMethod(parameter);
        }

        static T Convert(object parameter)
        {
            if (parameter == null) return default(T);
            if (parameter is T) return (T)parameter;
            Type target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (target.IsEnum && parameter is string) return (T)Enum.Parse(target, (string)parameter);
            return (T)System.Convert.ChangeType(parameter, target, System.Globalization.CultureInfo.InvariantCulture);
        }

        bool ICommand.CanExecute(object parameter) { return CanExecute(Convert(parameter)); }
        void ICommand.Execute(object parameter) { Execute(Convert(parameter)); }
    }

    public class DelegateCommand<T> : CommandBase<T>
    {
        public DelegateCommand(Action<T> executeMethod) : this(executeMethod, null) { }
        /// <summary>
        /// The useCommandManager argument is ignored here, so CanExecuteChanged fires only from
        /// RaiseCanExecuteChanged; DevExpress, when the command manager is used, also re-queries on
        /// CommandManager.RequerySuggested.
        /// </summary>
        public DelegateCommand(Action<T> executeMethod, bool useCommandManager) : this(executeMethod, null) { }
        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod, bool? useCommandManager = null)
            : base(executeMethod, canExecuteMethod) { }
    }

    public class DelegateCommand : CommandBase<object>
    {
        public DelegateCommand(Action executeMethod) : this(executeMethod, null) { }
        /// <summary>
        /// As in the generic command, useCommandManager is ignored and CanExecuteChanged comes only
        /// from RaiseCanExecuteChanged, not from CommandManager.RequerySuggested as in DevExpress.
        /// </summary>
        public DelegateCommand(Action executeMethod, bool useCommandManager) : this(executeMethod, null) { }
        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod, bool? useCommandManager = null)
            : base(executeMethod == null ? (Action<object>)null : o => executeMethod(),
                   canExecuteMethod == null ? (Func<object, bool>)null : o => canExecuteMethod()) { }

        public bool CanExecute() { return CanExecute(null); }
        public void Execute() { Execute(null); }
    }

    public interface IMessenger
    {
        void Register<TMessage>(object recipient, object token, bool receiveInheritedMessages, Action<TMessage> action);
        void Send<TMessage>(TMessage message, Type messageTargetType, object token);
        void Unregister(object recipient);
        void Unregister<TMessage>(object recipient, object token, Action<TMessage> action);
        void Register<TMessage>(object recipient, Action<TMessage> action);
        void Send<TMessage>(TMessage message);
    }

    /// <summary>
    /// Delivers a sent message to every registered action of the message type (or a base type, when
    /// registered with receiveInheritedMessages) and the same token. Recipients are held weakly.
    /// </summary>
    public class Messenger : IMessenger
    {
        class Registration
        {
            public WeakReference Recipient;
            public object Token;
            public bool Inherited;
            public Type MessageType;
            public Delegate Action;
        }

        static IMessenger defaultMessenger;
        public static IMessenger Default
        {
            get { return defaultMessenger ?? (defaultMessenger = new Messenger()); }
            set { defaultMessenger = value; }
        }

        readonly List<Registration> registrations = new List<Registration>();
        readonly object sync = new object();

        public Messenger() { }
        /// <summary>
        /// The isMultiThreadSafe flag is ignored; this stub locks its registration list on every
        /// call whatever the value.
        /// </summary>
        public Messenger(bool isMultiThreadSafe) { }

        public void Register<TMessage>(object recipient, object token, bool receiveInheritedMessages, Action<TMessage> action)
        {
            if (action == null) throw new ArgumentNullException("action");
            lock (sync)
                registrations.Add(new Registration
                {
                    Recipient = new WeakReference(recipient),
                    Token = token,
                    Inherited = receiveInheritedMessages,
                    MessageType = typeof(TMessage),
                    Action = action
                });
        }

        public void Send<TMessage>(TMessage message, Type messageTargetType, object token)
        {
            List<Registration> targets;
            lock (sync)
            {
                registrations.RemoveAll(r => r.Recipient.Target == null);
                targets = registrations.Where(r =>
                    Equals(r.Token, token) &&
                    (r.MessageType == typeof(TMessage) || (r.Inherited && r.MessageType.IsAssignableFrom(typeof(TMessage)))) &&
                    (messageTargetType == null || messageTargetType.IsInstanceOfType(r.Recipient.Target))).ToList();
            }
            foreach (Registration r in targets)
                r.Action.DynamicInvoke(message);
        }

        public void Register<TMessage>(object recipient, Action<TMessage> action)
        {
            Register(recipient, null, false, action);
        }

        public void Send<TMessage>(TMessage message)
        {
            Send(message, null, null);
        }

        public void Unregister(object recipient)
        {
            lock (sync) registrations.RemoveAll(r => ReferenceEquals(r.Recipient.Target, recipient));
        }

        public void Unregister<TMessage>(object recipient, object token, Action<TMessage> action)
        {
            lock (sync)
                registrations.RemoveAll(r => ReferenceEquals(r.Recipient.Target, recipient) &&
                    r.MessageType == typeof(TMessage) && (token == null || Equals(r.Token, token)) &&
                    (action == null || Equals(r.Action, action)));
        }
    }

    public static class MessengerExtensions
    {
        public static void Register<TMessage>(this IMessenger messenger, object recipient, bool receiveInheritedMessagesToo, Action<TMessage> action)
        {
            messenger.Register(recipient, null, receiveInheritedMessagesToo, action);
        }

        public static void Register<TMessage>(this IMessenger messenger, object recipient, object token, Action<TMessage> action)
        {
            messenger.Register(recipient, token, false, action);
        }

        public static void Send<TMessage>(this IMessenger messenger, TMessage message, object token)
        {
            messenger.Send(message, null, token);
        }

        public static void Unregister<TMessage>(this IMessenger messenger, object recipient)
        {
            messenger.Unregister<TMessage>(recipient, null, null);
        }

        public static void Unregister<TMessage>(this IMessenger messenger, object recipient, Action<TMessage> action)
        {
            messenger.Unregister(recipient, null, action);
        }
    }

    public enum MessageResult { None, OK, Cancel, Yes, No }
    public enum MessageButton { OK, OKCancel, YesNoCancel, YesNo }
    public enum MessageIcon { None, Error, Hand, Stop, Question, Exclamation, Warning, Information, Asterisk }

    public interface IMessageBoxService
    {
        MessageResult Show(string messageBoxText, string caption, MessageButton button, MessageIcon icon, MessageResult defaultResult);
    }

    public class UICommand
    {
        public UICommand() { }
        public UICommand(object id, object caption, ICommand command, bool isDefault, bool isCancel, object tag = null)
        {
            Id = id; Caption = caption; Command = command; IsDefault = isDefault; IsCancel = isCancel; Tag = tag;
        }
        public object Id { get; set; }
        public object Caption { get; set; }
        public ICommand Command { get; set; }
        public bool IsDefault { get; set; }
        public bool IsCancel { get; set; }
        public object Tag { get; set; }
    }

    public interface IDialogService
    {
        UICommand ShowDialog(IEnumerable<UICommand> dialogCommands, string title, string documentType, object viewModel, object parameter, object parentViewModel);
    }

    public interface ICurrentWindowService
    {
        void Close();
        void SetWindowState(WindowState state);
        void Activate();
        void Hide();
        void Show();
    }

    public interface IFolderBrowserDialogService
    {
        string StartPath { get; set; }
        string ResultPath { get; }
        bool ShowDialog();
    }

    public static class DialogServiceExtensions
    {
        public static MessageResult ShowDialog(this IDialogService service, MessageButton dialogButtons, string title, object viewModel)
        {
            return ShowDialog(service, dialogButtons, title, null, viewModel);
        }

        public static MessageResult ShowDialog(this IDialogService service, MessageButton dialogButtons, string title, string documentType, object viewModel)
        {
            List<UICommand> commands = new List<UICommand>();
            switch (dialogButtons)
            {
                case MessageButton.OK:
                    commands.Add(new UICommand(MessageResult.OK, "OK", null, true, true));
                    break;
                case MessageButton.OKCancel:
                    commands.Add(new UICommand(MessageResult.OK, "OK", null, true, false));
                    commands.Add(new UICommand(MessageResult.Cancel, "Cancel", null, false, true));
                    break;
                case MessageButton.YesNo:
                    commands.Add(new UICommand(MessageResult.Yes, "Yes", null, true, false));
                    commands.Add(new UICommand(MessageResult.No, "No", null, false, true));
                    break;
                case MessageButton.YesNoCancel:
                    commands.Add(new UICommand(MessageResult.Yes, "Yes", null, true, false));
                    commands.Add(new UICommand(MessageResult.No, "No", null, false, false));
                    commands.Add(new UICommand(MessageResult.Cancel, "Cancel", null, false, true));
                    break;
            }
            UICommand result = service.ShowDialog(commands, title, documentType, viewModel, null, null);
            return result != null && result.Id is MessageResult ? (MessageResult)result.Id : MessageResult.None;
        }
    }

    public static class MessageBoxServiceExtensions
    {
        public static MessageResult ShowMessage(this IMessageBoxService service, string messageBoxText, string caption = "", MessageButton button = MessageButton.OK, MessageIcon icon = MessageIcon.None, MessageResult defaultResult = MessageResult.None)
        {
            return service.Show(messageBoxText, caption, button, icon, defaultResult);
        }
    }
}
