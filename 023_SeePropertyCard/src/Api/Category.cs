using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using SeePropertyCard.Api.Extensions;
using SeePropertyCard.Api.Internals;

namespace SeePropertyCard.Api
{
    /// <summary>
    /// The <see cref="Category"/> class.
    /// </summary>
    public class Category : PropertyBase
    {
        #region C'tors

        /// <summary>
        /// A category is always read-only; the setter is ignored and the getter returns true.
        /// </summary>
        internal Category(ApiDocument document)
            : base(document)
        {
            _Items = new PropertyCollection(this);
            IsReadOnly = true;
        }
        #endregion

        #region PropertyChanged

        internal override void OnUpdateDisplayCultureID()
        {
            base.OnUpdateDisplayCultureID();
            foreach (PropertyBase item in _Items)
            {
                item.OnUpdateDisplayCultureID();
            }
        }

        internal override void OnUpdateValuesCultureID()
        {
            base.OnUpdateValuesCultureID();
            foreach (PropertyBase item in _Items)
            {
                item.OnUpdateValuesCultureID();
            }
        }
        #endregion

        #region Not Serialized
        
        /// <summary>
        /// Gets a value indicating whether [this instance is value changed].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [this instance is value changed]; otherwise, <c>false</c>.
        /// </value>
        public bool IsValueChanged
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether [this instance is reference changed].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [this instance is reference changed]; otherwise, <c>false</c>.
        /// </value>
        public bool IsReferenceChanged
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether [this instance is reference value].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [this instance is reference value]; otherwise, <c>false</c>.
        /// </value>
        public bool IsReferenceValue
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is a reference value category.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is reference value category; otherwise, <c>false</c>.
        /// </value>
        public override bool IsCategory
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can accept modified value.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance can accept; otherwise, <c>false</c>.
        /// </value>
        public override bool CanAcceptValue
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can restore default value.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance can restore; otherwise, <c>false</c>.
        /// </value>
        public override bool CanRestoreValue
        {
            get { return false; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is read only.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is read only; otherwise, <c>false</c>.
        /// </value>
        public override bool IsReadOnly
        {
            get
            {
                return true;
            }
            set
            {
                // Not used
            }
        }

        /// <summary>
        /// Gets the type of the property.
        /// </summary>
        public override PropertyType PropertyType
        {
            get { return PropertyType.Category; }
        }
        #endregion

        #region Public API - Members
        /// <summary>
        /// Gets a value indicating whether this instance can serialize value.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance can serialize value; otherwise, <c>false</c>.
        /// </value>
        public override bool CanSerializeValue
        {
            get { return !string.IsNullOrEmpty(Value); }
        }

        private string _Value;
        private string _Loaded_Value;

        /// <summary>
        /// Gets the Value
        /// </summary>
        public string Value
        {
            // Run time and design time keep separate copies, so values edited at run time never
            // overwrite the definition value.
            get { return (this.Document.Mode == DocumentMode.RunTime) ? _Value : _Loaded_Value; }
            set
            {
                if (this.Document.Mode == DocumentMode.RunTime)
                {
                    _Value = value;
                }
                else
                {
                    _Loaded_Value = value;
                }

                this.RaisePropertyChanged(() => this.BindingProxyValue);
            }
        }

        /// <summary>
        /// Gets or sets the binding value.
        /// </summary>
        public object BindingProxyValue
        {
            get { return Value; }
            set { Value = value as string; }
        }

        private bool _IsExpanded = true;
        private bool _Loaded_IsExpanded = true;
        /// <summary>
        /// Gets or sets a value indicating whether this instance is expanded.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is expanded; otherwise, <c>false</c>.
        /// </value>
        public bool IsExpanded
        {
            get
            {
                return (Document.Mode == DocumentMode.RunTime) ? _Loaded_IsExpanded : _IsExpanded;
            }
            set
            {
                // The comparison uses the copy for the current mode, so no event fires when the
                // value is unchanged.
                if (IsExpanded != value)
                {
                    if (Document.Mode == DocumentMode.RunTime)
                    {
                        _Loaded_IsExpanded = value;
                    }
                    else
                    {
                        _IsExpanded = value;
                    }
                    RaisePropertyChanged("IsExpanded");
                    // The document is told after the change notification so its handlers see the
                    // new state.
                    Document.OnCategoryExpandedCollapsed(this);
                }
            }
        }

        internal override void ApplyActualIsVisibleState(bool visible, bool restore)
        {
            base.ApplyActualIsVisibleState(visible, restore);

            foreach (var property in Items)
            {
                property.ApplyActualIsVisibleState(visible, restore);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is visible.
        /// </summary>
        public override bool IsVisible
        {
            get { return base.IsVisible; }
            set
            {
                if (base.IsVisible != value)
                {
                    base.IsVisible = value;
                    // The document is notified only on a real change, which keeps recursive
                    // visibility updates from repeating.
                    Document.OnCategoryVisibilityChanged(this);
                }
            }
        }

        private PropertyCollection _Items;

        /// <summary>
        /// Gets or sets the items.
        /// </summary>
        /// <value>
        /// The items.
        /// </value>
        public PropertyCollection Items
        {
            get { return _Items; }
            set { _Items = value; }
        }
        #endregion

        #region Public API - Methods
        /// <summary>
        /// Accepts the value change.
        /// </summary>
        public override void AcceptValue()
        {
            foreach (PropertyBase prop in Items)
            {
                prop.AcceptValue();
            }
        }

        /// <summary>
        /// Resets the value to default.
        /// </summary>
        public override void ResetValue()
        {
            // Children are reset first; the category's own value then goes back to the loaded
            // definition value.
            foreach (PropertyBase prop in Items)
            {
                prop.ResetValue();
            }
            _Value = _Loaded_Value;
        }

        /// <summary>
        /// Checks if the value is valid.
        /// </summary>
        public override EValidationStatus CheckValue(object value, bool useScript)
        {
            return EValidationStatus.eSucceeded;
        }

        /// <summary>
        /// Validate the value.
        /// </summary>
        public override EValidationStatus ValidateValue()
        {
            return EValidationStatus.eSucceeded;
        }

        #region Soon to be Deprecated
        /// <summary>
        /// Sets the string value.
        /// </summary>
        /// <param name="value">The value.</param>
        public void SetStringValue(string value)
        {
            Value = value;
        }

        /// <summary>
        /// Gets the string value.
        /// </summary>
        public string GetStringValue()
        {
            // Returns the run-time field directly, ignoring the definition copy that Value
            // returns at design time.
            return _Value;
        }
        #endregion
        #endregion

        /// <summary>
        /// Called when discover cultures.
        /// </summary>
        /// <param name="cultures">The cultures.</param>
        internal override void DiscoverCultures(ref List<CultureID> cultures)
        {
            base.DiscoverCultures(ref cultures);

            if (_Items != null)
            {
                foreach (PropertyBase prop in _Items)
                {
                    prop.DiscoverCultures(ref cultures);
                }
            }
        }

        /// <summary>
        /// Gets the default value.
        /// </summary>
        /// <returns></returns>
        public override object GetDefaultValue()
        {
            return null;
        }

        /// <summary>
        /// Gets the reference value.
        /// </summary>
        /// <returns></returns>
        public override object GetReferenceValue()
        {
            return null;
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <returns></returns>
        public override object GetValue()
        {
            return Value;
        }

        /// <summary>
        /// Gets the previous value.
        /// </summary>
        /// <returns></returns>
        public override object GetPreviousValue()
        {
            return null;
        }

        /// <summary>
        /// Updates the visibility of the category display.
        /// </summary>
        internal protected void UpdateVisibility()
        {
            // A category with no visible descendant is hidden; with one, nested categories are
            // checked in turn but this one is never made visible here.
            if (HasVisibleChildren())
            {
                foreach (PropertyBase prop in Items)
                {
                    var prop_category = prop as Category;
                    if (prop_category != null)
                    {
                        prop_category.UpdateVisibility();
                    }
                }
            }
            else
            {
                IsVisible = false;
            }
        }

        /// <summary>
        /// Descends through nested categories; a category counts only through its leaf properties,
        /// never by its own visibility.
        /// </summary>
        internal protected bool HasVisibleChildren()
        {
            foreach (PropertyBase item in Items)
            {
                var item_category = item as Category;
                if (item_category != null)
                {
                    if (item_category.HasVisibleChildren())
                    {
                        return true;
                    }
                }
                else if (item.IsVisible) 
                    return true;
            }
            return false;
        }

        internal void RefreshIsExpanded()
        {
            RaisePropertyChanged(() => IsExpanded);
        }

        /// <summary>
        /// Notifies the children visibility has changed.
        /// </summary>
        /// <param name="property">The <see cref="PropertyBase"/> that has changed.</param>
        internal void NotifyChildrenVisibilityChanged(PropertyBase property)
        {
            // Visibility follows the children: any visible item shows the category and none hides
            // it.
            IsVisible = Items.IsVisible().AnyTrue();
        }

        /// <summary>
        /// Called when [document attached].
        /// </summary>
        internal protected override void OnDocumentAttached()
        {
            // Children are attached before the base so they are ready when this category's attach
            // runs.
            foreach (var property in _Items)
            {
                property.OnDocumentAttached();
            }

            base.OnDocumentAttached();

            // At run time both copies start from the loaded definition values.
            if (Document.Mode == DocumentMode.RunTime)
            {
                _Value = _Loaded_Value;
                _IsExpanded = _Loaded_IsExpanded;
            }
        }

        /// <summary>
        /// Called when [document detached].
        /// </summary>
        internal protected override void OnDocumentDetached()
        {
            foreach (var property in _Items)
            {
                property.OnDocumentDetached();
            }

            base.OnDocumentDetached();
        }

        /// <summary>
        /// Called when the document mode began changing.
        /// </summary>
        /// <param name="currentMode">The current mode.</param>
        /// <param name="newMode">The new mode.</param>
        internal protected override void OnDocumentModeChanging(DocumentMode currentMode, DocumentMode newMode)
        {
            foreach (var item in this.Items)
            {
                item.OnDocumentModeChanging(currentMode, newMode);
            }
        }

        #region XML Serialize / Deserialize

        internal static class DefinitionXML
        {
            /// <summary>
            /// Attribute to specify the start-up expanded state.
            /// </summary>
            public static readonly string Attribute_IsExpanded = "StartUpState";

            /// <summary>
            /// IsExpanded is true.
            /// </summary>
            public static readonly string Value_IsExpanded_True = "Expanded";
            /// <summary>
            /// IsExpanded is false.
            /// </summary>
            public static readonly string Value_IsExpanded_False = "Collapsed";

            public static class DefaultValue
            {
                public static readonly string ElementName = @"DefaultValue";

                /// <summary>
                /// Attribute to specify the default value.
                /// </summary>
                public static readonly string Attribute_Value = @"Value";
            }
        }

        internal override void OnSerializeDefinition(ref XmlElement element)
        {
            base.OnSerializeDefinition(ref element);
            // Only the collapsed state is written, because expanded is the default on load.
            if (_Loaded_IsExpanded == false)
                element.XSetAttribute(DefinitionXML.Attribute_IsExpanded, DefinitionXML.Value_IsExpanded_False);
            if (CanSerializeValue)
            {
                element.CreateSerialized(DefinitionXML.DefaultValue.ElementName).
                    XSetAttribute(DefinitionXML.DefaultValue.Attribute_Value, _Loaded_Value);
            }

            foreach (PropertyBase property in _Items)
            {
                // Each child element is named after its runtime type, which is the name used to
                // rebuild it on load.
                var item = element.CreateSerialized(property.GetType().Name);
                property.OnSerializeDefinition(ref item);
            }
        }

        internal override void OnDeserializeDefinition(ref XmlElement element)
        {
            base.OnDeserializeDefinition(ref element);
            string value = element.XGetAttribute(DefinitionXML.Attribute_IsExpanded, DefinitionXML.Value_IsExpanded_True);
            // Any value other than the expanded literal, compared case-insensitively, loads as
            // collapsed.
            _Loaded_IsExpanded = string.Equals(value, DefinitionXML.Value_IsExpanded_True, StringComparison.InvariantCultureIgnoreCase);

            var defaultValueNode = element[DefinitionXML.DefaultValue.ElementName];
            if (defaultValueNode != null)
            {
                // Both copies receive the default so design and run time begin with the same
                // value.
                _Value = _Loaded_Value = defaultValueNode.XGetAttributeOptional(DefinitionXML.DefaultValue.Attribute_Value, (string)null);
            }

            // Every child element, including DefaultValue, is handed to the item collection to
            // build from.
            foreach (var item in element)
            {
                var node = item as XmlElement;
                if (node != null)
                {
                    Items.AddFromDefinition(node);
                }
            }
        }

        internal override void OnDeserializeContent(ref XmlElement element)
        {
            base.OnDeserializeContent(ref element);
            _Value = element.XGetAttributeOptional(XmlValues.Attribute_Value, (string)null);
        }

        internal override void OnSerializeContent(ref XmlElement element)
        {
            base.OnSerializeContent(ref element);
            element.XSetAttributeOptional(XmlValues.Attribute_Value, _Value);
        }

        internal override void OnSerializeLayout(ref XmlElement element)
        {
            base.OnSerializeLayout(ref element);
            Items.OnSerializeLayout(ref element);
        }

        internal override void OnSerializeState(ref XmlElement element)
        {
            base.OnSerializeState(ref element);
            element.XSetAttribute(StateXML.Attribute_IsExpanded, IsExpanded);
        }

        internal override void OnDeserializeState(ref XmlElement element)
        {
            base.OnDeserializeState(ref element);

            if (Document.EventTrace != null)
            {
                Document.EventTrace.RegionBegin(this, "OnDeserializeState", "Deserialize state");
            }

            // Without the attribute the current expansion is kept; when set, the setter raises its
            // change events.
            if (element.HasAttribute(StateXML.Attribute_IsExpanded))
            {
                IsExpanded = element.XGetAttribute(StateXML.Attribute_IsExpanded, true);
            }

            if (Document.EventTrace != null)
            {
                Document.EventTrace.RegionEnd(this, "OnDeserializeState", "Deserialize state");
            }
        }

        internal static class StateXML
        {
            public static readonly string ElementName = "Category";
            public static readonly string Attribute_IsExpanded = "IsExpanded";
        }
        #endregion

        /// <summary>
        /// Selects all properties of the given type recursivly from this category or down it's hierarchy and
        /// performs it's action on it while it matches the optional predicate.
        /// <para>
        /// Starts from this and goes "down" the tree recursivly.
        /// </para>
        /// </summary>
        /// <typeparam name="T">The type to select.</typeparam>
        /// <param name="predicate">The predicate or null to select all.</param>
        public virtual T SelectSingle<T>(Predicate<T> predicate) where T : PropertyBase
        {
            return SelectAllRecursivly(predicate).FirstOrDefault();
        }

        /// <summary>
        /// Selects all properties of the given type recursivly from this category or down it's hierarchy and
        /// performs it's action on it while it matches the optional predicate.
        /// <para>
        /// Starts from this and goes "down" the tree recursivly.
        /// </para>
        /// </summary>
        /// <typeparam name="T">The type to select.</typeparam>
        /// <param name="predicate">The predicate or null to select all.</param>
        public virtual IEnumerable<T> SelectAll<T>(Predicate<T> predicate) where T : PropertyBase
        {
            return SelectAllRecursivly(predicate);
        }

        /// <summary>
        /// Depth-first pre-order: each match is yielded before its own descendants, and this
        /// category is never included.
        /// </summary>
        protected internal virtual IEnumerable<T> SelectAllRecursivly<T>() where T : PropertyBase
        {
            foreach (PropertyBase child in _Items)
            {
                T item = child as T;
                if (item != null)
                {
                    yield return item;
                }

                #region Recursion
                var category = child as Category;
                if (category != null)
                {
                    foreach (var result in category.SelectAllRecursivly<T>())
                    {
                        yield return result;
                    }
                }
                #endregion
            }
        }

        protected internal virtual IEnumerable<T> SelectAllRecursivly<T>(Predicate<T> predicate) where T : PropertyBase
        {
            foreach (var item in SelectAllRecursivly<T>())
            {
                if (predicate == null || predicate(item))
                {
                    yield return item;
                }
            }
        }
    }
}
