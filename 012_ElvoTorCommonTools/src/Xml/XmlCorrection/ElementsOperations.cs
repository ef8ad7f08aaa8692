/*
 * Builds, from a root type, a flat list of the elements and attributes its generated classes
 * allow, and looks up an XElement's entry by its name and its parent's name. LoadElements resets
 * the list and walks public properties depth first. A property whose type is an XTypedElement or a
 * collection becomes a child entry, and other value-like properties add their names to the current
 * entry's attributes. The list is static and shared, so LoadElements must run before
 * GetElementInfo, and a new load replaces what an earlier one built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace ElvoTor.CommonTools.Xml.XmlCorrection
{
  internal static class ElementsOperations
  {
    private static IList<ElementInfo> validElements;

    internal static bool LoadElements(Type type)
    {
      // The list is replaced before the null check, so a failed load leaves it empty rather than
      // holding an earlier type's entries.
      validElements = new List<ElementInfo>();

      if (type == null)
      {
        return false;
      }

      try
      {
        new ElementInfo(type.Name, type, null).CollectElements();
      }
      catch (Exception ex)
      {
        Console.WriteLine(string.Format(Properties.Resources.ExceptionDetected, "ElementsOperations.GetElements", ex.Message));
        return false;
      }

      return true;
    }

    internal static void ClearElements()
    {
      // After this the list is null and GetElementInfo throws until LoadElements runs again.
      validElements.Clear();
      validElements = null;
    }

    /// <summary>
    /// Hyphens are removed because the generated property names cannot contain them; only the
    /// local name is used, without prefix or namespace.
    /// </summary>
    internal static string GetName(this XElement element)
    {
      return element.Name.LocalName.Replace("-", string.Empty);
    }

    internal static ElementInfo GetElementInfo(this XElement xElement)
    {
      ElementInfo result = null;
      if (xElement.Parent != null)
      {
        // Matching uses only hyphen-free local names for the element and its parent, so the first
        // entry wins when the same pair occurs under different ancestors.
        result = validElements.Where(el => el.Name == xElement.GetName() && el.Parent != null && el.Parent.Name == xElement.Parent.GetName()).FirstOrDefault();
      }
      else
      {
        // A root XElement maps to the first entry, which is the root type because CollectElements
        // adds an entry before visiting its children.
        return validElements.FirstOrDefault();
      }

      return result;
    }

    internal static bool IsXElement(this PropertyInfo property)
    {
      if (typeof(global::Xml.Schema.Linq.XTypedElement).IsAssignableFrom(property.PropertyType))
      {
        return true;
      }

      if (property.PropertyType.IsGenericList())
      {
        return true;
      }

      return false;
    }
    
    /// <summary>
    /// Stops the recursion from revisiting a name under the same parent name with an assignable
    /// type, which also ends cycles in recursive types.
    /// </summary>
    private static bool ContainsElement(this IList<ElementInfo> validElements, ElementInfo element)
    {
      if (!validElements.Any())
      {
        return false;
      }

      if (element.Parent == null)
      {
        return validElements.Where(el => el.Parent == null).FirstOrDefault() != null;
      }

      foreach (var validElement in validElements)
      {
        if (element.Name == validElement.Name &&
          element.ElementType.IsAssignableFrom(validElement.ElementType)
          && element.Parent.Name == validElement.Parent.Name)
        {
          return true;
        }
      }

      return false;
    }

    private static void CollectElements(this ElementInfo element)
    {
      if (ContainsElement(validElements, element))
      {
        return;
      }

      validElements.Add(element);
      PropertyInfo[] properties;

      if(element.ElementType.IsGenericList())
      {
        // For collection types the properties of the item type are used, read through the Item
        // indexer's return type, or the element type for arrays.
        properties = (element.ElementType.IsArray ? element.ElementType.GetElementType() : element.ElementType.GetProperty("Item").PropertyType).GetProperties();
      }
      else
      {
        properties = element.ElementType.GetProperties();
      }
        
      foreach (PropertyInfo p in properties)
      {
        if (p.IsXElement())
        {
          new ElementInfo(p.Name, p.PropertyType, element).CollectElements();
        }
        else if (p.IsXAttribute())
        {
            // Attributes is never null here: every entry built in this file comes from the
            // constructor that creates an empty list.
            element.Attributes.Add(p.Name);
        }
       }       
    }

    private static bool IsGenericList(this Type type)
    {
      if (type == null)
      {
        throw new ArgumentNullException("type");
      }

      // Any type implementing ICollection<T> counts, such as arrays and List<T>; a type exposing
      // only IEnumerable<T> does not.
      foreach (var itf in type.GetInterfaces())
      {
        if (itf.IsGenericType && itf.GetGenericTypeDefinition() == typeof(System.Collections.Generic.ICollection<>))
        {
          return true;
        }
      }

      return false;
    }
  }
}
