/*
 * Holds a property card as a tree of categories and properties and converts it to and from four
 * XML forms: definition, values, state and layout. Values, state and layout find items by Id and
 * GroupId, with null GroupId counted as empty, and skip unknown ones, so the definition must be
 * loaded first. Loads run inside batch operations kept on a stack. Only the outermost end raises
 * EndDocumentUpdate and recomputes CanAcceptValue and CanRestoreValue. Mode changes go through
 * EnterMode scopes that restore the previous mode on dispose. Items report changes back through
 * the internal On… methods, which turn them into public events and trace entries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using SeePropertyCard.Api.Extensions;
using SeePropertyCard.Api.Scripts;
using SeePropertyCard.Integration;

namespace SeePropertyCard.Api
{
    /// <summary>
    /// The property card document: the tree of categories and properties, and their definition,
    /// values, state and layout XML. A new document is in design time (definition may change);
    /// EnterMode switches it, for example to run time while a grid shows it.
    /// </summary>
    public class ApiDocument : IApiDocument, INotifyPropertyChanged
    {
        #region XML definition
        /// <summary>
        /// Element and attribute names of the four XML kinds the document reads and writes.
        /// </summary>
        public static class XmlDefinition
        {
            /// <summary>
            /// The attribute name written on every root NewRoot creates; the definition root
            /// carries "3.18", the other three roots their own version.
            /// </summary>
            public static readonly string XSDversion = "XSDversion";
            public static readonly string XsdVersion = "3.18";

            public static class Definition
            {
                public static readonly string Root = "ELVOTOR_PROPERTY_CARD_DEFINITION";
                public static readonly string Attribute_Name = "Name";
                public static readonly string Attribute_Description = "Description";
                public static readonly string Attribute_ContentAlignment = "ContentAlignment";
                public static readonly string Attribute_AutoEditMode = "AutoEditMode";
                public static readonly string Element_SelectedProperty = "SelectedProperty";
                public static readonly string Element_CustomizationSettings = "CustomizationSettings";
            }

            public static class Values
            {
                public static readonly string Root = "ELVOTOR_PROPERTY_CARD_VALUES";
                public static readonly string XsdVersion = "1.0";
            }

            public static class State
            {
                public static readonly string Root = "ELVOTOR_PROPERTY_CARD_STATE";
                public static readonly string XsdVersion = "1.0";
            }

            public static class Layout
            {
                public static readonly string Root = "ELVOTOR_PROPERTY_CARD_LAYOUT";
                public static readonly string XsdVersion = "1.0";
                public static readonly string Element_Category = "Category";
                public static readonly string Element_Property = "Property";

                /// <summary>
                /// Layout elements are named Category or Property depending on the item kind.
                /// </summary>
                public static string GetElementName(bool isCategory)
                {
                    return isCategory ? Element_Category : Element_Property;
                }
            }
        }

        /// <summary>
        /// The UTF-8 encoding without byte order mark applies to Stream output; over a TextWriter,
        /// such as in ToText, XmlWriter uses the writer's own encoding in the declaration.
        /// </summary>
        private static readonly XmlWriterSettings _XmlWriterSettings = new XmlWriterSettings()
        {
            Indent = true,
            Encoding = new UTF8Encoding(false),
            OmitXmlDeclaration = false,
        };

        /// <summary>
        /// Every Write and ToText call uses this one static instance.
        /// </summary>
        public static XmlWriterSettings XmlWriterSettings { get { return _XmlWriterSettings; } }
        #endregion

        #region Nested: CustomizationSettingsSection, DocumentModeScope
        /// <summary>
        /// How the grid shows this document: optional switches (null lets the grid decide) and the
        /// highlighting of modified, non-reference and mandatory fields.
        /// </summary>
        public class CustomizationSettingsSection
        {
            /// <summary>
            /// Icon and colours for one kind of highlighted field; colours are kept in their
            /// "A, R, G, B" text form.
            /// </summary>
            public class HighlightSettings
            {
                /// <summary>
                /// Colours are kept as the text read from or written to XML, and parsed again on
                /// each read of TextBackground or TextColor.
                /// </summary>
                private string _TextBackground;
                private string _TextColor;

                public int? Icon { get; set; }

                public System.Windows.Media.Color? TextBackground
                {
                    get { return ColorExtensions.FromString(_TextBackground); }
                    set { _TextBackground = value.HasValue ? ColorExtensions.ToString(value.Value) : null; }
                }

                public System.Windows.Media.Color? TextColor
                {
                    get { return ColorExtensions.FromString(_TextColor); }
                    set { _TextColor = value.HasValue ? ColorExtensions.ToString(value.Value) : null; }
                }

                /// <summary>
                /// False when all three are unset, so SerializeHighlight writes no element for an
                /// empty highlight.
                /// </summary>
                internal bool CanBeSerialized
                {
                    get { return Icon.HasValue || _TextBackground != null || _TextColor != null; }
                }

                internal void OnSerialize(ref XmlElement element)
                {
                    element.XSetAttributeOptional("Icon", Icon);
                    element.XSetAttributeOptional("TextBackground", _TextBackground);
                    element.XSetAttributeOptional("TextColor", _TextColor);
                }

                /// <summary>
                /// Each attribute read gets null as its default, so reading an element overwrites
                /// all three values rather than merging with earlier ones.
                /// </summary>
                internal void OnDeserialize(ref XmlElement element)
                {
                    Icon = element.XGetAttributeOptional("Icon", (int?)null);
                    _TextBackground = element.XGetAttributeOptional("TextBackground", (string)null);
                    _TextColor = element.XGetAttributeOptional("TextColor", (string)null);
                }
            }

            private readonly HighlightSettings _ModifiedFieldsHighlight = new HighlightSettings();
            private readonly HighlightSettings _ReferenceFieldsHighlight = new HighlightSettings();
            private readonly HighlightSettings _MandatoryFieldsHighlight = new HighlightSettings();

            public AutoBoolean? ShowCategoryExpander { get; set; }
            public AutoBoolean? ShowIconColumn { get; set; }
            public bool? ShowRowSelector { get; set; }
            public bool? ShowColumnHeaders { get; set; }
            public bool? ShowHiddenPropertiesNotification { get; set; }
            public ContextMenuMode? OutsideContextMenuMode { get; set; }

            /// <summary>
            /// Unset counts as shown.
            /// </summary>
            public bool ActualShowHiddenPropertiesNotification
            {
                get { return ShowHiddenPropertiesNotification ?? true; }
            }

            public HighlightSettings ModifiedFieldsHighlight { get { return _ModifiedFieldsHighlight; } }
            public HighlightSettings ReferenceFieldsHighlight { get { return _ReferenceFieldsHighlight; } }
            public HighlightSettings MandatoryFieldsHighlight { get { return _MandatoryFieldsHighlight; } }

            /// <summary>
            /// Decides in OnSaveDefinition whether a CustomizationSettings element is written at
            /// all; one set switch or one non-empty highlight is enough.
            /// </summary>
            internal bool CanBeSerialized
            {
                get
                {
                    return ShowCategoryExpander.HasValue || ShowIconColumn.HasValue || ShowRowSelector.HasValue ||
                        ShowColumnHeaders.HasValue || ShowHiddenPropertiesNotification.HasValue || OutsideContextMenuMode.HasValue ||
                        _ModifiedFieldsHighlight.CanBeSerialized || _ReferenceFieldsHighlight.CanBeSerialized || _MandatoryFieldsHighlight.CanBeSerialized;
                }
            }

            internal void OnSerialize(ref XmlElement element)
            {
                element.XSetAttributeOptional("ShowCategoryExpander", ShowCategoryExpander);
                element.XSetAttributeOptional("ShowIconColumn", ShowIconColumn);
                element.XSetAttributeOptional("ShowRowSelector", ShowRowSelector);
                element.XSetAttributeOptional("ShowColumnHeaders", ShowColumnHeaders);
                element.XSetAttributeOptional("ShowHiddenPropertiesNotification", ShowHiddenPropertiesNotification);
                element.XSetAttributeOptional("OutsideContextMenuMode", OutsideContextMenuMode);
                // Each highlight becomes its own child element, written only when it holds a
                // value.
                SerializeHighlight(element, "ModifiedFieldsHighlight", _ModifiedFieldsHighlight);
                SerializeHighlight(element, "ReferenceFieldsHighlight", _ReferenceFieldsHighlight);
                SerializeHighlight(element, "MandatoryFieldsHighlight", _MandatoryFieldsHighlight);
            }

            private static void SerializeHighlight(XmlElement element, string name, HighlightSettings settings)
            {
                if (settings.CanBeSerialized)
                {
                    XmlElement serialized = element.CreateSerialized(name);
                    settings.OnSerialize(ref serialized);
                }
            }

            /// <summary>
            /// The six switches are always overwritten, each with null as its default. A highlight
            /// is read only when its child element exists, so a missing child leaves that
            /// highlight's earlier values in place.
            /// </summary>
            internal void OnDeserialize(ref XmlElement element)
            {
                ShowCategoryExpander = element.XGetAttributeOptional("ShowCategoryExpander", (AutoBoolean?)null);
                ShowIconColumn = element.XGetAttributeOptional("ShowIconColumn", (AutoBoolean?)null);
                ShowRowSelector = element.XGetAttributeOptional("ShowRowSelector", (bool?)null);
                ShowColumnHeaders = element.XGetAttributeOptional("ShowColumnHeaders", (bool?)null);
                ShowHiddenPropertiesNotification = element.XGetAttributeOptional("ShowHiddenPropertiesNotification", (bool?)null);
                OutsideContextMenuMode = element.XGetAttributeOptional("OutsideContextMenuMode", (ContextMenuMode?)null);
                DeserializeHighlight(element, "ModifiedFieldsHighlight", _ModifiedFieldsHighlight);
                DeserializeHighlight(element, "ReferenceFieldsHighlight", _ReferenceFieldsHighlight);
                DeserializeHighlight(element, "MandatoryFieldsHighlight", _MandatoryFieldsHighlight);
            }

            private static void DeserializeHighlight(XmlElement element, string name, HighlightSettings settings)
            {
                // The indexer returns the first child element with this name, or null.
                XmlElement serialized = element[name];
                if (serialized != null)
                    settings.OnDeserialize(ref serialized);
            }
        }

        /// <summary>
        /// Returned by EnterMode; disposing it returns the document to the mode it was in before.
        /// </summary>
        public sealed class DocumentModeScope : IDisposable
        {
            private readonly ApiDocument _Document;
            private readonly DocumentMode _PreviousMode;
            private readonly DocumentMode _Mode;
            private bool _Disposed;

            /// <summary>
            /// The previous mode is taken before SetMode, so disposing returns exactly there; e.g.
            /// a run-time document in EnterMode(DesignTime) goes back to run time.
            /// </summary>
            internal DocumentModeScope(ApiDocument document, DocumentMode mode)
            {
                _Document = document;
                _PreviousMode = document.Mode;
                _Mode = mode;
                document.SetMode(mode);
            }

            public DocumentMode Mode { get { return _Mode; } }

            public DocumentMode PreviousMode { get { return _PreviousMode; } }

            /// <summary>
            /// A second Dispose does nothing. Nested scopes should be disposed innermost first;
            /// disposed out of order, the document ends in the mode recorded by whichever scope is
            /// disposed last.
            /// </summary>
            public void Dispose()
            {
                if (_Disposed)
                    return;
                _Disposed = true;
                _Document.SetMode(_PreviousMode);
            }
        }
        #endregion

        #region Fields
        private string _Name;
        private string _Description;
        /// <summary>
        /// A new document starts in design time; only SetMode changes this field.
        /// </summary>
        private DocumentMode _Mode = DocumentMode.DesignTime;
        private PropertyCollection _Items;
        private readonly MessagesList _Messages;
        private MultilanguageValuesLanguageList _SupportedCultures;
        private readonly DocumentActionScriptCollection _ActionScripts;
        private readonly CustomizationSettingsSection _CustomizationSettings = new CustomizationSettingsSection();
        private CultureID _DisplayCultureID = CultureID.Default;
        private CultureID _ValuesCultureID = CultureID.Default;
        /// <summary>
        /// Read from and written to the definition root; the setter pushes it to every item at any
        /// depth.
        /// </summary>
        private HorizontalCellAlignment _ActualContentAlignment = HorizontalCellAlignment.Default;
        private bool _AutoEditMode;
        /// <summary>
        /// This and the next flag are cached results that OnUpdateAcceptRestore refreshes and their
        /// setters announce.
        /// </summary>
        private bool _CanAcceptValue;
        private bool _CanRestoreValue;
        /// <summary>
        /// The selection is kept as Id and GroupId rather than a reference, so it still resolves
        /// after the items are reloaded.
        /// </summary>
        private string _SelectedPropertyId;
        private string _SelectedPropertyGroupId;
        private IPropertyCardEventTrace _EventTrace;
        // Kept as object: a field of the WPF control's type would make the document unloadable
        // where WPF is missing (Mono).
        private object _PropertyCardControl;
        /// <summary>
        /// Null until a grid hands one in; MessageBoxProvider then falls back to the default
        /// provider.
        /// </summary>
        private PythonScriptMessageBoxProvider _MessageBoxProvider;
        private bool _IsInteractionLocked;
        /// <summary>
        /// Nested batch operations push here; the stack depth tells BeginBatchOperation and
        /// EndBatchOperation whether they are the outermost.
        /// </summary>
        private readonly Stack<BatchOperationType> _BatchOperations = new Stack<BatchOperationType>();
        /// <summary>
        /// Kept in step by the increment, decrement and reset methods below; the reset recounts
        /// from scratch.
        /// </summary>
        private int _PropertiesHiddenByUserCounter;
        #endregion

        #region Construction
        /// <summary>
        /// Each collection gets this document as its owner, so its items can reach the internal On…
        /// methods and the other items.
        /// </summary>
        public ApiDocument()
        {
            _Items = new PropertyCollection(this);
            _Messages = new MessagesList() { Document = this };
            _SupportedCultures = new MultilanguageValuesLanguageList() { Document = this };
            _ActionScripts = new DocumentActionScriptCollection(this);
        }

        /// <summary>
        /// A copy with the same definition, values and state, not attached to any grid.
        /// </summary>
        public ApiDocument Clone()
        {
            // The definition loads first, in design time, and the event trace is set before the
            // values load so the loads are traced. Values and state load in the source's mode.
            // SetMode runs again after the scope because disposing the scope returns the clone to
            // design time; a run-time source thus yields a run-time clone. The two culture setters
            // run last.
            ApiDocument clone = new ApiDocument();
            clone.LoadDefinition(DefinitionXml);
            clone.EventTrace = EventTrace;
            using (clone.EnterMode(Mode))
            {
                clone.LoadValues(ValuesXml);
                clone.LoadState(StateXml);
            }
            clone.SetMode(Mode);
            clone.DisplayCultureID = DisplayCultureID;
            clone.ValuesCultureID = ValuesCultureID;
            return clone;
        }
        #endregion

        #region Properties
        public string Name
        {
            get { return _Name; }
            // This setter, like the others here, raises PropertyChanged on every set, even when
            // the value is unchanged.
            set { _Name = value; RaisePropertyChanged("Name"); }
        }

        public string Description
        {
            get { return _Description; }
            set { _Description = value; RaisePropertyChanged("Description"); }
        }

        public DocumentMode Mode
        {
            get { return _Mode; }
        }

        public PropertyCollection Items
        {
            get { return _Items; }
            set { _Items = value; RaisePropertyChanged("Items"); }
        }

        public MessagesList Messages
        {
            get { return _Messages; }
        }

        public DocumentActionScriptCollection ActionScripts
        {
            get { return _ActionScripts; }
        }

        public CustomizationSettingsSection CustomizationSettings
        {
            get { return _CustomizationSettings; }
        }

        public MultilanguageValuesLanguageList SupportedCultures
        {
            get { return _SupportedCultures; }
            set
            {
                // A null value is replaced by an empty list. MultilanguageEnabled is raised too
                // because it derives from the count.
                _SupportedCultures = value ?? new MultilanguageValuesLanguageList();
                _SupportedCultures.Document = this;
                RaisePropertyChanged("SupportedCultures");
                RaisePropertyChanged("MultilanguageEnabled");
            }
        }

        public bool MultilanguageEnabled
        {
            // One supported culture is enough to enable multilanguage.
            get { return _SupportedCultures.Count > 0; }
        }

        /// <summary>
        /// The culture names and descriptions are shown in; every item refreshes its display texts.
        /// </summary>
        public CultureID DisplayCultureID
        {
            get { return _DisplayCultureID; }
            set
            {
                _DisplayCultureID = value;
                // Only the top-level items of _Items are called here, whereas
                // ActualContentAlignment walks every item at any depth.
                foreach (PropertyBase item in _Items)
                    item.OnUpdateDisplayCultureID();
                RaisePropertyChanged("DisplayCultureID");
            }
        }

        /// <summary>
        /// The culture multilanguage values are edited in.
        /// </summary>
        public CultureID ValuesCultureID
        {
            get { return _ValuesCultureID; }
            set
            {
                _ValuesCultureID = value;
                foreach (PropertyBase item in _Items)
                    item.OnUpdateValuesCultureID();
                RaisePropertyChanged("ValuesCultureID");
            }
        }

        public HorizontalCellAlignment ActualContentAlignment
        {
            get { return _ActualContentAlignment; }
            set
            {
                _ActualContentAlignment = value;
                foreach (PropertyBase item in SelectAll<PropertyBase>())
                    item.ActualContentAlignment = value;
                RaisePropertyChanged("ActualContentAlignment");
            }
        }

        public bool AutoEditMode
        {
            get { return _AutoEditMode; }
            set { _AutoEditMode = value; RaisePropertyChanged("AutoEditMode"); }
        }

        public bool CanAcceptValue
        {
            get { return _CanAcceptValue; }
            set { _CanAcceptValue = value; RaisePropertyChanged("CanAcceptValue"); }
        }

        public bool CanRestoreValue
        {
            get { return _CanRestoreValue; }
            set { _CanRestoreValue = value; RaisePropertyChanged("CanRestoreValue"); }
        }

        /// <summary>
        /// True when any property's value differs from its last accepted value.
        /// </summary>
        public bool IsModified
        {
            // Walks every property at any depth on each read; OnUpdateAcceptRestore raises its
            // change notification.
            get { return SelectAllProperties().Any(p => p.IsValueChanged); }
        }

        public bool HasPropertyImages
        {
            // An ImageIndex of 0 or less does not count as an image.
            get { return SelectAll<PropertyBase>().Any(p => p.ImageIndex > 0); }
        }

        public bool IsHierarchical
        {
            // Only top-level items are checked; one category among them makes the document
            // hierarchical.
            get { return _Items.Any(p => p.IsCategory); }
        }

        public IPropertyCardEventTrace EventTrace
        {
            get { return _EventTrace; }
            set { _EventTrace = value; }
        }

        public SeePropertyCard.SeePropertyGrid PropertyCardControl
        {
            get
            {
                if (_PropertyCardControl == null)
                    return null;
                return (SeePropertyCard.SeePropertyGrid)_PropertyCardControl;
            }
            internal set { _PropertyCardControl = value; }
        }

        /// <summary>
        /// What scripts call as MessageBox; the grid hands in its own.
        /// </summary>
        public PythonScriptMessageBoxProvider MessageBoxProvider
        {
            // Never null for readers of this property; ScriptMessageBoxProvider below shows
            // whether one was actually set.
            get { return _MessageBoxProvider ?? PythonScriptMessageBoxProvider.Default; }
            set { _MessageBoxProvider = value; }
        }

        /// <summary>
        /// The provider handed in by the grid, or null while no grid shows the document (scripts
        /// then see MessageBox as None).
        /// </summary>
        internal PythonScriptMessageBoxProvider ScriptMessageBoxProvider
        {
            get { return _MessageBoxProvider; }
        }

        public string SelectedPropertyId
        {
            get { return _SelectedPropertyId; }
            set { _SelectedPropertyId = value; RaisePropertyChanged("SelectedPropertyId"); }
        }

        public string SelectedPropertyGroupId
        {
            get { return _SelectedPropertyGroupId; }
            set { _SelectedPropertyGroupId = value; RaisePropertyChanged("SelectedPropertyGroupId"); }
        }

        public Property SelectedProperty
        {
            get
            {
                if (_SelectedPropertyId == null)
                    return null;
                // A null GroupId is looked up as the empty group.
                return GetPropertyById(_SelectedPropertyId, _SelectedPropertyGroupId ?? string.Empty);
            }
            set
            {
                // Stores only the ids, and null clears both. Only "SelectedProperty" is raised,
                // not the Id and GroupId names.
                _SelectedPropertyId = value != null ? value.Id : null;
                _SelectedPropertyGroupId = value != null ? value.GroupId : null;
                RaisePropertyChanged("SelectedProperty");
            }
        }

        /// <summary>
        /// While set, value changes run no validation, scripts or events (set around scripts).
        /// </summary>
        public bool IsInteractionLocked
        {
            get { return _IsInteractionLocked; }
            internal set { _IsInteractionLocked = value; }
        }

        /// <summary>
        /// The innermost running batch operation, None outside any.
        /// </summary>
        public BatchOperationType BatchOperationType
        {
            // With Serialization pushed and then UpdateBindings inside it, this returns
            // UpdateBindings until the inner one ends.
            get { return _BatchOperations.Count > 0 ? _BatchOperations.Peek() : BatchOperationType.None; }
        }

        /// <summary>
        /// Properties hidden in run time that the user may show again.
        /// </summary>
        public int UserHiddenPropertiesCounter
        {
            get { return _PropertiesHiddenByUserCounter; }
        }

        public bool ActualShowHiddenPropertiesNotification
        {
            // The notification shows only when the settings allow it and at least one property is
            // counted as hidden by the user.
            get { return _CustomizationSettings.ActualShowHiddenPropertiesNotification && _PropertiesHiddenByUserCounter > 0; }
        }
        #endregion

        #region XML string properties
        public string DefinitionXml
        {
            // Each read serializes the whole definition again; setting it replaces the definition
            // through LoadDefinition.
            get { string content; SaveDefinition(out content); return content; }
            set { LoadDefinition(value); }
        }

        public string ValuesXml
        {
            get { string content; SaveValues(out content); return content; }
            set { LoadValues(value); }
        }

        public string StateXml
        {
            get { string content; SaveState(out content); return content; }
            set { LoadState(value); }
        }

        public string LayoutXml
        {
            get { string content; SaveLayout(out content); return content; }
            set { LoadLayout(value); }
        }
        #endregion

        #region Events
        public event EventHandler BeginDocumentUpdate;
        public event EventHandler EndDocumentUpdate;
        public event CategoryExpandedCollapsedEventHandler CategoryExpandedCollapsed;
        public event CategoryVisibilityChangedEventHandler CategoryVisibilityChanged;
        public event DocumentScriptErrorEventHandler DocumentScriptError;
        public event DocumentScriptExecutedEventHandler DocumentScriptExecuted;
        public event EventHandler DocumentStateLoaded;
        public event DocumentValuesLoadedEventHandler DocumentValuesLoaded;
        public event DocumentValuesLoadingEventHandler DocumentValuesLoading;
        public event PropertyChangedEventHandler PropertyChanged;
        public event PropertyScriptErrorEventHandler PropertyScriptError;
        public event PropertyScriptExecutedEventHandler PropertyScriptExecuted;
        public event PropertyValueChangedEventHandler PropertyValueChanged;
        public event PropertyVisibilityChangedEventHandler PropertyVisibilityChanged;
        public event StringPropertyButtonClickedEventHandler StringPropertyButtonClicked;
        public event StringPropertyLinkClickedEventHandler StringPropertyLinkClicked;
        public event ValidationScriptErrorEventHandler ValidationScriptError;
        /// <summary>
        /// Raised when something the view shows (images, customization) may have changed.
        /// </summary>
        public event EventHandler DetectViewChanges;

        /// <summary>
        /// The handler is copied to a local so an unsubscribe between the null check and the call
        /// cannot cause a null call.
        /// </summary>
        internal void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        private void ReportEvent(string eventName, string format, params object[] args)
        {
            if (_EventTrace != null)
                _EventTrace.ReportEvent(this, eventName, format, args);
        }

        /// <summary>
        /// The event carries the current BatchOperationType, so handlers can tell a load
        /// (Serialization) from an edit or UpdateValues (None).
        /// </summary>
        internal void OnPropertyValueChanged(Property property)
        {
            ReportEvent("PropertyValueChanged", "Property: '{0}-{1}'", property.GroupId, property.Id);
            PropertyValueChangedEventHandler handler = PropertyValueChanged;
            if (handler != null)
                handler(this, new PropertyValueChangedEventArgs(property, BatchOperationType));
        }

        internal void OnPropertyVisibilityChanged(PropertyBase property)
        {
            PropertyVisibilityChangedEventHandler handler = PropertyVisibilityChanged;
            if (handler != null)
                handler(this, new PropertyVisibilityChangedEventArgs(property));
        }

        internal void OnCategoryVisibilityChanged(Category category)
        {
            CategoryVisibilityChangedEventHandler handler = CategoryVisibilityChanged;
            if (handler != null)
                handler(this, new CategoryEventArgs(category));
        }

        internal void OnCategoryExpandedCollapsed(Category category)
        {
            CategoryExpandedCollapsedEventHandler handler = CategoryExpandedCollapsed;
            if (handler != null)
                handler(this, new CategoryEventArgs(category));
        }

        /// <summary>
        /// Traced first, then raised as an event.
        /// </summary>
        internal void OnValidationScriptError(PropertyBase property, string error)
        {
            ReportEvent("ValidationScriptError", "Property: '{0}-{1}', Error: '{2}'", property.GroupId, property.Id, error);
            ValidationScriptErrorEventHandler handler = ValidationScriptError;
            if (handler != null)
                handler(this, new ValidationScriptErrorEventArgs(property, error));
        }

        internal void OnPropertyScriptExecuted(PropertyBase property, PropertyActionScript script)
        {
            PropertyScriptExecutedEventHandler handler = PropertyScriptExecuted;
            if (handler != null)
                handler(this, new PropertyScriptExecutedEventArgs(property, script));
        }

        internal void OnPropertyScriptError(PropertyBase property, PropertyActionScript script, string error)
        {
            PropertyScriptErrorEventHandler handler = PropertyScriptError;
            if (handler != null)
                handler(this, new PropertyScriptErrorEventArgs(property, script, error));
        }

        internal void OnDocumentScriptExecuted(DocumentActionScript script)
        {
            DocumentScriptExecutedEventHandler handler = DocumentScriptExecuted;
            if (handler != null)
                handler(this, new DocumentScriptExecutedEventArgs(this, script));
        }

        internal void OnDocumentScriptError(DocumentActionScript script, string error)
        {
            DocumentScriptErrorEventHandler handler = DocumentScriptError;
            if (handler != null)
                handler(this, new DocumentScriptErrorEventArgs(this, script, error));
        }

        internal void OnStringPropertyLinkClicked(StringProperty property)
        {
            StringPropertyLinkClickedEventHandler handler = StringPropertyLinkClicked;
            if (handler != null)
                handler(this, new StringPropertyLinkClickedEventArgs(property));
        }

        internal void OnStringPropertyButtonClicked(StringWithButtonsProperty property, int buttonIndex)
        {
            StringPropertyButtonClickedEventHandler handler = StringPropertyButtonClicked;
            if (handler != null)
                handler(this, new StringPropertyButtonClickedEventArgs(property, buttonIndex));
        }

        internal void OnDetectViewChanges()
        {
            EventHandler handler = DetectViewChanges;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Recomputes whether any property can accept or restore its value.
        /// </summary>
        internal void OnUpdateAcceptRestore(Property property, bool force)
        {
            // Skipped while a batch other than None runs, unless forced; EndBatchOperation forces
            // one recompute when the outermost batch ends. The property argument is not read here.
            if (!force && BatchOperationType != BatchOperationType.None)
                return;
            List<Property> properties = SelectAllProperties().ToList();
            bool canAccept = properties.Any(p => p.CanAcceptValue);
            bool canRestore = properties.Any(p => p.CanRestoreValue);
            // The setters run only on a real change, so CanAcceptValue and CanRestoreValue
            // notifications fire only then, while IsModified is raised on every call.
            if (canAccept != _CanAcceptValue)
                CanAcceptValue = canAccept;
            if (canRestore != _CanRestoreValue)
                CanRestoreValue = canRestore;
            RaisePropertyChanged("IsModified");
        }
        #endregion

        #region Mode, batch operations, attach
        public DocumentModeScope EnterMode(DocumentMode mode)
        {
            // The caller must dispose the scope, usually with using, or the document stays in the
            // new mode.
            return new DocumentModeScope(this, mode);
        }

        internal void SetMode(DocumentMode mode)
        {
            // Entering the current mode does nothing: no item is told and no event is raised.
            if (mode == _Mode)
                return;
            // Top-level items are told the old and the new mode while Mode still returns the old
            // one.
            foreach (PropertyBase item in _Items)
                item.OnDocumentModeChanging(_Mode, mode);
            _Mode = mode;
            RaisePropertyChanged("Mode");
        }

        internal void BeginBatchOperation(BatchOperationType type)
        {
            _BatchOperations.Push(type);
            // Only the first push raises BeginDocumentUpdate; e.g. Rebind inside a load adds no
            // second begin event.
            if (_BatchOperations.Count == 1)
            {
                EventHandler handler = BeginDocumentUpdate;
                if (handler != null)
                    handler(this, EventArgs.Empty);
            }
        }

        internal void EndBatchOperation()
        {
            // An end without a begin is ignored, so the stack never underflows.
            if (_BatchOperations.Count == 0)
                return;
            _BatchOperations.Pop();
            if (_BatchOperations.Count == 0)
            {
                // The outermost end raises EndDocumentUpdate, then forces the accept and restore
                // recompute that was skipped during the batch.
                EventHandler handler = EndDocumentUpdate;
                if (handler != null)
                    handler(this, EventArgs.Empty);
                OnUpdateAcceptRestore(null, true);
            }
        }

        /// <summary>
        /// Throws when another item of the document has the same Id and GroupId.
        /// </summary>
        internal void ThrowIfExists(PropertyBase property)
        {
            // The item itself is excluded by reference, and a null GroupId equals an empty one;
            // e.g. Id "A" with GroupId null clashes with Id "A", GroupId "".
            if (SelectAll<PropertyBase>(p => !ReferenceEquals(p, property) && p.Id == property.Id && (p.GroupId ?? string.Empty) == (property.GroupId ?? string.Empty)).Any())
                throw new InvalidOperationException(string.Format("Property with Id '{0}' and GroupId '{1}' already exists.", property.Id, property.GroupId));
        }

        public void OnDocumentAttached()
        {
            // Top-level items are told first; the hidden-by-user counter is then recounted from
            // the attached tree.
            foreach (PropertyBase item in _Items)
                item.OnDocumentAttached();
            Counter_Reset_PropertiesHiddenByUser();
            ReportEvent("OnDocumentAttached", "Items: {0}", _Items.Count);
        }

        public void OnDocumentDetached()
        {
            foreach (PropertyBase item in _Items)
                item.OnDocumentDetached();
            ReportEvent("OnDocumentDetached", string.Empty);
        }

        /// <summary>
        /// Makes every item raise its bound values again.
        /// </summary>
        internal void Rebind()
        {
            // Runs as an UpdateBindings batch so handlers see that type; the finally block keeps
            // the stack balanced if a handler throws.
            BeginBatchOperation(BatchOperationType.UpdateBindings);
            try
            {
                foreach (PropertyBase item in SelectAll<PropertyBase>())
                {
                    item.RaisePropertyChanged("BindingProxyValue");
                    item.RaisePropertyChanged("DisplayName");
                    item.RaisePropertyChanged("IsVisible");
                }
            }
            finally
            {
                EndBatchOperation();
            }
        }

        /// <summary>
        /// Hides every category that has no visible property below it.
        /// </summary>
        internal void UpdateVisibilityCascaded()
        {
            // Only top-level categories are called here; the loop after it copies IsVisible into
            // ActualIsVisible for every item at any depth.
            foreach (Category category in _Items.OfType<Category>())
                category.UpdateVisibility();
            foreach (PropertyBase item in SelectAll<PropertyBase>())
                item.ActualIsVisible = item.IsVisible;
        }

        /// <summary>
        /// For every T of target, applies the state of the item with the same Id and GroupId in
        /// source.
        /// </summary>
        public static void ApplyState<T>(ApiDocument target, ApiDocument source, Action<T, T> apply) where T : PropertyBase
        {
            // Target items with no counterpart in source are left as they are; apply receives the
            // target item first, then the source item.
            foreach (T item in target.SelectAll<T>())
            {
                T other = source.SelectSingle<T>(By<T>.IdAndGroupId(item.Id, item.GroupId));
                if (other != null)
                    apply(item, other);
            }
        }

        internal void Counter_Increment_PropertiesHiddenByUserCounter()
        {
            _PropertiesHiddenByUserCounter++;
            RaisePropertyChanged("UserHiddenPropertiesCounter");
        }

        internal void Counter_Decrement_PropertiesHiddenByUserCounter()
        {
            // Decrementing never goes below 0, though the change is announced either way.
            if (_PropertiesHiddenByUserCounter > 0)
                _PropertiesHiddenByUserCounter--;
            RaisePropertyChanged("UserHiddenPropertiesCounter");
        }

        /// <summary>
        /// Recounts the hidden properties the user may show again.
        /// </summary>
        internal void Counter_Reset_PropertiesHiddenByUser()
        {
            // Overwrites whatever the increments and decrements counted: properties that are not
            // visible and have UserCustomizationShow set.
            _PropertiesHiddenByUserCounter = SelectAllProperties().Count(p => !p.IsVisible && p.UserCustomizationShow);
            RaisePropertyChanged("UserHiddenPropertiesCounter");
        }
        #endregion

        #region Query
        /// <summary>
        /// A lazy depth-first walk: each item is yielded, if it is a T, before its descendants, and
        /// the tree is read only as the caller enumerates.
        /// </summary>
        public IEnumerable<T> SelectAll<T>() where T : PropertyBase
        {
            foreach (PropertyBase item in _Items)
            {
                T match = item as T;
                if (match != null)
                    yield return match;
                Category category = item as Category;
                if (category != null)
                {
                    // A category's descendants come from its own recursive walk, whether or not
                    // the category itself is a T.
                    foreach (T child in category.SelectAllRecursivly<T>())
                        yield return child;
                }
            }
        }

        public IEnumerable<T> SelectAll<T>(Predicate<T> predicate) where T : PropertyBase
        {
            return SelectAll<T>().Where(p => predicate(p));
        }

        public T SelectSingle<T>(Predicate<T> predicate) where T : PropertyBase
        {
            // The first match in walk order, or null when nothing matches.
            return SelectAll<T>(predicate).FirstOrDefault();
        }

        public IEnumerable<Category> SelectAllCategories()
        {
            return SelectAll<Category>();
        }

        public IEnumerable<Property> SelectAllProperties()
        {
            return SelectAll<Property>();
        }

        public PropertyBase GetBy(Predicate<PropertyBase> predicate)
        {
            return SelectSingle<PropertyBase>(predicate);
        }

        public PropertyBase GetById(Predicate<PropertyBase> predicate)
        {
            return SelectSingle<PropertyBase>(predicate);
        }

        public Category GetCategoryById(string id, string groupId)
        {
            return SelectSingle<Category>(By<Category>.IdAndGroupId(id, groupId));
        }

        /// <summary>
        /// The first category with this Id in any group.
        /// </summary>
        public Category GetCategoryById(string id)
        {
            return SelectSingle<Category>(By<Category>.Id(id));
        }

        public Property GetPropertyById(string id, string groupId)
        {
            return SelectSingle<Property>(By<Property>.IdAndGroupId(id, groupId));
        }

        public T GetPropertyById<T>(string id, string groupId) where T : Property
        {
            return SelectSingle<T>(By<T>.IdAndGroupId(id, groupId));
        }

        /// <summary>
        /// The first property of type T with this Id in any group.
        /// </summary>
        public T GetPropertyById<T>(string id) where T : Property
        {
            return SelectSingle<T>(By<T>.Id(id));
        }
        #endregion

        #region Edit and commit
        /// <summary>
        /// Every property takes its current value as the accepted one.
        /// </summary>
        public void AcceptChanges()
        {
            // Inside an AcceptRestoreValues batch the per-item recomputes are skipped, and the end
            // of the batch does one; only top-level items are called here.
            BeginBatchOperation(BatchOperationType.AcceptRestoreValues);
            try
            {
                foreach (PropertyBase item in _Items)
                    item.AcceptValue();
            }
            finally
            {
                EndBatchOperation();
            }
        }

        /// <summary>
        /// Every property goes back to its last accepted value.
        /// </summary>
        public void CancelChanges()
        {
            BeginBatchOperation(BatchOperationType.AcceptRestoreValues);
            try
            {
                foreach (PropertyBase item in _Items)
                    item.ResetValue();
            }
            finally
            {
                EndBatchOperation();
            }
        }

        /// <summary>
        /// Same effect as CancelChanges.
        /// </summary>
        public void CancelModifications()
        {
            CancelChanges();
        }

        /// <summary>
        /// Validates every visible property; errors block, warnings (failed warning-type
        /// validation scripts) block unless ignored. On success the values are accepted.
        /// </summary>
        public EAcceptModificationStatus AcceptModifications(bool bForceWarningsIgnoring)
        {
            // Every property is validated first; values are accepted only when the result is
            // eSucceeded.
            EAcceptModificationStatus status = Validate(SelectAllProperties(), bForceWarningsIgnoring);
            if (status == EAcceptModificationStatus.eSucceeded)
                AcceptChanges();
            ReportEvent("AcceptModifications", "Status: '{0}'", status);
            return status;
        }

        public EAcceptModificationStatus AcceptPropertyModifications(Property property, bool bForceWarningsIgnoring)
        {
            EAcceptModificationStatus status = Validate(new Property[] { property }, bForceWarningsIgnoring);
            if (status == EAcceptModificationStatus.eSucceeded)
            {
                BeginBatchOperation(BatchOperationType.AcceptRestoreValues);
                try
                {
                    property.AcceptValue();
                }
                finally
                {
                    EndBatchOperation();
                }
            }
            ReportEvent("AcceptPropertyModifications", "Property: '{0}-{1}', Status: '{2}'", property.GroupId, property.Id, status);
            return status;
        }

        private EAcceptModificationStatus Validate(IEnumerable<Property> properties, bool ignoreWarnings)
        {
            bool errors = false;
            bool warnings = false;
            // The property list is copied in full before any validation runs.
            foreach (Property property in properties.ToList())
            {
                // Hidden properties are skipped and count as neither error nor warning.
                if (!property.IsVisible)
                    continue;
                EValidationStatus result = property.ValidateValue();
                if (result == EValidationStatus.eSucceeded)
                    continue;
                // Only a failed validation script of type Warning is a warning; every other
                // failure is an error. One error and one warning give eErrorsExists even when
                // warnings are ignored.
                if (result == EValidationStatus.eError_ValidationScript && property.ValidationScript.Type == ValidationType.Warning)
                    warnings = true;
                else
                    errors = true;
            }
            if (errors)
                return EAcceptModificationStatus.eErrorsExists;
            // Warnings alone pass when ignoreWarnings is true.
            if (warnings && !ignoreWarnings)
                return EAcceptModificationStatus.eWaringsExist;
            return EAcceptModificationStatus.eSucceeded;
        }

        /// <summary>
        /// Throws when two items share an Id and GroupId, or a property has no Id.
        /// </summary>
        public void CheckConsistency()
        {
            List<PropertyBase> all = SelectAll<PropertyBase>().ToList();
            foreach (PropertyBase item in all)
                StaticValidation.ValidateID(item.Id);
            // Items are grouped by Id and GroupId, with null GroupId as empty, and the first group
            // of two or more is reported.
            var duplicate = all.GroupBy(p => Tuple.Create(p.Id, p.GroupId ?? string.Empty)).FirstOrDefault(g => g.Count() > 1);
            if (duplicate != null)
                throw new InvalidOperationException(string.Format("Property with Id '{0}' and GroupId '{1}' already exists.", duplicate.Key.Item1, duplicate.Key.Item2));
        }

        public bool TryCheckConsistency()
        {
            try
            {
                CheckConsistency();
                return true;
            }
            catch (Exception e)
            {
                // Any exception, not only the consistency one, is reported to the trace when one
                // is set and turned into false.
                if (_EventTrace != null)
                    _EventTrace.ReportException(e);
                return false;
            }
        }
        #endregion

        #region Languages
        /// <summary>
        /// Adds to SupportedCultures every culture the items' texts are given in.
        /// </summary>
        public void DiscoverMultilanguageSupport()
        {
            List<CultureID> cultures = new List<CultureID>();
            // Only top-level items are asked; each adds its cultures to the shared list.
            foreach (PropertyBase item in _Items)
                item.DiscoverCultures(ref cultures);
            foreach (CultureID culture in cultures)
                _SupportedCultures.Add(culture);
            // Both notifications are raised even when no culture was found.
            RaisePropertyChanged("SupportedCultures");
            RaisePropertyChanged("MultilanguageEnabled");
        }

        /// <summary>
        /// Hands every translatable name, description and value to the handler.
        /// </summary>
        public void TranslateDocument(TranslateStringEventHandler handler)
        {
            // The item list is copied before the first handler call.
            foreach (PropertyBase item in SelectAll<PropertyBase>().ToList())
                item.TranslateProperty(handler);
        }
        #endregion

        #region Mapping
        public void MapProperties<T>(T adapter) where T : class
        {
            MapProperties(adapter, true);
        }

        /// <summary>
        /// Sets each field or property of the adapter that carries a PropertyDiscoveryAttributeBase
        /// to the document's item with that Id and GroupId.
        /// </summary>
        public void MapProperties<T>(T adapter, bool throwWhenCannotMap) where T : class
        {
            // GetMembers with these flags returns public members, inherited ones included, and the
            // non-public members declared on the adapter's own type.
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (MemberInfo member in adapter.GetType().GetMembers(flags))
            {
                // Only the first attribute derived from PropertyDiscoveryAttributeBase is used,
                // inherited ones included.
                PropertyDiscoveryAttributeBase attribute = member.GetCustomAttributes(typeof(PropertyDiscoveryAttributeBase), true)
                    .OfType<PropertyDiscoveryAttributeBase>().FirstOrDefault();
                if (attribute == null)
                    continue;
                FieldInfo field = member as FieldInfo;
                PropertyInfo property = member as PropertyInfo;
                // Members other than fields and properties, such as methods, are skipped even when
                // they carry the attribute.
                Type memberType = field != null ? field.FieldType : property != null ? property.PropertyType : null;
                if (memberType == null)
                    continue;
                PropertyBase item = SelectSingle<PropertyBase>(By.IdAndGroupId(attribute.Id, attribute.GroupId ?? string.Empty));
                // The member type must accept the item's actual type; e.g. a field of type
                // Category cannot take a Property. A failed match throws or is skipped, as the
                // flag says.
                if (item == null || !memberType.IsAssignableFrom(item.GetType()))
                {
                    if (throwWhenCannotMap)
                        throw new InvalidOperationException(string.Format("Cannot map '{0}' to property '{1}-{2}'.", member.Name, attribute.GroupId, attribute.Id));
                    continue;
                }
                if (field != null)
                    field.SetValue(adapter, item);
                else
                    property.SetValue(adapter, item, null);
            }
        }
        #endregion

        #region XML helpers
        private static XmlDocument NewXmlDocument()
        {
            // Without a resolver, loading resolves no external DTDs or entities.
            return new XmlDocument() { XmlResolver = null };
        }

        /// <summary>
        /// Each Read overload parses into a fresh document with no resolver; the string overload
        /// uses LoadXml.
        /// </summary>
        private static XmlDocument Read(XmlReader reader)
        {
            XmlDocument document = NewXmlDocument();
            document.Load(reader);
            return document;
        }

        private static XmlDocument Read(TextReader reader)
        {
            XmlDocument document = NewXmlDocument();
            document.Load(reader);
            return document;
        }

        private static XmlDocument Read(Stream stream)
        {
            XmlDocument document = NewXmlDocument();
            document.Load(stream);
            return document;
        }

        private static XmlDocument Read(string content)
        {
            XmlDocument document = NewXmlDocument();
            document.LoadXml(content);
            return document;
        }

        private static string ToText(XmlDocument document)
        {
            using (StringWriter writer = new StringWriter())
            {
                // The XmlWriter must be disposed before writer.ToString, so that its buffered
                // output reaches the StringWriter.
                using (XmlWriter xw = XmlWriter.Create(writer, XmlWriterSettings))
                    document.WriteTo(xw);
                return writer.ToString();
            }
        }

        /// <summary>
        /// The caller's writer is flushed but stays open and belongs to the caller.
        /// </summary>
        private static void Write(XmlDocument document, XmlWriter writer)
        {
            document.WriteTo(writer);
            writer.Flush();
        }

        /// <summary>
        /// This overload and the Stream one dispose only their XmlWriter; with the default
        /// CloseOutput of false, the caller's writer or stream stays open.
        /// </summary>
        private static void Write(XmlDocument document, TextWriter writer)
        {
            using (XmlWriter xw = XmlWriter.Create(writer, XmlWriterSettings))
                document.WriteTo(xw);
        }

        private static void Write(XmlDocument document, Stream stream)
        {
            using (XmlWriter xw = XmlWriter.Create(stream, XmlWriterSettings))
                document.WriteTo(xw);
        }

        /// <summary>
        /// Target is emptied first; nodes are imported deeply because nodes of another XmlDocument
        /// cannot be appended directly.
        /// </summary>
        private static void CopyTo(XmlDocument source, XmlDocument target)
        {
            target.RemoveAll();
            foreach (XmlNode node in source.ChildNodes)
                target.AppendChild(target.ImportNode(node, true));
        }

        /// <summary>
        /// Throws XmlException when the root is missing or misnamed, e.g. values XML given to
        /// LoadState, before anything in the document changes.
        /// </summary>
        private static XmlElement RootOf(XmlDocument document, string rootName)
        {
            XmlElement root = document.DocumentElement;
            if (root == null || root.Name != rootName)
                throw new XmlException(string.Format("Root element '{0}' expected.", rootName));
            return root;
        }

        /// <summary>
        /// Writes the XML declaration, then a root element carrying the XSDversion attribute.
        /// </summary>
        private XmlElement NewRoot(XmlDocument document, string rootName, string xsdVersion)
        {
            document.AppendDeclaration();
            XmlElement root = document.CreateSerialized(rootName);
            root.XSetAttribute(XmlDefinition.XSDversion, xsdVersion);
            return root;
        }
        #endregion

        #region Definition
        /// <summary>
        /// Each overload parses its input and hands the XmlDocument to OnLoadDefinition.
        /// </summary>
        public void LoadDefinition(XmlDocument document) { OnLoadDefinition(document); }
        public void LoadDefinition(XmlReader reader) { OnLoadDefinition(Read(reader)); }
        public void LoadDefinition(TextReader reader) { OnLoadDefinition(Read(reader)); }
        public void LoadDefinition(string content) { OnLoadDefinition(Read(content)); }
        public void LoadDefinition(Stream stream) { OnLoadDefinition(Read(stream)); }

        /// <summary>
        /// The SaveXxx overloads below all build a fresh XmlDocument and then copy, write or
        /// convert it to text.
        /// </summary>
        public void SaveDefinition(XmlDocument document) { CopyTo(OnSaveDefinition(), document); }
        public void SaveDefinition(XmlWriter writer) { Write(OnSaveDefinition(), writer); }
        public void SaveDefinition(TextWriter writer) { Write(OnSaveDefinition(), writer); }
        public void SaveDefinition(Stream stream) { Write(OnSaveDefinition(), stream); }
        public void SaveDefinition(out string content) { content = ToText(OnSaveDefinition()); }

        /// <summary>
        /// Removes every item, message, script and setting of the definition.
        /// </summary>
        public void ClearDefinition()
        {
            // Fields are cleared directly, so no per-property notification fires;
            // _CustomizationSettings, _ActualContentAlignment and _AutoEditMode are left as they
            // are.
            using (EnterMode(DocumentMode.DesignTime))
            {
                _Items.Clear();
                _Messages.Clear();
                _ActionScripts.Clear();
                _SupportedCultures.Clear();
                _Name = null;
                _Description = null;
                _SelectedPropertyId = null;
                _SelectedPropertyGroupId = null;
            }
            RaisePropertyChanged("Items");
        }

        /// <summary>
        /// Replaces the definition; items are built in design time. Messages are read before the
        /// items, which refer to them by id.
        /// </summary>
        private void OnLoadDefinition(XmlDocument document)
        {
            // The root is checked before anything is cleared, so a wrong root leaves the old
            // definition intact.
            XmlElement root = RootOf(document, XmlDefinition.Definition.Root);
            ClearDefinition();
            using (EnterMode(DocumentMode.DesignTime))
            {
                // As a Serialization batch, adding items skips the per-item accept and restore
                // recomputes until EndBatchOperation.
                BeginBatchOperation(BatchOperationType.Serialization);
                try
                {
                    _Name = root.XGetAttribute(XmlDefinition.Definition.Attribute_Name);
                    _Description = root.XGetAttribute(XmlDefinition.Definition.Attribute_Description);
                    _ActualContentAlignment = root.XGetAttributeOptional(XmlDefinition.Definition.Attribute_ContentAlignment, HorizontalCellAlignment.Default);
                    // AutoEditMode defaults to false, matching the save, which writes the
                    // attribute only when true.
                    _AutoEditMode = root.XGetAttribute(XmlDefinition.Definition.Attribute_AutoEditMode, false);

                    XmlElement element = root[MessagesList.XmlDefinition.ElementName];
                    if (element != null)
                        _Messages.OnDeserialize(ref element);

                    element = root[MultilanguageValuesLanguageList.XmlDefinition.ElementName];
                    if (element != null)
                        _SupportedCultures.OnDeserialize(ref element);

                    element = root[DocumentActionScriptCollection.XmlDefinition.ElementName];
                    if (element != null)
                        _ActionScripts.OnDeserialize(ref element);

                    element = root[XmlDefinition.Definition.Element_CustomizationSettings];
                    if (element != null)
                        _CustomizationSettings.OnDeserialize(ref element);

                    element = root[XmlDefinition.Definition.Element_SelectedProperty];
                    if (element != null)
                    {
                        _SelectedPropertyId = element.XGetAttribute(PropertyBase.DefinitionXML.Attribute_Id);
                        _SelectedPropertyGroupId = element.XGetAttribute(PropertyBase.DefinitionXML.Attribute_GroupId, string.Empty);
                    }

                    // Every child element goes to AddFromDefinition, including the message,
                    // culture, script, customization and selection elements read above; telling
                    // those apart is left to _Items.
                    foreach (object child in root)
                    {
                        XmlElement childElement = child as XmlElement;
                        if (childElement != null)
                            _Items.AddFromDefinition(childElement);
                    }
                }
                finally
                {
                    EndBatchOperation();
                }
                // Runs after the batch ends but still in design time; a duplicate makes it throw
                // after the items have already been added.
                CheckConsistency();
            }
            // The count covers items at any depth.
            if (_EventTrace != null)
                _EventTrace.ReportMessage(this, "Definition loaded: {0} items", SelectAll<PropertyBase>().Count());
            RaisePropertyChanged("Items");
        }

        private XmlDocument OnSaveDefinition()
        {
            XmlDocument document = NewXmlDocument();
            XmlElement root = NewRoot(document, XmlDefinition.Definition.Root, XmlDefinition.XsdVersion);
            // Items are serialized with the document in design time, whatever mode it is in.
            using (EnterMode(DocumentMode.DesignTime))
            {
                root.XSetAttributeOptional(XmlDefinition.Definition.Attribute_Name, _Name);
                root.XSetAttributeOptional(XmlDefinition.Definition.Attribute_Description, _Description);
                root.XSetAttributeOptional(XmlDefinition.Definition.Attribute_ContentAlignment, _ActualContentAlignment);
                // AutoEditMode is written only when true, so an absent attribute reads back as
                // false.
                if (_AutoEditMode)
                    root.XSetAttribute(XmlDefinition.Definition.Attribute_AutoEditMode, _AutoEditMode);

                if (_SupportedCultures.Count > 0)
                {
                    XmlElement element = root.CreateSerialized(MultilanguageValuesLanguageList.XmlDefinition.ElementName);
                    _SupportedCultures.OnSerialize(ref element);
                }

                if (_ActionScripts.CanBeSerialized)
                {
                    XmlElement element = root.CreateSerialized(DocumentActionScriptCollection.XmlDefinition.ElementName);
                    _ActionScripts.OnSerialize(ref element);
                }

                if (_SelectedPropertyId != null)
                {
                    XmlElement element = root.CreateSerialized(XmlDefinition.Definition.Element_SelectedProperty);
                    element.XSetAttribute(PropertyBase.DefinitionXML.Attribute_Id, _SelectedPropertyId);
                    element.XSetAttribute(PropertyBase.DefinitionXML.Attribute_GroupId, _SelectedPropertyGroupId ?? string.Empty);
                }

                if (_CustomizationSettings.CanBeSerialized)
                {
                    XmlElement element = root.CreateSerialized(XmlDefinition.Definition.Element_CustomizationSettings);
                    _CustomizationSettings.OnSerialize(ref element);
                }

                // Empty message groups are not written; moving them behind the written ones keeps
                // the ids the items write equal to the positions the groups load at.
                List<Messages> empty = _Messages.Where(m => !m.CanBeSerialized).ToList();
                // Iterates the copied list, so _Messages may be changed inside. With groups [A
                // empty, B, C empty] the list becomes [B, A, C]; a save thus reorders the live
                // _Messages list too.
                foreach (Messages messages in empty)
                {
                    _Messages.Remove(messages);
                    _Messages.Add(messages);
                }
                if (_Messages.Any(m => m.CanBeSerialized))
                {
                    XmlElement element = root.CreateSerialized(MessagesList.XmlDefinition.ElementName);
                    _Messages.OnSerialize(ref element);
                }

                // Items are written last, after every setting element.
                _Items.OnSerializeDefinition(ref root);
            }
            return document;
        }
        #endregion

        #region Values
        public void LoadValues(XmlReader reader) { OnLoadValues(Read(reader), false); }
        public void LoadValues(TextReader reader) { OnLoadValues(Read(reader), false); }
        public void LoadValues(XmlDocument document) { OnLoadValues(document, false); }
        public void LoadValues(string content) { OnLoadValues(Read(content), false); }
        public void LoadValues(Stream stream) { OnLoadValues(Read(stream), false); }

        public void UpdateValues(XmlReader reader) { OnLoadValues(Read(reader), true); }
        public void UpdateValues(TextReader reader) { OnLoadValues(Read(reader), true); }
        public void UpdateValues(XmlDocument document) { OnLoadValues(document, true); }
        public void UpdateValues(string content) { OnLoadValues(Read(content), true); }
        public void UpdateValues(Stream stream) { OnLoadValues(Read(stream), true); }

        public void SaveValues(XmlWriter writer) { Write(OnSaveValues(), writer); }
        public void SaveValues(XmlDocument document) { CopyTo(OnSaveValues(), document); }
        public void SaveValues(TextWriter writer) { Write(OnSaveValues(), writer); }
        public void SaveValues(Stream stream) { Write(OnSaveValues(), stream); }
        public void SaveValues(out string content) { content = ToText(OnSaveValues()); }

        /// <summary>
        /// Runs the given values through a copy of this document (its scripts included) and
        /// returns the copy's values; this document is not changed.
        /// </summary>
        public string EvaluateValues(string valuesXml)
        {
            // LoadValues on the copy first resets every property to its definition value, so
            // properties missing from valuesXml come back with their definition values, not this
            // document's values.
            ApiDocument copy = Clone();
            copy.LoadValues(valuesXml);
            string content;
            copy.SaveValues(out content);
            return content;
        }

        /// <summary>
        /// LoadValues first returns every property to its definition value and then reads the
        /// values quietly (no validation, scripts or value events); UpdateValues changes only the
        /// properties named, as edits do. Both then run the AfterValuesLoaded document scripts.
        /// </summary>
        private void OnLoadValues(XmlDocument document, bool update)
        {
            // The root is checked before DocumentValuesLoading is raised, so a wrong root raises
            // no event.
            XmlElement root = RootOf(document, XmlDefinition.Values.Root);
            DocumentValuesLoadingEventHandler loading = DocumentValuesLoading;
            if (loading != null)
                loading(this, new DocumentValuesLoadingEventArgs());
            if (_EventTrace != null)
                _EventTrace.RegionBegin(this, update ? "UpdateValues" : "LoadValues", string.Empty);

            // UpdateValues pushes None, so BatchOperationType stays None and the accept and
            // restore recompute runs after each change, while LoadValues pushes Serialization and
            // defers it to the end.
            BeginBatchOperation(update ? BatchOperationType.None : BatchOperationType.Serialization);
            try
            {
                if (!update)
                {
                    // Values not in the XML thereby return to their definition values.
                    foreach (Property property in SelectAllProperties())
                        property.RestoreDefinitionValue();
                }
                foreach (object child in root)
                {
                    XmlElement element = child as XmlElement;
                    // Child elements with any other name are ignored.
                    if (element == null || element.Name != PropertyBase.XmlValues.ElementName)
                        continue;
                    string id = element.XGetAttribute(PropertyBase.DefinitionXML.Attribute_Id);
                    string groupId = element.XGetAttribute(PropertyBase.DefinitionXML.Attribute_GroupId, string.Empty);
                    PropertyBase property = SelectSingle<PropertyBase>(By.IdAndGroupId(id, groupId));
                    // A value for an unknown item is traced, when a trace is set, and skipped.
                    if (property == null)
                    {
                        if (_EventTrace != null)
                            _EventTrace.ReportMessage(this, "No property for value: GroupId: '{0}', Id: '{1}'", groupId, id);
                        continue;
                    }
                    property.OnDeserializeContent(ref element);
                }
            }
            finally
            {
                EndBatchOperation();
            }

            if (_EventTrace != null)
                _EventTrace.RegionEnd(this, update ? "UpdateValues" : "LoadValues", string.Empty);

            DocumentValuesLoadedEventHandler loaded = DocumentValuesLoaded;
            if (loaded != null)
                loaded(this, new DocumentValuesLoadedEventArgs());

            // Runs after the batch has ended and after DocumentValuesLoaded, for loads and updates
            // alike.
            _ActionScripts.ExecuteScripts(DocumentScriptType.AfterValuesLoaded);
        }

        private XmlDocument OnSaveValues()
        {
            XmlDocument document = NewXmlDocument();
            XmlElement root = NewRoot(document, XmlDefinition.Values.Root, XmlDefinition.Values.XsdVersion);
            // Every item at any depth that allows it writes one element: its id first, then its
            // content.
            foreach (PropertyBase property in SelectAll<PropertyBase>())
            {
                if (!property.CanSerializeValue)
                    continue;
                XmlElement element = root.CreateSerialized(PropertyBase.XmlValues.ElementName);
                property.OnSerializePropertyId(ref element);
                property.OnSerializeContent(ref element);
            }
            return document;
        }
        #endregion

        #region State
        public void LoadState(XmlReader reader) { OnLoadState(Read(reader)); }
        public void LoadState(TextReader reader) { OnLoadState(Read(reader)); }
        public void LoadState(XmlDocument document) { OnLoadState(document); }
        public void LoadState(string content) { OnLoadState(Read(content)); }
        public void LoadState(Stream stream) { OnLoadState(Read(stream)); }

        public void SaveState(XmlDocument document) { CopyTo(OnSaveState(), document); }
        public void SaveState(XmlWriter writer) { Write(OnSaveState(), writer); }
        public void SaveState(TextWriter writer) { Write(OnSaveState(), writer); }
        public void SaveState(Stream stream) { Write(OnSaveState(), stream); }
        public void SaveState(out string content) { content = ToText(OnSaveState()); }

        /// <summary>
        /// The state is the selected property, each category's expansion and each property's
        /// changed flag.
        /// </summary>
        private void OnLoadState(XmlDocument document)
        {
            XmlElement root = RootOf(document, XmlDefinition.State.Root);
            BeginBatchOperation(BatchOperationType.UpdateState);
            try
            {
                // The selection element is found by the same name the definition uses.
                XmlElement selected = root[XmlDefinition.Definition.Element_SelectedProperty];
                if (selected != null)
                {
                    _SelectedPropertyId = selected.XGetAttribute(PropertyBase.DefinitionXML.Attribute_Id);
                    _SelectedPropertyGroupId = selected.XGetAttribute(PropertyBase.DefinitionXML.Attribute_GroupId, string.Empty);
                }
                foreach (object child in root)
                {
                    XmlElement element = child as XmlElement;
                    // Every other child element is taken as item state whatever its name; items
                    // that cannot be found are skipped without a trace, unlike values.
                    if (element == null || element == selected)
                        continue;
                    string id = element.XGetAttribute(PropertyBase.DefinitionXML.Attribute_Id);
                    string groupId = element.XGetAttribute(PropertyBase.DefinitionXML.Attribute_GroupId, string.Empty);
                    PropertyBase property = SelectSingle<PropertyBase>(By.IdAndGroupId(id, groupId));
                    if (property != null)
                        property.OnDeserializeState(ref element);
                }
            }
            finally
            {
                EndBatchOperation();
            }
            // Raised only after the batch has ended.
            EventHandler handler = DocumentStateLoaded;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private XmlDocument OnSaveState()
        {
            XmlDocument document = NewXmlDocument();
            XmlElement root = NewRoot(document, XmlDefinition.State.Root, XmlDefinition.State.XsdVersion);
            if (_SelectedPropertyId != null)
            {
                XmlElement selected = root.CreateSerialized(XmlDefinition.Definition.Element_SelectedProperty);
                selected.XSetAttribute(PropertyBase.DefinitionXML.Attribute_Id, _SelectedPropertyId);
                selected.XSetAttribute(PropertyBase.DefinitionXML.Attribute_GroupId, _SelectedPropertyGroupId ?? string.Empty);
            }
            foreach (PropertyBase property in SelectAll<PropertyBase>())
            {
                // Every item at any depth writes a state element, named by whether it is a
                // category, whether or not its state has changed.
                XmlElement element = root.CreateSerialized(property.IsCategory ? Category.StateXML.ElementName : PropertyBase.StateXML.ElementName);
                property.OnSerializePropertyId(ref element);
                property.OnSerializeState(ref element);
            }
            return document;
        }
        #endregion

        #region Layout
        public void LoadLayout(XmlReader reader) { OnLoadLayout(Read(reader)); }
        public void LoadLayout(TextReader reader) { OnLoadLayout(Read(reader)); }
        public void LoadLayout(XmlDocument document) { OnLoadLayout(document); }
        public void LoadLayout(string content) { OnLoadLayout(Read(content)); }
        public void LoadLayout(Stream stream) { OnLoadLayout(Read(stream)); }

        public void SaveLayout(XmlDocument document) { CopyTo(OnSaveLayout(), document); }
        public void SaveLayout(XmlWriter writer) { Write(OnSaveLayout(), writer); }
        public void SaveLayout(TextWriter writer) { Write(OnSaveLayout(), writer); }
        public void SaveLayout(Stream stream) { Write(OnSaveLayout(), stream); }
        public void SaveLayout(out string content) { content = ToText(OnSaveLayout()); }

        /// <summary>
        /// The layout is the order and visibility of the items, nested as the categories are.
        /// </summary>
        private void OnLoadLayout(XmlDocument document)
        {
            XmlElement root = RootOf(document, XmlDefinition.Layout.Root);
            BeginBatchOperation(BatchOperationType.UpdateLayout);
            try
            {
                // The collection reads the nested order and visibility; visibility is then
                // cascaded within the same batch.
                _Items.OnDeserializeLayout(ref root);
                UpdateVisibilityCascaded();
            }
            finally
            {
                EndBatchOperation();
            }
            // The counter is rebuilt after the batch, from the visibility the layout set.
            Counter_Reset_PropertiesHiddenByUser();
        }

        private XmlDocument OnSaveLayout()
        {
            XmlDocument document = NewXmlDocument();
            XmlElement root = NewRoot(document, XmlDefinition.Layout.Root, XmlDefinition.Layout.XsdVersion);
            // The collection writes the items nested as the categories are, under a root that
            // carries the layout version.
            _Items.OnSerializeLayout(ref root);
            return document;
        }
        #endregion
    }
}
