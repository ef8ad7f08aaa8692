using System.Collections.ObjectModel;
using System.Xml;
using SeePropertyCard.Api.Extensions;

namespace SeePropertyCard.Api
{
    /// <summary>
    /// Keeps two string lists index-aligned: every insert, remove, move or clear is mirrored on
    /// Other, with IsLocked preventing endless mutual recursion.
    /// </summary>
    public class SynchronizedObservableCollection : ObservableCollection<string>
    {
        public SynchronizedObservableCollection Other { get; set; }

        public bool IsLocked { get; internal set; }

        /// <summary>
        /// Other must be set before any change, or the mirrored call throws.
        /// </summary>
        protected override void ClearItems()
        {
            if (!IsLocked)
            {
                IsLocked = true;
                base.ClearItems();
                Other.Clear();
            }
            // Reset unconditionally so the lock clears once the mirrored call returns to the outer
            // call.
            IsLocked = false;
        }

        protected override void InsertItem(int index, string item)
        {
            if (!IsLocked)
            {
                IsLocked = true;
                base.InsertItem(index, item);
                // The partner receives null at the same index; callers fill in the real value
                // afterwards.
                Other.Insert(index, null);
            }
            IsLocked = false;
        }

        protected override void MoveItem(int oldIndex, int newIndex)
        {
            if (!IsLocked)
            {
                IsLocked = true;
                base.MoveItem(oldIndex, newIndex);
                Other.Move(oldIndex, newIndex);
            }
            IsLocked = false;
        }

        protected override void RemoveItem(int index)
        {
            if (!IsLocked)
            {
                IsLocked = true;
                base.RemoveItem(index);
                if (!Other.IsLocked)
                {
                    Other.RemoveAt(index);
                }
            }
            IsLocked = false;
        }

        public void PropertyCard_OnSerializeDefinition(XmlElement element)
        {
        }

        public void PropertyCard_OnDeserializeDefinition(XmlElement element)
        {
        }
    }

    /// <summary>
    /// The <see cref="ComboBoxProperty"/> class.
    /// </summary>
    public class ComboBoxProperty : Property<string>
    {
        #region C'tors

        private readonly SynchronizedObservableCollection _PredefinedValues;
        private readonly SynchronizedObservableCollection _PredefinedValuesId;

        internal ComboBoxProperty(ApiDocument document)
            : base(document)
        {
            // The display values and their ids are paired so index i in one always matches index i
            // in the other.
            _PredefinedValues = new SynchronizedObservableCollection();
            _PredefinedValuesId = new SynchronizedObservableCollection();
            _PredefinedValues.Other = _PredefinedValuesId;
            _PredefinedValuesId.Other = _PredefinedValues;
        }
        #endregion

        #region Not Serialized
        /// <summary>
        /// Gets the type of the property.
        /// </summary>
        public override PropertyType PropertyType
        {
            get { return PropertyType.ComboBoxProperty; }
        }

        /// <summary>
        /// A collection of all of the prefefined values.
        /// </summary>
        /// <value>
        /// The predefined values.
        /// </value>
        public ObservableCollection<string> PredefinedValues
        {
            get { return _PredefinedValues; }
        }

