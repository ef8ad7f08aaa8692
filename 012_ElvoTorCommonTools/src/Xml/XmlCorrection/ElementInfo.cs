/*
 * Describes one allowed element found by reflection: its name, the .NET type it maps to, the entry
 * it sits under and the attribute names allowed on it.
 */
using System;
using System.Collections.Generic;
using Xml.Schema.Linq;

namespace ElvoTor.CommonTools.Xml.XmlCorrection
{
  internal class ElementInfo
  {
    private string name;
    private Type elementType;
    private ElementInfo parent;
    private IList<string> attributes;

    internal string Name
    {
      get { return name; }
      set { name = value; }
    }

    internal Type ElementType 
    {
      get { return elementType; } 
      set { elementType = value; } 
    }

    internal ElementInfo Parent
    {
      get { return parent; }
      set { parent = value; }
    }

    internal IList<string> Attributes
    {
      get { return attributes; }
      set { attributes = value; }
    }

    /// <summary>
    /// Attributes stays null with this constructor, so adding attribute names needs one of the
    /// other two.
    /// </summary>
    internal ElementInfo(string name, Type elementType)
    {
      Name = name;
      ElementType = elementType;
    }

    internal ElementInfo(string name, Type elementType, ElementInfo parent)
    {
      Name = name;
      ElementType = elementType;
      Parent = parent;
      Attributes = new List<string>();
    }

    internal ElementInfo(string name, Type elementType, ElementInfo parent, IList<string> attributes)
    {
      Name = name;
      ElementType = elementType;
      Parent = parent;
      // The list is stored as given, not copied, so later changes to it show through.
      Attributes = attributes;
    }
  }
}
