using System;
using System.Collections.Generic;

namespace ElvoTor.CommonTools.Xml
	{
	/// <summary>
	/// Shall be used in all classes that  contain attributes as part of it's definition
	/// </summary>
	public interface IXmlAttributesData
		{
		IEnumerable<string> AttributeNames { get; }
		void ClearAllAtributes();
		void ClearAttributeValue(string attributeName);
		/// <summary>
		/// The callback or supplies the value when the attribute has none.
		/// </summary>
		T GetAttributeValueOrDefault<T>(string attributeName, Func<T> or = null);
		/// <summary>
		/// The flag anyAttribute selects whether attributes beyond the declared names are loaded.
		/// </summary>
		void LoadFrom(global::Xml.Schema.Linq.XTypedElement xmlElement, bool anyAttribute = false);
		/// <summary>
		/// Returns the element it was given, typed as passed.
		/// </summary>
		T SaveTo<T>(T xmlElement) where T : global::Xml.Schema.Linq.XTypedElement;
		void SetAttributeValue<T>(string attributeName, T value);
		string this[string attributeName] { get; }
		IDictionary<string, object> ToDictionary();
		bool CopyValuesFrom(XmlAttributes source);
		}
	}
