/*
 * Groups the translations of one message, at most one per language, and chooses which text to show
 * for the owning document's display culture. Its Id is not stored: it is the list's 1-based
 * position in the document's Messages collection, written as an attribute on serialization.
 * Deserialization creates one `Message` per child element and adds it through the
 * duplicate-checking `Add`.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using SeePropertyCard.Api.Extensions;
namespace SeePropertyCard.Api
{
	public class Messages : List<Message>
	{
		internal static class XmlDefinition
		{
			public static readonly string ElementName = "Message";
			public static readonly string Attribute_Id = "Id";
		}
		ApiDocument _Document;
		internal Messages()
		{
		}
		internal ApiDocument Document
		{
			get { return _Document; }
			set { _Document = value; }
		}
		public int Id
		{
			// Example: the third group in `Document.Messages` has Id 3. A group not in that list
			// gets `IndexOf` -1, so Id 0, and removing an earlier group shifts the Ids of later
			// ones.
			get { return _Document.Messages.IndexOf(this) + 1; }
		}
		public string LocalizedValue
		{
			get
			{
				// Fallback order is display culture, then en-GB, then the first entry, then an
				// empty string. Example: with display de-DE and entries fr-FR and en-GB, the en-GB
				// text is returned.
				Message foundAtPresentation = this.FirstOrDefault(e => e.Language == Document.DisplayCultureID);
				if(foundAtPresentation != null)
					return foundAtPresentation.Value;
				// The second lookup is skipped when the display culture already is en-GB, because
				// the first search covered it.
				if(Document.DisplayCultureID != CultureID.Default)
				{
					foundAtPresentation = this.FirstOrDefault(e => e.Language == CultureID.Default);
					if(foundAtPresentation != null)
						return foundAtPresentation.Value;
				}
				foundAtPresentation = this.FirstOrDefault();
				if(foundAtPresentation != null)
					return foundAtPresentation.Value;
				return string.Empty;
			}
		}
		internal bool CanBeSerialized
		{
			get { return this.Count > 0; }
		}
		internal void OnSerialize(ref XmlElement element)
		{
			element.XSetAttribute(XmlDefinition.Attribute_Id, Id);
			foreach(var message in this)
			{
				var serialized = element.CreateSerialized(Message.XmlDefinition.ElementName);
				message.OnSerialize(ref serialized);
			}
		}
		internal void OnDeserialize(ref XmlElement element)
		{
			foreach(var e in element)
			{
				var xelement = e as XmlElement;
				if(xelement != null)
				{
					var message = new Message() { Document = this.Document };
					message.OnDeserialize(ref xelement);
					// Goes through the `Add` below, so XML holding two Value elements with the
					// same LangId throws `ArgumentException` partway through loading.
					Add(message);
				}
			}
		}
		public void AddMessage(string value)
		{
			AddMessage(value, CultureID.Default);
		}
		public void AddMessage(string value, CultureID language)
		{
			Add(new Message() { Document = this.Document, Value = value, Language = language });
		}
		/// <summary>
		/// `new` only hides `List.Add`, so the one-per-language check applies only to calls made
		/// through a `Messages` reference, not through `List&lt;Message&gt;` or `IList`.
		/// </summary>
		public new void Add(Message message)
		{
			if(this.FirstOrDefault(m => m.Language == message.Language) != null)
				throw new ArgumentException(string.Format("Message for language '{0}' already exists.", message.Language.SerializableName));
			base.Add(message);
		}
	}
}
