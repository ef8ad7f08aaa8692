/*
 * Holds the push bindings for one element and wires each newly added binding to that element
 * through SetupTargetBinding.
 */
using System.Windows;

namespace SeePropertyCard.PropertyGrid.Helpers
{
    public class PushBindingCollection : FreezableCollection<PushBinding>
    {
        /// <summary>
        /// Each collection is tied to one target for its whole life, because TargetObject has a
        /// private setter and is assigned only here.
        /// </summary>
        public PushBindingCollection(FrameworkElement targetObject)
        {
            this.TargetObject = targetObject;
            ((System.Collections.Specialized.INotifyCollectionChanged)this).CollectionChanged += PushBindingCollection_CollectionChanged;
        }

        void PushBindingCollection_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Only Add is handled, so removed, replaced or reset items are not set up or torn down
            // here.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                foreach (PushBinding i in e.NewItems)
                {
                    i.SetupTargetBinding(TargetObject);
                }
            }
        }

        public FrameworkElement TargetObject { get; private set; }
    }
}
