using System;
using System.Windows.Forms;
using devDept.Eyeshot.Entities;
using devDept.Geometry;

namespace SolneVik
{
    public class SeeTrimCurveDataStructure
    {
        public SeeTrimCurveDataStructure()
        {
        }

        /// <summary>
        /// Lists the trimcurve's own data under treeNode, then the common entity properties. A
        /// null trimcurve or node adds nothing.
        /// </summary>
        public static void LoadDataStructure(TrimCurve curve, TreeNode treeNode)
        {
            if (treeNode == null || curve == null)
            {
                return;
            }

            treeNode.Nodes.Add(String.Format("Degree = {0}", curve.Degree));
            SeeEntityDataStructure.LoadArrayDataStructure(curve.KnotVector, treeNode.Nodes.Add(String.Format("knotVector [{0}]", curve.KnotVector.Length)));
            SeeEntityDataStructure.LoadControlPointsDataStructure(curve.ControlPoints, treeNode);
            SeeEntityDataStructure.LoadCommonStructureData(curve, treeNode);
        }
    }
}
