using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;

namespace SeePropertyCard.PropertyGrid.Helpers
{
    /// <summary>
    /// Pushes the value of a (read-only) property of the element it is attached to into the
    /// source named by Path, relative to the element's DataContext unless a Source is given.
    /// </summary>
    public class PushBinding : Freezable
    {
        public static readonly DependencyProperty TargetPropertyMirrorProperty =
            DependencyProperty.Register("TargetPropertyMirror", typeof(object), typeof(PushBinding));

        public static readonly DependencyProperty TargetPropertyListenerProperty =
            DependencyProperty.Register("TargetPropertyListener", typeof(object), typeof(PushBinding), new UIPropertyMetadata(null, OnTargetPropertyListenerChanged));

        /// <summary>
        /// Name of the target element's property whose value is pushed.
        /// </summary>
        public string TargetProperty { get; set; }

        /// <summary>
        /// The path of the source property that receives the value.
        /// </summary>
        public PropertyPath Path { get; set; }

        public object Source { get; set; }

        public object TargetPropertyMirror
        {
            get { return GetValue(TargetPropertyMirrorProperty); }
            set { SetValue(TargetPropertyMirrorProperty, value); }
        }

        public object TargetPropertyListener
        {
            get { return GetValue(TargetPropertyListenerProperty); }
            set { SetValue(TargetPropertyListenerProperty, value); }
        }

        private static void OnTargetPropertyListenerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PushBinding pushBinding = (PushBinding)d;
            pushBinding.TargetPropertyMirror = e.NewValue;
        }

        public void SetupTargetBinding(FrameworkElement targetObject)
        {
            if (targetObject == null || string.IsNullOrEmpty(TargetProperty) || DesignerProperties.GetIsInDesignMode(this))
                return;

            Binding listener = new Binding(TargetProperty) { Source = targetObject, Mode = BindingMode.OneWay };
            BindingOperations.SetBinding(this, TargetPropertyListenerProperty, listener);

            Binding mirror = new Binding() { Path = Path, Mode = BindingMode.OneWayToSource };
            if (Source != null)
                mirror.Source = Source;
            else
                mirror.Source = targetObject.DataContext;
            BindingOperations.SetBinding(this, TargetPropertyMirrorProperty, mirror);
        }

        protected override Freezable CreateInstanceCore()
        {
            return new PushBinding();
        }
    }
}
