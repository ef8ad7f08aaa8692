/*
 * Fills a Windows Forms tree node with readable child entries for an Eyeshot arc: its center
 * point, radius, domain interval and plane, followed by the properties every entity shares.
 */
using System;
using System.Windows.Forms;

using devDept.Eyeshot.Entities;

namespace SolneVik
{
  public class SeeArcDataStructure
  {
    public static void LoadDataStructure( Arc arc, TreeNode treeNode )
    {
      SeeEntityDataStructure.Load3DPointDataStructure( arc.Center, treeNode, "Center" );
      treeNode.Nodes.Add( String.Format( "Radius = {0}", arc.Radius.ToString() ) );
      SeeEntityDataStructure.LoadIntervalDataStructure( arc.Domain, treeNode );
      SeeEntityDataStructure.LoadPlaneDataStructure( arc.Plane, treeNode );
      SeeEntityDataStructure.LoadCommonStructureData( arc, treeNode );
    }
  }
}
