using System;
using System.Windows.Forms;
using devDept.Eyeshot.Entities;
using devDept.Geometry;

namespace SolneVik
{
    public class SeePictureDataStructure
    {
        public SeePictureDataStructure()
        {
        }

        /// <summary>
        /// Lists the picture's own data under treeNode, then the common entity properties. A
        /// null picture or node adds nothing.
        /// </summary>
        public static void LoadDataStructure(Picture picture, TreeNode treeNode)
        {
            if (treeNode == null || picture == null)
            {
                return;
            }

            treeNode.Nodes.Add(String.Format("Width = {0}", picture.Width));
            treeNode.Nodes.Add(String.Format("Height = {0}", picture.Height));
            treeNode.Nodes.Add(String.Format("Lighted = {0}", picture.Lighted));
            SeeEntityDataStructure.LoadPlaneDataStructure(picture.Plane, treeNode);
            SeeEntityDataStructure.LoadCommonStructureData(picture, treeNode);
        }
    }
}
