/*
 * Abstract base for every entry on a property card, owned by an ApiDocument, holding identity (Id,
 * GroupId), a default-culture name and description with optional per-culture alternatives,
 * visibility, mandatory and read-only flags, validation and action scripts, and user data. The
 * document reads it from definition XML through OnDeserializeDefinition, then OnDocumentAttached
 * copies the loaded visibility into the run-time visibility field. From then on the document mode
 * decides which visibility field IsVisible uses, and OnUpdateDisplayCultureID decides which name
 * and description DisplayName shows. Every setter raises INotifyPropertyChanged, and the
 * validation status that subclasses set is turned into DevExpress editor errors through
 * IDXDataErrorInfo.
 */
using System;
using SeePropertyCard.Api.Scripts;
using SeePropertyCard.Api.Extensions;
using System.ComponentModel;
using System.Text;
using System.Diagnostics;
using System.Linq;
using System.Xml;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using DevExpress.XtraEditors.DXErrorProvider;
using SeePropertyCard.Api;
using Microsoft.Scripting.Hosting;

namespace SeePropertyCard.Api
{
    /// <summary>
    /// Shared state and behaviour for properties and categories; subclasses supply the value
    /// handling (check, validate, accept, reset, default, reference and previous values), while
    /// this class handles presentation, serialization, visibility and notification.
    /// </summary>
    [DebuggerDisplay("{GroupId}-{Id} : {PropertyType}")]
    public abstract class PropertyBase : INotifyPropertyChanged, IDXDataErrorInfo
    {
        /// <summary>
        /// Marks "no icon" and is the starting value of ImageIndex; deserialization falls back to 0
        /// when the attribute is absent, and serialization writes the index only when it is above
        /// 0.
        /// </summary>
        internal const int NoneImageIndex = -1;

        #region Fields
        /// <summary>
        /// Default-culture name and description; Name and Description read and write this item
        /// directly.
        /// </summary>
        private MultilanguagePresentation.Item _NameDescription = new MultilanguagePresentation.Item();
        /// <summary>
        /// Either the same object as _NameDescription or a culture item taken from
        /// _MultilanguagePresentation, so while they are shared, writing Name also changes
        /// DisplayName.
        /// </summary>
        private MultilanguagePresentation.Item _DisplayNameDescription;
        private string _Id;
        private string _GroupId = string.Empty;
        private PropertyBase _Parent;
        private ApiDocument _Document;
        /// <summary>
        /// Null when no culture entries exist; OnDeserializeMultilanguage stores null instead of an
        /// empty collection.
        /// </summary>
        private MultilanguagePresentation _MultilanguagePresentation;

        private bool _IsMandatory;

        private bool _IsReadOnly;
        private bool _IsModified;
        /// <summary>
        /// Run-time visibility, used by IsVisible whenever the document is not in design time.
        /// </summary>
        private bool _IsVisible = true;
        /// <summary>
        /// Visibility from the definition, used and edited in design time and written by
        /// OnSerializeDefinition; OnDocumentAttached copies it into _IsVisible.
        /// </summary>
        private bool _Loaded_IsVisible = true;
        private int _ImageIndex = NoneImageIndex;
        private string _UserData;
        private string _DefinitionUserData;
        /// <summary>
        /// Created lazily by MandatoryMessages or resolved by id in OnDeserializeDefinition; only
        /// its Id goes into the definition XML.
        /// </summary>
        protected Messages _MandatoryMessages;
        private ValidationScript _ValidationScript;
        private PropertyActionScriptCollection _ActionScripts;
        /// <summary>
        /// Set by subclasses during validation; GetPropertyError maps it to editor error text and
        /// severity.
        /// </summary>
        protected EValidationStatus _ValueValidationStatus;
        private HorizontalCellAlignment _ContentAlignment;
        /// <summary>
        /// This property's own effective visibility, without its ancestors; the ActualIsVisible
        /// getter combines it with the parent chain.
        /// </summary>
        private bool _ActualIsVisible;
        private ContextMenuMode _NameContextMenuMode = ContextMenuMode.Standard;
        private ContextMenuMode _ValueContextMenuMode = ContextMenuMode.Standard;
        #endregion
        #region Initialize

        /// <summary>
        /// The display item starts as the same object as the name item, and an empty action script
        /// collection is always created, so ActionScripts is non-null unless a subclass or
        /// deserialization replaces it.
        /// </summary>
        internal PropertyBase(ApiDocument document)
        {
            _Document = document;
            _DisplayNameDescription = _NameDescription;
            _ActionScripts = new PropertyActionScriptCollection(this);
        }

        /// <summary>
        /// Called once a document owns the property: it requires a document, lets the document
        /// reject a duplicate of this property, and resets run-time visibility to the definition
        /// value, discarding earlier run-time changes.
        /// </summary>
        protected internal virtual void OnDocumentAttached()
        {
            Trace.Assert(Document != null);
            Document.ThrowIfExists(this);

            _IsVisible = _Loaded_IsVisible;
        }

        protected internal virtual void OnDocumentDetached()
        {
        }

        /// <summary>
        /// Writes a MultilanguagePresentation child with one Language element per culture, carrying
        /// its ID, Name and Description; an existing but empty presentation writes nothing, and the
        /// caller only invokes this when the presentation is not null.
        /// </summary>
        internal void OnSerializeMultilanguage(ref XmlElement element)
        {
            if (_MultilanguagePresentation != null)
            {
                if (_MultilanguagePresentation.Count <= 0)
                    return;
            }

            XmlElement serialized = element.CreateSerialized(DefinitionXML.Element_MultilanguagePresentation);

            foreach (KeyValuePair<CultureID, MultilanguagePresentation.Item> kvp in _MultilanguagePresentation)
            {
                XmlElement e = serialized.CreateSerialized(DefinitionXML.Element_MultilanguagePresentation_Language);
                e.XSetAttribute(DefinitionXML.Attribute_MultilanguagePresentation_LanguageId, kvp.Key.SerializableName);
                e.XSetAttribute(DefinitionXML.Attribute_MultilanguagePresentation_Name,
                    kvp.Value.Name);
                e.XSetAttribute(DefinitionXML.Attribute_MultilanguagePresentation_Description,
                    kvp.Value.Description);
            }
        }

