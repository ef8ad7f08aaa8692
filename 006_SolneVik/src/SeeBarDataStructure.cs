/*
 * Shows an Eyeshot bar in a tree node as its two end points, radius, slice count and the common
 * entity data.
 */
using System;
using System.Windows.Forms;

using devDept.Eyeshot.Entities;

namespace SolneVik
{
  public class SeeBarDataStructure
  {
    public static void LoadDataStructure( Bar _bar, TreeNode treeNode )
    {
      // A null bar or null node leaves the tree untouched, so callers need no checks of their own.
      if( _bar == null || treeNode == null )
        return;

      SeeEntityDataStructure.Load3DPointDataStructure( _bar.StartPoint, treeNode, "StartPoint" );
      SeeEntityDataStructure.Load3DPointDataStructure( _bar.EndPoint, treeNode, "EndPoint" );
      treeNode.Nodes.Add( String.Format( "Radius = {0}", _bar.Radius ) );
      treeNode.Nodes.Add( String.Format( "Slices = {0}", _bar.Slices ) ); // number of slices

      SeeEntityDataStructure.LoadCommonStructureData( _bar, treeNode );
    }
  }
}
