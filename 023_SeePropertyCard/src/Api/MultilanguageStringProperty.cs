/*
 * Stores a string property that keeps one value per culture, each with current, previous, default
 * and reference text plus an optional value ID. MultilanguageStringProperty keys a
 * MultilanguageValue record by CultureID inside MultilanguageValuesCollection, and the scalar
 * properties (Value, DefaultValue and so on) read and write the record for the current
 * ValuesCultureID. When PredefinedValuesCollection.CanBeSerialized is true (entries exist or
 * IsEnabled was set), every setter matches input against predefined entries by ID or text, and an
 * unmatched current value becomes a per-culture external entry under a new GUID key. That one
 * predefined collection is shared by the setters, the serializers and PredefinedValuesBinding,
 * which OnPredefinedValuesUpdated rebuilds for the values culture. Definition XML carries
 * predefined values plus per-culture default and reference values; content XML carries per-culture
 * current values.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using SeePropertyCard.Api.Extensions;

namespace SeePropertyCard.Api
{
	/// <summary>
	/// A Property&lt;String&gt; whose base-facing value members all delegate to the entry for
	/// ValuesCultureID, while Values holds the full per-culture set.
	/// </summary>
	public class MultilanguageStringProperty : Property<String>
	{
		#region Fields

		/// <summary>
		/// Both settings start at their defaults; CanSerializeDefinitionSettings and
		/// OnSerializeDefinitionSettings compare against these defaults, so only changed settings
		/// reach the XML.
		/// </summary>
		private String _Mask				= DefaultMaskValue;
		private Boolean _IsEditable			= DefaultIsEditableValue;

		/// <summary>
		/// The only predefined collection this property has; it is exposed through a getter alone,
		/// so external entries added by SetValue or ProcessNewValue stay visible to every reader.
		/// </summary>
		private PredefinedValuesCollection _PredefinedValues = new PredefinedValuesCollection();
		/// <summary>
		/// Key/entry pairs shown to the UI; OnPredefinedValuesUpdated clears and refills it rather
		/// than patching it.
		/// </summary>
		private ObservableCollection<Tuple<string, PredefinedValue>> _PredefinedValuesBinding = new ObservableCollection<Tuple<string, PredefinedValue>>();

		/// <summary>
		/// Backing list shared by StringPredefinedValueSelectedItems and SelectedItems, which read
		/// and write the same reference.
		/// </summary>
		private List<Tuple<String, PredefinedValue>> stringPredefinedValueSelectedItems = new List<Tuple<string, PredefinedValue>>();


		#endregion

		#region Ctor

		internal MultilanguageStringProperty(ApiDocument document)
			: base(document)
		{
			// The collection gets a back reference so its setters and serializers can reach
			// PredefinedValues, IsEditable and Document.
			Values = new MultilanguageValuesCollection(this);
		}

		#endregion

		#region PropertyBase overrides

		internal override void OnUpdateDisplayCultureID()
		{
			// The base update runs first, then the display culture is pushed into the predefined
			// collection, which forwards it to each entry so LocalizedDescription picks the new
			// language.
			base.OnUpdateDisplayCultureID();

			PredefinedValues.DisplayCultureID = DisplayCultureID;

			OnPredefinedValuesUpdated();
		}
		internal override void OnUpdateValuesCultureID()
		{
			base.OnUpdateValuesCultureID();

			// External entries are bound to one culture, so the binding list filtered by
			// FilterByCulture must be rebuilt whenever the values culture changes; Value and its
			// siblings now read a different culture's entry, hence the change report.
			OnPredefinedValuesUpdated();

			OnValueChanged(false, false, false, true);
		}

		#region State management

		/// <summary>
		/// True when any culture has a pending change; see
		/// MultilanguageValuesCollection.CanAcceptValue for how each culture is judged.
		/// </summary>
		public override bool CanAcceptValue { get { return Values.CanAcceptValue; } }
		public override bool CanRestoreValue { get { return Values.CanRestoreValue; } }

		public override PropertyType PropertyType { get { return PropertyType.MultilanguageStringProperty; } }

		public override void AcceptValue()
		{
			// Every culture's current text and ID are copied into its previous pair before the
			// base logic runs.
			Values.AcceptChanges();

			base.AcceptValue();
		}
		public override void ResetValue()
		{
			// Each culture's previous pair is written back through SetValue without UI
			// notification, then the base reset runs.
			Values.CancelChanges();

			base.ResetValue();
		}

		/// <summary>
		/// Checks each culture's current text with CheckValue and stops at the first non-success
		/// status; with no culture entries at all the result stays eSucceeded.
		/// </summary>
		public override EValidationStatus ValidateValue()
		{
			var status = EValidationStatus.eSucceeded;
			foreach (var value in Values.Items)
			{
				status = CheckValue(value.Value.Value, true);
				if (status != EValidationStatus.eSucceeded)
					break;
			}
			return status;
		}

		#endregion

		#region Value

		/// <summary>
		/// The stored type is already a string, so conversion in both directions returns the input
		/// unchanged.
		/// </summary>
		protected override String ConvertValueFromString(String value)
		{
			return value;
		}
		protected override String ConvertValueToString(String value)
		{
			return value;
		}

		/// <summary>
		/// Item1 is true when any culture's value differs from its previous value, Item2 when any
		/// differs from its reference value.
		/// </summary>
		public override Tuple<Boolean, Boolean> CompareValues()
		{
			return Values.CompareValues();
		}

		#endregion

		#endregion



		#region Settings

		public String Mask
		{
			get { return _Mask; }
			set
			{
				// The setter raises a change notification even when the new mask equals the old
				// one.
				_Mask = value;
				RaisePropertyChanged(() => Mask);
			}
		}
		public Boolean IsEditable
		{
			get { return _IsEditable; }
			set
			{
				_IsEditable = value;
				RaisePropertyChanged(() => IsEditable);
			}
		}

		#endregion

		private void OnSerializeSettings(ref XmlElement element)
		{
		}



		#region Values

		/// <summary>
		/// Per-culture storage for one property; every mutating public member goes through the
		/// parent so predefined-value matching applies.
		/// </summary>
		public class MultilanguageValuesCollection : IStateChangeable
		{
			private MultilanguageStringProperty _Parent;
			/// <summary>
			/// Entries are created lazily, either by the indexer or by FillCultures, and never
			/// removed by code in this class.
			/// </summary>
			private Dictionary<CultureID, MultilanguageValue> _Items = new Dictionary<CultureID, MultilanguageValue>();

			internal MultilanguageValuesCollection(MultilanguageStringProperty parent)
			{
				_Parent = parent;
			}

			#region Access

			public MultilanguageValue this[CultureID cultureID]
			{
				get
				{
					// Get-or-create: reading an absent culture adds an empty MultilanguageValue
					// with every field null, so a plain read grows Items and makes CanBeSerialized
					// true.
					if (!_Items.ContainsKey(cultureID))
					{
						MultilanguageValue value = new MultilanguageValue();
						_Items.Add(cultureID, value);
						return value;
					}
					else
						return _Items[cultureID];
				}
			}

			#region State management

			public Boolean CanAcceptValue
			{
				get
				{
					// In predefined mode each culture compares previous and current IDs, otherwise
					// previous and current text; results are ORed, so an empty collection yields
					// false.
					Boolean result = false;
					Boolean isAlternativeIDAvailable = Parent.PredefinedValues.CanBeSerialized;

					foreach (var multilanguageValue in Items)
						result |= multilanguageValue.Value.CheckCanAcceptValueState(isAlternativeIDAvailable);

					return result;
				}
			}
			public Boolean CanRestoreValue
			{
				get
				{
					Boolean result = false;
					Boolean isAlternativeIDAvailable = Parent.PredefinedValues.CanBeSerialized;

					foreach (var multilanguageValue in Items)
						result |= multilanguageValue.Value.CheckCanRestoreValueState(isAlternativeIDAvailable);

					return result;
				}
			}

			/// <summary>
			/// Exposes the dictionary as pairs so callers can enumerate but not add or remove
			/// cultures.
			/// </summary>
			public IEnumerable<KeyValuePair<CultureID, MultilanguageValue>> Items { get { return _Items; } }
			internal MultilanguageStringProperty Parent { get { return _Parent; } }

			public IEnumerable<LocalizedValuePair> Values
			{
				// The getter yields a fresh pair per culture from the current fields; the setter
				// routes each pair through the parent's SetValue so matching and notifications
				// happen.
				get { foreach (var item in _Items) yield return new LocalizedValuePair(item.Key, item.Value.Value, item.Value.ValueID); }
				set { foreach (var item in value) _Parent.SetValue(item.CultureID.Value, item.Value, item.ValueID); }
			}
			public IEnumerable<LocalizedValuePair> PreviousValues
			{
				get { foreach (var item in _Items) yield return new LocalizedValuePair(item.Key, item.Value.PreviousValue, item.Value.PreviousValueID); }
				// Assignment goes through SetPreviousValue, which runs ValidateRunTime before
				// storing anything.
				set { foreach (var item in value) _Parent.SetPreviousValue(item.CultureID.Value, item.Value, item.ValueID); }
			}
			public IEnumerable<LocalizedValuePair> DefaultValues
			{
				get { foreach (var item in _Items) yield return new LocalizedValuePair(item.Key, item.Value.DefaultValue, item.Value.DefaultValueID); }
				// Assignment goes through SetDefaultValue, which runs ValidateDesignTime before
				// storing anything.
				set { foreach (var item in value) _Parent.SetDefaultValue(item.CultureID.Value, item.Value, item.ValueID); }
			}
			public IEnumerable<LocalizedValuePair> ReferenceValues
			{
				get { foreach (var item in _Items) yield return new LocalizedValuePair(item.Key, item.Value.ReferenceValue, item.Value.ReferenceValueID); }
				set { foreach (var item in value) _Parent.SetReferenceValue(item.CultureID.Value, item.Value, item.ValueID); }
			}

			#endregion

			public Boolean CanBeSerialized
			{
				get
				{
					// True as soon as any culture entry exists, including entries created only by
					// reading the indexer.
					return _Items.Count > 0;
				}
			}

			#endregion

			#region Methods

			public void AcceptChanges()
			{
				foreach (var item in _Items)
					item.Value.AcceptChanges();
			}
			public void CancelChanges()
			{
				foreach (var item in _Items)
				{
					// SetValue rematches the previous text and ID in predefined mode, so the
					// resulting ValueID can differ from the old PreviousValueID; copying it back
					// afterwards makes the pair compare equal again.
					_Parent.SetValue(item.Key, item.Value.PreviousValue, item.Value.PreviousValueID, false);
					item.Value.PreviousValueID = item.Value.ValueID;
				}
			}

			internal void FillCultures(IEnumerable<CultureID> cultures)
			{
				// Adds an empty entry only for cultures not yet present, so existing values
				// survive and duplicate cultures in the input are harmless.
				foreach (var culture in cultures)
					if (!_Items.ContainsKey(culture))
						_Items.Add(culture, new MultilanguageValue());
			}

			public Tuple<Boolean, Boolean> CompareValues()
            {
                Boolean changed = false;
                Boolean referenceChanged = false;

                // Each culture reports its own pair of flags, and both flags are ORed across all
                // cultures.
                foreach (var item in _Items)
                {
                    Tuple<Boolean, Boolean> changedItem = item.Value.CompareValues();
                    changed |= changedItem.Item1;
                    referenceChanged |= changedItem.Item2;
                }
                return new Tuple<Boolean, Boolean>(changed, referenceChanged);
            }

			#endregion

			#region Serialization

			/// <summary>
			/// Writes a default-value block and a reference-value block with one Language element
			/// per culture that is both supported and present, in SupportedCultures order.
			/// </summary>
			internal void OnSerializeDefinition(ref XmlElement element)
			{
				XmlElement defaultValueElement = element.CreateSerialized(PropertyBase.DefinitionXML.Element_DefaultValue);
				XmlElement referenceValueElement = element.CreateSerialized(PropertyBase.DefinitionXML.Element_ReferenceValue);

				// Read once, because the same predefined-mode flag governs whether any ValueID
				// attribute is written.
				Boolean alternativeIDCanBeSerialized = Parent.PredefinedValues.CanBeSerialized;

				foreach (var culture in _Parent.Document.SupportedCultures)
				{
					MultilanguageValue multilanguageValue;
					if (_Items.TryGetValue(culture, out multilanguageValue))
					{
						//Default value
						XmlElement importElement = defaultValueElement.CreateSerialized(DefinitionXML.Element_Language);
						importElement.XSetAttribute(DefinitionXML.Attribute_ID, culture);

						importElement.XSetAttribute(DefinitionXML.Attribute_Value, multilanguageValue.DefaultValue);
						// An ID is written only in predefined mode when it is non-empty and names
						// a known non-external entry; IsExternalValue returns true for unknown
						// IDs, so those are dropped and only the text remains.
						if (alternativeIDCanBeSerialized && !Parent.PredefinedValues.IsExternalValue(multilanguageValue.DefaultValueID) && !string.IsNullOrEmpty(multilanguageValue.DefaultValueID))
							importElement.XSetAttribute(DefinitionXML.Attribute_ValueID, multilanguageValue.DefaultValueID);

						//Reference value
						importElement = referenceValueElement.CreateSerialized(DefinitionXML.Element_Language);
						importElement.XSetAttribute(DefinitionXML.Attribute_ID, culture);

						importElement.XSetAttribute(DefinitionXML.Attribute_Value, multilanguageValue.ReferenceValue);
						if (alternativeIDCanBeSerialized && !Parent.PredefinedValues.IsExternalValue(multilanguageValue.ReferenceValueID) && !string.IsNullOrEmpty(multilanguageValue.ReferenceValueID))
							importElement.XSetAttribute(DefinitionXML.Attribute_ValueID, multilanguageValue.ReferenceValueID);
					}
				}
			}
			/// <summary>
			/// Reads the default-value and reference-value blocks back; each child element must
			/// carry ID and Value attributes, and elements for unsupported cultures are ignored.
			/// </summary>
			internal void OnDeserializeDefinition(ref XmlElement element)
			{
				// Read once up front, so ValueID attributes are honoured only if predefined values
				// were loaded before this call.
				Boolean isAlternativeID = Parent.PredefinedValues.CanBeSerialized;

				//Default values
				XmlElement defaultValueElement = element[PropertyBase.DefinitionXML.Element_DefaultValue];
				if (defaultValueElement != null)
				{
					foreach (var item in defaultValueElement)
					{
						if (item is XmlElement)
						{
							XmlElement importElement = item as XmlElement;

							CultureID culture = new CultureID(importElement.Attributes[DefinitionXML.Attribute_ID].Value);
							if (Parent.Document.SupportedCultures.IsSupported(culture))
							{
								String value = importElement.Attributes[DefinitionXML.Attribute_Value].Value;
								String altID = null;
								XmlAttribute valiueIDAttribute = importElement.Attributes[DefinitionXML.Attribute_ValueID];
								if (isAlternativeID && valiueIDAttribute != null)
									altID = valiueIDAttribute.Value;

								// SetDefaultValue rematches the text and ID against predefined
								// entries, so the stored pair may differ from what the XML held.
								Parent.SetDefaultValue(culture, value, altID);
							}
						}
					}
				}
				//Reference values
				XmlElement referenceValueElement = element[PropertyBase.DefinitionXML.Element_ReferenceValue];
				if (referenceValueElement != null)
				{
					foreach (var item in referenceValueElement)
					{
						if (item is XmlElement)
						{
							XmlElement importElement = item as XmlElement;

							CultureID culture = new CultureID(importElement.Attributes[DefinitionXML.Attribute_ID].Value);
							if (Parent.Document.SupportedCultures.IsSupported(culture))
							{
								String value = importElement.Attributes[DefinitionXML.Attribute_Value].Value;
								String altID = null;
								XmlAttribute valiueIDAttribute = importElement.Attributes[DefinitionXML.Attribute_ValueID];
								if (isAlternativeID && valiueIDAttribute != null)
									altID = valiueIDAttribute.Value;

								Parent.SetReferenceValue(culture, value, altID);
							}
						}
					}
				}
			}

			/// <summary>
			/// Writes one Item per supported culture that has an entry, always with ID, Value and
			/// ValueID attributes.
			/// </summary>
			internal void OnSerializeContent(ref XmlElement element)
			{
				XmlElement valuesElement = element.CreateSerialized(DefinitionXML.Element_Values);

				foreach (var culture in _Parent.Document.SupportedCultures)
				{
					MultilanguageValue multilanguageValue;
					if (_Items.TryGetValue(culture, out multilanguageValue))
					{
						XmlElement importElement = valuesElement.CreateSerialized(DefinitionXML.Element_Item);
						importElement.XSetAttribute(DefinitionXML.Attribute_ID, culture);

						importElement.XSetAttribute(DefinitionXML.Attribute_Value, multilanguageValue.Value);
						String altId = multilanguageValue.ValueID;
						// External keys are fresh GUIDs per session, so they are written as an
						// empty ID; an empty, unknown or external ID all come out empty.
						if (Parent.PredefinedValues.IsExternalValue(multilanguageValue.ValueID))
							altId = String.Empty;
						importElement.XSetAttribute(DefinitionXML.Attribute_ValueID, altId);
					}
				}
			}
			/// <summary>
			/// Reads Item elements back; unlike the definition reader, a ValueID attribute must be
			/// present on every item.
			/// </summary>
			internal void OnDeserializeContent(ref XmlElement element)
			{
				XmlElement valuesElement = element[DefinitionXML.Element_Values];
				if (valuesElement != null)
				{
					foreach (var item in valuesElement)
					{
						if (item is XmlElement)
						{
							XmlElement importElement = item as XmlElement;

							CultureID culture = new CultureID(importElement.Attributes[DefinitionXML.Attribute_ID].Value);
							if (Parent.Document.SupportedCultures.IsSupported(culture))
							{
								String value = importElement.Attributes[DefinitionXML.Attribute_Value].Value;
                                String altID = importElement.Attributes[DefinitionXML.Attribute_ValueID].Value;
								// Fields are written directly rather than through SetValue, so no
								// per-item notifications fire and the ID is not checked against
								// the collection.
								if (Parent.PredefinedValues.CanBeSerialized)
                                {
                                    // An empty ID means the text was free input: if editable, a
                                    // new external entry is created for the culture (replacing any
                                    // earlier one), e.g. Value="abc", ValueID="" gives ValueID set
                                    // to a new GUID key; if not editable, the item is skipped and
                                    // the entry keeps its prior content.
                                    if (String.IsNullOrWhiteSpace(altID))
                                    {
                                        if (Parent.IsEditable)
                                        {
                                            MultilanguageValue val = this[culture];
                                            val.Value = value;
                                            val.ValueID = Parent.PredefinedValues.SetExternalValue(culture, value);
                                        }
									}
                                    else
                                    {
                                        MultilanguageValue val = this[culture];
                                        val.Value = value;
                                        val.ValueID = altID;
                                    }
								}
								else
								{
									// Outside predefined mode only the text is restored and any
									// saved ID is ignored.
									Parent.Values[culture].Value = value;
								}
							}
						}
					}

					// One rebuild at the end picks up every external entry created above; it runs
					// only when a Values element was present.
					Parent.OnPredefinedValuesUpdated();
				}
			}

			internal void OnRestoreDefaultValue()
			{
				Boolean isAlternativeID = Parent.PredefinedValues.CanBeSerialized;

				foreach (var item in _Items)
				{
					Parent.SetValue(item.Key, item.Value.DefaultValue, item.Value.DefaultValueID);
					if (item.Value.DefaultValueID != null)
						Parent.SetValue(item.Key, item.Value.DefaultValue, item.Value.DefaultValueID);
					else if (item.Value.DefaultValue != null)
						Parent.SetValue(item.Key, item.Value.DefaultValue);

					// After SetValue, the entry copies the default text and ID straight in, so the
					// stored pair follows the definition even where SetValue matched or created a
					// different ID.
					item.Value.OnRestoreDefaultValue();
				}
			}
			/// <summary>
			/// Called when restoring the previous value: each culture's previous pair is taken from
			/// its reference pair.
			/// </summary>
			internal void OnDeserializePreviousValue()
			{
				foreach (var item in _Items)
					item.Value.OnDeserializePreviousValue();
			}

			#endregion

			/// <summary>
			/// XML names for the values blocks; the content reader expects Item elements while the
			/// definition blocks use Language elements.
			/// </summary>
			internal static class DefinitionXML
			{
				public static readonly String Element_Values	= "MultilanguageValues";

				public static readonly String Element_Language	= "Language";
                public static readonly String Element_Item = "Item";

				public static readonly String Attribute_ID		= "ID";
				public static readonly String Attribute_Value	= "Value";
				public static readonly String Attribute_ValueID	= "ValueID";
			}
		}

		#region Settings

		#region MultilanguageValue

		/// <summary>
		/// Four text/ID pairs for one culture; the ID pairs hold keys into the parent's
		/// PredefinedValuesCollection.
		/// </summary>
		public class MultilanguageValue : IStateChangeable, ICloneable
		{
			/// <summary>
			/// Gets or sets value. Value assignment is restricted by type at serialization to definition.
			/// </summary>
			public String Value { get; set; }
			/// <summary>
			/// Gets or sets identifier of external or predefined value. Identifier assignment is restricted by type at serialization to definition.
			/// </summary>
			public String ValueID { get; set; }

			/// <summary>
			/// Gets or sets previous value. Previous value assignment is restricted by type.
			/// </summary>
			public String PreviousValue { get; set; }
			/// <summary>
			/// Gets or sets identifier of external or predefined value. Previous identifier assignment is restricted by type.
			/// </summary>
			public String PreviousValueID { get; set; }

			/// <summary>
			/// Gets or sets default value. Value assignment is restricted by type at serialization to definition.
			/// </summary>
			public String DefaultValue { get; set; }
			/// <summary>
			/// Gets or sets identifier of external or predefined value. Identifier assignment is restricted by type at serialization to definition.
			/// </summary>
			public String DefaultValueID { get; set; }

			/// <summary>
			/// Gets or sets reference value. Value assignment is restricted by type at serialization to definition.
			/// </summary>
			public String ReferenceValue { get; set; }
			/// <summary>
			/// Gets or sets identifier of external or predefined value. Identifier assignment is restricted by type at serialization to definition.
			/// </summary>
			public String ReferenceValueID { get; set; }

			#region State management

			public Boolean CheckCanAcceptValueState()
			{
				return CheckCanAcceptValueState(false);
			}
			/// <summary>
			/// With predefined values only the IDs count, so a text change under the same ID is not
			/// pending; otherwise texts are compared by value, and null versus empty counts as
			/// different.
			/// </summary>
			public Boolean CheckCanAcceptValueState(Boolean hasPredefinedValues)
			{
				if (hasPredefinedValues)
					return PreviousValueID != ValueID;
				else
					return PreviousValue != Value;
			}
			public Boolean CheckCanRestoreValueState()
			{
				return CheckCanRestoreValueState(false);
			}
			/// <summary>
			/// Uses the same rule as the accept check, so a change can be accepted exactly when it
			/// can be restored.
			/// </summary>
			public Boolean CheckCanRestoreValueState(Boolean hasPredefinedValues)
			{
				if (hasPredefinedValues)
					return PreviousValueID != ValueID;
				else
					return PreviousValue != Value;
			}

			#endregion

			#region Methods

			public void AcceptChanges()
			{
				PreviousValue = Value;
				PreviousValueID = ValueID;
			}
			public void CancelChanges()
			{
				// Restores fields directly, unlike the collection's CancelChanges, which goes
				// through the parent's SetValue.
				Value = PreviousValue;
				ValueID = PreviousValueID;
			}

            internal Tuple<Boolean, Boolean> CompareValues()
            {
                // A change is reported only when a previous value exists, and null and empty
                // compare equal, e.g. Previous "" with Value null gives false, Previous "a" with
                // Value "b" gives true.
                Boolean changed = false;
                if (PreviousValue != null)
                    changed = (PreviousValue ?? String.Empty) != (Value ?? String.Empty);

                Boolean referenceChanged = false;
                // The reference flag follows the same rule: no reference value means no reference
                // change.
                if (ReferenceValue != null)
                    referenceChanged = (ReferenceValue ?? String.Empty) != (Value ?? String.Empty);

                return new Tuple<bool, bool>(changed, referenceChanged);
            }

            internal void OnRestoreDefaultValue()
			{
				// With a default ID both text and ID are restored; with only default text the
				// current ID is kept; with neither the entry is left unchanged.
				if (DefaultValueID != null)
				{
					ValueID = DefaultValueID;
					Value = DefaultValue;
				}
				else if (DefaultValue != null)
					Value = DefaultValue;
			}
			internal void OnDeserializePreviousValue()
			{
				// The previous pair becomes a copy of the reference pair, both text and ID.
				PreviousValue = ReferenceValue;
				PreviousValueID = ReferenceValueID;
			}

			public object Clone()
			{
				// Field-by-field copy; the fields are immutable strings, so the clone shares
				// nothing that can change underneath it.
				return new MultilanguageValue()
				{
					Value = Value,
					ValueID = ValueID,

					PreviousValue = PreviousValue,
					PreviousValueID = PreviousValueID,

					DefaultValue = DefaultValue,
					DefaultValueID = DefaultValueID,

					ReferenceValue = ReferenceValue,
					ReferenceValueID = ReferenceValueID
				};
			}
			/// <summary>
			/// Overwrites all eight fields from the given value, making this entry identical to it.
			/// </summary>
			public void CopyFrom(MultilanguageValue value)
			{
				Value = value.Value;
				ValueID = value.ValueID;

				PreviousValue = value.PreviousValue;
				PreviousValueID = value.PreviousValueID;

				DefaultValue = value.DefaultValue;
				DefaultValueID = value.DefaultValueID;

				ReferenceValue = value.ReferenceValue;
				ReferenceValueID = value.ReferenceValueID;
			}

			#endregion
		}
		/// <summary>
		/// Maps ID strings to entries: definition entries have no culture and IsExternal false,
		/// while runtime external entries carry a culture, and SetExternalValue keeps at most one
		/// external entry per culture.
		/// </summary>
		public class PredefinedValuesCollection : Dictionary<String, PredefinedValue>
		{
			/// <summary>
			/// Set by OnDeserializeDefinition, so predefined mode holds even when the definition
			/// listed no entries.
			/// </summary>
			private Boolean _IsEnabled;

			private CultureID _DisplayCultureID = CultureID.Default;

			public PredefinedValuesCollection() : base() { }
			public PredefinedValuesCollection(Int32 capacity) : base(capacity) { }
			public PredefinedValuesCollection(IDictionary<String, PredefinedValue> collection) : base(collection) { }

			#region Settings

			public CultureID DisplayCultureID
			{
				get
				{
					return _DisplayCultureID;
				}
				set
				{
					// Only entries present now receive the new culture; entries added later start
					// at CultureID.Default until the next assignment.
					_DisplayCultureID = value;
					foreach (var item in this)
						item.Value.DisplayCultureID = value;
				}
			}

			public Boolean CanBeSerialized
			{
				get
				{
					// The switch the whole property uses to choose between ID-based and plain-text
					// handling.
					return Count > 0 || IsEnabled;
				}
			}
			public Boolean IsEnabled
			{
				get { return _IsEnabled; }
				set { _IsEnabled = value; }
			}


			#endregion

			#region Methods

			public void AddValue(String value, String id)
			{
				AddValue(value, id, String.Empty, null);
			}
			public void AddValue(String value, String id, PredefinedValue.Presentation presentation)
			{
				AddValue(value, id, String.Empty, presentation);
			}
			public void AddValue(String value, String id, String description)
			{
				AddValue(value, id, description, null);
			}
			public void AddValue(String value, String id, String description, PredefinedValue.Presentation presentation)
			{
				// Creates a definition entry: not external and bound to no culture, so
				// FilterByCulture shows it for every culture.
				PredefinedValue predefinedValue = new PredefinedValue()
				{
					Value = value,
					Description = description,
					IsExternal = false,
					ValueCultureID = null,
				};

				// Presentation entries are copied into the entry's own Presentation, since
				// MultilanguagePresentation has no setter.
				if (presentation != null)
				{
					PredefinedValue.Presentation itself = predefinedValue.MultilanguagePresentation;
					foreach (var item in presentation)
						itself.Add(item.Key, item.Value);
				}

				// Dictionary.Add throws ArgumentException for an ID that already exists and
				// ArgumentNullException for a null ID.
				Add(id, predefinedValue);
			}

			public IEnumerable<KeyValuePair<String, PredefinedValue>> FilterByCulture(CultureID valuesCultureID)
			{
				// Entries with no culture pass unless marked external; culture-bound entries pass
				// only if external and of that culture, e.g. {A: no culture, G: external de} gives
				// A and G for de but only A for fr.
				return this.Where(x =>
				{
					PredefinedValue value = x.Value;
					if (value.ValueCultureID == null)
						return !value.IsExternal;
					else
						return value.IsExternal && value.ValueCultureID == valuesCultureID;
				});
			}

			#region State management

			public Boolean IsExternalValue(String valueID)
			{
				// Returns false only for a known non-external ID; null or empty IDs, unknown IDs
				// and external entries all count as external, which is what the serializers rely
				// on to skip IDs.
				if (!String.IsNullOrEmpty(valueID))
				{
					PredefinedValue value = null;
					return TryGetValue(valueID, out value) && value.IsExternal;
				}
				return true;
			}

			#endregion

			#region Extended pre-defined values

			/// <summary>
			/// Stores non-predefined unique value, used by MultilanguageStringProperty.
			/// </summary>
			/// <param name="culture">Culture which the value is associated with.</param>
			/// <param name="value">Textual representation of the value.</param>
			/// <returns>Unique value key.</returns>
			public String SetExternalValue(CultureID culture, String value)
			{
				// Any earlier external entry for this culture is found and removed first, so each
				// culture keeps one; FirstOrDefault yields a default pair with a null Value when
				// none exists.
				var p = this.FirstOrDefault(x =>
				{
					if (x.Value.IsExternal && x.Value.ValueCultureID.HasValue)
						return x.Value.ValueCultureID.Value == culture;
					else
						return false;
				});
				
				if (p.Value != null)
					Remove(p.Key);

				PredefinedValue externalValue = new PredefinedValue()
				{
					ValueCultureID = culture,
					IsExternal = true,
					Value = value
				};
				// A new key is generated on every call, even for identical text, so an external ID
				// never survives a reassignment.
				String key = Guid.NewGuid().ToString();
				Add(key, externalValue);

				return key;
			}

			public Boolean ValidatePredefinedValue(CultureID? culture, String value, String valueId, out String outValue, out String outValueId)
			{
				// Looks up by ID when one is given, otherwise by text, considering only entries
				// with no culture or with the given culture; with equal texts the first match in
				// dictionary order wins.
				var p = default(KeyValuePair<String, PredefinedValue>);
				if (!String.IsNullOrEmpty(valueId))
					p = this.FirstOrDefault(x => (x.Value.ValueCultureID == null || x.Value.ValueCultureID == culture) && x.Key == valueId);
                else if (!String.IsNullOrEmpty(value))
					p = this.FirstOrDefault(x => (x.Value.ValueCultureID == null || x.Value.ValueCultureID == culture) && x.Value.Value == value);

				// On a match both outputs take the entry's stored text and key, e.g. valueId "K1"
				// with value "x" returns K1's text; with no match, or neither input given, both
				// are null and the result is false.
				if (p.Value != null)
				{
					outValue = p.Value.Value;
					outValueId = p.Key;

					return true;
				}
				else
				{
					outValue = null;
					outValueId = null;

					return false;
				}
			}

			/// <summary>
			/// Validate pre-defined value.
			/// </summary>
			/// <param name="culture">Culture which the value is associated with.</param>
			/// <param name="value">Textual representation of the value.</param>
			/// <param name="valueId">Unique value key.</param>
			/// <returns>True if value exists.</returns>
			/// <remarks>If valueId is set, other parameters to be ignored.</remarks>
			public Boolean CheckIfExists(CultureID culture, String value, String valueId)
			{
				// The matched text and ID are discarded; only whether a match exists is returned.
				String dummy1;
				String dummy2;
				return this.ValidatePredefinedValue(culture, value, valueId, out dummy1, out dummy2);
			}

			#endregion

			#endregion

			#region Serialization

			/// <summary>
			/// Only entries with CanBeSerialized are written, so runtime external entries never
			/// reach the definition.
			/// </summary>
			internal void OnSerializeDefinition(ref XmlElement element)
			{
				foreach (var item in this)
				{
					if (item.Value.CanBeSerialized)
					{
						XmlElement valueElement = element.CreateSerialized(PredefinedValue.DefinitionXML.Element);
						valueElement.XSetAttribute(PredefinedValue.DefinitionXML.Attribute_ID, item.Key);

						item.Value.OnSerializeDefinition(ref valueElement);
					}
				}
			}
			/// <summary>
			/// Each child element becomes an entry keyed by its Id attribute and added to any
			/// entries already present; a repeated key makes Add throw.
			/// </summary>
			internal void OnDeserializeDefinition(ref XmlElement element)
			{
				foreach (var item in element)
				{
					if (item is XmlElement)
					{
						XmlElement predefinedValueElement = item as XmlElement;

						String key = predefinedValueElement.Attributes[PredefinedValue.DefinitionXML.Attribute_ID].Value;
						StaticValidation.ValidateID(key);

						PredefinedValue value = new PredefinedValue();
						value.OnDeserializeDefinition(ref predefinedValueElement);

						this.Add(key, value);
					}
				}

				// Marks the collection as used even if the element had no children, so the
				// property switches to predefined mode.
				IsEnabled = true;
			}

			#endregion
		}
		public class PredefinedValue
		{
			private String _Value;
			private String _Description;

			/// <summary>
			/// Indicates whether predefined value is a runtime or an external value (not defined in Property Card definitions).
			/// </summary>
			private Boolean _IsExternal;
			/// <summary>
			/// Null for definition entries; external entries store the culture they were created
			/// for.
			/// </summary>
			private CultureID? _ValueCultureID;

			private CultureID _DisplayCultureID = CultureID.Default;
			private Presentation _MultilanguagePresentation = new Presentation();

			/// <summary>
			/// Indicates whether a property value is translatable to any culture.
			/// </summary>
			public Boolean IsTranslatable
			{
				get
				{
					// The presentation field is set at construction and has no setter, so in
					// practice an entry is translatable exactly when it has no per-culture
					// descriptions.
					var presentation = MultilanguagePresentation;
					return null == presentation || presentation.IsTranslatable;
				}
			}

			#region Settings

			public String Value
			{
				get { return _Value; }
				set { _Value = value; }
			}
			public String Description
			{
				get { return _Description; }
				set { _Description = value; }
			}
			public String LocalizedDescription
			{
				get
				{
					String result = null;

					// Prefers the description for the display culture, else the neutral one, e.g.
					// {de:"Rot"} with display de gives "Rot", with display fr gives Description.
					if (!MultilanguagePresentation.TryGetValue(_DisplayCultureID, out result))
						result = Description;

					return result;
				}
			}

			/// <summary>
			/// Gets ro sets a value indicating whether a predefined value is a plain value or a value associated with a particular language.
			/// </summary>
			public Boolean IsExternal
			{
				get { return _IsExternal; }
				set { _IsExternal = value; }
			}
			public CultureID? ValueCultureID
			{
				get { return _ValueCultureID; }
				set { _ValueCultureID = value; }
			}

			public CultureID DisplayCultureID
			{
				get
				{
					return _DisplayCultureID;
				}
				set
				{
					_DisplayCultureID = value;
				}
			}
			public Presentation MultilanguagePresentation
			{
				get
				{
					return _MultilanguagePresentation;
				}
			}

			public Boolean CanBeSerialized
			{
				get
				{
					// Only non-external entries with no culture are definition material; external
					// or culture-bound entries are runtime-only.
					Boolean canBeSerialized = !IsExternal;
					if (canBeSerialized)
						canBeSerialized = !ValueCultureID.HasValue;

					return canBeSerialized;
				}
			}

			#endregion

			internal void OnSerializeDefinition(ref XmlElement element)
			{
				// Value and Description are always written; the presentation block is added only
				// when it holds at least one culture.
				element.XSetAttribute(DefinitionXML.Attribute_Value, Value);
				element.XSetAttribute(DefinitionXML.Attribute_Description, Description);

				if (MultilanguagePresentation.CanBeSerialized)
				{
					XmlElement presentationElement = element.CreateSerialized(DefinitionXML.Element_MultilanguagePresentation);
					MultilanguagePresentation.OnSerializeDefinition(ref presentationElement);
				}
			}
            internal void OnDeserializeDefinition(ref XmlElement element)
            {
                // Missing attributes fall back to empty strings; presentation entries are added to
                // the existing ones, so a repeated culture throws.
                Value = element.XGetAttribute(DefinitionXML.Attribute_Value, String.Empty);
                Description = element.XGetAttribute(DefinitionXML.Attribute_Description, String.Empty);

                XmlElement presentationElement = element[DefinitionXML.Element_MultilanguagePresentation];
                if (presentationElement != null)
                    MultilanguagePresentation.OnDeserializeDefinition(ref presentationElement);
            }

            /// <summary>
            /// Per-culture descriptions for one predefined entry, keyed by culture.
            /// </summary>
            public class Presentation : Dictionary<CultureID, String>
			{
				public Boolean CanBeSerialized
				{
					get
					{
						return Count > 0;
					}
				}

				internal void OnSerializeDefinition(ref XmlElement element)
				{
					foreach (var item in this)
					{
						XmlElement presentationElement = element.CreateSerialized(DefinitionXML.Element);
						// The culture is written by its SerializableName, and the reader rebuilds
						// a CultureID from that same string.
						presentationElement.XSetAttribute(DefinitionXML.Attribute_ID, item.Key.SerializableName);
						presentationElement.XSetAttribute(DefinitionXML.Attribute_Description, item.Value);
					}
				}
				internal void OnDeserializeDefinition(ref XmlElement element)
				{
					foreach (var item in element)
					{
						if (item is XmlElement)
						{
							XmlElement presentationElement = item as XmlElement;

							CultureID culture = new CultureID(presentationElement.XGetAttribute(DefinitionXML.Attribute_ID));
							String value = presentationElement.XGetAttribute(DefinitionXML.Attribute_Description);

							Add(culture, value);
						}
					}
				}

				public Boolean IsTranslatable
				{
					get
					{
						// Entries with explicit per-culture descriptions are treated as already
						// translated and skipped by TranslateProperty.
						return Count == 0;
					}
				}

				internal static class DefinitionXML
				{
					public static readonly String Element = "Language";
					public static readonly String Attribute_ID = "ID";
					public static readonly String Attribute_Description = "Description";
				}
			}

			internal static class DefinitionXML
			{
				public static readonly String Element								= "Value";
				public static readonly String Element_MultilanguagePresentation		= "MultilanguagePresentation";

				/// <summary>
				/// This entry-level ID attribute is spelled "Id" while the values blocks use "ID";
				/// XML attribute names are case-sensitive, so existing files depend on both
				/// spellings.
				/// </summary>
				public static readonly String Attribute_ID							= "Id";
				public static readonly String Attribute_Value						= "Value";
                public static readonly String Attribute_Description = "Description";
			}
		}


		#endregion

		#endregion

		/// <summary>
		/// Created once in the constructor; the private setter keeps callers from replacing it.
		/// </summary>
		public MultilanguageValuesCollection Values { get; private set; }

		public override String Value
		{
			get
			{
				// Reads the entry for ValuesCultureID, creating an empty one if that culture had
				// none.
				return CurrentValue.Value;
			}
			set
			{
				// Passes no ID, so in predefined mode the text is matched against predefined
				// entries or becomes an external entry.
				if (Value != value)
					SetValue(ValuesCultureID, value);
			}
		}
		public String ValueID
		{
			get
			{
				return CurrentValue.ValueID;
			}
			set
			{
				// Passes null text so matching is by ID only; outside predefined mode a non-null
				// ID is not assigned at all.
				if (ValueID != value)
					SetValue(ValuesCultureID, null, value);
			}
		}

		public void SetValue(CultureID culture, String value)
		{
			SetValue(culture, value, null);
		}
		public void SetValue(CultureID culture, String value, String valueId)
		{
			SetValue(culture, value, valueId, true);
		}
		/// <summary>
		/// Core current-value setter; notifyUI is false only for internal restores such as
		/// CancelChanges.
		/// </summary>
		internal void SetValue(CultureID culture, String value, String valueId, Boolean notifyUI)
		{
			String outValue = null;
			String outValueId = null;
			Boolean isAssigned = false;

			MultilanguageValue multilanguageValue =Values[culture];
			// Predefined mode always assigns, e.g. with {K1:"Red"}: "Red" gives Red/K1, "Blue"
			// creates external key G for the culture giving Blue/G, and empty text with no match
			// gives null/null.
			if (PredefinedValues.CanBeSerialized)
			{
				Boolean isPredefined = PredefinedValues.ValidatePredefinedValue(culture, value, valueId, out outValue, out outValueId);
				isAssigned = true;

				if (!isPredefined && !String.IsNullOrEmpty(value) && PredefinedValues.CanBeSerialized)
				{
					outValue = value;
					outValueId = PredefinedValues.SetExternalValue(culture, value);
				}
			}
			else if (valueId == null)
			{
				outValue = value;
				isAssigned = true;
			}

			if (isAssigned)
			{
				multilanguageValue.Value = outValue;
				multilanguageValue.ValueID = outValueId;
				// Both property names are raised before OnValueChanged so bound controls see the
				// new pair.
				if (notifyUI)
				{
					this.RaisePropertyChanged(() => Value);
					this.RaisePropertyChanged(() => ValueID);
					OnValueChanged(true, true, true, true);
				}
			}
		}

		public override String PreviousValue
		{
			get
			{
				return CurrentValue.PreviousValue;
			}
			set
			{
				if (PreviousValue != value)
					SetPreviousValue(ValuesCultureID, value);
			}
		}
		public String PreviousValueID
		{
			get
			{
				return CurrentValue.PreviousValueID;
			}
			set
			{
				if (PreviousValueID != value)
					SetPreviousValue(ValuesCultureID, null, value);
			}
		}

		public void SetPreviousValue(CultureID culture, String value)
		{
			SetPreviousValue(culture, value, null);
		}
		/// <summary>
		/// Unlike SetValue, unmatched input in predefined mode is stored as null/null and no
		/// external entry is created; ValidateRunTime runs first.
		/// </summary>
		public void SetPreviousValue(CultureID culture, String value, String valueId)
		{
			ValidateRunTime();

			String outValue = null;
			String outValueId = null;
			Boolean isAssigned = false;

			MultilanguageValue multilanguageValue = Values[culture];

			if (PredefinedValues.CanBeSerialized)
			{
				PredefinedValues.ValidatePredefinedValue(culture, value, valueId, out outValue, out outValueId);
				isAssigned = true;
			}
			else if (valueId == null)
			{
				outValue = value;
				isAssigned = true;
			}

			if (isAssigned)
			{
				multilanguageValue.PreviousValue = outValue;
				multilanguageValue.PreviousValueID = outValueId;

				// Only property notifications are raised here; OnValueChanged is not invoked for
				// previous values.
				this.RaisePropertyChanged(() => PreviousValue);
				this.RaisePropertyChanged(() => PreviousValueID);
			}
		}

		public override String DefaultValue
		{
			get
			{
				return CurrentValue.DefaultValue;
			}
			set
			{
				if (DefaultValue != value)
					SetDefaultValue(ValuesCultureID, value);
			}
		}
		public String DefaultValueID
		{
			get
			{
				return CurrentValue.DefaultValueID;
			}
			set
			{
				if (DefaultValueID != value)
					SetDefaultValue(ValuesCultureID, null, value);
			}
		}

		public void SetDefaultValue(CultureID culture, String value)
		{
			SetDefaultValue(culture, value, null);
		}
		/// <summary>
		/// ValidateDesignTime runs first; in predefined mode unmatched text is kept with a null ID,
		/// e.g. "Blue" with no match stores Blue/null.
		/// </summary>
		public void SetDefaultValue(CultureID culture, String value, String valueId)
		{
			ValidateDesignTime();

			String outValue = null;
			String outValueId = null;
			Boolean isAssigned = false;

			MultilanguageValue multilanguageValue = Values[culture];

			if (PredefinedValues.CanBeSerialized)
			{
				if (!PredefinedValues.ValidatePredefinedValue(culture, value, valueId, out outValue, out outValueId))
				{
					outValue = value;
					outValueId = null;
				}
				isAssigned = true;
			}
			else if (valueId == null)
			{
				outValue = value;
				isAssigned = true;
			}

			if (isAssigned)
			{
				multilanguageValue.DefaultValue = outValue;
				multilanguageValue.DefaultValueID = outValueId;

				this.RaisePropertyChanged(() => DefaultValue);
				this.RaisePropertyChanged(() => DefaultValueID);
			}
		}

		public override String ReferenceValue
		{
			get
			{
				return CurrentValue.ReferenceValue;
			}
			set
			{
				if (ReferenceValue != value)
					SetReferenceValue(ValuesCultureID, value);
			}
		}
		public String ReferenceValueID
		{
			get
			{
				return CurrentValue.ReferenceValueID;
			}
			set
			{
				if (ReferenceValueID != value)
					SetReferenceValue(ValuesCultureID, null, value);
			}
		}

		public void SetReferenceValue(CultureID culture, String value)
		{
			SetReferenceValue(culture, value, null);
		}
		/// <summary>
		/// Same matching rule as SetDefaultValue: matched input takes the entry's text and key,
		/// unmatched text is kept with a null ID.
		/// </summary>
		public void SetReferenceValue(CultureID culture, String value, String valueId)
		{
			ValidateDesignTime();

			String outValue = null;
			String outValueId = null;
			Boolean isAssigned = false;

			MultilanguageValue multilanguageValue = Values[culture];
			if (PredefinedValues.CanBeSerialized)
			{
				if (!PredefinedValues.ValidatePredefinedValue(culture, value, valueId, out outValue, out outValueId))
				{
					outValue = value;
					outValueId = null;
				}
				isAssigned = true;
			}
			else if (valueId == null)
			{
				outValue = value;
				isAssigned = true;
			}

			if (isAssigned)
			{
				multilanguageValue.ReferenceValue = outValue;
				multilanguageValue.ReferenceValueID = outValueId;

				this.RaisePropertyChanged(() => ReferenceValue);
				this.RaisePropertyChanged(() => ReferenceValueID);
			}
		}

        /// <summary>
        /// In predefined mode the binding works on keys, so a selector can bind to entry IDs;
        /// otherwise it works on the plain text.
        /// </summary>
        public override Object BindingProxyValue
		{
			get
			{
				if (PredefinedValues.CanBeSerialized)
					return ValueID;
				else
					return Value;
			}
            set
			{
				// The key is mapped to its entry's text; an empty or unknown key leaves the text
				// null, so SetValue finds no match and stores null/null.
				if (PredefinedValues.CanBeSerialized)
				{
					String valueID = value as String;

					String valueString = null;
					if (!String.IsNullOrEmpty(valueID))
					{
						PredefinedValue predefinedValue = null;
						if (PredefinedValues.TryGetValue(valueID, out predefinedValue))
							valueString = predefinedValue.Value;
					}
					SetValue(ValuesCultureID, valueString, valueID);
				}
				else
					Value = (String)value;
                this.RaisePropertyChanged(() => BindingProxyValue);
            }
		}
		private MultilanguageValue CurrentValue
		{
			get
			{
				// Goes through the get-or-create indexer, so every read of a current member
				// ensures an entry for ValuesCultureID.
				return Values[ValuesCultureID];
			}
		}

		internal void OnPredefinedValuesUpdated()
		{
			// Rebuilt from scratch in FilterByCulture order; both notifications follow so bindings
			// to either property refresh.
			_PredefinedValuesBinding.Clear();
			foreach (var item in PredefinedValues.FilterByCulture(ValuesCultureID))
				_PredefinedValuesBinding.Add(Tuple.Create(item.Key, item.Value));
			this.RaisePropertyChanged(() => PredefinedValuesBinding);
			this.RaisePropertyChanged(() => PredefinedValues);
		}

		/// <summary>
		/// Procceses value edited in Editbox by user by setting or adding specific value for one culture only (culture currently set as Values Culture)
		/// </summary>
		/// <param name="value"></param>
		public void ProcessNewValue(String value)
		{
            // Runs only when editable; a mandatory property ignores null or empty text.
            if (IsEditable)
            {
                if (!IsMandatory || !String.IsNullOrEmpty(value))
                {
                    // Always creates a fresh external entry even if the text equals a predefined
                    // one, and writes the entry directly instead of through SetValue matching.
                    String key = PredefinedValues.SetExternalValue(ValuesCultureID, value);
                    CurrentValue.Value = value;
                    CurrentValue.ValueID = key;
                    // The binding list is rebuilt so the new external entry appears before the
                    // change notifications fire.
                    OnPredefinedValuesUpdated();
                    this.RaisePropertyChanged(() => Value);
                    this.RaisePropertyChanged(() => ValueID);
                    OnValueChanged(true, true, true, true);
                }
            }
		}

		public PredefinedValuesCollection PredefinedValues
		{
			get
			{
				return _PredefinedValues;
			}
		}

		public ObservableCollection<Tuple<String, PredefinedValue>> PredefinedValuesBinding
		{
			get { return _PredefinedValuesBinding; }
		}

        /// <summary>
        /// SelectedItems below reads and writes this same list, so both names always refer to one
        /// selection.
        /// </summary>
        public List<Tuple<String, PredefinedValue>> StringPredefinedValueSelectedItems
		{
			get
			{
				return stringPredefinedValueSelectedItems;
			}
			set
			{
				stringPredefinedValueSelectedItems = value;
				this.RaisePropertyChanged(() => StringPredefinedValueSelectedItems);
            }
        }
        public List<Tuple<String, PredefinedValue>> SelectedItems
        {
            get
            {
                return StringPredefinedValueSelectedItems;
            }
            set
            {
                StringPredefinedValueSelectedItems = value;
            }
        }

        #region Methods

        internal override void OnSerializeDefinition(ref XmlElement element)
        {
            base.OnSerializeDefinition(ref element);

            // Predefined values are written after the base definition, and only in predefined
            // mode.
            if (PredefinedValues.CanBeSerialized)
            {
                XmlElement predefinedValuesElement = element.CreateSerialized(DefinitionXML.Element_PredefinedValues);
                PredefinedValues.OnSerializeDefinition(ref predefinedValuesElement);
            }
        }
        internal override void OnDeserializeDefinition(ref XmlElement element)
        {
            // Every supported culture gets an entry before anything else, so later readers find
            // one per culture.
            Values.FillCultures(Document.SupportedCultures);

            // Predefined values are loaded before the base definition, so IDs read afterwards can
            // be matched against them.
            XmlElement predefinedValuesElement = element[DefinitionXML.Element_PredefinedValues];
            if (predefinedValuesElement != null)
                PredefinedValues.OnDeserializeDefinition(ref predefinedValuesElement);

            base.OnDeserializeDefinition(ref element);

            OnValueChanged(true, true, true, true);
        }

        internal override Boolean CanSerializeDefinitionSettings
        {
            // Settings are written only when at least one differs from its default.
            get { return Mask != DefaultMaskValue || IsEditable != DefaultIsEditableValue; }
        }

        internal override void OnDeserializeDefinitionSettings(ref XmlElement element)
        {
            base.OnDeserializeDefinitionSettings(ref element);

            // A missing attribute leaves the mask at its default.
            Mask = element.XGetAttribute(DefinitionXML.Attribute_Mask, DefaultMaskValue);
            IsEditable = element.XGetAttribute(DefinitionXML.Attribute_IsEditable, DefaultIsEnabledValue);
        }
        internal override void OnSerializeDefinitionSettings(ref XmlElement element)
        {
            base.OnSerializeDefinitionSettings(ref element);

            // Each attribute is written only when its value differs from the default, matching
            // CanSerializeDefinitionSettings.
            if (Mask != DefaultMaskValue)
                element.XSetAttribute(DefinitionXML.Attribute_Mask, Mask);
            if (IsEditable != DefaultIsEditableValue)
                element.XSetAttribute(DefinitionXML.Attribute_IsEditable, IsEditable);
        }

        internal override void OnSerializeContent(ref XmlElement element)
        {
            Values.OnSerializeContent(ref element);
        }
        internal override void OnDeserializeContent(ref XmlElement element)
        {
            // Values are restored first, then change handling runs and BindingProxyValue is raised
            // so a bound selector shows the loaded key or text.
            Values.OnDeserializeContent(ref element);

            OnValueChanged(true, true, true, true);

            this.RaisePropertyChanged(() => BindingProxyValue);
        }

        protected internal override void OnSerializeDefinitionValues(ref XmlElement element)
        {
            Values.OnSerializeDefinition(ref element);
        }
        protected internal override void OnDeserializeDefinitionValues(ref XmlElement element)
        {
            Values.OnDeserializeDefinition(ref element);
        }

        protected internal override void OnRestoreDefaultValue()
        {
            Values.OnRestoreDefaultValue();
        }
        protected internal override void OnRestorePreviousValue()
        {
            // Restoring the previous value copies each culture's reference pair into its previous
            // pair.
            Values.OnDeserializePreviousValue();
        }

        #endregion

        #endregion

        #region Translation

        protected internal override void TranslateProperty(TranslateStringEventHandler handler)
		{
			// After the base translation, each translatable predefined entry offers its text and
			// then its description to the handler under the entry's key.
			base.TranslateProperty(handler);

			foreach (var item in PredefinedValues)
			{
				if (item.Value.IsTranslatable)
				{
					PredefinedValue value = item.Value;

					String translatedVal = value.Value;
					String translatedDesc = value.Description;

					TranslateStringEventArgs translationVal = null;
					translationVal = new TranslateStringEventArgs(Id, GroupId, item.Key, TranslationStringType.Value, translatedVal);
					// Text is replaced only when the handler reports a translation; entry
					// properties change but the dictionary does not, so the enumeration stays
					// valid.
					if (InvokeTranslateStringHandler(handler, translationVal))
						value.Value = translationVal.Value;

					translationVal = new TranslateStringEventArgs(Id, GroupId, item.Key, TranslationStringType.ValueDescription, translatedDesc);
					if (InvokeTranslateStringHandler(handler, translationVal))
						value.Description = translationVal.Value;
				}
			}
		}

		#endregion

        #region Serialization

        /// <summary>
        /// XML names for the predefined-values block and settings; the IsEditable setting is stored
        /// under "Editable".
        /// </summary>
        internal static class DefinitionXML
            {
                public static readonly String Element_PredefinedValues = "PredefinedValues";
                public static readonly String Attribute_Mask = "Mask";
                public static readonly String Attribute_IsEditable = "Editable";
            }

        #endregion
    }
}