        /// <summary>
        /// Replaces any existing presentation with the Language children of the given element;
        /// non-element nodes and elements with other names are skipped.
        /// </summary>
        internal void OnDeserializeMultilanguage(ref XmlElement element)
        {
            _MultilanguagePresentation = new MultilanguagePresentation();
            foreach (object o in element)
            {
                XmlElement e = o as XmlElement;
                if (e != null)
                {
                    if (e.Name == DefinitionXML.Element_MultilanguagePresentation_Language)
                    {
                        string languageId = e.XGetAttribute(DefinitionXML.Attribute_MultilanguagePresentation_LanguageId);
                        string name = e.XGetAttribute(DefinitionXML.Attribute_MultilanguagePresentation_Name);
                        string description = e.XGetAttribute(DefinitionXML.Attribute_MultilanguagePresentation_Description);

                        _MultilanguagePresentation.Add(new CultureID(languageId), name, description);
                    }
                }
            }

            // An empty result is stored as null so that IsTranslatable, serialization and culture
            // switching treat the property as having no per-culture text.
            if (_MultilanguagePresentation.Count <= 0)
            {
                _MultilanguagePresentation.Clear();
                _MultilanguagePresentation = null;
            }
        }

        /// <summary>
        /// Hook for subclasses before the document changes mode; the base does nothing.
        /// </summary>
        protected internal virtual void OnDocumentModeChanging(DocumentMode currentMode, DocumentMode newMode)
        {
        }
        #endregion

        /// <summary>
        /// Returns the culture-dependent display name, so lists and debug views show what the user
        /// sees.
        /// </summary>
        public override string ToString()
        {
            return DisplayName;
        }

        #region Properties
        public abstract PropertyType PropertyType { get; }

        /// <summary>
        /// A property with no per-culture presentation counts as translatable; otherwise the
        /// presentation's own flag decides.
        /// </summary>
        public bool IsTranslatable { get { return MultilanguagePresentation == null || MultilanguagePresentation.IsTranslatable; } }

        /// <summary>
        /// Asks the handler separately for Name and then Description, and writes each back only
        /// when the handler marks the arguments valid; setting Name also raises DisplayName.
        /// </summary>
        protected internal virtual void TranslateProperty(TranslateStringEventHandler handler)
        {
            if (IsTranslatable == true)
            {
                TranslateStringEventArgs args = null;

                args = new TranslateStringEventArgs(Id, GroupId, TranslationStringType.Name, Name);
                if (InvokeTranslateStringHandler(handler, args) == true)
                    Name = args.Value;

                args = new TranslateStringEventArgs(Id, GroupId, TranslationStringType.Description, Description);
                if (InvokeTranslateStringHandler(handler, args) == true)
                    Description = args.Value;
            }
        }

        /// <summary>
        /// Invoks translate string event handler and detects event tracing state
        /// </summary>
        /// <param name="handler">Translate string event handler</param>
        /// <param name="args">Source arguments</param>
        /// <returns>Value of TranslateStringEventArgs.IsValid</returns>
        protected internal bool InvokeTranslateStringHandler(TranslateStringEventHandler handler, TranslateStringEventArgs args)
        {
            // The value before the handler runs is captured so the trace can report before and
            // after.
            string sourceValue = args.Value;
            // IsValid is cleared first, so a handler must set it explicitly to have its value
            // accepted.
            args.IsValid = false; handler(this, args);
            bool valid = args.IsValid;
            string translatedValue = args.Value;

            // The event trace is optional; without it the call only returns the handler's verdict.
            IPropertyCardEventTrace trace = Document.EventTrace;
            if (trace != null)
            {
                trace.ReportEvent(this, "TranslateString",
                    "Accepted: '{0}', ValueId: '{1}', Type: '{2}', Before: '{3}', After: '{4}'",
                        valid, args.ValueId, args.Type, sourceValue, translatedValue);
            }

            return valid;
        }

        /// <summary>
        /// Gets value that indicates whether the property can restore it's last accepted value
        /// </summary>
        public abstract bool CanRestoreValue { get; }

        /// <summary>
        /// Gets value that indicates whether the property can accept a value
        /// </summary>
        public abstract bool CanAcceptValue { get; }

        public abstract void ResetValue();

        public abstract void AcceptValue();

        public abstract EValidationStatus CheckValue(object value, bool includeScripts);

        public abstract EValidationStatus ValidateValue();

        public abstract object GetDefaultValue();

        public abstract object GetReferenceValue();

        public abstract object GetPreviousValue();

        public abstract object GetValue();

        /// <summary>
        /// Builds a new Id string. Categories use steps of 100 from the number of root categories:
        /// with 2 root categories it tries "300", then "400" if a category with "300" and an empty
        /// group id exists. Other properties start from the size of their containing collection and
        /// count up until no property in the document has that Id: a collection of 5 tries "5",
        /// then "6".
        /// </summary>
        internal string GenerateId()
        {
            int id = 0;
            if (IsCategory)
            {
                id = (Document.SelectAll<Category>(c => c.Parent == null).Count() + 1) * 100;
                while (Document.SelectSingle<Category>(By<Category>.IdAndGroupId(id.ToString(), "")) != null)
                    id += 100;

                return id.ToString();
            }

            // Only the Id is checked here, across the whole document and regardless of GroupId.
            id = GetContainingCollection().Count;
            while (Document.SelectSingle<PropertyBase>(By<PropertyBase>.Id(id.ToString())) != null)
                id++;

            return id.ToString();
        }

        /// <summary>
        /// Base is false; GenerateId, IsAncestor and OnSerializeDefinition branch on this flag.
        /// </summary>
        public virtual bool IsCategory { get { return false; } }

