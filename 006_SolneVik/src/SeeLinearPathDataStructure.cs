using System;
using System.Windows.Forms;
using devDept.Eyeshot.Entities;
using devDept.Geometry;

namespace SolneVik
{
    public class SeeLinearPathDataStructure
    {
        public SeeLinearPathDataStructure()
        {
        }

        /// <summary>
        /// Lists the linearpath's own data under treeNode, then the common entity properties. A
        /// null linearpath or node adds nothing.
        /// </summary>
        public static void LoadDataStructure(LinearPath linearPath, TreeNode treeNode)
        {
            if (treeNode == null || linearPath == null)
            {
                return;
            }

            SeeEntityDataStructure.LoadVerticesDataStructure(linearPath.Vertices, treeNode.Nodes.Add(String.Format("Vertices [{0}]", linearPath.Vertices.Length)));
            SeeEntityDataStructure.LoadCommonStructureData(linearPath, treeNode);
        }
    }
}
