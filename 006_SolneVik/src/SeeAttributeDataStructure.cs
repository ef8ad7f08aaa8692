/*
 * Lists an Eyeshot attribute definition under a tree node. The insertion point comes first, then
 * one text line per property, then the plane and the common entity data. Values are formatted with
 * String.Format, so booleans and enums appear as their names.
 */
using System;
using System.Windows.Forms;

using devDept.Eyeshot.Entities;

namespace SolneVik
{
  public class SeeAttributeDataStructure
  {
    public static void LoadDataStructure( devDept.Eyeshot.Entities.Attribute attribute, TreeNode treeNode )
    {
      SeeEntityDataStructure.Load3DPointDataStructure( attribute.InsertionPoint, treeNode, "InsertionPoint" );
      treeNode.Nodes.Add( String.Format( "Tag = {0}", attribute.Tag ) );
      treeNode.Nodes.Add( String.Format( "Value = {0}", attribute.Value ) );
      treeNode.Nodes.Add( String.Format( "Height = {0}", attribute.Height ) );
      treeNode.Nodes.Add( String.Format( "Constant = {0}", attribute.Constant ) );
      treeNode.Nodes.Add( String.Format( "Invisible = {0}", attribute.Invisible ) );
      treeNode.Nodes.Add( String.Format( "Preset = {0}", attribute.Preset ) );
      treeNode.Nodes.Add( String.Format( "Prompt = {0}", attribute.Prompt ) );
      treeNode.Nodes.Add( String.Format( "Verify = {0}", attribute.Verify ) );
      treeNode.Nodes.Add( String.Format( "Alignment = {0}", attribute.Alignment.ToString() ) );
      treeNode.Nodes.Add( String.Format( "Backward = {0}", attribute.Backward ) );
      // A null style name is shown as "Default" rather than left blank.
      treeNode.Nodes.Add( String.Format( "Style = {0}", ( attribute.StyleName == null ) ? "Default" : attribute.StyleName ) );

      SeeEntityDataStructure.LoadPlaneDataStructure( attribute.Plane, treeNode );
      SeeEntityDataStructure.LoadCommonStructureData( attribute, treeNode );
    }
  }
}