        /// <summary>
        /// Gets or sets property's Name (Attribute).
        /// </summary>
        public string Name
        {
            get { return _NameDescription.Name; }
            set
            {
                // The name item may be the same object as the display item, which is why
                // DisplayName is notified as well.
                _NameDescription.Name = value;

                RaisePropertyChanged("Name");
                RaisePropertyChanged(() => DisplayName);
            }
        }

        /// <summary>
        /// Gets or sets property's Description (Attribute).
        /// </summary>
        public string Description
        {
            get { return _NameDescription.Description; }
            set
            {
                _NameDescription.Description = value;
                RaisePropertyChanged("Description");
            }
        }

        /// <summary>
        /// Gets or sets property's Id (Attribute).
        /// </summary>
        /// <remarks>
        /// This property can be changed in DesignTime only.
        /// </remarks>
        public string Id
        {
            get { return _Id; }
            set
            {
                // Throws InvalidOperationException outside design time, so
                // OnDeserializeDefinition, which assigns Id, needs a document in design-time mode.
                ValidateDesignTime();

                _Id = value;
                RaisePropertyChanged("Id");
            }
        }

        /// <summary>
        /// Gets or sets property's GroupId (Attribute).
        /// </summary>
        /// <remarks>
        /// This property can be changed in DesignTime only.
        /// </remarks>
        public string GroupId
        {
            get { return _GroupId; }
            set
            {
                // Same design-time requirement as Id.
                ValidateDesignTime();

                _GroupId = value;
                RaisePropertyChanged("GroupId");
            }
        }

        /// <summary>
        /// Throws when the property has no document or the document is not in DesignTime; guards
        /// Id, GroupId, DisplayName and DisplayDescription.
        /// </summary>
        protected internal void ValidateDesignTime()
        {
            if (this.Document == null || this.Document.Mode != DocumentMode.DesignTime)
                throw new InvalidOperationException("Property is not in design-time.");
        }

        /// <summary>
        /// Counterpart that throws unless the document is in RunTime mode.
        /// </summary>
        protected internal void ValidateRunTime()
        {
            if (this.Document == null || this.Document.Mode != DocumentMode.RunTime)
                throw new InvalidOperationException("Property is not in run-time.");
        }

        /// <summary>
        /// Gets or sets reference to property's parent.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This property can be <c>null</c> if property is a root element.
        /// </para>
        /// <para>
        /// <note type="caution">
        /// Value of this property should not be modified manually.
        /// </note>
        /// </para>
        /// </remarks>
        public PropertyBase Parent
        {
            get { return _Parent; }
            // Only code in this assembly can set the parent; GetAncestors, VisualPath,
            // ActualIsVisible and GetContainingCollection all follow this link.
            internal set { _Parent = value; }
        }

        /// <summary>
        /// Gets or sets reference to property's owner document.
        /// </summary>
        /// <remarks>
        /// <note type="caution">
        /// Value of this property should not be modified manually.
        /// </note>
        /// </remarks>
        public ApiDocument Document
        {
            get { return _Document; }
            private set { _Document = value; }
        }

        public bool ActualIsVisible
        {
            get
            {
                // Effective visibility is this property's flag AND the ancestors' effective flags,
                // evaluated recursively: a child with its own flag true still reports false when
                // any ancestor is hidden.
                PropertyBase parent = _Parent;
                bool visible = true;
                if (parent != null)
                    visible = parent.ActualIsVisible;

                return _ActualIsVisible && visible;
            }

            set
            {
                // The setter stores only this property's own flag; ancestors are not touched.
                _ActualIsVisible = value;
                RaisePropertyChanged("ActualIsVisible");
            }
        }

        /// <summary>
        /// With restore true the visible argument is ignored and the effective flag is reset to the
        /// current IsVisible; otherwise the argument is used.
        /// </summary>
        internal virtual void ApplyActualIsVisibleState(bool visible, bool restore)
        {
            if (restore == true)
            {
                ActualIsVisible = IsVisible;
            }
            else
            {
                ActualIsVisible = visible;
            }
        }

