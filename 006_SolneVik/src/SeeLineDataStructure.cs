using System;
using System.Windows.Forms;
using devDept.Eyeshot.Entities;
using devDept.Geometry;

namespace SolneVik
{
    public class SeeLineDataStructure
    {
        public SeeLineDataStructure()
        {
        }

        /// <summary>
        /// Lists the line's own data under treeNode, then the common entity properties. A
        /// null line or node adds nothing.
        /// </summary>
        public static void LoadDataStructure(Line line, TreeNode treeNode)
        {
            if (treeNode == null || line == null)
            {
                return;
            }

            SeeEntityDataStructure.Load3DPointDataStructure(line.StartPoint, treeNode, "StartPoint");
            SeeEntityDataStructure.Load3DPointDataStructure(line.EndPoint, treeNode, "EndPoint");
            SeeEntityDataStructure.LoadCommonStructureData(line, treeNode);
        }
    }
}
