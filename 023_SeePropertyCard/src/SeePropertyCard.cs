/*
 * Declares the public contracts of a property card component, with no implementation: a diagnostic
 * trace interface, the IApiDocument surface for loading, saving, querying and accepting a property
 * document, serialization interfaces, event handler delegates, and enums for property kinds,
 * validation, scripts, units and caption bars. The pieces refer to one another: IApiDocument's
 * events use the delegates declared beside it, and its methods return or take these enums. Nothing
 * here holds state or enforces a call order; the interfaces only fix member signatures. Enums with
 * explicit numbers keep those numbers if members are reordered, while the others take 0, 1, 2 and
 * so on in declaration order.
 */
namespace SeePropertyCard
{
    /// <summary>
    /// Every report method takes a format string plus a params array, so callers pass the values
    /// separately from the message text. The overloads differ only in what the message is attached
    /// to: a property, a document, or nothing.
    /// </summary>
    public interface IPropertyCardEventTrace
    {
        void ReportMessage(SeePropertyCard.Api.PropertyBase property, string format, params object[] args);
        void ReportMessage(SeePropertyCard.Api.ApiDocument document, string format, params object[] args);
        void ReportMessage(string format, params object[] args);
        /// <summary>
        /// The failed flag lets one method report both successful and failed script runs; the
        /// document overload takes DocumentScriptType and the property overload takes
        /// PropertyScriptType.
        /// </summary>
        void ReportScript(SeePropertyCard.Api.ApiDocument document, SeePropertyCard.Api.Scripts.DocumentScriptType type, bool failed, string format, params object[] args);
        void ReportScript(SeePropertyCard.Api.PropertyBase property, SeePropertyCard.Api.Scripts.PropertyScriptType type, bool failed, string format, params object[] args);
        void ReportEvent(SeePropertyCard.Api.ApiDocument document, string eventName, string format, params object[] args);
        void ReportEvent(SeePropertyCard.Api.PropertyBase property, string eventName, string format, params object[] args);
        /// <summary>
        /// Takes only the exception, with no document or property context, unlike the other report
        /// methods.
        /// </summary>
        void ReportException(System.Exception exception);
        /// <summary>
        /// RegionBegin and RegionEnd have identical parameters, so an implementer can pair an end
        /// with its begin by sender and eventName; the interface does not require that every begin
        /// is followed by an end.
        /// </summary>
        void RegionBegin(object sender, string eventName, string format, params object[] args);
        void RegionEnd(object sender, string eventName, string format, params object[] args);
    }

    public delegate void UIExceptionCatchedEventHandler(object sender, SeePropertyCard.UIExceptionCatchedEventArgs e);
}

namespace SeePropertyCard.Api
{
    public delegate void AcceptModificationsEventHandler(object sender, SeePropertyCard.Api.AcceptModificationsEventArgs e);
    
    /// <summary>
    /// None is 0, which is also the value of an unset field; IApiDocument exposes the current value
    /// read-only through its BatchOperationType property.
    /// </summary>
    public enum BatchOperationType
    {
        None = 0,
        Serialization = 1,
        AcceptRestoreValues = 2,
        UpdateBindings = 3,
        UpdateState = 4,
        PresentationUpdate = 5,
        UpdateLayout = 6,
    }

    public enum ButtonEventType
    {
        Internal = 0,
        Custom = 1,
    }

    public delegate void CategoryExpandedCollapsedEventHandler(object sender, SeePropertyCard.Api.CategoryEventArgs e);

    public delegate void CategoryVisibilityChangedEventHandler(object sender, SeePropertyCard.Api.CategoryEventArgs e);

    /// <summary>
    /// None is 0, so a field left at its default means no context menu mode is chosen.
    /// </summary>
    public enum ContextMenuMode
    {
        None = 0,
        Standard = 1,
        Custom = 2,
    }

    /// <summary>
    /// No explicit values, so DateTime is 0, DateOnly 1 and TimeOnly 2; inserting a member before
    /// TimeOnly would change its number.
    /// </summary>
    public enum DateTimeBehaviour
    {
        DateTime,
        DateOnly,
        TimeOnly,
    }

    /// <summary>
    /// IApiDocument.Mode has no setter; the mode is entered through EnterMode, which returns a
    /// DocumentModeScope object.
    /// </summary>
    public enum DocumentMode
    {
        DesignTime = 0,
        RunTime = 1,
    }

