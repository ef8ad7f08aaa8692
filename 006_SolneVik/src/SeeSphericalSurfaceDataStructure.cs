using System;
using System.Windows.Forms;
using devDept.Eyeshot.Entities;
using devDept.Geometry;

namespace SolneVik
{
    public class SeeSphericalSurfaceDataStructure : SeeSurfaceDataStructure
    {
        public SeeSphericalSurfaceDataStructure()
        {
        }

        /// <summary>
        /// Lists the sphericalsurface's own data under treeNode, then the common entity properties. A
        /// null sphericalsurface or node adds nothing.
        /// </summary>
        public static void LoadDataStructure(SphericalSurface surface, TreeNode treeNode)
        {
            if (treeNode == null || surface == null)
            {
                return;
            }

            SeeEntityDataStructure.LoadPlaneDataStructure(surface.SeamPlane, treeNode);
            treeNode.Nodes.Add(String.Format("Radius = {0}", surface.Radius));
            SeeSurfaceDataStructure.LoadSurfaceData(surface, treeNode);
            SeeEntityDataStructure.LoadCommonStructureData(surface, treeNode);
        }
    }
}
