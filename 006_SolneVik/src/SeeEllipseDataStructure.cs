/*
 * Adds an ellipse's center (with X, Y and Z children), its two radii, its plane and its common
 * entity properties as children of a tree view node. A null ellipse or node adds nothing.
 */
using System;
using devDept.Eyeshot.Entities;
using devDept.Graphics;
using System.Windows.Forms;
using devDept.Geometry;

namespace SolneVik
{
    class SeeEllipseDataStructure
    {
        public SeeEllipseDataStructure()
        {
        }
        public static void LoadDataStructure(Ellipse ellipse, TreeNode treeNode)
        {
            if (treeNode == null || ellipse == null)
            {
                return;
            }

            SeeEntityDataStructure.Load3DPointDataStructure(ellipse.Center, treeNode, "Center");
            
            treeNode.Nodes.Add(String.Format("Radius X = {0}", ellipse.RadiusX));

            treeNode.Nodes.Add(String.Format("Radius Y = {0}", ellipse.RadiusY));

            SeeEntityDataStructure.LoadPlaneDataStructure(ellipse.Plane, treeNode);

            SeeEntityDataStructure.LoadCommonStructureData(ellipse, treeNode);
        }
    }
}
