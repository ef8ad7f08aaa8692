using System;
using System.Windows.Forms;
using devDept.Eyeshot.Entities;
using devDept.Geometry;

namespace SolneVik
{
    public class SeeSolidDataStructure
    {
        public SeeSolidDataStructure()
        {
        }

        /// <summary>
        /// Lists the solid's own data under treeNode, then the common entity properties. A
        /// null solid or node adds nothing.
        /// </summary>
        public static void LoadDataStructure(Solid solid, TreeNode treeNode)
        {
            if (treeNode == null || solid == null)
            {
                return;
            }

            treeNode.Nodes.Add(String.Format("IsClosed = {0}", solid.IsClosed));
            treeNode.Nodes.Add(String.Format("TextureMapping = {0}", solid.TextureMapping));
            treeNode.Nodes.Add(String.Format("Portions = {0}", solid.Portions == null ? 0 : solid.Portions.Count));
            SeeEntityDataStructure.LoadCommonStructureData(solid, treeNode);
        }
    }
}