    public delegate void DocumentScriptErrorEventHandler(object sender, SeePropertyCard.Api.DocumentScriptErrorEventArgs e);

    public delegate void DocumentScriptExecutedEventHandler(object sender, SeePropertyCard.Api.DocumentScriptExecutedEventArgs e);

    public delegate void DocumentValuesLoadedEventHandler(object sender, SeePropertyCard.Api.DocumentValuesLoadedEventArgs e);

    public delegate void DocumentValuesLoadingEventHandler(object sender, SeePropertyCard.Api.DocumentValuesLoadingEventArgs e);

    /// <summary>
    /// Returned by AcceptModifications and AcceptPropertyModifications; eSucceeded is 0, so a
    /// default-initialised status reads as success.
    /// </summary>
    public enum EAcceptModificationStatus
    {
        eSucceeded = 0,
        eErrorsExists = 1,
        eWaringsExist = 2,
    }

    /// <summary>
    /// Values 1 to 4 carry the eError_ prefix, while NotScripted (5) does not, so a test such as
    /// status != eSucceeded also treats NotScripted as a failure; compare against specific members
    /// where that matters.
    /// </summary>
    public enum EValidationStatus
    {
        eSucceeded = 0,
        eError_MandatoryField = 1,
        eError_UserCustomValidation = 2,
        eError_ValidationScript = 3,
        eError_IncorrectValue = 4,
        NotScripted = 5,
    }

    public enum FilePathAction
    {
        Open = 0,
        Save = 1,
    }

    /// <summary>
    /// Each persisted aspect (Definition, Layout, State, Values) has five Load overloads, taking
    /// XmlDocument, XmlReader, TextReader, string or Stream, and five Save overloads whose string
    /// form uses an out parameter, plus a string property (DefinitionXml, LayoutXml, StateXml,
    /// ValuesXml) for the same content.
    /// </summary>
    public interface IApiDocument
    {
        SeePropertyCard.Api.Scripts.DocumentActionScriptCollection ActionScripts { get; }
        SeePropertyCard.Api.HorizontalCellAlignment ActualContentAlignment { get; set; }
        bool ActualShowHiddenPropertiesNotification { get; }
        bool AutoEditMode { get; set; }
        SeePropertyCard.Api.BatchOperationType BatchOperationType { get; }
        bool CanAcceptValue { get; set; }
        bool CanRestoreValue { get; set; }
        SeePropertyCard.Api.ApiDocument.CustomizationSettingsSection CustomizationSettings { get; }
        string DefinitionXml { get; set; }
        string Description { get; set; }
        SeePropertyCard.Api.CultureID DisplayCultureID { get; set; }
        SeePropertyCard.IPropertyCardEventTrace EventTrace { get; set; }
        bool HasPropertyImages { get; }
        bool IsHierarchical { get; }
        bool IsInteractionLocked { get; }
        bool IsModified { get; }
        SeePropertyCard.Api.PropertyCollection Items { get; set; }
        string LayoutXml { get; set; }
        SeePropertyCard.Api.MessagesList Messages { get; }
        SeePropertyCard.Api.DocumentMode Mode { get; }
        bool MultilanguageEnabled { get; }
        string Name { get; set; }
        SeePropertyCard.SeePropertyGrid PropertyCardControl { get; }
        /// <summary>
        /// The selection can be set by object or by id; GetPropertyById also takes an id together
        /// with a groupId, so an id alone does not address a property here.
        /// </summary>
        SeePropertyCard.Api.Property SelectedProperty { get; set; }
        string SelectedPropertyGroupId { get; set; }
        string SelectedPropertyId { get; set; }
        string StateXml { get; set; }
        SeePropertyCard.Api.MultilanguageValuesLanguageList SupportedCultures { get; set; }
        int UserHiddenPropertiesCounter { get; }
        SeePropertyCard.Api.CultureID ValuesCultureID { get; set; }
        string ValuesXml { get; set; }

