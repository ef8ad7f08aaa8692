using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Reflection;


namespace SeeCommon.FormatDefinition
{
  /// <summary>
  /// Class for testing whether a block is used in a format
  /// </summary>
  public class BlocksCheck
  {
    /// <summary>
    /// XML Definition of the format
    /// </summary>
    public string xml
    {
      set
      {
        // Each assignment replaces the whole set, so blocks from an earlier format never linger.
        _usedBlocks.Clear();

        List<string> blockNodes = new List<string>();

        // The element names come from the public fields of XMLNames.Blocks, so adding a field
        // there makes that element count as a block with no change here.
        foreach ( FieldInfo nodes in typeof( XMLNames.Blocks ).GetFields() )
        {
          blockNodes.Add( nodes.GetValue( null ).ToString() );
        }


        XDocument doc = XDocument.Parse( value );

        // A matched element without a Name attribute throws here, and duplicate names collapse
        // into one entry.
        _usedBlocks.UnionWith( doc.Root.Descendants()
                                       .Where(        elem => blockNodes.Contains( elem.Name.ToString() ) )
                                       .Select( (XElement elem) => elem.Attribute( XMLNames.Name ).Value ) );
      }
    }

    /// <summary>
    /// Is the block used in the format ?
    /// </summary>
    /// <param name="BlockName">name of the block</param>
    /// <returns>tells whether it is used or not</returns>
    public bool Contains( string BlockName )
    {
      // The lookup is case-sensitive and is false until xml has been set.
      return _usedBlocks.Contains( BlockName );
    }

    private HashSet<string> _usedBlocks = new HashSet<string>();
  }
}
