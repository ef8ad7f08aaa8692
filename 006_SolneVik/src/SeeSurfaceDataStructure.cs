/*
 * Lists a NURBS surface's degrees, knot vectors and control point grid as child nodes of a
 * TreeNode, followed by the common entity properties. LoadSurfaceData is public so that the
 * revolved, spherical, tabulated and toroidal surface listers can add their own fields first and
 * then reuse it.
 */
using System;
using System.Windows.Forms;
using devDept.Eyeshot.Entities;
using devDept.Geometry;

namespace SolneVik
{
    public class SeeSurfaceDataStructure
    {
        public SeeSurfaceDataStructure()
        {
        }

        /// <summary>
        /// Lists a NURBS surface's data, then the common entity properties. A null surface or node
        /// adds nothing.
        /// </summary>
        public static void LoadDataStructure(Surface surface, TreeNode treeNode)
        {
            if (treeNode == null || surface == null)
            {
                return;
            }

            // LoadSurfaceData makes the same null checks, so callers can use it on its own. Here
            // it runs first so that the surface nodes come before the common properties.
            LoadSurfaceData(surface, treeNode);
            SeeEntityDataStructure.LoadCommonStructureData(surface, treeNode);
        }

        /// <summary>
        /// Degrees, knot vectors and control points (row by row) of the surface.
        /// </summary>
        public static void LoadSurfaceData(Surface surface, TreeNode treeNode)
        {
            if (treeNode == null || surface == null)
            {
                return;
            }

            treeNode.Nodes.Add(String.Format("DegreeU = {0}", surface.DegreeU));
            treeNode.Nodes.Add(String.Format("DegreeV = {0}", surface.DegreeV));
            // A null knot vector adds no node at all. Otherwise the label carries the length, e.g.
            // "knotVectorU [7]".
            if (surface.KnotVectorU != null)
                SeeEntityDataStructure.LoadArrayDataStructure(surface.KnotVectorU, treeNode.Nodes.Add(String.Format("knotVectorU [{0}]", surface.KnotVectorU.Length)));
            if (surface.KnotVectorV != null)
                SeeEntityDataStructure.LoadArrayDataStructure(surface.KnotVectorV, treeNode.Nodes.Add(String.Format("knotVectorV [{0}]", surface.KnotVectorV.Length)));
            if (surface.ControlPoints != null)
            {
                // The label gives rows by columns from GetLength(0) and GetLength(1). For example,
                // a 3 x 4 grid gives "ControlPoints [3 x 4]" and 12 children.
                TreeNode ctrlNode = treeNode.Nodes.Add(String.Format("ControlPoints [{0} x {1}]", surface.ControlPoints.GetLength(0), surface.ControlPoints.GetLength(1)));
                // Points go row by row and all sit directly under ctrlNode, so the grid shape
                // shows only in the label.
                for (int i = 0; i < surface.ControlPoints.GetLength(0); i++)
                    for (int j = 0; j < surface.ControlPoints.GetLength(1); j++)
                        SeeEntityDataStructure.LoadPoint4DDataStructure(surface.ControlPoints[i, j], ctrlNode, "Point4D");
            }
        }
    }
}
