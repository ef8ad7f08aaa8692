/*
 * Reflection and XElement helpers that strip disallowed attributes from an element and decide
 * whether a generated property stands for an XML attribute.
 */
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using Xml.Schema.Linq;

namespace ElvoTor.CommonTools.Xml.XmlCorrection
{
  internal static class AttributesOperations
  {
    internal static void CleanAttributes(this XElement element, System.Collections.Generic.IList<string> elementAttributes)
    {
      // Reverse buffers the attributes first, so removing them inside the loop does not disturb
      // the enumeration.
      foreach (var att in element.Attributes().Reverse())
      {
        if (!elementAttributes.Contains(att.Name.ToString()) && !elementAttributes.Contains(att.Name.ToString().Replace("-", string.Empty)))
        {
          att.Remove();
        }
      }
    }

    internal static bool IsXAttribute(this PropertyInfo property)
    {
      // Value types, nullable ones included, and string count as attributes; generic reference
      // types, other classes and IXTyped do not.
      if (property.PropertyType.IsGenericType && !property.PropertyType.IsValueType)
      {
        return false;
      }

      if (property.PropertyType.IsClass && property.PropertyType.UnderlyingSystemType != typeof(string))
      {
        return false;
      }

      if (property.PropertyType == typeof(IXTyped))
      {
        return false;
      }
      return true;
    }
  }
}
