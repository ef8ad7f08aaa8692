/*
 * An observable list of ServiceItem objects that re-raises each item's PropertyChanged as the
 * collection's own, so a single listener on the collection sees edits made inside any item.
 * Handlers are attached and detached as items come and go, driven by the collection-change
 * notifications.
 */
namespace SeeCommon.IISTools.Service
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;

    public class ServiceCollection : ObservableCollection<ServiceItem>
    {
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            this.Unsubscribe(e.OldItems);
            this.Subscribe(e.NewItems);
            base.OnCollectionChanged(e);
        }
        /// <summary>
        /// A Clear raises a Reset notification with no OldItems, so Unsubscribe would find nothing
        /// to detach. Handlers are removed here, before the base empties the list, so that cleared
        /// items stop forwarding events.
        /// </summary>
        protected override void ClearItems() 
        {
            foreach (ServiceItem serviceItem in this)
            {
                serviceItem.PropertyChanged -= ServiceItem_PropertyChanged;
            }
            base.ClearItems();
        }
        void Unsubscribe(IList oldItems)
        {
            if (oldItems == null) return;

            foreach (ServiceItem serviceItem in oldItems)
            {
                serviceItem.PropertyChanged -= ServiceItem_PropertyChanged;
            }
        }
        void Subscribe(IList newItems)
        {
            if (newItems == null) return;

            foreach (ServiceItem serviceItem in newItems)
            {
                serviceItem.PropertyChanged += ServiceItem_PropertyChanged;
            }
        }
        /// <summary>
        /// The item's event args are passed on unchanged, so listeners get the item's property name
        /// rather than Count or Item[].
        /// </summary>
        void ServiceItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.OnPropertyChanged(e);
        }
    }
}
