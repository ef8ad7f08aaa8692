using System;
using System.Windows.Forms;
using devDept.Eyeshot.Entities;
using devDept.Geometry;

namespace SolneVik
{
    public class SeeJointDataStructure
    {
        public SeeJointDataStructure()
        {
        }

        /// <summary>
        /// Lists the joint's own data under treeNode, then the common entity properties. A
        /// null joint or node adds nothing.
        /// </summary>
        public static void LoadDataStructure(Joint joint, TreeNode treeNode)
        {
            if (treeNode == null || joint == null)
            {
                return;
            }

            SeeEntityDataStructure.LoadVerticesDataStructure(joint.Vertices, treeNode.Nodes.Add(String.Format("Vertices [{0}]", joint.Vertices.Length)));
            treeNode.Nodes.Add(String.Format("Radius = {0}", joint.Radius));
            treeNode.Nodes.Add(String.Format("SubdivisionLevel = {0}", joint.SubdivisionLevel));
            SeeEntityDataStructure.LoadCommonStructureData(joint, treeNode);
        }
    }
}
