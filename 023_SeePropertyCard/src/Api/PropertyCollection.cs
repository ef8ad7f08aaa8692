using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using SeePropertyCard.Api.Extensions;

namespace SeePropertyCard.Api
{
    /// <summary>
    /// The ordered items of a category, or the root items of a document. Adding an item makes the
    /// owner category its Parent (null at the root).
    /// </summary>
    public class PropertyCollection : ObservableCollection<PropertyBase>
    {
        private readonly ApiDocument _Document;
        private readonly Category _Owner;

        internal PropertyCollection(ApiDocument document)
        {
            _Document = document;
        }

        internal PropertyCollection(Category owner)
        {
            _Owner = owner;
            _Document = owner.Document;
        }

        public Category Owner { get { return _Owner; } }

        public ApiDocument Document { get { return _Document; } }

        protected override void InsertItem(int index, PropertyBase item)
        {
            item.Parent = _Owner;
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, PropertyBase item)
        {
            item.Parent = _Owner;
            base.SetItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Parent = null;
            base.RemoveItem(index);
        }

        /// <summary>
        /// Creates a property of type T with the given name and a generated Id (design time), and
        /// appends it.
        /// </summary>
        public T AddProperty<T>(string name) where T : PropertyBase
        {
            T property = PropertyActivator.ActivateInstance<T>(_Document);
            property.Name = name;
            // The Id is generated before the item is added, so it is not counted itself.
            property.Parent = _Owner;
            property.Id = property.GenerateId();
            Add(property);
            return property;
        }

        public Category AddCategory(string name)
        {
            return AddProperty<Category>(name);
        }

        /// <summary>
        /// Builds the item an element of a definition describes; the element name is the
        /// property's type name. Elements that name no property type (settings, scripts, values)
        /// are skipped.
        /// </summary>
        internal PropertyBase AddFromDefinition(XmlElement element)
        {
            PropertyBase property = PropertyActivator.ActivateInstance(_Document, element.Name);
            if (property == null)
                return null;
            Add(property);
            property.OnDeserializeDefinition(ref element);
            return property;
        }

        internal void OnSerializeDefinition(ref XmlElement element)
        {
            foreach (PropertyBase property in this)
            {
                if (!property.CanSerializeDefinition)
                    continue;
                XmlElement item = element.CreateSerialized(property.GetType().Name);
                property.OnSerializeDefinition(ref item);
            }
        }

        internal void OnSerializeLayout(ref XmlElement element)
        {
            foreach (PropertyBase property in this)
            {
                XmlElement item = element.CreateSerialized(ApiDocument.XmlDefinition.Layout.GetElementName(property.IsCategory));
                property.OnSerializeLayout(ref item);
            }
        }

        /// <summary>
        /// Applies visibility from the layout elements and puts the items in the layout's order;
        /// items the layout does not name keep their relative order after the named ones.
        /// </summary>
        internal void OnDeserializeLayout(ref XmlElement element)
        {
            List<PropertyBase> order = new List<PropertyBase>();
            foreach (object child in element)
            {
                XmlElement childElement = child as XmlElement;
                if (childElement == null)
                    continue;
                string id = childElement.XGetAttribute(PropertyBase.DefinitionXML.Attribute_Id);
                string groupId = childElement.XGetAttribute(PropertyBase.DefinitionXML.Attribute_GroupId, string.Empty);
                PropertyBase property = this.FirstOrDefault(p => p.Id == id && (p.GroupId ?? string.Empty) == groupId);
                if (property == null)
                    continue;
                order.Add(property);
                property.OnDeserializeLayout(ref childElement);
                Category category = property as Category;
                if (category != null)
                    category.Items.OnDeserializeLayout(ref childElement);
            }
            SetOrderCore(order);
        }

        /// <summary>
        /// Reorders the items to the given order; items not listed follow in their current order.
        /// </summary>
        internal void SetOrderCore(IEnumerable<PropertyBase> order)
        {
            List<PropertyBase> wanted = order.Where(p => p != null && Contains(p)).Distinct().ToList();
            wanted.AddRange(this.Where(p => !wanted.Contains(p)).ToList());
            for (int i = 0; i < wanted.Count; i++)
            {
                int current = IndexOf(wanted[i]);
                if (current != i)
                    Move(current, i);
            }
        }
    }
}
