/*
 * Lists a curve's degree, knot vector and control points under a tree view node, then its common
 * entity properties; a null curve or node adds nothing.
 */
using System;
using devDept.Eyeshot.Entities;
using devDept.Graphics;
using System.Windows.Forms;
using devDept.Geometry;

namespace SolneVik
{
    public class SeeCurveDataStructure
    {
        public SeeCurveDataStructure()
        {
        }
        public static void LoadDataStructure(Curve curve, TreeNode treeNode)
        {
            if (treeNode == null || curve == null)
            {
                return;
            }

            treeNode.Nodes.Add(String.Format("Degree = {0}", curve.Degree));

            // The knot node's label carries the knot count, and each knot becomes an indexed
            // child, for example "[0] = 0".
            TreeNode knotVectorNode = treeNode.Nodes.Add(String.Format("knotVector [{0}]", curve.KnotVector.Length));
            SeeEntityDataStructure.LoadArrayDataStructure(curve.KnotVector, knotVectorNode);

            SeeEntityDataStructure.LoadControlPointsDataStructure(curve.ControlPoints, treeNode);

            SeeEntityDataStructure.LoadCommonStructureData(curve, treeNode);
        }
    }
}
