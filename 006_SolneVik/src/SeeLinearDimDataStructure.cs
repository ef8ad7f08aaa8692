/*
 * Fills a tree node with a linear dimension's extension points, text height, plane and vertices,
 * then its common entity properties.
 */
using System;
using System.Windows.Forms;
using devDept.Eyeshot.Entities;
using devDept.Geometry;

namespace SolneVik
{
    public class SeeLinearDimDataStructure
    {
        public SeeLinearDimDataStructure()
        {
        }

        /// <summary>
        /// Lists the lineardim's own data under treeNode, then the common entity properties. A
        /// null lineardim or node adds nothing.
        /// </summary>
        public static void LoadDataStructure(LinearDim dim, TreeNode treeNode)
        {
            // Returning here leaves treeNode untouched.
            if (treeNode == null || dim == null)
            {
                return;
            }

            // Children appear in call order: ExtLine1, ExtLine2, TextHeight, the plane data,
            // Vertices, then the common data.
            SeeEntityDataStructure.Load3DPointDataStructure(dim.ExtLine1, treeNode, "ExtLine1");
            SeeEntityDataStructure.Load3DPointDataStructure(dim.ExtLine2, treeNode, "ExtLine2");
            treeNode.Nodes.Add(String.Format("TextHeight = {0}", dim.TextHeight));
            SeeEntityDataStructure.LoadPlaneDataStructure(dim.Plane, treeNode);
            // The count goes into the node's own text before the helper fills it, so four vertices
            // show as "Vertices [4]".
            SeeEntityDataStructure.LoadVerticesDataStructure(dim.Vertices, treeNode.Nodes.Add(String.Format("Vertices [{0}]", dim.Vertices.Length)));
            SeeEntityDataStructure.LoadCommonStructureData(dim, treeNode);
        }
    }
}
