/*
 * Attached property that gives each element its own PushBindingCollection. The getter creates the
 * collection on first read, so bindings can be added without declaring a collection.
 */
using System.Windows;

namespace SeePropertyCard.PropertyGrid.Helpers
{
    public class PushBindingManager
    {
        #region PushBindingsProperty

        public static DependencyProperty PushBindingsProperty = DependencyProperty.RegisterAttached(
            "PushBindingsInternal", typeof(PushBindingCollection),
            typeof(PushBindingManager), new UIPropertyMetadata(null));
        public static PushBindingCollection GetPushBindings(FrameworkElement obj)
        {
            if (obj.GetValue(PushBindingsProperty) == null)
            {
                // The new collection takes obj as its target, and every binding added to it is
                // later set up against obj.
                obj.SetValue(PushBindingsProperty, new PushBindingCollection(obj));
            }
            return (PushBindingCollection)obj.GetValue(PushBindingsProperty);
        }
        public static void SetPushBindings(FrameworkElement obj, PushBindingCollection value)
        {
            // Replacing the collection does not carry over the bindings held by the previous one.
            obj.SetValue(PushBindingsProperty, value);
        }

        #endregion
    }
}
