/*
 * Keeps per-language values, at most one per language, and coordinates their edit tracking. Items
 * inserted through `Add` or `AddRange` get this list as owner and have their language checked
 * before they join. The keyed `Add` and `SetAt` overloads update matching entries in place and
 * take their new content as saved, while `AddValue` replaces an entry by language. Serialization
 * skips entries whose value and description are both blank, and deserialization loads every child
 * element and sets `IsEnabled`.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml;
using SeePropertyCard.Api.Extensions;
namespace SeePropertyCard.Api
{
	public class MultilanguageValues : List<MultilanguageValue>
	{
		internal static class XmlDefinition
		{
			public static readonly string ElementName = "MultilanguageValues";
		}
		bool _IsEnabled;
		public MultilanguageValues()
		{
		}
		public bool IsEnabled
		{
			get
			{
				return this._IsEnabled;
			}
			set
			{
				this._IsEnabled = value;
			}
		}
		public bool IsModified
		{
			// True as soon as one entry's value differs from its snapshot.
			get { return this.FirstOrDefault(x => x.IsModified) != null; }
		}
		/// <summary>
		/// Every item is owned and checked before `base.AddRange` runs, so a clash with an existing
		/// entry throws with nothing added. The collection is enumerated twice, here and by
		/// `base.AddRange`.
		/// </summary>
		public new void AddRange(IEnumerable<MultilanguageValue> collection)
		{
			foreach(var mv in collection)
			{
				mv.Owner = this;
				mv.ValidateLanguage();
			}
			base.AddRange(collection);
		}
		/// <summary>
		/// The check must come before `base.Add`; afterwards `ValidateLanguage` would find the item
		/// itself. As a `new` method it is bypassed by calls through
		/// `List&lt;MultilanguageValue&gt;`.
		/// </summary>
		public new void Add(MultilanguageValue item)
		{
			item.Owner = this;
			item.ValidateLanguage();
			base.Add(item);
		}
		public void Add(CultureID language, string value)
		{
			Add(language, value, string.Empty);
		}
		/// <summary>
		/// Acts as an upsert. The trailing `AcceptChanges` makes the value just set the saved one,
		/// so `IsModified` reads false for that entry.
		/// </summary>
		public void Add(CultureID language, string value, string description)
		{
			var forSet = this.FirstOrDefault(mv => mv.Language == language);
			if(forSet != null)
			{
				forSet.Value = value;
				forSet.Description = description;
			}
			else
			{
				forSet = new MultilanguageValue() { Owner = this, Language = language, Value = value, Description = description };
				this.Add(forSet);
			}
			forSet.AcceptChanges();
		}
		/// <summary>
		/// Leaves existing entries untouched and adds an empty one for a missing language. It is
		/// not accepted, so its null snapshot against "" makes `IsModified` true until
		/// `AcceptChanges`.
		/// </summary>
		public void Add(CultureID language)
		{
			var forSet = this.FirstOrDefault(mv => mv.Language == language);
			if(forSet == null)
				Add(new MultilanguageValue() { Owner = this, Language = language, Value = string.Empty, Description = string.Empty });
		}
		/// <summary>
		/// Removing any entry with the same language first lets `Add` pass its language check, so
		/// the given object replaces the old one and its value becomes the saved state.
		/// </summary>
		public void AddValue(MultilanguageValue multilanguageValue)
		{
			Trace.Assert(multilanguageValue != null);
			var mvToRemove = this.FirstOrDefault(mv => mv.Language == multilanguageValue.Language);
			if(mvToRemove != null)
				Remove(mvToRemove);
			multilanguageValue.Owner = this;
			Add(multilanguageValue);
			multilanguageValue.AcceptChanges();
		}
		public void SetAt(CultureID language, string value)
		{
			SetAt(language, value, string.Empty);
		}
		/// <summary>
		/// Only an existing entry is updated; a language with no entry is ignored without error.
		/// </summary>
		public void SetAt(CultureID language, string value, string description)
		{
			var forSet = this.FirstOrDefault(mv => mv.Language == language);
			if(forSet != null)
			{
				forSet.Value = value;
				forSet.Description = description;
				forSet.AcceptChanges();
			}
		}
		/// <summary>
		/// Copies value and description into the existing entry of that language; the argument
		/// object itself never joins the list.
		/// </summary>
		public void SetAt(MultilanguageValue multilanguageValue)
		{
			Trace.Assert(multilanguageValue != null);
			var forSet = this.FirstOrDefault(mv => mv.Language == multilanguageValue.Language);
			if(forSet != null)
			{
				forSet.Value = multilanguageValue.Value;
				forSet.Description = multilanguageValue.Description;
				forSet.AcceptChanges();
			}
		}
		public void AcceptChanges()
		{
			foreach(var mv in this)
				mv.AcceptChanges();
		}
		public void CancelChanges()
		{
			foreach(var mv in this)
				mv.CancelChanges();
		}
		internal void FillCultures(IEnumerable<CultureID> list)
		{
			foreach(var culture in list)
				Add(culture);
		}
		internal void OnSerialize(ref XmlElement element)
		{
			OnSerialize(ref element, true);
		}
		internal void OnSerialize(ref XmlElement element, bool serializeDescription)
		{
			foreach(var multilanguageValue in this)
			{
				// Example: an entry with Value " " and Description null is not written at all.
				if(!string.IsNullOrWhiteSpace(multilanguageValue.Value) || !string.IsNullOrWhiteSpace(multilanguageValue.Description))
				{
					var serialized = element.CreateSerialized(MultilanguageValue.XmlDefinition.ElementName);
					multilanguageValue.OnSerialize(ref serialized, serializeDescription);
				}
			}
		}
		internal void OnDeserialize(ref XmlElement element)
		{
			foreach(var e in element)
			{
				var xelement = e as XmlElement;
				if(xelement != null)
				{
					var multilanguageValue = new MultilanguageValue() { Owner = this };
					multilanguageValue.OnDeserialize(ref xelement);
					// Loading through `AddValue` means a later element with the same language
					// replaces an earlier one, and each loaded value becomes the saved baseline.
					AddValue(multilanguageValue);
				}
			}
			// Set even when the element has no children.
			IsEnabled = true;
		}
	}
}
