// Stand-in for the LinqToXsd runtime (Xml.Schema.Linq): a live list over the child elements of
// one name, so edits to the list are edits to the XML.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Xml.Schema.Linq
{
    public class XTypedList<T> : IList<T> where T : XTypedElement
    {
        private readonly XTypedElement container;
        private readonly ILinqToXsdTypeManager typeManager;
        private readonly XName itemName;

        public XTypedList(XTypedElement container, ILinqToXsdTypeManager typeManager, XName itemName)
        {
            this.container = container;
            this.typeManager = typeManager;
            this.itemName = itemName;
        }

        public static XTypedList<T> Initialize(XTypedElement container, ILinqToXsdTypeManager typeManager, IEnumerable<T> items, XName itemName)
        {
            var list = new XTypedList<T>(container, typeManager, itemName);
            XTypedServices.SetList(list, items);
            return list;
        }

        private List<XElement> Nodes => container.Untyped.Elements(itemName).ToList();

        private static T Wrap(XElement node)
        {
            return (T)XTypedServices.ToXTypedElement(node, typeof(T));
        }

        public T this[int index]
        {
            get { return Wrap(Nodes[index]); }
            set { Nodes[index].ReplaceWith(XTypedElement.Detached(value, itemName)); }
        }

        public int Count => Nodes.Count;

        public bool IsReadOnly => false;

        public void Add(T item)
        {
            XElement node = XTypedElement.Detached(item, itemName);
            XElement last = Nodes.LastOrDefault();
            if (last != null)
            {
                last.AddAfterSelf(node);
            }
            else
            {
                container.InsertInSchemaOrder(node);
            }
        }

        public void Insert(int index, T item)
        {
            List<XElement> nodes = Nodes;
            if (index == nodes.Count)
            {
                Add(item);
            }
            else
            {
                nodes[index].AddBeforeSelf(XTypedElement.Detached(item, itemName));
            }
        }

        public void Clear()
        {
            foreach (XElement node in Nodes)
            {
                node.Remove();
            }
        }

        public int IndexOf(T item)
        {
            return item == null ? -1 : Nodes.IndexOf(item.Untyped);
        }

        public bool Contains(T item)
        {
            return IndexOf(item) >= 0;
        }

        public bool Remove(T item)
        {
            int index = IndexOf(item);
            if (index < 0)
            {
                return false;
            }
            RemoveAt(index);
            return true;
        }

        public void RemoveAt(int index)
        {
            Nodes[index].Remove();
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            foreach (T item in this)
            {
                array[arrayIndex++] = item;
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return Nodes.Select(Wrap).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
