/*
 * Shows an elliptical arc under a tree view node with the same layout as the ellipse loader, plus
 * a Domain node. That node holds the parameter interval's t0 and t1 and sits between the radii and
 * the plane. Nothing is added if either argument is null.
 */
using System;
using devDept.Eyeshot.Entities;
using devDept.Graphics;
using System.Windows.Forms;

namespace SolneVik
{
    public class SeeEllipticalArcDataStructure
    {
        public SeeEllipticalArcDataStructure()
        {
        }

        public static void LoadDataStructure(EllipticalArc ellipticalArc, TreeNode treeNode)
        {
            if (treeNode == null || ellipticalArc == null)
            {
                return;
            }

            SeeEntityDataStructure.Load3DPointDataStructure(ellipticalArc.Center, treeNode, "Center");

            treeNode.Nodes.Add(String.Format("Radius X = {0}", ellipticalArc.RadiusX));

            treeNode.Nodes.Add(String.Format("Radius Y = {0}", ellipticalArc.RadiusY));

            SeeEntityDataStructure.LoadIntervalDataStructure(ellipticalArc.Domain, treeNode);

            SeeEntityDataStructure.LoadPlaneDataStructure(ellipticalArc.Plane, treeNode);

            SeeEntityDataStructure.LoadCommonStructureData(ellipticalArc, treeNode);
        }
    }
}
