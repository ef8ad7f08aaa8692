/*
 * Builds an editable mirror of a document's property tree for layout customization and writes the
 * user's choices back. DocumentLayout's constructor calls CreateWrappers, which makes a
 * CategoryLayoutWrapper for each category and a PropertyLayoutWrapper for anything else; each
 * category wrapper's constructor recurses into its own items, so the whole tree is wrapped at
 * construction. Visibility edits stay in each wrapper's pending flag, and order lives in the
 * wrappers' Items collections. DocumentLayout.ApplyOrder pushes the order top-down and then the
 * visibility into the underlying properties inside one batch operation. SaveToString writes the
 * pending tree state as layout XML without changing the document.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using SeePropertyCard.Api;
using SeePropertyCard.Api.Extensions;
using DevExpress.Mvvm;

namespace SeePropertyCard.PropertyGrid.Models
{
    /// <summary>
    /// Wraps one property; IsVisible holds a pending value copied from the property at
    /// construction, and ApplyOrder is the only place that writes it back.
    /// </summary>
    public class PropertyLayoutWrapper : BindableBase
    {
        private PropertyBase _Property;
        private DocumentLayout _Document;
        private PropertyLayoutWrapper _Parent; // null for root nodes
        /// <summary>
        /// Pending visibility, kept apart from _Property.IsVisible until ApplyOrder copies it
        /// across.
        /// </summary>
        private Boolean _IsVisible;

        public PropertyLayoutWrapper(DocumentLayout document, PropertyLayoutWrapper parent, PropertyBase property)
        {
            _Parent = parent;
            _Property = property;
            _Document = document;
            _IsVisible = property.IsVisible;
        }

        public String Id { get { return _Property.Id; } }
        public String GroupId { get { return _Property.GroupId; } }
        public String Name { get { return _Property.DisplayName; } }
        public String Description { get { return _Property.Description; } }

        /// <summary>
        /// A mandatory property can never be hidden, even when show customization is allowed for
        /// it.
        /// </summary>
        public Boolean CanChangeVisibility { get { return !_Property.IsMandatory && _Property.UserCustomizationShow; } }
        public Boolean CanChangeOrder { get { return _Property.UserCustomizationOrder; } }

        /// <summary>
        /// A plain property counts as customizable when it can itself be reordered or hidden;
        /// categories override this to look at their children instead.
        /// </summary>
        public virtual Boolean HasCustomizableChildren { get { return CanChangeOrder || CanChangeVisibility; } }

        /// <summary>
        /// When CanChangeVisibility is false, the write is ignored and no change notification is
        /// raised.
        /// </summary>
        public Boolean IsVisible { get { return _IsVisible; } set { if (CanChangeVisibility) { _IsVisible = value; RaisePropertyChanged(); } } }

        public Boolean IsCategory { get { return _Property.IsCategory; } }

        public PropertyBase AsProperty { get { return _Property; } }
        public Category AsCategory { get { return _Property as Category; } }

        public PropertyLayoutWrapper Parent { get { return _Parent; } }
        public DocumentLayout Document { get { return _Document; } }

        public PropertyType PropertyType { get { return AsProperty.PropertyType; } }

        public Boolean UserCustomizationOrder { get { return AsProperty.UserCustomizationOrder; } }
        public Boolean UserCustomizationShow { get { return AsProperty.UserCustomizationShow; } }

        /// <summary>
        /// The base step only copies the pending visibility to the property; the position comes
        /// from the collection the parent reorders.
        /// </summary>
        public virtual void ApplyOrder()
        {
            _Property.IsVisible = _IsVisible;
        }

        /// <summary>
        /// Returns the list this wrapper sits in: its parent category's Items, or the document's
        /// top-level Items for a root node whose parent is null.
        /// </summary>
        public ObservableCollection<PropertyLayoutWrapper> GetContainingCollection()
        {
            return Parent != null ? (Parent as CategoryLayoutWrapper).Items : Document.Items;
        }

        public override String ToString()
        {
            return AsProperty.ToString();
        }
    }

    public class CategoryLayoutWrapper : PropertyLayoutWrapper
    {
        /// <summary>
        /// Initialised inline, so it already exists when the constructor's CreateWrappers call
        /// fills it.
        /// </summary>
        private ObservableCollection<PropertyLayoutWrapper> _Items = new ObservableCollection<PropertyLayoutWrapper>();

        public CategoryLayoutWrapper(DocumentLayout document, PropertyLayoutWrapper parent, Category category)
            : base(document, parent, category)
        {
            // Recursion point: wrapping a category wraps its whole subtree, with this wrapper
            // passed as the parent of each child.
            DocumentLayout.CreateWrappers(document, this, Items, category.Items);
        }

        public ObservableCollection<PropertyLayoutWrapper> Items { get { return _Items; } }

        /// <summary>
        /// A category is offered for customization only if one of its children is; its own order
        /// and visibility flags are not consulted here.
        /// </summary>
        public override Boolean HasCustomizableChildren
        {
            get
            {
                return this.Items
                    .Select(x => x.HasCustomizableChildren)
                    .AnyTrue();
            }
        }

        /// <summary>
        /// Order matters: the category's real item list is first reordered to match the wrapper
        /// order, then each child applies its own order and visibility, and last the base call
        /// copies this category's own visibility.
        /// </summary>
        public override void ApplyOrder()
        {
            this.AsCategory.Items.SetOrderCore(Items.Select(x => x.AsProperty));

            foreach (var item in Items)
            {
                item.ApplyOrder();
            }

            base.ApplyOrder();
        }
    }

    public class DocumentLayout : BindableBase
    {
        private ApiDocument _Document;

        #region meth: CreateWrapper

        /// <summary>
        /// Dispatches on IsCategory; a category is cast to Category, and the category wrapper's
        /// constructor then builds its children.
        /// </summary>
        public static PropertyLayoutWrapper CreateWrapper(DocumentLayout document, PropertyLayoutWrapper parent, PropertyBase property)
        {
            if (property.IsCategory)
            {
                return new CategoryLayoutWrapper(document, parent, property as Category);
            }

            return new PropertyLayoutWrapper(document, parent, property);
        }

        #endregion

        #region meth: CreateWrappers

        /// <summary>
        /// Clears first, so calling it again rebuilds the list rather than appending duplicates;
        /// the wrappers keep the order of the properties.
        /// </summary>
        public static void CreateWrappers(DocumentLayout document, PropertyLayoutWrapper parent, ObservableCollection<PropertyLayoutWrapper> wrappers, PropertyCollection properties)
        {
            wrappers.Clear();

            foreach (var p in properties)
            {
                wrappers.Add(CreateWrapper(document, parent, p));
            }
        }

        #endregion

        private ObservableCollection<PropertyLayoutWrapper> _Items = new ObservableCollection<PropertyLayoutWrapper>();

        public DocumentLayout(ApiDocument document)
        {
            _Document = document;
            // Root wrappers get a null parent, which makes GetContainingCollection fall back to
            // this object's Items.
            CreateWrappers(this, null, Items, document.Items);
        }

        public ObservableCollection<PropertyLayoutWrapper> Items { get { return _Items; } }

        /// <summary>
        /// Computed on every read by serializing the current wrapper tree again.
        /// </summary>
        public String LayoutXml { get { return SaveToString(); } }

        /// <summary>
        /// Writes the customized layout into the API document: reorders the top-level items,
        /// recurses through every wrapper, then cascades visibility. EndBatchOperation sits in
        /// finally, so the batch is closed even when a step throws.
        /// </summary>
        public void ApplyOrder()
        {
            try
            {
                _Document.BeginBatchOperation(BatchOperationType.UpdateLayout);
                if (_Document.EventTrace != null) { _Document.EventTrace.RegionBegin(_Document, "Apply Order", ""); }

                _Document.Items.SetOrderCore(Items.Select(x => x.AsProperty));

                foreach (var item in Items)
                {
                    item.ApplyOrder();
                }

                if (_Document.EventTrace != null) { _Document.EventTrace.RegionEnd(_Document, "Apply Order", ""); }

                _Document.UpdateVisibilityCascaded();
            }
            finally
            {
                _Document.EndBatchOperation();
            }
        }

        /// <summary>
        /// Builds an XmlDocument with a declaration and a versioned root, adds one element per
        /// wrapper recursively, then writes it with the shared ApiDocument writer settings into a
        /// string.
        /// </summary>
        public String SaveToString()
        {
            using (var writer = new System.IO.StringWriter())
            using (var xw = XmlWriter.Create(writer, ApiDocument.XmlWriterSettings))
            {
                var xml = new XmlDocument();
                xml.AppendDeclaration();

                var xRoot = xml.CreateSerialized(ApiDocument.XmlDefinition.Layout.Root);
                xRoot.XSetAttribute(ApiDocument.XmlDefinition.XSDversion, ApiDocument.XmlDefinition.Layout.XsdVersion);

                OnSerializePropertyCollection(xRoot, this.Items);

                xml.WriteTo(xw);
                xw.Flush();

                return writer.GetStringBuilder().ToString();
            }
        }

        #region (internal) XML-Serializationsvor/nachlauf und helfer

        internal static void OnSerializeWrapperData(XmlElement element, PropertyLayoutWrapper wrapper)
        {
            // Writes the property's identifying data first, then the visibility attribute.
            wrapper.AsProperty.OnSerializePropertyId(ref element);
            // Saves the wrapper's pending IsVisible, so visibility changes not yet applied are
            // saved too.
            element.XSetAttribute(PropertyBase.DefinitionXML.Attribute_IsVisible, wrapper.IsVisible);
        }

        /// <summary>
        /// Depth-first: each wrapper becomes a category or property element named by
        /// GetElementName, and a category element holds its children's elements, so the XML mirrors
        /// the tree.
        /// </summary>
        internal static void OnSerializePropertyCollection(XmlElement element, IEnumerable<PropertyLayoutWrapper> properties)
        {
            foreach (var property in properties)
            {
                var name = ApiDocument.XmlDefinition.Layout.GetElementName(property.IsCategory);
                var xProperty = element.CreateSerialized(name);
                OnSerializeWrapperData(xProperty, property);

                var category = property as CategoryLayoutWrapper;
                if (category != null)
                {
                    OnSerializePropertyCollection(xProperty, category.Items);
                }
            }
        }

        #endregion
    }
}
