/*
 * Shows a cylindrical surface under a tree view node: seam plane, radius, the generatrix when it
 * is an Entity, then general surface data and common entity properties, in that order. Returns
 * without adding anything when either argument is null.
 */
using System;
using System.Windows.Forms;
using devDept.Eyeshot;
using devDept.Eyeshot.Entities;
using devDept.Geometry;

namespace SolneVik
{
    public class SeeCylindricalSurfaceDataStructure:SeeSurfaceDataStructure
    {
        public SeeCylindricalSurfaceDataStructure()
        {
        }
        public static void LoadDataStructure(CylindricalSurface surface, TreeNode treeNode)
        {
            if (treeNode == null || surface == null)
            {
                return;
            }

            SeeEntityDataStructure.LoadPlaneDataStructure( surface.SeamPlane, treeNode );

            var radiusNode = treeNode.Nodes.Add(String.Format("Radius = {0}", surface.Radius));

            // A generatrix that is not an Entity is left out. An Entity generatrix is expanded
            // recursively through SeeEntityDataStructure.LoadDataStructure as a child subtree.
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
