/*
 * Holds one language's value and description inside a `MultilanguageValues` list and tracks edits
 * against a saved copy of the value. `AcceptChanges` copies Value into the snapshot,
 * `CancelChanges` restores it, and `IsModified` compares the two. A language change is checked
 * against the owner list so that no two entries share a language. The XML form writes the culture
 * name, the value and, when asked, the description as attributes.
 */
using System;
using System.Xml;
using SeePropertyCard.Api.Extensions;
namespace SeePropertyCard.Api
{
	public class MultilanguageValue
	{
		internal static class XmlDefinition
		{
			public static readonly string ElementName = "Language";
			public static readonly string Attribute_ID = "ID";
			public static readonly string Attribute_Value = "Value";
			public static readonly string Attribute_Description = "Description";
		}
		CultureID _Language = CultureID.Default;
		string _Value;
		string _Description;
		string _SavedValue;
		MultilanguageValues _Owner;
		public string Value
		{
			get { return _Value; }
			set { _Value = value; }
		}
		public string Description
		{
			get { return _Description; }
			set { _Description = value; }
		}
		public MultilanguageValues Owner
		{
			get { return _Owner; }
			set { _Owner = value; }
		}
		public bool IsModified
		{
			// Example: straight after construction the snapshot is null, so a Value of "" already
			// reads as modified until `AcceptChanges` runs; null and "" are not equal here.
			get { return !string.Equals(_SavedValue, _Value, StringComparison.InvariantCulture); }
		}
		public CultureID Language
		{
			get { return _Language; }
			set
			{
				if(value != _Language)
				{
					// Setting the current language again is skipped by the outer check, so an
					// entry already in the list never clashes with itself.
					if(Owner != null && Owner.Exists(mv => mv.Language == value))
						throw new ArgumentException("Owner Collection already contains MultilanguageValue with given Language");
					_Language = value;
				}
			}
		}
		/// <summary>
		/// Must run before the item enters its owner list; once the item is in the list it matches
		/// its own language and this throws.
		/// </summary>
		protected internal void ValidateLanguage()
		{
			if(_Owner != null && _Owner.Exists(mv => mv.Language == Language))
				throw new ArgumentException("Owner Collection already contains MultilanguageValue with given Language");
		}
		internal void OnSerialize(ref XmlElement element, bool serializeDescription = true)
		{
			element.XSetAttribute(XmlDefinition.Attribute_ID, _Language.SerializableName);
			element.XSetAttribute(XmlDefinition.Attribute_Value, _Value);
			if(serializeDescription)
				element.XSetAttribute(XmlDefinition.Attribute_Description, _Description);
		}
		internal void OnDeserialize(ref XmlElement element)
		{
			var strCulture = element.XGetAttribute(XmlDefinition.Attribute_ID);
			// An unrecognized culture name in the ID attribute throws from the `CultureID`
			// constructor.
			_Language = new CultureID(strCulture);
			_Value = element.XGetAttribute(XmlDefinition.Attribute_Value);
			_Description = element.XGetAttribute(XmlDefinition.Attribute_Description);
		}
		public void AcceptChanges()
		{
			// Only Value is snapshotted; Description is not restored by `CancelChanges` and does
			// not affect `IsModified`.
			_SavedValue = _Value;
		}
		public void CancelChanges()
		{
			_Value = _SavedValue;
		}
	}
}
