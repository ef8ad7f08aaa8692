/*
 * Implements a string-valued property that works either as plain text or as a choice among
 * predefined items held in a PredefinedValues collection, where each choice has both an ID and a
 * localized display text. Writes through Value, ValueID and the XML content loader end up in the
 * BindingProxyValue setter, which resolves IDs to items, updates the private _ValueID/_Value pair
 * and raises one change notification. Previous, default and reference values are kept as matching
 * ID/text pairs, so accept, restore and comparison work on IDs when predefined values are enabled
 * and on text otherwise. Definition, settings and content are read and written as XML, and
 * predefined item texts can be handed to a translation handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;


namespace SeePropertyCard.Api
{
    using PropertyTuple = Tuple<bool, bool>;
    using SeePropertyCard.Api.Extensions;

    public partial class StringProperty : Property<string>
    {
        /// <summary>
        /// Every instance starts with its own PredefinedValues collection bound to this property,
        /// so the members below that dereference PredefinedValues without a null check have a
        /// collection to use until deserialization replaces it.
        /// </summary>
        internal StringProperty(ApiDocument document) : base(document)
        {
            _PredefinedValues = new PredefinedValues(this);
        }

        /// <summary>
        /// Runs when the display culture changes: after the base handling, the predefined
        /// collection is switched to the new culture and bindings on PredefinedValues are told to
        /// refresh before the selected text is rebuilt.
        /// </summary>
        internal override void OnUpdateDisplayCultureID()
        {
            base.OnUpdateDisplayCultureID();
            if (_PredefinedValues != null)
            {
                _PredefinedValues.CultureID = DisplayCultureID;
                RaisePropertyChanged(() => PredefinedValues);

                // A single ID stays the same across the reassignment below, so its text is taken
                // again from the item in the new display culture.
                if (BindingProxyValue is string && !string.IsNullOrEmpty(_ValueID))
                {
                    // GetByIndex looks the item up by its ID; when no item matches, _Value keeps
                    // its old text.
                    PredefinedValue currentItem = PredefinedValues.GetByIndex(_ValueID);
                    if (currentItem != null)
                        _Value = currentItem.LocalizedValue;
                }

                // Assigning the current value to itself runs the setter again, so the display text
                // of selected item lists is rebuilt in the new display culture.
                BindingProxyValue = BindingProxyValue;
            }
        }
        /// <summary>
        /// A change of the values culture only needs the bindings on PredefinedValues refreshed;
        /// the selected ID and text are left as they are.
        /// </summary>
        internal override void OnUpdateValuesCultureID()
        {
            base.OnUpdateValuesCultureID();
            if (_PredefinedValues != null)
            {
                RaisePropertyChanged(() => PredefinedValues);
            }
        }


        /// <summary>
        /// Backing list for the items a multi-select editor shows as checked; the setter replaces
        /// the whole list and notifies, so items added to or removed from the existing list raise
        /// no notification here.
        /// </summary>
        private List<PredefinedValue> predefinedValueSelectedItems = new List<PredefinedValue>();
        public List<PredefinedValue> PredefinedValueSelectedItems 
        { 
            get 
            {
                return predefinedValueSelectedItems; 
            }
            set
            {
                predefinedValueSelectedItems = value;
                RaisePropertyChanged(() => PredefinedValueSelectedItems);
            }
        }

        /// <summary>
        /// A second name for the same list: reads and writes go straight to
        /// PredefinedValueSelectedItems, so both names share one list and one notification.
        /// </summary>
        public List<PredefinedValue> SelectedItems
        {
            get
            {
                return PredefinedValueSelectedItems;
            }
            set
            {
                PredefinedValueSelectedItems = value;
            }
        }

        #region 'Properties'
        public override PropertyType PropertyType
        {
            get { return PropertyType.StringProperty; }
        }
        /// <summary>
        /// With predefined values enabled, the given text is matched by ValidateByValues and both
        /// the reference ID and the text are taken from its results, so the pair stays consistent;
        /// this path writes the fields directly and raises no notification itself. In text mode the
        /// base property stores the text.
        /// </summary>
        public override string ReferenceValue
        {
            get { return base.ReferenceValue; }
            set
            {
                ValidateDesignTime();

                if (PredefinedValues.IsEnabled)
                {
                    string value_id, new_value;
                    PredefinedValues.ValidateByValues(out value_id, out new_value, value);
                    _ReferenceValueID = value_id;
                    _ReferenceValue = new_value;
                }
                else
                {
                    base.ReferenceValue = value;
                }
            }
        }
        /// <summary>
        /// Same pairing as ReferenceValue: with predefined values the text is resolved to an ID and
        /// both default fields are written together from the validation results.
        /// </summary>
        public override string DefaultValue
        {
            get { return base.DefaultValue; }
            set
            {
                ValidateDesignTime();

                if (PredefinedValues.IsEnabled)
                {
                    string value_id, new_value;
                    PredefinedValues.ValidateByValues(out value_id, out new_value, value);
                    _DefaultValueID = value_id;
                    _DefaultValue = new_value;
                }
                else
                {
                    base.DefaultValue = value;
                }
            }
        }
        /// <summary>
        /// Unlike the reference and default setters there is no design-time check here, and
        /// OnAcceptValue and OnRestoreValue write this at run time. Resolving the text overwrites
        /// _PreviousValueID, and UpdateValueChanged runs afterwards in either mode so the changed
        /// state follows the new previous value.
        /// </summary>
        public override string PreviousValue
        {
            get { return base.PreviousValue; }
            set
            {
                if (PredefinedValues.IsEnabled)
                {
                    string value_id, new_value;
                    PredefinedValues.ValidateByValues(out value_id, out new_value, value);
                    _PreviousValueID = value_id;
                    _PreviousValue = new_value;
                }
                else
                {
                    base.PreviousValue = value;
                }

                UpdateValueChanged();
            }
        }

        /// <summary>
        /// With predefined values and a known previous ID, accepting is possible exactly when the
        /// selected ID differs from it, e.g. previous "A" and current "B" gives true; the link
        /// check is not applied on that path. Without a previous ID, or in text mode, the base rule
        /// applies and a read-only link is never acceptable.
        /// </summary>
        public override bool CanAcceptValue
        {
            get
            {
                if (PredefinedValues.IsEnabled)
                {
                    if (PreviousValueID != null)
                        return PreviousValueID != ValueID;
                }
                return base.CanAcceptValue && IsLink == false;
            }
        }
        /// <summary>
        /// Same ID comparison as CanAcceptValue; otherwise restoring needs a changed value and the
        /// property must not be a read-only link.
        /// </summary>
        public override bool CanRestoreValue
        {
            get
            {
                if (PredefinedValues.IsEnabled)
                {
                    if (PreviousValueID != null)
                        return PreviousValueID != ValueID;
                }
                return IsValueChanged && IsLink == false;
            }
        }

        /// <summary>
        /// Holds whatever the editor is bound to: a single ID string, an array of IDs, plain text,
        /// or whatever non-string object was assigned, depending on mode and selection count.
        /// </summary>
        private object _BindingProxyValue = null;
        public override object BindingProxyValue
        {
            get { return _BindingProxyValue; }
            set
            {
                bool changed = false;
                // With predefined values enabled the incoming value is treated as item IDs; in
                // text mode it is the text itself.
                if (PredefinedValues.IsEnabled)
                {
                    // A sequence comes from a list editor: ValidateByIndices returns the matching
                    // IDs and texts, which are joined into the single _ValueID and _Value strings.
                    if (value is IEnumerable<object>)
                    {
                        List<string> valueIds, values;
                        PredefinedValues.ValidateByIndices(out valueIds, out values, value as IEnumerable<object>, true, true);
                        string newValueId = PredefinedValues.JoinIndices(valueIds);
                        string newValue = PredefinedValues.JoinValues(values);

                        // A one-item result in single-select mode is stored as a plain ID string
                        // for a lookup editor; every other count, including one item in
                        // multi-select mode or none at all, is stored as an array.
                        if (valueIds.Count == 1 && !IsMultiselect)
                        {
                            _BindingProxyValue = valueIds[0];
                        }
                        else
                        {
                            _BindingProxyValue = valueIds.ToArray();
                        }

                        // Change is judged on the joined ID string, so a selection that joins to
                        // the same string as before raises no notification.
                        changed = (_ValueID != newValueId);
                        _ValueID = newValueId;
                        _Value = newValue;
                    }
                    else
                    {
                        // A non-string value gives a null ID here, which is handled like clearing
                        // the selection, while the raw object is still kept as the bound value.
                        var newValueID = value as string;
                        _BindingProxyValue = value;
                        if (_ValueID != newValueID)
                        {
                            changed = true;
                            // A null or empty ID clears the text, the ID and UserData together.
                            if (string.IsNullOrEmpty(newValueID))
                            {
                                _Value = newValueID;
                                _ValueID = newValueID;
                                UserData = null;
                            }
                            else
                            {
                                // An unknown ID in an editable list falls back to the first item
                                // whose IsExternal is true; when there is none, or the list is not
                                // editable, the selection is cleared.
                                PredefinedValue newItem = PredefinedValues.GetByIndex(newValueID);
                                if (newItem == null && PredefinedValues.IsEditable)
                                {
                                    newItem = PredefinedValues.FirstOrDefault(item => item.IsExternal == true);
                                }
                                if (newItem != null)
                                {
                                    _Value = newItem.LocalizedValue;
                                    // _ValueID takes the found item's own Id rather than the
                                    // requested one, so the external fallback stores the external
                                    // item's ID.
                                    _ValueID = newItem.Id;
                                    UserData = newItem.DefinitionUserData;
                                }
                                else
                                {
                                    _Value = null;
                                    _ValueID = null;
                                    UserData = null;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Text mode stores the value as is and keeps _ValueID null; change is judged
                    // on the text alone.
                    var newValue = value as string;
                    _BindingProxyValue = value;
                    if (_Value != newValue)
                    {
                        changed = true;
                        _Value = newValue;
                        _ValueID = null;
                    }
                }
                // One OnValueChanged call covers every path above, and only when the ID, or in
                // text mode the text, actually changed.
                if (changed)
                    OnValueChanged(true, true, true, true);
            }
        }
        public override string Value
        {
            get
            {
                return base.Value;
            }
            set 
            {
                // Text written here is turned into IDs and routed through BindingProxyValue, so
                // the ID and text fields are set in one place; null or empty text passes straight
                // through and clears the selection.
                if (PredefinedValues.IsEnabled)
                {
                    if (string.IsNullOrEmpty(value))
                    {
                        BindingProxyValue = value;
                    }
                    else
                    {
                        // In an editable single-select list a text with no matching item is passed
                        // to SetExtraValue, and the item returned by either lookup is then
                        // selected by its ID.
                        if (PredefinedValues.IsEditable && !IsMultiselect)
                        {
                            PredefinedValue predefinedValue = PredefinedValues.GetByValue(value) ?? PredefinedValues.SetExtraValue(value);
                            BindingProxyValue = predefinedValue.Id;
                        }
                        else
                        {
                            // Otherwise the text is split into parts, each matched against item
                            // texts by ValidateByMultilanguageValues; the resulting List of IDs is
                            // an IEnumerable<object>, so it takes the sequence branch of the
                            // BindingProxyValue setter.
                            List<string> valuesIds, values;
                            PredefinedValues.ValidateByMultilanguageValues(out valuesIds, out values, PredefinedValues.SplitValues(value), true, false);
                            BindingProxyValue = valuesIds;
                        }
                    }
                }
                else
                {
                    BindingProxyValue = value;
                }
            }
        }
        public PredefinedValues PredefinedValues 
        { 
            get { return _PredefinedValues; } 
            protected set { _PredefinedValues = value; }  
        }
        public LinkType LinkType
        {
            get { return _LinkType; }
            set 
            {
                _LinkType = value;
                RaisePropertyChanged("LinkType");
            }
        }
        /// <summary>
        /// Predefined values take priority over links: a property with both enabled reports
        /// PredefinedValues mode, and TextBox is left for properties with neither.
        /// </summary>
        public StringPropertyMode Mode
        {
            get
            {
                if (PredefinedValues.IsEnabled)
                    return StringPropertyMode.PredefinedValues;
                else if (LinkType != LinkType.None)
                    return StringPropertyMode.LinkBox;
                return StringPropertyMode.TextBox;
            }
        }
        public string Mask 
        {
            get { return _Mask; }
            set 
            {
                _Mask = value;
                RaisePropertyChanged("Mask");
            }
        }
        public int MaxLength
        {
            get { return _MaxLength; }
            set
            {
                _MaxLength = value;
                RaisePropertyChanged("MaxLength");
            }
        }
        /// <summary>
        /// Takes an ID instead of text and resolves it with ValidateByIndices, setting the matching
        /// text too; in text mode the call only runs the design-time check and changes nothing.
        /// </summary>
        public string ReferenceValueID 
        { 
            get { return _ReferenceValueID; } 
            set 
            {
                ValidateDesignTime();

                if (PredefinedValues.IsEnabled)
                {
                    string value_id, new_value;
                    PredefinedValues.ValidateByIndices(out value_id, out new_value, value);
                    _ReferenceValueID = value_id;
                    _ReferenceValue = new_value;
                }
            }
        }
        /// <summary>
        /// Same as ReferenceValueID, for the default pair; OnRestoreDefaultValue prefers this ID
        /// over the default text.
        /// </summary>
        public string DefaultValueID 
        { 
            get { return _DefaultValueID; }
            set 
            {
                ValidateDesignTime();

                if (PredefinedValues.IsEnabled)
                {
                    string value_id, new_value;
                    PredefinedValues.ValidateByIndices(out value_id, out new_value, value);
                    _DefaultValueID = value_id;
                    _DefaultValue = new_value;
                }
            }
        }
        /// <summary>
        /// Resolves the ID to its text and writes both previous fields when predefined values are
        /// enabled; UpdateValueChanged runs in both modes, so the changed state is refreshed even
        /// when text mode ignores the ID.
        /// </summary>
        public string PreviousValueID
        {
            get { return _PreviousValueID; }
            set
            {
                if (PredefinedValues.IsEnabled)
                {
                    string value_id, new_value;
                    PredefinedValues.ValidateByIndices(out value_id, out new_value, value);
                    _PreviousValueID = value_id;
                    _PreviousValue = new_value;
                }

                UpdateValueChanged();
            }
        }
        /// <summary>
        /// In multi-select mode the joined ID string is split with SplitIndices before being passed
        /// on; in text mode assignments are ignored.
        /// </summary>
        public string ValueID
        {
            get 
            {
                return _ValueID; 
            }
            set
            {
                if (PredefinedValues.IsEnabled)
                {
                    if (PredefinedValues.IsMultiselect)
                        BindingProxyValue = PredefinedValues.SplitIndices(value);
                    else
                        BindingProxyValue = value;
                }
            }
        }
        public bool IsComboBox
        {
            get { return PredefinedValues.IsEnabled; }
        }
        public bool IsMultiselect
        {
            // The multi-select flag lives on the PredefinedValues collection, so loading a
            // definition that replaces the collection also replaces this flag.
            get { return PredefinedValues.Multiselect; }
            set { PredefinedValues.Multiselect = value; }
        }
        public bool IsEditable
        {
            get { return _PredefinedValues.IsEditable; }
        }
        public bool IsCheckedComboBox
        {
            get { return IsComboBox && IsMultiselect; }   
        }
        public bool IsLookupComboBox
        {
            get { return IsComboBox && !IsMultiselect; }
        }

        /// <summary>
        /// A link counts only when it is also read-only; an editable property with a link type is
        /// not treated as a link by accept, restore or comparison.
        /// </summary>
        public bool IsLink
        {
            get { return LinkType != LinkType.None && IsReadOnly; }
        }
        #endregion //'Properties'

        /// <summary>
        /// Returns true for both single and multi-select combo boxes and false for text and link
        /// modes.
        /// </summary>
        public override bool IsEditorValueImmediateCommitRequired
        {
            get { return IsComboBox; }
        }

        #region 'Unofficial API'
        protected override void OnRestoreValue()
        {
            // Runs when a restore is possible or the value is marked changed; text mode defers to
            // the base class.
            if (CanRestoreValue || IsValueChanged)
            {
                if (PredefinedValues.IsEnabled)
                {
                    // If the stored previous ID still names an item, that item is selected
                    // directly and the previous pair is then refreshed from the value that
                    // results.
                    if (PredefinedValues.GetById(PreviousValueID) != null)
                    {
                        BindingProxyValue = PreviousValueID;
                        PreviousValue = Value;
                        PreviousValueID = ValueID;
                    }
                    else
                    {
                        // Otherwise the previous text goes through the Value setter to be matched
                        // again, and the previous ID is copied from whatever ID that produced.
                        Value = PreviousValue;
                        PreviousValueID = ValueID;
                    }
                    UpdateValueChanged();
                }
                else
                {
                    base.OnRestoreValue();
                }
                // A restored value counts as validated, whichever branch ran.
                _ValueValidationStatus = EValidationStatus.eSucceeded;
            }
        }
        protected override void OnAcceptValue()
        {
            // Accepting copies the current value into the previous pair, so afterwards the ID
            // comparison in CanAcceptValue finds no difference whenever an ID is selected.
            if (CanAcceptValue || IsValueChanged)
            {
                if (PredefinedValues.IsEnabled)
                {
                    // The ID has to be copied last, because the PreviousValue setter overwrites
                    // _PreviousValueID with the ID it matches from the text.
                    PreviousValue = Value;
                    PreviousValueID = ValueID;
                    UpdateValueChanged();
                }
                else
                {
                    base.OnAcceptValue();
                }
            }
        }

        /// <summary>
        /// A newly entered text is passed to SetExtraValue unless the property is mandatory and the
        /// text is empty; it is not selected here.
        /// </summary>
        public void ProcessNewValue(string newValue)
        {
            if (!IsMandatory || !string.IsNullOrEmpty(newValue))
                PredefinedValues.SetExtraValue(newValue);
        }

        /// <summary>
        /// The click is traced when event tracing is on, with the link type and the current text as
        /// its target, and is then passed on to the document.
        /// </summary>
        internal void DoLinkClick()
        {
            if (Document.EventTrace != null)
                Document.EventTrace.ReportEvent(this, "OnLinkClicked", "Type: '{0}', Uri: '{1}'", LinkType, Value);
            Document.OnStringPropertyLinkClicked(this);
        }

        /// <summary>
        /// Validation sees display text rather than IDs: an ID sequence is mapped to its joined
        /// texts and a single ID string to GetValuesByIndices' result, while text mode passes the
        /// value through unchanged.
        /// </summary>
        public override object TranslateValueForValidation(object value)
        {
            if (PredefinedValues.IsEnabled)
            {
                if (value is IEnumerable<object>)
                {
                    List<string> value_ids, values;
                    PredefinedValues.ValidateByIndices(out value_ids, out values, value as IEnumerable<object>, false, true);
                    value = PredefinedValues.JoinValues(values);
                }
                else
                {
                    value = PredefinedValues.GetValuesByIndices(value as string);
                }
            }
            return value;

        }
        #endregion //'Unofficial API'

        protected internal override void OnRestoreDefaultValue()
        {
            // A default ID wins over the default text, so the item is selected by ID; with neither
            // set, the current value is left alone.
            if (DefaultValueID != null)
            {
                ValueID = DefaultValueID;
            }
            else if (DefaultValue != null)
            {
                Value = DefaultValue;
            }    
        }

        #region 'Serialization/Deserialization'

        /// <summary>
        /// XML names for the default and reference ID elements, each storing its ID in a Value
        /// attribute.
        /// </summary>
        internal static class DefinitionXML
        {
            public static readonly string
                Attribute_Value = "Value",

                Element_DefaultValueID = "DefaultValueID",
                Element_ReferenceValueID = "ReferenceValueID";
        }
        /// <summary>
        /// Names used in saved content: a single selection is written as attributes on the property
        /// element, a multi-selection as Item child elements under MultiselectValues.
        /// </summary>
        internal static class ContentXML
        {
            public static readonly string
                Element_MultiselectValues = "MultiselectValues",
                Element_MultiselectValuesItem = "Item",

                Attribute_ValueID = "ValueID",
                Attribute_Value = "Value",
                Attribute_ValueLang = "ValueLang",
                Attribute_UserData = "UserData";
        }
        /// <summary>
        /// Attribute names for the editor settings written by OnSerializeDefinitionSettings and
        /// read back by OnDeserializeDefinitionSettings.
        /// </summary>
        internal static class StringPropertyDefinitionXML
        {
            public static readonly string
                Attribute_LinkType = "Link",
                Attribute_Mask = "Mask",
                Attribute_MaxLength = "MaxLength",
                Attribute_ShowPopupDescription = "ShowPopupDescription",
                Attribute_ShowPopupIndicator = "ShowPopupIndicator",
                Attribute_ShowPopupHeaders = "ShowPopupHeaders";
        }

        /// <summary>
        /// After the base call, only non-empty default and reference IDs are written, each as its
        /// own child element.
        /// </summary>
        protected internal override void OnSerializeDefinitionValues(ref XmlElement element)
        {
            base.OnSerializeDefinitionValues(ref element);

            if (!string.IsNullOrEmpty(_DefaultValueID))
            {
                element.CreateSerialized(DefinitionXML.Element_DefaultValueID).
                    XSetAttribute(DefinitionXML.Attribute_Value, _DefaultValueID);
            }
            if (!string.IsNullOrEmpty(_ReferenceValueID))
            {
                element.CreateSerialized(DefinitionXML.Element_ReferenceValueID).
                        XSetAttribute(DefinitionXML.Attribute_Value, _ReferenceValueID);
            }
        }
        /// <summary>
        /// The predefined item list is written as a nested element only when CanBeSerialized allows
        /// it.
        /// </summary>
        internal override void OnSerializeDefinition(ref XmlElement element)
        {
            base.OnSerializeDefinition(ref element);

            if (_PredefinedValues.CanBeSerialized)
            {
                XmlElement serialized = element.CreateSerialized(PredefinedValues.XmlDefinition.ElementName);
                _PredefinedValues.OnSerialize(ref serialized);
            }
        }
        protected internal override void OnDeserializeDefinitionValues(ref XmlElement element)
        {
            // The IDs are read first; then, with predefined values enabled, each default and
            // reference pair is rebuilt so ID and text agree: an ID, when present, decides the
            // text, otherwise the text is matched to an ID.
            base.OnDeserializeDefinitionValues(ref element);

            XmlElement defaultValueIDElement = element[DefinitionXML.Element_DefaultValueID];
            if (defaultValueIDElement != null)
            {
                XmlAttribute defaultValueAttribute = defaultValueIDElement.Attributes[DefinitionXML.Attribute_Value];
                if (defaultValueAttribute != null)
                {
                    _DefaultValueID = defaultValueAttribute.Value;
                }
            }
            XmlElement referenceValueIDElement = element[DefinitionXML.Element_ReferenceValueID];
            if (referenceValueIDElement != null)
            {
                XmlAttribute referenceValueAttribute = referenceValueIDElement.Attributes[DefinitionXML.Attribute_Value];
                if (referenceValueAttribute != null)
                {
                    _ReferenceValueID = referenceValueAttribute.Value;
                }
            }

            if (PredefinedValues.IsEnabled)
            {
                //Compete default/reference values - according to ValueID takes same value as contains
                string value_id = null;
                string value = null;

                // Validate the default value by value ID or the value
                if (_DefaultValueID != null)
                {
                    PredefinedValues.ValidateByIndices(out value_id, out value, _DefaultValueID);
                }
                else if (_DefaultValue != null)
                {
                    PredefinedValues.ValidateByMultilanguageValues(out value_id, out value, _DefaultValue, true, true);
                }

                // Both fields are overwritten from the validation results, so an unmatched ID or
                // text leaves whatever the validator returned, and a pair with neither stays null.
                _DefaultValueID = value_id;
                _DefaultValue = value;


                // Without this reset the reference pair would inherit the default pair's results
                // when it has neither ID nor text.
                value_id = value = null;

                // Validate the reference value by value ID or the value
                if (_ReferenceValueID != null)
                {
                    PredefinedValues.ValidateByIndices(out value_id, out value, _ReferenceValueID);
                }
                else if (_ReferenceValue != null)
                {
                    PredefinedValues.ValidateByMultilanguageValues(out value_id, out value, _ReferenceValue, true, true);
                }

                _ReferenceValueID = value_id;
                _ReferenceValue = value;
            }
        }
        internal override void OnDeserializeDefinition(ref XmlElement element)
        {
            // The collection is replaced before base.OnDeserializeDefinition runs; without the
            // element the collection created in the constructor is kept.
            XmlElement predefinedValuesElement = element[PredefinedValues.XmlDefinition.ElementName];
            if (predefinedValuesElement != null)
            {
                _PredefinedValues = new PredefinedValues(this) { Owner = this };
                _PredefinedValues.OnDeserialize(ref predefinedValuesElement);
            }
            base.OnDeserializeDefinition(ref element);
        }

        /// <summary>
        /// After the base restores the previous value, the previous ID is reset from the reference
        /// ID, which with predefined values also refreshes the previous text.
        /// </summary>
        protected internal override void OnRestorePreviousValue()
        {
            base.OnRestorePreviousValue();
            PreviousValueID = ReferenceValueID;
        }

        internal override void OnSerializeContent(ref XmlElement element)
        {
            if (PredefinedValues.IsEnabled)
            {
                // A multi-selection splits the joined ValueID on ", " and writes one Item per
                // collection entry whose Id is among the parts, in collection order; when
                // splitting leaves no IDs, empty attributes are written instead.
                if (IsMultiselect &&
                    !string.IsNullOrWhiteSpace(ValueID))
                {
                    string[] ids = ValueID.Split(new string[] { ", " }, StringSplitOptions.RemoveEmptyEntries);
                    if (ids.Length > 0)
                    {
                        XmlElement multiselectContainer = element.CreateSerialized(ContentXML.Element_MultiselectValues);

                        foreach (PredefinedValue item in PredefinedValues)
                        {
                            if (ids.Contains(item.Id))
                            {
                                XmlElement itemElement = multiselectContainer.CreateSerialized(ContentXML.Element_MultiselectValuesItem);
                                itemElement.XSetAttribute(ContentXML.Attribute_Value, item.LocalizedValue);
                                itemElement.XSetAttribute(ContentXML.Attribute_ValueID, item.Id);
                                itemElement.XSetAttribute(ContentXML.Attribute_ValueLang, item.CurrentCultureID.SerializableName);
                                itemElement.XSetAttribute(ContentXML.Attribute_UserData, item.DefinitionUserData);
                            }
                        }
                    }
                    else
                    {
                        element.XSetAttribute(ContentXML.Attribute_Value, string.Empty);
                        element.XSetAttribute(ContentXML.Attribute_ValueID, string.Empty);
                        element.XSetAttribute(ContentXML.Attribute_ValueLang, string.Empty);
                        element.XSetAttribute(ContentXML.Attribute_UserData, string.Empty);
                    }
                }
                else if (!string.IsNullOrWhiteSpace(ValueID))
                {
                    // A single selection always writes the text; an external item gets an empty ID
                    // and language, so only its text is stored and the loader takes its text path.
                    element.XSetAttribute(ContentXML.Attribute_Value, Value);

                    PredefinedValue item = PredefinedValues.GetByIndex(ValueID);
                    // An ID with no matching item writes the text alone, with no ID or language
                    // attributes.
                    if (item != null)
                    {
                        if (item.IsExternal)
                        {
                            element.XSetAttribute(ContentXML.Attribute_ValueID, string.Empty);
                            element.XSetAttribute(ContentXML.Attribute_ValueLang, string.Empty);
                        }
                        else
                        {
                            element.XSetAttribute(ContentXML.Attribute_ValueID, item.Id);
                            element.XSetAttribute(ContentXML.Attribute_ValueLang, item.CurrentCultureID.SerializableName);
                        }
                    }
                }
                else
                {
                    // No selection writes empty attributes; UserData is still written below when
                    // set.
                    element.XSetAttribute(ContentXML.Attribute_Value, string.Empty);
                    element.XSetAttribute(ContentXML.Attribute_ValueID, string.Empty);
                    element.XSetAttribute(ContentXML.Attribute_ValueLang, string.Empty);
                }

                // UserData uses PropertyBase's attribute name rather than
                // ContentXML.Attribute_UserData and is written in every predefined-values case.
                if (UserData != null)
                {
                    element.XSetAttribute(PropertyBase.XmlValues.Attribute_UserData, UserData);
                }
            }
            else
            {
                base.OnSerializeContent(ref element);
            }
        }
        internal override void OnDeserializeContent(ref XmlElement element)
        {
            bool isValueIsLoaded = false;
            if (PredefinedValues.IsEnabled)
            {
                // Each Item contributes its stored ID and, when its text matches an item, that
                // item's ID as well; duplicates are dropped and the joined list is validated once
                // before selection.
                if (IsMultiselect)
                {
                    XmlElement multiselectContainer = element[ContentXML.Element_MultiselectValues];
                    if (multiselectContainer != null)
                    {
                        string value_id = null;
                        string value = null;

                        var itemIDs = new List<string>();

                        foreach (var childNode in multiselectContainer)
                        {
                            XmlElement itemElement = childNode as XmlElement;
                            if (itemElement != null)
                            {
                                var itemValueID = itemElement.XGetAttribute(ContentXML.Attribute_ValueID);
                                var itemValue = itemElement.XGetAttribute(ContentXML.Attribute_Value);
                                var itemUserData = itemElement.XGetAttribute(ContentXML.Attribute_UserData);

                                // Stored user data is put back on the item found first by ID, else
                                // by its Value; data for an item matching neither is dropped.
                                if (!string.IsNullOrEmpty(itemUserData))
                                {
                                    if (!string.IsNullOrEmpty(itemValueID) && PredefinedValues.Any(x => x.Id == itemValueID))
                                    {
                                        PredefinedValues.GetById(itemValueID).UserData = itemUserData;
                                    }
                                    else if (!string.IsNullOrEmpty(itemValue) && PredefinedValues.Any(x => x.Value == itemValue))
                                    {
                                        PredefinedValues.GetByValue(itemValue).UserData = itemUserData;
                                    }
                                }
                                
                                if (!string.IsNullOrWhiteSpace(itemValueID))
                                {
                                    itemIDs.Add(itemValueID);
                                }
                                if (!string.IsNullOrWhiteSpace(itemValue))
                                {
                                    PredefinedValues.ValidateByMultilanguageValues(out value_id, out value, itemValue, true, false);
                                    if (!string.IsNullOrWhiteSpace(value_id))
                                        itemIDs.Add(value_id);
                                }
                            }
                        }
                        value_id = value = null;
                        string loadedValueIDs = PredefinedValues.JoinIndices(itemIDs.Distinct());

                        if (Document.EventTrace != null)
                            Document.EventTrace.ReportMessage(this, "Multiselect: loaded indices: '{0}'", loadedValueIDs);

                        // Only IDs that survive validation are selected; if none survive the
                        // current selection is kept, but OnValueChanged still runs.
                        PredefinedValues.ValidateByIndices(out value_id, out value, loadedValueIDs);

                        if (!string.IsNullOrWhiteSpace(value_id))
                        {
                            ValueID = value_id;
                            isValueIsLoaded = true;
                        }
                        OnValueChanged(true, true, true, true);
                    }
                }
                else
                {
                    // An ID attribute is used only if ValidateByIndices resolves it; when it is
                    // missing, blank or unresolved, the stored text is matched against item texts
                    // instead.
                    bool tryUseStringValue = true;
                    XmlAttribute valueIDAttribute = element.Attributes[ContentXML.Attribute_ValueID];
                    if (valueIDAttribute != null &&
                        !string.IsNullOrWhiteSpace(valueIDAttribute.Value))
                    {
                        string tmp1 = null;
                        string tmp2 = null;
                        PredefinedValues.ValidateByIndices(out tmp1, out tmp2, valueIDAttribute.Value, true, false);
                        if (!string.IsNullOrWhiteSpace(tmp1))
                        {
                            ValueID = valueIDAttribute.Value;
                            isValueIsLoaded = true;
                            tryUseStringValue = false;
                        }
                    }
                    if (tryUseStringValue)
                    {
                        var storedValue = element.XGetAttribute(ContentXML.Attribute_Value);
                        string valueID = null;
                        string value = null;
                        PredefinedValues.ValidateByMultilanguageValues(out valueID, out value, storedValue, true, false);
                        // A text that matches no item is kept only in an editable list, through
                        // SetExtraValue; in a fixed list nothing is selected.
                        if (string.IsNullOrWhiteSpace(valueID))
                        {
                            if (PredefinedValues.IsEditable)
                            {
                                PredefinedValue extraValue = PredefinedValues.SetExtraValue(storedValue);
                                if (extraValue != null)
                                {
                                    ValueID = extraValue.Id;
                                    isValueIsLoaded = true;
                                }
                                if (Document.EventTrace != null)
                                    Document.EventTrace.ReportMessage(this, "Loaded extra value: Value: '{0}'", Value);
                            }
                        }
                        else
                        {
                            if (Document.EventTrace != null)
                                Document.EventTrace.ReportMessage(this, "Load value ID: '{0}'", valueID);
                            ValueID = valueID;
                            isValueIsLoaded = true;
                        }
                    }

                    //user data
                    XmlAttribute userDataAttribute = element.Attributes[PropertyBase.XmlValues.Attribute_UserData];
                    if (userDataAttribute != null)
                    {
                        UserData = userDataAttribute.Value;
                    }

                    // Previous fields still null after loading are seeded from the reference pair,
                    // or from the loaded value when there is no reference; this seeding happens
                    // only in single-select mode.
                    if (_PreviousValue == null)
                    {
                        if (ReferenceValue != null)
                            _PreviousValue = ReferenceValue;
                        else
                            _PreviousValue = Value;
                    }
                    if (_PreviousValueID == null)
                    {
                        if (ReferenceValueID != null)
                            _PreviousValueID = ReferenceValueID;
                        else
                            _PreviousValueID = ValueID;
                    }
                    
                    OnValueChanged(true, true, true, true);
                }
                // Tracing reports whether any branch selected a value; in multi-select mode
                // without a MultiselectValues element nothing is loaded and no change notification
                // is raised.
                if (Document.EventTrace != null)
                {
                    if (isValueIsLoaded)
                    {
                        Document.EventTrace.ReportEvent(this, "OnValueLoaded", "Value loaded: '{0}'", _Value);
                    }
                    else
                    {
                        Document.EventTrace.ReportEvent(this, "OnValueLoaded", "No value loaded");
                    }
                }
            }
            else
            {
                base.OnDeserializeContent(ref element);
            }
        }

        /// <summary>
        /// Settings are written for every string property, whatever its mode.
        /// </summary>
        internal override bool CanSerializeDefinitionSettings
        {
            get
            {
                return true;
            }
        }

        internal static readonly int DefaultMaxLength;

        /// <summary>
        /// Link type and mask are written only when set away from their defaults and MaxLength only
        /// when above DefaultMaxLength, while the three popup settings are always written, Auto
        /// included.
        /// </summary>
        internal override void OnSerializeDefinitionSettings(ref XmlElement element)
        {
            base.OnSerializeDefinitionSettings(ref element);

            if (LinkType != LinkType.None)
            {
                element.XSetAttribute(StringPropertyDefinitionXML.Attribute_LinkType, LinkType.ToString());
            }
            if (Mask != DefaultMaskValue && Mask != null)
            {
                element.XSetAttribute(StringPropertyDefinitionXML.Attribute_Mask, Mask);
            }
            if (MaxLength > DefaultMaxLength)
            {
                element.XSetAttribute(StringPropertyDefinitionXML.Attribute_MaxLength, MaxLength);
            }

            element.XSetAttribute(StringPropertyDefinitionXML.Attribute_ShowPopupDescription, ShowPopupDescription);
            element.XSetAttribute(StringPropertyDefinitionXML.Attribute_ShowPopupHeaders, ShowPopupHeaders);
            element.XSetAttribute(StringPropertyDefinitionXML.Attribute_ShowPopupIndicator, ShowPopupIndicator);
        }
        /// <summary>
        /// Missing or unparseable attributes fall back to LinkType.None, a null mask,
        /// DefaultMaxLength and Auto for the popup flags; all go through the public setters, so
        /// each raises its change notification.
        /// </summary>
        internal override void OnDeserializeDefinitionSettings(ref XmlElement element)
        {
            base.OnDeserializeDefinitionSettings(ref element);

            LinkType linkType;
            if (!Enum.TryParse<LinkType>(element.XGetAttribute(StringPropertyDefinitionXML.Attribute_LinkType), out linkType))
                linkType = LinkType.None;
            LinkType = linkType;
            Mask = element.XGetAttribute(StringPropertyDefinitionXML.Attribute_Mask, (string)null);
            MaxLength = element.XGetAttribute(StringPropertyDefinitionXML.Attribute_MaxLength, DefaultMaxLength);
            ShowPopupDescription = element.XGetAttribute(StringPropertyDefinitionXML.Attribute_ShowPopupDescription, AutoBoolean.Auto);
            ShowPopupHeaders = element.XGetAttribute(StringPropertyDefinitionXML.Attribute_ShowPopupHeaders, AutoBoolean.Auto);
            ShowPopupIndicator = element.XGetAttribute(StringPropertyDefinitionXML.Attribute_ShowPopupIndicator, AutoBoolean.Auto);
        }
        #endregion

        /// <summary>
        /// Stored text is the value itself in both directions, so this conversion cannot fail.
        /// </summary>
        protected override string ConvertValueFromString(string value)
        {
            return value;
        }
        protected override string ConvertValueToString(string value)
        {
            return value;
        }

        /// <summary>
        /// A read-only link never reports differences; otherwise the tuple holds whether the value
        /// differs from the previous value and from the reference value.
        /// </summary>
        public override PropertyTuple CompareValues()
        {
            if (IsLink)
            {
                return Tuple.Create(false, false);
            }
            return Tuple.Create(CompareValueToPreviousValue(), CompareValueToReferenceValue());
        }
        /// <summary>
        /// An ID mismatch decides when predefined values are on and a previous ID exists, e.g.
        /// previous "A" with no selection compares "A" to "" and returns true; equal IDs fall
        /// through to a text comparison, where a null current text counts as empty.
        /// </summary>
        private bool CompareValueToPreviousValue()
        {
            if (PredefinedValues.IsEnabled && !string.IsNullOrEmpty(PreviousValueID))
            {
                var refID = PreviousValueID;
                var valueID = ValueID ?? String.Empty;
                if (refID != valueID)
                {
                    return true;
                }
            }
            if (PreviousValue != null)
            {
                var refValue = PreviousValue;
                var value = Value ?? String.Empty;

                return !refValue.Equals(value);
            }
            return false;
        }
        /// <summary>
        /// Same rules against the reference pair; with neither a reference ID nor reference text,
        /// the value never counts as differing.
        /// </summary>
        private bool CompareValueToReferenceValue()
        {
            if (PredefinedValues.IsEnabled && !string.IsNullOrEmpty(ReferenceValueID))
            {
                var refID = ReferenceValueID;
                var valueID = ValueID ?? String.Empty;
                if (refID != valueID)
                {
                    return true;
                }
            }
            if (ReferenceValue != null)
            {
                var refValue = ReferenceValue;
                var value = Value ?? String.Empty;
                return refValue != value;
            }
            return false;
        }

        #region 'Settings'
        private AutoBoolean _ShowPopupDescription = AutoBoolean.Auto;
        public bool ActualShowPopupDescription { get; private set; }
        /// <summary>
        /// With Auto the effective flag is computed from PredefinedValues when the setting is
        /// assigned, not on each read.
        /// </summary>
        public AutoBoolean ShowPopupDescription
        {
            get { return _ShowPopupDescription; }
            set
            {
                _ShowPopupDescription = value;
                if (value == AutoBoolean.Auto)
                {
                    ActualShowPopupDescription = PredefinedValues.GetCanShowDescriptions();
                }
                else
                {
                    ActualShowPopupDescription = (value == AutoBoolean.True);
                }
                RaisePropertyChanged("ShowPopupDescription");
                RaisePropertyChanged(() => ActualShowPopupDescription);
            }
        }

        private AutoBoolean _ShowPopupHeaders = AutoBoolean.Auto;
        /// <summary>
        /// Headers are shown unless explicitly False, so Auto behaves like True; the effective
        /// value is computed on every read.
        /// </summary>
        public bool ActualShowPopupHeaders
        {
            get
            {
                return ShowPopupHeaders != AutoBoolean.False;
            }
        }
        public AutoBoolean ShowPopupHeaders
        {
            get { return _ShowPopupHeaders; }
            set
            {
                _ShowPopupHeaders = value;
                RaisePropertyChanged("ShowPopupHeaders");
                RaisePropertyChanged(() => ActualShowPopupHeaders);
            }
        }

        private AutoBoolean _ShowPopupIndicator = AutoBoolean.Auto;
        public bool ActualShowPopupIndicator
        {
            get
            {
                return ShowPopupIndicator != AutoBoolean.False;
            }
        }
        /// <summary>
        /// The setter also notifies ActualShowPopupIndicator, which is derived from this value on
        /// read; like headers, Auto shows the indicator.
        /// </summary>
        public AutoBoolean ShowPopupIndicator
        {
            get { return _ShowPopupIndicator; }
            set
            {
                _ShowPopupIndicator = value;
                RaisePropertyChanged("ShowPopupIndicator");
                RaisePropertyChanged(() => ActualShowPopupIndicator);
            }
        }
        #endregion //'Settings'

        #region 'Fields'
        private string _Mask = DefaultMaskValue;
        private int _MaxLength = DefaultMaxLength;
        private string _ReferenceValueID;
        private string _DefaultValueID;
        /// <summary>
        /// Holds one ID, or for a multi-selection the IDs joined by JoinIndices; OnSerializeContent
        /// splits it again on ", ".
        /// </summary>
        private string _ValueID;
        private string _PreviousValueID;
        /// <summary>
        /// Replaced as a whole by OnDeserializeDefinition when the definition contains a
        /// predefined-values element.
        /// </summary>
        private PredefinedValues _PredefinedValues;
        private LinkType _LinkType;
        #endregion //'Fields'


        // translations
        protected internal override void TranslateProperty(TranslateStringEventHandler handler)
        {
            // After the base property texts, each translatable item is offered to the handler
            // twice, for its Value and its Description, keyed by this property's Id, its group and
            // the item Id; a string is replaced only when InvokeTranslateStringHandler returns
            // true.
            base.TranslateProperty(handler);
            foreach (PredefinedValue pv in PredefinedValues)
            {
                if (pv.IsTranslatable)
                {
                    string bace_value = pv.Value;
                    string bace_value_description = pv.Description;

                    TranslateStringEventArgs args = null;

                    args = new TranslateStringEventArgs(this.Id, base.GroupId, pv.Id, TranslationStringType.Value, bace_value);
                    if (InvokeTranslateStringHandler(handler, args))
                    {
                        pv.Value = args.Value;
                    }

                    args = new TranslateStringEventArgs(this.Id, base.GroupId, pv.Id, TranslationStringType.ValueDescription, bace_value_description);
                    if (InvokeTranslateStringHandler(handler, args))
                    {
                        pv.Description = args.Value;
                    }
                }
            }
        }
    }
}