        /// <summary>
        /// Begin and end notifications use the plain EventHandler and carry no payload beyond the
        /// sender.
        /// </summary>
        event System.EventHandler BeginDocumentUpdate;
        event SeePropertyCard.Api.CategoryExpandedCollapsedEventHandler CategoryExpandedCollapsed;
        event SeePropertyCard.Api.CategoryVisibilityChangedEventHandler CategoryVisibilityChanged;
        event SeePropertyCard.Api.DocumentScriptErrorEventHandler DocumentScriptError;
        event SeePropertyCard.Api.DocumentScriptExecutedEventHandler DocumentScriptExecuted;
        event System.EventHandler DocumentStateLoaded;
        event SeePropertyCard.Api.DocumentValuesLoadedEventHandler DocumentValuesLoaded;
        event SeePropertyCard.Api.DocumentValuesLoadingEventHandler DocumentValuesLoading;
        event System.EventHandler EndDocumentUpdate;
        /// <summary>
        /// The event has the INotifyPropertyChanged delegate type, but IApiDocument does not
        /// inherit that interface, so code holding only IApiDocument cannot cast it to
        /// INotifyPropertyChanged through this declaration.
        /// </summary>
        event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        event SeePropertyCard.Api.PropertyScriptErrorEventHandler PropertyScriptError;
        event SeePropertyCard.Api.PropertyScriptExecutedEventHandler PropertyScriptExecuted;
        event SeePropertyCard.Api.PropertyValueChangedEventHandler PropertyValueChanged;
        event SeePropertyCard.Api.PropertyVisibilityChangedEventHandler PropertyVisibilityChanged;
        event SeePropertyCard.Api.StringPropertyButtonClickedEventHandler StringPropertyButtonClicked;
        event SeePropertyCard.Api.StringPropertyLinkClickedEventHandler StringPropertyLinkClicked;
        event SeePropertyCard.Api.ValidationScriptErrorEventHandler ValidationScriptError;

        /// <summary>
        /// AcceptChanges and CancelChanges have the same signatures as IStateChangeable's members,
        /// although IApiDocument does not inherit IStateChangeable.
        /// </summary>
        void AcceptChanges();
        /// <summary>
        /// ignoreWarnings is passed in by the caller, and the result is one of the
        /// EAcceptModificationStatus values, which separate errors from warnings.
        /// </summary>
        SeePropertyCard.Api.EAcceptModificationStatus AcceptModifications(bool ignoreWarnings);
        SeePropertyCard.Api.EAcceptModificationStatus AcceptPropertyModifications(SeePropertyCard.Api.Property property, bool ignoreWarnings);
        void CancelChanges();
        void CancelModifications();
        void CheckConsistency();
        void ClearDefinition();
        SeePropertyCard.Api.ApiDocument Clone();
        void DiscoverMultilanguageSupport();
        SeePropertyCard.Api.ApiDocument.DocumentModeScope EnterMode(SeePropertyCard.Api.DocumentMode mode);
        string EvaluateValues(string valuesXml);
        /// <summary>
        /// GetBy and GetById have identical signatures; both take a predicate over PropertyBase and
        /// return a single PropertyBase.
        /// </summary>
        SeePropertyCard.Api.PropertyBase GetBy(System.Predicate<SeePropertyCard.Api.PropertyBase> predicate);
        SeePropertyCard.Api.PropertyBase GetById(System.Predicate<SeePropertyCard.Api.PropertyBase> predicate);
        SeePropertyCard.Api.Category GetCategoryById(string id, string groupId);
        SeePropertyCard.Api.Property GetPropertyById(string id, string groupId);
        /// <summary>
        /// The generic overload constrains T to Property, so it can return a typed subclass instead
        /// of the base Property.
        /// </summary>
        T GetPropertyById<T>(string id, string groupId) where T: SeePropertyCard.Api.Property;
        void LoadDefinition(System.Xml.XmlDocument document);
        void LoadDefinition(System.Xml.XmlReader reader);
        void LoadDefinition(System.IO.TextReader reader);
        void LoadDefinition(string content);
        void LoadDefinition(System.IO.Stream stream);
        void LoadLayout(System.Xml.XmlReader reader);
        void LoadLayout(System.IO.TextReader reader);
        void LoadLayout(System.Xml.XmlDocument document);
        void LoadLayout(string content);
        void LoadLayout(System.IO.Stream stream);
        void LoadState(System.Xml.XmlReader reader);
        void LoadState(System.IO.TextReader reader);
        void LoadState(System.Xml.XmlDocument document);
        void LoadState(string content);
        void LoadState(System.IO.Stream stream);
        void LoadValues(System.Xml.XmlReader reader);
        void LoadValues(System.IO.TextReader reader);
        void LoadValues(System.Xml.XmlDocument document);
        void LoadValues(string content);
        void LoadValues(System.IO.Stream stream);
        /// <summary>
        /// The class constraint excludes structs as adapters; the second overload adds
        /// throwWhenCannotMap for the case where a mapping cannot be made.
        /// </summary>
        void MapProperties<T>(T adapter) where T: class;
        void MapProperties<T>(T adapter, bool throwWhenCannotMap) where T: class;
        void OnDocumentAttached();
        void OnDocumentDetached();
        void SaveDefinition(System.Xml.XmlDocument document);
        void SaveDefinition(System.Xml.XmlWriter writer);
        void SaveDefinition(System.IO.TextWriter writer);
        void SaveDefinition(System.IO.Stream stream);
        void SaveDefinition(out string content);
        void SaveLayout(System.Xml.XmlDocument document);
        void SaveLayout(System.Xml.XmlWriter writer);
        void SaveLayout(System.IO.TextWriter writer);
        void SaveLayout(System.IO.Stream stream);
        void SaveLayout(out string content);
        void SaveState(System.Xml.XmlDocument document);
        void SaveState(System.Xml.XmlWriter writer);
        void SaveState(System.IO.TextWriter writer);
        void SaveState(System.IO.Stream stream);
        void SaveState(out string content);
        void SaveValues(System.Xml.XmlWriter writer);
        void SaveValues(System.Xml.XmlDocument document);
        void SaveValues(System.IO.TextWriter writer);
        void SaveValues(System.IO.Stream stream);
        void SaveValues(out string content);
        /// <summary>
        /// SelectAll returns a sequence, with or without a predicate, while SelectSingle returns
        /// one T for the predicate.
        /// </summary>
        System.Collections.Generic.IEnumerable<T> SelectAll<T>() where T: SeePropertyCard.Api.PropertyBase;
        System.Collections.Generic.IEnumerable<T> SelectAll<T>(System.Predicate<T> predicate) where T: SeePropertyCard.Api.PropertyBase;
        System.Collections.Generic.IEnumerable<SeePropertyCard.Api.Category> SelectAllCategories();
        System.Collections.Generic.IEnumerable<SeePropertyCard.Api.Property> SelectAllProperties();
        T SelectSingle<T>(System.Predicate<T> predicate) where T: SeePropertyCard.Api.PropertyBase;
        void TranslateDocument(SeePropertyCard.Api.TranslateStringEventHandler handler);
        /// <summary>
        /// CheckConsistency returns nothing, while TryCheckConsistency reports its result as a
        /// bool.
        /// </summary>
        bool TryCheckConsistency();
        /// <summary>
        /// UpdateValues has the same five input forms as LoadValues but is a separate entry point.
        /// </summary>
        void UpdateValues(System.Xml.XmlReader reader);
        void UpdateValues(System.IO.TextReader reader);
        void UpdateValues(System.Xml.XmlDocument document);
        void UpdateValues(string content);
        void UpdateValues(System.IO.Stream stream);
    }

