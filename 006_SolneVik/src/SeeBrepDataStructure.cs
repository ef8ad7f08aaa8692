using System;
using System.Windows.Forms;
using devDept.Eyeshot.Entities;
using devDept.Geometry;

namespace SolneVik
{
    public class SeeBrepDataStructure
    {
        public SeeBrepDataStructure()
        {
        }

        /// <summary>
        /// Lists the brep's own data under treeNode, then the common entity properties. A
        /// null brep or node adds nothing.
        /// </summary>
        public static void LoadDataStructure(devDept.Eyeshot.Entities.Brep brep, TreeNode treeNode)
        {
            if (treeNode == null || brep == null)
            {
                return;
            }

            SeeEntityDataStructure.LoadVerticesDataStructure(brep.Vertices, treeNode.Nodes.Add(String.Format("Vertices [{0}]", brep.Vertices.Length)));
            treeNode.Nodes.Add(String.Format("Edges = {0}", brep.Edges == null ? 0 : brep.Edges.Length));
            treeNode.Nodes.Add(String.Format("Faces = {0}", brep.Faces == null ? 0 : brep.Faces.Length));
            SeeEntityDataStructure.LoadCommonStructureData(brep, treeNode);
        }
    }
}
