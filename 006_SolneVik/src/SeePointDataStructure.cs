using System;
using System.Windows.Forms;
using devDept.Eyeshot.Entities;
using devDept.Geometry;

namespace SolneVik
{
    public class SeePointDataStructure
    {
        public SeePointDataStructure()
        {
        }

        /// <summary>
        /// Lists the point's own data under treeNode, then the common entity properties. A
        /// null point or node adds nothing.
        /// </summary>
        public static void LoadDataStructure(devDept.Eyeshot.Entities.Point point, TreeNode treeNode)
        {
            if (treeNode == null || point == null)
            {
                return;
            }

            SeeEntityDataStructure.LoadVerticesDataStructure(point.Vertices, treeNode.Nodes.Add(String.Format("Vertices [{0}]", point.Vertices.Length)));
            SeeEntityDataStructure.LoadCommonStructureData(point, treeNode);
        }
    }
}