    /// <summary>
    /// The element is passed by ref, so an implementation may replace the XmlElement instance the
    /// caller then holds.
    /// </summary>
    public interface IContentSerializable : SeePropertyCard.Api.ISerializable
    {
        void OnSerializeContent(ref System.Xml.XmlElement element);
        void OnDeserializeContent(ref System.Xml.XmlElement element);
    }

    public interface IDefinitionSerializable : SeePropertyCard.Api.ISerializable
    {
        void OnSerializeDefinition(ref System.Xml.XmlElement element);
        void OnDeserializeDefinition(ref System.Xml.XmlElement element);
    }

    /// <summary>
    /// Shares its simple name with System.Runtime.Serialization.ISerializable, so files importing
    /// both namespaces must qualify it; every serializable interface below extends it and inherits
    /// CanBeSerialized.
    /// </summary>
    public interface ISerializable
    {
        bool CanBeSerialized { get; }
    }

    /// <summary>
    /// Exposes only AcceptChanges and CancelChanges, with no status or return value.
    /// </summary>
    public interface IStateChangeable
    {
        void AcceptChanges();
        void CancelChanges();
    }

    public interface IStateSerializable : SeePropertyCard.Api.ISerializable
    {
        void OnSerializeState(ref System.Xml.XmlElement element);
        void OnDeserializeState(ref System.Xml.XmlElement element);
    }

    public enum LinkType
    {
        None,
        Internal,
        External,
    }

