/*
 * Builds a readable tree for an Eyeshot block reference. The block-level entries come first: name,
 * insertion point, attribute count, transformation and common entity data. Each attribute
 * reference gets its own child node, filled by LoadAttributeRef, so attribute details sit one
 * level deeper than the block's own properties.
 */
using System;
using System.Windows.Forms;
using devDept.Eyeshot;

using devDept.Eyeshot.Entities;

namespace SolneVik
{
  public class SeeBlockReferenceDataStructure
  {
    public static void LoadDataStructure( BlockReference reference, TreeNode treeNode )
    {
      TreeNode attrRefNode = null;

      treeNode.Nodes.Add( String.Format( "BlockName = {0}", reference.BlockName ) );
      SeeEntityDataStructure.Load3DPointDataStructure( reference.InsertionPoint, treeNode, "InsertionPoint" );
      treeNode.Nodes.Add( String.Format( "Attributes = {0}", reference.Attributes.Count.ToString() ) );

      // One node per attribute key, labelled with the tag; the count line above matches the number
      // of these nodes.
      foreach( string AttTag in reference.Attributes.Keys )
      {
        attrRefNode = treeNode.Nodes.Add( AttTag );
        LoadAttributeRef( reference.Attributes[AttTag], attrRefNode );
      }
      SeeEntityDataStructure.LoadTransformationDataStructure( reference.Transformation, treeNode );
      SeeEntityDataStructure.LoadCommonStructureData( reference, treeNode );
    }

    /// <summary>
    /// Writes the value, plane, text flags, color, line weight, line type and layer of one
    /// attribute reference as lines under the given node; it returns early on a null reference or
    /// node.
    /// </summary>
    private static void LoadAttributeRef( AttributeReference attrRef, TreeNode treeNode )
    {
      if( attrRef == null || treeNode == null )
        return;

      string val = "";
      // A null or empty value is shown as an empty string, so the line always reads "Value = "
      // with nothing after it.
      if( attrRef.Value != null && attrRef.Value != String.Empty )
        val = attrRef.Value;

      treeNode.Nodes.Add( String.Format( "Value = {0}", val ) );
      SeeEntityDataStructure.LoadPlaneDataStructure( attrRef.Plane, treeNode );
      treeNode.Nodes.Add( String.Format( "Height = {0}", attrRef.Height ) );
      treeNode.Nodes.Add( String.Format( "Constant = {0}", attrRef.Constant ) );
      treeNode.Nodes.Add( String.Format( "Invisible = {0}", attrRef.Invisible ) );
      treeNode.Nodes.Add( String.Format( "Preset = {0}", attrRef.Preset ) );
      treeNode.Nodes.Add( String.Format( "Verify = {0}", attrRef.Verify ) );
      treeNode.Nodes.Add( String.Format( "Visible = {0}", attrRef.Visible ) );
      treeNode.Nodes.Add( String.Format( "Alignment = {0}", attrRef.Alignment ) );
      treeNode.Nodes.Add( String.Format( "Backward = {0}", attrRef.Backward ) );
      // A null style name becomes an empty string here, unlike the "Default" text shown for
      // attribute definitions.
      treeNode.Nodes.Add( String.Format( "Style = {0}", ( attrRef.StyleName != null ) ? attrRef.StyleName : "" ) );
      treeNode.Nodes.Add( String.Format( "UpsideDown = {0}", attrRef.UpsideDown ) );
      treeNode.Nodes.Add( String.Format( "WidthFactor = {0}", attrRef.WidthFactor ) );
      treeNode.Nodes.Add( String.Format( "ColorMethod = {0}", attrRef.ColorMethod ) );
      // Only the color's name is listed, not its separate components.
      treeNode.Nodes.Add( String.Format( "Color = {0}", attrRef.Color.Name ) );
      treeNode.Nodes.Add( String.Format( "LineWeightMethod = {0}", attrRef.LineWeightMethod ) );
      treeNode.Nodes.Add( String.Format( "LineWeight = {0}", attrRef.LineWeight ) );
      treeNode.Nodes.Add( String.Format( "LineTypeMethod = {0}", attrRef.LineTypeMethod ) );
      treeNode.Nodes.Add( String.Format( "LayerName = {0}", attrRef.LayerName ) );
      treeNode.Nodes.Add( String.Format( "LineTypeName = {0}", ( attrRef.LineTypeName == null ) ? "" : attrRef.LineTypeName ) );
      treeNode.Nodes.Add( String.Format( "LineTypeScale = {0}", attrRef.LineTypeScale ) );
    }
  }
}
