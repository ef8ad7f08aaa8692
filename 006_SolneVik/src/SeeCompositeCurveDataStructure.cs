/*
 * Shows an Eyeshot composite curve as a count of its member curves, then each member's own
 * structure, then the common entity data.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using devDept.Eyeshot.Entities;

namespace SolneVik
{
  public class SeeCompositeCurveDataStructure
  {
    public static void LoadDataStructure( CompositeCurve curve, TreeNode treeNode )
    {
      if( curve == null || treeNode == null )
        return;

      List<Entity> contours = null;
      int contoursCount = 0;

      if( curve.CurveList != null && curve.CurveList.Count > 0 )
      {
        contours = new List<Entity>();
        for( int i = 0; i < curve.CurveList.Count; ++i )
        {
          ICurve contour = curve.CurveList[i];
          // Only non-null members that are also Entity objects are kept, so the count can be lower
          // than CurveList.Count; three curves with one null give "Contours [2]".
          if( contour != null && contour is Entity )
            contours.Add( ( Entity )contour );
        }
        contoursCount = contours.Count;
      }

      treeNode.Nodes.Add( String.Format( "Contours [{0}]", contoursCount ) );
      for( int i = 0; i < contoursCount; ++i )
        SeeEntityDataStructure.LoadDataStructure( contours[i], treeNode );

      SeeEntityDataStructure.LoadCommonStructureData( curve, treeNode );
    }
  }
}
