using System;
using System.Windows.Forms;
using devDept.Eyeshot.Entities;
using devDept.Geometry;

namespace SolneVik
{
    public class SeeQuadDataStructure
    {
        public SeeQuadDataStructure()
        {
        }

        /// <summary>
        /// Lists the quad's own data under treeNode, then the common entity properties. A
        /// null quad or node adds nothing.
        /// </summary>
        public static void LoadDataStructure(Quad quad, TreeNode treeNode)
        {
            if (treeNode == null || quad == null)
            {
                return;
            }

            SeeEntityDataStructure.LoadVerticesDataStructure(quad.Vertices, treeNode.Nodes.Add(String.Format("Vertices [{0}]", quad.Vertices.Length)));
            SeeEntityDataStructure.LoadCommonStructureData(quad, treeNode);
        }
    }
}