        /// <summary>
        /// A collection of all of the id's of the predefined values.
        /// </summary>
        /// <value>
        /// The predefined values id.
        /// </value>
        public ObservableCollection<string> PredefinedValuesID
        {
            get { return _PredefinedValuesId; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is combo box.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is combo box; otherwise, <c>false</c>.
        /// </value>
        public bool IsComboBox
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is multiselect.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is multiselect; otherwise, <c>false</c>.
        /// </value>
        public bool IsMultiselect
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is editable.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is editable; otherwise, <c>false</c>.
        /// </value>
        public bool IsEditable
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is checked combo box.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is checked combo box; otherwise, <c>false</c>.
        /// </value>
        public bool IsCheckedComboBox
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is lookup combo box.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is lookup combo box; otherwise, <c>false</c>.
        /// </value>
        public bool IsLookupComboBox
        {
            get { return false; }
        }


        /// <summary>
        /// Gets a value, indicating if editor value changes require a commit
        /// immediately when edit value changes.
        /// </summary>
        /// <value></value>
        public override bool IsEditorValueImmediateCommitRequired
        {
            get { return true; }
        }
        #endregion

        #region Public API

        /// <summary>
        /// Gets or sets the Value
        /// </summary>
        public override string Value
        {
            get { return base.Value; }
            // Only the current value falls back to the first predefined value; other values become
            // null when not found.
            set { base.Value = ValidateValue(value, true); }
        }

        /// <summary>
        /// Gets or sets the PreviousValue.
        /// </summary>
        public override string PreviousValue
        {
            get { return base.PreviousValue; }
            set { base.PreviousValue = ValidateValue(value, false); }
        }

        /// <summary>
        /// Gets or sets the DefaultValue.
        /// </summary>
        public override string DefaultValue
        {
            get { return base.DefaultValue; }
            set { base.DefaultValue = ValidateValue(value, false); }
        }

        /// <summary>
        /// Gets or sets the ReferenceValue.
        /// </summary>
        public override string ReferenceValue
        {
            get { return base.ReferenceValue; }
            set { base.ReferenceValue = ValidateValue(value, false); }
        }

        /// <summary>
        /// Values that are not predefined become the first entry when restore is set and the list
        /// is non-empty, otherwise null.
        /// </summary>
        private string ValidateValue(string value, bool restore)
        {
            if (PredefinedValues.Contains(value)){
                return value;
            }else if (restore){
                if (PredefinedValues.Count > 0)
                {
                    if (Document.EventTrace != null)
                    {
                        Document.EventTrace.ReportMessage(this, "Cannot find value '{0}' in <PredefinedValues>. Defaulting to '{1}'.", value, PredefinedValues[0]);
                    }
                    return PredefinedValues[0];
                }
                else
                {
                    if (Document.EventTrace != null)
                    {
                        Document.EventTrace.ReportMessage(this, "Cannot find value '{0}' in <PredefinedValues>. Defaulting to null.", value);
                    }
                    return null;
                }
            }
            return null;
        }
        #endregion

        #region XML Serialize / Deserialize

        internal static class ComboBoxPropertyDefinitionXML
        {

            public static readonly string Element_PredefinedValues = "PredefinedValues";
            public static readonly string Element_Value = "Value";
            public static readonly string Attribute_Value = "Value";
        }

        public class PredefinedValue
        {
            public string Value { get; set; }
            public string Id { get; set; }

            public void OnSerializeDefinition(XmlElement element)
            {
                if (!string.IsNullOrEmpty(Id))
                {
                    SeePropertyCard.Serialization.StringSerializer.Default.Set(element, XmlDefinition.Attribute_Id, Id);
                }
                SeePropertyCard.Serialization.StringSerializer.Default.Set(element, XmlDefinition.Attribute_Value, Value);
            }

            public void OnDeserializeDefinition(XmlElement element)
            {
                Id = SeePropertyCard.Serialization.StringSerializer.Default.Get(element, XmlDefinition.Attribute_Id) as string;
                Value = SeePropertyCard.Serialization.StringSerializer.Default.Get(element, XmlDefinition.Attribute_Value) as string;
            }

            internal static class XmlDefinition
            {
                public static readonly string Attribute_Value = "Value";
                public static readonly string Attribute_Id = "Id";
            }

            /// <summary>
            /// Gets a value indicating whether this instance is translatable.
            /// </summary>
            /// <value>
            /// <c>true</c> if this instance is translatable; otherwise, <c>false</c>.
            /// </value>
            public bool IsTranslatable
            {
                get { return !string.IsNullOrEmpty(Id); }
            }
        }



        internal override void OnDeserializeDefinition(ref XmlElement element)
        {
            // The lists are filled before the base deserializes values, because value setters
            // check against PredefinedValues.
            _PredefinedValues.Clear();
            _PredefinedValuesId.Clear();

            XmlElement node = element[ComboBoxPropertyDefinitionXML.Element_PredefinedValues];
            if (node != null)
            {
                foreach (var item in node)
                {
                    var item_element = item as XmlElement;
                    if (item_element != null)
                    {
                        var predefinedValue = new PredefinedValue();
                        predefinedValue.OnDeserializeDefinition(item_element);
                        _PredefinedValues.Add(predefinedValue.Value);
                        // Add has already pushed a null id into the partner, so the last id slot
                        // is replaced with the real id.
                        _PredefinedValuesId[_PredefinedValuesId.Count - 1] = predefinedValue.Id;
                    }
                }
            }
            base.OnDeserializeDefinition(ref element);
        }

        internal override void OnSerializeDefinition(ref XmlElement element)
        {
            base.OnSerializeDefinition(ref element);

            if (PredefinedValues.Count > 0)
            {
                XmlElement node = element.CreateSerialized(ComboBoxPropertyDefinitionXML.Element_PredefinedValues);

                // Ids are read by the same index, relying on the two lists staying aligned.
                for ( int count = 0; count < _PredefinedValues.Count; count++)
                {
                    var item = new PredefinedValue();
                    item.Value = _PredefinedValues[count];
                    item.Id = _PredefinedValuesId[count];

                    XmlElement item_node = node.CreateSerialized(ComboBoxPropertyDefinitionXML.Element_Value);
                    item.OnSerializeDefinition(item_node);
                }
            }
        }
        #endregion

        #region Overrides

        protected override string ConvertValueFromString(string value)
        {
            return value;
        }

        protected override string ConvertValueToString(string value)
        {
            return value;
        }

        protected internal override void TranslateProperty(TranslateStringEventHandler handler)
        {
            base.TranslateProperty(handler);

            for (int count = 0; count < _PredefinedValuesId.Count; count++)
            {
                var item = new PredefinedValue(){Id=_PredefinedValuesId[count], Value=_PredefinedValues[count]};

                // Only entries with an id are translated; the id is the translation key and the
                // text is replaced in place.
                if (item.IsTranslatable)
                {
                    var value = item.Value;

                    TranslateStringEventArgs args = null;

                    args = new TranslateStringEventArgs(Id, GroupId, item.Id, TranslationStringType.Value, value);

                    if (InvokeTranslateStringHandler(handler, args))
                    {
                        _PredefinedValues[count] = args.Value;
                    }
                }
            }
        }
        #endregion
    }
}
