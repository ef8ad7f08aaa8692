using System;
using System.Windows.Forms;
using devDept.Eyeshot.Entities;
using devDept.Geometry;

namespace SolneVik
{
    public class SeePlanarSurfaceDataStructure : SeeSurfaceDataStructure
    {
        public SeePlanarSurfaceDataStructure()
        {
        }

        /// <summary>
        /// Lists the planarsurface's own data under treeNode, then the common entity properties. A
        /// null planarsurface or node adds nothing.
        /// </summary>
        public static void LoadDataStructure(PlanarSurface surface, TreeNode treeNode)
        {
            if (treeNode == null || surface == null)
            {
                return;
            }

            SeeEntityDataStructure.LoadPlaneDataStructure(surface.Plane, treeNode);
            SeeSurfaceDataStructure.LoadSurfaceData(surface, treeNode);
            SeeEntityDataStructure.LoadCommonStructureData(surface, treeNode);
        }
    }
}
