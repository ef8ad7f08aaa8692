using System;
using System.Windows.Forms;
using devDept.Eyeshot.Entities;
using devDept.Geometry;

namespace SolneVik
{
    public class SeeTriangleDataStructure
    {
        public SeeTriangleDataStructure()
        {
        }

        /// <summary>
        /// Lists the triangle's own data under treeNode, then the common entity properties. A
        /// null triangle or node adds nothing.
        /// </summary>
        public static void LoadDataStructure(Triangle triangle, TreeNode treeNode)
        {
            if (treeNode == null || triangle == null)
            {
                return;
            }

            SeeEntityDataStructure.LoadVerticesDataStructure(triangle.Vertices, treeNode.Nodes.Add(String.Format("Vertices [{0}]", triangle.Vertices.Length)));
            SeeEntityDataStructure.LoadCommonStructureData(triangle, treeNode);
        }
    }
}
