/*
 * Maps presentation cultures to a name and description pair. `Add` rejects cultures outside the
 * presentation list and, like `Dictionary.Add`, repeated keys, while `SetAt` edits an existing
 * item in place or falls back to that checked `Add`.
 */
using System.Collections.Generic;
namespace SeePropertyCard.Api
{
	public class MultilanguagePresentation : Dictionary<CultureID, MultilanguagePresentation.Item>
	{
		public class Item
		{
			string _Name;
			string _Description;
			public string Name
			{
				get { return _Name; }
				set { _Name = value; }
			}
			public string Description
			{
				get { return _Description; }
				set { _Description = value; }
			}
		}
		public bool IsTranslatable
		{
			// True only while no culture has been added.
			get { return Count == 0; }
		}
		public void Add(CultureID cultureID, string name)
		{
			// An omitted description is stored as an empty string, not null.
			Add(cultureID, name, string.Empty);
		}
		public void Add(CultureID cultureID, string name, string description)
		{
			cultureID.ThrowIfNotPresentationCulture();
			base.Add(cultureID, new Item() { Name = name, Description = description });
		}
		public void SetAt(CultureID cultureID, string name)
		{
			SetAt(cultureID, name, string.Empty);
		}
		public void SetAt(CultureID cultureID, string name, string description)
		{
			Item item;
			// Existing items are changed in place, so the presentation-culture check in `Add` runs
			// only when the culture is new.
			if(TryGetValue(cultureID, out item))
			{
				item.Name = name;
				item.Description = description;
			}
			else
				Add(cultureID, name, description);
		}
	}
}
