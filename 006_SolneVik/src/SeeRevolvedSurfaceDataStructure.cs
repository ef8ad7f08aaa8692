using System;
using System.Windows.Forms;
using devDept.Eyeshot.Entities;
using devDept.Geometry;

namespace SolneVik
{
    public class SeeRevolvedSurfaceDataStructure : SeeSurfaceDataStructure
    {
        public SeeRevolvedSurfaceDataStructure()
        {
        }

        /// <summary>
        /// Lists the revolvedsurface's own data under treeNode, then the common entity properties. A
        /// null revolvedsurface or node adds nothing.
        /// </summary>
        public static void LoadDataStructure(RevolvedSurface surface, TreeNode treeNode)
        {
            if (treeNode == null || surface == null)
            {
                return;
            }

            SeeEntityDataStructure.LoadPlaneDataStructure(surface.SeamPlane, treeNode);
            // Only a generatrix that is an Entity is listed, through the general dispatcher.
            if (surface.Generatrix is Entity)
                SeeEntityDataStructure.LoadDataStructure((Entity)surface.Generatrix, treeNode);
            SeeSurfaceDataStructure.LoadSurfaceData(surface, treeNode);
            SeeEntityDataStructure.LoadCommonStructureData(surface, treeNode);
        }
    }
}
