using System;
using System.Windows.Forms;
using devDept.Eyeshot.Entities;
using devDept.Geometry;

namespace SolneVik
{
    public class SeeToroidalSurfaceDataStructure : SeeSurfaceDataStructure
    {
        public SeeToroidalSurfaceDataStructure()
        {
        }

        /// <summary>
        /// Lists the toroidalsurface's own data under treeNode, then the common entity properties. A
        /// null toroidalsurface or node adds nothing.
        /// </summary>
        public static void LoadDataStructure(ToroidalSurface surface, TreeNode treeNode)
        {
            if (treeNode == null || surface == null)
            {
                return;
            }

            SeeEntityDataStructure.LoadPlaneDataStructure(surface.SeamPlane, treeNode);
            treeNode.Nodes.Add(String.Format("MajorRadius = {0}", surface.MajorRadius));
            treeNode.Nodes.Add(String.Format("MinorRadius = {0}", surface.MinorRadius));
            SeeSurfaceDataStructure.LoadSurfaceData(surface, treeNode);
            SeeEntityDataStructure.LoadCommonStructureData(surface, treeNode);
        }
    }
}