        /// <summary>
        /// Gets or sets whether the property must be displayed.
        /// </summary>
        public virtual bool IsVisible
        {
            get
            {
                // Design time reads the definition value, other modes the run-time value, so the
                // same property can report different visibility after a mode switch.
                if (Document.Mode == DocumentMode.DesignTime)
                    return _Loaded_IsVisible;
                return _IsVisible;
            }

            set
            {
                // Nothing happens, not even a notification, when the value is unchanged.
                if (IsVisible != value)
                {
                    // The field written matches the one the getter reads in the current mode.
                    if (Document.Mode == DocumentMode.DesignTime)
                        _Loaded_IsVisible = value;
                    else
                        _IsVisible = value;

                    Document.OnPropertyVisibilityChanged(this);
                    // The parent category is told about the child's change except during an
                    // UpdateLayout batch.
                    if (Document.BatchOperationType != BatchOperationType.UpdateLayout)
                    {
                        Category parent = Parent as Category;
                        if (parent != null)
                            parent.NotifyChildrenVisibilityChanged(this);
                    }

                    RaisePropertyChanged("IsVisible");

                    if (Document.EventTrace != null)
                        Document.EventTrace.ReportEvent(this, "OnIsVisibleChanged", "Current IsVisible: '{0}'", new object[] { IsVisible });

                    // The effective flag follows the new value directly, and the control, if
                    // attached, is refreshed to show it.
                    ActualIsVisible = value;
                    if (Document.PropertyCardControl != null)
                        Document.PropertyCardControl.Refresh();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the property must be displayed.
        /// </summary>
        /// <remarks>
        /// This is convenience property intented to be used from scripts.
        /// </remarks>
        public bool Visible
        {
            get { return IsVisible; }
            // Script-facing alias that goes through IsVisible with all its notifications.
            set { IsVisible = value; }
        }

        /// <summary>
        /// Gets or sets a value that indicates image index used for displaying property's icon
        /// </summary>
        public int ImageIndex
        {
            get { return _ImageIndex; }
            set
            {
                _ImageIndex = value;
                RaisePropertyChanged("ImageIndex");

                // Tells the document about a visual change, so setting the image requires an
                // attached document.
                Document.OnDetectViewChanges();
            }
        }

        /// <summary>
        /// Base returns ImageIndex; IsMandatory raises a change for this property so bindings read
        /// it again.
        /// </summary>
        public virtual int ActualImageIndex { get { return ImageIndex; } }

        /// <summary>
        /// Gets or sets a value that indicates image index used for displaying property's icon.
        /// </summary>
        /// <remarks>
        /// This is convenience property intented to be used from scripts.
        /// </remarks>
        public int Image
        {
            get { return ImageIndex; }
            set
            {
                // Goes through ImageIndex, so both ImageIndex and Image notifications are raised.
                ImageIndex = value;
                RaisePropertyChanged("Image");
            }
        }

        /// <summary>
        /// Gets culture identifier for presentation
        /// </summary>
        public CultureID DisplayCultureID { get { return Document.DisplayCultureID; } }

        /// <summary>
        /// Gets culture identifier for values
        /// </summary>
        public virtual CultureID ValuesCultureID { get { return Document.ValuesCultureID; } }

        /// <summary>
        /// Gets values for different languages
        /// </summary>
        public MultilanguagePresentation MultilanguagePresentation
        {
            get { return _MultilanguagePresentation; }
            set
            {
                // Replacing the presentation does not change the display item;
                // OnUpdateDisplayCultureID picks the new culture entry.
                _MultilanguagePresentation = value;
                RaisePropertyChanged("MultilanguagePresentation");
            }
        }

        /// <summary>
        /// Gets or sets whether this property must have value.
        /// </summary>
        public bool IsMandatory
        {
            get { return _IsMandatory; }
            set
            {
                _IsMandatory = value;
                RaisePropertyChanged("IsMandatory");
                // Bindings to the displayed icon are notified because ActualImageIndex is virtual
                // and may depend on this flag.
                RaisePropertyChanged(() => ActualImageIndex);
            }
        }

        /// <summary>
        /// Gets or sets whether this property must have value.
        /// </summary>
        /// <remarks>
        /// This is convenience property intented to be used from scripts.
        /// </remarks>
        public bool Mandatory
        {
            get { return IsMandatory; }
            set
            {
                IsMandatory = value;
                RaisePropertyChanged("Mandatory");
            }
        }

        /// <summary>
        /// Gets or sets whether this property is not available for changing.
        /// </summary>
        public virtual bool IsReadOnly
        {
            get { return _IsReadOnly; }
            set
            {
                _IsReadOnly = value;
                RaisePropertyChanged("IsReadOnly");
            }
        }

        /// <summary>
        /// Gets or sets whether this property is not available for changing.
        /// </summary>
        /// <remarks>
        /// This is convenience property intented to be used from scripts.
        /// </remarks>
        public bool ReadOnly
        {
            get { return IsReadOnly; }
            set
            {
                IsReadOnly = value;
                RaisePropertyChanged("ReadOnly");
            }
        }

        /// <summary>
        /// Gets or sets whether the value of this property has been changed.
        /// </summary>
        public bool IsModified
        {
            get { return _IsModified; }
            set
            {
                _IsModified = value;
                RaisePropertyChanged("IsModified");
                // The document raises its own IsModified too, so document-level bindings update;
                // both are raised even when the value is unchanged.
                Document.RaisePropertyChanged("IsModified");
            }
        }

        /// <summary>
        /// Gets or sets user data that can be supplied to control.
        /// </summary>
        public string UserData
        {
            get { return _UserData; }
            set
            {
                _UserData = value;
                RaisePropertyChanged("UserData");
            }
        }

        /// <summary>
        /// Gets or sets user data that can be supplied to control.
        /// </summary>
        public string DefinitionUserData
        {
            get { return _DefinitionUserData; }
            set
            {
                _DefinitionUserData = value;
                RaisePropertyChanged("DefinitionUserData");
            }
        }

        /// <summary>
        /// Gets or sets actual name for displaying
        /// </summary>
        public string DisplayName
        {
            get { return _DisplayNameDescription.Name; }
            set
            {
                // Allowed only in design time; it writes to the current display item, which is the
                // default-culture item or, after a culture switch, that culture's entry.
                ValidateDesignTime();

                _DisplayNameDescription.Name = value;
                RaisePropertyChanged("DisplayName");
            }
        }

        /// <summary>
        /// Gets or sets actual description for displaying
        /// </summary>
        public string DisplayDescription
        {
            get { return _DisplayNameDescription.Description; }
            set
            {
                ValidateDesignTime();

                _DisplayNameDescription.Description = value;
                RaisePropertyChanged("DisplayDescription");
            }
        }

        /// <summary>
        /// Gets or sets value that indicates is definition of property is serializable.
        /// </summary>
        /// <remarks>
        /// Base property always returns true.
        /// </remarks>
        public virtual bool CanSerializeDefinition { get { return true; } }

        /// <summary>
        /// Gets or sets value that indicates is value of property is serializable.
        /// </summary>
        /// <remarks>
        /// Base property always returns true.
        /// </remarks>
        public virtual bool CanSerializeValue { get { return true; } }

        /// <summary>
        /// Gets collection with mandatory messages.
        /// </summary>
        public Messages MandatoryMessages
        {
            get
            {
                // The first read creates the collection and adds it to the document's message
                // list, so even reading this property changes the document.
                if (_MandatoryMessages == null)
                {
                    _MandatoryMessages = new Messages() { Document = _Document };
                    _Document.Messages.Add(_MandatoryMessages);
                }

                return _MandatoryMessages;
            }
        }

        /// <summary>
        /// Gets validation script.
        /// </summary>
        public ValidationScript ValidationScript
        {
            get
            {
                // Created on first access, so the getter never returns null; a deserialized script
                // is instead built with its Document set.
                if (_ValidationScript == null)
                {
                    _ValidationScript = new ValidationScript();
                }
                return _ValidationScript;
            }
            protected set
            {
                _ValidationScript = value;
                RaisePropertyChanged("ValidationScript");
            }
        }

        /// <summary>
        /// Gets collection with scripts that must be performed when value is changed.
        /// </summary>
        public PropertyActionScriptCollection ActionScripts
        {
            // A subclass may replace the collection; OnDeserializeDefinition replaces it whenever
            // the definition holds action scripts.
            get { return _ActionScripts; }
            protected set
            {
                _ActionScripts = value;
                RaisePropertyChanged("ActionScripts");
            }
        }

        /// <summary>
        /// Gets or sets whether value of that property must be commited to underlying data source immediately when editor is loosing focus.
        /// </summary>   
        public virtual bool IsEditorValueImmediateCommitRequired { get { return false; } } 

        /// <summary>
        /// Gets or sets whether the editor's custom command for this property has been verified
        /// (EditorEventProxy raises the verification event until it is).
        /// </summary>
        public bool IsCustomCommandVerified { get; set; }
        #endregion

        /// <summary>
        /// Gets value that indicates validation status of the property's value.
        /// </summary>
        public EValidationStatus ValidationStatus { get { return _ValueValidationStatus; } }

        public HorizontalCellAlignment ActualContentAlignment
        {
            get
            {
                // Default defers to the document-wide alignment; any other value is this
                // property's own choice.
                if (ContentAlignment == HorizontalCellAlignment.Default)
                    return Document.ActualContentAlignment;
                return ContentAlignment;
            }
            // The assigned value is not stored; assigning only raises a change so bindings read
            // the getter again, which is how ContentAlignment notifies it.
            set { RaisePropertyChanged("ActualContentAlignment"); }
        }

        public HorizontalCellAlignment ContentAlignment
        {
            get { return _ContentAlignment; }
            set
            {
                _ContentAlignment = value;
                RaisePropertyChanged("ContentAlignment");

                ActualContentAlignment = value;
            }
        }

        /// <summary>
        /// Base properties do not support user customization; assigning throws
        /// InvalidOperationException unless a subclass overrides it.
        /// </summary>
        public virtual bool UserCustomizationShow
        {
            get { return false; }
            set { throw new InvalidOperationException(); }
        }

        /// <summary>
        /// Same pattern as UserCustomizationShow.
        /// </summary>
        public virtual bool UserCustomizationOrder
        {
            get { return false; }
            set { throw new InvalidOperationException(); }
        }

        public string VisualPath
        {
            get
            {
                // Ancestors come nearest-first, so they are reversed to start at the root; for a
                // root category "General" with child "Size" the result is "General\Size".
                StringBuilder builder = new StringBuilder();
                foreach (PropertyBase property in GetAncestors().Reverse())
                {
                    builder.Append(property.DisplayName);
                    builder.Append('\\');
                }

                builder.Append(DisplayName);

                return builder.ToString();
            }
        }

        /// <summary>
        /// Adds each culture from this property's presentation to the shared list only if it is not
        /// already there, so calling it across many properties gives a distinct set.
        /// </summary>
        internal virtual void DiscoverCultures(ref List<CultureID> cultures)
        {
            if (_MultilanguagePresentation != null)
            {
                foreach (KeyValuePair<CultureID, MultilanguagePresentation.Item> kvp in _MultilanguagePresentation)
                {
                    if (cultures.Contains(kvp.Key) == false)
                        cultures.Add(kvp.Key);
                }
            }
        }

        public T As<T>() where T : PropertyBase
        {
            // A plain cast, so asking for the wrong subtype throws InvalidCastException.
            return (T)this;
        }

        /// <summary>
        /// A property with a parent lives in the parent category's Items; a root property lives in
        /// the document's Items.
        /// </summary>
        public PropertyCollection GetContainingCollection()
        {
            if (Parent != null)
                return (Parent as Category).Items;
            return Document.Items;
        }

        public IEnumerable<PropertyBase> GetAncestors()
        {
            // Walks the Parent chain lazily from the nearest parent up to the root; VisualPath
            // reverses this order.
            PropertyBase parent = this.Parent;
            while (parent != null)
            {
                yield return parent;
                parent = parent.Parent;
            }

            yield break;
        }

        public bool IsAncestor(PropertyBase ancestor)
        {
            // A null ancestor stands for the document root, which contains every property, so the
            // answer is true.
            if (ancestor == null)
                return true;

            // Only categories can contain other properties, so anything else is never an ancestor.
            if (ancestor.IsCategory == false)
                return false;
            else
                return GetAncestors().Contains(ancestor);
        }

        public ContextMenuMode NameContextMenuMode
        {
            // Stored without a change notification; defaults to Standard and is read back from the
            // definition.
            get { return _NameContextMenuMode; }
            set { _NameContextMenuMode = value; }
        }

        public ContextMenuMode ValueContextMenuMode
        {
            get { return _ValueContextMenuMode; }
            set { _ValueContextMenuMode = value; }
        }

        #region Serialization/Deserialization
        /// <summary>
        /// Serializes all property members related to definition.
        /// </summary>
        /// <remarks>
        /// <note type="note">
        /// Base method should be called first by overriden methods.
        /// </note>
        /// </remarks>
        /// <param name="element">XmlElement that represents property.</param>
        internal virtual void OnSerializeDefinition(ref XmlElement element)
        {
            // Writes the identity and default-culture text; visibility is written from the
            // definition field, not the run-time one, so run-time hiding never leaks into the
            // definition.
            element.XSetAttribute(DefinitionXML.Attribute_Id, Id);
            element.XSetAttribute(DefinitionXML.Attribute_GroupId, GroupId);
            element.XSetAttribute(DefinitionXML.Attribute_Name, this.Name);
            element.XSetAttribute(DefinitionXML.Attribute_Description, Description);
            element.XSetAttribute(DefinitionXML.Attribute_IsVisible, _Loaded_IsVisible);
            element.XSetAttributeOptional(DefinitionXML.Attribute_ContentAlignment, ContentAlignment);

            // Only indices above 0 are written; reading the definition back treats a missing
            // attribute as 0.
            if (ImageIndex > 0)
                element.XSetAttribute(DefinitionXML.Attribute_ImageIndex, _ImageIndex);

            if (_MultilanguagePresentation != null)
                OnSerializeMultilanguage(ref element);

            // Action scripts are written only for non-category properties, and only when the
            // collection reports it can be serialized.
            if (_ActionScripts != null && _ActionScripts.CanBeSerialized == true)
            {
                if (!IsCategory)
                {
                    XmlElement serialized = element.CreateSerialized(PropertyActionScriptCollection.XmlDefinition.ElementName);
                    _ActionScripts.OnSerialize(ref serialized);
                }
            }

            if (_ValidationScript != null && _ValidationScript.CanBeSerialized == true)
            {
                XmlElement serialized = element.CreateSerialized(ValidationScript.XmlDefinition.ElementName);
                _ValidationScript.OnSerialize(ref serialized);
            }

            // Subclasses with extra definition data return true from
            // CanSerializeDefinitionSettings and write it into a Settings child element.
            if (CanSerializeDefinitionSettings == true)
            {
                XmlElement serialized = element.CreateSerialized(DefinitionXML.ElementName_Settings);
                OnSerializeDefinitionSettings(ref serialized);
            }

            if (_DefinitionUserData != null)
                element.XSetAttribute(DefinitionXML.Attribute_UserData, _DefinitionUserData);

            // Only the messages' Id is stored, and only when there is at least one message;
            // OnDeserializeDefinition resolves it against the document's message list.
            if (_MandatoryMessages != null && _MandatoryMessages.Count > 0)
                element.XSetAttribute(DefinitionXML.Attribute_MandatoryMessageId, _MandatoryMessages.Id);

            element.XSetAttributeOptional(DefinitionXML.Attribute_NameContextMenuMode, new ContextMenuMode?(NameContextMenuMode));
            element.XSetAttributeOptional(DefinitionXML.Attribute_ValueContextMenuMode, new ContextMenuMode?(ValueContextMenuMode));
        }

        /// <summary>
        /// Deserializes all property members related to definition.
        /// </summary>
        /// <remarks>
        /// <note type="note">
        /// Base method should be called first by overriden methods.
        /// </note>
        /// </remarks>
        /// <param name="element">XmlElement that represents property.</param>
        internal virtual void OnDeserializeDefinition(ref XmlElement element)
        {
            // The Id and GroupId setters run their design-time check, so this call fails in any
            // other mode.
            Id = element.XGetAttribute(DefinitionXML.Attribute_Id);
            GroupId = element.XGetAttribute(DefinitionXML.Attribute_GroupId);
            Name = element.XGetAttribute(DefinitionXML.Attribute_Name);
            Description = element.XGetAttribute(DefinitionXML.Attribute_Description);
            // A missing attribute becomes "0"; a present but non-numeric value makes int.Parse
            // throw FormatException.
            ImageIndex = int.Parse(element.XGetAttribute(DefinitionXML.Attribute_ImageIndex, "0"));
            // Assigned to the field directly, skipping the IsVisible setter and its document
            // notifications; a missing attribute means visible.
            _Loaded_IsVisible = element.XGetAttribute(DefinitionXML.Attribute_IsVisible, true);
            _ContentAlignment = element.XGetAttributeOptional(DefinitionXML.Attribute_ContentAlignment, HorizontalCellAlignment.Default);

            // The XmlElement indexer returns the first child element with that name, or null.
            XmlElement multilanguagePresentationElement = element[DefinitionXML.Element_MultilanguagePresentation];
            if (multilanguagePresentationElement != null)
                OnDeserializeMultilanguage(ref multilanguagePresentationElement);

            XmlElement actionScriptsElement = element[PropertyActionScriptCollection.XmlDefinition.ElementName];
            if (actionScriptsElement != null)
            {
                // Replaces the empty collection from the constructor with the deserialized one.
                _ActionScripts = new PropertyActionScriptCollection(this);
                _ActionScripts.OnDeserialize(ref actionScriptsElement);
            }

            XmlElement validationScriptElement = element[ValidationScript.XmlDefinition.ElementName];
            if (validationScriptElement != null)
            {
                _ValidationScript = new ValidationScript() { Document = this.Document };
                _ValidationScript.OnDeserialize(ref validationScriptElement);
            }

            XmlAttribute userData = element.Attributes[DefinitionXML.Attribute_UserData];
            if (userData != null)
                _DefinitionUserData = userData.Value;

            XmlElement elementSettings = element[DefinitionXML.ElementName_Settings];
            if (elementSettings != null)
                OnDeserializeDefinitionSettings(ref elementSettings);

            // The messages are looked up by id in the document's messages, so they must be loaded
            // first; without a match the field becomes null and MandatoryMessages will later
            // create a fresh collection.
            int? mmId = element.XGetAttributeOptional(DefinitionXML.Attribute_MandatoryMessageId, (int?)null);
            if (mmId != null)
                _MandatoryMessages = Document.Messages.FirstOrDefault(m => m.Id == mmId.Value);

            // A missing attribute falls back to Standard, which is also the field's initial value.
            ContextMenuMode? mode = element.XGetAttributeOptional(DefinitionXML.Attribute_NameContextMenuMode, new ContextMenuMode?(ContextMenuMode.Standard));
            if (mode != null)
                _NameContextMenuMode = mode.Value;

            mode = element.XGetAttributeOptional(DefinitionXML.Attribute_ValueContextMenuMode, new ContextMenuMode?(ContextMenuMode.Standard));
            if (mode != null)
                _ValueContextMenuMode = mode.Value;

            // Syncs the effective flag with the visibility for the current mode, which here comes
            // from the field loaded above in design time.
            ActualIsVisible = IsVisible;
        }

        internal virtual void OnSerializeContent(ref XmlElement element)
        {
            // Writes the run-time user data, kept apart from DefinitionUserData, which goes into
            // the definition XML.
            if (_UserData != null)
                element.XSetAttribute(XmlValues.Attribute_UserData, _UserData);
        }

        internal virtual void OnDeserializeContent(ref XmlElement element)
        {
            XmlAttribute userData = element.Attributes[XmlValues.Attribute_UserData];
            if (userData != null)
                _UserData = userData.Value;
        }

        /// <summary>
        /// State hooks for subclasses; the base stores nothing.
        /// </summary>
        internal virtual void OnSerializeState(ref XmlElement element)
        {
        }

        internal virtual void OnDeserializeState(ref XmlElement element)
        {
        }

        /// <summary>
        /// Base has no settings; subclasses that return true must also override the two settings
        /// methods below.
        /// </summary>
        internal virtual bool CanSerializeDefinitionSettings { get { return false; } }

        internal virtual void OnSerializeDefinitionSettings(ref XmlElement element)
        {
        }

        internal virtual void OnDeserializeDefinitionSettings(ref XmlElement element)
        {
        }

        internal virtual void OnSerializePropertyId(ref XmlElement element)
        {
            // Id and GroupId together identify the property in layout and other per-property XML.
            element.XSetAttribute(DefinitionXML.Attribute_Id, Id);
            element.XSetAttribute(DefinitionXML.Attribute_GroupId, GroupId);
        }

        internal Tuple<string, string> GetPropertyId()
        {
            // The tuple compares by value, so it can serve as a dictionary key for the (Id,
            // GroupId) pair.
            return new Tuple<string, string>(Id, GroupId);
        }

        internal virtual void OnSerializeLayout(ref XmlElement element)
        {
            OnSerializePropertyId(ref element);

            // Layout stores the visibility for the current mode, unlike the definition, which
            // always stores the design-time value.
            element.XSetAttribute(DefinitionXML.Attribute_IsVisible, IsVisible);
        }

        internal virtual void OnDeserializeLayout(ref XmlElement element)
        {
            // A missing attribute keeps the current value, and assignment goes through the
            // IsVisible setter, so notifications fire only when the value actually changes.
            IsVisible = element.XGetAttributeOptional(DefinitionXML.Attribute_IsVisible, new bool?(IsVisible)).Value;
        }

        public virtual object TranslateValueForValidation(object value)
        {
            // Base passes the value unchanged; subclasses can convert it before validation.
            return value;
        }

        /// <summary>
        /// Attribute and element names of the definition XML; renaming any of them breaks reading
        /// definitions already written with the old names.
        /// </summary>
        internal static class DefinitionXML
        {
            public static readonly string ElementName_Settings = "Settings";
            public static readonly string Attribute_Id = "Id";
            public static readonly string Attribute_GroupId = "GroupId";
            public static readonly string Attribute_Name = "Name";
            public static readonly string Attribute_Description = "Description";
            public static readonly string Attribute_IsVisible = "Visible";
            public static readonly string Attribute_IsReadOnly = "ReadOnly";
            public static readonly string Attribute_IsMandatory = "Mandatory";
            public static readonly string Attribute_UserData = "UserData";
            public static readonly string Attribute_ImageIndex = "Image";

            public static readonly string Attribute_MandatoryMessageId = "MandatoryMsgId";
            public static readonly string Attribute_Value = "Value";
            public static readonly string Attribute_NameContextMenuMode = "NameContextMenuMode";
            public static readonly string Attribute_ValueContextMenuMode = "ValueContextMenuMode";

            public static readonly string Element_DefaultValue = "DefaultValue";
            public static readonly string Element_ReferenceValue = "ReferenceValue";

            public static readonly string Element_MultilanguagePresentation = "MultilanguagePresentation";
            public static readonly string Element_MultilanguagePresentation_Language = "Language";
            public static readonly string Attribute_MultilanguagePresentation_LanguageId = "ID";
            public static readonly string Attribute_MultilanguagePresentation_Name = "Name";
            public static readonly string Attribute_MultilanguagePresentation_Description = "Description";

            public static readonly string Attribute_ContentAlignment = "ContentAlignment";
            public static readonly string Attribute_UserCustomizationShow = "UserCustomizationShow";
            public static readonly string Attribute_UserCustomizationOrder = "UserCustomizationOrder";
        }

        /// <summary>
        /// Names for the state XML; shares the element name "Property" with XmlValues.
        /// </summary>
        internal static class StateXML
        {
            public static readonly string ElementName = "Property";
            public static readonly string Attribute_IsValueChanged = "IsValueChanged";
        }

        /// <summary>
        /// Names for content XML, read and written by OnSerializeContent and OnDeserializeContent.
        /// </summary>
        internal static class XmlValues
        {
            public static readonly string ElementName = "Property";
            public static readonly string Attribute_Value = "Value";
            public static readonly string Attribute_UserData = "UserData";
        }
        #endregion
        #region PropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        protected internal void RaisePropertyChanged<T>(Expression<System.Func<T>> projection)
        {
            // The lambda body must be a plain member access such as () => DisplayName, which
            // raises "DisplayName"; any other expression makes the cast throw
            // InvalidCastException.
            MemberExpression me = (MemberExpression)projection.Body;
            RaisePropertyChanged(me.Member.Name);
        }

        protected internal void RaisePropertyChanged([CallerMemberName] string propertyName = "")
        {
            // Copying the delegate to a local first keeps a handler removed on another thread from
            // turning it null between the check and the call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
        #region UpdateDisplayLanguage
        internal virtual void OnUpdateDisplayCultureID()
        {
            // For a presentation culture with an entry in the presentation, that entry becomes the
            // display item; with no entry, the default-culture item is used again.
            if (DisplayCultureID.IsPresentationCulture == true)
            {
                if (MultilanguagePresentation != null)
                {
                    // TryGetValue writes its out argument straight into the field and sets it to
                    // the default on a miss, which is why the fallback assignment below is
                    // required.
                    if (MultilanguagePresentation.TryGetValue(DisplayCultureID, out _DisplayNameDescription) == false)
                    {
                        _DisplayNameDescription = _NameDescription;
                    }
                }
            }
            else
            {
                // Any other display culture shows the default-culture name and description.
                _DisplayNameDescription = _NameDescription;
            }

            // All three notifications are raised, because the display item can change even when
            // the culture object compares equal.
            RaisePropertyChanged(() => DisplayCultureID);
            RaisePropertyChanged(() => DisplayName);
            RaisePropertyChanged(() => DisplayDescription);
        }

        internal virtual void OnUpdateValuesCultureID()
        {
            // Raises a change under this method's name so that listeners keyed to it can re-format
            // values for the new culture.
            RaisePropertyChanged("OnUpdateValuesCultureID"); 
        }
        #endregion
        #region IDXDataErrorInfo Members

        /// <summary>
        /// Object-level errors are not reported; errors are given per property through
        /// GetPropertyError.
        /// </summary>
        public void GetError(ErrorInfo info)
        {
        }

        /// <summary>
        /// DevExpress editors and data layout have composite validation model, for example
        /// validaton by using data binding and DXValidationProvider (embedded into each
        /// editor) at the same time.
        /// Since we validate property value manually we must hook GetPropertyError event
        /// and pass validation status to the editors.
        /// </summary>
        /// <param name="propertyName">propertyName parameter isn't used</param>
        /// <param name="info">Result of validation</param>
        public void GetPropertyError(string propertyName, ErrorInfo info)
        {
            // Only a mandatory-field failure and a validation-script failure produce an error;
            // other statuses leave info untouched.
            switch (_ValueValidationStatus)
            {
                case EValidationStatus.eError_MandatoryField:
                    // Picks the message for the current display culture and falls back to the
                    // generic resource text; reading MandatoryMessages can create and register an
                    // empty collection.
                    Message mMessage = MandatoryMessages.FirstOrDefault(m => m.Language == Document.DisplayCultureID);
                    if (mMessage != null)
                        info.ErrorText = mMessage.Value;
                    else
                        info.ErrorText = Properties.Resources.Incorrect_Value;

                    info.ErrorType = ErrorType.Critical;
                    return;

                case EValidationStatus.eError_ValidationScript:
                    // Script messages follow the same culture lookup; a script of warning type
                    // gives a warning, any other type a critical error.
                    Message sMessage = ValidationScript.Messages.FirstOrDefault(m => m.Language == Document.DisplayCultureID);
                    if (sMessage != null)
                        info.ErrorText = sMessage.Value;
                    else
                        info.ErrorText = Properties.Resources.Incorrect_Value;

                    if (ValidationScript.Type == ValidationType.Warning)
                        info.ErrorType = ErrorType.Warning;
                    else
                        info.ErrorType = ErrorType.Critical;
                    return;
            }
        }

        #endregion
        #region Others
        /// <summary>
        /// A missing, empty or whitespace-only script passes. The script runs in a fresh scope with
        /// CurrentProperty, OwnerObject (the document) and NewValue, and its result is converted to
        /// bool. If it throws, the error goes to the document and the trace, and the method returns
        /// true because the initial value is never overwritten.
        /// </summary>
        protected bool ValidateWithScript(object newValue)
        {
            if (ValidationScript == null || string.IsNullOrWhiteSpace(ValidationScript.Script) == true)
                return true;

            bool retVal = true;

            try
            {
                if (Document.EventTrace != null)
                    Document.EventTrace.ReportEvent(this, "OnBeforeValidateWithScript", "New value: '{0}'", new object[] { newValue });

                // Leading whitespace is removed before the script source is created.
                ScriptSource source = ScriptSupport.CreateScript(ValidationScript.Script.TrimStart());

                ScriptScope scope = ScriptSupport.Engine.CreateScope();
                scope.SetVariable("CurrentProperty", this);
                scope.SetVariable("OwnerObject", Document);
                scope.SetVariable("NewValue", newValue);

                retVal = source.Execute<bool>(scope);

                if (Document.EventTrace != null)
                    Document.EventTrace.ReportEvent(this, "OnAfterValueValidatedWithScript", "Validation result: '{0}'", new object[] { retVal});
            }
            #pragma warning disable 0618
            catch (Exception e)
            {
                Document.OnValidationScriptError(this, e.Message);

                if (Document.EventTrace != null)
                    Document.EventTrace.ReportException(e);
            }
            #pragma warning restore 0618

            return retVal;
        }

        /// <summary>
        /// Same root-first, backslash-separated shape as VisualPath, built by recursion; localized
        /// chooses DisplayName and otherwise Name, so "General\Size" can become the default-culture
        /// path instead.
        /// </summary>
        public string GetFullPathNonCached(bool localized = true)
        {
            StringBuilder builder = new StringBuilder();

            if (Parent != null)
                GetFullPathNonCachedHelper(builder, Parent, localized);

            builder.Append(localized ? DisplayName : Name);

            return builder.ToString();
        }

        /// <summary>
        /// Recurses to the root first so that names are appended root-first, each followed by a
        /// backslash.
        /// </summary>
        private void GetFullPathNonCachedHelper(StringBuilder builder, PropertyBase property, bool localized)
        {
            if (property.Parent != null)
                GetFullPathNonCachedHelper(builder, property.Parent, localized);

            builder.Append(localized ? property.DisplayName : property.Name);
            builder.Append('\\');
        }

        /// <summary>
        /// Base handles only the after-value-changed script type; subclasses may accept more.
        /// </summary>
        protected virtual bool CanHandlePropertyScriptImpl(PropertyScriptType scriptType)
        {
            return scriptType == PropertyScriptType.AfterValueChanged;
        }

        /// <summary>
        /// Assembly-internal entry point that forwards to the overridable implementation.
        /// </summary>
        internal bool CanHandlePropertyScript(PropertyScriptType scriptType)
        {
            return this.CanHandlePropertyScriptImpl(scriptType);
        }
        #endregion
    }
}
