/*
 * Holds one piece of text tagged with a language, which defaults to en-GB and can be changed only
 * inside the assembly. It writes itself to and reads itself from an XML element as two attributes:
 * the culture name under LangId and the text under Value.
 */
using System.Xml;
using SeePropertyCard.Api.Extensions;
namespace SeePropertyCard.Api
{
	public class Message
	{
		internal static class XmlDefinition
		{
			public static readonly string ElementName = "Value";
			public static readonly string Attribute_LanguageID = "LangId";
			public static readonly string Attribute_Value = "Value";
		}
		CultureID _Language = CultureID.Default;
		string _Value;
		ApiDocument _Document;
		internal Message()
		{
		}
		public CultureID Language
		{
			get { return _Language; }
			internal set { _Language = value; }
		}
		public string Value
		{
			get { return _Value; }
			set { _Value = value; }
		}
		internal ApiDocument Document
		{
			get { return _Document; }
			set { _Document = value; }
		}
		internal void OnSerialize(ref XmlElement element)
		{
			element.XSetAttribute(XmlDefinition.Attribute_LanguageID, _Language.SerializableName);
			element.XSetAttribute(XmlDefinition.Attribute_Value, _Value);
		}
		internal void OnDeserialize(ref XmlElement element)
		{
			// The language is rebuilt through `new CultureID(string)`, so an attribute with an
			// unrecognized culture name makes deserialization throw.
			_Language = new CultureID(element.XGetAttribute(XmlDefinition.Attribute_LanguageID));
			_Value = element.XGetAttribute(XmlDefinition.Attribute_Value);
		}
	}
}
