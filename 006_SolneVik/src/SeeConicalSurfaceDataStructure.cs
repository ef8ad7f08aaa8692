/*
 * Adds a conical surface's properties as children of a tree view node. The order is seam plane,
 * radius, half angle and tip, then the generatrix when it is an Entity, then general surface data
 * and common entity properties. Nodes appear in call order, and nothing is added when either
 * argument is null.
 */
using System;
using System.Windows.Forms;
using devDept.Eyeshot;
using devDept.Eyeshot.Entities;
using devDept.Geometry;

namespace SolneVik
{
    public class SeeConicalSurfaceDataStructure:SeeSurfaceDataStructure
    {
        public SeeConicalSurfaceDataStructure()
        {
        }
        public static void LoadDataStructure(ConicalSurface surface, TreeNode treeNode)
        {
            if (treeNode == null || surface == null)
            {
                return;
            }

            SeeEntityDataStructure.LoadPlaneDataStructure(surface.SeamPlane, treeNode);
            var radiusNode = treeNode.Nodes.Add(String.Format("Radius = {0}", surface.Radius));
            var halfAngleNode = treeNode.Nodes.Add(String.Format("HalfAngle = {0}", surface.HalfAngle));
            SeeEntityDataStructure.Load3DPointDataStructure(surface.Tip, treeNode, "Tip");

            // A generatrix that is not an Entity is not shown. An Entity generatrix goes through
            // the general dispatcher and so gets its own subtree under this node.
            if (surface.Generatrix != null)
            {
                if (surface.Generatrix is Entity)
                {
                    SeeEntityDataStructure.LoadDataStructure((Entity)surface.Generatrix, treeNode);
                }
            }

            SeeSurfaceDataStructure.LoadSurfaceData(surface, treeNode);
            SeeEntityDataStructure.LoadCommonStructureData(surface, treeNode);
        }
    }
}