    /// <summary>
    /// The values rise from Weak (0) to Strong (3), so strengths can be compared numerically, for
    /// example Good &gt; Fair is true.
    /// </summary>
    public enum PasswordStrength
    { 
        Weak = 0,
        Fair = 1,
        Good = 2,
        Strong = 3,
    }

    public delegate void PropertyScriptErrorEventHandler(object sender, SeePropertyCard.Api.PropertyScriptErrorEventArgs e);

    public delegate void PropertyScriptExecutedEventHandler(object sender, SeePropertyCard.Api.PropertyScriptExecutedEventArgs e);

    /// <summary>
    /// Explicit values 0 to 21 keep each kind's number stable; Category (1) is listed among the
    /// property kinds.
    /// </summary>
    public enum PropertyType
    {
        BooleanProperty = 0,
        Category = 1,
        ColorProperty = 2,
        DateTimeProperty = 3,
        DoubleProperty = 4,
        FilePathProperty = 5,
        FolderPathProperty = 6,
        FontProperty = 7,
        IntegerProperty = 8,
        LineBeginningProperty = 9,
        LineEndingProperty = 10,
        LineStyleProperty = 11,
        SectionProperty = 12,
        StringProperty = 13,
        StringWithButtonsProperty = 14,
        SymbolProperty = 15,
        UnsignedIntegerProperty = 16,
        VirtualProperty = 17,
        MultilanguageStringProperty = 18,
        ComboBoxProperty = 19,
        MultilineStringProperty = 20,
        PasswordProperty = 21,
    }

    public delegate void PropertyValueChangedEventHandler(object sender, SeePropertyCard.Api.PropertyValueChangedEventArgs e);

    public delegate void PropertyVisibilityChangedEventHandler(object sender, SeePropertyCard.Api.PropertyVisibilityChangedEventArgs e);

    /// <summary>
    /// Numbering starts at 1, so default(SectionNorm) is 0, which matches no named member.
    /// </summary>
    public enum SectionNorm
    {
        Metric = 1,
        AWG = 2,
    }

    public delegate void StringPropertyButtonClickedEventHandler(object sender, SeePropertyCard.Api.StringPropertyButtonClickedEventArgs e);

    public delegate void StringPropertyLinkClickedEventHandler(object sender, SeePropertyCard.Api.StringPropertyLinkClickedEventArgs e);

    public enum StringPropertyMode 
    { 
        TextBox = 0,
        LinkBox = 1,
        PredefinedValues = 2,
    }

    public enum SymbolSelection
    { 
        Dropdown = 0,
        Palette = 1,
    }

    /// <summary>
    /// The second parameter is named info rather than e; IApiDocument.TranslateDocument takes a
    /// handler of this type.
    /// </summary>
    public delegate void TranslateStringEventHandler(object sender, SeePropertyCard.Api.TranslateStringEventArgs info);

    /// <summary>
    /// Members run from Name (0) to ValueDescription (3).
    /// </summary>
    public enum TranslationStringType
    {
        Name = 0,
        Description = 1,
        Value = 2,
        ValueDescription = 3,
    }

    public delegate void ValidationScriptErrorEventHandler(object sender, SeePropertyCard.Api.ValidationScriptErrorEventArgs e);

    /// <summary>
    /// Warning is 0, so an unset ValidationType reads as Warning.
    /// </summary>
    public enum ValidationType
    {
        Warning = 0,
        Error = 1,
    }

    public enum ViewColumn
    { 
        Name = 0,
        Value = 1,
    }
}

namespace SeePropertyCard.Api.Scripts
{
    /// <summary>
    /// Only one script type exists for documents, versus three for properties below.
    /// </summary>
    public enum DocumentScriptType
    {
        AfterValuesLoaded = 0,
    }

    public enum PropertyScriptType
    {
        AfterValueChanged = 0,
        ButtonClicked = 1,
        GetFilterPopupDisplayValue = 2,
    }
}

namespace SeePropertyCard.Api.Units
{
    /// <summary>
    /// Unit enums have no explicit numbers, so each member's value is its position from 0;
    /// reordering changes the numbers of any unit stored as an integer.
    /// </summary>
    public enum Angle 
    { 
        o,
        rad,
    }

    public enum Area
    {
        m2,
        cm2,
        mm2,
        ft2,
        yd2,
        in2,
    }

    public enum Capacitance 
    { 
        /// <summary>
        /// µF is an ordinary identifier, because the micro sign counts as a Unicode letter in C#
        /// names; the source encoding must preserve it.
        /// </summary>
        µF,
        pF,
    }

