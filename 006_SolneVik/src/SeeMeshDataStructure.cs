/*
 * Fills a tree node with a mesh's nature, edge style, vertices and triangle index list, then its
 * common entity properties.
 */
using System;
using System.Windows.Forms;
using devDept.Eyeshot.Entities;
using devDept.Geometry;

namespace SolneVik
{
    public class SeeMeshDataStructure
    {
        public SeeMeshDataStructure()
        {
        }

        /// <summary>
        /// Lists the mesh's own data under treeNode, then the common entity properties. A
        /// null mesh or node adds nothing.
        /// </summary>
        public static void LoadDataStructure(Mesh mesh, TreeNode treeNode)
        {
            if (treeNode == null || mesh == null)
            {
                return;
            }

            // Enum values are written through String.Format, so the node shows the member name.
            treeNode.Nodes.Add(String.Format("MeshNature = {0}", mesh.MeshNature));
            treeNode.Nodes.Add(String.Format("EdgeStyle = {0}", mesh.EdgeStyle));
            SeeEntityDataStructure.LoadVerticesDataStructure(mesh.Vertices, treeNode.Nodes.Add(String.Format("Vertices [{0}]", mesh.Vertices.Length)));
            // Each triangle becomes a child holding its three vertex indices, so a triangle on
            // vertices 0, 1 and 2 reads "0, 1, 2".
            TreeNode trianglesNode = treeNode.Nodes.Add(String.Format("Triangles [{0}]", mesh.Triangles.Length));
            foreach (IndexTriangle triangle in mesh.Triangles)
                trianglesNode.Nodes.Add(String.Format("{0}, {1}, {2}", triangle.V1, triangle.V2, triangle.V3));
            // The common properties come last, after the Triangles node.
            SeeEntityDataStructure.LoadCommonStructureData(mesh, treeNode);
        }
    }
}
