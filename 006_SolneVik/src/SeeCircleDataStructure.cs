/*
 * Lists an Eyeshot circle under a tree node as center, radius and plane, followed by the common
 * entity data.
 */
using System;
using System.Windows.Forms;

using devDept.Eyeshot.Entities;

namespace SolneVik
{
  public class SeeCircleDataStructure
  {
    public static void LoadDataStructure( Circle circle, TreeNode treeNode )
    {
      SeeEntityDataStructure.Load3DPointDataStructure( circle.Center, treeNode, "Center" );
      treeNode.Nodes.Add( String.Format( "Radius = {0}", circle.Radius.ToString() ) );
      SeeEntityDataStructure.LoadPlaneDataStructure( circle.Plane, treeNode );
      SeeEntityDataStructure.LoadCommonStructureData( circle, treeNode );
    }
  }
}
