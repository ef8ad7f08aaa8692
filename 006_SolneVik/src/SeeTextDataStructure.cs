/*
 * Lists a Text entity's fields as child nodes of a TreeNode. The insertion point comes first, then
 * the string, height, alignment, backward flag, style and width factor, then the plane, and the
 * common entity properties last.
 */
using System;
using System.Windows.Forms;
using devDept.Eyeshot.Entities;
using devDept.Geometry;

namespace SolneVik
{
    public class SeeTextDataStructure
    {
        public SeeTextDataStructure()
        {
        }

        /// <summary>
        /// Lists the text's own data under treeNode, then the common entity properties. A
        /// null text or node adds nothing.
        /// </summary>
        public static void LoadDataStructure(Text text, TreeNode treeNode)
        {
            if (treeNode == null || text == null)
            {
                return;
            }

            // A null text or node has already returned above, so every listed node belongs to a
            // real entity.
            SeeEntityDataStructure.Load3DPointDataStructure(text.InsertionPoint, treeNode, "InsertionPoint");
            treeNode.Nodes.Add(String.Format("TextString = {0}", text.TextString));
            treeNode.Nodes.Add(String.Format("Height = {0}", text.Height));
            treeNode.Nodes.Add(String.Format("Alignment = {0}", text.Alignment));
            treeNode.Nodes.Add(String.Format("Backward = {0}", text.Backward));
            treeNode.Nodes.Add(String.Format("StyleName = {0}", text.StyleName));
            treeNode.Nodes.Add(String.Format("WidthFactor = {0}", text.WidthFactor));
            // The plane is listed after the scalar fields, unlike the read order in SeeTextWriter,
            // which reads the plane last after the style name.
            SeeEntityDataStructure.LoadPlaneDataStructure(text.Plane, treeNode);
            SeeEntityDataStructure.LoadCommonStructureData(text, treeNode);
        }
    }
}
