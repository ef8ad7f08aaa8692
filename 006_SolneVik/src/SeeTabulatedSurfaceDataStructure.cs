using System;
using System.Windows.Forms;
using devDept.Eyeshot.Entities;
using devDept.Geometry;

namespace SolneVik
{
    public class SeeTabulatedSurfaceDataStructure : SeeSurfaceDataStructure
    {
        public SeeTabulatedSurfaceDataStructure()
        {
        }

        /// <summary>
        /// Lists the tabulatedsurface's own data under treeNode, then the common entity properties. A
        /// null tabulatedsurface or node adds nothing.
        /// </summary>
        public static void LoadDataStructure(TabulatedSurface surface, TreeNode treeNode)
        {
            if (treeNode == null || surface == null)
            {
                return;
            }

            SeeEntityDataStructure.LoadVector3DDataStructure(surface.Generatrix, treeNode, "Generatrix");
            // Only a directrix that is an Entity is listed, through the general dispatcher.
            if (surface.Directrix is Entity)
                SeeEntityDataStructure.LoadDataStructure((Entity)surface.Directrix, treeNode);
            SeeSurfaceDataStructure.LoadSurfaceData(surface, treeNode);
            SeeEntityDataStructure.LoadCommonStructureData(surface, treeNode);
        }
    }
}