    /// <summary>
    /// Besides eUndefined (0), each of the 21 members has a same-named enum in this namespace, for
    /// example eLength and Length, though the order differs from the declaration order of those
    /// enums.
    /// </summary>
    public enum EUnitType
    {
        eUndefined = 0,
        eTime = 1,
        eFrequency = 2,
        eLinearMass = 3,
        eLinearResistivity = 4,
        eFlowVolume = 5,
        eForce = 6,
        eWeight = 7,
        eResistance = 8,
        eTorque = 9,
        eArea = 10,
        eElectricPotential = 11,
        eAngle = 12,
        eElectricCurrent = 13,
        eTemperature = 14,
        eEach = 15,
        eInductance = 16,
        ePower = 17,
        eLength = 18,
        eVolume = 19,
        eCapacitance = 20,
        eLinearCapacitor = 21,
    }

    public enum Each
    { 
        Each,
    }

    public enum ElectricCurrent
    { 
        A,
        mA,
    }

    public enum ElectricPotential
    {
        kV,
        V,
        mV,
    }

    public enum FlowVolume 
    { 
        m3_h,
        yd3_h,
    }

    public enum Force 
    { 
        daN,
        kgF,
        lbf,
    }

    public enum Frequency
    { 
        Hz,
        kHz,
        MHz,
    }

    public enum Inductance
    {
        H,
        mH,
    }

    /// <summary>
    /// in is a C# keyword, so a member with that exact name would need the @ prefix; Area uses in2
    /// instead.
    /// </summary>
    public enum Length
    {
        km,
        m,
        dm,
        cm,
        mm,
        mi,
        yd,
        ft,
        inch,
    }

    public enum LinearCapacitor
    {
        µF_m,
        µF_ft,
    }

    public enum LinearMass 
    { 
        kg_m,
        g_m,
        lb_in,
        oz_in,
    }

    public enum LinearResistivity 
    { 
        ohm_m,
        ohm_km,
        ohm_ft,
    }

    public enum Power
    { 
        W,
        kW,
    }

    public enum Resistance
    {
        kohm,
        ohm,
        mohm,
        MOhms,
    }

    public enum Temperature
    {
        oC,
        oF,
    }

    public enum Time 
    { 
        ms,
        s,
        mn,
        h,
    }

    public enum Torque
    { 
        daNm,
        Nm,
        kgfm,
    }

    public enum Volume
    { 
        cm3,
        L,
        dl,
        mL,
        gal,
        in3,
        pt,
        qt,
    }

    public enum Weight 
    { 
        kg,
        g,
        lb,
        oz,
    }
}

namespace SeePropertyCard.Controls
{
    /// <summary>
    /// Normal is 0, so a default-initialised action reads as Normal.
    /// </summary>
    public enum CaptionBarCloseAction
    {
        Normal = 0,
        CloseButton = 1,
        Timeout = 2,
    }

    public delegate void CaptionBarCloseEventHandler(object sender, SeePropertyCard.Controls.CaptionBarCloseEventArgs e);

    /// <summary>
    /// CaptionBarShowEventArgs is written unqualified and is resolved from this namespace or an
    /// enclosing one.
    /// </summary>
    public delegate void CaptionBarShowEventHandler(object sender, CaptionBarShowEventArgs e);
}

namespace SeePropertyCard.Serialization
{
    /// <summary>
    /// Each member is a separate bit, and All is 15, that is 1 | 2 | 4 | 8; for example Definition
    /// | State is 9, and a test such as (value &amp; Aspect.Layout) != 0 checks one bit. No member
    /// is 0, so default(Aspect) has no name.
    /// </summary>
    [System.Flags]
    public enum Aspect
    {
        Definition = 1,
        Content = 2,
        Layout = 4,
        State = 8,
        All = 15,
    }

    /// <summary>
    /// Set and Get address a value by name on the given element; Get returns object, so the caller
    /// must cast the result.
    /// </summary>
    public interface IValueSerializer
    {
        void Set(System.Xml.XmlElement element, string name, object value);
        object Get(System.Xml.XmlElement element, string name);
    }

    /// <summary>
    /// Element is 0, so an unset SerializeAs means Element.
    /// </summary>
    public enum SerializeAs
    {
        Element = 0,
        Attribute = 1,
    }
}
