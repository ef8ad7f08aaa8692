using System;
using System.Windows.Forms;
using devDept.Eyeshot.Entities;
using devDept.Geometry;

namespace SolneVik
{
    public class SeeRegionDataStructure
    {
        public SeeRegionDataStructure()
        {
        }

        /// <summary>
        /// Lists the region's own data under treeNode, then the common entity properties. A
        /// null region or node adds nothing.
        /// </summary>
        public static void LoadDataStructure(devDept.Eyeshot.Entities.Region region, TreeNode treeNode)
        {
            if (treeNode == null || region == null)
            {
                return;
            }

            SeeEntityDataStructure.LoadPlaneDataStructure(region.Plane, treeNode);
            TreeNode contoursNode = treeNode.Nodes.Add(String.Format("ContourList [{0}]", region.ContourList.Count));
            // Only contours that are entities are listed, through the general dispatcher.
            foreach (ICurve contour in region.ContourList)
                if (contour is Entity)
                    SeeEntityDataStructure.LoadDataStructure((Entity)contour, contoursNode);
            SeeEntityDataStructure.LoadCommonStructureData(region, treeNode);
        }
    }
}
