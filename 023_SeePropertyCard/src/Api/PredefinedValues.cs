/*
 * Holds the fixed choices of a string property and converts between the texts a user sees and the
 * item ids stored as the property value. PredefinedValue holds one choice with its neutral text
 * and its per-culture texts. The PredefinedValues collection stamps its CultureID on each item it
 * inserts, so LocalizedValue follows the list's culture. The Validate methods split input at ", "
 * when the list is multiselect, look up each piece by text or id, drop repeats and join the found
 * ids and values again. A free-typed entry lives in one external item, which serialization leaves
 * out.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using SeePropertyCard.Api.Extensions;

namespace SeePropertyCard.Api
{
    /// <summary>
    /// One entry of a string property's list of predefined values. Value and Description are the
    /// culture-neutral texts; MultilanguagePresentation holds them per presentation culture.
    /// </summary>
    public class PredefinedValue
    {
        /// <summary>
        /// Element and attribute names shared by OnSerialize and OnDeserialize; changing one breaks
        /// reading of already written definitions.
        /// </summary>
        internal static class XmlDefinition
        {
            public static readonly string ElementName = "PredefinedValue";
            public static readonly string Attribute_Id = "Id";
            public static readonly string Attribute_Value = "Value";
            public static readonly string Attribute_Description = "Description";
            public static readonly string Attribute_UserData = "UserData";
        }

        /// <summary>
        /// Id is the key joined into the property value; GetById compares it with exact,
        /// case-sensitive string equality and returns the first match if ids repeat.
        /// </summary>
        public string Id { get; set; }
        public string Value { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// DefinitionUserData is what travels as the UserData attribute; the UserData property is
        /// not touched by this class's serialization.
        /// </summary>
        public string DefinitionUserData { get; set; }
        public string UserData { get; set; }

        /// <summary>
        /// An external item holds the free-typed entry of an editable list; it is never part of
        /// the definition.
        /// </summary>
        public bool IsExternal { get; internal set; }

        /// <summary>
        /// OnDeserialize leaves this null rather than empty when no language entry is found, so
        /// null and an empty collection both mean "no translations".
        /// </summary>
        public MultilanguageValues MultilanguagePresentation { get; set; }

        /// <summary>
        /// Set by the owning PredefinedValues on insert and whenever its CultureID changes, so all
        /// items of one list share one culture.
        /// </summary>
        public CultureID CurrentCultureID { get; internal set; }

        /// <summary>
        /// True only for a definition item with no per-culture texts yet; the external item is
        /// never translatable.
        /// </summary>
        public bool IsTranslatable
        {
            get { return !IsExternal && (MultilanguagePresentation == null || MultilanguagePresentation.Count == 0); }
        }

        /// <summary>
        /// The value in CurrentCultureID, else the culture-neutral value.
        /// </summary>
        public string LocalizedValue
        {
            get
            {
                // The first entry whose Language equals CurrentCultureID wins. With entries for
                // two cultures and the list set to one of them, that entry's Value is returned
                // even if it is empty; with a third culture, the neutral Value.
                MultilanguageValue item = MultilanguagePresentation?.FirstOrDefault(v => v.Language == CurrentCultureID);
                return item != null ? item.Value : Value;
            }
        }

        public string LocalizedDescription
        {
            get
            {
                // Same lookup as LocalizedValue; the neutral Description is used only when no
                // entry for the culture exists, so an entry with no description gives that entry's
                // empty or null text.
                MultilanguageValue item = MultilanguagePresentation?.FirstOrDefault(v => v.Language == CurrentCultureID);
                return item != null ? item.Description : Description;
            }
        }

        /// <summary>
        /// True when text equals the value in any language.
        /// </summary>
        internal bool MatchesValue(string text)
        {
            // Checks the neutral text, then the current culture's text, then every language, so a
            // text typed in one culture still finds the item while the list shows another.
            if (text == Value || text == LocalizedValue)
                return true;
            return MultilanguagePresentation != null && MultilanguagePresentation.Any(i => i.Value == text);
        }

        public override string ToString()
        {
            // String conversion shows the text in the list's culture, not the neutral one.
            return LocalizedValue;
        }

        internal void OnSerialize(ref XmlElement element)
        {
            // Id and Value are always written; an empty Description is passed as null so it is
            // treated like a missing one.
            element.XSetAttribute(XmlDefinition.Attribute_Id, Id);
            element.XSetAttribute(XmlDefinition.Attribute_Value, Value);
            element.XSetAttributeOptional(XmlDefinition.Attribute_Description, string.IsNullOrEmpty(Description) ? null : Description);
            element.XSetAttributeOptional(XmlDefinition.Attribute_UserData, DefinitionUserData);
            // The presentation element is written only with at least one language entry, which
            // matches how OnDeserialize resets an empty one to null.
            if (MultilanguagePresentation != null && MultilanguagePresentation.Count > 0)
            {
                XmlElement presentation = element.CreateSerialized(PropertyBase.DefinitionXML.Element_MultilanguagePresentation);
                foreach (MultilanguageValue item in MultilanguagePresentation)
                {
                    XmlElement language = presentation.CreateSerialized(PropertyBase.DefinitionXML.Element_MultilanguagePresentation_Language);
                    language.XSetAttribute(PropertyBase.DefinitionXML.Attribute_MultilanguagePresentation_LanguageId, item.Language.SerializableName);
                    language.XSetAttribute(PropertyBase.DefinitionXML.Attribute_MultilanguagePresentation_Name, item.Value);
                    language.XSetAttribute(PropertyBase.DefinitionXML.Attribute_MultilanguagePresentation_Description, item.Description);
                }
            }
        }

        internal void OnDeserialize(ref XmlElement element)
        {
            Id = element.XGetAttribute(XmlDefinition.Attribute_Id);
            Value = element.XGetAttribute(XmlDefinition.Attribute_Value);
            Description = element.XGetAttribute(XmlDefinition.Attribute_Description);
            DefinitionUserData = element.XGetAttribute(XmlDefinition.Attribute_UserData);
            // The XmlNode indexer returns the first child element of that name, so only one
            // presentation block is read.
            XmlElement presentation = element[PropertyBase.DefinitionXML.Element_MultilanguagePresentation];
            if (presentation != null)
            {
                MultilanguagePresentation = new MultilanguageValues();
                // Text, comment and differently named child nodes are skipped.
                foreach (object o in presentation)
                {
                    XmlElement language = o as XmlElement;
                    if (language == null || language.Name != PropertyBase.DefinitionXML.Element_MultilanguagePresentation_Language)
                        continue;
                    MultilanguagePresentation.Add(new CultureID(language.XGetAttribute(PropertyBase.DefinitionXML.Attribute_MultilanguagePresentation_LanguageId)),
                        language.XGetAttribute(PropertyBase.DefinitionXML.Attribute_MultilanguagePresentation_Name),
                        language.XGetAttribute(PropertyBase.DefinitionXML.Attribute_MultilanguagePresentation_Description));
                }
                // Resetting to null keeps IsTranslatable true for an item whose presentation block
                // held no language entries.
                if (MultilanguagePresentation.Count == 0)
                    MultilanguagePresentation = null;
            }
        }
    }

    /// <summary>
    /// The predefined values of a string property. A non-empty list turns the property into a
    /// combo box: its value is then an item Id (ValueID) and the item's text. Several ids or
    /// values are joined with ", ". In an editable list, text that matches no item becomes the
    /// single external item.
    /// </summary>
    public class PredefinedValues : ObservableCollection<PredefinedValue>
    {
        public static class XmlDefinition
        {
            public static readonly string ElementName = "PredefinedValues";
            public static readonly string Attribute_Editable = "Editable";
            public static readonly string Attribute_Multiselect = "Multiselect";
        }

        /// <summary>
        /// Used both to join and to split. Splitting needs the comma followed by a space: "a, b"
        /// gives two pieces, "a,b" stays one.
        /// </summary>
        internal static readonly string Separator = ", ";
        /// <summary>
        /// The fixed id of the external item; SetExtraValue reuses the existing external item, so
        /// it creates at most one.
        /// </summary>
        internal static readonly string ExternalValueId = "#External";

        /// <summary>
        /// Starts at CultureID.Default and is copied onto each item by InsertItem.
        /// </summary>
        private CultureID _CultureID = CultureID.Default;

        internal PredefinedValues(StringProperty owner)
        {
            Owner = owner;
        }

        public StringProperty Owner { get; internal set; }

        /// <summary>
        /// Only ValidateByValues reads this, and only for a single-select list.
        /// </summary>
        public bool IsEditable { get; set; }

        public bool Multiselect { get; set; }

        public bool IsMultiselect { get { return Multiselect; } }

        /// <summary>
        /// True when the list holds any value of the definition.
        /// </summary>
        public bool IsEnabled { get { return this.Any(v => !v.IsExternal); } }

        /// <summary>
        /// A list that holds nothing but the external item is not written.
        /// </summary>
        public bool CanBeSerialized { get { return IsEnabled; } }

        /// <summary>
        /// The culture the items show their values in.
        /// </summary>
        public CultureID CultureID
        {
            get { return _CultureID; }
            set
            {
                // Existing items get the new culture here; items added later get it in InsertItem.
                _CultureID = value;
                foreach (PredefinedValue item in this)
                    item.CurrentCultureID = value;
            }
        }

        protected override void InsertItem(int index, PredefinedValue item)
        {
            // Add, Insert and OnDeserialize all pass through here, so every added item shows the
            // list's current culture.
            item.CurrentCultureID = _CultureID;
            base.InsertItem(index, item);
        }

        public PredefinedValue Add(string id, string value, string description = null)
        {
            // Ids are not checked for uniqueness; with a repeated id, GetById finds the first
            // item.
            PredefinedValue item = new PredefinedValue() { Id = id, Value = value, Description = description };
            Add(item);
            return item;
        }

        public PredefinedValue GetById(string id)
        {
            if (id == null)
                return null;
            return this.FirstOrDefault(v => v.Id == id);
        }

        /// <summary>
        /// Looks up by Id exactly like GetById; the string is an id, not a position.
        /// </summary>
        public PredefinedValue GetByIndex(string id)
        {
            return GetById(id);
        }

        public PredefinedValue GetByValue(string value)
        {
            if (value == null)
                return null;
            // Definition items win over the external item, and the external one matches only on
            // its neutral Value. If the external item holds "X" and a definition item's translated
            // value is also "X", the definition item is returned.
            return this.FirstOrDefault(v => !v.IsExternal && v.MatchesValue(value))
                ?? this.FirstOrDefault(v => v.IsExternal && v.Value == value);
        }

        public bool GetCanShowDescriptions()
        {
            // Descriptions are checked in the current culture, so the answer can change with
            // CultureID.
            return this.Any(v => !string.IsNullOrEmpty(v.LocalizedDescription));
        }

        public bool IsExternalValue(string id)
        {
            PredefinedValue item = GetById(id);
            return item != null && item.IsExternal;
        }

        /// <summary>
        /// Puts the text into the external item (created on first use) and returns that item.
        /// </summary>
        public PredefinedValue SetExtraValue(string value)
        {
            // The external item is reused and only its Value is overwritten; it keeps the position
            // it got when first added.
            PredefinedValue external = this.FirstOrDefault(v => v.IsExternal);
            if (external == null)
            {
                // IsExternal keeps it out of IsEnabled, serialization and IsTranslatable.
                external = new PredefinedValue() { Id = ExternalValueId, IsExternal = true };
                Add(external);
            }
            external.Value = value;
            return external;
        }

        #region Join / split
        public string JoinIndices(IEnumerable<string> ids)
        {
            return string.Join(Separator, ids);
        }

        public string JoinValues(IEnumerable<string> values)
        {
            return string.Join(Separator, values);
        }

        public string[] SplitIndices(string ids)
        {
            // Null or empty input gives no pieces, so the Validate methods return a null id and
            // value.
            if (string.IsNullOrEmpty(ids))
                return new string[0];
            // "1, 2, , 3" splits into "1", "2", "" and "3"; the empty piece is dropped and each
            // piece trimmed, giving 1, 2 and 3.
            return ids.Split(new string[] { Separator }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToArray();
        }

        /// <summary>
        /// A multiselect list splits the text at the separator; a single-select list keeps it
        /// whole.
        /// </summary>
        public string[] SplitValues(string values)
        {
            if (string.IsNullOrEmpty(values))
                return new string[0];
            // A single-select text is kept whole, so a value that itself contains ", " can still
            // match.
            if (!Multiselect)
                return new string[] { values };
            return values.Split(new string[] { Separator }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToArray();
        }

        public string GetValuesByIndices(string ids)
        {
            // Unknown ids are dropped silently and the rest are shown in the current culture, e.g.
            // "a, x, b" with x unknown gives the values of a and b joined by ", ".
            return JoinValues(SplitIndices(ids).Select(GetById).Where(v => v != null).Select(v => v.LocalizedValue));
        }
        #endregion

        #region Validation
        /// <summary>
        /// Maps texts to items (in any language). With ignoreInvalid an unknown text is skipped,
        /// otherwise it makes the whole result empty. External items count only with
        /// includeExternal.
        /// </summary>
        public void ValidateByMultilanguageValues(out List<string> ids, out List<string> values, IEnumerable<string> texts, bool ignoreInvalid, bool includeExternal)
        {
            ids = new List<string>();
            values = new List<string>();
            // A null sequence is treated as empty, giving two empty lists.
            foreach (string text in texts ?? Enumerable.Empty<string>())
            {
                // Definition items are searched before the external item, as in GetByValue.
                PredefinedValue item = this.FirstOrDefault(v => !v.IsExternal && v.MatchesValue(text));
                if (item == null && includeExternal)
                    item = this.FirstOrDefault(v => v.IsExternal && v.Value == text);
                if (item == null)
                {
                    if (ignoreInvalid)
                        continue;
                    // Without ignoreInvalid one unknown text empties both lists and stops; the
                    // texts after it are not examined.
                    ids.Clear();
                    values.Clear();
                    return;
                }
                // Repeats collapse onto the first occurrence, so "A, B, A" yields ids for A and B
                // in that order, with values in the current culture.
                if (!ids.Contains(item.Id))
                {
                    ids.Add(item.Id);
                    values.Add(item.LocalizedValue);
                }
            }
        }

        public void ValidateByMultilanguageValues(out string id, out string value, string text, bool ignoreInvalid, bool includeExternal)
        {
            List<string> ids, values;
            // Whether the text is split depends on Multiselect; see SplitValues.
            ValidateByMultilanguageValues(out ids, out values, SplitValues(text), ignoreInvalid, includeExternal);
            // Nothing found gives null, not an empty string, for both id and value.
            id = ids.Count > 0 ? JoinIndices(ids) : null;
            value = ids.Count > 0 ? JoinValues(values) : null;
        }

        /// <summary>
        /// Maps item ids to ids and values; ignoreInvalid and includeExternal as for
        /// ValidateByMultilanguageValues.
        /// </summary>
        public void ValidateByIndices(out List<string> ids, out List<string> values, IEnumerable<object> indices, bool ignoreInvalid, bool includeExternal)
        {
            ids = new List<string>();
            values = new List<string>();
            foreach (object index in indices ?? Enumerable.Empty<object>())
            {
                // A null index counts as unknown; other objects are looked up through ToString.
                PredefinedValue item = index == null ? null : GetById(index.ToString());
                // An external item without includeExternal is treated like an unknown id.
                if (item != null && item.IsExternal && !includeExternal)
                    item = null;
                if (item == null)
                {
                    if (ignoreInvalid)
                        continue;
                    ids.Clear();
                    values.Clear();
                    return;
                }
                if (!ids.Contains(item.Id))
                {
                    ids.Add(item.Id);
                    values.Add(item.LocalizedValue);
                }
            }
        }

        public void ValidateByIndices(out string id, out string value, string indices, bool ignoreInvalid, bool includeExternal)
        {
            List<string> ids, values;
            ValidateByIndices(out ids, out values, SplitIndices(indices), ignoreInvalid, includeExternal);
            id = ids.Count > 0 ? JoinIndices(ids) : null;
            value = ids.Count > 0 ? JoinValues(values) : null;
        }

        public void ValidateByIndices(out string id, out string value, string indices)
        {
            // Lenient form: unknown ids are skipped and the external item is accepted.
            ValidateByIndices(out id, out value, indices, true, true);
        }

        /// <summary>
        /// Maps a text to its item; in an editable single-select list an unknown text becomes the
        /// external item.
        /// </summary>
        public void ValidateByValues(out string id, out string value, string text)
        {
            // Matches in any language and accepts the external item, skipping unknown pieces.
            ValidateByMultilanguageValues(out id, out value, text, true, true);
            // Only an editable single-select list with non-empty text gets here. With items "A"
            // and "B", text "C" stores "C" in the external item and returns its id "#External"
            // with value "C"; in a multiselect list unknown pieces are just dropped.
            if (id == null && IsEditable && !Multiselect && !string.IsNullOrEmpty(text))
            {
                PredefinedValue external = SetExtraValue(text);
                id = external.Id;
                value = external.Value;
            }
        }
        #endregion

        #region Serialization
        internal void OnSerialize(ref XmlElement element)
        {
            // Both flags are written only when true; OnDeserialize reads a missing flag as false.
            if (IsEditable)
                element.XSetAttribute(XmlDefinition.Attribute_Editable, true);
            if (Multiselect)
                element.XSetAttribute(XmlDefinition.Attribute_Multiselect, true);
            foreach (PredefinedValue item in this)
            {
                // The external item holds a user entry, not part of the definition, so it is not
                // written.
                if (item.IsExternal)
                    continue;
                XmlElement serialized = element.CreateSerialized(PredefinedValue.XmlDefinition.ElementName);
                item.OnSerialize(ref serialized);
            }
        }

        internal void OnDeserialize(ref XmlElement element)
        {
            // Items are appended to those already present; nothing is cleared first.
            IsEditable = element.XGetAttribute(XmlDefinition.Attribute_Editable, false);
            Multiselect = element.XGetAttribute(XmlDefinition.Attribute_Multiselect, false);
            foreach (object child in element)
            {
                XmlElement childElement = child as XmlElement;
                // Only PredefinedValue children become items; other nodes are ignored.
                if (childElement == null || childElement.Name != PredefinedValue.XmlDefinition.ElementName)
                    continue;
                PredefinedValue item = new PredefinedValue();
                item.OnDeserialize(ref childElement);
                Add(item);
            }
        }
        #endregion
    }
}
